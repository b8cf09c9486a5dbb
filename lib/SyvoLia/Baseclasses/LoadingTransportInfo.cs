/*
 * Holds loading and transport settings as a grid of two alternatives (rows) by rock-type columns
 * and saves them with the framework's owned-data writer and reader. The list starts with ore and
 * waste columns and gains a backfill column the first time its indexer is asked for column 2, so
 * verifying backfill or loading a three-column stream widens it. The list writes its column count
 * and then each column's two entries. Each entry writes its own version-tagged fields.
 */
using System;
using System.Xml.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses {
	#region LoadingTransportInfo
    [Serializable()]
    public class LoadingTransportInfoList : IOwnedDataSerializableAndRecreatable {
        /// <summary>
        /// Rows are alternatives 0 and 1; columns are ore (0), waste (1) and, once widened,
        /// backfill (2).
        /// </summary>
        private LoadingTransportInfo[,] LTInfo = new LoadingTransportInfo[2,2];

        /// <summary>
        /// All four cells are filled so the indexer and Verify can read any ore/waste cell without
        /// a null check.
        /// </summary>
        public LoadingTransportInfoList() {
            LTInfo[0,0] = new LoadingTransportInfo();
            LTInfo[0,1] = new LoadingTransportInfo();
            LTInfo[1, 0] = new LoadingTransportInfo();
            LTInfo[1, 1] = new LoadingTransportInfo();
        }

        /// <summary>
        /// Collects messages for destinations equal to zero, chosen by ltMode; only zero counts as
        /// unset here, and the result is true exactly when no message was added.
        /// </summary>
        public bool Verify(LoadingTransportModeEnum ltMode, out string error) {
            error = "";
            // The loop stops before the next alternative once any message exists, so errors come
            // from at most one alternative.
            for (int i = 0, I = LTInfo.GetLength(0); string.IsNullOrEmpty(error) && i < I; i++) {
                if (ltMode == LoadingTransportModeEnum.All ||
                    ltMode == LoadingTransportModeEnum.OnlyOreWaste) {
                    if (LTInfo[i, 0].TransportDestinationID == 0)
                        error += string.Format("Destination for alternative {0}, rock type {1} isn't set\n", i + 1, RockTypeEnum.Ore);
                    if (LTInfo[i, 1].TransportDestinationID == 0)
                        error += string.Format("Destination for alternative {0}, rock type {1} isn't set\n", i + 1, RockTypeEnum.Waste);
                }
                if (ltMode == LoadingTransportModeEnum.All ||
                    ltMode == LoadingTransportModeEnum.OnlyBackfill) {
                    // Read through the indexer instead of LTInfo, so this check widens the array
                    // to three columns and JustOreWaste turns false afterwards.
                    if (this[i, 2].TransportDestinationID == 0)
                        error += string.Format("Destination for alternative {0}, rock type {1} isn't set\n", i + 1, RockTypeEnum.BackFill);
                }
            }

            return string.IsNullOrEmpty(error);
        }

        public int GetLength(int dimension) {
            return LTInfo.GetLength(dimension);
        }

        /// <summary>
        /// Row i must be 0 or 1; column j may be 0 to 2, and any other value throws from the array
        /// access.
        /// </summary>
        public LoadingTransportInfo this[int i, int j] {
            get {

                // Widening keeps the four existing entries by reference and adds fresh ones for
                // backfill; it happens once, since later the second dimension is 3.
                if (j == 2 && LTInfo.GetLength(1) == 2) {
                    LoadingTransportInfo[,] tmp = new LoadingTransportInfo[2, 3];
                    tmp[0, 0] = LTInfo[0, 0];
                    tmp[1, 0] = LTInfo[1, 0];
                    tmp[0, 1] = LTInfo[0, 1];
                    tmp[1, 1] = LTInfo[1, 1];
                    tmp[0, 2] = new LoadingTransportInfo();
                    tmp[1, 2] = new LoadingTransportInfo();
                    LTInfo = tmp;
                }

                return LTInfo[i, j];
            }
        }

        /// <summary>
        /// True until column 2 has been requested through the indexer.
        /// </summary>
        public bool JustOreWaste {
            get { return LTInfo.GetLength(1) == 2; }
        }

        #region Serialization methods
        public void SerializeOwnedData(SerializationWriter writer, object context) {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context) {
            Deserialize(reader, context);
        }

        #region New serialization routines
        /// <summary>
        /// Writes version 3, the column count, then row 0 and row 1 of each column; j stays below
        /// the current width, so the indexer never widens here.
        /// </summary>
        private void Serialize(SerializationWriter writer, object context) {
            writer.WriteOptimized((short)3);
            int length = LTInfo.GetLength(1);
            writer.WriteOptimized(length);
            for (int j = 0; j < length; j++) {
                this[0, j].SerializeOwnedData(writer, context);
                this[1, j].SerializeOwnedData(writer, context);
            }
        }
        /// <summary>
        /// Reads into the entries that already exist; an unknown version reads nothing more and
        /// leaves them as they are.
        /// </summary>
        private void Deserialize(SerializationReader reader, object context) {
            short version = reader.ReadOptimizedInt16();

            switch (version) {
                // Version 1 holds a flag that is read and dropped, then exactly four entries in
                // row order (0,0), (0,1), (1,0), (1,1), unlike later versions, which go column by
                // column.
                case 1: {
                        bool boolJustOreWaste = reader.ReadBoolean();
                        this[0, 0].DeserializeOwnedData(reader, context);
                        this[0, 1].DeserializeOwnedData(reader, context);
                        this[1, 0].DeserializeOwnedData(reader, context);
                        this[1, 1].DeserializeOwnedData(reader, context);
                        return;
                    }
                case 2: {
                        bool boolJustOreWaste = reader.ReadBoolean();
                        // A stored count of 3 makes this[0, 2] widen the array before the backfill
                        // entries are read.
                        int length = reader.ReadOptimizedInt32();
                        for (int j = 0; j < length; j++) {
                            this[0, j].DeserializeOwnedData(reader, context);
                            this[1, j].DeserializeOwnedData(reader, context);
                        }
                        return;
                    }
                // Version 3 is version 2 without the leading flag.
                case 3: {
                        int length = reader.ReadOptimizedInt32();
                        for (int j = 0; j < length; j++) {
                            this[0, j].DeserializeOwnedData(reader, context);
                            this[1, j].DeserializeOwnedData(reader, context);
                        }
                        return;
                    }
                default: {
                        return;
                    }
            }
        }
        #endregion
        #endregion
    }

    [Serializable()]
	public class LoadingTransportInfo : IOwnedDataSerializable {
        public bool OnlyWithinSameArea;
		public TransportMethodEnum TransportMethod;
		/// <summary>
		/// Starts at -6, so a new entry is neither the -1 nor the 0 that its own Verify treats as
		/// unset.
		/// </summary>
		public int TransportDestinationID = -6;
        public byte MaximumNumberOfLocationsToCheck;

        #region Constructor
		public LoadingTransportInfo(TransportMethodEnum method, int destID, bool withinSameArea) {
			this.TransportDestinationID = destID;
			this.TransportMethod = method;
			this.OnlyWithinSameArea = withinSameArea;
        }

		public LoadingTransportInfo() {
		}


		/// <summary>
		/// Unset means -1 or 0; the list's Verify only tests 0.
		/// </summary>
		public virtual bool Verify(out string Error) {
			Error = "";
			if(TransportDestinationID == -1 || TransportDestinationID == 0)	Error += "The transport destination isn't set!";

			if(Error == "") return true;
			return false;
		}

        /// <summary>
        /// Compares all four settings field by field; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public bool EqualsTo(LoadingTransportInfo lti) {
            return (MaximumNumberOfLocationsToCheck == lti.MaximumNumberOfLocationsToCheck &&
                    OnlyWithinSameArea == lti.OnlyWithinSameArea &&
                    TransportDestinationID == lti.TransportDestinationID &&
                    TransportMethod == lti.TransportMethod);
        }
        #endregion

        #region New serialization routines
        public void SerializeOwnedData(SerializationWriter writer, object context) {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context) {
            Deserialize(reader, context);
        }

        #region Serialize
        /// <summary>
        /// Destination is written as a fixed-width int and the method as an optimized int, and the
        /// reader follows the same order.
        /// </summary>
        private void Serialize(SerializationWriter writer, object context) {
            // Version 2
            writer.WriteOptimized((short)2);
            writer.Write(OnlyWithinSameArea);
            writer.Write(TransportDestinationID);
            writer.WriteOptimized((int)TransportMethod);
            writer.Write(MaximumNumberOfLocationsToCheck);
        }
        #endregion
        #region Deserialize
        private void Deserialize(SerializationReader reader, object context) {
            short version = reader.ReadOptimizedInt16();
            switch (version) {
                // Version 1 has no location limit, so that field keeps its current value (0 on a
                // new entry).
                case 1: {
                        OnlyWithinSameArea = reader.ReadBoolean();
                        TransportDestinationID = reader.ReadInt32();
                        TransportMethod = (TransportMethodEnum)reader.ReadOptimizedInt32();
                        break;
                    }
                case 2: {
                        OnlyWithinSameArea = reader.ReadBoolean();
                        TransportDestinationID = reader.ReadInt32();
                        TransportMethod = (TransportMethodEnum)reader.ReadOptimizedInt32();
                        MaximumNumberOfLocationsToCheck = reader.ReadByte();
                        break;
                    }
                // Unknown versions read nothing, leaving every field unchanged.
                default: {
                        break;
                    }
            }
        }
        #endregion

        #endregion
    }
	#endregion
}
