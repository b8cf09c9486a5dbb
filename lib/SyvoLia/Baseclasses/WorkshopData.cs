/*
 * Stores a workshop location that holds no rock, with a start-delay flag and an optional list of
 * travel-time statistics. The statistics are read and written only while the static
 * LayoutData.SaveOutputData is true. So a file saved with the flag off and loaded with it on fails
 * when it reads the missing "TTTL" key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing.Drawing2D;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class WorkshopData : LocationData, ISerializable
    {
        public bool UseStartDelay = false;
        /// <summary>
        /// This stays null unless it is assigned or restored during deserialization.
        /// </summary>
        public List<ValueInfo> StatisticsTravelTimeToLoc = null; //Travel time for unloaded trucks -> to loading place

        public WorkshopData() : base(LocationTypeEnum.WorkShop)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.WorkShop;
            canRecieveRock = false;
        }

        protected WorkshopData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            AllowNoRock();
            canRecieveRock = false;
            LocationSpecificType = LocationEnum.WorkShop;
            // Only version 1 exists, under the short key "V".
            int version = info.GetInt32("V");
            switch (version)
            {
                case 1:
                    UseStartDelay = info.GetBoolean("USD");
                    if (LayoutData.SaveOutputData)
                    {
                        StatisticsTravelTimeToLoc = (List<ValueInfo>)info.GetValue("TTTL", typeof(List<ValueInfo>));
                    }
                    break;
                default:
                    throw new Exception("Not supported version for work shop class!");
            }
        }

        //-------------------------------------INode class methods-----------------------------------------------
        #region INode Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("V", 1);
            info.AddValue("USD", UseStartDelay);
            // The same static flag controls the read in the constructor, so both must agree for
            // the saved keys to match.
            if (LayoutData.SaveOutputData)
            {
                info.AddValue("TTTL", StatisticsTravelTimeToLoc);
            }
        }

        #endregion
    }
}
