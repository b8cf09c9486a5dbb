/*
 * Stores a layer's name and visibility and links the layer to Graph elements through their Guids.
 * While editing, AddElementID collects Graph objects and saving turns them into IDs. After
 * loading, SetReferences looks the IDs up in an element list and sets each found Graph's Layer to
 * this layer.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace SyvoLia.Baseclasses
{

    [Serializable()]
    public class Layer : ISerializable, IComparable
    {
        
        // ArrayList for vertices
        ArrayList elements;

        Guid[] elementIDs;
        string name;
        bool visible;

        public Layer()
        {
            SetName("New layer");
            SetVisible(true);
        }

        #region ISerializable Members
        /// <summary>
        /// The version entry is required here and has no fallback. The data is read before the
        /// version is checked, and only version 1 is accepted.
        /// </summary>
        protected Layer(SerializationInfo info, StreamingContext context)
        {
            int serVersion;
            serVersion=info.GetInt32("lyrVersion");

            SetObjectData(serVersion, info, context);

            switch (serVersion)
            {
                case 1:
                    break;
                default:
                    throw new Exception("Unsupported version of Layer class!");
            }
        }

        /// <summary>
        /// Recursive: version n first applies the reads of every earlier version down to 1, then
        /// its own, so a later version needs a case only for the fields it adds.
        /// </summary>
        void SetObjectData(int version, SerializationInfo info, StreamingContext context)
        {
            if (version > 1)
                SetObjectData(version - 1, info, context);
            switch (version)
            {
                case 1:
                    this.name = info.GetString("lyrName");
                    this.visible = info.GetBoolean("lyrVisible");
                    // Older files hold integer IDs, which map to Guids.
                    object ids = info.GetValue("elmtIDs", typeof(object));
                    // ConvertAll applies Helper.CreateGuidFromID to each integer; any other stored
                    // value is cast to Guid[].
                    this.elementIDs = ids is int[] intIDs ? Array.ConvertAll(intIDs, Helper.CreateGuidFromID) : (Guid[])ids;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Collected elements become their IDs and the collection is emptied. When none were
        /// collected, the IDs currently held, such as those from loading, are written instead.
        /// Afterwards the layer holds neither, so saving it again writes null unless elements were
        /// added in between.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("lyrVersion", 1);
            info.AddValue("lyrName", this.name);
            info.AddValue("lyrVisible", this.visible);

            if (elements != null)
            {
                int nElements = elements.Count;
                if (nElements > 0)
                {
                    elementIDs = new Guid[nElements];
                    for (int i = 0; i < nElements; i++)
                    {
                        elementIDs[i] = ((Graph)elements[i]).ID;
                    }
                    elements.Clear();
                }
            }
            info.AddValue("elmtIDs", elementIDs);
            elementIDs = null; // remove memory now when not needed anymore

        }
        #endregion

        /// <summary>
        /// IDs missing from the list are skipped, and found Graphs are not added to the element
        /// collection. Run this before saving, because saving discards the IDs.
        /// </summary>
        public virtual void SetReferences(ElementList list)
        {
            if (elementIDs != null)
            {
                int n = elementIDs.Length;
                Graph g;
                for (int i = 0; i < n; i++)
                {
                    g = (Graph)list.FindElement(elementIDs[i]);
                    if (g != null)
                    {
                        g.Layer = this;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the Graph itself; its ID is read only when saving.
        /// </summary>
        public void AddElementID(Graph element)
        {
            if (elements == null)
                elements = new ArrayList();

            elements.Add(element);
        }

        public string GetName()
        {
            return name;
        }
        public bool IsVisible()
        {
            return visible;
        }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public void SetName(string name)
        {
            this.name = name;
        }
        public void SetVisible(bool visible)
        {
            this.visible = visible;
        }
        public int CompareTo(object obj)
        {
            return this.name.CompareTo(((Layer)obj).name);
        }
    }
}
