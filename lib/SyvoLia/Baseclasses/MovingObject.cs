using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization;

using PelviNor;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
    /// Class representing a movable object. Has a security distance to maintain from other objects and optional
    /// visualisation model.
	/// </summary>
    [Serializable]
    public class MovingObject : Section, ISerializable
	{
        /// <summary>
        /// The rotation centre. Should be in the XY plane, e.g. z should be 0. Relative coordinate.
        /// </summary>
        public Coordinate RotationCentre;

        /// <summary>
        /// Boundig box for the movingobject
        /// </summary>
        public Cube Size;

        /// <summary>
        /// The length of this object. In m.
        /// </summary>
        public double GreatestXCoordinate;
        
        /// <summary>
        /// Visualisation models for this moving object. Can be null if there are no models, or non null and 0 entries if there are models that have not been created yet, or non null and 1 or more entries
        /// for an existing model. A model can span more than one item visualisation model depending on how it is structured.
        ///
        /// For example a vehicle without bucket may have the cab in on element and all the numerous wheels in another.
        /// The first element in the list should be the most complete model, on which the calculations are done. If the structure
        /// does not contain a vehicle, e.g. the first element is missing the cab, a warning will be printed.
        /// 
        /// So if you want to create several models, the current must not not contain cab and wheels in the same element, or more likely that the 3d layout
        /// is wrong
        /// </summary>
        public List<ItemVisualisationModel> VisualisationModels;

        /// <summary>
        /// Start of the handle of an image's (or imported model's) position vertex; the object's
        /// name follows it.
        /// </summary>
        public const string ImagePositionHandle = "ImagePosition:";

        /// <summary>
        /// The source of the model
        /// </summary>
        public byte[] Source;
        /// <summary>
        /// True to draw a moving object upside down
        /// </summary>
        public static bool DrawVehicleFrontToFace = false;
        /// <summary>
        /// Contains position and orientation of the moving object. Can reference the graph of this class
        /// </summary>
        protected VectorSpace space = null;
        /// <summary>
        /// Fixed height for this object
        /// </summary>
        private bool fixedPosition = false;
        /// <summary>
        /// The Z coordinate of this object. Should always be updated to match the coordinate of the space.position
        /// </summary>
        private double level = 0;
        /// <summary>
        /// List of position used if the moving object is the mower
        /// </summary>
        private ArrayList positionList = null;

        /// <summary>
        /// Indicates how well a task ahs been completed, e.g. for a digging machine this field indicates 
        /// the left over rock after a section has been digged 
        /// </summary>
        public double Progress = -1;

        /// <summary>
        /// 0-based
        /// </summary>
        private int currentModel = -1;

        /// <summary>
        /// Creates a new instance of <see cref="MovingObject"/> class.
        /// </summary>
        protected MovingObject()
            : base()
        {
            space = new VectorSpace();
            SaveGraphData = true;
        }

        /// <summary>
        /// Creates a new instance of <see cref="MovingObject"/> class.
        /// </summary>
        /// <param name="desc">Description</param>
        public MovingObject(string desc)
            : base(desc)
        {
            space = new VectorSpace();
        }

        /// <summary>
        /// Creates a new instance of <see cref="MovingObject"/> class.
        /// </summary>
        /// <param name="desc">Description</param>
        /// <param name="multiplePosition">Multiple positions</param>
        public MovingObject(string desc, bool multiplePosition)
            : this(desc)
        {
            if (multiplePosition)
                positionList = new ArrayList();
        }

        /// <summary>
        /// ISerializable constructor
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected MovingObject(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int version = info.GetInt32("moVersion");
            if (version < 6)
            {
                SetObjectData(version, info, context);
                return;
            }
            switch (version)
            {
                case 6:
                    space = (VectorSpace)info.GetValue("space", typeof(VectorSpace));
                    fixedPosition = info.GetBoolean("moFixedPosition");
                    level = info.GetDouble("moLevel");
                    Progress = info.GetDouble("moProgress");
                    RotationCentre = (Coordinate)info.GetValue("moRotationCentre", typeof(Coordinate));
                    Size = (Cube)info.GetValue("moSize", typeof(Cube));
                    VisualisationModels = (List<ItemVisualisationModel>)info.GetValue("moIVM", typeof(List<ItemVisualisationModel>));
                    if (Contains3DModel)
                        currentModel = 0;
                    break;
                default:
                    throw new Exception("Not supported version for MovingObject class!");
            }
        }

        /// <summary>
        /// Set serialized data for context object
        /// </summary>
        /// <param name="version">Version</param>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        public void SetObjectData(int version, SerializationInfo info, StreamingContext context)
        {
            if (version > 1)
            {
                SetObjectData(version - 1, info, context);
            }
            switch (version)
            {
                case 1:
                    space = (VectorSpace)info.GetValue("space", typeof(VectorSpace));
                    break;
                case 2:
                    fixedPosition = info.GetBoolean("moFixedPosition");
                    level = info.GetDouble("moLevel");
                    break;
                case 3:
                    ArrayList colours = (ArrayList)info.GetValue("moFaces", typeof(ArrayList));
                    if (colours != null)
                    {
                        SetFaces(colours.OfType<Face>().ToList());
                    }
                    break;
                case 4:
                    if (Contains3DModel)
                    {
                        VisualisationModel.Scale = info.GetDouble("moScale");
                    }
                    break;
                case 5:
                    Progress = info.GetDouble("moProgress");
                    RotationCentre = (Coordinate)info.GetValue("moRotationCentre", typeof(Coordinate));
                    Size = (Cube)info.GetValue("moSize", typeof(Cube));
                    if (Contains3DModel)
                    {
                        ItemVisualisationModel ivm = VisualisationModel;
                        ivm.RotationAngle = info.GetDouble("moRotationAngle");
                        ivm.TiltAngle = info.GetDouble("moTiltAngle");
                        ivm.Displacement = (Coordinate)info.GetValue("moDisplacement", typeof(Coordinate));
                        ivm.Size = Size;
                        Verify3DModel();
                    }
                    break;

                default:
                    throw new Exception("Not supported version for MovingObject class!");
            }
        }
        
        /// <summary>
        /// Serialization support
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("moVersion", 6);
            info.AddValue("space", space);
            info.AddValue("moFixedPosition", fixedPosition);
            info.AddValue("moLevel", level);
            info.AddValue("moProgress", Progress);
            info.AddValue("moRotationCentre", RotationCentre);
            info.AddValue("moSize", Size);
            info.AddValue("moIVM", VisualisationModels);
        }
        
        /// <summary>
        /// Reset this class before serialization to avoid instances being saved more than once
        /// </summary>
        public override void ResetBeforeSave()
        {
            base.ResetBeforeSave();
            if (IsPositioned())
            {
                space.GetPosition().DataSaved = false;
            }
            GraphList graph = GetGraph();
            if (graph != null)
            {
                for (int i = 0; i < graph.Count; i++)
                {
                    if (graph[i] is Edge)
                    {
                        ((Edge)graph[i]).DataSaved = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sets references to elements in the structure graph
        /// </summary>
        /// <param name="list">The list to search for reference elements in - the structural list</param>
        public override void SetReferences(ElementList list)
        {
            space.SetReferences(list.GetAsList());
            if (GetSpace().GetPosition() != null)
            {
                level = GetSpace().GetPosition().Coord[2];
            }
        }

        /// <summary>
        /// Gets the graph.
        /// </summary>
        /// <returns></returns>
        public override GraphList GetGraph()
        {
            return base.GetGraph();
        }
        
        /// <summary>
        /// Sets the graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public override void SetGraph(GraphList graph)
        {
            base.SetGraph(graph);
        }
        
        /// <summary>
        /// Gets the faces list.
        /// </summary>
        /// <returns></returns>
        public List<Face> GetFaces()
        {
            ItemVisualisationModel ivm = VisualisationModel;
            if (ivm == null)
                return null;

            return ivm.DrawingSurface;
        }
        
        /// <summary>
        /// Gets the level (i.e. the z-coordinate) of this moving object.
        /// </summary>
        /// <returns></returns>
        public double GetLevel()
        {
            if (fixedPosition)
                return level;
            if (IsPositioned())
                return GetSpace().GetPosition().Coord[2];
            
            // Safety net; not possible!
            return 0;
        }

        /// <summary>
        /// Gets the position list (a copy; null for a single-position object).
        /// </summary>
        /// <returns></returns>
        public List<Vertex> GetPosition()
        {
            return positionList == null ? null : positionList.Cast<Vertex>().ToList();
        }

        /// <summary>
        /// Gets the moving object's space (i.e. its position).
        /// </summary>
        /// <returns></returns>
        public VectorSpace GetSpace()
        {
            return space;
        }

        /// <summary>
        /// Determines whether this instance is multiple position object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is multiple position object; otherwise, <c>false</c>.
        /// </returns>
        public bool IsMultiplePositionObject()
        {
            return false;
        }

        /// <summary>
        /// Determines whether this moving object is positioned.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is positioned; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPositioned()
        {
            return (GetSpace().GetPosition() != null);
        }

        /// <summary>
        /// Determines whether this instance is positioned at the specified position.
        /// </summary>
        /// <param name="pos">The position to evaluate.</param>
        /// <returns>
        /// 	<c>true</c> is this moving object is positioned at <code>pos</code>; otherwise <c>false</c>.
        /// </returns>
        public bool IsPositionedAt(Vertex pos)
        {
            if (IsMultiplePositionObject())
            {
                for (int i = positionList.Count, j = 0; j < i; j++)
                {
                    if (positionList[j] == pos)
                        return true;
                }
                return false;
            }
            return (GetSpace().GetPosition() == pos);
        }

		/// <summary>
        /// Sets the faces for this moving object.
		/// </summary>
		/// <param name="faces"></param>
		public void SetFaces(List<Face> faces)
		{
            // Should not set this to null normally
            if (faces == null)
            {
                VisualisationModels = null;
                CurrentModel = -1;
                return;
            }
            ItemVisualisationModel tempItem = new ItemVisualisationModel();
            tempItem.DrawingSurface = faces;
            if (Contains3DModel)
            {
                if (CurrentModel < 0 || CurrentModel >= VisualisationModels.Count)
                {
                    CurrentModel = 0;
                }
                VisualisationModels[CurrentModel] = tempItem;
            }
            else
            {
                VisualisationModels = new List<ItemVisualisationModel>();
                VisualisationModels.Add(tempItem);
                CurrentModel = 0;
            }
        }

        /// <summary>
        /// Sets the measured level of this moving object.
        /// </summary>
        /// <param name="level">The new level.</param>
        public void SetLevel(double level)
        {
            fixedPosition = true;
            this.level = level;
        }

        /// <summary>
        /// Sets the level for the moving object, with fixedPosition option. If this is set, then the minder will not
        /// be allowed to override the level offered here
        /// </summary>
        /// <param name="fixedPosition">true if fixed position</param>
        public void SetLevel(bool fixedPosition)
        {
            this.fixedPosition = fixedPosition;
            level = GetSpace().GetPosition().Coord[2];
        }

        /// <summary>
        /// Sets the position(s) of this movingobject. If the moving object is the mower, then any number of
        /// positions may be set. Is set with the ordering of lowest z value first within the ArrayList
        /// </summary>
        /// <param name="pos">The single or the array positions for this moving object's space.</param>
        public void SetPosition(IList pos)
        {
            positionList = new ArrayList();
            for (int i = pos.Count, j = 0; j < i; j++)
            {
                double zCoord = ((Vertex)pos[j]).Coord[2];
                int index = 0;
                while (index < positionList.Count && zCoord >= ((Vertex)positionList[index]).Coord[2])
                {
                    index++;
                }
                positionList.Insert(index, pos[j]);
            }

            GetSpace().SetPosition((Vertex)positionList[0]);

            SetGraph(new GraphList(ToRelative(positionList)));
        }
        
        /// <summary>
        /// Sets the 3D model.
        /// </summary>
        /// <param name="graph">The graph.</param>
        /// <param name="faces">The faces; null leaves the faces as they are.</param>
        public void Set3DModel(IEnumerable graph, IEnumerable faces, bool wireframeOnly = false)
        {
            SetGraph(new GraphList(graph));
            if (!wireframeOnly && faces != null)
            {
                SetFaces(faces.OfType<Face>().ToList());
            }
        }

        /// <summary>
        /// Should recalculate the size so a reasonable rotation point is found and a size (x,y,z)
        /// The boundingbox size will be used to calculate the rotation point
        /// </summary>
        public Coordinate CalcCentre(bool arithmetic)
        {
            List<Coordinate> coords = Coordinate.ExtractCoordinates(GetGraph());
            return Coordinate.CalcCentre(coords, arithmetic);
        }

        /// <summary>
        /// Calculate the boundingbox size of this object
        /// </summary>
        /// <returns>Resulting bounding box</returns>
        public Cube CalcBoundingBox()
        {
            GraphList graph = GetGraph();
            List<Coordinate> coords = Coordinate.ExtractCoordinates(graph);
            return Cube.CreateFromCoordinates(coords);
        }

        /// <summary>
        /// Removes the current 3D model from this movable object.
        /// </summary>
        public void Remove3DModel()
        {
            if (Contains3DModel && currentModel >= 0 && currentModel < VisualisationModels.Count)
            {
                VisualisationModels.RemoveAt(currentModel);
                CurrentModel = 0;
            }
        }

        /// <summary>
        /// Updates size, using a calls to CalcBoundingBox
        /// </summary>
        public void UpdateSize()
        {
            Size = CalcBoundingBox();
            if (Contains3DModel)
            {
                VisualisationModel.Size = Size;
            }
        }

        /// <summary>
        /// Whether the visualisation model at the index is missing or has no faces.
        /// </summary>
        /// <param name="index">Index in VisualisationModels</param>
        public bool Is3DModelEmpty(int index)
        {
            return !Contains3DModel || index < 0 || index >= VisualisationModels.Count
                || VisualisationModels[index].DrawingSurface == null || VisualisationModels[index].DrawingSurface.Count == 0;
        }

        /// <summary>
        /// Verify that the structures are not null or missing elements
        /// </summary>
        public void Verify3DModel()
        {
            if (VisualisationModels != null)
            {
                bool dirty = true;
                for (int i = 0; dirty && i < VisualisationModels.Count; i++)
                {
                    dirty = dirty && (VisualisationModels[i].DrawingSurface == null);
                }
                if (dirty)
                {
                    VisualisationModels = null;
                    CurrentModel = -1;
                }
                else
                {
                    CurrentModel = 0;
                }
            }
        }

        /// <summary>
        /// Convert the coordinates in the argument absolute to relative values and sets the result in this instance.
        /// </summary>
        /// <param name="absolute">The instance whose coordinates are absolute, i.e. not relative to this MovingObject.</param>
        private ArrayList ToRelative(ArrayList absolute)
        {
            ArrayList relative = new ArrayList();
            double[] t = GetSpace().GetPosition().Coord;
            for (int j = absolute.Count, i = 0; i < j; i++)
            {
                double[] v = ((Vertex)absolute[i]).Coord;
                double[] res = math.Sub(v, t);
                relative.Add(new Vertex(res));
            }
            return relative;
        }

        /// <summary>
        /// Gets the length of this object along it's x-Axis in meters.
        /// </summary>
        /// <value>The length of this object.</value>
        public double Length
        {
            get
            {
                if (Contains3DModel && VisualisationModel.Size != null)
                {
                    double[] a = VisualisationModel.WorldTransform();
                    return (a[1] - a[0]);
                }
                return 0;
            }
        }

        /// <summary>
        /// The lengthProtrusion in the direction of the yAxis. The protrusion is for example a drill boom that
        /// drills outside the 3d model of a mounter
        /// </summary>
        public double LengthProtrusion
        {
            get
            {
                if (Contains3DModel && VisualisationModel.Size != null)
                {
                    double[] a = VisualisationModel.WorldTransform();
                    return a[1];
                }
                return 0;
            }
        }

        /// <summary>
        /// True if the class has a visualisation 3d model
        /// </summary>
        public bool Contains3DModel
        {
            get
            {
                return VisualisationModels != null && VisualisationModels.Count > 0;
            }
        }

        /// <summary>
        /// Index of current visualisation model
        /// </summary>
        public int CurrentModel
        {
            get
            {
                return currentModel;
            }
            set
            {
                if (Contains3DModel)
                {
                    int index = value;
                    if (index < 0 || index >= VisualisationModels.Count)
                        index = 0;
                    if (index != currentModel)
                    {
                        currentModel = index;
                        if (VisualisationModel.Size != null)
                            Size = VisualisationModel.Size;
                        ClearDrawingCache();
                    }
                }
                else
                    currentModel = -1;
            }
        }

        /// <summary>
        /// Get{Set} visualisation model
        /// </summary>
        public ItemVisualisationModel VisualisationModel
        {
            get
            {
                if (Contains3DModel)
                {
                    if (currentModel >= 0 && currentModel < VisualisationModels.Count)
                        return VisualisationModels[currentModel];
                    return VisualisationModels[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MovingObject"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public override bool Visible
        {
            set
            {
                if (value != visible)
                {
                    visible = value;
                }
            }
        }

        /// <summary>
        /// Sets the colours.
        /// </summary>
        /// <value>The array containing the new colours.</value>
        public override float[] Colour
        {
            set
            {
                base.Colour = value;
                List<Face> f = GetFaces();
                if (f != null)
                {
                    for (int i = 0; i < f.Count; i++)
                    {
                        f[i].Colour = value;
                    }
                }
            }
        }

        /// <summary>
        /// Copy this object to an empty object
        /// </summary>
        /// <param name="element">empty MovingObject</param>
        /// <returns>copy version</returns>
        public override SceneElement CopyTo(SceneElement element)
        {
            base.CopyTo(element);
            MovingObject mo = (MovingObject)element;
            mo.SetGraph((GraphList)Cloner.Clone(GetGraph()));
            if (GetFaces() != null)
            {
                mo.SetFaces((List<Face>)Cloner.Clone(GetFaces()));
            }
            return element;
        }

        /// <summary>
        /// Copy object
        /// </summary>
        /// <returns>Copy</returns>
        public override SceneElement InstanceOf()
        {
            if (CopySaveLoad())
                return base.InstanceOf();
            return CopyTo(new MovingObject());
        }

        /// <summary>
        /// Sets the position of this moving object's space (updates to graph coordinates if the space is linked to a Structure).
        /// </summary>
        /// <param name="basePos">The actual position of this moving object's space.</param>
        /// <param name="direction">The direction from basePos this moving object should face.</param>
        /// <param name="distance"></param>
        public void SetPosition(Vertex basePos, Vertex direction, double distance)
        {
            VectorSpace space = GetSpace();
            space.SetPosition(basePos);
            double[] dir = math.Sub(direction.Coord, basePos.Coord);
            double scale = distance / math.Abs(dir);
            double[] coords = math.CentrePoint(basePos.Coord, direction.Coord, scale);
            basePos.Coord = new double[] { coords[0], coords[1], coords[2]};
        }

        /// <summary>
        /// If the class has a constraint of fixed position then value is true, else false
        /// </summary>
        /// <returns></returns>
        public bool IsFixedPosition()
        {
            return fixedPosition;
        }

        /// <summary>
        /// Set the class to have a fixed position, or no fixed position
        /// </summary>
        /// <param name="fixedPosition">True if to set to fixed position</param>
        public void SetFixedPosition(bool fixedPosition)
        {
            this.fixedPosition = fixedPosition;
        }

        /// <summary>
        /// This method has no effect.
        /// </summary>
        /// <param name="unitSize">Size of units</param>
        /// <param name="leaveZaxis">Leave the z axis unchanged</param>
        public void Scale(double unitSize, bool leaveZaxis)
        {
        }
	}
}
