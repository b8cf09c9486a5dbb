/*
 * The function used for the Other type and for user-defined activity types. Its base type is
 * always User, and TypeID tells user types apart in lookups that match on both. It stores nothing
 * beyond the base data.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for FunctionInfoOther.
	/// </summary>
    [Serializable]
	public class FunctionInfoOther : FunctionInfo
	{
        #region construction/destruction
        public FunctionInfoOther(int typeID, string name)
            : base(ActivityTypeEnum.User, SubTypeEnum.Both)
        {
            // Sets the inherited TypeID. Entries for the Other type are created with 0 here.
            TypeID = typeID;
        }
        #endregion
        #region Serialization and Deserialization
        protected FunctionInfoOther(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
