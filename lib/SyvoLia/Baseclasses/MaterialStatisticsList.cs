/*
 * Keeps usage figures per material. Each MaterialStatistics pairs a material ID and type, both
 * fixed at construction, with an amount used that callers update freely. MaterialStatisticsList
 * stores them in an ArrayList and looks them up by ID or type through a typed indexer.
 */
using System;
using System.Collections;

namespace SyvoLia.Baseclasses
{ 
    #region Material Statistics List 

    [Serializable]
    public class MaterialStatisticsList : ArrayList
    {
        public MaterialStatisticsList()
        {
            
        }

        public MaterialStatistics FindMaterialStatistics(int materialID)
        {
            // Set index to item.
            int index = 0;
            // Linear scan: when several entries share an ID the first wins, and no match gives
            // null.
            while (index < this.Count && !(materialID == this[index].MaterialID)) 
                index++;

            if (index < this.Count)  
                return this[index];

            return null;
        }

        public MaterialStatisticsList FindMaterialStatistics(MaterialInfo.MaterialType type)
        {
            MaterialStatisticsList matList = new MaterialStatisticsList();
            for (int i = 0; i < Count; i++)
            {
                if (this[i].MaterialType == type)
                {
                    matList.Add(this[i]);
                }
            }

            // Returns null, not an empty list, when no entry has the type. A non-empty result
            // holds references to the same entries as this list.
            if (matList.Count == 0)
                return null;

            return matList;
        }

        public new MaterialStatistics this[int index]
        {
            get { return (MaterialStatistics)base[index]; }
        }
    }

    #endregion

    #region Material Statistics

    [Serializable]
    public class MaterialStatistics
    {
        private MaterialInfo.MaterialType materialType;
        private double amountUsed = 0;
        private int materialID = -1;

        public MaterialStatistics(int materialID, MaterialInfo.MaterialType type)
        {
            this.materialID =  materialID;
            materialType = type;
        }

        public int MaterialID { get { return materialID; } }

        public MaterialInfo.MaterialType MaterialType { get {return materialType;} }

        public double AmountUsed
        {
            get { return amountUsed; }
            set { amountUsed = value; }
        }
    }

    #endregion Material Statistics
}
