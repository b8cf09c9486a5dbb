/*
 * Lays out one or four view panels inside a host panel, either as a single view or as a 2x2 grid,
 * passes display settings to the views, and wires mouse and key listeners onto them. Only the
 * layout and padding are serialized. After deserialization, views and the host panel must be
 * supplied again through SetViews and SetViewArea. SetViewArea subscribes Resize to the host's
 * size changes, and each resize recomputes bounds and then repaints the hosted panels. Property
 * getters read the first view, while setters write to every view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using SyvoLia.Baseclasses;
using SyvoLia.Graphics.Base;

using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.Collections;

namespace PelviNor
{
    [Serializable()]
    public class ViewCollection : ISerializable, IDisposable
    {
        #region private variables
        /// <summary>
        /// Integer codes for the layout in version 1 data. They equal the number of panels each
        /// layout shows.
        /// </summary>
        public const int SingleView = 1;
        public const int QuadView = 4;

        /// <summary>
        /// Current layout. Resize switches on it to choose how the host's children are sized.
        /// </summary>
        private ViewLayout state;

        private Panel viewArea;
        /// <summary>
        /// Gap in pixels around panels, set by SetDisplayMode: 3 in single view and 1 in quad view.
        /// </summary>
        private int padding;

        private ViewPanel[] views;

        private ActionListener eventHandler;


        /// <summary>
        /// Kept so the same delegate instance can be removed from SizeChanged in Close and Dispose.
        /// </summary>
        private EventHandler panelManager;
        #endregion

        #region Constructor
        /// <summary>
        /// A placeholder host panel keeps viewArea non-null until SetViewArea supplies the real
        /// one. No SizeChanged handler is attached to it.
        /// </summary>
        public ViewCollection(ViewPanel[] views)
        {
            // create/ assign variables
            this.viewArea = new Panel();

            SetViews(views);
        }

        /// <summary>
        /// Restores layout and padding only; views and the host panel stay null until SetViews and
        /// SetViewArea supply them. Version 1 stored the layout as an int (1 or 4), version 2 as
        /// the enum value, and any other version throws.
        /// </summary>
        protected ViewCollection(SerializationInfo info, StreamingContext context)
        {
            //get the version
            int version = info.GetInt32("vcVersion");

            switch (version)
            {
                case 1: {
                        int state = info.GetInt32("vcState");

                        // module state
                        switch (state)
                        {
                            case ViewCollection.SingleView:
                                {
                                    this.state = ViewLayout.SingleView;
                                    break;
                                }
                            case ViewCollection.QuadView:
                                {
                                    this.state = ViewLayout.QuadView;
                                    break;
                                }
                        }

                        // module variables
                        padding = info.GetInt32("vcPadding");
                        break;
                    }
                case 2:
                    {
                        state = (ViewLayout)info.GetValue("vcState",typeof(ViewLayout));
                        padding = info.GetInt32("vcPadding");
                        break;
                    }
                default:
                    throw new Exception("Not supported version for view collection class!");
            }
        }
        #endregion

        #region ISerializable
        /// <summary>
        /// Writes version 2, storing the layout as the enum value rather than the version 1 int.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("vcVersion", 2);

            //Module state
            info.AddValue("vcState", this.state);

            //module variables
            info.AddValue("vcPadding", padding);
        }
        #endregion

      
        #region redundant code
        /// <summary>
        /// Only detaches the resize handler. Neither the views nor the host panel are disposed
        /// here.
        /// </summary>
        public void Dispose()
        {
            Console.WriteLine("Disposing!");
            viewArea.SizeChanged -= this.panelManager;
        }
        #endregion
        
        /// <summary>
        /// Unlike SetGraph, this resets each view's transform before assigning the model.
        /// </summary>
        public void AdjustViewScale(SceneGraph graph)
        {
            int numViews = views.Length;
            for (int v = 0; v < numViews; v++)
            {
                views[v].ResetTransMatrix();
                views[v].DrawingModel = graph; // fits the scene into the view, the same scale in every view
            }
        }

        /// <summary>
        /// Removes the panels from the host without disposing them, so SetDisplayMode can add them
        /// again later.
        /// </summary>
        public void Close()
        {
            viewArea.SizeChanged -= panelManager;
            viewArea.Controls.Clear();
        }

        public ViewLayout GetDisplayMode()
        {
            return state;
        }

        public ActionListener GetListener()
        {
            return eventHandler;
        }

        public ViewPanel[] GetViews()
        {
            return this.views;
        }

        public void Repaint(ViewPanel panel)
        {
                panel.Repaint();
        }

        /// <summary>
        /// Repaints only panels currently hosted, so in single view the other views are skipped.
        /// The cast requires every child of the host to be a ViewPanel.
        /// </summary>
        public void RepaintAll()
        {
            int numComponents = viewArea.Controls.Count;
            for (int v = 0; v < numComponents; v++)
            {
                Repaint((ViewPanel)viewArea.Controls[v]);
            }
        }

        public void SetBackground(Color colour)
        {
            int NUM_COMPONENTS = views.Length;

            for (int c = 0; c < NUM_COMPONENTS; c++)
            {
                ((Control)views[c]).BackColor = colour;
            }
        }

        /// <summary>
        /// Swaps the host's children for the chosen layout and then sizes them. Exceptions while
        /// swapping are swallowed, and state is updated and Resize is run either way.
        /// </summary>
        public void SetDisplayMode(ViewLayout mode)
        {
            // Plugin manager that sets the display mode appropriately
            try
            {
                switch (mode)
                {
                    case ViewLayout.SingleView:
                        {
                            padding = 3;
                            // Clearing first keeps the child count equal to the layout's panel
                            // count, which the sizing methods index into.
                            viewArea.Controls.Clear();
                            viewArea.Controls.Add(views[0]);
                            break;
                        }
                    case ViewLayout.QuadView:
                        {
                            padding = 1;
                            viewArea.Controls.Clear();
                            // All views are added, and SetQuadViewSize indexes children 0 to 3, so
                            // this layout needs at least four views.
                            viewArea.Controls.AddRange(views);
                            break;
                        }
                }
            }
            catch { } //ignore, probably because views are null.
            
            state = mode;
            Resize(null, null);
        }

        /// <summary>
        /// Forces single view and fixes the projection of the first view only.
        /// </summary>
        public void SetDisplayMode(Projection face, bool fixedProjection)
        {
            SetDisplayMode(ViewLayout.SingleView);
            GetViews()[0].SetFixedProjection(face,fixedProjection);
        }

        public void SetGraph(SceneGraph graph)
        {
            int NUM_VIEWS = views.Length;
            for (int v = 0; v < NUM_VIEWS; v++)
                views[v].DrawingModel = graph;
        }

        public void SetListener(ActionListener eventHandler)
        {
            this.eventHandler = eventHandler;
        }

        /// <summary>
        /// Does nothing unless the current listener also implements MouseListener. Removal uses the
        /// listener current at that time, so it should not change between activating and
        /// deactivating. Activating twice subscribes twice, and each event then reaches the
        /// listener twice.
        /// </summary>
        public void SetMouseListener(bool activate)
        {
            int NUM_COMPONENTS = views.Length;
            MouseListener listener = eventHandler as MouseListener;
            if (listener == null)
                return;
            if (activate)
            {
                for (int c = 0; c < NUM_COMPONENTS; c++)
                {
                    views[c].MouseEnter += listener.MouseEntered;
                    views[c].MouseLeave += listener.MouseExited;
                    views[c].MouseDown += listener.MousePressed;
                    views[c].MouseUp += listener.MouseReleased;
                    views[c].MouseMove += listener.MouseMoved;
                    views[c].Click += listener.MouseClicked;
                    views[c].MouseWheel += listener.MouseWheel;
                }
            }
            else
            {
                for (int c = 0; c < NUM_COMPONENTS; c++)
                {
                    views[c].MouseEnter -= listener.MouseEntered;
                    views[c].MouseLeave -= listener.MouseExited;
                    views[c].MouseDown -= listener.MousePressed;
                    views[c].MouseUp -= listener.MouseReleased;
                    views[c].MouseMove -= listener.MouseMoved;
                    views[c].Click -= listener.MouseClicked;
                    views[c].MouseWheel -= listener.MouseWheel;
                }
            }
        }

        /// <summary>
        /// Same pattern for keys. KeyDown and KeyPress both go to KeyPressed, one overload for each
        /// event type.
        /// </summary>
        public void SetKeyListener(bool activate)
        {
            var NUM_COMPONENTS = views.Length;
            var listener = eventHandler as KeyListener;
            if (listener == null)
                return;
            if (activate)
            {
                for (var c = 0; c < NUM_COMPONENTS; c++)
                {
                    views[c].KeyDown += listener.KeyPressed;
                    views[c].KeyPress += listener.KeyPressed;
                    views[c].KeyUp += listener.KeyReleased;
                }
            }
            else
            {
                for (var c = 0; c < NUM_COMPONENTS; c++)
                {
                    views[c].KeyDown -= listener.KeyPressed;
                    views[c].KeyPress -= listener.KeyPressed;
                    views[c].KeyUp -= listener.KeyReleased;
                }
            }
        }

        /// <summary>
        /// Subscribes resizing on the new panel, then reapplies the current layout, which moves the
        /// views into that panel and sizes them.
        /// </summary>
        public void SetViewArea(Panel viewArea)
        {
            panelManager = new EventHandler(Resize);
            viewArea.SizeChanged += panelManager;

            this.viewArea = viewArea;
        
            SetDisplayMode(state);
        }

        public void SetViews(ViewPanel [] views)
        {
            this.views = views;
        }

        /// <summary>
        /// Resets and zooms only the panels now hosted, so views hidden by single view keep their
        /// transform.
        /// </summary>
        public void ZoomAll()
        {
            int numComponents = viewArea.Controls.Count;
            for (int v = 0; v < numComponents; v++)
            {
                ((ViewPanel)viewArea.Controls[v]).ResetTransMatrix();
                ((ViewPanel)viewArea.Controls[v]).ZoomTo(0);
            }
        }

        #region Property setters and getters
        public ViewGraphics ViewFeature(ViewFeatures itemID)
        {
            if (views != null && views.Length != 0)
            {
                return views[0].GetGraphics(itemID);
            }
            return null;
        }

        /// <summary>
        /// Stamps the item with itemID, then replaces the entry with that ID or appends the item. A
        /// replacement writes into the array the first view returns. An append copies into an array
        /// one longer, for example three entries becoming four with the item at index 3, and
        /// assigns that array to every view through ViewFeatureSet. Returns false only when there
        /// are no views.
        /// </summary>
        public bool ViewFeature(ViewFeatures itemID, ViewGraphics item)
        {
            if (views != null && views.Length != 0)
            {
                ViewGraphics[] items = views[0].GetGraphics();

                item.ID = itemID;
                int index = views[0].GetGraphicsIndex(itemID);
                if (index >= 0)
                {
                    items[index] = item;
                }
                else
                {
                    ViewGraphics[] newitems = new ViewGraphics[items.Length + 1];
                    for (int i = 0; i < items.Length; i++)
                    {
                        newitems[i] = items[i];

                    }
                    newitems[items.Length] = item;
                    ViewFeatureSet = newitems;
                }
                return true;
            }
            else return false;
        }


        public Boolean ShowSectionInterior {
            get
            {
                return views != null && views.Length != 0 && views[0].ShowSectionInterior;
            }
            set
            {
                if (views != null)
                    for (var i = 0; i < views.Length; i++)
                        views[i].ShowSectionInterior = value;
            }
        }

        /// <summary>
        /// Falls back to 0.5 when there are no views, while the boolean getters fall back to false.
        /// </summary>
        public float Translucence
        {
            get
            {
                if (views != null && views.Length != 0)
                    return views[0].Translucence;

                return 0.5f;
            }
            set
            {
                if (views != null)
                    for (int i = 0; i < views.Length; i++)
                    {
                        views[i].Translucence = value;
                    }
            }
        }

        public Boolean DrawUsingSectionColour
        {
            get
            {
                return views != null && views.Length != 0 && views[0].DrawUsingSectionColour;
            }
            set
            {
                if (views != null)
                    for (int i = 0; i < views.Length; i++)
                        views[i].DrawUsingSectionColour = value;
            }
        }

        public Boolean ShowSegmentStates
        {
            get
            {
                return views != null && views.Length != 0 && views[0].ShowSegmentStates;
            }
            set
            {
                if (views != null)
                    for (int i = 0; i < views.Length; i++)
                        views[i].ShowSegmentStates = value;
            }
        }

        public Boolean DrawUsingTexture
        {
            get
            {
                return views != null && views.Length != 0 && views[0].DrawUsingTexture;
            }
            set
            {
                if (views != null)
                    for (int i = 0; i < views.Length; i++)
                        views[i].DrawUsingTexture = value;
            }
        }
        public PelviNor.GraphicsLibrary EngineType3D
        {
            set {
                if (views != null)
                    for (int i = 0; i < views.Length; i++)
                        views[i].LibType = value;
            }
        }

        /// <summary>
        /// Null when there are no views.
        /// </summary>
        public double[] ViewOrigin
        {
            get {
                if (views != null && views.Length != 0)
                    return views[0].GetViewOrigin();
                else
                    return null;
            }
        }
        /// <summary>
        /// Returns the first GraphicsItem -- all others are the same.  Sets all the GraphicsItems
        /// </summary>
        public ViewGraphics[] ViewFeatureSet
        {
            get {
                if (views != null && views.Length > 0)
                {
                    return views[0].GetGraphics();
                }
                return null;
            }
            set {
                if (views != null)
                    for (var i = 0; i < views.Length; i++)
                        views[i].SetGraphics(value);
            }
        }
        #endregion

        #region Manages panels
        /// <summary>
        /// Has the event-handler signature so it can serve as the SizeChanged handler.
        /// SetDisplayMode calls it with nulls.
        /// </summary>
        private void Resize(object sender, EventArgs e)
        {
            switch (state)
            {
                case ViewLayout.SingleView:
                    {
                        SetSingleViewSize(viewArea);
                        break;
                    }
                case ViewLayout.QuadView:
                    {
                        SetQuadViewSize(viewArea);
                        break;
                    }
            }

            RepaintAll();
        }

        /// <summary>
        /// Example: a host client area of 600x400 with padding 3 gives one panel of 594x394 at
        /// (3,3).
        /// </summary>
        private void SetSingleViewSize(Panel viewArea)
        {
            int width = (viewArea.ClientSize.Width) - 2 * padding;
            int height = (viewArea.ClientSize.Height) - 2 * padding;

            viewArea.Controls[0].SetBounds(padding, padding, width, height);
        }

        /// <summary>
        /// Each panel is half the host minus 3*padding, leaving 2*padding at the outer edges and
        /// between panels. Example: a host of 800x600 with padding 1 gives panels of 397x297 at x 2
        /// and 401 and y 2 and 301.
        /// </summary>
        private void SetQuadViewSize(Panel viewArea)
        {
            int width = (viewArea.ClientSize.Width / 2) - 3 * padding;
            int height = (viewArea.ClientSize.Height / 2) - 3 * padding;

            viewArea.Controls[0].SetBounds(2 * padding, 2 * padding, width, height);
            viewArea.Controls[1].SetBounds(width + 4 * padding, 2 * padding, width, height);
            viewArea.Controls[2].SetBounds(2 * padding, height + 4 * padding, width, height);
            viewArea.Controls[3].SetBounds(width + 4 * padding, height + 4 * padding, width, height);
        }
        #endregion
      
    }
}
