/*
 * A scaling function with no settings of its own. It fixes the activity type to Scaling and the
 * sub type to Both. Serialization only passes through to FunctionInfo.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for FunctionInfoScaling.
	/// </summary>
    [Serializable]
    public class FunctionInfoScaling : FunctionInfo
	{
        #region construction/destruction
        public FunctionInfoScaling()
            : base(ActivityTypeEnum.Scaling, SubTypeEnum.Both)
        { }
        #endregion
        #region Serialization and Deserialization
        protected FunctionInfoScaling(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// No keys are added; the base class stores everything.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
	}
}
