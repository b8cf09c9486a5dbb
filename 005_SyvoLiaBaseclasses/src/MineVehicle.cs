using System;
using System.Collections;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Text;
using System.Collections.Generic;
using Framework.Serialization;
using log4net;
namespace SyvoLia.Baseclasses
{
	#region region Continuous miner vehicle

	/// <summary>
	/// Class ContinuousMinerVehicle: The class handles the continuous miner vehicle.
	/// </summary>
	[Serializable]
	public class ContinuousMinerVehicle : MineVehicle, ISerializable
	{
		public DistributionInfoList LoadActivitySpeed;
		public DistributionInfoList BoltActivityTimes;
		public DistributionInfoList MeshActivityTimes;
		public DistributionInfoList ShotcreteActivityTimes;
		public double MaxCutLengthInMeters = 5;
		public int BufferCapacityInKilos = 1000;
		public bool WorkUntilCompleted = true;
		public static WorkSimplificationLevelForCMEnum CutLengthSimplifyLevel = WorkSimplificationLevelForCMEnum.TruckSizeAccurate;

		public ContinuousMinerVehicle(string name, int id)
			: base(name, id, VehicleTypeEnum.ContinuousMiner)
		{
			PossibleActivities = 
				new ActivityTypeEnum[] { ActivityTypeEnum.ContinuousMining, 
										 ActivityTypeEnum.LoadingTransport, 
										 ActivityTypeEnum.Bolting, 
										 ActivityTypeEnum.Meshing, 
										 ActivityTypeEnum.Shotcreting };

			ParalellActivities = new List<List<ActivityTypeEnum>>();
			List<ActivityTypeEnum> parList = new List<ActivityTypeEnum>();
			parList.Add(ActivityTypeEnum.ContinuousMining);
			parList.Add(ActivityTypeEnum.LoadingTransport);
			ParalellActivities.Add(parList);
			ChansToRepairInWorkShop = 0;

		}

		protected ContinuousMinerVehicle(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			ParalellActivities = new List<List<ActivityTypeEnum>>();
			List<ActivityTypeEnum> parList = new List<ActivityTypeEnum>();
			parList.Add(ActivityTypeEnum.ContinuousMining);
			parList.Add(ActivityTypeEnum.LoadingTransport);
			ParalellActivities.Add(parList);
			ChansToRepairInWorkShop = 0;
			PossibleActivities =
				new ActivityTypeEnum[] { ActivityTypeEnum.ContinuousMining, 
										 ActivityTypeEnum.LoadingTransport, 
										 ActivityTypeEnum.Bolting, 
										 ActivityTypeEnum.Meshing, 
										 ActivityTypeEnum.Shotcreting };
			int version = 0;
			try
			{
				version = info.GetInt32("cmVer");
			}
			catch { }
			switch (version)
			{
				case 0:
					try
					{
						LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
						BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
						MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
					}
					catch { }
					break;
				case 1:
					try
					{
						LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
						BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
						MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
						ShotcreteActivityTimes = (DistributionInfoList)info.GetValue("cmSAT", typeof(DistributionInfoList));
					}
					catch { }
					break;
				case 2:
					LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
					BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
					MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
					ShotcreteActivityTimes = (DistributionInfoList)info.GetValue("cmSAT", typeof(DistributionInfoList));
					BufferCapacityInKilos = info.GetInt32("cmKPT");
					try
					{
						BufferCapacityInKilos = info.GetInt32("BC");
					}
					catch { }
					break;
				case 3:
					WorkUntilCompleted = info.GetBoolean("cmWUC");
					LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
					BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
					MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
					ShotcreteActivityTimes = (DistributionInfoList)info.GetValue("cmSAT", typeof(DistributionInfoList));
					BufferCapacityInKilos = info.GetInt32("BC");
					MaxCutLengthInMeters = info.GetDouble("MCL");
					break;
				default:
					throw (new Exception("Not supported version for continuous miner vehicle class!"));
			}
			
			if (ActivityTimes != null)
			{
				ActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
			}

			if (BoltActivityTimes != null)
			{
				BoltActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
			}

			if (MeshActivityTimes != null)
			{
				MeshActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
			}
			if (ShotcreteActivityTimes != null)
			{
				ShotcreteActivityTimes.ValueBasis = ValueBasisEnum.PerCubicMeter;
			}
			if (LoadActivitySpeed != null)
			{
				LoadActivitySpeed.ValueBasis = ValueBasisEnum.TonPerHour;
			}
		}
		
		//---------------------------------------------------------
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("cmVer", 3);
			info.AddValue("cmWUC", WorkUntilCompleted);
			info.AddValue("cmLAS", LoadActivitySpeed);
			info.AddValue("cmBAT", BoltActivityTimes);
			info.AddValue("cmMAT", MeshActivityTimes);
			info.AddValue("cmSAT", ShotcreteActivityTimes);
			info.AddValue("BC", BufferCapacityInKilos);
			info.AddValue("MCL", MaxCutLengthInMeters);
		}

		public override void Reset()
			{
			base.Reset();
			this.StatisticsMetersDeveloped = 0;
		}

		public override void RemoveFaceProfile(Guid faceID)
		{
			base.RemoveFaceProfile(faceID);
			if (BoltActivityTimes != null)
			{
				BoltActivityTimes.Remove4Face(faceID);
			}
			if (MeshActivityTimes != null)
			{
				MeshActivityTimes.Remove4Face(faceID);
			}
			if (ShotcreteActivityTimes != null)
			{
				ShotcreteActivityTimes.Remove4Face(faceID);
			}
		}
		//---------------------------------------------------------
		public override void ChangeActiveFaceProfiles(FaceProfileList list)
		{
			base.ChangeActiveFaceProfiles(list);
			if (BoltActivityTimes != null)
			{
				SetActivityActiveState(BoltActivityTimes, list);
			}
			if (MeshActivityTimes != null)
			{
				SetActivityActiveState(MeshActivityTimes, list);
			}
		}

		//---------------------------------------------------------
		public override bool CanVehiclePerformActivity(int area, ActivityCategoryEnum actCategory, Activity act, ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
		{
			bool canWork = base.CanVehiclePerformActivity(area, actCategory, act, master, ActivityPhase, rockType, out maxAllowedStep);
			if (canWork)
			{
				if (act.Type == ActivityTypeEnum.LoadingTransport)
				{
					int first = 0;
					int last = 1;
					if (rockType != RockTypeEnum.None)
					{
						first = (int)rockType;
						last = (int)rockType;
					}
					canWork = false;
					for (int rock = first; rock <= last && !canWork; rock++)
					{
						if (act.LTInfo[0, rock].TransportMethod == TransportMethodEnum.Loader2Truck ||
							act.LTInfo[1, rock].TransportMethod != TransportMethodEnum.Loader2Truck)
							canWork = true;

					}

				}
			}
			return canWork;
		}

		//---------------------------------------------------------
		public override ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum actCategory, ActivityTypeEnum actType, int typeID)
		{
			switch (actCategory)
			{
				case ActivityCategoryEnum.LongHoleProduction:
					return base.GetActivityTimes(actCategory, actType, typeID);
				case ActivityCategoryEnum.Development:
					switch (actType)
					{
						case ActivityTypeEnum.ContinuousMining:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, ActivityTimes);
						case ActivityTypeEnum.LoadingTransport:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, LoadActivitySpeed);
						case ActivityTypeEnum.Bolting:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, BoltActivityTimes);
						case ActivityTypeEnum.Meshing:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, MeshActivityTimes);
						case ActivityTypeEnum.Shotcreting:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, ShotcreteActivityTimes);
					}
					break;
			}
			return null;
		}

		//---------------------------------------------------------
		public override List<string> GetGuiCaptions(GuiStringTypeEnum captionType, ActivityTypeInfoForPresentation actInfo, int activityPhase)
		{
			switch (captionType)
			{
				case GuiStringTypeEnum.GridRowCaptions:
					if (actInfo.ActivityType == ActivityTypeEnum.LoadingTransport)
					{
						return new List<string>() { "Load speed (ton/h)" };
					}
					return base.GetGuiCaptions(GuiStringTypeEnum.GridRowCaptions, actInfo, 0);
				case GuiStringTypeEnum.ActivityCaption:
					return base.GetGuiCaptions(captionType, actInfo, activityPhase);
				default:
					return null;
			}
		}

		//---------------------------------------------------------
		public override double GetFactorForPrintingActivityTimes(GeneralSettings settings, ActivityTypeEnum actType, int typeID)
		{
			if (actType == ActivityTypeEnum.LoadingTransport)
			{
				return settings.FactorMetricTonneToTonne;
			}
			return base.GetFactorForPrintingActivityTimes(settings, actType, typeID);
		}

		//---------------------------------------------------------
		public override DistributionInfo.DistributionEnum ActivityTimeType
		{
			get { return base.ActivityTimeType; }
			set
			{
				base.ActivityTimeType = value;
				if (ActivityTimes == null)
				{
					ActivityTimes = CreateActivityTimesType(true, value, ValueBasisEnum.PerMeter);
				}
				else
				{
					ActivityTimes.DistributionType = value;
				}
				if (LoadActivitySpeed == null)
				{
					LoadActivitySpeed = new DistributionInfoList(ValueBasisEnum.AsSet, false);
				}
				if (BoltActivityTimes == null)
				{
					BoltActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
				}
				if (MeshActivityTimes == null)
				{
					MeshActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
				}
				if (ShotcreteActivityTimes == null)
				{
					ShotcreteActivityTimes = new DistributionInfoList(ValueBasisEnum.PerCubicMeter, true);
				}
				LoadActivitySpeed.DistributionType = value;
				BoltActivityTimes.DistributionType = value;
				MeshActivityTimes.DistributionType = value;
				ShotcreteActivityTimes.DistributionType = value;
			}
		}

		//---------------------------------------------------------
		public override SupportedFeaturesEnum SupportedFeatures
		{
			get { return (SupportedFeaturesEnum)0x7FFFFFF8; }
		}
	}
	#endregion
	#region
	/// <summary>
	/// Class VectorTransforms: Class used for general 3D vector calculations
	/// </summary>
	[Serializable]
	public class VectorTransforms
	{
		public const int X = 0;
		public const int Y = 1;
		public const int Z = 2;

		public VectorTransforms()
		{
		}

		//---------------------------------------------------------
		public double[] AddVectors(double[] v1, double[] v2)
		{
			return new double[] { v1[0] + v2[0], v1[1] + v2[1], v1[2] + v2[2] };
		}

		//---------------------------------------------------------
		public double[] Sub(double[] v1, double[] v2)
		{
			return new double[] { v1[0] - v2[0], v1[1] - v2[1], v1[2] - v2[2] };
		}

		//---------------------------------------------------------
		public double[] Div(double[] v, double c)
		{
			return new double[3] { v[X] / c, v[Y] / c, v[Z] / c };
		}

		//---------------------------------------------------------
		public double[] Mul(double[] v, double c)
		{
			return new double[3] { v[X] * c, v[Y] * c, v[Z] * c };
		}

		//---------------------------------------------------------
		public double Abs(double[] v)
		{
			return Sqrt(Pow(v[X]) + Pow(v[Y]) + Pow(v[Z]));
		}

		//---------------------------------------------------------
		public double Abs(double c)
		{
			if (c < 0)
				return -c;
			return c;
		}

		//---------------------------------------------------------
		public double Pow(double c)
		{
			return c * c;
		}

		//---------------------------------------------------------
		public double Sqrt(double c)
		{
			return Math.Sqrt(c);
		}

		//---------------------------------------------------------
		public double Round(double c, int decimals)
		{
			try
			{
				return Convert.ToDouble(Decimal.Round((decimal)c, decimals));
			}
			catch
			{
			}
			return c;
		}

		//---------------------------------------------------------
		public double[] Neg(double[] v)
		{
			return new double[3] { -v[X], -v[Y], -v[Z] };
		}

		//---------------------------------------------------------
		public bool IsOdd(int c)
		{
			return (c % 2 != 0);
		}

		//---------------------------------------------------------
		public bool IsEven(int c)
		{
			return (c % 2 == 0);
		}

		//---------------------------------------------------------
		public double Radian(double degree)
		{
			return degree / 180.0 * Math.PI;
		}

		//---------------------------------------------------------
		public double Degree(double radian)
		{
			return radian * 180.0 / Math.PI;
		}

		//---------------------------------------------------------
		public bool ZeroVector(double[] v)
		{
			return (v[X] == 0.0)
				&& (v[Y] == 0.0)
				&& (v[Z] == 0.0);
		}

		//---------------------------------------------------------
		public bool Equals(double[] p1, double[] p2)
		{
			return p1[X] == p2[X] && p1[Y] == p2[Y] && p1[Z] == p2[Z];
		}

		//---------------------------------------------------------
		public bool GreaterThan(double[] p1, double[] p2, double c)
		{
			return Diff(p1[X], p2[X]) > c || Diff(p1[Y], p2[Y]) > c || Diff(p1[Z], p2[Z]) > c;
		}

		//---------------------------------------------------------
		public double Diff(double c1, double c2)
		{
			return Abs(c2 - c1);
		}

		//---------------------------------------------------------
		public double Diff(double[] p1, double[] p2)
		{
			if (Equals(p1, p2))
				return 0.0;
			return Abs(Sub(p2, p1));
		}

		//---------------------------------------------------------
		public double Diff(double[] p1, double[] p2, double[] p3)
		{
			if (Equals(p2, p3))
				return Diff(p1, p2);

			double[] P = Normalise(Sub(p3, p2));
			double[] Q = Sub(p1, p2);

			return Abs(CrossProduct(P, Q));
		}

		//---------------------------------------------------------
		public double[] Project(double[] p1, double[] p2, double[] p3)
		{
			/* Project p1 onto p2-p3 */
			double[] p2p3 = Sub(p3, p2);
			double[] p2p1 = Sub(p1, p2);

			double c = DotProduct(p2p1, p2p3);

			/* Must be greater then 0 and less then the line length
			 */
			if ((c <= 0) || (c >= DotProduct(p2p3, p2p3)))
				return null;

			double d = c / DotProduct(p2p3, p2p3);

			return AddVectors(p2, Mul(p2p3, d));
		}

		//---------------------------------------------------------
		public double[] CentrePoint(double[] p1, double[] p2, double distance)
		{
			return AddVectors(p1, Mul(Sub(p2, p1), distance));
		}

		//---------------------------------------------------------
		public double[] CentrePoint(double[] p1, double[] p2)
		{
			return Div(AddVectors(p1, p2), 2.0);
		}

		//---------------------------------------------------------
		public double[] Normalise(double[] v)
		{
			double l = Abs(v);
			if (l == 1.0 || l == 0.0)
				return v;
			return Div(v, l);
		}

		//---------------------------------------------------------
		public double Angle(double[] v1, double[] v2)
		{
			double nom = Abs(v1) * Abs(v2);

			if (nom > 0.0)
			{
				double iC = DotProduct(v1, v2) / nom;
				if (iC > 1)
				{
					iC = 1;
				}
				else if (iC < -1)
				{
					iC = -1;
				}
				return Math.Acos(iC);
			}

			return 0.0;
		}

		//---------------------------------------------------------
		public double GradeAngle(double[] p1, double[] p2)
		{
			double[] v = Sub(p2, p1);
			if (v[2] == 0)
			{
				return 0;
			}

			double angle;
			if (v[0] == 0 && v[1] == 0)
			{
				angle = Math.PI / 2.0;
			}
			else
			{
				double[] v2 = new double[] { v[0], v[1], 0 };
				angle = Angle(v, v2);
			}

			return (v[2] > 0) ? angle : -angle;
		}

		//---------------------------------------------------------
		public double GradeRatio(double[] p1, double[] p2)
		{
			double[] v = Sub(p2, p1);
			if (v[2] == 0)
			{
				return 0;
			}

			double ratio;
			if (v[0] == 0 && v[1] == 0)
			{
				ratio = 0;
			}
			else
			{
				double[] v2 = new double[] { v[0], v[1], 0 };
				ratio = v[2] / Abs(v2);
			}

			return ratio;
		}

		//---------------------------------------------------------
		#region Matrix ops.

		//---------------------------------------------------------
		public double[] CrossProduct(double[] P, double[] Q)
		{
			return new double[]
			{(P[1] * Q[2]) - (P[2] * Q[1]),
			 (P[2] * Q[0]) - (P[0] * Q[2]),
			 (P[0] * Q[1]) - (P[1] * Q[0])};
		}

		//---------------------------------------------------------
		public double DotProduct(double[] P, double[] Q)
		{
			return P[0] * Q[0] + P[1] * Q[1] + P[2] * Q[2];
		}

		//---------------------------------------------------------
		public double Determinant(double[][] m)
		{
			return m[0][0] * m[1][1] * m[2][2] + m[0][1] * m[1][2] * m[2][0] + m[0][2] * m[1][0] * m[2][1] - m[0][0] * m[1][2] * m[2][1] - m[0][1] * m[1][0] * m[2][2] - m[0][2] * m[1][1] * m[2][0];
		}
		#endregion


		//---------------------------------------------------------
		public double[] Project(double[] v, int plane)
		{
			double[] v2 = new double[] { v[X], v[Y], v[Z] };
			v2[plane] = 0.0;
			return v2;
		}

		//---------------------------------------------------------
		public double[] Unproject(double[] object2D, double[] aX, double[] aY, double[] origin)
		{
			return new double[3]{object2D[0]*aX[X] + object2D[1]*aY[X] + origin[X],
			                     object2D[0]*aX[Y] + object2D[1]*aY[Y] + origin[Y],
			                     object2D[0]*aX[Z] + object2D[1]*aY[Z] + origin[Z]};
		}

		//---------------------------------------------------------
		public double[] Orthogonal(double[] v, double[] p1, double[] p2)
		{
			return Normalise(CrossProduct(v, Sub(p2, p1)));
		}

		//---------------------------------------------------------
		public double[] Orthogonal(double[] v1, double[] v2)
		{
			return Normalise(CrossProduct(v1, v2));
		}

		//---------------------------------------------------------
		public double[] Normal(double[] p1, double[] p2, double[] p3)
		{
			return Normalise(CrossProduct(Sub(p2, p1), Sub(p3, p2)));
		}

		//---------------------------------------------------------
		public double[] Tangent(double[] v1, double[] v2)
		{
			return Normalise(AddVectors(Normalise(v1), Normalise(v2)));
		}

		//---------------------------------------------------------
		public double[] RotateZAxis(double[] v, double radian)
		{
			return new double[] {v[0] * Math.Cos(radian) - v[1] * Math.Sin(radian), 
								v[0] * Math.Sin(radian) + v[1] * Math.Cos(radian), 
								v[2]};
		}

		//---------------------------------------------------------
		public double[] RotateXAxis(double[] v, double radian)
		{
			return new double[] {v[0], 
								v[1] * Math.Cos(radian) - v[2] * Math.Sin(radian), 
								v[1] * Math.Sin(radian) + v[2] * Math.Cos(radian)};
		}
	}
	#endregion

	#region Events

	#region class SceneEvent
	public class SceneEvent
	{ 
		/// <summary>
		/// The action performed bye the sender
		/// </summary>
		public EventType ActionPerformed;

		/// <summary>
		/// Only in the case of removed - Types that should be removed
		/// </summary>
		public EventSet SubjectScope;

		/// <summary>
		/// The SceneElement that the event acts on
		/// </summary>
		public SceneElement Subject;

		public SceneGraph Sender;
		
		/// <summary>
		/// Simple constructor 
		/// </summary>
		public SceneEvent(EventType action)
		{
			this.ActionPerformed = action;
			this.SubjectScope = SceneEvent.EventSet.Any;
			this.Subject = null;
		}
		
		/// <summary>
		/// General constructor
		/// </summary>
		public SceneEvent(EventSet subjectScope, EventType action, SceneElement subject)
		{
			this.ActionPerformed = action;
			this.SubjectScope = subjectScope;
			this.Subject = subject;
		}

		public enum EventType
		{
			Added,
			Removed,
			Modified,
			Cleared
		}

		public enum EventSet
		{
			Sections,
			Installations,
			Sites,
			Surroundings,
			BlockModels,
			Vehicles,
			Any
		}
	}
	#endregion
	#endregion

	#region graph
	/// <summary>
	/// Class Graph
	/// </summary>
	[Serializable]
	public class Graph : ISerializable, IOwnedDataSerializable
	{
		public bool DataSaved;
		public int LoadedSectionID;
		public string Handle;
		public int LayerID;
		public bool Selected;

		// For struchuring into undirected/directed graphs (routing)
		public Graph Predecessor;
		public double Weight;

		protected VectorTransforms math = VectorSpace.LinearAlgebra();
		public Section Section;

		// Graph must be owned by simscene object. This id is only used during 
		// serialization and deserialization to ensure referential integrity.
		private int mID;
		private bool unreal, traversed;
		private Layer layerObj;
		private float[] colour;

		public Graph()
		{
			mID = UniqueID.GetID();
			colour = new float[4];
		}

		#region Serialization
		//---------------------------------------------------------
		protected Graph(SerializationInfo info, StreamingContext context)
		{
			int version = info.GetInt32("graphVersion");
			switch (version)
			{
				case 1:
					mID = info.GetInt32("graphID");
					UniqueID.SetMinID(mID);
					Handle = info.GetString("graphHandle");
					Weight = info.GetDouble("graphWeight");
					LoadedSectionID = info.GetInt32("graphSectionID");
					traversed = info.GetBoolean("graphTraversed");
					break;
				case 2:
				case 3:
					unreal = info.GetBoolean("graphUnreal");
					goto case 1;
				case 4:
					byte[] data = (byte[])info.GetValue("grdata", typeof(byte[]));
					SerializationReader reader = new SerializationReader(data);
					Deserialize(reader, null);
					reader.Close();
					break;
				default:
					throw (new Exception("Not supported version for graph class!"));
			}
		}

		//---------------------------------------------------------
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("graphVersion", 4);
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("grdata", writer.ToArray());
			writer.Close();
		}

		//---------------------------------------------------------
		public virtual void SetReferences(ArrayList sections, ElementList graphObjects)
		{
			if (sections != null && LoadedSectionID >= 0)
			{
				for (int section = 0; section < sections.Count; section++)
				{
					if (((Section)sections[section]).ID == LoadedSectionID)
					{
						this.Section = (Section)sections[section];
						break;
					}
				}
			}
		}

		//---------------------------------------------------------
		public virtual void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		//---------------------------------------------------------
		public virtual void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}

		//---------------------------------------------------------
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((Int16)3);
			writer.Write(mID);
			writer.Write(Handle);
			writer.Write(LayerID);
			if (Section == null)
				writer.Write(-1);
			else
				writer.Write(Section.ID);
			writer.Write(traversed);
			writer.Write(unreal);
			if (layerObj != null)
				layerObj.AddElementID(this);
		}

		//---------------------------------------------------------
		private void Deserialize(SerializationReader reader, object context)
		{
			Int16 version = reader.ReadOptimizedInt16();
			switch (version)
			{
				case 1:
					mID = reader.ReadInt32();
					UniqueID.SetMinID(mID);
					Handle = reader.ReadString();
					string layerHandle = reader.ReadString();
					LoadedSectionID = reader.ReadInt32();
					traversed = reader.ReadBoolean();
					unreal = reader.ReadBoolean();
					break;
				case 2:
					mID = reader.ReadInt32();
					UniqueID.SetMinID(mID);
					Handle = reader.ReadString();
					LayerID = reader.ReadOptimizedInt32();
					UniqueID.SetMinID(LayerID);
					LoadedSectionID = reader.ReadInt32();
					traversed = reader.ReadBoolean();
					unreal = reader.ReadBoolean();
					break;
				case 3:
					mID = reader.ReadInt32();
					UniqueID.SetMinID(mID);
					Handle = reader.ReadString();
					LayerID = reader.ReadInt32();
					UniqueID.SetMinID(LayerID);
					LoadedSectionID = reader.ReadInt32();
					traversed = reader.ReadBoolean();
					unreal = reader.ReadBoolean();
					break;
			}
		}
		#endregion Serialization

		//---------------------------------------------------------
		public bool Open()
		{
			bool bOpen = !traversed;
			traversed = true;
			return bOpen;
		}

		//---------------------------------------------------------
		public void Close()
		{
			traversed = false;
		}

		//---------------------------------------------------------
		public virtual bool IsEnabled()
		{
			return (Section == null || Section.Visible) &&
				(layerObj == null || layerObj.IsVisible());
		}

		//---------------------------------------------------------
		public virtual bool IsDisabled()
		{
			return Section != null ? Section.Disabled : false;
		}

		//---------------------------------------------------------
		public bool IsVisible()
		{
			return !unreal;
		}

		//---------------------------------------------------------
		public void SetVisible(bool visible)
		{
			unreal = !visible;
		}

		//---------------------------------------------------------
		public virtual bool Equals(Graph element)
		{
			return Handle == null || element.Handle == null || Handle.Equals(element.Handle);
		}

		//---------------------------------------------------------
		public void GenerateNewID()
		{
			mID = UniqueID.GetID();
		}

		//---------------------------------------------------------
		public void SetID(int id)
		{
			mID = id;
			UniqueID.SetMinID(mID);
		}

		//---------------------------------------------------------
		public Layer Layer
		{
			get { return layerObj; }
			set { layerObj = value; }
		}

		//---------------------------------------------------------
		public float[] Colour
		{
			get { return colour; }
			set 
			{ 
				if (colour == null)
					colour = new float[4];
				colour[0] = value[0];
				colour[1] = value[1];
				colour[2] = value[2];
				colour[3] = value[3];
			}
		}

		//---------------------------------------------------------
		public int ID
		{
			get { return mID; }
		}
	}
	#endregion
}
