using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A list of known drillholes - either added before simulation start or added during drilling.
    /// </summary>
    [Serializable]
    public class DrillHoleList : List<DrillHole>
    {
        /// <summary>
        /// Finds the drill hole with the specific HoleNumber.
        /// </summary>
        /// <param name="holeNumber">The HoleNumber to look for.</param>
        /// <returns>Returns the specific drill hole. If no draill hole exists a null reference is returned.</returns>
        public DrillHole FindDrillHole(int holeNumber)
        {
            int i = 0;
            for (; i < this.Count && this[i].HoleNumber != holeNumber; i++);
            if (i < this.Count)
                return this[i];
            else
                return null;
        }

        /// <summary>
        /// Finds the first drillhole with HoleNumber equal to or above minHoleNumber and that is not locked by a drilling machine.
        /// </summary>
        /// <param name="minHoleNumber">The minimum HoleNumber of the drillhole.</param>
        /// <param name="allowedPhases">Specifies which phases the drilling machine is allowed to drill in.</param>
        /// <returns>Returns the specific drill hole. If no draill hole exists a null reference is returned.</returns>
        public DrillHole FindFirstFreeDrillHole(int minHoleNumber, int[] allowedPhases)
        {
            int i = 0;
            for (; i < this.Count && !(this[i].Locked == false && this[i].HoleNumber >= minHoleNumber &&
                (allowedPhases == null || Array.IndexOf(allowedPhases, this[i].Phase) >= 0)); i++);
            if (i < this.Count)
                return this[i];
            else
                return null;
        }

        #region Public Interface
        /// <summary>
        /// Removes the drillhole with the specific HoleNumber.
        /// </summary>
        /// <param name="holeNumber">The HoleNumber of the drillhole to remove.</param>
        /// <returns>Returns true on success, otherwise false i.e. no drillhole was found.</returns>
        public bool RemoveHole(int holeNumber)
        {
            int i = 0;
            for (; i < this.Count && this[i].HoleNumber != holeNumber; i++) ;
            if (i < this.Count)
            {
                RemoveAt(i);
                return true;
            }
            else
                return false;
        }

        #endregion
    }
    #region DrillHole
    /// <summary>
    /// Drillhole basic class.
    /// </summary>
    [Serializable]
    public class DrillHole
    {
        #region Members
        /// <summary>
        /// The phase the drillhole is in.
        /// </summary>
        public int Phase = 0;
        /// <summary>
        /// The drillhole number.
        /// </summary>
        public int HoleNumber;
       
        private double holeLength;

        /// <summary>
        /// The current drilled length.
        /// </summary>
        public double CurrentDrilledLength;
        /// <summary>
        /// Determines whether this is alright to be assigned to a drill machine.
        /// </summary>
        public bool Locked = true;
        #endregion
        #region Properties
        /// <summary>
        /// Gets the hole length.
        /// </summary>
        public double HoleLength
        {
            get
            {
                return holeLength;
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor for the DrillHole class.
        /// </summary>
        /// <param name="holeNumber">The drillhole to create.</param>
        /// <param name="length">The length of the drillhole to create.</param>
        public DrillHole(int holeNumber, double length)
        {
            holeLength = length;
            HoleNumber = holeNumber;
        }
        #endregion

    }
    #endregion

    [Serializable]
    public class DrillPatternList : List<DrillPattern>
    {
        public new DrillPattern this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        public DrillPattern FindDrillPattern(Guid guid)
        {
            int i = 0;
            while (i < Count && !this[i].GUID.Equals(guid))
                i++;
            if (i < this.Count)
                return this[i];
            else
                return null;
        }
    }
}
