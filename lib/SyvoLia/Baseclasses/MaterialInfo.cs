/*
 * Describes material items, each with an integer ID, name, GUID, type, a per-currency cost list
 * and a cost unit. Subclasses for drill, rod, bolt and cement items add size or life settings.
 * MaterialInfo persists itself in two ways: ISerializable writes a version plus a byte blob
 * produced by the private Serialize, and the owned-data interface calls the same
 * Serialize/Deserialize pair directly. Reading accepts several older layouts. The static
 * DeserializeVersion0 flag, also set by MaterialList, forces Deserialize to treat a blob as the
 * oldest layout when a normal read throws. Each subclass adds its own entries after the base data.
 */
using System;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class MaterialInfo : ISerializable, IOwnedDataSerializableAndRecreatable
    {
        #region Declarations

        /// <summary>
        /// Maps to the UnitString abbreviations pcs, l and kg.
        /// </summary>
        public enum CostUnitType
        {
            PerPiece = 0,
            PerLitre,
            PerKilo
        }

        /// <summary>
        /// Values are explicit because the type is written as an int and cast back when read, so
        /// renumbering would change the meaning of stored data.
        /// </summary>
        public enum MaterialType
        {
            Bit = 0,
            Rod = 1,
            Bolt = 2,
            Cement = 3,
            SectionMaterial = 4,
            CementBolt = 5,
            Tube = 6,
            BoltWithCement = 7,
            AdvancedCement=8
        }

        /// <summary>
        /// Stays -1 on the parameterless constructor until DeserializeOwnedData assigns an ID.
        /// </summary>
        private int m_ID = -1;
        private string m_Name = "New material item";
        private CostInformationList cost = new CostInformationList();
        private Guid guid;
        private CostUnitType costType;
        private MaterialType type;
        /// <summary>
        /// Static and shared by every instance. While it is true, Deserialize ignores the stored
        /// version and reads the oldest layout. Callers set it around a retry and clear it in a
        /// finally block.
        /// </summary>
        public static bool DeserializeVersion0 = false;

        #endregion

        /// <summary>
        /// Leaves the object at field defaults with an empty cost list; MaterialList uses this
        /// before DeserializeOwnedData fills it.
        /// </summary>
        public MaterialInfo()
        {

        }

        public MaterialInfo(int id, Guid guid, MaterialType type)
        {
            // A non-positive id asks UniqueID for a fresh one; a given id is kept and passed to
            // UniqueID.SetMinID.
            if (id <= 0)
                m_ID = UniqueID.GetID();
            else
            {
                m_ID = id;
                UniqueID.SetMinID(id);
            }

            this.type = type;

            double at = 0.0d;
            // Starts with one zero cost entry under the null currency, the entry that ConvertCosts
            // and MaterialList.TotalCost look up with a null currency.
            Cost.Add(new CostInformation(null, at));

            // Guid.Empty means no identity was supplied, so a new GUID is generated.
            if (guid == Guid.Empty)
                this.guid = Guid.NewGuid();
            else
                this.guid = guid;
            
        }

        #region ISerializable Members

        protected MaterialInfo(SerializationInfo info, StreamingContext context)
        {
            // A missing "gmiVersion" entry makes GetInt32 throw, and the empty catch then leaves
            // ver at 0, the oldest layout.
            int ver = 0;
            try
            {
                ver = info.GetInt32("gmiVersion");
            }
            catch
            {
            }

            switch (ver)
            {
                // Version 0 stores only the name. The rest gets defaults: a zero cost under the
                // null currency, a new GUID, PerPiece, a fresh ID and SectionMaterial.
                case 0:
                    this.m_Name = info.GetString("miName");
                    this.Cost.Add(new CostInformation(null, 0));
                    this.guid = Guid.NewGuid();
                    CostType = CostUnitType.PerPiece;
                    this.m_ID = UniqueID.GetID();
                    type = MaterialType.SectionMaterial;
                    break;
                case 1:
                    try
                    {
                        // ID and type come from the nested "miVer" layout. If that fails, a fresh
                        // ID and SectionMaterial are used instead.
                        LoadOldFormat(info, context);
                    }
                    catch
                    {
                        m_ID = UniqueID.GetID();
                        type = MaterialType.SectionMaterial;
                    }
                    this.m_Name = info.GetString("gmiName");
                    try
                    {
                        // Cost and GUID are optional in version 1 and fall back to a zero cost
                        // entry or a new GUID. gmiCostType below has no fallback, so its absence
                        // fails the whole read.
                        this.cost = (CostInformationList)info.GetValue("gmiCost", typeof(CostInformationList));
                    }
                    catch
                    {
                        this.Cost.Add(new CostInformation(null, 0));
                    }
                    try
                    {
                        this.guid = (Guid)info.GetValue("gmiGuid", typeof(Guid));
                    }
                    catch
                    {
                        this.guid = Guid.NewGuid();
                    }
                    CostType = (CostUnitType)info.GetValue("gmiCostType", typeof(CostUnitType));
                    break;
                case 2:
                    // Version 2 keeps all fields in one byte blob written by Serialize.
                    byte[] t=(byte[])info.GetValue("gmidata",typeof(byte[]));
                    SerializationReader br=null;
                    try{
                        // The first attempt reads the blob with the version it declares; the flag
                        // is cleared in case it was left set.
                        DeserializeVersion0 = false;
                        br=new SerializationReader(t);
                        Deserialize(br,null);
                        br.Close();
                        br=null;
                    }
                    catch{
                        // If the first attempt throws, a new reader restarts at the blob's first
                        // byte and Deserialize reads it as the oldest layout. An exception here
                        // propagates out of the constructor.
                        DeserializeVersion0 = true;
                        br=new SerializationReader(t);
                        Deserialize(br,null);
                        br.Close();
                        br=null;
                    }
                    finally{
                        // Cleared in every case so the shared flag does not affect later reads of
                        // other objects.
                        DeserializeVersion0 = false;
                    }
                    if(br!=null)br.Close();
                    break;
                default:
                    throw new Exception(String.Format("Version {0} is not supported in MaterialInfo class!", ver));
            }
        }

        [Obsolete("Obsolete method. It will be removed. Pls use DeserializeOwnedData",false)]
        protected void LoadOldFormat(SerializationInfo info, StreamingContext context)
        {
            int ver = 0;
            try
            {
                ver = info.GetInt32("miVer");
            }
            catch
            {
            }

            switch (ver)
            {
                case 0:
                    this.m_ID = info.GetInt32("miID");
                    this.type = (MaterialInfo.MaterialType)info.GetValue("miType", typeof(MaterialInfo.MaterialType));
                    // Passes the stored ID to UniqueID.SetMinID, as the id-taking constructor
                    // does.
                    UniqueID.SetMinID(m_ID);
                    break;
                case 1:
                    byte[] t = (byte[])info.GetValue("matidata", typeof(byte[]));
                    SerializationReader br = new SerializationReader(t);
                    Deserialize(br, null);
                    br.Close();
                    break;
                default:
                    throw new Exception("Not supported version for material info class!");
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes version 2 and the Serialize blob. Subclasses call this first and then add
            // their own entries.
            info.AddValue("gmiVersion", 2);

            SerializationWriter bwr=new SerializationWriter();
            Serialize(bwr, null);
            info.AddValue("gmidata", bwr.ToArray());

            bwr.Close();
        }


        #endregion

        public virtual bool Verify(ref string Error)
        {
            Error = "";

            if (Error != "") return false;
            else return true;
        }

        /// <summary>
        /// Finds the cost stored under the null currency and adds a zero entry for newCurrency if
        /// none exists. It then stores the null-currency cost times factor under both newCurrency
        /// and null. Example: a null-currency cost of 10 with factor 0.5 leaves 5 under both keys.
        /// When no null-currency cost is found, only the zero entry for newCurrency is added.
        /// </summary>
        public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
        {
            object o = cost.FindCost(null, true);
            object on=cost.FindCost(newCurrency, true);

            if(on==null)
              
            {
                CostInformation newCost=new CostInformation(newCurrency,0);
                this.Cost.Add(newCost);
            }

            if (o != null)
            {
                double data = Convert.ToDouble(o) * factor;
                cost.SetCost(newCurrency, data);
                cost.SetCost(null, data);
            }
        }

        /// <summary>
        /// Replaces the identity that FindMaterial(Guid) and MaterialList.FindExisting match on.
        /// </summary>
        public void SetGuid(Guid gd)
        {
            guid = gd;
        }

        public int ID
        {
            get { return m_ID; }
        }

        public String Name
        {
            get { return m_Name; }
            set 
            {
                // Helper.CheckString decides validity; a rejected name throws and the old name
                // stays.
                if (!Helper.CheckString(value)) throw new System.Exception("Material item name is invalid!");
                m_Name = value; 
            }
        }
        
        public CostInformationList Cost
        {
            get { return cost; }
        }

        public CostUnitType CostType
        {
            get { return costType; }
            set { costType = value;  }
        }

        public Guid GUID
        {
            get { return guid; }
        }

        /// <summary>
        /// Throws for any value outside the three enum members, which a cast from stored data can
        /// produce.
        /// </summary>
        public string UnitString
        {
            get 
            {
                switch (costType)
                {
                    case CostUnitType.PerKilo:
                        return "kg";
                    case CostUnitType.PerLitre:
                        return "l";
                    case CostUnitType.PerPiece:
                        return "pcs";
                    default:
                        throw new Exception(String.Format("Cost unit type {0} isn't supported!", costType));
                }
            }
        }

        public MaterialType Type
        {
            get { return type; }
        }

        #region IDataRecreatable Members

        /// <summary>
        /// Owned-data entry points used when a MaterialInfo is written inside another object's
        /// stream, such as MaterialList. They share the layout of the GetObjectData blob.
        /// </summary>
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }


        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        private void Serialize(SerializationWriter writer, object context)
        {
            // Always writes version 2, and the field order after it must match the version 1 and 2
            // branches of Deserialize.
            writer.WriteOptimized((short)2);//Ver
            ((System.IO.BinaryWriter)writer).Write(m_ID);//int
            writer.WriteOptimized((int)type);//int
            
            ((System.IO.BinaryWriter)writer).Write(m_Name);//string
            writer.WriteObject(cost);

            writer.Write(guid);
            writer.WriteOptimized((int)CostType);
        }

        private void Deserialize(SerializationReader reader, object context)
        {
            // The version is always read first, so a forced version-0 read has already consumed
            // these leading bytes before it reads the old layout.
            short ver = reader.ReadOptimizedInt16();
            if (DeserializeVersion0)
            {
                ver = 0;
            }
            switch (ver)
            {
                // The oldest layout starts with an object slot. A non-null value is a complete
                // MaterialInfo whose fields are copied, with no call to UniqueID.SetMinID. A null
                // slot is followed by the fields in order, with an extra 16-bit value after the ID
                // that is read and discarded.
                case 0:
                    {
                        object o=reader.ReadObject();
                        if(o!=null){
                            MaterialInfo tmp=(MaterialInfo)o;
                            this.cost=tmp.cost;
                            this.costType=tmp.costType;
                            this.guid=tmp.guid;
                            this.m_ID=tmp.m_ID;
                            this.m_Name=tmp.m_Name;
                            this.type=tmp.type;
                            break;
                        }
                        this.m_ID=reader.ReadInt32();
                        reader.ReadOptimizedInt16();
                        this.type=(MaterialType)reader.ReadOptimizedInt32();
                        UniqueID.SetMinID(m_ID);
                        
                        this.m_Name = reader.ReadString();
                        this.cost = (CostInformationList)reader.ReadObject();

                        this.guid = reader.ReadGuid();
                        CostType = (CostUnitType)reader.ReadOptimizedInt32();
                    }
                    break;
                // Versions 1 and 2 share one layout: ID, type, name, cost list, GUID, cost type.
                // Any other version matches no case and reads nothing further.
                case 1:
                    {
                        this.m_ID=reader.ReadInt32();
                        this.type=(MaterialType)reader.ReadOptimizedInt32();
                        UniqueID.SetMinID(m_ID);

                        this.m_Name = reader.ReadString();
                        this.cost = (CostInformationList)reader.ReadObject();

                        this.guid = reader.ReadGuid();
                        CostType = (CostUnitType)reader.ReadOptimizedInt32();
                        break;
                    }
                case 2:
                    {
                        this.m_ID = reader.ReadInt32();
                        this.type = (MaterialType)reader.ReadOptimizedInt32();
                        UniqueID.SetMinID(m_ID);

                        this.m_Name = reader.ReadString();
                        this.cost = (CostInformationList)reader.ReadObject();

                        this.guid = reader.ReadGuid();
                        CostType = (CostUnitType)reader.ReadOptimizedInt32();
                    }
                    break;
            }
        }

        #endregion
    }

    /// <summary>
    /// Adds life length, diameter and grinding interval, each checked to be positive. GetObjectData
    /// does not write them, so a deserialized instance holds the initializer values 1, 56 and 1.
    /// </summary>
    [Serializable]
    public class DrillMaterialInfo : MaterialInfo, ISerializable
    {
        private int lifeLengthDRM = 1;
        private int diameter = 56;
        private int grindingInterval = 1;


        public DrillMaterialInfo(int id, Guid guid, MaterialType type) : base(id, guid, type)
        {
            // Sets PerPiece explicitly for drill items.
            base.CostType = CostUnitType.PerPiece;
        }

        protected DrillMaterialInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            int ver=0;
            try
            {
                ver = info.GetInt32("gdmiVersion");
            }
            catch
            {
            }

            // The "gdmiVersion" key must hold 1. A missing key leaves ver at 0 and throws, after
            // the base data has already been read.
            switch (ver)
            {
                case 1:
                    break;
                default:
                    throw new Exception(String.Format("Version {0} is not supported in GraphicDrillMaterialInfo class!", ver));
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gdmiVersion", 1);
        }

        public int LifeLengthDRM
        {
            get 
            {
                    return lifeLengthDRM;
            }
            set 
            {
                if (value <= 0)
                    throw new Exception("The total life length must be above 0 drm!");
                lifeLengthDRM = value; 
            }
        }

        public int Diameter
        {
            get 
            {
                    return diameter;
            }
            set 
            {
                if (value <= 0)
                    throw new Exception("Diameter must be above 0!");
                diameter = value; 
            }
        }

        public int GrindingInterval
        {

            get 
            {
                    return grindingInterval;
            }
            set 
            {
                if (value <= 0)
                    throw new Exception("The grinding interval must be above 0 drill meters!");
                grindingInterval = value; 
            }
        }
    }


    /// <summary>
    /// Adds a positive life length. It is stored in the SerializationInfo under "mriLifeLengthDRM"
    /// and required when reading.
    /// </summary>
    [Serializable]
    public class RodMaterialInfo : MaterialInfo, ISerializable
    {
        #region Constructors & Destructor

        private int lifeLengthDRM = 1;
        public RodMaterialInfo(int id, Guid guid, MaterialType type)
            : base(id, guid, type)
        {
        }

        protected RodMaterialInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            lifeLengthDRM = info.GetInt32("mriLifeLengthDRM");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("mriLifeLengthDRM", lifeLengthDRM);
        }

        #endregion

        public int LifeLengthDRM
        {
            get
            {
                return lifeLengthDRM;
            }
            set
            {
                if (value <= 0)
                    throw new Exception("The total life length must be above 0 drm!");
                lifeLengthDRM = value;
            }
        }
    }

    /// <summary>
    /// Adds a diameter (default 30) and a public UsedWithCement flag, neither of which
    /// GetObjectData writes. Reading shares the "gdmiVersion" key with DrillMaterialInfo and
    /// likewise requires the value 1.
    /// </summary>
    [Serializable]
    public class BoltMaterialInfo : MaterialInfo, ISerializable
    {
        public bool UsedWithCement = false;
        private int diameter = 30;


        [Obsolete("This constructor is now deprecated. User pls use the new one." +
            " The previous constructor newly creates bolts of the types: Cement bolt and Bolt.")]
        public BoltMaterialInfo(int id, Guid guid) : base(id, guid, MaterialType.Bolt)
        {
            base.CostType = CostUnitType.PerPiece;
        }

        public BoltMaterialInfo(int id, Guid guid, MaterialType type)
            : base(id, guid, type)
        {
            // Only the three bolt types are accepted. The check runs after the base constructor,
            // so an ID has already been taken or registered before the exception.
            switch (type)
            {
                case MaterialType.Bolt:
                case MaterialType.CementBolt:
                case MaterialType.BoltWithCement:
                    base.CostType = CostUnitType.PerPiece;
                    break;
                default:
                    throw new System.Exception("Invalid type for a new bolt!");
            }
            
        }

        protected BoltMaterialInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            int ver=0;
            try
            {
                ver = info.GetInt32("gdmiVersion");
            }
            catch
            {
            }
            switch (ver)
            {
                case 1:
                    break;
                default:
                    throw new Exception(String.Format("Version {0} is not supported in GraphicBoltMaterialInfo class!", ver));
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gdmiVersion", 1);
        }

        public int Diameter
        {
            get 
            {
                    return diameter;
            }
            set 
            {
                if (value <= 0)
                    throw new Exception("Diameter must be above 0!");
                diameter = value; 
            }
        }
    }

    /// <summary>
    /// Cement items are priced per kilo and add a positive water-cement value, default 0.5, which
    /// GetObjectData does not store.
    /// </summary>
    [Serializable]
    public class CementMaterialInfo : MaterialInfo, ISerializable
    {
        private double waterCement=0.5;

        public CementMaterialInfo(int id, Guid guid) : base(id, guid, MaterialType.Cement)
        {
            base.CostType = CostUnitType.PerKilo;
        }

        protected CementMaterialInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            int ver = 0;
            try
            {
                ver = info.GetInt32("gcmiVersion");
            }
            catch
            {
            }
            // Requires "gcmiVersion" to be 1; a missing key leaves ver at 0 and throws.
            switch (ver)
            {
                case 1:
                    break;
                default:
                    throw new Exception(String.Format("Version {0} is not supported in GraphicCementMaterialInfo class!", ver));
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gcmiVersion", 1);
        }

        public double WaterCement
        {
            get
            {
                return waterCement;
            }
            set
            {
                if (value <= 0)
                    throw new Exception("Water-Cement must be above 0!");
                waterCement = value;
            }
        }

    }
}
