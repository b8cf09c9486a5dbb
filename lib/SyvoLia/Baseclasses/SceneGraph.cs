/*
 * Keeps a drawing graph of vertices and edges together with the sections grouping them and the
 * stations, vehicles, images, block models and layers placed on it, and keeps these consistent
 * through reference linking, validation, segmentation and station placement. Add and remove
 * methods report changes through Log, which marks the graph modified and passes a SceneEvent to
 * manager; every constructor sets manager to this, so the event reaches Notify, which raises the
 * matching C# event. Persistence uses ISerializable with versioned reading, or the
 * SerializationWriter format of Serialize and Deserialize, which version 9 embeds as bytes. Nested
 * selection and defaults graphs come from InitCollections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Linq;
using System.Threading;
using log4net;
using PelviNor;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Description
	/// </summary>
	[Serializable]
	public class SceneGraph : SceneManager, ISerializable, IOwnedDataSerializable
	{
		/// <summary>
		/// Used when serialising background layers.
		/// </summary>
		public List<LayerInfo> LayerInfoFromFileList;

		/// <summary>
		/// 
		/// </summary>
		public delegate void ModifiedDelegate(SceneEvent action);

		/// <summary>
		/// 
		/// </summary>
		public ReaderWriterLock Threadlock = new ReaderWriterLock();

        /// <summary>
        /// 
        /// </summary>
        public bool VisualChange = true;

		#region class data
		/// <summary>
		/// 
		/// </summary>
		public double NearField;

		/// <summary>
		/// 
		/// </summary>
		public SaveInfo.SaveTypeEnum SaveType;

		/// <summary>
		/// 
		/// </summary>
        public System.Collections.ArrayList MarkArray;

		/// <summary>
		/// 
		/// </summary>
		protected List<Section> sections;

		/// <summary>
		/// 
		/// </summary>
		protected List<MovingObject> stations;

		/// <summary>
		/// 
		/// </summary>
		protected System.Collections.Generic.List<MovingObject> vehicles;

		/// <summary>
		/// 
		/// </summary>
		protected ElementList scene = new ElementList();
		/// <summary>
		/// 
		/// </summary>
		private List<MovingObject> imageObjects;

		/// <summary>
		/// The block models: moving objects kept apart from the images.
		/// </summary>
		private List<MovingObject> blockModels = new List<MovingObject>();

		/// <summary>
		/// 
		/// </summary>
		private ArrayList layers;

		/// <summary>
		/// 
		/// </summary>
		private GraphIterator iter = new GraphIterator();

		/// <summary>
		/// 
		/// </summary>
		private SceneGraph selection;

		/// <summary>
		/// 
		/// </summary>
		private SceneGraph defaults;

		/// <summary>
		/// 
		/// </summary>
		private static Section defaultSection = new SectionData { ProfileID = (int)SectionProfileEnum.CentreLine };

		/// <summary>
		/// 
		/// </summary>
		private static Section shiftSection = new SectionData { ProfileID = (int)SectionProfileEnum.CentreLine };

		/// <summary>
		/// 
		/// </summary>
		private static Section develSection = new SectionData { ProfileID = (int)SectionProfileEnum.SolidFace };

		/// <summary>
		/// 
		/// </summary>
		private static Section devDesignSection = new SectionData { ProfileID = (int)SectionProfileEnum.SolidFace };

		/// <summary>
		/// 
		/// </summary>
		private bool modified;
		#endregion
		#region static constructors
		/// <summary>
		/// 
		/// </summary>
		public static bool Temp = true;

		/// <summary>
		/// 
		/// </summary>
		public static SaveInfo SerializeInfo = null;
		#endregion 

		#region class constructors
		/// <summary>
		/// 
		/// </summary>
		public SceneGraph ()
		: this (true)
		{}

		/// <summary>
		/// 
		/// </summary>
        private SceneGraph(bool initialise)
        {
            // The constructor creates every collection except vehicles, which stays null until
            // GetVehicles, AddVehicle or a load creates it; blockModels and iter already come from
            // their field initializers, and scene is replaced here with another empty list.
            scene = new ElementList();
            sections = new List<Section>();
            stations = new List<MovingObject>();
            imageObjects = new List<MovingObject>();
            layers = new System.Collections.ArrayList();
            // manager is inherited from SceneManager; pointing it at this graph makes Log call
            // this class's Notify override, so the section, object and Cleared events fire on the
            // graph that changed.
            manager = this;
            // The nested selection and defaults graphs are built with false, so they do not call
            // InitCollections themselves; with true each new graph would create two more and
            // construction would never end.
            if (initialise)
            {
                InitCollections();
            }
        }

        /// <summary>
        /// Creates the selection and the defaults; a loaded graph keeps the defaults it was saved with.
        /// </summary>
        public void InitCollections()
        {
            // The iterator is always replaced and selection is always a fresh empty graph, but an
            // existing defaults graph, such as one just read by ReadLayout or Deserialize, is
            // kept. The defaults graph is then given its own defaults and selection one level
            // deep; those inner graphs are built with false and so have neither, which makes
            // Initialised false for them.
            iter = new GraphIterator ();
            defaults = defaults ?? new SceneGraph (false);
            selection = new SceneGraph (false);
            defaults.defaults = defaults.defaults ?? new SceneGraph (false);
            defaults.selection = defaults.selection ?? new SceneGraph (false);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool Initialised()
        {
            // Only selection is checked, and only InitCollections sets it; the deserialization
            // constructor never calls InitCollections, so a loaded graph reports false here until
            // that call is made.
            return !(selection == null);
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected SceneGraph(SerializationInfo info, StreamingContext context)
		{
            // deserialise
			int version = info.GetInt32("sgVersion");
			// Streams before version 4 kept the scene as a plain ArrayList under "scene"; its
			// items are cast to Graph and added one at a time to the ElementList made by the field
			// initializer, with SortAtOnce set first, as SetReferences also does before working
			// through a list.
			if (version < 4)
			{
				ArrayList drawingArray = (ArrayList) info.GetValue("scene", typeof(ArrayList));
				scene.SortAtOnce = true;
				for (int i = 0; i < drawingArray.Count; i++)
				{
					scene.Add((Graph)drawingArray[i]);
				}

				drawingArray = (ArrayList) info.GetValue("drawing", typeof(ArrayList));
			}

			// SetObjectData reads what each version stored, and the switch below supplies empty
			// lists for what it lacked: versions 1 to 4 stored no images or layers, 5 and 6 no
			// layers, and 1 and 2 no modified flag, which is set false. A version 6 stream, for
			// example, reads layout, scene, modified and images and then gets an empty layer list.
			// Versions outside 1 to 10 throw, after SetObjectData has read nothing for them.
			// Vehicles stay null for versions 1 to 7.
			SetObjectData(version, info, context);
			switch (version)
			{
				case 1:
					modified = false;
					imageObjects = new List<MovingObject>();
					layers = new ArrayList();
					break;

				case 2: 
					modified = false;
					imageObjects = new List<MovingObject>();
					layers = new ArrayList();
					break;

				case 3: 
					imageObjects = new List<MovingObject>();
					layers = new ArrayList();
					break;

				case 4: 
					imageObjects = new List<MovingObject>();
					layers = new ArrayList();
					break;

				case 5:
					layers = new ArrayList();
					break;

				case 6:
					layers = new ArrayList();
					break;

				case 7:
                case 8:
                case 9:
                case 10:
					break;

				default:
					throw new Exception("Not supported version for scenegraph class!");
			}
			// This constructor does not chain to the parameterless one, so manager must be set
			// here as well for Log to reach this graph's Notify.
			manager = this;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private void ReadLayout(SerializationInfo info, StreamingContext context)
		{
			// info.GetValue throws a SerializationException when a name is missing, so a stream
			// without "SI" falls back to the save type of the static SerializeInfo when one is
			// set, or else to All.
			SaveInfo.SaveTypeEnum type = SaveInfo.SaveTypeEnum.All;
			try
			{
				type = (SaveInfo.SaveTypeEnum) info.GetValue("SI", typeof(SaveInfo.SaveTypeEnum));
			}
			catch
			{
				if (SerializeInfo != null)
				{
					type = SerializeInfo.SaveType;
				}
				else
				{
					type = SaveInfo.SaveTypeEnum.All;
				}
			}
			// Sections and stations exist in the stream only for an All save, matching
			// GetObjectData; with any other type they keep their current value, which in a freshly
			// deserialized graph is null, so SectionCount then reports 0. The defaults graph is
			// read for every type and may itself be null.
			if (type == SaveInfo.SaveTypeEnum.All)
			{
				// ToList turns whatever enumerable was stored, an ArrayList or a generic list,
				// into a typed list, and keeps null as null.
				sections = ToList<Section>(info.GetValue("sections", typeof(object)));
				stations = ToList<MovingObject>(info.GetValue("stations", typeof(object)));
			}
			defaults = (SceneGraph) info.GetValue("defaults", typeof(SceneGraph));
		}

        /// <summary>
        /// Deserialisation
        /// </summary>
        /// <param name="version"></param>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private void SetObjectData(int version, SerializationInfo info, StreamingContext context)
        {
            // Each case reads the names GetObjectData wrote at that version. Versions 1 to 8 and
            // 10 start with ReadLayout and then add names in steps: 3 the modified flag, 4 the
            // scene as an ElementList, 5 the images, 7 the layers, 8 the vehicles and 10 the block
            // models. Version 9 skips ReadLayout and "scene" and takes scene, sections, stations
            // and defaults from an embedded byte array instead. Unknown versions read nothing
            // here; the caller then throws.
            switch (version)
            {
                case 1:
                    ReadLayout(info, context);
                    break;

                case 2:
                    ReadLayout(info, context);
                    break;

                case 3:
                    ReadLayout(info, context);
                    modified = info.GetBoolean("modified");
                    break;

                case 4:
                    // changed graph content serialisation
                    ReadLayout(info, context);
                    modified = info.GetBoolean("modified");
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    break;

                case 5:
                    // added floating objects
                    ReadLayout(info, context);
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    modified = info.GetBoolean("modified");
                    imageObjects = ToList<MovingObject>(info.GetValue("images", typeof(object)));
                    break;

                case 6:
                    ReadLayout(info, context);
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    modified = info.GetBoolean("modified");
                    imageObjects = ToList<MovingObject>(info.GetValue("images", typeof(object)));
                    break;

                case 7:
                    // added layers
                    ReadLayout(info, context);
                    modified = info.GetBoolean("modified");
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    imageObjects = ToList<MovingObject>(info.GetValue("images", typeof(object)));
                    layers = (System.Collections.ArrayList)info.GetValue("layers", typeof(System.Collections.ArrayList));
                    break;

                case 8:
                    // add vehicles
                    ReadLayout(info, context);
                    modified = info.GetBoolean("modified");
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    imageObjects = ToList<MovingObject>(info.GetValue("images", typeof(object)));
                    layers = (System.Collections.ArrayList)info.GetValue("layers", typeof(System.Collections.ArrayList));
                    vehicles = (List<MovingObject>)info.GetValue("vehicles", typeof(List<MovingObject>));
                    break;
                case 10:
                    // add block models
                    ReadLayout(info, context);
                    modified = info.GetBoolean("modified");
                    scene = (ElementList)info.GetValue("scene", typeof(ElementList));
                    imageObjects = ToList<MovingObject>(info.GetValue("images", typeof(object)));
                    layers = (System.Collections.ArrayList)info.GetValue("layers", typeof(System.Collections.ArrayList));
                    vehicles = (List<MovingObject>)info.GetValue("vehicles", typeof(List<MovingObject>));
                    blockModels = ToList<MovingObject>(info.GetValue("blockModels", typeof(object)));
                    break;
                // Deserialize assigns modified, images, layers and vehicles again from the byte
                // array, so after this case the values from the byte array are the ones kept.
                case 9: // Use Framework.Serialization.Serializable-framework
                    modified = info.GetBoolean("modified");
                    imageObjects = ToList<MovingObject>(info.GetValue("images", typeof(object)));
                    layers = (System.Collections.ArrayList)info.GetValue("layers", typeof(System.Collections.ArrayList));
                    vehicles = (List<MovingObject>)info.GetValue("vehicles", typeof(List<MovingObject>));

                    // The bytes are in the Serialize layout, which begins with its own format
                    // number from 1 to 3; they are read through Deserialize with a null context,
                    // the same routine DeserializeOwnedData uses.
                    byte[] data = (byte[])info.GetValue("data", typeof(byte[]));
                    SerializationReader reader = new SerializationReader(data);
                    Deserialize(reader, null);
                    reader.Close();
                    break;
            }
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The stream is always marked version 10, the newest case SetObjectData reads. Apart
            // from SI and modified every entry is written only while the static Temp is true;
            // being static, Temp applies to all graphs serialized at that time, nested defaults
            // graphs included. Sections and stations also need this graph's own SaveType to be
            // All, the same condition ReadLayout uses when reading them back.
            info.AddValue("sgVersion", 10);
            if (Temp)
            {
                info.AddValue("scene", scene);
            }
            info.AddValue("SI", SaveType);
            if (Temp && SaveType == SaveInfo.SaveTypeEnum.All)
            {
                info.AddValue("sections", sections);
                info.AddValue("stations", stations);
            }
            if (Temp)
            {
                if (defaults != null)
                {
                    // The defaults graph's SaveType is set to All before it is written and stays
                    // so afterwards, so the nested graph always writes its own sections and
                    // stations even when the outer graph is saved as Settings.
                    defaults.SaveType = SaveInfo.SaveTypeEnum.All;
                }
                info.AddValue("defaults", defaults);
            }
            info.AddValue("modified", modified);
            if (Temp)
            {
                info.AddValue("images", imageObjects);
            }
            if (Temp)
            {
                info.AddValue("layers", layers);
            }
            if (Temp)
            {
                info.AddValue("vehicles", vehicles);
            }
            if (Temp)
            {
                info.AddValue("blockModels", blockModels);
            }
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="list"></param>
		/// <param name="validateContent"></param>
		/// <param name="sect"></param>
		public virtual void SetReferences(bool validateContent = false, Dictionary<Guid, Section> sect = null, ElementList list = null)
		{
			// Links graph elements, sections, stations, vehicles, the defaults graph and layers to
			// the objects they refer to. It works on the list passed in, as in the recursive call
			// for defaults, or else on this scene. Without a dictionary one is built from sections
			// keyed by ID, a later section with the same ID replacing an earlier one; the defaults
			// graph receives the outer dictionary and scene, so its elements resolve against the
			// outer graph's sections rather than its own.
			ElementList localScene = list == null ? scene : list;
			Dictionary<Guid, Section> localSections = sect;
			if (localSections == null && sections != null)
			{
				localSections = new Dictionary<Guid, Section>();
				foreach (Section section in sections)
					localSections[section.ID] = section;
			}

			localScene.SortAtOnce = true;
			for (int i = 0; i < localScene.Count; i++)
			{
				localScene[i].SetReferences(localSections, localScene);
			}

			// Validation runs after every element has been given its references, since
			// ValidateDrawingContent reads each element's ends, connections and section, and
			// before sections are linked, so sections see the checked list.
			if (validateContent)
			{
				ValidateDrawingContent(localScene);
			}
			if (localSections != null)
			{
				foreach (Section section in localSections.Values)
				{
					// A failure in one section is caught and written to the console with the
					// section's name, so the remaining sections, stations, vehicles, defaults and
					// layers are still linked.
					try
					{
						section.SetReferences(localScene);
					}
					catch(Exception e)
					{
						Console.WriteLine("Section references error at \"" + section.Name + "\": " + e.Message);
					}
				}
			}
			if (stations != null)
			{
				for (int i = 0; i < stations.Count; i++)
				{
					((Section) stations[i]).SetReferences(localScene);
				}
			}
			if (vehicles != null)
			{
				for (int i = 0; i < vehicles.Count; i++)
				{
					vehicles[i].SetReferences(localScene);
				}
			}
			if (defaults != null)
			{
				defaults.SetReferences(validateContent, localSections, localScene);
			}
			if (layers != null)
			{
				for (int i = 0; i < layers.Count; i++)
				{
					((Layer) layers[i]).SetReferences(localScene);
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public void ResetBeforeSave()
		{
			// Edges in the scene are flagged DataSaved, then ResetBeforeSave runs on each section,
			// station, vehicle, image and block model, and last on the defaults graph, which
			// recurses into its own collections. Null sections, stations, vehicles and images
			// lists are skipped.
			int max;
			for (int i = 0; i < scene.Count; i++)
			{
				if (scene[i] is Edge)
				{
					((Edge)scene[i]).DataSaved = true;
				}
			}
			if (sections != null)
			{
				max = sections.Count;
				for (int i = 0; i < max; i++)
				{
					((Section) sections[i]).ResetBeforeSave();
				}
			}
			if (stations != null)
			{
				max = stations.Count;
				for (int i = 0; i < max; i++)
				{
					((Section) stations[i]).ResetBeforeSave();
				}
			}
			if (vehicles != null)
			{
				max = vehicles.Count;
				for (int i = 0; i < max; i++)
				{
					vehicles[i].ResetBeforeSave();
				}
			}
			if (imageObjects != null)
			{
				max = imageObjects.Count;
				for (int i = 0; i < max; i++)
				{
					((Section) imageObjects[i]).ResetBeforeSave();
				}
			}
			max = blockModels.Count;
			for (int i = 0; i < max; i++)
			{
				blockModels[i].ResetBeforeSave();
			}
			if (defaults != null)
			{
				defaults.ResetBeforeSave();
			}
		}
		#endregion

        /// <summary>
        /// 
        /// </summary>
        public Vertex FindVector (Guid id)
        {
            // The element found by ID is cast to Vertex; a null result stays null, while an edge
            // with that ID makes the cast throw InvalidCastException.
            return (Vertex) scene.FindElement (id);
        }

        /// <summary>
        /// Serialise this using the selected method in saveInfo.
        /// </summary>
        /// <param name="saveInfo"></param>
        /// <param name="dataLength">The serialised length</param>
        /// <returns></returns>
        public byte[] Save(SaveInfo saveInfo, out long dataLength)
        {
            // Serializes with BinaryFormatter according to saveInfo.SaveType. All writes the whole
            // graph through GetObjectData. Locations and Sections write each station or section
            // from LowerIndex to HighIndex inclusive as consecutive separate objects in one
            // stream, so a reader must deserialize them one after another; LowerIndex 2 and
            // HighIndex 4 write three objects, and LowerIndex above HighIndex writes none.
            // Settings is like All but sets the static SerializeInfo during the call. Any other
            // type returns an empty array with dataLength 0.
            dataLength = 0;           
            MemoryStream stream = new MemoryStream();
            BinaryFormatter bfm = new BinaryFormatter();
            byte[] data = null;
            try
            {
                switch (saveInfo.SaveType)
                {
                    case SaveInfo.SaveTypeEnum.All:
                        bfm.Serialize(stream, this);
                        break;
                    case SaveInfo.SaveTypeEnum.Locations:
                        {
                            for (int i = saveInfo.LowerIndex; i <= saveInfo.HighIndex; i++)
                            {
                                bfm.Serialize(stream, stations[i]);
                            }
                            break;
                        }
                    case SaveInfo.SaveTypeEnum.Sections:
                        {
                            for (int i = saveInfo.LowerIndex; i <= saveInfo.HighIndex; i++)
                            {
                                bfm.Serialize(stream, sections[i]);
                            }
                            break;
                        }
                    // The "SI" entry that GetObjectData writes is this graph's own SaveType field,
                    // not saveInfo.SaveType; SerializeInfo is consulted only by ReadLayout when a
                    // stream lacks "SI".
                    case SaveInfo.SaveTypeEnum.Settings:
                        {
                            SerializeInfo = saveInfo;
                            bfm.Serialize(stream, this);
                            SerializeInfo = null;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                // ToArray copies the whole stream whatever its position, so dataLength equals
                // data.Length.
                dataLength = stream.Length;
                data = stream.ToArray();
                stream.Close();
                stream.Dispose();
                stream = null;
                return data;
            }
            catch (Exception)
            {
                // The stream is closed and the exception rethrown with a bare throw, which keeps
                // its original stack trace.
                if (stream != null  &&  stream.CanRead)
                {
                    stream.Close();
                }
                throw;
            }
        }


        #region ISerializable

        /// <summary>
        /// 
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        public virtual void SerializeOwnedData (SerializationWriter writer, object context)
        {
            // The owned-data pair simply forwards to the private Serialize and Deserialize, so
            // both entry points share one layout.
            Serialize (writer, context);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="context"></param>
        public virtual void DeserializeOwnedData (SerializationReader reader, object context)
        {
            Deserialize (reader, context);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        private void Serialize (SerializationWriter writer, object context)
        {
            // Writes format 3 of this layout, the format Deserialize reads with a block model
            // tail. The order must match Deserialize item for item: scene flag and scene,
            // SaveType, sections and stations for All only, defaults flag and defaults, modified,
            // images, layers, vehicles, layer-info flag and list, block models. A new field needs
            // a new format number written here and a matching case there, or older streams would
            // be read out of step.
            writer.WriteOptimized ((short) 3);
            writer.Write (scene != null);
            if (scene != null)
                writer.WriteObject (scene);
            writer.WriteOptimized ((int ) SaveType);
            if (SaveType == SaveInfo.SaveTypeEnum.All)
            {
               writer.Write (sections);
               writer.Write (stations);
            }
            writer.Write (defaults != null);
            if (defaults != null)
            {
                // As in GetObjectData, defaults is switched to All for good before writing, so its
                // sections and stations are always included.
                defaults.SaveType = SaveInfo.SaveTypeEnum.All;
                writer.WriteObject (defaults);
            }
            writer.Write (modified);
            writer.Write (imageObjects);
            writer.Write (layers);
            writer.Write<MovingObject> (vehicles);
            writer.Write (LayerInfoFromFileList != null);
            if (LayerInfoFromFileList != null)
            {
                writer.Write<LayerInfo> (LayerInfoFromFileList);
            }
            writer.Write (blockModels);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="context"></param>
        private void Deserialize (SerializationReader reader, object context)
        {
            // Format 1 ends after the vehicles, format 2 adds the layer info list and format 3 the
            // block models; any other number reads nothing and leaves every field as it was.
            // Sections and stations are present only when the stored SaveType is All, so for a
            // Settings stream the next item after SaveType is the defaults flag. When a flag is
            // false the scene or defaults field is not cleared but keeps its current value.
            int version = reader.ReadOptimizedInt16 ();
            switch (version)
            {
                case 1:
                    bool isset = reader.ReadBoolean ();
                    if (isset)
                    {
                        scene = (ElementList) reader.ReadObject ();
                    }
                    SaveType = (SaveInfo.SaveTypeEnum) reader.ReadOptimizedInt32 ();
                    if (SaveType == SaveInfo.SaveTypeEnum.All)
                    {
                        sections = ToList<Section>(reader.ReadObject ());
                        stations = ToList<MovingObject>(reader.ReadObject ());
                    }
                    isset = reader.ReadBoolean ();
                    if (isset)
                    {
                        defaults = (SceneGraph) reader.ReadObject ();
                    }
                    modified = reader.ReadBoolean ();
                    imageObjects = ToList<MovingObject>(reader.ReadObject ());
                    layers = (ArrayList)reader.ReadObject ();
                    vehicles = (List<MovingObject>) reader.ReadObject ();
                    break;
                case 2:
                case 3:
                    isset = reader.ReadBoolean ();
                    if (isset)
                    {
                        scene = (ElementList) reader.ReadObject ();
                    }
                    SaveType = (SaveInfo.SaveTypeEnum) reader.ReadOptimizedInt32 ();
                    if (SaveType == SaveInfo.SaveTypeEnum.All)
                    {
                        sections = ToList<Section>(reader.ReadObject ());
                        stations = ToList<MovingObject>(reader.ReadObject ());
                    }
                    isset = reader.ReadBoolean ();
                    if (isset)
                    {
                        defaults = (SceneGraph) reader.ReadObject ();
                    }
                    modified = reader.ReadBoolean ();
                    imageObjects = ToList<MovingObject>(reader.ReadObject ());
                    layers = (ArrayList)reader.ReadObject ();
                    vehicles = (List<MovingObject>) reader.ReadObject ();
                    isset = reader.ReadBoolean ();
                    if (isset)
                    {
                        LayerInfoFromFileList = reader.ReadList<LayerInfo> ();
                    }
                    if (version == 3)
                    {
                        blockModels = ToList<MovingObject>(reader.ReadObject ());
                    }
                    break;
            }
        }
        #endregion
        #region Sections

        /// <summary>
        /// 
        /// </summary>
        /// <param name="section"></param>
        public virtual void AddSection(SceneElement section)
		{
			// The cast throws InvalidCastException for an element that is not a Section, and no
			// duplicate check is made; Log then marks the graph modified and raises SectionAdded.
			sections.Add((Section)section);
			Log(new SceneEvent (SceneEvent.EventSet.Sections, SceneEvent.EventType.Added, section));
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool ContainsSection (string name)
		{
			// Only top-level sections are compared, by Name with the case-sensitive ordinal
			// string.Equals, and a null name never matches.
			for (int i = SectionCount, j = 0; j < i; j++)
			{
				if (GetSection (j).Name.Equals (name))
				{
					return true;
				}
			}
			return (false);
		}

		/// <summary>
		/// Determines whether the scene graph contains the specified
		/// section.
		/// </summary>
		/// <param name="item">The section to locate in the scene graph.</param>
		/// <returns>True if item is found in the scene graph; otherwise, false. </returns>
		public bool ContainsSection (Section item)
		{
			return sections.Contains (item);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public Section GetSection(int index)
		{
			return (Section) sections[index];
		}

		/// <summary>
		/// Gets all sections that the first segment control point of a line
		/// belongs to.
		/// </summary>
		/// <param name="elements"></param>
		/// <returns></returns>
		public Section GetSectionAt(Graph[] elements)
		{
			// The first edge in array order that has a section decides; vertices are skipped even
			// when they carry one, and null comes back when no edge has a section.
			for (int i = elements.Length, j = 0; j < i; j++)
			{
				if (elements[j] is Edge  &&  elements[j].Section != null)
				{
					return (elements[j].Section);
				}
			}
			return (null);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public List<Section> GetSectionsAt (MovingObject item)
		{
			// A position vertex with at least one connection gives its own Sections list; a vertex
			// without connections, or a missing position, gives a new empty list. item.GetSpace()
			// must not be null.
			List<Section> positionSections;
			Vertex position = item.GetSpace().GetPosition();
			if (position != null  &&  position.Connections.Count > 0)
			{
				positionSections = position.Sections;
			}
			else
			{
				positionSections = new List<Section> ();
			}
			return positionSections;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="segment"></param>
		/// <returns></returns>
		public Section GetSectionAt(Section segment)
		{
			// Only SegmentedSection entries are asked, so this finds the top-level section whose
			// segments include the given segment, or null when none does; Segment uses it to reach
			// the parent of a segment it splits.
			for (int i = SectionCount, j = 0; j < i; j++)
			{
				Section iterSection = GetSection(j);
				if ((iterSection is SegmentedSection)  &&  ((SegmentedSection) iterSection).Contains(segment))
				{
					return (iterSection);
				}
			}
			return (null);
		}

		/// <summary>
		/// Gets the to the id corresponding Section.
		/// </summary>
		/// <param name="id">The id of the searched Section.</param>
		/// <returns>The section with the specified id or null
		/// if none found in the current scene graph.</returns>
		public Section GetSectionBy(Guid id)
		{
			// Only top-level sections are searched; segments inside a SegmentedSection are found
			// by FindSection instead.
			for (int i = SectionCount, j = 0; j < i; j++)
			{
				Section iterSection = GetSection(j);
                if (iterSection.ID == id)
				{
					return iterSection;
				}
			}
			return (null);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public List<Section> GetSections()
		{
			// The stored list itself is returned, so items added or removed through it skip Log
			// and raise no event.
			return sections;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="intersection"></param>
		/// <returns></returns>
		public List<Section> GetSegmentsAt (Vertex intersection, bool includeInvisible = true)
		{
			// Edges are visited in connection order. An edge without a section is skipped, and an
			// invisible one too when includeInvisible is false. A section already split into
			// segments contributes the segment holding that edge, any other section itself.
			// Nothing is merged: a vertex inside unsegmented section A with a branch of section B
			// yields [A, A, B].
			List<Section> segments = new List<Section> ();
			for (int i = intersection.Connections.Count, j = 0; j < i; j++)
			{
				Edge cursor = (Edge) intersection.Connections[j];
				Section section = cursor.Section;
				// Invisible edges are the disposable connections between sections.
				if (section != null && (includeInvisible || cursor.IsVisible()))
				{
					if ((section is SegmentedSection)  &&  ((SegmentedSection) section).IsSegmented())
					{
						segments.Add (((SegmentedSection) section).GetSegmentAt(cursor));
					}
					else
					{
						segments.Add(section);
					}
				}
			}
			return segments;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="intersection"></param>
		/// <param name="connectedSegments"></param>
		/// <returns></returns>
		public ArrayList GetThoroughfare (Vertex intersection, ArrayList connectedSegments)
		{
			// Pairs the connected segments that continue each other across the intersection. Two
			// segments make one pair and fewer make none. With three or more, each connection's
			// far vertex, taken from the shared iterator's NextVertex, is stored for the segment
			// containing its edge, and the direction from that vertex into the intersection is
			// compared through lin.Angle with the direction out to every segment stored earlier.
			// The smallest Angle value wins: an equal value adds another pair, a smaller one
			// clears the earlier pairs. Connections whose edge lies in no listed segment are
			// skipped.
			var thoroughfares = new ArrayList();
			int segmentCount = connectedSegments.Count;
			switch (segmentCount)
			{
				case 2: // simple transportation: left to right and right to left are equal to a through fare.
				{
					thoroughfares.Add(new Section[]{(Section) connectedSegments[0], (Section) connectedSegments[1]});
					break;
				}
				case 0: // nothing to do
				{
					break;
				}
				case 1: // no through fares at all
				{
					break;
				}
				default:
				{
					double[][] ejections = new double[segmentCount][];

					VectorTransforms lin = VectorSpace.LinearAlgebra();
					double smallestAngle = -1;
					for (int connectionCount = intersection.Connections.Count, connectionIndex = 0;
						connectionIndex < connectionCount;
						connectionIndex++)
					{
						Graph joint = (Graph) intersection.Connections[connectionIndex];
						int section = -1;
						for (int segment = 0; segment < segmentCount && section < 0; segment++)
						{
							if (((Section) connectedSegments[segment]).Contains(joint))
							{
								section = segment;
							}
						}
						if (section >= 0)
						{
							double[] necessaryCoordinate;
							necessaryCoordinate = iter.NextVertex(intersection, (Edge) joint).Coord;
							ejections[section] = necessaryCoordinate;
							// For a straight line through a junction at (0,0) with segment W
							// reaching (-1,0) and E reaching (1,0), E's xDir is (-1,0) and the
							// yDir toward W is (-1,0), so the two point the same way; each stored
							// pair is {earlier segment, current segment}.
							double[] xDir = lin.Sub(intersection.Coord, necessaryCoordinate);
							// Got x direction for this joint.
							for (int testSegment = 0; testSegment < segmentCount; testSegment++)
							{
								if (testSegment != section  && ejections[testSegment] != null)
								{
									double[] yDir = lin.Sub(ejections[testSegment], intersection.Coord);
									double angle = lin.Angle(xDir, yDir);
									if (smallestAngle < 0   ||   angle <= smallestAngle)
									{
										if (smallestAngle < 0  ||  angle < smallestAngle)
										{
											thoroughfares.Clear();
										}
										smallestAngle = angle;
										Section[] comb = {
															 (Section) connectedSegments[testSegment],
															 (Section) connectedSegments[section]};
										thoroughfares.Add(comb);
									}
								}
							}
						}
					}
					break;
				}
			}
			return (thoroughfares);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="v"></param>
		public void InvalidateSectionAt (Vertex v)
		{
			// Only a vertex with exactly two connections whose two edges share one section
			// invalidates that section; endpoints, intersections and vertices between two
			// different sections change nothing.
			if (v.Connections.Count == 2)
			{
				Edge e0 = (Edge) v.Connections[0];
				Edge e1 = (Edge) v.Connections[1];
				if (e0.Section == e1.Section)
				{
					e0.Section.Invalidate ();
				}
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		public void InvalidateSections ()
		{
			// Only the entries of the top-level section list are invalidated.
			for (int i = SectionCount, j = 0; j < i; j ++)
			{
				GetSection (j).Invalidate ();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="section"></param>
		public virtual void RemoveSection(int section)
		{
			// The element is taken before RemoveAt so the Removed event can still carry it; an
			// index out of range throws ArgumentOutOfRangeException from the list before anything
			// changes.
			SceneElement removedElement = (SceneElement) sections[section];
			sections.RemoveAt(section);
			Log(new SceneEvent (SceneEvent.EventSet.Sections, SceneEvent.EventType.Removed, removedElement));
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="section"></param>
		public virtual void RemoveSection(SceneElement section)
		{
			// The Removed event is raised even when the section was not in the list, since the
			// result of Remove is not checked.
			sections.Remove((Section)section);
			Log(new SceneEvent (SceneEvent.EventSet.Sections, SceneEvent.EventType.Removed, section));
		}

		/// <summary>
		/// 
		/// </summary>
		public void Reset()
		{
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="allNewSegments"></param>
		/// <param name="subdivide"></param>
		public void Segment(bool subdivide, bool allNewSegments)
		{
			// Two modes. With allNewSegments every segmentation is undone: each SegmentedSection
			// is replaced in the section list by what ResetSegments returns, other sections keep
			// their place, and the result is installed with SetSections, without events; with
			// subdivide as well, Open is first called on the position of each station that is not
			// an endpoint, intersection or section boundary. Otherwise, with subdivide, segments
			// are split at the stations on them, and finally each segmented section passes its
			// colour and type down to its segments.
			int max;
			if (allNewSegments)
			{
				// every time if no line shall be segmented
			    // remove all segment and all segment control points as well.
				if (subdivide)
				{
					// if subdivide join all segments together
					int count = GetObjects().Count;
					for (int i = 0; i < count; i++)
					{
						Vertex pos = GetObject(i).GetSpace().GetPosition();
						if (pos != null  &&  !pos.IsEndpoint()  &&  !pos.IsIntersection()  &&  !pos.IsSectionBoundary())
						{
							pos.Open();
						}
					}
				}
				List<Section> newSections = new List<Section>();
				max = SectionCount;
				for (int i = 0; i < max; i++)
				{
					Section iterSection = GetSection (i);
					if (iterSection is SegmentedSection)
					{
						ArrayList localSegments = ((SegmentedSection) iterSection).ResetSegments();
						newSections.AddRange(localSegments.Cast<Section>());
					}
					else
					{
						newSections.Add(iterSection);
					}
				}
				SetSections(newSections);
				return;
			}
						
			if (subdivide)
			{
				// Two parallel lists: entry i of the first is a segment, entry i of the second the
				// station vertices lying on it. Stations A and B on segment S1 and C on S2 give
				// [S1, S2] and [[A, B], [C]], so each segment is split once at all its stations.
				ArrayList individualSelectedIconObjects = new ArrayList ();
				ArrayList multipleSelectedIconObjectLists = new ArrayList ();
				max = GetObjects().Count;
                for (int i = 0; i < max; i ++)
                {
                    Vertex station = GetObject (i).GetSpace().GetPosition();
                    if (station != null)
                    {
                        // Every station position's section is cast to SegmentedSection, so this
                        // branch requires that each positioned station sits on a segmented
                        // section; any other section type throws InvalidCastException.
                        SegmentedSection s = (SegmentedSection) station.Section;
                        Section segment = s.SegmentOf (station);
                        if (segment != null) // If station acknowledge.
                        {
                            ArrayList vertexList = null;
                            int listIndex = individualSelectedIconObjects.IndexOf (segment);
                            if (listIndex < 0)
                            {
                                individualSelectedIconObjects.Add (segment);
                                vertexList = new ArrayList ();
                                multipleSelectedIconObjectLists.Add (vertexList);
                            }
                            else
                            {
                                vertexList = (ArrayList) multipleSelectedIconObjectLists[listIndex];
                            }
                            vertexList.Add (station);
                        }
                    }
                }
                // A special case of split.
                max = individualSelectedIconObjects.Count;
                for (int i = 0; i < max; i ++)
                {
                    Section s = (Section) individualSelectedIconObjects[i];
                    ArrayList vertices = (ArrayList) multipleSelectedIconObjectLists[i];
                    // The parent of each segment is found through GetSectionAt and split at all of
                    // the segment's stations in one SegmentAt call; every resulting piece records
                    // in CreatedFromID the ID of the segment it came from.
                    SegmentedSection o = (SegmentedSection) GetSectionAt (s);
                    ArrayList splittedSegments = o.SegmentAt (s, vertices);
                    for (int j = 0; j < splittedSegments.Count; j ++)
                    {
                        ((Section) splittedSegments[j]).CreatedFromID = s.ID;
                    }
                }
			}
			max = SectionCount;
			for (int j = 0; j < max; j++)
			{
				Section iterSection = GetSection (j);
				if (iterSection is SegmentedSection  &&  (((SegmentedSection) iterSection).IsSegmented()))
				{
					// Runs in both the plain and the subdivide case, so the segments of every
					// currently segmented section take its Colour and Type; the loop runs
					// backward, which does not affect the result.
					float[] color = iterSection.Colour;
					ArrayList localness = ((SegmentedSection) iterSection).GetSegments();
					for (int k = localness.Count; --k >= 0; )
					{
						((Section) localness[k]).Colour = color;
						((Section) localness[k]).Type = iterSection.Type;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <param name="section"></param>
		public void SetSection (int index, SceneElement section)
		{
			// The entry is replaced in place without an event or a change to the modified flag,
			// and a non-Section argument throws InvalidCastException.
			sections[index] = (Section)section;
		}

		/// <summary>
		/// Shows or hides every section, for the user as well.
		/// </summary>
		/// <param name="visible"></param>
		public void SetSectionVisible(bool visible)
		{
			for (int i = 0; i < sections.Count; i++)
			{
				// Both the working Visible flag and the user's VisibleByUser choice get the same
				// value for each top-level section.
				sections[i].Visible = sections[i].VisibleByUser = visible;
			}
		}

		/// <summary>
		/// The sections of this scene that a constructed section (one put together from the graph,
		/// not kept in the scene) runs along: the sections of its edges and, with showAdjacent,
		/// the sections of the other edges at its vertices.
		/// </summary>
		public List<Section> GetSegmentsInConstructedSection(Section constructed, bool showAdjacent)
		{
			// The result keeps first-seen order and holds each section once; with showAdjacent
			// false vertices are ignored, and a constructed section without a graph gives an empty
			// list. Edges from sections A, A and B yield [A, B]; if a vertex between them also
			// touches an edge of C, showAdjacent adds C at the point that vertex is reached. Each
			// Contains check scans the result, so cost grows with its length.
			List<Section> result = new List<Section>();
			GraphList graph = constructed.GetGraph();
			for (int i = 0; graph != null && i < graph.Count; i++)
			{
				if (graph[i] is Edge)
				{
					Section s = ((Edge)graph[i]).Section;
					if (s != null && !result.Contains(s))
						result.Add(s);
				}
				else if (showAdjacent && graph[i] is Vertex)
				{
					foreach (Edge e in ((Vertex)graph[i]).Connections)
					{
						if (e.Section != null && !result.Contains(e.Section))
							result.Add(e.Section);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The graph elements of the given sections, each once, section by section.
		/// </summary>
		public GraphList GetSectionContent(List<Section> content)
		{
			// Collects each section's graph, in the given order, into one temporary ElementList
			// and builds a new GraphList from its items.
			ElementList result = new ElementList();
			for (int i = 0; i < content.Count; i++)
			{
				result.AddRange(content[i].GetGraph());
			}
			return new GraphList(result.GetAsList());
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sections"></param>
		public void SetSections(List<Section> sections)
		{
			// The given list becomes the section list itself, without events, so the caller keeps
			// a live reference to it.
			this.sections = sections;
		}

		/// <summary>
		/// 
		/// </summary>
		public void ValidateSectionContent()
		{
			// Three steps in this order: every section checks its content against the scene; scene
			// elements left without a section are removed through RemoveGraph, iterating over a
			// copy because removal changes the scene; then ValidateSections drops sections that
			// ended up empty. RemoveGraph acts only on edges, so a vertex without a section leaves
			// the scene only as the last end of a removed edge.
			int max = SectionCount;
			for (int i = 0; i < max; i++)
			{
				GetSection(i).ValidateSectionContent(GetGraph());
			}
			ElementList localGraph = new ElementList(GetGraph());
			max = localGraph.Count;
			for (int i = 0; i < max; i++)
			{
				Graph g = (Graph) localGraph[i];
				if (g.Section == null)
				{
					RemoveGraph(g);
				}
			}
			ValidateSections();
		}
		
		/// <summary>
		/// 
		/// </summary>
		public void ValidateSections ()
		{
			// The loop runs from the last index down so that RemoveSection(i) never shifts a
			// section not yet visited. Empty sections are removed with a Removed event; the others
			// get a Modified event only when their Validate returns true.
			for (int i = SectionCount - 1; i >= 0; i--)
			{
				Section validateScope = GetSection (i);
				if (validateScope.IsEmpty())
				{
					Console.WriteLine("    " + validateScope.Name + " is removed.");
					// An empty section may still report elements; the count is only written to the
					// console, and the section is removed regardless.
					int elements = validateScope.GetElementCount();
					if (elements != 0)
					{
						Console.WriteLine("        With " + elements + " vertices still there!");
					}
					RemoveSection(i);
				}
				else
				{
					if (validateScope.Validate ())
					{
						Log (new SceneEvent (SceneEvent.EventSet.Sections, SceneEvent.EventType.Modified, validateScope));
					}
				}
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Section FindSection(Guid id)
		{
			// Like GetSectionBy, but for a segmented section that is currently split it also
			// searches the segments; the parent's own ID is checked before its segments.
			for (int i = SectionCount, j = 0; j < i; j++)
			{
                Section section = GetSection(j);
                if (section.ID == id)
				{
					return section;
				}
				else if (section is SegmentedSection  &&  ((SegmentedSection) section).IsSegmented())
				{
					ArrayList segments = ((SegmentedSection) section).GetSegments();
					for (int k = 0; k < segments.Count; k++)
					{
						section = (Section) segments[k];
                        if (section.ID == id)
						{
							return (section);
						}
					}
				}
			}
			return null;
		}
		#endregion

		#region STATION COLLECTION METHODS
		/// <summary>
		/// 
		/// </summary>
		/// <param name="station"></param>
		public virtual void AddObject(SceneElement station)
		{
			((MovingObject) station).WinColour = Color.Red;
			// Each added station is coloured red, the same highlight SetObjects applies, then
			// logged in the Installations scope, which raises ObjectAdded.
			stations.Add((MovingObject)station);
			Log(new SceneEvent (SceneEvent.EventSet.Installations, SceneEvent.EventType.Added, station));
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public MovingObject GetObject(int index)
		{
			return (MovingObject) stations[index];
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public MovingObject GetObjectAt(Vertex v)
		{
			// The first station in list order whose IsPositionedAt returns true for v is returned,
			// or null.
			for (int i = stations.Count, j = 0; j < i; j++)
			{
				if (GetObject(j).IsPositionedAt(v))
				{
					return GetObject(j);
				}
			}
			return null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public List<MovingObject> GetObjects()
		{
			return stations;
		}

		/// <summary>
		/// The items of a stored list, or null.
		/// </summary>
		private static List<T> ToList<T>(object stored)
		{
			// Cast<T> throws InvalidCastException for any item of another type; a null stored
			// value stays null rather than becoming an empty list.
			return stored == null ? null : ((IEnumerable)stored).Cast<T>().ToList();
		}
	
		/// <summary>
		/// Locates all objects at (positioned onto) specified section by position vertex.
		/// </summary>
		/// <param name="section">The section to investigate.</param>
		/// <returns>The list of staions at specified section.</returns>
		public List<MovingObject> GetObjectsAt(Section section)
		{
			// Each station's position is tested with the section's Contains, and matches keep
			// station order.
			List<MovingObject> allocatedItems = new List<MovingObject> ();
			for (int i = stations.Count, j = 0; j < i; j++)
			{
				if (section.Contains(GetObject(j).GetSpace().GetPosition()))
				{
					allocatedItems.Add (GetObject (j));
				}
			}
			return allocatedItems;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="station"></param>
		public virtual void RemoveObject(int station)
		{
			// The station is read before RemoveAt so the Removed event can carry it; an index out
			// of range throws before anything changes.
			SceneElement stationToRemoveLocator = (SceneElement) stations[station];
			stations.RemoveAt(station);
			Log(new SceneEvent (SceneEvent.EventSet.Installations, SceneEvent.EventType.Removed, stationToRemoveLocator));
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="station"></param>
		public virtual void RemoveObject(SceneElement station)
		{
			// A station not in the list is ignored and no event is raised.
			int objectToRemove = stations.IndexOf((MovingObject)station);
			if (objectToRemove >= 0)
			{
				stations.RemoveAt(objectToRemove);
				Log(new SceneEvent (SceneEvent.EventSet.Installations, SceneEvent.EventType.Removed, station));
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="stations"></param>
		public void SetObjects(List<MovingObject> stations)
		{
			// highlighting color
            for (int i = 0; i < stations.Count; i++)
            {
                ((MovingObject)stations[i]).WinColour = Color.Red;
            }
			// Every station in the new list is coloured red first; the list then replaces the old
			// one as it is, without events.
			this.stations = stations;
		}

		/// <summary>
		/// Validates that all stations that are found in the current
		/// station list is still present in the drawing array.
		/// Otherwise they are removed from the station list.
		/// </summary>
		public void ValidateObjects ()
		{
			// Walking backwards keeps indices valid while RemoveObject deletes; each station whose
			// position vertex is no longer in scene is removed with a Removed event.
			for (int i = stations.Count - 1; i >= 0; i --)
			{
				MovingObject station = GetObject (i);
				if (! scene.Contains (station.GetSpace ().GetPosition ()))
				{
					RemoveObject (i);
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="oldPosition"></param>
		/// <param name="newPosition"></param>
		public void RelocateObjects(Vertex oldPosition, Vertex newPosition)
		{
			// Positions are compared by reference, so only stations sharing the very same vertex
			// object move; all of them move to newPosition, and no event is raised.
			for (int i = 0; i < ObjectCount; i ++)
			{
				MovingObject station = GetObject (i);
				if (station.GetSpace().GetPosition() == oldPosition)
				{
					station.GetSpace().SetPosition(newPosition);
				}
			}
		}

        /// <summary>
        /// Renames and relocates installations at intervals specified in meters.
        /// </summary>
        /// <param name="sec">Segmented section to which the stations shall be placed.</param>
        /// <param name="scale">Scale for meter in mathematical unit.</param>
        /// <param name="loc">Installation type to be used locate sec.</param>
        /// <param name="meterInterval">Interval between two installations.</param>
        public void CreateStationsAtEvenIntervals(SegmentedSection sec, double scale, MovingObject loc, double meterInterval)
        {
            // Walks sec's graph breadth first from each of its boundary vertices and drops a copy
            // of loc every meterInterval along the way. Each vertex's Weight holds the distance
            // travelled since the last station or junction, Predecessor stops the walk stepping
            // straight back, and a neighbour is followed only when its Open call returns true. New
            // stations are named from sec's name, "_AutoLoc" and a counter starting at 1 for the
            // whole call, split the line through PositionStation and are added with AddObject.
            // meterInterval times scale must be positive for the inner loop to finish.
            ArrayList terminalPoints = sec.GetBoundary();
            List<Vertex> done = new List<Vertex>();
            Vertex begin = null;
            List<Vertex> jobQueue = new List<Vertex>();
            List<Vertex> extendedJobQueue = new List<Vertex>();

            if (terminalPoints.Count > 0)
            {
                begin = null;
                // The interval is converted to drawing units first: 50 m at a scale of 0.1 units
                // per metre becomes 5.
                meterInterval *= scale;
                int name = 1;
                for (int indexTerminal = 0; indexTerminal < terminalPoints.Count; indexTerminal++)
                {
                    begin = (Vertex)terminalPoints[indexTerminal];
                    if (!done.Contains(begin))
                    {
                        done.Add(begin);
                        jobQueue.Clear();
                        begin = (Vertex)begin;
                        begin.Open();
                        begin.Weight = 0.0;
                        begin.Predecessor = null;
                        jobQueue.Add(begin);
                        GraphList validObject = sec.GetGraph();
                        string basename = "AutoLoc";
                        while (jobQueue.Count > 0)
                        {
                            begin = jobQueue[0];
                            jobQueue.RemoveAt(0);
                            extendedJobQueue.Add(begin);

                            int branchCount = begin.Connections.Count;
                            // At a vertex with more than two connections the carried distance is
                            // reset to 0, so counting restarts after every junction.
                            if (branchCount > 2)
                            {
                                begin.Weight = 0.0;
                            }
                            for (int branchCounter = 0; branchCounter < branchCount; branchCounter++)
                            {
                                Edge cursor = (Edge)begin.Connections[branchCounter];
                                if (validObject.Contains(cursor))
                                {
                                    // With Route.InvisibleBlocked set, only edges whose IsEnabled
                                    // is true are followed; otherwise every edge of sec's graph
                                    // is.
                                    if ((!Route.InvisibleBlocked) || cursor.IsEnabled())
                                    {
                                        Vertex connectee = cursor.Opposite(begin);
                                        if (connectee.Open() && !ReferenceEquals(connectee, begin.Predecessor))
                                        {
                                            // traveled is the distance at the far end of this edge
                                            // since the last station. With an interval of 5, a
                                            // carried Weight of 0 and an edge of length 12, the
                                            // loop places a station at 5 and another 5 further on,
                                            // leaves 2 and gives connectee a Weight of 2; a
                                            // following edge of length 4 reaches 6 and gets a
                                            // station 3 along it.
                                            double traveled = begin.Weight + cursor.Length;
                                            Vertex curPosition = begin;
                                            while (traveled > meterInterval)
                                            {
                                                // ResetBeforeSave is called on the previous station,
                                                // then InstanceOf on it gives the next one, the
                                                // first coming from the loc passed in; each takes
                                                // the next name number.
                                                loc.ResetBeforeSave();
                                                loc = (MovingObject)loc.InstanceOf();
                                                loc.Name = string.Format("{0}_{1}{2}", sec.Name, basename, name++);

                                                // setting the position as the same doesn't work, because the local startpoint will be followed, which is wrong in this situation.
                                                curPosition = new Vertex(curPosition.Coord);
                                                // The station is placed meterInterval minus the
                                                // carried distance from curPosition toward
                                                // connectee; Weight is then zeroed so the next
                                                // station on the same edge lies a full interval
                                                // further on.
                                                loc.SetPosition(curPosition, connectee, meterInterval - begin.Weight);
                                                begin.Weight = 0;
                                                curPosition = loc.GetSpace().GetPosition();
                                                // The station's position vertex is opened, collected
                                                // for closing at the end and connected to the
                                                // current edge before PositionStation splits the
                                                // line there.
                                                curPosition.Open();
                                                extendedJobQueue.Add(curPosition);
                                                curPosition.Connections.Add(cursor);

                                                PositionStation (loc);
                                                AddObject(loc);
                                                traveled -= meterInterval;
                                                int startPointFix = 0;
                                                // cursor moves on to the first connection of the new
                                                // position that is not the edge just used.
                                                for (; startPointFix < curPosition.Connections.Count && ReferenceEquals((Edge)curPosition.Connections[startPointFix], cursor); startPointFix++)
                                                {
                                                    ;
                                                }
                                                cursor = (Edge)curPosition.Connections[startPointFix];
                                            }
                                            // The leftover distance and the vertex it came from
                                            // are stored on connectee before it is queued.
                                            connectee.Weight = traveled;
                                            connectee.Predecessor = begin;
                                            // done
                                            extendedJobQueue.Add(connectee);
                                            jobQueue.Add(connectee);
                                        }
                                    }
                                }
                            }
                        }
                        // done receives the start vertex and the last vertex processed in each
                        // walk; a boundary vertex already in done starts no new walk.
                        done.Add(begin);
                    }
                }
            }
            // Every vertex opened during the walks, station positions included, is closed again
            // before ValidateSections drops sections that became empty and logs modified ones.
            for (int i = 0; i < extendedJobQueue.Count; i ++)
            {
                extendedJobQueue[i].Close();
            }
            ValidateSections();
		}

        /// <summary>
        /// Splits the line at the position of the station.
        /// </summary>
        /// <param name="station"></param>
        /// <returns></returns>
        public bool PositionStation (MovingObject station)
		{
			// Splits the line at the station's position and marks the content changed, which also
			// sets VisualChange; the result is always true. The position must have at least one
			// connection, and its first edge must belong to a section.
			Vertex machineAt = station.GetSpace().GetPosition();
			BreakLineAt(machineAt);
            ContentChanged(true);
            return true;
		}

		/// <summary>
		/// Splits the first edge connected to the vertex at the vertex.
		/// </summary>
		/// <param name="v"></param>
		private void BreakLineAt(Vertex v)
		{
			// The first connected edge is split at v; v and the new edge join the scene and are
			// inserted into the edge's section right after the original edge. A section [v1, e,
			// v2] with e split at p becomes [v1, e, p, e', v2]. v takes the edge's Handle and
			// LayerID.
			Edge edge = (Edge) v.Connections[0];
			Edge newEdge = edge.SplitAt(v);
			ElementList graph = GetGraph();
			graph.Add(v);
			graph.Add(newEdge);
			Section section = edge.Section;
			int index = section.GetGraph().IndexOf(edge);
			section.InsertElementAt(index + 1, v);
			section.InsertElementAt(index + 2, newEdge);
			v.Handle = edge.Handle;
			v.LayerID = edge.LayerID;
		}
		#endregion
		#region VEHICLE COLLECTION METHODS
		/// <summary>
		/// 
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public bool IsObjectSelected(MovingObject obj)
		{
			// Stations are matched by ID, not by reference, and the first match's Selected flag is
			// returned; false when no station has that ID. Vehicles, images and block models are
			// not searched.
			for (int i = 0; i < GetObjects().Count; i++)
			{
				MovingObject item = GetObject(i);
				if (obj.ID == item.ID)
				{
					return item.Selected;
				}
			}
			return false;
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="vehicle"></param>
        public void AddVehicle(SceneElement vehicle)
		{
			// GetVehicles creates the list on first use, so this works on a graph whose vehicles
			// were never set; no duplicate check is made before the Vehicles Added event.
			GetVehicles().Add ((MovingObject) vehicle);
			Log (new SceneEvent (SceneEvent.EventSet.Vehicles, SceneEvent.EventType.Added, vehicle));
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public MovingObject GetVehicleAt(int index)
		{
			return GetVehicles ()[index];
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public List<MovingObject> GetVehicles ()
		{
			// vehicles is created lazily, so this never returns null, and the returned list is the
			// stored one.
			if (vehicles == null)
			{
				vehicles = new List<MovingObject> ();
			}
			return vehicles;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="vehicle"></param>
		public void RemoveVehicle(SceneElement vehicle)
		{
			// Nothing happens and no event is raised when the list does not exist or does not hold
			// the vehicle.
			if (vehicles != null)
			{
				int removeIndex = vehicles.IndexOf ((MovingObject) vehicle);
				if (removeIndex >= 0)
				{
					vehicles.RemoveAt (removeIndex);
					Log(new SceneEvent (SceneEvent.EventSet.Vehicles, SceneEvent.EventType.Removed, vehicle));
				}
			}
		}

		/// <summary>
		/// Determines whether the vehicle list contains the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>True if the vehicle list contains the specified item.</returns>
		public bool IsVehicle (MovingObject item)
		{
			// A graph without a vehicle list holds no vehicles; otherwise List.Contains compares
			// with the items' Equals.
			if (vehicles == null)
			{
				return false;
			}
			return vehicles.Contains (item);
		}
		#endregion 

		#region SURROUNDING COLLECTION METHODS
		/// <summary>
		/// 
		/// </summary>
		/// <param name="floatingObject"></param>
		public void AddImage(SceneElement floatingObject)
		{
			// Images are logged in the Surroundings scope, for which Notify raises no event; only
			// the modified flag is set.
			imageObjects.Add((MovingObject)floatingObject);
			Log (new SceneEvent (SceneEvent.EventSet.Surroundings, SceneEvent.EventType.Added, floatingObject));
		}

		/// <summary>
		/// 
		/// </summary>
		public void ClearImages()
		{
			// Clearing raises no event and leaves the modified flag as it is.
			imageObjects.Clear();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public MovingObject GetImageAt(int index)
		{
			return (MovingObject) imageObjects[index];
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public List<MovingObject> GetImages()
		{
			return imageObjects;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="floatingObject"></param>
		public void RemoveImage(SceneElement floatingObject)
		{
			// The Removed entry is logged whether or not the image was in the list.
			imageObjects.Remove((MovingObject)floatingObject);
			Log (new SceneEvent (SceneEvent.EventSet.Surroundings, SceneEvent.EventType.Removed, floatingObject));

		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public MovingObject RemoveImageAt(int index)
		{
			// GetImageAt runs first, so an index out of range throws before the list changes.
			MovingObject image = GetImageAt(index);
			imageObjects.RemoveAt(index);
			Log (new SceneEvent (SceneEvent.EventSet.Surroundings, SceneEvent.EventType.Removed, image));
			return image;
		}
		#endregion 

		#region BLOCK MODEL COLLECTION METHODS
		/// <summary>
		/// 
		/// </summary>
		/// <param name="blockModel"></param>
		public void AddBlockModel(MovingObject blockModel)
		{
			// Block models are logged in the BlockModels scope, for which Notify raises no event;
			// the graph is still marked modified.
			blockModels.Add(blockModel);
			Log (new SceneEvent (SceneEvent.EventSet.BlockModels, SceneEvent.EventType.Added, blockModel));
		}

		/// <summary>
		/// 
		/// </summary>
		public void ClearBlockModels()
		{
			// Clearing raises no event and leaves the modified flag as it is.
			blockModels.Clear();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="blockModel"></param>
		/// <returns></returns>
		public bool ContainsBlockModel(MovingObject blockModel)
		{
			return blockModels.Contains(blockModel);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public MovingObject GetBlockModelAt(int index)
		{
			return blockModels[index];
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="blockModel"></param>
		public void RemoveBlockModel(MovingObject blockModel)
		{
			// The Removed entry is logged even when the block model was not in the list.
			blockModels.Remove(blockModel);
			Log (new SceneEvent (SceneEvent.EventSet.BlockModels, SceneEvent.EventType.Removed, blockModel));
		}
		#endregion 

		#region LAYERS COLLECTION METHODS
		/// <summary>
		/// 
		/// </summary>
		/// <param name="layer"></param>
		public void AddLayer(Layer layer)
		{
			// Layer changes bypass Log, so they raise no event and do not set the modified flag.
			layers.Add(layer);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public Layer GetLayerAt(int index)
		{
			return (Layer) layers[index];
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public ArrayList GetLayers()
		{
			return layers;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="layer"></param>
		public void RemoveLayer(Layer layer)
		{
			layers.Remove(layer);
		}
		#endregion      
		#region GRAPH METHODS
        /// <summary>
        /// Adds a graph.
        /// </summary>
        /// <param name="graph"></param>
        public void AddGraph(IList graph)
        {
            // Two passes over the list: vertices first, then edges, so every edge is added after
            // its ends. A list [e1, v1, v2] is added as v1, v2, e1; items of other Graph types are
            // skipped, and a non-Graph item makes the cast throw.
            var vertexCount = graph.Count;

            // add vertices first to prevent future problems with lagging edges.
            for (var vertexIndex = 0; vertexIndex < vertexCount; vertexIndex++)
            {
                var scn = (Graph) graph[vertexIndex];
                if (scn is Vertex)
                {
                    var vertex = (Vertex)scn;
                    scene.Add(vertex);
                }
            }
            for (var graphIndex = 0; graphIndex < vertexCount; graphIndex++)
            {
                var scn = (Graph) graph[graphIndex];
                if (scn is Edge)
                {
                    var edge = (Edge)graph[graphIndex];
                    scene.Add(edge);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="graph"></param>
        public void AddGraph(Graph[] graph)
        {
            // Unlike the IList overload, the array is added in its own order, vertices and edges
            // mixed.
            for (int i = graph.Length, j = 0; j < i; j++)
            {
                scene.Add(graph[j]);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="graph"></param>
        public void AddGraph(Graph graph)
        {
            scene.Add(graph);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        public void AddGraphElement(Edge e)
        {
            // Ends are added only when missing, in the order begin, edge, end; the edge itself is
            // added without a check.
            if (! scene.Contains(e.Begin))
            {
                scene.Add(e.Begin);
            }
            scene.Add(e); 
            if (! scene.Contains(e.End))
            {
                scene.Add(e.End);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        public bool AddUniqueGraphElement(Edge e)
        {
            // Looks for existing vertices within Coordinate.Tolerance and VerticalTolerance of the
            // two ends, stopping once both have a match; until then a later match replaces an
            // earlier one. When both ends match and another edge at the begin match already ends
            // at the end match, nothing is added and false comes back. Otherwise matched ends are
            // swapped into the edge with Replace, unmatched ends are added, then the edge. An edge
            // shorter than the tolerance can get one vertex as both matches.
            Vertex add1 = null;
            Vertex add2 = null;
            for (var graphCounter = 0; graphCounter < scene.Count && (add1 == null  ||  add2 == null); graphCounter++)
            {
                if (scene[graphCounter] is Vertex)
                {
                    var v = (Vertex) scene[graphCounter];
                    if (v.CloserThan(Coordinate.Tolerance, Coordinate.VerticalTolerance, e.Begin))
                    {
                        add1 = v;
                    }
                    if (v.CloserThan(Coordinate.Tolerance, Coordinate.VerticalTolerance, e.End))
                    {
                        add2 = v;
                    }
                }
            }
            if (add1 != null && add2 != null)
            {
                for (var k = 0; k < add1.Connections.Count; k++)
                {
                    var c = (Edge) add1.Connections[k];
                    if (!ReferenceEquals(c, e) && c.EndsWith(add2))
                    {
                        return false;
                    }
                }
            }
            if (add1 == null)
            {
                scene.Add(e.Begin);
            }
            else if (add1 != e.Begin)
            {
                e.Replace(e.Begin, add1);
            }
            if (add2 == null)
            {
                scene.Add(e.End);
            }
            else if (add2 != e.End)
            {
                e.Replace(e.End, add2);
            }
            scene.Add(e);
            return true;
        }

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public ArrayList GetBoundary()
		{
			// A vertex is on the boundary when it has fewer than two connections, or when at least
			// one of its edges is not contained in the vertex's own section; the flag stops the
			// inner loop at the first such edge, so each vertex is added once. A vertex whose
			// Section is A and which joins edges of A and B is on the boundary because of the B
			// edge.
			ElementList localGraph = GetGraph();
			ArrayList boundary = new ArrayList();
			int max = localGraph.Count;
			for (int i = 0; i < max; i++)
			{
				Graph obj = (Graph) localGraph[i];
				if (obj is Vertex)
				{
					Vertex v = (Vertex) obj;
					int contsect = v.Connections.Count;
					if (contsect > 1)
					{
						bool contained = true;
						for (int j = 0; j < contsect && contained == true; j++)
						{
							if (!v.Section.Contains((Edge) v.Connections[j]))
							{
								contained = false;
								boundary.Add(v);
							}
						}
					}
					else
					{
						boundary.Add(v);
					}
				}
			}
			return boundary;
		}

		/// <summary>
		/// Whether the element (by its ID) is in the graph.
		/// </summary>
		/// <returns></returns>
		public bool ContainsGraphElement(Graph element)
		{
			return scene.Contains(element);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public ElementList GetGraph()
		{
			return scene;
		}

        /// <summary>
        /// Finds the graph element with the specified ID.
        /// </summary>
        /// <param name="id">The ID of the element.</param>
        /// <returns>The element, or null.</returns>
        public Graph GetGraph(Guid id)
        {
            return (Graph)scene.FindElement(id);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Graph[] GetGraph(Guid[] index)
        {
            // The result has the same length and order as the IDs; an ID not found leaves null at
            // its index.
            int len = index.Length;
            Graph[] copyGrpah = new Graph[len];
            for (int i = 0; i < len; i++)
            {
                copyGrpah[i] = GetGraph(index[i]);
            }
            return copyGrpah;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sections"></param>
        /// <returns></returns>
        public Graph[] GetGraphElements(IList sections)
        {
            // Open and Close bracket the collection: an element is kept only when its Open call
            // returns true, and every kept element is closed again before the array is filled, in
            // the order first met.
            List<Graph> al = new List<Graph> ();
            for (int sectionCounter = sections.Count, sectionIterator = 0; sectionIterator < sectionCounter; sectionIterator++)
            {
                Section sect = (Section)sections[sectionIterator];
                int max = sect.GetElementCount();
                for (int i = 0; i < max; i++)
                {
                    Graph g = sect.GetElementAt(i);
                    if (g.Open())
                    {
                        al.Add(g);
                    }
                }
            }
            int listSize = al.Count;
            Graph[] graph = new Graph[listSize];
            for (int i = 0; i < listSize; i++)
            {
                Graph g = al[i];
                g.Close();
                graph[i] = g;
            }
            return graph;
        }

        /// <summary>
        /// Gets an ArrayList of Graphs with a specified id, or if 
        /// it should be possible null (recursion), an ArrayList 
        /// of Graphs without an id.
        /// </summary>
        /// <param name="id">The Id of the requested graphs or null 
        /// if they shouldn't have one.</param>
        /// <returns>Matching graphs.</returns>
        public ArrayList GetByHandle(string id)
        {
            // A null id selects the elements without a handle; otherwise handles are compared with
            // the case-sensitive ordinal string.Equals, and elements with a null handle never
            // match. Results keep scene order.
            var max = GetGraph().Count;
            var al = new ArrayList();
            if (id == null)
            {
                for (var i = 0; i < max; i++)
                {
                    if (scene[i].Handle == null)
                    {
                        al.Add(scene[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < max; i++)
                {
                    if (id.Equals(scene[i].Handle))
                    {
                        al.Add(scene[i]);
                    }
                }
            }
            return al;
        }

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public ArrayList GetIntersections()
		{
			// Collects, in scene order, the vertices for which IsIntersection is true.
			ArrayList localness = new ArrayList();
			for (int i = GetGraph().Count, j = 0; j < i; j++)
			{
				Graph graph = scene[j];
				if (graph is Vertex  &&  ((Vertex) graph).IsIntersection())
				{
					localness.Add(graph);
				}
			}
			return localness;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="section"></param>
		/// <returns></returns>
		public ArrayList GetIntersections(Section section)
		{
			return section.GetIntersections();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Vertex GetVertexAtPoint(double[] point)
		{
			return scene.GetVertexAtPoint(point);
		}

        /// <summary>
        /// Merges the list after comparing the elements.
        /// </summary>
        /// <param name="graph">The graph to be merged.</param>
        /// <param name="tolerance">The comparison accuracy.</param>
        /// <returns>The newly introduced list elements added to the current drawing array.</returns>
        public ElementList MergeGraph(IList graph, double tolerance)
        {            
            // Only edges from the input are merged; vertices arrive only as edge ends. An edge
            // whose coordinates already occur in the scene within tolerance is dropped and removed
            // from the connection lists of its own ends. Otherwise each end is looked up by
            // coordinate: a missing end is added, a found one is swapped into the edge with
            // Replace so the edge links into the existing vertex. The result lists new items in
            // the order added; an edge whose begin exists and whose end is new returns [edge,
            // end].
            ElementList list = new ElementList (); // for added elements
            for (int i = graph.Count, j = 0; j < i; j++)
            {
                int id;
                Graph element = (Graph) graph[j];
                if (element is Edge)
                {
                    Edge edge = (Edge) element;
                    id = scene.IndexOfCoordinate(edge, tolerance);
                    if (id < 0)
                    {
                        // begin
                        id = scene.IndexOfCoordinate (edge.Begin, tolerance);
                        if (id < 0)
                        {
                            scene.Add(edge.Begin);
                            list.Add (edge.Begin);                 
                        }
                        else if (edge.Begin != scene[id])
                        {
                            edge.Replace(edge.Begin, (Vertex) scene[id]);
                        }
                        // edge
                        scene.Add(edge);
                        list.Add (edge);
                        // end
                        id = scene.IndexOfCoordinate (edge.End, tolerance);
                        if (id < 0)
                        {
                            scene.Add (edge.End);
                            list.Add (edge.End);
                        }
                        else if (edge.End != scene[id])
                        {
                            edge.Replace (edge.End, (Vertex) scene[id]);
                        }
                    }
					else
					{
						edge.Begin.Connections.Remove (edge);
						edge.End.Connections.Remove (edge);
					}
                }
            }
            return list;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="uniqueList"></param>
        public void ClearDuplicates(ArrayList uniqueList)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="unitLength">might be used when exporting to 
        /// for instance h5m</param>
        public void NormaliseGraph(float unitLength)
        {
            // The first three entries of each vertex's Coord array are multiplied by unitLength,
            // so 0.001 turns (1000, 2500, 0) into (1, 2.5, 0); edges are skipped.
            int max = scene.Count;
            for (int i = 0; i < max; i++)
            {
                if (scene[i] is Vertex)
                {
                    double[] coord = ((Vertex) scene[i]).Coord;
                    coord[0] = coord[0] * unitLength;
                    coord[1] = coord[1] * unitLength;
                    coord[2] = coord[2] * unitLength;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="graph"></param>
        public void RemoveGraph(IList graph)
		{
			// Each item goes through RemoveGraph(Graph), so only edges are removed; a non-Graph
			// item makes the cast throw.
			for (int i = graph.Count, j = 0; j < i; j++)
			{
				RemoveGraph ((Graph) graph[j]);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="graph"></param>
		public void RemoveGraph(Graph[] graph)
		{
			for (int i = graph.Length, j = 0; j < i; j++)
			{
				RemoveGraph(graph[j]);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="graph"></param>
		public void RemoveGraph(Guid graph)
		{
			// Only the scene entry with that ID is removed; unlike RemoveGraph(Graph), the
			// connections of neighbouring vertices are left untouched.
			scene.Remove(graph);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="u"></param>
		public void RemoveGraph(Graph u)
		{
            // Only edges are handled; a vertex passed in is ignored. Each end that has other
            // connections just loses this edge from its list, while an end whose only connection
            // is this edge is taken out of the scene. Removing e1 from the path v1-e1-v2-e2-v3
            // removes v1 and leaves v2 connected to e2 only.
            if (u is Edge)
            {
                scene.Remove(u);
                Edge e = (Edge) u;
                Vertex v = e.Begin;
                if (v != null)
                {
                    if (v.Connections.Count > 1)
                    {
                        v.Connections.Remove(e);
                    }
                    else
                    {
                        scene.Remove(v);
                    }
                }
                v = e.End;
                if (v != null)
                {
                    if (v.Connections.Count > 1)
                    {
                        v.Connections.Remove(e);
                    }
                    else
                    {
                        scene.Remove(v);
                    }
                }
            }
        }
        

		/// <summary>
		/// 
		/// </summary>
		/// <param name="graph"></param>
		public void SetGraph(IList graph)
		{
			// Clear also empties sections, stations, vehicles, images, block models and the
			// selection and raises Cleared, so this replaces the whole content, not just the
			// graph.
			Clear();
			AddGraph(graph);
		}
		#endregion

		#region OBJECT COLLECTION METHODS

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public GraphIterator Iterator()
		{
			// The same iterator instance is used by GetThoroughfare; InitCollections replaces it.
			return iter;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public SceneGraph GetSelection()
		{
			// Null for graphs built without InitCollections, such as nested graphs or freshly
			// deserialized ones.
			return selection;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public SceneGraph GetDefaults ()
		{
			return defaults;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="defaults"></param>
		public void SetDefaults (SceneGraph defaults)
		{
			this.defaults = defaults;
		}

		/// <summary>
		/// 
		/// </summary>
		public void Clear()
		{
			// Layers, the defaults graph and the marked destinations survive a Clear. The
			// selection graph is cleared through its own Clear, which logs on its own manager and
			// so raises its own Cleared event.
			scene.Clear();
			sections.Clear();
			stations.Clear();
            if (vehicles != null)
            {
                vehicles.Clear();
            }
			imageObjects.Clear();
			blockModels.Clear();
            if (selection != null)
            {
                selection.Clear();
            }
            LayerInfoFromFileList = null;
            Log (new SceneEvent (SceneEvent.EventType.Cleared));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool ContentChanged()
        {
            return modified;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="changed"></param>
        public void ContentChanged(bool changed)
        {
            // Only true also sets VisualChange; false clears modified but leaves VisualChange as
            // it is.
            modified = changed;
            if (changed)
            {
                VisualChange = true;
            }
        }

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public double[][] GetBounds ()
		{
			// The first array holds the lower corner and the second the upper corner of the Cube
			// built from all coordinates extracted from the scene.
			List<Coordinate> coordinates = Coordinate.ExtractCoordinates (scene);
			Cube bounds = Cube.CreateFromCoordinates (coordinates);
			double[] lower = bounds.LowerBounds;
			double[] upper = bounds.UpperBounds;
			return new double[][] {lower, upper};
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public bool IsEmpty()
		{
			// Only sections and stations count; a graph holding just drawing elements, vehicles,
			// images or block models is still reported empty.
			return (sections.Count == 0)  &&  (stations.Count == 0);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public SceneElement NearObject(Vertex position)
		{
			// The first station is the starting candidate, and a later one replaces it only with a
			// strictly smaller lin.Diff, so the earliest of equal candidates wins; null when there
			// are no stations.
			MovingObject localObject = null;
			VectorTransforms lin = VectorSpace.LinearAlgebra();
			int max = stations.Count;
			if (max > 0)
			{
				localObject = (MovingObject) stations[0];
				Vertex v = localObject.GetSpace().GetPosition();
				double diff = lin.Diff(position.Coord, v.Coord);
				for (int i = 1; i < max; i++)
				{
					MovingObject o2 = (MovingObject) stations[i];
					v = o2.GetSpace().GetPosition();
					double d2 = lin.Diff(position.Coord, v.Coord);
					if (d2 < diff)
					{
						localObject = o2;
						diff = d2;
					}
				}
			}
			return localObject;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public SceneElement NearSection(Vertex position)
		{
			// A diff of -1 marks that no vertex has been seen yet. The section of the vertex with
			// the smallest lin.Diff is returned, which is null when that vertex has no section or
			// the scene holds no vertex.
			Section localSection = null;
			VectorTransforms lin = VectorSpace.LinearAlgebra();
		    double diff = -1.0;
			for (int i = scene.Count, j = 0; j < i; j++)
			{
				if (scene[j] is Vertex)
				{
					Vertex v = (Vertex) scene[j];
					double d2 = lin.Diff(position.Coord, v.Coord);
					if (d2 < diff  ||  diff < 0.0)
					{
						localSection = v.Section;
						diff = d2;
					}
				}
			}
			return localSection;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="coord"></param>
		/// <param name="radius"></param>
		/// <returns></returns>
		public SceneElement GetNearestSceneElement(double[] coord, double radius)
		{
			// Stations take priority: any station within radius, boundary included, is returned
			// even when a section edge is closer. Among stations the last one at the least
			// distance wins, since ties replace the candidate. Sections are tried only when no
			// station is near, using DistanceBetweenPointAndLine for each edge and again keeping
			// the last tie.
			SceneElement retVal = null;
			IList secCnt = GetSections();
			double distance = 0;
			var leastDistance = radius;
			secCnt = GetObjects();
			for (var secInt = 0; secInt < secCnt.Count; secInt++)
			{
				var obj = (MovingObject)secCnt[secInt];
				var station = obj.GetSpace().GetPosition();
				distance = DistanceBetweenPointAndPoint(coord, station.Coord);
				if (distance <= leastDistance)
				{
					leastDistance = distance;
					retVal = obj;
				}
			}
			if (retVal != null)
			{
				return retVal;
			}
			secCnt = GetSections();
			for (int secInt = 0; secInt < secCnt.Count; secInt++)
			{
				if (! (secCnt[secInt] is Vertex || secCnt[secInt] is Edge))
				{
					Section section = (Section)secCnt[secInt];
					GraphList Segment = section.GetGraph();
					for (int sInt = 0; sInt < Segment.Count; sInt++)
					{
						if (Segment[sInt] is Edge)
						{
							Edge graph = (Edge)Segment[sInt];
							distance = DistanceBetweenPointAndLine(coord, graph.Begin.Coord, graph.End.Coord);
							if (distance <= leastDistance)
							{
								leastDistance = distance;
								retVal = section;
							}
						}
					}
				}

			}
			return retVal;
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public MovingObject FindItem (Guid id)
        {
            // Search order is stations, vehicles, images, block models, and the first match by ID
            // is returned. GetVehicles creates an empty vehicle list if none exists.
            int max = GetObjects().Count;
            for (int i = 0; i < max; i++)
            {
                MovingObject item = GetObject(i);
                if (item.ID == id)
                {
                    return item;
                }
            }
            max = GetVehicles().Count;
            for (int i = 0; i < max; i++)
            {
                MovingObject item = GetVehicleAt(i);
                if (item.ID == id)
                {
                    return item;
                }
            }
            max = GetImages().Count;
            for (int i = 0; i < max; i++)
            {
                MovingObject item = GetImageAt(i);
                if (item.ID == id)
                {
                    return item;
                }
            }
            max = BlockModelCount;
            for (int i = 0; i < max; i++)
            {
                MovingObject item = GetBlockModelAt(i);
                if (item.ID == id)
                {
                    return item;
                }
            }
            return null;
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="color"></param>
		/// <param name="obj"></param>
		public void MarkDestination (float[] color, MovingObject obj)
		{
			// MarkArray is created on first use; destinations accumulate until ClearDestinations,
			// and Clear leaves them alone.
			if (MarkArray == null)
			{
				MarkArray = new ArrayList ();
			}
			MarkArray.Add (new GraphDestination (color, obj));
		}

        /// <summary>
        /// 
        /// </summary>
        public void ClearDestinations()
        {
            if (MarkArray != null)
            {
                MarkArray.Clear();
            }
        }

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public int GetDestinationCount ()
		{
			if (MarkArray != null)
			{
				return MarkArray.Count;
			}
			return 0;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public GraphDestination GetDestination (int index)
		{
			// An index outside the list, or a missing list, gives null instead of an exception.
			if (MarkArray != null  &&  index >= 0  &&  index < MarkArray.Count)
			{
				return (GraphDestination) MarkArray[index];
			}
			return null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="p0"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		private double DistanceBetweenPointAndLine(double[] p0, double[] p1, double[] p2)
		{
			// Computes |u × v| / |u| with u = p2 − p1 and v = p1 − p0, the distance from p0 to the
			// whole line through p1 and p2, not only the part between them. When p1 and p2
			// coincide, |u| is 0 and the distance from p0 to p1 is used instead. For p0 = (0,1,0),
			// p1 = (0,0,0), p2 = (2,0,0): u = (2,0,0), v = (0,-1,0), |u × v| = 2, distance 2 / 2 =
			// 1.
			VectorTransforms lin = VectorSpace.LinearAlgebra();
			double distance = 0;
			double[] u = lin.Sub(p2 ,p1);
			double[] v = lin.Sub(p1, p0);
			double absu = lin.Abs(u);
			double absv = lin.Abs(v);

			v = lin.CrossProduct(u, v);
			if (absu == 0)
			{
				distance = absv;
			}
			else
			{
				distance = lin.Abs(v)/absu;
			}
			return distance;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		private double DistanceBetweenPointAndPoint(double[] p1, double[] p2)
		{
			// The result is the length of p2 − p1.
			VectorTransforms lin = VectorSpace.LinearAlgebra();
			double[] u = lin.Sub(p2, p1);
			double absu = lin.Abs(u);
			return absu;
		}

		#endregion
		#region GENERIC COLLECTION COMPARISON METHODS
		/// <summary>
		/// 
		/// </summary>
		/// <param name="section1"></param>
		/// <param name="section2"></param>
		/// <returns></returns>
		private bool Equals(Graph[] section1, Graph[] section2)
		{
			// Arrays of different length are unequal at once; otherwise elements are compared
			// position by position with Graph's != operator.
			if (section1.Length != section2.Length)
			{
				return false;
			}
			for (int i = section1.Length, j = 0; j < i; j++)
			{
                if (section1[j] != section2[j])
				{
					return false;
				}
			}
			return true;
		}
		#endregion

        #region HASH TABLE METHODS
        /// <summary>
        /// 
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private Vertex OriginalMatch(Vertex v)
        {
            return null;
        }

        /// <summary>
        /// Validate Drawing Content
        /// </summary>
        /// <param name="list"></param>
        private void ValidateDrawingContent(ElementList list)
        {
            // Checks and prunes the list in three passes. First, later repeats of an element are
            // removed, keeping the first. Second, over a copy, edges failing IsValid are removed
            // from their section, the scene and the list, while valid ones are added to their
            // ends' connection lists where missing. Third, for each vertex still listed, null
            // connections, edges lacking an end, self-loops and parallel duplicates are removed;
            // then a vertex without connections is dropped, an endpoint whose edge is invisible
            // loses that edge, and a vertex with no section takes its first edge's section. Each
            // action is written to the console.
            ElementList localScene = (list == null) ? scene : list;
            int sceneCount = localScene.Count;
            int i;
            for (i = 0; i < sceneCount; i++)
            {
                Graph obj = localScene[i];
                for (int j = i + 1; j < sceneCount; j++)
                {
                    if (localScene[j] == obj)
                    {
                        // graph ambigous
                        Graph g = obj;
                        string name = NameOf(g.Section);
                        if (obj is Vertex)
                        {
                            Console.WriteLine("Removed multiple occurrences of the Vertex \"" + g.Handle + "\" at " + name + ".");
                        }
                        else
                        {
                            Console.WriteLine("Removed multiple occurrences of the Edge \"" + g.Handle + "\" at " + name + ".");
                        }
                        // After RemoveAt the next item moves into position j, so j and the count
                        // step back to examine it; [a, b, a, a] ends as [a, b].
                        localScene.RemoveAt(j);
                        j--;
                        sceneCount--;
                    }
                }
            }
            // The later passes iterate over this copy so that removals from localScene do not
            // shift their indices; sceneCount now counts the copy and serves both passes.
            ElementList graphCopy2 = new ElementList(localScene);
            sceneCount = graphCopy2.Count;
            for (i = 0; i < sceneCount; i++)
            {
                if (graphCopy2[i] is Edge)
                {
                    Edge e = (Edge)graphCopy2[i];
                    Section m = e.Section;
                    string localName = NameOf(m);
                    bool flagOfRemoval = false;
                    if (!e.IsValid)
                    {
                        flagOfRemoval = true;
                    }
                    else
                    {
                        if (!e.Begin.Connections.Contains(e))
                        {
                            e.Begin.Connections.Add(e);
                        }
                        if (!e.End.Connections.Contains(e))
                        {
                            e.End.Connections.Add(e);
                        }
                    }
                    if (flagOfRemoval)
                    {
                        Console.WriteLine("Removed the Edge \"" + e.Handle + "\", ID="+e.ID+", at " + localName + ".");
                        if (m != null)
                        {
                            m.RemoveGraphElement(e);
                        }
                        RemoveGraph(e);
                        if (localScene.Contains(e))
                        {
                            localScene.Remove(e);
                            e.Begin.Connections.Remove(e);
                            e.End.Connections.Remove(e);
                            if (e.Begin.Connections.Count == 0)
                            {
                                localScene.Remove(e.Begin);
                            }
                            if (e.End.Connections.Count == 0)
                            {
                                localScene.Remove(e.End);
                            }
                        }
                    }
                }
            }
            for (i = 0; i < sceneCount; i++)
            {
                if (graphCopy2[i] is Vertex && localScene.Contains(graphCopy2[i]))
                {
                    Vertex vertex = (Vertex)graphCopy2[i];
                    Section section = vertex.Section;
                    string nameOfSection = NameOf(section);
                    // Connections are visited from the end so that removing the current entry does
                    // not skip one not yet visited.
                    for (int j = vertex.Connections.Count - 1; j >= 0; j--)
                    {
                        Edge cur = (Edge)vertex.Connections[j];
                        if (cur == null)
                        {
                            // invalid edge cross ptr
                            Console.WriteLine("Removed an invalid edge pointer at the Vertex \"" + vertex.Handle + "\" at " + nameOfSection + ".");
                            vertex.Connections.RemoveAt(j);
                        }
                        else if (cur.Begin == null || cur.End == null)
                        {
                            if (cur.Section == null)
                            {
                                Console.WriteLine("Removed the invalid Edge \"" + cur.Handle + "\" at unknown Section.");
                            }
                            else
                            {
                                Console.WriteLine("Removed the invalid Edge \"" + cur.Handle + "\" at Section " + cur.Section.Name + ".");
                                cur.Section.RemoveGraphElement(cur);
                            }
                            RemoveGraph(cur);
                            // RemoveGraph may shorten the connection list by more than the current
                            // entry; clamping j to the new count keeps the next j-- in range.
                            if (j > vertex.Connections.Count)
                            {
                                j = vertex.Connections.Count;
                            }
                        }
                        else if (ReferenceEquals(cur.Begin, cur.End))
                        {
                            if (cur.Section == null)
                            {
                                Console.WriteLine("Removed the circular Edge \"" + cur.Handle + "\" at unknown Section.");
                            }
                            else
                            {
                                Console.WriteLine("Removed the circular Edge \"" + cur.Handle + "\" at Section " + cur.Section.Name + ".");
                                if (cur.Section.GetGraph() != null)
                                {
                                    cur.Section.RemoveGraphElement(cur);
                                }
                            }
                            RemoveGraph(cur);
                            if (j > vertex.Connections.Count)
                            {
                                j = vertex.Connections.Count;
                            }
                        }
                        else
                        {
                            // cur is compared with every earlier connection that also reaches the
                            // opposite vertex. If cur is invisible or the earlier one is visible,
                            // cur is deleted and k = 0 ends the scan; otherwise the invisible
                            // earlier edge is deleted and j steps back for the shifted list. With
                            // [e1 invisible, e2 visible] both reaching w, e1 is deleted and e2
                            // kept, so a visible edge survives whenever one exists.
                            Vertex opposite = cur.Opposite(vertex);
                            // Remove all but one connection
                            for (int k = j - 1; k >= 0; k--)
                            {
                                Edge cursor = (Edge)vertex.Connections[k];
                                if (cursor.EndsWith(opposite))
                                {
                                    Edge deleteEdge = null;
                                    if (!cur.IsVisible() || cursor.IsVisible())
                                    {
                                        // Keep the first visible edge or the visible edge
                                        deleteEdge = cur;
                                        k = 0;
                                    }
                                    else
                                    {
                                        deleteEdge = cursor;
                                        j--;
                                    }
                                    if (deleteEdge.Section == null)
                                    {
                                        Console.WriteLine("Removed the duplicate Edge \"" + deleteEdge.Handle + "\" at unknown Section.");
                                    }
                                    else
                                    {
                                        Console.WriteLine("Removed the duplicate Edge \"" + deleteEdge.Handle + "\" at Section " + deleteEdge.Section.Name + ".");
                                        deleteEdge.Section.RemoveGraphElement(deleteEdge);
                                    }
                                    RemoveGraph(deleteEdge);
                                }
                            }
                        }
                    }
                    // A vertex left without connections leaves the list. An endpoint whose
                    // remaining edge is invisible loses that edge through RemoveGraph, which also
                    // takes the vertex out of scene when that edge was its only connection. A
                    // vertex with no section takes the section of its first edge when that edge
                    // has one.
                    if (vertex.Connections.Count == 0)
                    {
                        Console.WriteLine("Removed the Vertex \"" + vertex.Handle + "\" at " + nameOfSection + ".");
                        localScene.Remove(vertex);
                    }
                    else
                    {
                        Edge corr = (Edge)vertex.Connections[0];
                        if (vertex.IsEndpoint() && !corr.IsVisible())
                        {
                            Console.WriteLine("Removed the Vertex \"" + vertex.Handle + "\" at " + nameOfSection + ".");
                            if (corr.Section == null)
                            {
                                Console.WriteLine("Removed the Edge \"" + corr.Handle + "\" at unknown Section.");
                            }
                            else
                            {
                                Console.WriteLine("Removed the Edge \"" + corr.Handle + "\" at Section " + corr.Section.Name + ".");
                                corr.Section.RemoveGraphElement(corr);
                            }
                            RemoveGraph(corr);
                        }
                        else if (section == null)
                        {
                            if (corr.Section == null)
                            {
                                Console.WriteLine("Found a missing link to Section at Vertex: \"" + vertex.Handle + "\"");
                            }
                            else
                            {
                                vertex.Section = corr.Section;
                                Console.WriteLine("Replaced a missing link to Section " + corr.Section.Name + " at Vertex: \"" + vertex.Handle + "\" (" + vertex.ID + ").");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        private string NameOf(Section section)
        {
            // Gives the text used in the console messages, with a fixed wording when the section
            // is null.
            if (section == null)
            {
                return "unknown section";
            }
            else
            {
                return "section " + section.Name;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the sections use their drawing cache.
        /// </summary>
        public bool EnableDrawingCacheOnSections
        {
            get
            {
                // In the getter the first section stands for all; with no sections it reads false.
                // The setter applies the value to every top-level section.
                return SectionCount > 0 && GetSection(0).DrawingCacheEnabled;
            }
            set
            {
                for (int i = SectionCount, j = 0; j < i; j++)
                {
                    GetSection(j).DrawingCacheEnabled = value;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int SectionCount
        {
            get
            {
                // Counts 0 when sections is null, as after loading a stream saved with a type
                // other than All.
                if (sections != null)
                {
                    return sections.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int ObjectCount
        {
            get
            {
                return stations.Count;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int TotalItemCount
        {
            get
            {
                // Adds the scene's element count to the sizes of every item collection; vehicles
                // count 0 when their list does not exist, and layers and the defaults graph are
                // not counted.
                return scene.Count + sections.Count + stations.Count + imageObjects.Count + blockModels.Count + (vehicles == null ? 0 : vehicles.Count);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int LayerCount
        {
            get
            {
                if (layers == null)
                {
                    return 0;
                }
                return layers.Count;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int SelectedObjects
        {
            get
            {
                // Counts stations whose Selected flag is set; vehicles and images are not
                // included.
                int count = 0;
                for (int i = 0; i < GetObjects().Count; i++)
                {
                    MovingObject item = GetObject(i);
                    if (item.Selected)
                    {
                        count++;
                    }
                }
                return count;
            }
            set
            {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int SelectedSections
        {
            get
            {
                // Only top-level sections are counted.
                int count = 0;
                for (int i = 0; i < GetSections().Count; i++)
                {
                    Section item = GetSection(i);
                    if (item.Selected)
                    {
                        count++;
                    }
                }
                return count;
            }
            set
            {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool HasInvisibleParts
        {
            get
            {
                // Returns true at the first edge whose IsEnabled is false; vertices are not
                // examined.
                for (int i = 0; i < scene.Count; i++)
                {
                    if (scene[i] is Edge && !scene[i].IsEnabled())
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The definition plain locations and images are made from (through InstanceOf): a
        /// moving object with nothing else set.
        /// </summary>
        public MovingObject BaseLocationDefinition
        {
            get
            {
                // Each read builds a new object, so changing the returned definition never affects
                // the next one.
                return new MovingObject("Location");
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool ContainsDrawingElements
        {
            get
            {
                return scene.Count > 0;
            }
        }

        /// <summary>
        /// The vertices of the graph, in its order.
        /// </summary>
        public List<Vertex> Points
        {
            get
            {
                // A new list is built on each read in scene order; adding to or removing from it
                // does not change the scene.
                return scene.GetAsList().OfType<Vertex>().ToList();
            }
        }

        /// <summary>
        /// The edges of the graph, in its order.
        /// </summary>
        public List<Edge> Lines
        {
            get
            {
                // Built the same way as Points, a new list of the scene's edges on each read.
                return scene.GetAsList().OfType<Edge>().ToList();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool ContainsSections
        {
            get
            {
                return sections.Count > 0;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool ContainsInstallations
        {
            get
            {
                return stations.Count > 0;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool ContainsSurroundings
        {
            get
            {
                return imageObjects.Count > 0;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool ContainsBlockModels
        {
            get
            {
                return blockModels.Count > 0;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int BlockModelCount
        {
            get
            {
                return blockModels.Count;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool ContainsVehicles
        {
            get
            {
                // Checks for null first because vehicles may not have been created yet.
                return vehicles != null && vehicles.Count > 0;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static Section SectionUndevelopedDesign
        {
            get
            {
                // These four templates are static, so setting one changes it for every graph in
                // the process. At start the two undeveloped ones use the CentreLine profile and
                // the two developed ones SolidFace; this property reads and writes defaultSection.
                return defaultSection;
            }
            set
            {
                defaultSection = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static Section SectionUndevelopedAnimation
        {
            get
            {
                // Backed by shiftSection, which starts with the CentreLine profile.
                return shiftSection;
            }
            set
            {
                shiftSection = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static Section SectionDevelopedAnimation
        {
            get
            {
                // Backed by develSection, which starts with the SolidFace profile.
                return develSection;
            }
            set
            {
                develSection = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static Section SectionDevelopedDesign
        {
            get
            {
                // Backed by devDesignSection, which starts with the SolidFace profile.
                return devDesignSection;
            }
            set
            {
                devDesignSection = value;
            }
        }
        #endregion

        #region Backlog
        /// <summary>
        /// 
        /// </summary>
        /// <param name="action"></param>
        private void Log (SceneEvent action)
        {
            // The modified flag and VisualChange are set before any handler runs, so a handler
            // already sees ContentChanged() as true; the event's sender is this graph.
            ContentChanged(true);
            action.Sender = this;
            manager.Notify (action);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="action"></param>
        public void Backlog(SceneEvent action)
        {
            // Replays a logged event through the normal methods: Added and Removed for sections,
            // stations and vehicles, and Cleared in the Any scope. Replays log again and so raise
            // their events once more. Modified events, images, block models and other scopes are
            // ignored.
            switch (action.SubjectScope)
            {
                case SceneEvent.EventSet.Sections: 
                {
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Added: AddSection (action.Subject); return;
                        case SceneEvent.EventType.Removed: RemoveSection (action.Subject); return;
                    }
                    return;
                }
                case SceneEvent.EventSet.Installations: 
                {
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Added: AddObject (action.Subject); return;
                        case SceneEvent.EventType.Removed: RemoveObject (action.Subject); return;
                    }
                    return;
                }
                case SceneEvent.EventSet.Vehicles: 
                {
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Added: AddVehicle (action.Subject); return;
                        case SceneEvent.EventType.Removed: RemoveVehicle (action.Subject); return;
                    }
                    return;
                }
                case SceneEvent.EventSet.Any:
                {
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Cleared: Clear (); return;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Use this scenegraph for logging changes.
        /// </summary>
        /// <param name="action"></param>
        public override void Notify(SceneEvent action)
        {
            // Maps scope and action to one event and does nothing when no handler is attached.
            // Sections and Installations each have Added, Removed and Modified events; the Any
            // scope goes on to the Cleared check below; Vehicles, Surroundings, BlockModels and
            // every other scope raise nothing.
            switch (action.SubjectScope)
            {
            case SceneEvent.EventSet.Sections:
                {
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Added:
                            if (SectionAdded != null)
                            {
                                SectionAdded.Invoke(action);
                            }
                            return;
                        case SceneEvent.EventType.Removed:
                            if (SectionRemoved != null)
                            {
                                SectionRemoved.Invoke(action);
                            }
                            return;
                        case SceneEvent.EventType.Modified:
                            if (SectionModified != null)
                            {
                                SectionModified.Invoke(action);
                            }
                            return;
                    }
                    return;
                }
            case SceneEvent.EventSet.Installations:
                {
                    switch (action.ActionPerformed)
                    {
                        case SceneEvent.EventType.Added:
                            if (ObjectAdded != null)
                            {
                                ObjectAdded.Invoke (action);
                            }
                            return;
                        case SceneEvent.EventType.Removed:
                            if (ObjectRemoved != null)
                            {
                                ObjectRemoved.Invoke (action);
                            }
                            return;
                        case SceneEvent.EventType.Modified:
                            if (ObjectModified != null)
                            {
                                ObjectModified.Invoke (action);
                            }
                            return;
                    }
                    return;
                }
                case SceneEvent.EventSet.Any:
                    break;
                default:
                    return;
            }
            // Only events in the Any scope get here, and of those only Cleared raises an event.
            switch (action.ActionPerformed)
            {
                case SceneEvent.EventType.Cleared:
                if (Cleared != null)
                {
                    Cleared.Invoke (action);
                }
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public event ModifiedDelegate SectionAdded;

        /// <summary>
        /// 
        /// </summary>
        public event ModifiedDelegate SectionRemoved;

        /// <summary>
        /// 
        /// </summary>
        public event ModifiedDelegate SectionModified;

        /// <summary>
        /// 
        /// </summary>
        public event ModifiedDelegate ObjectAdded;

        /// <summary>
        /// 
        /// </summary>
        public event ModifiedDelegate ObjectRemoved;

        /// <summary>
        /// 
        /// </summary>
        public event ModifiedDelegate ObjectModified;

        /// <summary>
        /// 
        /// </summary>
        public event ModifiedDelegate Cleared;
        #endregion
    }
}
