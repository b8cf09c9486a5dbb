using System;
using System.Runtime.Serialization;

using SyvoLia.Baseclasses;

using Framework.Serialization;

/**
 * An object for controlling the image that is portrayed by a particular SceneElement.
 */

namespace PelviNor {
	[Serializable]
	public class ObjectGraphics: Graphics, ISerializable, IOwnedDataSerializable {
		// Field
		private DisplayGraphics painter;

		/**
		 * For serialization purpose only.
		 */
		protected ObjectGraphics() {
		}
		public ObjectGraphics(DisplayGraphics graphics) {
			this.Painter = graphics;
		}
		/**
		 * Convert (unpickle) the graphics the old ObjectGraphics object.
		 * For serialization purpose
		 * @param info
		 * @param context
		 */
		protected ObjectGraphics(SerializationInfo info, StreamingContext context): base(info, context) {
			int objVersion = info.GetInt32("objgVersion");
			switch(objVersion) {
				case 1:
					Graphics meshGraphics = (Graphics) info.GetValue("graphics", typeof(Graphics));
					this.Painter = (DisplayGraphics) meshGraphics.GetContext();
					break;
				case 2:
					this.Painter = (DisplayGraphics) info.GetValue("ptr", typeof(DisplayGraphics));
					break;
				default:
					throw new Exception("Not supported version for ObjectGraphics class!");
			}
		}
		/**
		 * Convert the ObjectGraphics object (graphics) into parsable object
		 * For serialization purpose
		 * @see ISerializable#GetObjectData(SerializationInfo, StreamingContext)
		 */
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("objgVersion", 2);
			info.AddValue("ptr", this.Painter);
		}
		/*
		 *  NEW Serialization mechanism since .NET 3.5
		 */
		public override void SerializeOwnedData(SerializationWriter writer, object context) {
			base.SerializeOwnedData(writer, context);
			writer.WriteOptimized((short) 2);
			writer.WriteObject(this.Painter);
		}
		public override void DeserializeOwnedData(SerializationReader reader, object context) {
			base.DeserializeOwnedData(reader, context);
			short objVersion = reader.ReadOptimizedInt16();
			switch(objVersion) {
				case 1:
					Graphics meshGraphics = (Graphics) reader.ReadObject();
					this.Painter = (DisplayGraphics) meshGraphics.GetContext();
					break;
				case 2:
					this.Painter = (DisplayGraphics) reader.ReadObject();
					break;
				default:
					throw new Exception("Not supported version for ObjectGraphics class!");
			}
		}
		/**
		 * Spawn a new ObjectGraphics object that shares the painter of this one.
		 * @see #InstanceOf()
		 */
		public override Graphics InstanceOf() {
			ObjectGraphics graph = (ObjectGraphics) base.InstanceOf();
			graph.Painter = this.Painter;
			return graph;
		}
		// Methods

		/**
		 * Displays the scene element as a moving object.
		 * @param element
		 * @see SyvoLia.Graphics.Base.Graphics#Display(SceneElement)
		 */
		public override void Display(SceneElement element) {
			if(element.Visible) {
				SyvoLia.Baseclasses.MovingObject moving = (SyvoLia.Baseclasses.MovingObject) element;
				if(moving.IsPositioned() && ((Graph) moving.GetSpace().GetPosition()).IsEnabled()) {
					ViewPanel view = this.Painter.Vp;
					if(ViewPanel.libType == GraphicsLibrary.OpenTK ||
						ViewPanel.libType == GraphicsLibrary.NeHe) {
						view.GLDrawingMethods.PushMatrix();
					}
					// Apply the local coordinates to MovingObject
					ApplyLocalCoordinates(moving.GetSpace());

					if(moving.Contains3DModel) {
						if(view.GLDrawingMethods.ForAnimation) {
							if(moving.VisualisationModel.DrawingSurface == null)//For Face or other SRF models
								moving.CurrentModel = 0;//do not use surface models
							if(SyvoLia.Baseclasses.MovingObject.DrawVehicleFrontToFace && moving.GreatestXCoordinate != 0.0D) {
								view.GLDrawingMethods.Translate(-moving.GreatestXCoordinate, 0.0D, 0.0D);
							}
						}

						ApplyRotation(moving.RotationCentre, moving.VisualisationModel);
					}
					// Get and store the graphics colour of current Vp context
					DisplayGraphics graph = this.Painter;
					// Check if the MovingObject doesn't have 3D data
					if(moving.GetFaces() == null || moving.GetFaces().Count == 0) {
						float[] colour = graph.Colour;
						graph.Init();
						graph.Display(moving.GetGraph());
						graph.Colour = colour;
					} else {
						Solid solid = new Solid();
						float[] colour = graph.Colour;
						solid.Vp = view;
						solid.Colour = colour;
						solid.Init();
						if(view.GLDrawingMethods.Optimized == DrawingPrimitives.Optimization.BufferObjects) {
							if(moving.DrawingCache == null) {
								moving.DrawingCache = new DrawingBuffer();
							}
							if(moving.DrawingCache.IsEmpty()) {
								moving.DrawingCache.Surfaces = solid.GenerateDrawingCache(moving.GetFaces());
							}
							view.GLDrawingMethods.DrawVertexBufferObjects(moving.DrawingCache.Surfaces, 4);
						} else {
							solid.Display(new GraphList(moving.GetFaces()));
						}
						// and then display the MovingObject's planar graph in a lighter colour
						if(moving.GetGraph() != null && moving.GetGraph().Count > 0) {
							Colour wirecolour = new Colour(colour).LightenBy(0.1f);
							graph.Colour = wirecolour.RGBa;
							graph.Init();
							graph.Display(moving.GetGraph());
							//restore colour
							graph.Colour = colour;
						}
					}
					if(ViewPanel.libType == GraphicsLibrary.OpenTK ||
						ViewPanel.libType == GraphicsLibrary.NeHe) {
						view.GLDrawingMethods.PopMatrix();
					}
				}
			}
		}

		/// <summary>
		/// This method is used to get the local coordinates before drawing the
		/// virtual agent.
		/// </summary>
		/// <param name="space">deisred space element</param>
		/// <returns>returns the displacement vector object</returns>
		public object GetLocalCoordinates(VectorSpace space, ItemVisualisationModel model) {
			object displacementVector;
			this.Painter.Vp.ApplyLocalCoordinates(space, false, 1.0D, null, out displacementVector);
			return displacementVector;
		}

		/** NEW Colour System */
		public virtual float[] GetColour() {
			return this.Painter.Colour;
		}
		public virtual void SetColour(float[] colour) {
			this.Painter.Colour = colour;
		}
		/**
		 * Get the DrawingGraphics of surface. In this case, it is the DisplayGraphics painter.
		 */
		public override DrawingGraphics GetContext() {
			return this.Painter;
		}

		// Properties
		public DisplayGraphics Painter {
			get {
				return this.painter;
			}
			set {
				this.painter = value;
				Invalidate();
			}
		}
		protected void ApplyLocalCoordinates(VectorSpace space) {
			object transpoce;
			this.Painter.Vp.ApplyLocalCoordinates(space, true, 1.0D, null, out transpoce);
		}
		protected void ApplyRotation(Coordinate rotationCentre, ItemVisualisationModel model) {
			this.Painter.Vp.ApplyLocalCoordinates(rotationCentre, model.RotationAngle, model.TiltAngle, model.Displacement, model.Scale);
		}
	}
}
