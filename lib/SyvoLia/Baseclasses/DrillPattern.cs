using System;
using System.Text;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses {
	[Serializable()]
	public class DrillPattern : ISerializable {
		int holes = 1;
		public int DBID = 0;
		public bool UseEasyPattern = true;
		double generalLength = 2.0;
		double[] HoleLength = new double[1];
		double area = 10.0;
		string name = "New drill pattern";
		Guid guid = Guid.Empty;

		public DrillPattern(Guid guid) {
			if(guid == Guid.Empty) this.guid = Guid.NewGuid();
			else this.guid = guid;
		}

		#region Rest
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			info.AddValue("dpVersion", (int) 2);
			info.AddValue("dpHoles", holes);
			info.AddValue("dpUseEasyPattern", UseEasyPattern);
			info.AddValue("dpGeneralLength", generalLength);
			info.AddValue("dpArea", area);
			info.AddValue("dpHoleLength", HoleLength);

			info.AddValue("gdpVersion", (int) 1);
			info.AddValue("gdpDBID", DBID);
			info.AddValue("gdpName", name);
			info.AddValue("gdpGUID", guid);
		}

		protected DrillPattern(SerializationInfo info, StreamingContext context) {
			holes = info.GetInt32("dpHoles");
			UseEasyPattern = info.GetBoolean("dpUseEasyPattern");
			generalLength = info.GetDouble("dpGeneralLength");
			area = info.GetDouble("dpArea");
			HoleLength = (double[]) info.GetValue("dpHoleLength", typeof(double[]));

			try {
				DBID = info.GetInt32("gdpDBID");
				name = info.GetString("gdpName");
				guid = (Guid) info.GetValue("gdpGUID", typeof(Guid));
			}
			catch { }
		}
		#endregion

		#region Drill pattern methods
		/// <summary>
		/// Setting specified hole length for drill pattern.
		/// </summary>
		/// <param name="holeNr">The hole number.</param>
		/// <param name="length">The hole length in meters.</param>
		/// <exception cref="Exception">Easy pattern set up. General length has to be used. No specified length is allowed.</exception>
		/// <exception cref="Exception">The holeNumber is out of bounds!</exception>
		public void SetHoleLength(int holeNr, double length) {
			if(UseEasyPattern) throw new Exception("Easy drill pattern is used!. Use the GeneralLength attribute instead!");

			if(holeNr < 0 || holeNr >= holes) throw new Exception(string.Format("Hole number for drill pattern is out of bounds! It only exists {0} holes!", holes));

			HoleLength[holeNr] = length;
		}

		/// <summary>
		/// Gets the length of the hole.
		/// </summary>
		/// <param name="holeNr">The hole number.</param>
		/// <param name="rawData">if set to <c>true</c> Raw data is used. 
		/// No consideration is made if easy pattern is used, only the specified length for each hole is used!</param>
		/// <returns>The hole length in meters!</returns>
		public double GetHoleLength(int holeNr, bool rawData) {
			if(UseEasyPattern && !rawData) return generalLength;

			return HoleLength[holeNr % holes];
		}

		/// <summary>
		/// Gets the total length for all holes in the pattern.
		/// </summary>
		/// <returns>Total length for irregular pattern, or Holes*GeneralLength for easypattern.</returns>
		public double GetTotalHoleLength() {
			if(UseEasyPattern) return generalLength * holes;

			double sum = 0.0;
			for(int i = 0; i < holes; i++) sum += HoleLength[i];
			return sum;
		}

		/// <summary>
		/// Attribute for the whole drill pattern: Gets or sets the number of holes in the pattern.
		/// </summary>
		/// <value>The number of holes in the drill pattern.</value>
		/// <exception cref="Exception">Number of holes in drill pattern must be above 0!</exception>
		public int Holes {
			get { return holes; }
			set {
				if(value != holes) {
					if(value <= 0) throw new Exception("Number of holes in drill pattern must be above 0!");

					double[] holeLength = new double[value];
					// Drill pattern is extended
					if(holes <= value) Array.Copy(HoleLength, holeLength, holes);
					// Drill pattern is decreased
					else Array.Copy(HoleLength, holeLength, value);

					HoleLength = holeLength;

					holes = value;
				}
			}
		}
		/// <summary>
		/// Attribute for the whole drill pattern: The general hole length in meters.
		/// </summary>
		/// <exception cref="Exception">General hole length for drill pattern must be above 0!</exception>
		public double GeneralLength {
			get { return generalLength; }
			set {
				if(value <= 0.0)
					throw new Exception("General hole length for drill pattern must be above 0!");

				generalLength = value;
			}
		}

		/// <summary>
		/// Attribute for the whole drill pattern: Gets or sets the area which the drill pattern can cover in m2.
		/// </summary>
		/// <value>The area in m2.</value>
		/// <exception cref="Exception">The area for a drill pattern must be above 0!</exception>
		public double Area {
			get { return area; }
			set {
				if(value <= 0d) throw new Exception("The area for a drill pattern must be above 0!");
				area = value;
			}
		}

		/// <summary>
		/// Attribute for the whole drill pattern: Gets or sets the name of this drill pattern.
		/// </summary>
		/// <value>The name.</value>
		/// <exception cref="Exception">The drill pattern name is invalid!</exception>
		public string Name {
			get { return name; }
			set {
				if(!Helper.CheckString(value)) throw new Exception("The drill pattern name is invalid!");

				name = value;
			}
		}
		#endregion


		public Guid GUID {
			get { return guid; }
		}
	}
}
