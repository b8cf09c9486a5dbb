/*
 * Selects model vertices by applying optional filters in sequence, each narrowing the list left by
 * the one before. Enabled filters therefore combine as a logical AND, in the order endpoints,
 * intersections, section boundaries, development starts, unreal. The surviving vertices replace
 * the scene's current selection, and their count is returned.
 */
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelviNor
{
    public class SearchTool
    {
        SceneGraph modelContent;

        public SearchTool(SceneGraph modelContent)
        {
            this.modelContent = modelContent;
        }
        public int SelectAllKeyPoints(bool endpoints, bool intersections, bool sectionBoundary, bool developmentStart, bool unreal)
        {
            var size = modelContent.GetGraph().Count;
            // Starts from all scene points, so with no filter enabled every point ends up
            // selected.
            List<Vertex> keypoints = modelContent.Points;
            

            // Deal with endpoints
            if (endpoints)
            {
                // create the new list for endpoints
                var endpointList = new List<Vertex>();
                // Each filter builds a new list rather than removing from the current one, so the
                // list taken from the scene is not modified.
                size = keypoints.Count;
                for (var c = 0; c < size; c++)
                {
                    if (keypoints[c].IsEndpoint())
                        endpointList.Add(keypoints[c]);
                }
                keypoints = endpointList;
            }

            // Deal with intersections
            if (intersections)
            {
                // create the new list for intersections
                var intersectionList = new List<Vertex>();
                size = keypoints.Count;
                for (var c = 0; c < size; c++)
                {
                    if (keypoints[c].IsIntersection())
                        intersectionList.Add(keypoints[c]);
                }
                keypoints = intersectionList;
            }

            // Deal with section boundaries
            if (sectionBoundary)
            {
                var sectionBoundaries = new List<Vertex>();
                size = keypoints.Count;
                for (var c = 0; c < size; c++)
                {
                    if (keypoints[c].IsSectionBoundary())
                        sectionBoundaries.Add(keypoints[c]);
                }

                keypoints = sectionBoundaries;
            }
            
            // Deal with development start
            if (developmentStart)
            {
                // Development starts are endpoints or intersections that have a development that directed
                var developmentStarts = new List<Vertex>();
                size = keypoints.Count;
                for (var c = 0; c < size; c++)
                {
                    var sections = keypoints[c].Sections;
                    // Only endpoints or vertices shared by more than one section qualify, so
                    // ordinary vertices of a single section are skipped.
                    if (keypoints[c].IsEndpoint() || sections.Count > 1)
                    {
                        var todevStart = false;
                        // Stops at the first development section that marks this vertex as a
                        // start. Sections of other types are ignored.
                        for (var n = 0; n < sections.Count && !todevStart; n++)
                        {
                            if (sections[n] is DevelopmentSection)
                            {
                                var dev = (DevelopmentSection)sections[n];
                                // An undirected development counts at any of its vertices here. A
                                // directed one counts at its start point, or, when reversed, at
                                // any vertex other than its start point.
                                if (dev.Directed)
                                {
                                    if (dev.Reversed)
                                    {
                                        if (keypoints[c] != dev.GetStartpoint())
                                            todevStart = true;
                                    }
                                    else
                                    {
                                        if (keypoints[c] == dev.GetStartpoint())
                                            todevStart = true;
                                    }
                                }
                                else
                                    todevStart = true;
                            }
                        }

                        if (todevStart)
                            developmentStarts.Add(keypoints[c]);
                    }
                }
                keypoints = developmentStarts;
            }

            // Deal with unreal
            if (unreal)
            {
                // create the new list for unreal keypoints
                var unreals = new List<Vertex>();
                size = keypoints.Count;
                for (var c = 0; c < size; c++)
                {
                    // The cast requires each vertex to be a Graph. A vertex counts as unreal when
                    // it is not visible.
                    if (!((Graph)keypoints[c]).IsVisible())
                        unreals.Add(keypoints[c]);
                }
                keypoints = unreals;

            }

            // => select all the keypoints in the new list
            // initialize selection graph graph
            var selectedKeypoints = modelContent.GetSelection();
            // Clearing first makes the selection hold exactly the filtered vertices rather than
            // adding them to the previous selection.
            selectedKeypoints.Clear();

            // add keypoint to the selected graph
            size = keypoints.Count;
            for (var c = 0; c < size; c++)
            {
                selectedKeypoints.AddGraph(keypoints[c]);
            }
            return keypoints.Count; // just to know how many Keypoint we get...
        }
    }
}
