/*
 * The mine layout as the simulation and the Player use it: a SceneGraph whose sections are
 * SectionData and whose objects include the LocationData of the mine's locations. It finds
 * sections, segments and locations by ID, name or kind, works out where development of a section
 * starts, and checks the layout before a simulation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The mine layout: sections, locations and the graph they lie on.
    /// </summary>
    [Serializable]
    public class LayoutData : SceneGraph, ISerializable
    {
        /// <summary>
        /// Whether the locations save their statistics (the output of a run) together with the layout.
        /// </summary>
        public static bool SaveOutputData = false;

        public LayoutData()
        {
        }

        protected LayoutData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// A deep copy of the layout.
        /// </summary>
        public LayoutData Clone()
        {
            return (LayoutData)Cloner.Clone(this);
        }

        #region Sections

        /// <summary>
        /// The sections of the layout.
        /// </summary>
        public List<SectionData> GetSectionList()
        {
            return GetSections().OfType<SectionData>().ToList();
        }

        /// <summary>
        /// The sections that are to be developed, or null when there are none.
        /// </summary>
        public List<SectionData> FindDevelopmentSections()
        {
            List<SectionData> result = GetSectionList().FindAll(s => s.DevelopmentSection);
            return result.Count > 0 ? result : null;
        }

        /// <summary>
        /// The segments of the development sections (a section that is not segmented counts as its
        /// own segment), or null when there are none.
        /// </summary>
        public List<SectionData> FindDevelopmentSubSections()
        {
            List<SectionData> sections = FindDevelopmentSections();
            if (sections == null)
                return null;
            List<SectionData> result = new List<SectionData>();
            foreach (SectionData section in sections)
            {
                if (section.IsSegmented())
                    result.AddRange(section.GetSegments().OfType<SectionData>());
                else
                    result.Add(section);
            }
            return result;
        }

        /// <summary>
        /// The section or segment with an integer ID of older data.
        /// </summary>
        public SectionData FindSubSection(int id)
        {
            return FindSection(Helper.CreateGuidFromID(id)) as SectionData;
        }

        /// <summary>
        /// The section or segment with the given original name, or null.
        /// </summary>
        public SectionData FindSubSection(string originalName)
        {
            foreach (SectionData section in GetSectionList())
            {
                if (section.OriginalName == originalName || section.Name == originalName)
                    return section;
                if (section.IsSegmented())
                    foreach (SectionData segment in section.GetSegments().OfType<SectionData>())
                        if (segment.OriginalName == originalName || segment.Name == originalName)
                            return segment;
            }
            return null;
        }

        /// <summary>
        /// The vertex from which a segment is developed. A directed segment starts at its first
        /// vertex, or at its last one when reversed. For a segment whose direction is not set yet,
        /// development starts at the end that joins another section, and modified tells that the
        /// start was worked out rather than set.
        /// </summary>
        public Vertex GetStartPointForDevelopment(DevelopmentSection segment, out bool modified)
        {
            modified = false;
            Vertex first = segment.GetFirstVertex();
            Vertex last = segment.GetLastVertex();
            if (first == null)
                return null;
            if (segment.Directed)
                return segment.Reversed ? last : first;

            modified = true;
            if (last != null && !JoinsOtherSection(first, segment) && JoinsOtherSection(last, segment))
                return last;
            return first;
        }

        /// <summary>
        /// The vertices where development sections meet sections that are not to be developed:
        /// the headings from which development can proceed.
        /// </summary>
        public List<Vertex> GetReachableHeadings()
        {
            List<Vertex> headings = new List<Vertex>();
            List<SectionData> segments = FindDevelopmentSubSections();
            if (segments == null)
                return headings;
            foreach (SectionData segment in segments)
            {
                foreach (Vertex end in new[] { segment.GetFirstVertex(), segment.GetLastVertex() })
                {
                    if (end != null && !headings.Contains(end) &&
                        GetSegmentsAt(end, false).Any(s => !OwnerOf(s).DevelopmentSection))
                    {
                        headings.Add(end);
                    }
                }
            }
            return headings;
        }

        /// <summary>
        /// Whether a vertex lies on a visible segment of another section than the given one.
        /// </summary>
        private bool JoinsOtherSection(Vertex vertex, DevelopmentSection segment)
        {
            return vertex != null && GetSegmentsAt(vertex, false).Any(s => OwnerOf(s) != OwnerOf(segment));
        }

        /// <summary>
        /// The section that a segment belongs to; a section that is not a segment is its own owner.
        /// </summary>
        private static SectionData OwnerOf(Section segment)
        {
            SegmentedSection parent = (segment as SegmentedSection)?.Parent;
            return (SectionData)(parent ?? segment);
        }

        #endregion

        #region Locations

        /// <summary>
        /// The locations of the layout.
        /// </summary>
        public List<LocationData> GetLocations()
        {
            return GetObjects().OfType<LocationData>().ToList();
        }

        public LocationData FindLocation(int id)
        {
            return GetLocations().Find(l => l.ID == id);
        }

        /// <summary>
        /// The first location of the given class, or null.
        /// </summary>
        public LocationData FindLocation(Type type)
        {
            return GetLocations().Find(l => type.IsInstanceOfType(l));
        }

        /// <summary>
        /// The locations of the given kind, or null when there are none.
        /// </summary>
        public List<LocationData> FindLocations(LocationEnum kind)
        {
            List<LocationData> result = GetLocations().FindAll(l => l.LocationSpecificType == kind);
            return result.Count > 0 ? result : null;
        }

        /// <summary>
        /// The locations that rock can be taken to.
        /// </summary>
        public List<LocationData> GetAllDestinations()
        {
            return GetLocations().FindAll(l => l.CanRecieveRock);
        }

        /// <summary>
        /// The locations that rock can be taken to, as the layout stands after a run.
        /// </summary>
        public List<LocationData> PossibleDestinationsAfterSimulationRun
        {
            get { return GetAllDestinations(); }
        }

        /// <summary>
        /// Called when the light vehicle disturbance settings change; no part of the layout keeps
        /// them, so nothing in it changes.
        /// </summary>
        public void LightVehicleDisturbancesChanged(List<LightVehicleDisturbanceConfiguration> list)
        {
        }

        #endregion

        #region Periodic data

        /// <summary>
        /// The layout's own data for a period; sections and locations save theirs themselves, so
        /// the layout has nothing more to save and returns null.
        /// </summary>
        public byte[] SavePeriodicData(int period, double periodStartSecs, double periodEndSecs)
        {
            return null;
        }

        public void LoadPeriodicData(int period, byte[] data)
        {
        }

        #endregion

        /// <summary>
        /// Checks the layout before a simulation: every development section needs a starting point,
        /// and, when the required locations are checked too, every location must pass its own check.
        /// </summary>
        public bool Verify(bool checkLocations, out string error)
        {
            error = "";
            List<SectionData> sections = FindDevelopmentSections();
            if (sections != null)
            {
                bool modified;
                foreach (SectionData section in sections)
                    if (GetStartPointForDevelopment(section, out modified) == null)
                        error += string.Format("The development section \"{0}\" has no starting point.\n", section.Name);
            }
            if (checkLocations)
            {
                ActivityCycleList checkedCycles = new ActivityCycleList();
                List<LocationRequirementInfo> requirements = new List<LocationRequirementInfo>();
                foreach (LocationData location in GetLocations())
                {
                    string locationError;
                    if (!location.Verify(this, ref checkedCycles, ref requirements, out locationError))
                        error += locationError + "\n";
                }
            }
            return error == "";
        }
    }
}
