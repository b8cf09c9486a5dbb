/*
 * Holds a section's drawing settings (a display object, a colour array and a random-colour flag)
 * and saves them in two ways: as keyed values for .NET ISerializable, and as a versioned stream
 * through SerializationWriter and SerializationReader. Both paths handle the base class first and
 * then the three fields in a fixed order.
 */
using System;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Provides the graphical part for a section
    /// </summary>
    [Serializable]
    public class SectionGraphicsTemp : GraphicsTemp
    {
        private DisplayGraphicsTemp drawing_object;
        public float[] colour;
        public bool random_colour;
        protected SectionGraphicsTemp()
        {
        } 
        protected SectionGraphicsTemp(SerializationInfo info, StreamingContext context) :
            base(info,context)
        {
            // Only version 1 is read here; any other value throws, so a changed format needs a new
            // case here and a new number in GetObjectData.
            int ver = info.GetInt32("secgrVersion");
            switch (ver)
            {
                case 1:
                    drawing_object = (DisplayGraphicsTemp)info.GetValue("secgrDrawObject", typeof(DisplayGraphicsTemp));
                    colour = (float[])info.GetValue("secgrColour", typeof(float[]));
                    random_colour = info.GetBoolean("secgrRandomised");
                    break;
                default:
                    throw new Exception("Not supported version for section graphics class!");
            }
        }
        #region ISerializable Members

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("secgrVersion", 1);
            info.AddValue("secgrDrawObject", drawing_object);            
            info.AddValue("secgrColour", colour);
            info.AddValue("secgrRandomised", random_colour);
        }
        #endregion
        #region IOwnedDataSerializable Members

        public override void SerializeOwnedData(SerializationWriter writer, object context)
        {
            base.SerializeOwnedData(writer, context);
            // The version goes first, and the fields follow in the order DeserializeOwnedData
            // reads them; a change on either side misaligns the stream.
            writer.WriteOptimized((short)1);
            writer.WriteObject(drawing_object);
            writer.Write(colour);
            writer.Write(random_colour);
        }
        public override void DeserializeOwnedData(SerializationReader reader, object context)
        {
            base.DeserializeOwnedData(reader, context);
            // The version short is consumed so that the following reads start at the drawing
            // object.
            reader.ReadOptimizedInt16();
            drawing_object = (DisplayGraphicsTemp)reader.ReadObject();
            this.colour = reader.ReadSingleArray();
            this.random_colour = reader.ReadBoolean();
        }
        #endregion
    }
}
