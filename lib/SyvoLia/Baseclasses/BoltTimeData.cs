using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses {
	#region Bolting times 
	
    /// <summary>
    /// Class for each bolt, containing all the periodic bolting times for this bolt. 
    /// </summary>
	[Serializable()]
	public class BoltTimeData : ISerializable {
        Guid guid;
		int boltID = -1;
		double[] timeData = new double[13];

		public BoltTimeData(MaterialInfo material) {
			boltID = material.ID;
            guid = material.GUID;
		}

		#region Serialization routines
		protected BoltTimeData(SerializationInfo info, StreamingContext context) {
			int version = 0;
			try {
				version = info.GetInt32("btdVer");
			}
			catch(Exception) { }

			switch(version) {
				#region Version 0
				case 0: {
						guid = (Guid) info.GetValue("guid", typeof(Guid));
						boltID = info.GetInt32("BoltTimeData+boltID");
						timeData = (double[]) info.GetValue("BoltTimeData+timeData", typeof(double[]));
						if(timeData.Length < 13) {
							double[] newData = new double[13];
							Array.Copy(timeData, newData, timeData.Length);
							timeData = newData;
						}
						break;
					}
				#endregion
				#region Version 1
				case 1: {
						guid = (Guid) info.GetValue("guid", typeof(Guid));
						boltID = info.GetInt32("boltID");
						timeData = (double[]) info.GetValue("timeData", typeof(double[]));
						if(timeData.Length < 13) {
							double[] newData = new double[13];
							Array.Copy(timeData, newData, timeData.Length);
							timeData = newData;
						}
						break;
					}
				#endregion
				default: throw new Exception("Version not supported for BoltTimeData class!");
			}
		}

		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, StreamingContext context) {
			info.AddValue("btdVer", 1);
			info.AddValue("boltID", boltID);
			info.AddValue("timeData", timeData);
			info.AddValue("guid", guid);
		}
		#endregion

		public int BoltID {
			get { return boltID; }
		}

        public double[] TimeData {
            get { return timeData; }
        }

        public Guid MaterialGUID {
            get { return guid; }
        }
    }

    [Serializable()]
    public class BoltTimeDataList : List<BoltTimeData> {
        /// <summary>
        /// Finds the specified bolt based on the BoltId.
        /// </summary>
        /// <param name="id">The id of the bolt to find.</param>
        /// <returns>The BoltTimeData if it exists. Otherwise NULL.</returns>
        public BoltTimeData FindBolt(int id) {
            for (int i = 0; i < Count; i++) {
                if (this[i].BoltID == id) return this[i];
            }

            return null;
        }

        /// <summary>
        /// Finds the specified bolt based on the GUID for the material for the bolt.
        /// </summary>
        /// <param name="guid">The GUID to find.</param>
        /// <returns>The BoltTimeData if it exists. Otherwise NULL.</returns>
        public BoltTimeData FindBolt(Guid guid) {
            for (int i = 0; i < Count; i++) {
                if (this[i].MaterialGUID == guid) return this[i];
            }

            return null;
        }

        #region List and indexer
        new public BoltTimeData this[int index] {
            get { return base[index]; }
            set { base[index] = value; }
        }
        #endregion
    }
	#endregion
}
