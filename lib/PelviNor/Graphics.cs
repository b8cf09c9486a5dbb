/*
 * Abstract base for graphics objects: subclasses supply a drawing context and a Display routine,
 * while the base handles versioned serialization and an optional drawing cache. The base
 * GetObjectData writes version 2, packing its data with a SerializationWriter into a byte array
 * stored under "gdata". The deserializing constructor unpacks that array again, and treats version
 * 1 as carrying no data. The owned-data methods go through the same private Serialize/Deserialize
 * pair, so both paths share one format.
 */
using System.Runtime.Serialization;
using System;
using System.Collections;

using Framework.Serialization;
using SyvoLia.Baseclasses;

namespace PelviNor
  {
    [Serializable()]
    //----------------------------------------
    //
    //  Graphics base class
    //
    //----------------------------------------
    public abstract class Graphics : ISerializable, IOwnedDataSerializableAndRecreatable
    {
      /// <summary>
      /// Non-null only while caching is enabled; the EnableDrawingCache setter replaces it with a
      /// new empty list or with null, dropping any cached entries.
      /// </summary>
      protected ArrayList drawingCache;
      //----------------------------------------
      //
      //  Interface abstract functions
      //
      //----------------------------------------
      public abstract DrawingGraphics GetContext();
      //----------------------------------------
      //
      //  Other abstract
      //
      //----------------------------------------
      public abstract void Display(SceneElement element);
      //----------------------------------------
      //
      //  (De)Serialization
      //
      //----------------------------------------
      protected Graphics()
      {
      }
      protected Graphics(SerializationInfo info, StreamingContext context)
      {
        int grVersion = info.GetInt32("grVersion");
        // Version 1 needs no data, version 2 decodes the byte payload, and any other number
        // throws.
        switch (grVersion)
        {
          case 1:
            break;
          case 2:
            SerializationReader reader = new SerializationReader((byte[])info.GetValue ("gdata", typeof(byte[])));
            Deserialize(reader, null);
            reader.Close ();
            return;
          default:
            throw new Exception("Not supported version for Graphics class!");
        }
      
      }
      public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
      {
        info.AddValue("grVersion", 2);
        SerializationWriter writer = new SerializationWriter ();
        this.Serialize (writer, null);
        info.AddValue ("gdata", writer.ToArray());
        writer.Close ();
      }
      public virtual void SerializeOwnedData(SerializationWriter writer, object context)
      {
        this.Serialize(writer, context);
      }
      public virtual void DeserializeOwnedData(SerializationReader reader, object context)
      {
        this.Deserialize (reader, context);
      }
      /// <summary>
      /// Writes only a short marker of 1; Deserialize reads that short back and ignores its value,
      /// so the two must change together.
      /// </summary>
      void Serialize(SerializationWriter writer, object context)
      {
        writer.WriteOptimized((short)1);
      }
      void Deserialize(SerializationReader reader, object context)
      {
        reader.ReadOptimizedInt16();
      }
      /// <summary>
      /// MemberwiseClone makes a shallow copy, so the clone shares this instance's drawingCache
      /// list.
      /// </summary>
      public virtual Graphics InstanceOf()
      {
        return (Graphics)MemberwiseClone();
      }
      //----------------------------------------
      //
      //  Drawing cache
      //
      //----------------------------------------
      public bool EnableDrawingCache 
      { 
        set 
        {
          if(value)
          {
            this.drawingCache = new ArrayList();
          }
          else
          {
            this.drawingCache = null;
          }
        } 
        get 
        {
          return this.drawingCache != null;
        }
      }
      public virtual void Invalidate()
      {
        if(this.drawingCache != null) this.drawingCache.Clear();
      }
    }
  }
