using System;

using System.Xml.Serialization;
using System.Runtime.Serialization;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses {
	#region TimeAffection
	/// <summary>
	/// Contains data to affect how the distances (or more specifically time) are affected by moving the vehicle between the locations.
	/// For example if there is a slope you have to drive more to move the same distance, and resultantly therefore use more energy and time.
	/// </summary>
    [Serializable()]
    public class TimeAffection : ISerializable {
        #region Variables
        public bool Enabled; // If Affection is enabled
        private double easyAffection = 0;
        public bool UseEasyAffection = true;

        /// <summary>
        /// The values for time affection. [x,0] = The time limit, [x,1] = The affection value, x = Time Period number
        /// </summary>
        private double[,] AffectionValues = new double[6,2];
        private double easyTimePeriod = 36000; // 10 hours
        #endregion
		
		#region Constructor
		public TimeAffection() {
			AffectionValues[0,0] = -1;
		}

		#region Rest
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("taVersion", 1);
			info.AddValue("taEnabled", Enabled);
			info.AddValue("taUseEasy", UseEasyAffection);
			info.AddValue("taEasyAffection", easyAffection);
			info.AddValue("taEasyTime", easyTimePeriod);
			info.AddValue("taAdvancedTime", AffectionValues);
		}

		protected TimeAffection(SerializationInfo info, StreamingContext context) {
			Enabled = info.GetBoolean("taEnabled");
			UseEasyAffection = info.GetBoolean("taUseEasy");
			easyAffection = info.GetDouble("taEasyAffection");
			easyTimePeriod = info.GetDouble("taEasyTime");
			object o = info.GetValue("taAdvancedTime", typeof(object));
			AffectionValues = (double[,]) o;
		}
		#endregion
		#endregion

		public double GetAffection(double time) {
			if(!Enabled) return 0;
			if(UseEasyAffection) {
				int slowNdown = (int) ((time) / easyTimePeriod);
				return slowNdown * easyAffection;
			}

			for(int i = 0; i < AffectionValues.GetLength(0); i++) {
				if(AffectionValues[i, 0] < 0) return AffectionValues[i, 1];
				if(AffectionValues[i, 0] > time) return AffectionValues[i, 1];
			}

			return 0.0;
		}

		/// <summary>
		/// Gets the affection values.
		/// </summary>
		/// <returns>The 2D array with the values for the advanced setup.</returns>
		public double[,] GetAffectionValues() {
			return AffectionValues;
		}

		public void SetAffectionValues(double[,] values) {
		}

        #region Easy setups
        public double EasyAffection {
            get { return easyAffection; }
            set { 
                if(value < 0.0) throw new Exception("The affection value for time affection must be 0 or above!");
                easyAffection = value;
            }
        }

        public double EasyTimePeriod {
            get { return easyTimePeriod; }
            set { 
                if(value < 15.0 * 60.0) throw new Exception("The easy time period must be above 15 minutes!");
                easyTimePeriod = value; 
            }
        }

        #endregion
    }
	#endregion
}
