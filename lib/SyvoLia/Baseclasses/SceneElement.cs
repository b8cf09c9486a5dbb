/*
 * Defines a serializable scene object that carries a Guid ID, a name, an RGBA
 * colour, visibility and up-to-date flags, and a list of SectionAppearance progress states
 * measured along a section's length. Saving always writes outer version 4, which is a byte blob
 * produced by Serialize. Loading accepts keyed versions 1 to 3 or that blob, and the blob carries
 * its own inner version. Any change to colour, states or validity clears the optional
 * DrawingCache, so the next draw rebuilds it. The progress-state methods cast the instance to
 * Section, so they throw on any object that is not a Section.
 */
using System;
using System.Text;

using PelviNor;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// represents base class for all object that can cause "apperance" changes
    /// </summary>
    [Serializable()]
    public class SceneElement: System.Runtime.Serialization.ISerializable, ICloneable, Framework.Serialization.IOwnedDataSerializable
    {
        /// <summary>
        /// Optional cached drawing data; null means caching is off, and every state, colour or
        /// validity change clears it rather than rebuilding it.
        /// </summary>
        public DrawingBuffer DrawingCache;

        public bool Selected;
        /// <summary>
        /// Chained CreateMask calls yield the distinct bit masks 1, 2 and 4, which pack the
        /// graphics, up-to-date and visibility flags into one BitVector32 when saving.
        /// </summary>
        private static readonly int GraphicsExistFlag = System.Collections.Specialized.BitVector32.CreateMask();
        private static readonly int UpToDateFlag      = System.Collections.Specialized.BitVector32.CreateMask(GraphicsExistFlag);
        private static readonly int VisibleFlag = System.Collections.Specialized.BitVector32.CreateMask(UpToDateFlag);

        /// <summary>
        /// flag determinig whether given object is ready for redrawn to scene or not
        /// </summary>
        public bool VisibleByUser = true;

        /// <summary>
        /// profile simulation id for this object
        /// </summary>
        public int ProfileID;

        /// <summary>
        /// list of appearances applied to this object
        /// </summary>
        public AppearanceList Appearances;

        /// <summary>
        /// object description to be used in graphical user interface
        /// </summary>
        protected string description;

        /// <summary>
        /// instances count in scene
        /// </summary>
        protected int count;

        /// <summary>
        /// is object up to date
        /// </summary>
        protected bool upToDate;

        /// <summary>
        /// linear algebra math object
        /// </summary>
        protected VectorTransforms math = VectorSpace.LinearAlgebra();

        /// <summary>
        /// unique identification number
        /// </summary>
        private Guid mID;

        /// <summary>
        /// flag determinig whether given object is ready for redrawn to scene or not
        /// </summary>
        protected bool visible = true;

        /// <summary>
        /// object colour
        /// </summary>
        protected float[] colour = { 1.0f, 1.0f, 1.0f, 1.0f };

        /// <summary>
        /// Takes a fresh ID and starts with an empty appearance list; the
        /// serialization constructor does not chain to this one, so loaded objects keep their
        /// stored ID instead.
        /// </summary>
        protected SceneElement()
        {
            count = 0;
            upToDate = true;
            mID = Guid.NewGuid();

            Appearances = new AppearanceList();
        }

        protected SceneElement(string desc)
            : this()
        {
            Name = desc;
        }

        protected SceneElement(System.Runtime.Serialization.SerializationInfo info,
                       System.Runtime.Serialization.StreamingContext context)
        {
            // The outer version selects the layout: 1 to 3 are keyed values read cumulatively by
            // SetObjectData, 4 is a single byte blob in the inner format, and any other value
            // throws.
            int version = info.GetInt32("elemVersion");

            switch (version)
            {
                default:
                    throw new Exception("Not supported version for sceneelement class!");

                case 1:
                case 2:
                case 3:
                    SetObjectData(version, info, context);
                    if (version == 1) // has no graphics in version 1, so fake it's graphics are invalid
                        upToDate = true;
                    break;
                case 4:
                    
                    byte[] data = (byte[])info.GetValue("elmdata", typeof(byte[]));
                    Framework.Serialization.SerializationReader reader = new Framework.Serialization.SerializationReader(data);
                    Deserialize(reader, null);
                    reader.Close();
                    break;
            }

            // Appearance states are never part of the saved data, so a loaded object always starts
            // with an empty list whatever version it came from.
            Appearances = new AppearanceList();
        }

        /// <summary>
        /// Each version recurses into the previous one before reading its own fields, so version 3
        /// reads ID, name and count, then the up-to-date flag, then visibility.
        /// </summary>
        private void SetObjectData(int version, System.Runtime.Serialization.SerializationInfo info,
                       System.Runtime.Serialization.StreamingContext context)
        {
            //changes for version 1
            switch (version)
            {
                case 1:
                    // Integer IDs of older data map to Guids.
                    mID = Helper.CreateGuidFromID(info.GetInt32("seID"));
                    Name = info.GetString("elemDescription");
                    count = info.GetInt32("elemCount");
                    break;
                case 2:
                    SetObjectData(1, info, context);
                    upToDate = info.GetBoolean("elemUpToDate");
                    break;
                case 3:
                    SetObjectData(2, info, context);
                    visible = info.GetBoolean("elemVisible");
                    // Keyed data holds a single visibility flag, so it seeds both the internal
                    // flag and the user-facing one.
                    VisibleByUser = visible;
                    break;
            }

        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
                              System.Runtime.Serialization.StreamingContext context)
        {
            // Saving always uses outer version 4, so the keyed layouts 1 to 3 are only ever read,
            // never written.
            info.AddValue("elemVersion", 4);
            Framework.Serialization.SerializationWriter writer = new Framework.Serialization.SerializationWriter();
            Serialize(writer, null);
            info.AddValue("elmdata", writer.ToArray());
            writer.Close();
        }

        #region IOwnedDataSerializable Members

        public virtual void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public virtual void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        #endregion

        /// <summary>
        /// Inner version 3 layout, in order: ID, name, flag bits, count, colour array; Deserialize
        /// reads these fields in the same sequence.
        /// </summary>
        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {
            writer.WriteOptimized((short)3);
            writer.Write(mID);
            writer.Write(Name);
            System.Collections.Specialized.BitVector32 bits = new System.Collections.Specialized.BitVector32();

            // No graphics object is written in this format, so the graphics bit is always cleared
            // and only inner version 1 data can carry one.
            bits[GraphicsExistFlag] = false;
            bits[UpToDateFlag] = upToDate;
            // The saved visibility bit comes from VisibleByUser, not from the visible field, so a
            // change made only through Visible is not persisted.
            bits[VisibleFlag] = VisibleByUser;

            writer.WriteOptimized(bits);
            writer.WriteOptimized(count);
            writer.Write(this.colour);
        }

        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            short ver = reader.ReadOptimizedInt16();
            switch (ver)
            {
                case 1: //version 2 used in release 2.0.0
                    System.Collections.Specialized.BitVector32 bits;
                    mID = Helper.CreateGuidFromID(reader.ReadInt32());
                    Name = reader.ReadString();
                    bits = reader.ReadOptimizedBitVector32();
                    // Inner version 1 data may embed a graphics object; only its colour is kept.
                    // The colour is taken from a SectionGraphicsTemp either directly or after
                    // unwrapping an ObjectGraphicsTemp via getGraphics, and a null colour leaves
                    // the white default.
                    if (bits[GraphicsExistFlag])
                    {
                        GraphicsTemp graphics = (GraphicsTemp)reader.ReadObject();
                        if (graphics is SectionGraphicsTemp)
                        {
                            SectionGraphicsTemp sectgraph = (SectionGraphicsTemp)graphics;
                            if (sectgraph.colour != null)
                                this.colour = sectgraph.colour;
                            sectgraph.colour = null;
                        }
                        else if (graphics is ObjectGraphicsTemp)
                        {
                            ObjectGraphicsTemp objgraph = (ObjectGraphicsTemp)graphics;
                            graphics = objgraph.getGraphics();
                            if (graphics is SectionGraphicsTemp)
                            {
                                SectionGraphicsTemp sectgraph = (SectionGraphicsTemp)graphics;
                                if (sectgraph.colour != null)
                                    this.colour = sectgraph.colour;
                                sectgraph.colour = null;
                            }
                        }
                    }
                    upToDate = bits[UpToDateFlag];
                    visible = bits[VisibleFlag];
                    VisibleByUser = visible;
                    count = reader.ReadOptimizedInt32();
                    break;
                case 2:
                case 3:
                    mID = ver == 2 ? Helper.CreateGuidFromID(reader.ReadInt32()) : reader.ReadGuid();
                    Name = reader.ReadString();
                    bits = reader.ReadOptimizedBitVector32();
                    upToDate = bits[UpToDateFlag];
                    visible = bits[VisibleFlag];
                    VisibleByUser = visible;
                    count = reader.ReadOptimizedInt32();
                    // The colour array is read as stored, replacing the default opaque white.
                    this.colour = reader.ReadSingleArray();
                    break;
            }
        }

        #region Public interface

        /// <summary>
        /// validates object - graphical representation is up to date, recalculation not neccessary
        /// </summary>
        public virtual bool Validate()
        {
            // Returns true only when the object was out of date, so a caller can tell whether a
            // recalculation was due; either way it ends up marked up to date. Example: with
            // upToDate false it returns true and sets the flag, and a second call returns false.
            bool changes = !upToDate;

            if (!upToDate)
                upToDate = true;

            return changes;
        }

        /// <summary>
        /// invalidates object - graphical representation is out of date, recalculation is neccessary
        /// </summary>
        public virtual void Invalidate()
        {
            // Marks the object stale and drops cached drawing so the next draw cannot reuse data
            // from before the change.
            upToDate = false;
            this.ClearDrawingCache();
        }

        public void ClearDrawingCache()
        {
            if (this.DrawingCache != null)
                this.DrawingCache.Clear();
        }

        public virtual void GenerateNewID()
        {
            mID = Guid.NewGuid();
        }

        public void SetID(Guid id)
        {
            mID = id;
        }

        public void ResetID(Guid id)
        {
            mID = id;
        }

        /// <summary>
        /// Makes new instance copy for general SceneElement
        /// current element is copied to given element
        /// </summary>
        /// <param name="element">SceneElement or it's descendant</param>
        /// <returns>new object for storing in scene</returns>
        public virtual SceneElement CopyTo(SceneElement element)
        {
            // The post-increment numbers copies per source: with Name "Drift" and count 0 the copy
            // is named "Drift 0" and this object's count becomes 1. The copy also gets a fresh ID,
            // and nothing else is copied here.
            element.Name = Name + " " + count++;

            element.mID = Guid.NewGuid();

            return element;
        }

        /// <summary>
        /// Makes new placed instance copy for general SceneElement
        /// current element is copied to given element
        /// </summary>
        /// <param name="element">SceneElement or it's descendant</param>
        public virtual void CopyValues(SceneElement element)
        {
            // Only the name is copied, without numbering and without touching the target's ID.
            element.Name = Name;
        }

        public virtual SceneElement InstanceOf()
        {
            // CopySaveLoad always returns true, so the instance is a full Cloner copy of this
            // object that CopyTo then renames and gives a new ID.
            if (CopySaveLoad())
                return CopyTo((SceneElement)Cloner.Clone(this));

            return CopyTo(new SceneElement());
        }

        /// <summary>
        /// clones object using fast cloning implementation
        /// </summary>
        /// <returns>object copy</returns>
        public object Clone()
        {
            return (Cloner.Clone(this));
        }

        /// <summary>
        /// memberwise clone
        /// </summary>
        /// <returns></returns>
        public new object MemberwiseClone()
        {
            // Exposes Object.MemberwiseClone publicly; it is a shallow copy, so the colour array
            // and the Appearances list are shared with the original.
            return base.MemberwiseClone();
        }

        protected bool CopySaveLoad()
        {
            return true;
        }

        public void AddState(SectionAppearance state)
        {
            // Adding any state clears the drawing cache because the drawn progress along the
            // section changes.
            Appearances.Add(state);
            ClearDrawingCache();
        }

        public void AddState(int id, double length)
        {
            // This overload defaults the direction to measuring from the section start.
            Appearances.Add(new SectionAppearance(id, length, true));
            ClearDrawingCache();
        }

        public void AddState(int id, double length, bool fromStart)
        {
            Appearances.Add(new SectionAppearance(id, length, fromStart));
            ClearDrawingCache();
        }

        public void UpdateLastState(int id, double length)
        {
            // Sums every state except the last, grows the last by length and caps it so all states
            // fit the section. The id is used only when the list is empty, where a new state is
            // added uncapped. Example: section 100, states 30 and 50, length 40: the last becomes
            // 90, then is capped to 100 − 30 = 70.
            double totallength = 0;
            if (Appearances.Count > 0)
            {
                for (int i = 0; i < Appearances.Count - 1; i++)
                {
                    totallength += Appearances[i].Length;
                }

                SectionAppearance state = Appearances[Appearances.Count - 1];
                state.Length += length;
                if (state.Length > ((Section)this).Length - totallength)
                    state.Length = ((Section)this).Length - totallength;

            }
            else
                Appearances.Add(new SectionAppearance(id, length, true));

            ClearDrawingCache();
        }

        /// <summary>
        /// increments last state by given length
        /// </summary>
        /// <param name="id">state id</param>
        /// <param name="length">incremenet length</param>
        /// <param name="fromStart">direction</param>
        /// <returns>actual incremented length</returns>
        public double UpdateLastState(int id, double length, bool fromStart)
        {
            ClearDrawingCache();

            double totallengthStart = 0,
                   totallengthEnd = 0,
                   maxlength = 0,
                   adjustedLength = length;

            if (Appearances.Count > 0)
            {
                SectionAppearance state = null;

                // Totals are kept per direction, and the chosen state is the last one whose
                // direction matches fromStart. Its own length is included in the totals, so
                // maxlength is the part of the section not yet covered from either end.
                for (int i = 0; i < Appearances.Count; i++)
                {
                    if (Appearances[i].FromStart)
                        totallengthStart += Appearances[i].Length;
                    else
                        totallengthEnd += Appearances[i].Length;

                    if (Appearances[i].FromStart == fromStart)
                        state = Appearances[i];
                }

                // With no state in the requested direction, a negative length is applied to the
                // last state overall, provided some progress exists.
                if (state == null && adjustedLength < 0 && (totallengthStart + totallengthEnd) > 0)
                    state = Appearances[Appearances.Count - 1];

                if (state != null)
                {
                    maxlength = ((Section)this).Length - totallengthStart - totallengthEnd;

                    // Only growth is capped; negative lengths pass through unchanged. Example:
                    // section 100, from-start total 40, from-end total 30, request 50 from start:
                    // maxlength is 30, the state grows by 30 and 30 is returned.
                    if (adjustedLength > maxlength)
                        adjustedLength = maxlength;

                    state.Length += adjustedLength;
                    return adjustedLength;
                }
                else
                {

                    // A new state here is capped at the whole section length, not at the uncovered
                    // remainder.
                    if (adjustedLength > ((Section)this).Length)
                        adjustedLength = ((Section)this).Length;

                    Appearances.Add(new SectionAppearance(id, adjustedLength, fromStart));
                    return adjustedLength;
                }
            }
            else
            {
                if (adjustedLength > ((Section)this).Length)
                    adjustedLength = ((Section)this).Length;

                Appearances.Add(new SectionAppearance(id, adjustedLength, fromStart));
                return adjustedLength;
            }
        }

        public double FillLastState()
        {
            ClearDrawingCache();

            double totallength = 0,
                maxlength = 0;

            if (Appearances.Count > 0)
            {

                for (int i = 0; i < Appearances.Count - 1; i++)
                {
                    totallength += Appearances[i].Length;
                }

                SectionAppearance state = Appearances[Appearances.Count - 1];
                // The gap between the section length and all states is added to the last state.
                // Example: section 100, states 30 and 50: the gap is 20, the last becomes 70 and
                // 20 is returned. If the states already exceed the section, the gap is negative
                // and the last state shrinks.
                maxlength = ((Section)this).Length - totallength - state.Length;
                state.Length += maxlength;

                return maxlength;
            }

            // With no states nothing is created and no length is added.
            return 0;
        }

        public void ClearState()
        {
            Appearances.Clear();
            ClearDrawingCache();
        }

        /// <summary>
        /// object name used for easy identification with user
        /// </summary>
        public virtual string Name
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public virtual bool Visible
        {
            set
            {
                // Sets only the internal flag; VisibleByUser is separate and is the one written
                // when saving.
                visible = value;
            }

            // hidden by the user (Visible in the context menu) is hidden too
            get
            {
                return visible && VisibleByUser;
            }
        }

        public bool DrawingCacheEnabled
        {
            get { return (this.DrawingCache != null); }
            set
            {
                // Enabling always replaces any existing buffer with a new empty one, and disabling
                // discards it.
                if (value)
                    this.DrawingCache = new DrawingBuffer();
                else
                    this.DrawingCache = null;
            }
        }

        public Guid ID
        {
            get
            {
                // Read-only here; the ID changes only through the constructors, loading,
                // GenerateNewID, SetID, ResetID, or CopyTo on a target.
                return mID;
            }

        }

        public virtual float[] Colour
        {
            get { return this.colour; }
            set
            {
                // The array is stored by reference, not copied, so later edits to its elements do
                // not clear the cache the way this setter does.
                this.colour = value;
                this.ClearDrawingCache();
            }
        }

        #endregion

    }
}
