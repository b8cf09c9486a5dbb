/*
 * Lets the user edit the first view's lighting in a settings panel. Init copies that view's light
 * model into CurrentLighting and fills the text boxes and radio buttons from it. The Apply button
 * later parses the boxes back into CurrentLighting and sends the values to OpenGL. Init must run
 * before Apply, because Apply reads the boxes that Init fills.
 */
using System;
using System.Windows.Forms;
using OpenGL;

namespace PelviNor
{
    /// <summary>
    /// Control for lighting and shade model
    /// </summary>
    public partial class LightingControl : Extensions.SettingsControl
    {
        // Current lighting
        public Lighting CurrentLighting = new OpenGLLighting();

        // Is lighting enabled
        public static bool Enable = false;

        private Extensions.DevManager manager;
        // The light model and the switch as they were when the page was opened
        private float[][] original;
        private bool originalEnable;
        // Light 0's position as last applied from the boxes: x, y, z and w (0 directional, 1 positional);
        // the boxes open at the default
        private static readonly float[] DefaultPosition = { 1.0f, 1.0f, 1.0f, 0.0f };
        private float[] position = DefaultPosition;

        public LightingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// GetViews must return at least one view, or indexing [0] throws. Only entries 0 to 2 (R,
        /// G, B) of each colour array are shown. The radio buttons always start as directional
        /// light, flat shading and local viewpoint.
        /// </summary>
        public override void Init(ActionListener eventManager, string description, Extensions.DevManager manager)
        {
            base.Init(eventManager, description, manager);

            this.manager = manager;
            CurrentLighting = manager.ViewArea.GetViews()[0].LightModel;
            original = new[] { (float[])CurrentLighting.LightAmbient.Clone(), (float[])CurrentLighting.LightDiffuse.Clone(), (float[])CurrentLighting.LightSpecular.Clone() };
            originalEnable = Enable;
            checkBoxLighting.Checked = Enable;
             
            textBoxPositionX.Text = (1.0f).ToString();
            textBoxPositionY.Text = (1.0f).ToString();
            textBoxPositionZ.Text = (1.0f).ToString();
            radioButtonDirectionalLightSource.Checked = true;

            textBoxLightAmbientR.Text = CurrentLighting.LightAmbient[0].ToString();
            textBoxLightAmbientG.Text = CurrentLighting.LightAmbient[1].ToString();
            textBoxLightAmbientB.Text = CurrentLighting.LightAmbient[2].ToString();

            textBoxLightDiffuseR.Text = CurrentLighting.LightDiffuse[0].ToString();
            textBoxLightDiffuseG.Text = CurrentLighting.LightDiffuse[1].ToString();
            textBoxLightDiffuseB.Text = CurrentLighting.LightDiffuse[2].ToString();

            textBoxLightSpecularR.Text = CurrentLighting.LightSpecular[0].ToString();
            textBoxLightSpecularG.Text = CurrentLighting.LightSpecular[1].ToString();
            textBoxLightSpecularB.Text = CurrentLighting.LightSpecular[2].ToString();

            radioButtonFlat.Checked = true;
            radioButtonLocalViewpoint.Checked = true;
        }
     
        /// <summary>
        /// Parses every box with float.Parse, which uses the current culture. If a box holds text
        /// it rejects, the method throws there: colours assigned before that point stay changed and
        /// no GL call runs.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Apply();
        }

        private void checkBoxLighting_CheckedChanged(object sender, EventArgs e)
        {
            Enable = checkBoxLighting.Checked;
        }

        /// <summary>Puts back the light model and the switch as they were when the page was opened.</summary>
        public override void Cancel()
        {
            CurrentLighting.LightAmbient = original[0];
            CurrentLighting.LightDiffuse = original[1];
            CurrentLighting.LightSpecular = original[2];
            Enable = originalEnable;
            position = DefaultPosition;
            ApplyToViews();
        }

        public override void Apply()
        {
            // The fourth component is 0 for directional and 1 for positional. For example, boxes
            // 1, 1, 1 with directional checked give {1, 1, 1, 0}.
            position = new[] { float.Parse(textBoxPositionX.Text), float.Parse(textBoxPositionY.Text),
                float.Parse(textBoxPositionZ.Text), radioButtonDirectionalLightSource.Checked ? 0.0f : 1.0f };

            float ar = float.Parse(textBoxLightAmbientR.Text);
            float ag = float.Parse(textBoxLightAmbientG.Text);
            float ab = float.Parse(textBoxLightAmbientB.Text);
            // Alpha is fixed at 1, so ambient 0.2, 0.2, 0.2 becomes {0.2, 0.2, 0.2, 1}.
            CurrentLighting.LightAmbient = new[] { ar, ag, ab, 1.0f};

            float dr = float.Parse(textBoxLightDiffuseR.Text);
            float dg = float.Parse(textBoxLightDiffuseG.Text);
            float db = float.Parse(textBoxLightDiffuseB.Text);
            CurrentLighting.LightDiffuse = new[] { dr, dg, db, 1.0f };

            float sr = float.Parse(textBoxLightSpecularR.Text);
            float sg = float.Parse(textBoxLightSpecularG.Text);
            float sb = float.Parse(textBoxLightSpecularB.Text);
            CurrentLighting.LightSpecular = new[] { sr, sg, sb, 1.0f };
            ApplyToViews();
        }

        /// <summary>
        /// Sets the light model up in every view's own context and redraws them; with lighting
        /// enabled, sections drawn as faces are shaded by it.
        /// </summary>
        private void ApplyToViews()
        {
            foreach (SectionProfileEnum profile in Enum.GetValues(typeof(SectionProfileEnum)))
            {
                if (ViewPanel.GetGraphicsByIdFromProfiles((int)profile) is Extrusion painter)
                    painter.Light = Enable;
            }
            foreach (ViewPanel view in manager.ViewArea.GetViews())
            {
                view.LightModel = CurrentLighting;
                if (view.ApplyLighting())
                    ApplyToCurrentContext();
                view.Repaint();
            }
        }

        private void ApplyToCurrentContext()
        {
            // These calls act on the context of the view that ApplyToViews made current, and only
            // on light 0.
            GL.glLightfv(GL.GL_LIGHT0, GL.GL_AMBIENT, CurrentLighting.LightAmbient);
            GL.glLightfv(GL.GL_LIGHT0, GL.GL_DIFFUSE, CurrentLighting.LightDiffuse);
            GL.glLightfv(GL.GL_LIGHT0, GL.GL_POSITION, position);
            // The specular values set the front-face material's specular reflectance, not the
            // light's.
            GL.glMaterialfv(GL.GL_FRONT, GL.GL_SPECULAR, CurrentLighting.LightSpecular);

            if (radioButtonSmooth.Checked)
            {
                GL.glShadeModel(GL.GL_SMOOTH);
            }
            else
            {
                GL.glShadeModel(GL.GL_FLAT);
            }

            // With local viewer on, OpenGL computes specular highlights from the eye position.
            // With it off, OpenGL treats the viewer as infinitely far away along the -z axis.
            if (radioButtonLocalViewpoint.Checked)
            {
                GL.glLightModeli(GL.GL_LIGHT_MODEL_LOCAL_VIEWER, 1);
            }
            else
            {
                GL.glLightModeli(GL.GL_LIGHT_MODEL_LOCAL_VIEWER, 0);
            }
        }
    }
}
