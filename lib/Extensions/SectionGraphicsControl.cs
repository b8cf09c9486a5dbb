/*
 * A settings page that lets the user pick display-surface profiles for undeveloped and developed
 * sections, in both a design view and an animation view. FillComboBoxes loads the profile list
 * into four drop-downs, and SelectAll then records the starting selection and selects the matching
 * entries. Each change in a drop-down goes through OnProfileChanged to SelectProfile, which
 * triggers the command for that view and state. Accept writes the four chosen profile ids to the
 * graphic settings, while Cancel replays the ids stored by SelectAll, so SelectAll must run before
 * Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ExtendedPanel;
using PelviNor;
using SyvoLia.Core.Settings;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Extensions
{
	/// <summary>
	/// Exposes one back color and corner style for both of its panels through the
	/// DualBackgroundControl members below.
	/// </summary>
	public class SectionGraphicsControl : SettingsControl, DualBackgroundControl
	{
		public SectionGraphicsControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the components container only when called with disposing set, then lets the
		/// base class release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the design panel at the top, the animation panel below it and the shared
		/// description under both, and wires every combo box to OnProfileChanged.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelUndeveloped = new System.Windows.Forms.Label();
            this.labelDeveloped = new System.Windows.Forms.Label();
            this.comboBoxAnimationModeDeveloped = new System.Windows.Forms.ComboBox();
            this.comboBoxAnimationModeUndeveloped = new System.Windows.Forms.ComboBox();
            this.labelDesign = new System.Windows.Forms.Label();
            this.comboBoxDesignModeUndeveloped = new System.Windows.Forms.ComboBox();
            this.extendedPanelAnimation = new ExtendedPanel.ExtendedPanel();
            this.labelAnimationTitle = new System.Windows.Forms.Label();
            this.extendedPanelDesign = new ExtendedPanel.ExtendedPanel();
            this.comboBoxDesignModeDeveloped = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDesignTitle = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.extendedPanelAnimation.SuspendLayout();
            this.extendedPanelDesign.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelUndeveloped
            // 
            this.labelUndeveloped.Location = new System.Drawing.Point(16, 25);
            this.labelUndeveloped.Name = "labelUndeveloped";
            this.labelUndeveloped.Size = new System.Drawing.Size(232, 16);
            this.labelUndeveloped.TabIndex = 6;
            this.labelUndeveloped.Text = "The display surface of an undeveloped area.";
            // 
            // labelDeveloped
            // 
            this.labelDeveloped.Location = new System.Drawing.Point(16, 70);
            this.labelDeveloped.Name = "labelDeveloped";
            this.labelDeveloped.Size = new System.Drawing.Size(232, 16);
            this.labelDeveloped.TabIndex = 5;
            this.labelDeveloped.Text = "The display surface of a developed area.";
            // 
            // comboBoxAnimationModeDeveloped
            // 
            this.comboBoxAnimationModeDeveloped.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAnimationModeDeveloped.Location = new System.Drawing.Point(16, 86);
            this.comboBoxAnimationModeDeveloped.Name = "comboBoxAnimationModeDeveloped";
            this.comboBoxAnimationModeDeveloped.Size = new System.Drawing.Size(232, 21);
            this.comboBoxAnimationModeDeveloped.TabIndex = 4;
            this.comboBoxAnimationModeDeveloped.SelectedIndexChanged += new System.EventHandler(this.OnProfileChanged);
            // 
            // comboBoxAnimationModeUndeveloped
            // 
            this.comboBoxAnimationModeUndeveloped.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAnimationModeUndeveloped.Location = new System.Drawing.Point(16, 40);
            this.comboBoxAnimationModeUndeveloped.Name = "comboBoxAnimationModeUndeveloped";
            this.comboBoxAnimationModeUndeveloped.Size = new System.Drawing.Size(232, 21);
            this.comboBoxAnimationModeUndeveloped.TabIndex = 3;
            this.comboBoxAnimationModeUndeveloped.SelectedIndexChanged += new System.EventHandler(this.OnProfileChanged);
            // 
            // labelDesign
            // 
            this.labelDesign.Location = new System.Drawing.Point(16, 25);
            this.labelDesign.Name = "labelDesign";
            this.labelDesign.Size = new System.Drawing.Size(232, 16);
            this.labelDesign.TabIndex = 7;
            this.labelDesign.Text = "The display surface of an undeveloped area.";
            //
            // comboBoxDesignModeUndeveloped
            //
            this.comboBoxDesignModeUndeveloped.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDesignModeUndeveloped.Location = new System.Drawing.Point(16, 40);
            this.comboBoxDesignModeUndeveloped.Name = "comboBoxDesignModeUndeveloped";
            this.comboBoxDesignModeUndeveloped.Size = new System.Drawing.Size(232, 21);
            this.comboBoxDesignModeUndeveloped.TabIndex = 2;
            this.comboBoxDesignModeUndeveloped.SelectedIndexChanged += new System.EventHandler(this.OnProfileChanged);
            // 
            // extendedPanelAnimation
            // 
            this.extendedPanelAnimation.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelAnimation.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelAnimation.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelAnimation.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelAnimation.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelAnimation.Controls.Add(this.labelAnimationTitle);
            this.extendedPanelAnimation.Controls.Add(this.comboBoxAnimationModeUndeveloped);
            this.extendedPanelAnimation.Controls.Add(this.labelDeveloped);
            this.extendedPanelAnimation.Controls.Add(this.labelUndeveloped);
            this.extendedPanelAnimation.Controls.Add(this.comboBoxAnimationModeDeveloped);
            this.extendedPanelAnimation.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelAnimation.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelAnimation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelAnimation.Location = new System.Drawing.Point(16, 145);
            this.extendedPanelAnimation.Name = "extendedPanelAnimation";
            this.extendedPanelAnimation.ShowCaption = false;
            this.extendedPanelAnimation.Size = new System.Drawing.Size(264, 120);
            this.extendedPanelAnimation.TabIndex = 2;
            // 
            // labelAnimationTitle
            // 
            this.labelAnimationTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAnimationTitle.Location = new System.Drawing.Point(16, 6);
            this.labelAnimationTitle.Name = "labelAnimationTitle";
            this.labelAnimationTitle.Size = new System.Drawing.Size(100, 18);
            this.labelAnimationTitle.TabIndex = 1;
            this.labelAnimationTitle.Text = "Animation view";
            // 
            // extendedPanelDesign
            // 
            this.extendedPanelDesign.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelDesign.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelDesign.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelDesign.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelDesign.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelDesign.Controls.Add(this.comboBoxDesignModeDeveloped);
            this.extendedPanelDesign.Controls.Add(this.label1);
            this.extendedPanelDesign.Controls.Add(this.labelDesignTitle);
            this.extendedPanelDesign.Controls.Add(this.comboBoxDesignModeUndeveloped);
            this.extendedPanelDesign.Controls.Add(this.labelDesign);
            this.extendedPanelDesign.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelDesign.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelDesign.Location = new System.Drawing.Point(16, 16);
            this.extendedPanelDesign.Name = "extendedPanelDesign";
            this.extendedPanelDesign.ShowCaption = false;
            this.extendedPanelDesign.Size = new System.Drawing.Size(264, 120);
            this.extendedPanelDesign.TabIndex = 1;
            //
            // comboBoxDesignModeDeveloped
            //
            this.comboBoxDesignModeDeveloped.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDesignModeDeveloped.Location = new System.Drawing.Point(16, 86);
            this.comboBoxDesignModeDeveloped.Name = "comboBoxDesignModeDeveloped";
            this.comboBoxDesignModeDeveloped.Size = new System.Drawing.Size(232, 21);
            this.comboBoxDesignModeDeveloped.TabIndex = 9;
            this.comboBoxDesignModeDeveloped.SelectedIndexChanged += new System.EventHandler(this.OnProfileChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(232, 16);
            this.label1.TabIndex = 8;
            this.label1.Text = "The display surface of a developed area.";
            // 
            // labelDesignTitle
            // 
            this.labelDesignTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDesignTitle.Location = new System.Drawing.Point(16, 6);
            this.labelDesignTitle.Name = "labelDesignTitle";
            this.labelDesignTitle.Size = new System.Drawing.Size(100, 16);
            this.labelDesignTitle.TabIndex = 0;
            this.labelDesignTitle.Text = "Design view";
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(32, 272);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(232, 32);
            this.labelDescription.TabIndex = 3;
            this.labelDescription.Text = "Settings of the 3D-appearance are applied to all sections.";
            // 
            // SectionGraphicsControl
            // 
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.extendedPanelDesign);
            this.Controls.Add(this.extendedPanelAnimation);
            this.Name = "SectionGraphicsControl";
            this.extendedPanelAnimation.ResumeLayout(false);
            this.extendedPanelDesign.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		/// <summary>
		/// Casts each selected item back to SectionProfileInfo and stores its enum value as an int
		/// under its own key.
		/// </summary>
		public override void Accept()
		{
			SettingsRepository.Write(SettingseyNames.GraphicSettings, "SecDesign", (int) ( (SectionProfileInfo) comboBoxDesignModeUndeveloped.SelectedItem ).SectionProfile);
			SettingsRepository.Write(SettingseyNames.GraphicSettings, "SecDevDesign", (int) ( (SectionProfileInfo) comboBoxDesignModeDeveloped.SelectedItem ).SectionProfile);
			SettingsRepository.Write(SettingseyNames.GraphicSettings, "SecDevel", (int) ( (SectionProfileInfo) comboBoxAnimationModeDeveloped.SelectedItem ).SectionProfile);
			SettingsRepository.Write(SettingseyNames.GraphicSettings, "SecUndev", (int) ( (SectionProfileInfo) comboBoxAnimationModeUndeveloped.SelectedItem ).SectionProfile);
		}

		/// <summary>
		/// The array indexes follow the argument order of SelectAll: design, dev, undev, devDesign.
		/// </summary>
		public override void Cancel()
		{
			this.SelectProfile(SectionProfileTypeEnum.UndevelopedDesign, (SectionProfileEnum) selectedProfileIDs[0]);
			this.SelectProfile(SectionProfileTypeEnum.DevelopedAnimation, (SectionProfileEnum) selectedProfileIDs[1]);
			this.SelectProfile(SectionProfileTypeEnum.UndevelopedAnimation, (SectionProfileEnum) selectedProfileIDs[2]);
			this.SelectProfile(SectionProfileTypeEnum.DevelopedDesign, (SectionProfileEnum) selectedProfileIDs[3]);
		}

		/// <summary>
		/// Closes through the base overload with the cancel-display-surface command.
		/// </summary>
		public override void Close()
		{
			Close(CommandsAndStates.CancelDisplaySurface);
		}

		public void SelectAll(int design, int dev, int undev, int devDesign)
		{
			// Keeps the starting ids for Cancel, in the same order as the parameters.
			selectedProfileIDs = new[] { design, dev, undev, devDesign };
			Disable();
	
			var designUndevComboBox = comboBoxDesignModeUndeveloped;
			// FindIndex returns -1 when no item has the id, and a SelectedIndex of -1 leaves the
			// box with no selection. Each index change raises SelectedIndexChanged, which is
			// handled by OnProfileChanged.
			designUndevComboBox.SelectedIndex = designUndevComboBox.Items.Cast<SectionProfileInfo>().ToList().FindIndex(o => (int) o.SectionProfile == design);

			var devDesignComboBox = comboBoxDesignModeDeveloped;
			devDesignComboBox.SelectedIndex = devDesignComboBox.Items.Cast<SectionProfileInfo>().ToList().FindIndex(o => (int) o.SectionProfile == devDesign);

            var devComboBox = comboBoxAnimationModeDeveloped;
			devComboBox.SelectedIndex = devComboBox.Items.Cast<SectionProfileInfo>().ToList().FindIndex(o => (int) o.SectionProfile == dev);

	
			var undevComboBox = comboBoxAnimationModeUndeveloped;
			undevComboBox.SelectedIndex = undevComboBox.Items.Cast<SectionProfileInfo>().ToList().FindIndex(o => (int) o.SectionProfile == undev);
			Enable();
		}

		/// <summary>
		/// Call this before SelectAll, because SelectAll finds its indexes in the items added here.
		/// </summary>
		public void FillComboBoxes(GraphicProfile[] graphics)
		{
			// Each GraphicProfile id is cast to SectionProfileEnum and shown by its name.
			var items = graphics.Select(o => new SectionProfileInfo((SectionProfileEnum) o.id, o.name)).ToArray();
			// The Default profile is removed for three of the boxes.
			var itemsWithoutDefault = items.Where(o => o.SectionProfile != SectionProfileEnum.Default).ToArray();
		
			var undevComboBox = comboBoxDesignModeUndeveloped;
			undevComboBox.Items.Clear();
			undevComboBox.Items.AddRange(itemsWithoutDefault);

			var devDesignComboBox = comboBoxDesignModeDeveloped;
			devDesignComboBox.Items.Clear();
			devDesignComboBox.Items.AddRange(itemsWithoutDefault);

			var devComboBox = comboBoxAnimationModeDeveloped;
			devComboBox.Items.Clear();
			devComboBox.Items.AddRange(itemsWithoutDefault);

			var undevAdimationComboBox = comboBoxAnimationModeUndeveloped;
			undevAdimationComboBox.Items.Clear();
			// Only the undeveloped animation box gets the full list, so only it can offer Default.
			undevAdimationComboBox.Items.AddRange(items);
		}

		/// <summary>
		/// Maps each view and state pair to its own command and passes the profile as an int. A
		/// type that has no case triggers nothing.
		/// </summary>
		private void SelectProfile(SectionProfileTypeEnum profileType, SectionProfileEnum profile)
		{
			switch ( profileType )
			{
				case SectionProfileTypeEnum.UndevelopedDesign:
					Trigger(CommandsAndStates.SetDefaultAppearanceUndeveloped, (int) profile);
					break;

				case SectionProfileTypeEnum.DevelopedAnimation:
					Trigger(CommandsAndStates.SetDevelopedGraphicsForAnimation, (int) profile);
					break;

				case SectionProfileTypeEnum.UndevelopedAnimation:
					Trigger(CommandsAndStates.SetUndevelopedGraphicsForAnimation, (int) profile);
					break;

				case SectionProfileTypeEnum.DevelopedDesign:
					Trigger(CommandsAndStates.ProfileSelect, (int) profile);
					break;
			}
		}

		/// <summary>
		/// The getter reads the design panel only, and the setter keeps both panels the same.
		/// </summary>
		public Color PanelBackColor
		{
			get { return extendedPanelDesign.BackColor; }
			set
			{
				extendedPanelDesign.BackColor = value;
				extendedPanelAnimation.BackColor = value;
			}
		}

		public CornerStyle PanelCornerStyle
		{
			get { return extendedPanelDesign.CornerStyle; }
			set
			{
				extendedPanelDesign.CornerStyle = value;
				extendedPanelAnimation.CornerStyle = value;
			}
		}

		private void OnProfileChanged(object sender, EventArgs e)
		{
			var comboBox = (ComboBox) sender;

			// The undeveloped design box has no branch below, so its changes keep this default
			// value.
			SectionProfileTypeEnum type = default(SectionProfileTypeEnum);

			if ( comboBox == comboBoxAnimationModeDeveloped )
				type = SectionProfileTypeEnum.DevelopedAnimation;
			else if ( comboBox == comboBoxAnimationModeUndeveloped )
				type = SectionProfileTypeEnum.UndevelopedAnimation;
			else if ( comboBox == comboBoxDesignModeDeveloped )
				type = SectionProfileTypeEnum.DevelopedDesign;

			// The selected item is always a SectionProfileInfo, because FillComboBoxes adds only
			// that type.
			SectionProfileInfo selected = (SectionProfileInfo) comboBox.SelectedItem;
			SelectProfile(type, selected.SectionProfile);
		}

		private class SectionProfileInfo
		{
			public SectionProfileEnum SectionProfile;
			public string Name;

			public SectionProfileInfo(SectionProfileEnum profile, string name)
			{
				SectionProfile = profile;
				Name = name;
			}

			/// <summary>
			/// ComboBox shows ToString, so the profile name is the text the user sees.
			/// </summary>
			public override string ToString()
			{
				return Name;
			}
		}

		#region Private fields

		/// <summary>
		/// Holds four ids in the order set by SelectAll. It stays null until SelectAll runs.
		/// </summary>
		private int[] selectedProfileIDs;
		private Container components;

		private Label labelDeveloped;
		private Label labelUndeveloped;
		private Label labelDesign;

		private Label labelAnimationTitle;
		private Label labelDesignTitle;
		private ComboBox comboBoxDesignModeUndeveloped;
		private ComboBox comboBoxAnimationModeDeveloped;
		private ComboBox comboBoxAnimationModeUndeveloped;
		private ExtendedPanel.ExtendedPanel extendedPanelAnimation;
		private ExtendedPanel.ExtendedPanel extendedPanelDesign;
		private Label labelDescription;
		private ComboBox comboBoxDesignModeDeveloped;
		private Label label1;

		#endregion
	}
}
