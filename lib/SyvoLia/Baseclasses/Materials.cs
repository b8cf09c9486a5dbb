/*
 * Describes minerals and amounts of them, linked by mineral GUID. MineralInfo entries in a
 * MineralList are looked up by GUID, and MineralAmount entries in a MineralAmountList record how
 * much of each mineral there is. The amount list writes a compact binary form through the
 * Framework serialization writer, while single amounts use ISerializable. Older formats of both
 * stored an integer mineral ID, which Helper.CreateGuidFromID turns into a GUID on read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class MineralStatInfo
    {
        public Guid MineralID;
        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        public double TotalAmountInGrams;

        public MineralStatInfo(Guid mineralID)
        {
            MineralID = mineralID;
        }
    }

    /// <summary>
    /// A list of amounts of certain minerals
    /// </summary>
    [Serializable]
    public class MineralAmountList : List<MineralAmount>
    {
        public bool IsEqual(MineralAmountList list2)
        {
            return false;
        }

        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
        
            Deserialize(reader, context);
        }

        void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {            
            // Writes the version, then the count, then a GUID and a double for each entry;
            // Deserialize case 2 reads back in this exact order.
            const short version = 2;

            writer.WriteOptimized(version);
            writer.WriteOptimized(this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                writer.Write(this[i].MineralID);
                writer.Write(this[i].Amount);
            }            
        }

        /// <summary>
        /// Read entries are appended to whatever the list already holds. Version 1 stored 32-bit
        /// integer IDs instead of GUIDs, and an unknown version reads nothing past the version
        /// number.
        /// </summary>
        void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            short version = reader.ReadOptimizedInt16();
            switch (version)
            {
                case 1:
                    int version1count = reader.ReadOptimizedInt32();
                    MineralAmount mi = null;
                    for (int i = 0; i < version1count; i++)
                    {
                        int id = reader.ReadInt32();
                        double amount = reader.ReadDouble();
                        mi = new MineralAmount(Helper.CreateGuidFromID(id), amount);
                        this.Add(mi);
                    }
                    break;
                case 2:
                    int count = reader.ReadOptimizedInt32();
                    mi = null;
                    for (int i = 0; i < count; i++)
                    {
                        Guid gd = reader.ReadGuid();
                        double amount = reader.ReadDouble();
                        mi = new MineralAmount(gd, amount);
                        this.Add(mi);
                    }
                    break;
            }
            
        }

    }

    [Serializable]
    public class MineralAmount : ISerializable
    {
        public Guid MineralID;
        public double Amount;      

        protected MineralAmount(SerializationInfo info, StreamingContext context)
        {
            // A missing "v" key throws inside the try and leaves version at 0, so the older layout
            // with an integer "MineralID" is read. Versions above 1 throw.
            int version = 0;
            try
            {
                version = info.GetInt32("v");
            }
            catch (Exception)
            {
            }
            switch (version)
            {
                case 0: //old
                    int id = info.GetInt32("MineralID");
                    MineralID = Helper.CreateGuidFromID(id);
                    Amount = info.GetDouble("Amount");
                    break;
                case 1:
                    MineralID = (Guid)info.GetValue("id", typeof(Guid));
                    Amount = info.GetDouble("A");
                    break;
                default:
                    throw new Exception("Not supported version for multi functional list class!");
                   
            }
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("v", 1);
            info.AddValue("id", MineralID);
            info.AddValue("A", Amount);
        }


        public MineralAmount(Guid mineralID, double amount)
        {
            // An empty GUID is replaced with a fresh random one, so every amount ends up with a
            // non-empty MineralID.
            if (mineralID.Equals(Guid.Empty))
                MineralID = Guid.NewGuid();
            else
                MineralID = mineralID;

            Amount = amount;
        }
    }

    [Serializable]
    public class MineralList : List<MineralInfo>
    {
        public MineralInfo Find(Guid mineralID)
        {
            // Returns the first mineral whose GUID matches, or null.
            return Find(delegate(MineralInfo m) { return m.GUID.Equals(mineralID); });
        }
    }

    [Serializable]
    public class MineralInfo
    {
        public string Name;
        public enum MeasurementTypeEnum { Percent, WeightPerTon };
        public MeasurementTypeEnum MeasurementType;
        public double ValuePerKiloInSetCurrency;

        public MineralInfo(Guid gd)
        {
            // The same empty-GUID rule as MineralAmount applies; because the setter is private,
            // GUID cannot change after construction.
            if (gd.Equals(Guid.Empty))
                GUID = Guid.NewGuid();
            else
                GUID = gd;
        }
        public Guid GUID
        {
            get;
            private set;
        }

        /// <summary>
        /// Both messages accumulate in error, so a missing name together with a value of -1 yields
        /// two lines. A value of exactly 0 is allowed.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";

            if (Name == null || Name.Length == 0)
                error = "The name cannot be empty!\n";

            if (ValuePerKiloInSetCurrency < 0.0)
                error += "The value cannot be below 0!\n";

            if (error != "")
                return false;
            return true;
        }

    }

}
