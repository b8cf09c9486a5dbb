/*
 * A WinForms settings panel that edits a Direction indicator in place and reports each change by
 * triggering OrientationChanged through Apply. ShowDirection receives the indicator and keeps a
 * cloned backup. It fills the inputs between Disable and Enable, so the size and subsection
 * handlers, which check IsEnabled, do not write those values back. Cancel and Reset restore from
 * the backup. Accept stores the current values under GraphicSettings and puts a clone into the
 * model view. Init must run before Accept, because Init sets modelControl.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PelviNor;
using DriveDevelopment;
using Animation;
using ExtendedPanel;
using SyvoLia.Core.Settings;

namespace Extensions
{
	public class DirectionControl : SettingsControl,
		DualBackgroundControl
	{
		/// <summary>
		/// indicator is the live object that every edit changes; backupIndicator is the snapshot
		/// taken in ShowDirection, which Cancel and Reset read.
		/// </summary>
		Direction			indicator,
							backupIndicator;
		/// <summary>
		/// Set by Init from manager.GetFrame(); Accept reads its ModelView.
		/// </summary>
		DeveloperGUI		modelControl;
		private System.Windows.Forms.Button buttonReset;
		private ColourButton		buttonColour;
		private System.Windows.Forms.CheckBox	checkBoxSubsections;
		private System.Windows.Forms.Panel		panelDirectionProperties;
		private C1.Win.C1Input.C1NumericEdit	textBoxPercent;
		private System.Windows.Forms.Label		labelPercent;
		private C1.Win.C1Input.C1NumericEdit	textBoxFixed;
		private System.Windows.Forms.CheckBox	checkBoxFixed;
		private System.Windows.Forms.CheckBox checkBoxPercent;
		private System.Windows.Forms.CheckBox	checkBoxVisible;
		private ExtendedPanel.ExtendedPanel		extendedPanelDirection;
		private System.Windows.Forms.Label		labelDirection;
		private System.Windows.Forms.Label		labelFixed;
		private System.ComponentModel.Container components = null;

		public DirectionControl()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) 
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// The percent box accepts 0 to 100 and the fixed box accepts 0 or more; ApplySize also
		/// rejects zero.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBoxVisible = new System.Windows.Forms.CheckBox();
			this.checkBoxSubsections = new System.Windows.Forms.CheckBox();
			this.extendedPanelDirection = new ExtendedPanel.ExtendedPanel();
			this.buttonColour = new ColourButton();
			this.labelDirection = new System.Windows.Forms.Label();
			this.panelDirectionProperties = new System.Windows.Forms.Panel();
			this.textBoxPercent = new C1.Win.C1Input.C1NumericEdit();
			this.labelPercent = new System.Windows.Forms.Label();
			this.textBoxFixed = new C1.Win.C1Input.C1NumericEdit();
			this.labelFixed = new System.Windows.Forms.Label();
			this.checkBoxFixed = new System.Windows.Forms.CheckBox();
			this.checkBoxPercent = new System.Windows.Forms.CheckBox();
			this.buttonReset = new System.Windows.Forms.Button();
			this.extendedPanelDirection.SuspendLayout();
			this.panelDirectionProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxVisible
			// 
			this.checkBoxVisible.Location = new System.Drawing.Point(20, 40);
			this.checkBoxVisible.Name = "checkBoxVisible";
			this.checkBoxVisible.Size = new System.Drawing.Size(168, 24);
			this.checkBoxVisible.TabIndex = 7;
			this.checkBoxVisible.Text = "Visible direction indicator";
			this.checkBoxVisible.CheckedChanged += new System.EventHandler(this.SetVisible);
			// 
			// checkBoxSubsections
			// 
			this.checkBoxSubsections.Location = new System.Drawing.Point(16, 72);
			this.checkBoxSubsections.Name = "checkBoxSubsections";
			this.checkBoxSubsections.Size = new System.Drawing.Size(192, 24);
			this.checkBoxSubsections.TabIndex = 5;
			this.checkBoxSubsections.Text = "Show on all subsections";
			this.checkBoxSubsections.CheckedChanged += new System.EventHandler(this.SetOnSubsections);
			// 
			// extendedPanelDirection
			// 
			this.extendedPanelDirection.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelDirection.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelDirection.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelDirection.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelDirection.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelDirection.Controls.Add(this.buttonColour);
			this.extendedPanelDirection.Controls.Add(this.labelDirection);
			this.extendedPanelDirection.Controls.Add(this.checkBoxVisible);
			this.extendedPanelDirection.Controls.Add(this.panelDirectionProperties);
			this.extendedPanelDirection.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelDirection.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelDirection.Location = new System.Drawing.Point(16, 16);
			this.extendedPanelDirection.Name = "extendedPanelDirection";
			this.extendedPanelDirection.ShowCaption = false;
			this.extendedPanelDirection.Size = new System.Drawing.Size(264, 208);
			this.extendedPanelDirection.TabIndex = 2;
			// 
			// buttonColour
			// 
			this.buttonColour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonColour.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.buttonColour.Location = new System.Drawing.Point(24, 168);
			this.buttonColour.Name = "buttonColour";
			this.buttonColour.Size = new System.Drawing.Size(75, 23);
			this.buttonColour.TabIndex = 10;
			this.buttonColour.Text = "Colour";
			this.buttonColour.Click += new System.EventHandler(this.SelectColour);
			// 
			// labelDirection
			// 
			this.labelDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDirection.Location = new System.Drawing.Point(16, 16);
			this.labelDirection.Name = "labelDirection";
			this.labelDirection.Size = new System.Drawing.Size(100, 23);
			this.labelDirection.TabIndex = 8;
			this.labelDirection.Text = "Indicator options";
			// 
			// panelDirectionProperties
			// 
			this.panelDirectionProperties.Controls.Add(this.textBoxPercent);
			this.panelDirectionProperties.Controls.Add(this.labelPercent);
			this.panelDirectionProperties.Controls.Add(this.textBoxFixed);
			this.panelDirectionProperties.Controls.Add(this.labelFixed);
			this.panelDirectionProperties.Controls.Add(this.checkBoxFixed);
			this.panelDirectionProperties.Controls.Add(this.checkBoxPercent);
			this.panelDirectionProperties.Controls.Add(this.checkBoxSubsections);
			this.panelDirectionProperties.Controls.Add(this.buttonReset);
			this.panelDirectionProperties.Location = new System.Drawing.Point(32, 64);
			this.panelDirectionProperties.Name = "panelDirectionProperties";
			this.panelDirectionProperties.Size = new System.Drawing.Size(224, 136);
			this.panelDirectionProperties.TabIndex = 7;
			// 
			// textBoxPercent
			// 
			this.textBoxPercent.DataType = typeof(double);
			this.textBoxPercent.Location = new System.Drawing.Point(40, 40);
			this.textBoxPercent.Name = "textBoxPercent";
			this.textBoxPercent.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										  new C1.Win.C1Input.ValueInterval(0, 100, false, true)});
			this.textBoxPercent.Size = new System.Drawing.Size(56, 20);
			this.textBoxPercent.TabIndex = 20;
			this.textBoxPercent.Tag = null;
			this.textBoxPercent.TrimStart = true;
			this.textBoxPercent.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxPercent.ValueChanged += new System.EventHandler(this.SetRelativeSize);
			// 
			// labelPercent
			// 
			this.labelPercent.Location = new System.Drawing.Point(96, 40);
			this.labelPercent.Name = "labelPercent";
			this.labelPercent.Size = new System.Drawing.Size(112, 24);
			this.labelPercent.TabIndex = 19;
			this.labelPercent.Text = "percent of height";
			this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxFixed
			// 
			this.textBoxFixed.DataType = typeof(double);
			this.textBoxFixed.Location = new System.Drawing.Point(40, 8);
			this.textBoxFixed.Name = "textBoxFixed";
			this.textBoxFixed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																									   new C1.Win.C1Input.ValueInterval(0, null, false, true)});
			this.textBoxFixed.Size = new System.Drawing.Size(56, 20);
			this.textBoxFixed.TabIndex = 18;
			this.textBoxFixed.Tag = null;
			this.textBoxFixed.TrimStart = true;
			this.textBoxFixed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxFixed.ValueChanged += new System.EventHandler(this.SetFixedSize);
			// 
			// labelFixed
			// 
			this.labelFixed.Location = new System.Drawing.Point(96, 8);
			this.labelFixed.Name = "labelFixed";
			this.labelFixed.Size = new System.Drawing.Size(112, 24);
			this.labelFixed.TabIndex = 17;
			this.labelFixed.Text = "meters wide";
			this.labelFixed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxFixed
			// 
			this.checkBoxFixed.AutoCheck = false;
			this.checkBoxFixed.Location = new System.Drawing.Point(16, 8);
			this.checkBoxFixed.Name = "checkBoxFixed";
			this.checkBoxFixed.Size = new System.Drawing.Size(16, 24);
			this.checkBoxFixed.TabIndex = 15;
			this.checkBoxFixed.Click += new System.EventHandler(this.SelectFixedSize);
			// 
			// checkBoxPercent
			// 
			this.checkBoxPercent.AutoCheck = false;
			this.checkBoxPercent.Location = new System.Drawing.Point(16, 40);
			this.checkBoxPercent.Name = "checkBoxPercent";
			this.checkBoxPercent.Size = new System.Drawing.Size(16, 24);
			this.checkBoxPercent.TabIndex = 16;
			this.checkBoxPercent.Click += new System.EventHandler(this.SelectRelativeSize);
			// 
			// buttonReset
			// 
			this.buttonReset.Location = new System.Drawing.Point(132, 104);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = new System.Drawing.Size(75, 23);
			this.buttonReset.TabIndex = 8;
			this.buttonReset.Text = "Reset";
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// DirectionControl
			// 
			this.Controls.Add(this.extendedPanelDirection);
			this.Name = "DirectionControl";
			this.extendedPanelDirection.ResumeLayout(false);
			this.panelDirectionProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).EndInit();
			this.ResumeLayout(false);

		}

		public override void Accept()
		{
			Direction				indicator;
			float[]					colour;
			byte[]					bytes;

			//make a temporary copy of the indicator on the tool being available if no commit occurs
			indicator = (Direction)modelControl.ModelView.ViewFeature(ViewFeatures.Updateable);
			if(indicator != null)
			{
				Direction	temporary = (Direction)Cloning.BinaryClone(this.indicator);

				temporary.SetColour(indicator.GetColour());
				temporary.Selected = indicator.Selected;

				modelControl.ModelView.ViewFeature(ViewFeatures.Updateable, temporary);
			}
			//read colour from direction
			colour = this.indicator.GetColour();
			// Each float colour component becomes 4 bytes in BitConverter's machine byte order.
			// For example, 4 RGBA floats give 16 bytes, with component i at bytes i*4 to i*4+3.
			bytes = new byte[colour.Length * 4];
			for(int i=0;i<colour.Length; i++)
			{
				byte[]				temp=BitConverter.GetBytes(colour[i]);

				for(int j=0;j<4;j++)
				{
					bytes[i*4+j]=temp[j];
				}
			}
			SettingsRepository.Write(SettingseyNames.GraphicSettings, "DirRelative", this.indicator.IsRelative());
			SettingsRepository.Write(SettingseyNames.GraphicSettings, "DirSize", this.indicator.GetSize());
			SettingsRepository.Write(SettingseyNames.GraphicSettings, "DirDispSub", this.indicator.DisplayOnSubsections());
			SettingsRepository.Write(SettingseyNames.GraphicSettings, "ShowDirection", this.indicator.IsVisible());
			SettingsRepository.Write(SettingseyNames.GraphicSettings, "DirColor", bytes);
		}

		public override void Cancel()
		{
			// The fields are restored only while the panel is enabled. Apply still runs so that
			// listeners redraw.
			if(IsEnabled())
			{
				indicator.SetVisible(backupIndicator.IsVisible());
				if(backupIndicator.IsRelative())
				{
					indicator.SetRelativeSize((double)backupIndicator.GetSize());
				}
				else
				{
					indicator.SetFixedSize((double)backupIndicator.GetSize());
				}
				indicator.DisplayOnSubsections(backupIndicator.DisplayOnSubsections());
				indicator.SetColour(backupIndicator.GetColour());
			}
			// Apply signals OrientationChanged without an argument of its own; listeners read the
			// indicator itself.
			Apply();
		}

		public override void Apply()
		{
			Trigger(CommandsAndStates.OrientationChanged, 0);
		}

		public override void Open(object values)
		{
			ShowDirection((Direction)values);
		}

		public override void Close()
		{
		}
		/// <summary>Initializes this control.</summary>
		/// <param name="eventManager">The ActionListener that manages this control's related events.</param>
		/// <param name="manager">Reference to the control that manages this one.</param>
		/// <param name="description">The description of the package.</param>
		public override void Init(ActionListener eventManager, string description, DevManager manager)
		{
			base.Init(eventManager, description, manager);
			modelControl= manager.GetFrame();
		}

		public void ShowDirection(Direction indicator)
		{
			this.indicator = indicator;
			backupIndicator = (Direction)Cloning.BinaryClone(indicator);
			
			Disable();

			checkBoxVisible.Checked = this.indicator.IsVisible();
			ShowSize();
			checkBoxSubsections.Checked = this.indicator.DisplayOnSubsections();
			buttonColour.SetColour(Colour.FromRGBA(this.indicator.GetColour()));
			Enable();
		}

		/// <summary>
		/// Only size mode, size and the subsection flag are restored; visibility and colour keep
		/// their edited values.
		/// </summary>
		protected override void Reset()
		{
			if(backupIndicator.IsRelative())
			{
				this.indicator.SetRelativeSize(backupIndicator.GetSize());
			}
			else
			{
				indicator.SetFixedSize(backupIndicator.GetSize());
			}
			indicator.DisplayOnSubsections(backupIndicator.DisplayOnSubsections());

			// Disabling stops the ValueChanged and CheckedChanged handlers from applying the
			// values that ShowSize and the checkbox assignment set.
			Disable();

			ShowSize();
			checkBoxSubsections.Checked = this.indicator.DisplayOnSubsections();
			
			Enable();
			Apply();
		}

		private void ApplySize(bool relative)
		{
			if(IsEnabled())
			{
				if(relative)
				{
					// An emptied numeric box holds DBNull, and the edit is then ignored.
					if(!(textBoxPercent.Value is System.DBNull))
					{
						double				percent = (double)textBoxPercent.Value;

						// The percent is stored as a fraction, so 50 becomes 0.5. Zero, or a value
						// equal to the current size, applies nothing and sends no Apply.
						if(percent > 0 && percent/100.0 != indicator.GetSize())
						{
							indicator.SetRelativeSize(percent/100.0);
							Apply();
						}
					}
				}
				else
				{
					if(!(textBoxFixed.Value is System.DBNull))
					{
						double				value = (double)textBoxFixed.Value;

						if(value > 0 && value != indicator.GetSize())
						{
							indicator.SetFixedSize(value);
							Apply();
						}
					}
				}
			}
		}

		private void SetColour()
		{
			if(buttonColour.ShowDialog() == DialogResult.OK)
			{
				indicator.SetColour(Colour.ToRGBA(buttonColour.GetColour()));
				Apply();
			}
		}

		private void SetOnSubsections(bool show)
		{
			if(IsEnabled())
			{
				indicator.DisplayOnSubsections(show);
				Apply();
			}
		}

		/// <summary>
		/// Both mode checkboxes have AutoCheck off, so their checked state changes only here. The
		/// value already in the newly chosen box is applied first.
		/// </summary>
		private void SetSize(bool relative)
		{
			ApplySize(relative);

			checkBoxFixed.Checked = !relative;
			textBoxFixed.Enabled = !relative;
			checkBoxPercent.Checked = relative;
			textBoxPercent.Enabled = relative;
		}

		/// <summary>
		/// The visible flag is sent only as an OrientationShow event and does not check IsEnabled.
		/// It therefore also fires when ShowDirection sets checkBoxVisible.
		/// </summary>
		private void SetVisible(bool visible)
		{
			Trigger(CommandsAndStates.OrientationShow, visible);
		}

		/// <summary>
		/// Only the active mode's box gets a value. A relative size of 0.25 is shown as "25".
		/// </summary>
		private void ShowSize()
		{
			if(indicator.IsRelative())
			{
				checkBoxFixed.Checked = false;
				textBoxFixed.Enabled = false;
				
				checkBoxPercent.Checked = true;
				textBoxPercent.Enabled = true;
				textBoxPercent.Value = (indicator.GetSize() * 100).ToString();
			}
			else
			{
				checkBoxFixed.Checked = true;
				textBoxFixed.Enabled = true;
				
				checkBoxPercent.Checked = false;
				textBoxPercent.Enabled = false;
				textBoxFixed.Value = indicator.GetSize().ToString();
			}
		}
		#region DualBackgroundControl Members

		/// <summary>
		/// Forwards to the inner panel, so the host colours the framed area rather than the whole
		/// control.
		/// </summary>
		public System.Drawing.Color PanelBackColor
		{
			get
			{
				return (extendedPanelDirection.BackColor);
			}
			set
			{
				extendedPanelDirection.BackColor = value;
			}
		}

		/// <summary>
		/// Gets/sets this panel's corner style.
		/// </summary>
		public ExtendedPanel.CornerStyle PanelCornerStyle
		{
			get
			{
				return extendedPanelDirection.CornerStyle;
			}
			set
			{
				extendedPanelDirection.CornerStyle = value;
			}
		}
		#endregion

		private void SelectColour(object sender, System.EventArgs e)
		{
			SetColour();
		}

		private void SelectFixedSize(object sender, System.EventArgs e)
		{
			// With AutoCheck off, Checked still holds the old state here. An unchecked box means
			// the user is switching to this mode; clicking the mode already selected does nothing.
			if(!((CheckBox)sender).Checked)
			{
				SetSize(false);
			}
		}

		private void SelectRelativeSize(object sender, System.EventArgs e)
		{
			if(!((CheckBox)sender).Checked)
			{
				SetSize(true);
			}
		}

		private void SetFixedSize(object sender, System.EventArgs e)
		{
			ApplySize(false);
		}

		private void SetRelativeSize(object sender, System.EventArgs e)
		{
			ApplySize(true);
		}

		private void SetOnSubsections(object sender, System.EventArgs e)
		{
			SetOnSubsections(((CheckBox)sender).Checked);
		}

		private void SetVisible(object sender, System.EventArgs e)
		{
			SetVisible(((CheckBox)sender).Checked);
		}

		public void buttonReset_Click(object sender, System.EventArgs e)
		{
			Reset();
		}
	}
}
