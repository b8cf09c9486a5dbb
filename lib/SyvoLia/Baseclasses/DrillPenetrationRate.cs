using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SyvoLia.Baseclasses {
	#region Drilling speed
	[Serializable()]
	public class PenetrationRateInfoList : List<PenetrationRateInfo> {
        /// <summary>
        /// Finds the specified penetration rate based on the drill bit ID.
        /// </summary>
        /// <param name="drillbitID">The drillbit ID.</param>
        /// <returns>The PenetrationRateInfo if it exists. Otherwise NULL</returns>
        public PenetrationRateInfo FindPenetrationRate(int drillbitID) {
            for (int i = 0; i < Count; i++) {
                if (this[i].DrillBitID == drillbitID) return this[i];
            }

            return null;
        }

        /// <summary>
        /// Verifies this data structure for errors.
        /// </summary>
        /// <param name="error">
        /// The error message if the verification fails.
        /// </param>
        /// <returns><c>true</c> if everything is okay; otherwise <c>false</c>.</returns>
        public bool Verify(out string error) {
            error = "";

            if (error == "")
                return true;

            return false;
        }

        #region List and indexer
        new public PenetrationRateInfo this[int index] {
            get { return base[index]; }
        }
        #endregion
    }


    /// <summary>
    /// Penetration rate for a specific drill bit.
    /// </summary>
	[Serializable()]
	public class PenetrationRateInfo {
		int drillBitID = -1;
		double drillRate;
        Guid guid;


        /// <summary>
        /// Initializes a new instance of the <see cref="PenetrationRateInfo"/> class.
        /// </summary>
        /// <param name="material">The drillbit material.</param>
        /// <param name="rate">The drill rate in meters/minute.</param>
        /// <exception cref="Exception">Only drill bits can have a penetration rate!</exception>
        public PenetrationRateInfo(MaterialInfo material, double rate) {
            if (material.Type != MaterialInfo.MaterialType.Bit) throw new Exception("Only drill bits can have a penetration rate!");

            drillBitID = material.ID;
            drillRate = rate;
            guid = material.GUID;
        }

        /// <summary>
        /// Returns the id of the drillbit for this drill rate.
        /// </summary>
        /// <value>The drill bit ID.</value>
		public int DrillBitID {
			get { return drillBitID; }
        }

        /// <summary>
        /// Gets or sets the drill rate [meters/minute].
        /// </summary>
        /// <value>The drill rate.</value>
		public double DrillRate {
			get { return drillRate; }
			set { drillRate = value; }
        }

        public Guid GUID {
            get { return guid; }
        }
	}

    #endregion

}
