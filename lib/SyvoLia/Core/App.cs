/*
 * Declares two enums: InfoEnum, and PropertyTypeEnum, whose members are marked for data-contract
 * serialization.
 */
namespace SyvoLia.Core
{
	public enum InfoEnum
	{
		Sub,
		BasicInt,
		BasicDouble,
		ArrayInt,
		ArrayDouble,
		CombiArray,
		BasicEnum,
		ArrayClass,
		Category,
		Variable
	}

	[System.Runtime.Serialization.DataContract]
	public enum PropertyTypeEnum
	{
		[System.Runtime.Serialization.EnumMember]
		WCFAddress,
		[System.Runtime.Serialization.EnumMember]
		IncludeNonVehicleTasksInSchedule,
		[System.Runtime.Serialization.EnumMember]
		ShowBreaksInSchedule,
		[System.Runtime.Serialization.EnumMember]
		BlastTaskDuration,
		/// <summary>
		/// UnknownType is set explicitly to -1, outside the 0-based values of the other members.
		/// </summary>
		[System.Runtime.Serialization.EnumMember]
		UnknownType = -1,
	}
}
