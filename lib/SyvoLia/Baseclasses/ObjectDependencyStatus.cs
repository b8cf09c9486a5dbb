/*
 * Pairs a DependentObject link with the object it refers to, read as a slave or a master depending
 * on its interface.
 */
using System;

namespace SyvoLia.Baseclasses
{
	public class ObjectDependencyStatus
	{
		private Object TheObject;
		private DependentObject DependentObjectInfo;

		public ObjectDependencyStatus(DependentObject dos, Object theObject)
		{
			DependentObjectInfo = dos;
			TheObject = theObject;
		}

		public IDependentSlaveData TheSlave
		{
			get
			{
				return (IDependentSlaveData) TheObject;
			}
		}

		public IDependentMasterData TheMaster
		{
			get
			{
				return (IDependentMasterData) TheObject;
			}
		}

		/// <summary>
		/// Prefers the slave interface; an object implementing neither makes the master cast throw.
		/// </summary>
		public int ID
		{
			get{
				if (TheObject != null)
				{
					if (TheObject is IDependentSlaveData)
						return TheSlave.ID;
					else
						return TheMaster.ID;
				}
				else
					return -1;
			}
		}
	}
}
