/*
 * A face scaling function with no settings of its own. It fixes the activity type to FaceScaling
 * and the sub type to Both. Serialization only passes through to FunctionInfo.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for FunctionInfoFaceScaling.
	/// </summary>
    [Serializable]
    public class FunctionInfoFaceScaling : FunctionInfo
	{
        #region construction/destruction
        public FunctionInfoFaceScaling()
            : base(ActivityTypeEnum.FaceScaling, SubTypeEnum.Both)
        { }
        #endregion
        #region Serialization and Deserialization
        protected FunctionInfoFaceScaling(SerializationInfo info, StreamingContext context)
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
