/*
 * Describes a face by its area, width and name, and derives its height as area divided by width.
 * Each profile has a GUID, and a new one is generated whenever an empty one is supplied, both at
 * construction and through SetID. The setters reject an area or width of zero or below, and any
 * name that fails Helper.CheckString; Active is a plain flag. Serialization writes version 1 with
 * every key, and the reading constructor also accepts streams that lack the version, the width or
 * the GUID.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class FaceProfile : ISerializable
    {
        private Guid guid;
        public bool Active = true;
        private double m_Area = 25;
        private string m_Name = "New face profile";
        private double width = 5;


        public FaceProfile(Guid guid)
        {
            if (guid == Guid.Empty)
            {
                this.guid = System.Guid.NewGuid();
            }
            else
            {
                this.guid = guid;
            }
        }

        //Deserialization constructor
        protected FaceProfile(SerializationInfo info, StreamingContext context)
        {
            // Active, area and name must be present in the stream; if one is missing, the
            // SerializationInfo getter throws.
            int val = 0;
            try
            {
                val = info.GetInt32("fpVersion");
            }
            catch { }

            Active = info.GetBoolean("fpActive");
            m_Area = info.GetDouble("fpArea");
            m_Name = info.GetString("fpName");
            // If fpWidth is missing, width keeps its initializer of 5 and the GUID is never read,
            // so it stays Guid.Empty. If only the GUID is missing, the width that was read is
            // kept.
            try
            {
                width = info.GetDouble("fpWidth");
                guid = (Guid)info.GetValue("gfpGuid", typeof(Guid));
            }
            catch { }
        }

        /// <summary>
        /// Serialize this object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("fpVersion", 1);
            info.AddValue("fpActive", Active);
            info.AddValue("fpArea", m_Area);
            info.AddValue("fpName", m_Name);
            info.AddValue("fpWidth", width);
            info.AddValue("gfpGuid", guid);
        }

        public void SetID(Guid id)
        {
            // An empty ID is replaced by a fresh GUID, the same rule the constructor uses, so this
            // path never stores Guid.Empty.
            if (id.Equals(System.Guid.Empty))
            {
                guid = System.Guid.NewGuid();
            }
            else
            {
                guid = id;
            }
        }

        public double Area
        {
            get
            {
                return m_Area;
            }
            set
            {
                if (value <= 0)
                    throw new Exception("Face area must be above 0!");

                m_Area = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (!Helper.CheckString(value))
                    throw new Exception("The name of the face profile is invalid!");

                m_Name = value;
            }
        }

        public double Width
        {
            get
            {
                return width;
            }
            set
            {
                if (value <= 0)
                    throw new Exception("The width of a face profile must be above 0!");

                width = value;
            }
        }

        /// <summary>
        /// The height of the face: its area over its width.
        /// </summary>
        public double Height
        {
            get
            {
                // The Width setter keeps width above zero, so the defaults of area 25 and width 5
                // give a height of 5.
                return m_Area / width;
            }
        }

        public Guid GUID
        {
            get
            {
                return guid;
            }
        }
    }
}
