/*
 * Holds the settings for one import run and the per-layer options used during it. ImportData
 * stores the chosen format, files, length and density units and rock-type choices. Its static
 * helpers map each Format to a display name, a description and a file-dialog filter string.
 * ImportOption pairs a layer name with a Guid and an Enabled flag. Its static helpers build
 * name-to-ID dictionaries, invert them into ID-to-option maps, and turn lists of IDs or graphs
 * into option arrays. Update and IsEnabled then write and read the Enabled flags.
 */
using System;
using System.Collections.Generic;

namespace PelviNor {
	public class ImportData {
		public enum Format {
			AutoCADdxf,
			Mine24d,
			DeswikCADxml,
			StaticStructure,
			BlockModel,
			DotPlot,
			Studio5
		}
		/// <summary>
		/// Both constants are lengths in metres: a foot is 0.3048 m and a metre is 1, and
		/// UnitLength defaults to the metre value.
		/// </summary>
		public const float UnitFoot = 0.3048f;
		public const float UnitMeter = 1.0f;
		public enum DensityUnitEnum { KiloPerCubicMeter, MetricTonPerCubicMeter }
		/// <summary>
		/// Set only by the constructor, so it stays fixed for the life of the object.
		/// </summary>
		public bool IsCurrentLayoutEmpty { get; private set; }
		// user decisions
		public ImportMethodEnum ImportMethod;
		public bool MergeSections;
		public SyvoLia.Baseclasses.LayoutData CurrentLayout;
		public Format DataType;
		public string[] FileNames;
		public float UnitLength = UnitMeter;
		public bool ReadDependencies;
		public string DependenciesFile;
		public string TasksFile;
		public string ISOptionsFile;
		public DensityUnitEnum DensityUnit;
		public Dictionary<string, List<string>> RockTypeOptions;
		public string SelectedRockTypePropertyName;
		public int SpecifiedOreIndex;
		public int SpecifiedWasteIndex;
		public string SelectedDensityPropertyName;

		public ImportOption[] LayerList;

		public bool RemoveDuplicatePoints;
		/// <summary>
		/// Tells if the section needs attaching
		/// </summary>
		public bool AutoAttach;

		/// <summary>
		/// Only these three fields are set here; all others keep their defaults, so DensityUnit
		/// starts as KiloPerCubicMeter (its first value) and the arrays, dictionary and strings
		/// start null.
		/// </summary>
		public ImportData(Format type, bool isLayoutEmpty, ImportMethodEnum importMethod) {
			this.DataType = type;
			this.IsCurrentLayoutEmpty = isLayoutEmpty;
			this.ImportMethod = importMethod;
		}

		public static String NameOf(Format format) {
			switch(format) {
				case Format.AutoCADdxf:
					return "AutoCAD (dxf)";
				case Format.Mine24d:
					return "Mine2-4D (m4d/s5d)";
				case Format.DeswikCADxml:
					return "Deswik.CAD (xml)";
				case Format.StaticStructure:
					return "Static structure (dxf)";
				case Format.BlockModel:
					return "Block model (xml)";
				case Format.DotPlot:
					return "Dot plot (xls)";
				case Format.Studio5:
					return "Studio 5";
				default:
					return "Not supported!";
			}
		}

		public static String DescriptionOf(Format format) {
			switch(format) {
				case Format.AutoCADdxf:
					return "Reads a centreline model from a dxf-file. No dependencies nor any properties are read - only the centrelines.";
				case Format.Mine24d:
					return "Reads a centreline model from an m4d-file, with section properties and task dependencies added.";
				case Format.DeswikCADxml:
					return "Reads a centreline model from an xml-file, with section properties and task dependencies added.";
				case Format.StaticStructure:
					return "Reads an object model from a dxf-file. This object model is inserted into the drawing model as a static structure.";
				case Format.BlockModel:
					return "Reads an object model from a Deswik.CAD xml-file. This solid object block model is inserted into the drawing model.";
				case Format.DotPlot:
					return "Reads a list of coordinates from an excel xls(x)-file. This list is visualised as a static structure.";
				case Format.Studio5:
					return "Reads a centreline model from an s5d-file, with section properties and task dependencies added.";
				default:
					return "Not supported!";
			}
		}

		/// <summary>
		/// Returns the file extensions corresponding to the file format.
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public static String FileFilterOf(Format format) {
			// Each entry is a "label (*.ext)|*.ext" pair in the dialog filter syntax, with "|"
			// separating the label from its pattern.
			switch(format) {
				case Format.AutoCADdxf:
					return String.Format("{0} (*{1})|*{1}", "AutoCAD", ".dxf");
				case Format.Mine24d:
					// Gives two entries, "Mine2-4D (*.m4d)|*.m4d" and "Studio5|*.s5d", so one
					// dialog can offer both extensions.
					return String.Format("{0} (*{1})|*{1}|{2}|*{3}", "Mine2-4D", ".m4d", "Studio5", ".s5d");
				case Format.DeswikCADxml:
					return String.Format("{0} (*{1})|*{1}", "Deswik.CAD", ".xml");
				case Format.StaticStructure:
					return String.Format("{0} (*{1})|*{1}", "AutoCAD", ".dxf");
				case Format.BlockModel:
					return String.Format("{0} (*{1})|*{1}", "Deswik.CAD", ".xml");
				case Format.DotPlot:
					// A single entry whose pattern lists both extensions separated by ";", so .xls
					// and .xlsx files show together.
					return String.Format("{0} (*{1};*{2})|*{1};*{2}", "Excel", ".xls", ".xlsx");
				case Format.Studio5:
					return String.Format("{0} (*{1})|*{1}", "Studio 5", ".s5d");
				default:
					return "Not supported!";
			}
		}

		/// <summary>
		/// The cast to int truncates toward zero: 2700.9 kg/m³ gives 2700, and 2.5 t/m³ gives 2500.
		/// The throw is reached only by enum values outside the two named ones.
		/// </summary>
		public int ConvertDenityToKilosPerCubicMeter(double density) {
			switch(this.DensityUnit) {
				case DensityUnitEnum.KiloPerCubicMeter:
					return (int)density;
				case DensityUnitEnum.MetricTonPerCubicMeter:
					return (int)(density * 1000);
				default:
					throw new Exception("Not a supported density unit!");
			}
		}
	}

	public class ImportOption {
		public Guid ID;
		public string Name;
		public bool Enabled;

		/// <summary>
		/// Both constructors are private, so instances come only from the static helpers, and every
		/// new option starts enabled.
		/// </summary>
		private ImportOption(string name) {
			this.Name = name;
			this.ID = Guid.NewGuid();
			this.Enabled = true;
		}
		private ImportOption(string name, Guid id) {
			this.Name = name;
			this.ID = id;
			this.Enabled = true;
		}

		/// <summary>
		/// Returns the ID corresponding to the specified layer name. Adds the layer name in the dictionary if not present.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static Guid FindID(Dictionary<string, Guid> dict, string name) {
			Guid id = Guid.Empty;
			// Dictionary does not accept a null key, so a null name is stored and looked up under
			// the empty string.
			if(name == null) name = "";
			// With no dictionary, Guid.Empty is returned and nothing is recorded.
			if(dict != null) {
				if(!dict.TryGetValue(name, out id)) {
					// Layer not found
					id = Guid.NewGuid();
					dict.Add(name, id);
				}
			}
			return id;
		}

		/// <summary>
		/// Unlike the Guid overload, a null name is not replaced, and TryGetValue throws
		/// ArgumentNullException for it.
		/// </summary>
		public static Guid FindID(Dictionary<string, ImportOption> dict, string name) {
			Guid id = Guid.Empty;
			if(dict != null) {
				ImportOption opt;
				if(!dict.TryGetValue(name, out opt)) {
					// Layer not found
					opt = new ImportOption(name); // -> ID and Enabled are set in the constructor
					id = opt.ID;
					dict.Add(name, opt);
				} else {
					id = opt.ID;
				}
			}
			return id;
		}

		/// <summary>
		/// Returns null for a null dictionary. Items follow the dictionary's enumeration order, and
		/// ElementAt walks that enumeration from the start on every pass.
		/// </summary>
		public static List<SyvoLia.Baseclasses.LayerInfo> ToList(Dictionary<string, Guid> layerDictionary) {
			List<SyvoLia.Baseclasses.LayerInfo> list = null;
			if(layerDictionary != null) {
				int count = layerDictionary.Count;
				list = new List<SyvoLia.Baseclasses.LayerInfo>(count);
				for(int i = 0; i < count; i++) {
					var kv = System.Linq.Enumerable.ElementAt(layerDictionary, i);
					
					var layer = SyvoLia.Baseclasses.LayerInfo.Empty;
					layer.LayerName = kv.Key;
					layer.ID = kv.Value;

					list.Add(layer);
				}
			}
			return list;
		}
		/// <summary>
		/// The result has the same length and order as valueArray. Keys missing from
		/// layerDictionary become "Undefined".
		/// </summary>
		public static string[] Convert(Dictionary<int, ImportOption> layerDictionary, List<int> valueArray) {
			int valLen = valueArray.Count;
			string[] nameArray = new string[valLen];
			for(int i = 0; i < valLen; i++) {
				int key = valueArray[i];
				ImportOption opt;
				if(layerDictionary.TryGetValue(key, out opt)) {
					nameArray[i] = opt.Name;
				} else {
					nameArray[i] = "Undefined";
				}
			}
			return nameArray;
		}
		/// <summary>
		/// A missing ID yields a new enabled option named "Undefined" that keeps the requested ID.
		/// It is not added to layerDictionary, so repeated calls create separate objects.
		/// </summary>
		public static ImportOption[] ToArray(Dictionary<Guid, ImportOption> layerDictionary, List<Guid> valueArray) {
			int valLen = valueArray.Count;
			ImportOption[] nameArray = new ImportOption[valLen];
			for(int i = 0; i < valLen; i++) {
				Guid key = valueArray[i];
				ImportOption opt;
				if(layerDictionary.TryGetValue(key, out opt)) {
					nameArray[i] = opt;
				} else {
					// Layer not linked... Generate something new...
					nameArray[i] = new ImportOption("Undefined", key);
				}
			}
			return nameArray;
		}
		/// <summary>
		/// Every element must be a Graph, or the cast throws. Layer IDs are kept in first-seen
		/// order without repeats: graphs on layers A, B, A give [A, B].
		/// </summary>
		public static ImportOption[] ToArray(Dictionary<Guid, ImportOption> layerDictionary, System.Collections.ArrayList graphList) {
			List<Guid> graphLayerIDs = new List<Guid>(graphList.Count);
			for(int i = 0; i < graphList.Count; i++) {
				var graph = (SyvoLia.Baseclasses.Graph)graphList[i];

				if(!graphLayerIDs.Contains(graph.LayerID)) {
					// Unique layer -> create an export option for this layer
					graphLayerIDs.Add(graph.LayerID);
				}
			}
			return ImportOption.ToArray(layerDictionary, graphLayerIDs);
		}
		/// <summary>
		/// Each entry becomes a new enabled option keyed by its Guid. Two names sharing one Guid
		/// would make Add throw.
		/// </summary>
		public static Dictionary<Guid, ImportOption> Invert(Dictionary<string, Guid> layerDictionary) {
			int count = layerDictionary.Count;
			Dictionary<Guid, ImportOption> invLayerDict = new Dictionary<Guid, ImportOption>(count);
			for(int i = 0; i < count; i++) {
				var kv = System.Linq.Enumerable.ElementAt(layerDictionary, i);

				var opt = new ImportOption(kv.Key, kv.Value);

				invLayerDict.Add(kv.Value, opt);
			}
			return invLayerDict;
		}

		/// <summary>
		/// Copies flags by index for fresh.Length entries. outdated must be at least that long, and
		/// any entries beyond it stay unchanged.
		/// </summary>
		public static void Update(ImportOption[] outdated, bool[] fresh) {
			for(int i = fresh.Length, j = 0; j < i; j++) {
				outdated[j].Enabled = fresh[j];
			}
		}
		/// <summary>
		/// Returns true as soon as one option is enabled. An empty array returns false.
		/// </summary>
		public static bool IsEnabled(ImportOption[] list) {
			for(int i = list.Length, j = 0; j < i; j++) {
				if(list[j].Enabled) return true;
			}
			return false;
		}
	}
}
