/*
 * A cable bolting function with no settings of its own. It fixes the activity type to Cablebolting
 * and the sub type to Both. Both serialization paths only pass through to FunctionInfo.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for FunctionInfoCableBolting.
	/// </summary>
    [Serializable]
    public class FunctionInfoCableBolting : FunctionInfo
    {

        #region construction/destruction
        public FunctionInfoCableBolting()
            : base(ActivityTypeEnum.Cablebolting, SubTypeEnum.Both)
        { }
        #endregion
        #region Serialization and Deserialization
        protected FunctionInfoCableBolting(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Adds no keys; everything stored comes from the base class.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
