/*
 * Lets the user pick a start point for a section, either one of the numbered boundary points in
 * the upper checkbox list or a custom point taken from the drawing. Every change is reported to an
 * ActionListener. Checking a boundary item runs through the ItemCheck handler into SelectPoint,
 * which sends StartpointSelect with the index. SetBoundary and TriggerSelect drive the same path
 * by setting Checked in code. OK and Cancel end the dialog through Accept or Close, which hand the
 * listener a StartpointDone notice and detach it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PelviNor;
using ExtendedPanel;

namespace Extensions{
public class StartpointControl: System.Windows.Forms.UserControl, DualBackgroundControl
{
	#region declaration

	/// <summary>
	/// Stays null when the parameterless constructor is used, which is why Close checks it; Close
	/// and Accept also clear it while their notice is being sent.
	/// </summary>
	private ActionListener eventManager = null;
	private System.Windows.Forms.ListView listViewAvailable;
	private System.Windows.Forms.Button buttonCancel;
	private System.Windows.Forms.Button buttonAccept;
  private System.Windows.Forms.StatusBar statusBarStartpoint;

	private System.ComponentModel.Container components = null;
	private ExtendedPanel.ExtendedPanel extendedPanelAvailable;
	private System.Windows.Forms.Label labelAvailable;
	private ExtendedPanel.ExtendedPanel extendedPanelCustom;
	private System.Windows.Forms.Label labelCustom;
	private System.Windows.Forms.ListView listViewCustom;
	private System.Windows.Forms.Button buttonCustom;
	private System.Windows.Forms.Label labelCustomDescription;
	#endregion declaration
	#region constructor and destructor

	public StartpointControl()
	{
		// Wird für die Windows Form-Designerunterstützung benötigt
		InitializeComponent();
	}
	//--------------

	public StartpointControl( ActionListener manager ) : this()
	{
		// The chained parameterless constructor has already built the child controls, so only the
		// listener and the focus-on-hover handler are added here.
		this.eventManager = manager;

    this.MouseEnter += new EventHandler(this.MouseEntered);
	}
	//--------------

	/// <summary>
	/// Die verwendeten Ressourcen bereinigen.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
	#endregion constructor and destructor

	#region component designer generated code
	/// <summary>
	/// Erforderliche Methode für die Designerunterstützung.
	/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert
	/// werden.
	/// </summary>
	private void InitializeComponent()
	{
    this.listViewAvailable = new System.Windows.Forms.ListView();
    this.buttonCancel = new System.Windows.Forms.Button();
    this.buttonAccept = new System.Windows.Forms.Button();
    this.statusBarStartpoint = new System.Windows.Forms.StatusBar();
    this.extendedPanelAvailable = new ExtendedPanel.ExtendedPanel();
    this.labelAvailable = new System.Windows.Forms.Label();
    this.extendedPanelCustom = new ExtendedPanel.ExtendedPanel();
    this.labelCustom = new System.Windows.Forms.Label();
    this.listViewCustom = new System.Windows.Forms.ListView();
    this.buttonCustom = new System.Windows.Forms.Button();
    this.labelCustomDescription = new System.Windows.Forms.Label();
    this.extendedPanelAvailable.SuspendLayout();
    this.extendedPanelCustom.SuspendLayout();
    this.SuspendLayout();
    // 
    // listViewAvailable
    // 
    this.listViewAvailable.Activation = System.Windows.Forms.ItemActivation.OneClick;
    this.listViewAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
    this.listViewAvailable.BackColor = System.Drawing.SystemColors.Control;
    this.listViewAvailable.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.listViewAvailable.CheckBoxes = true;
    this.listViewAvailable.FullRowSelect = true;
    this.listViewAvailable.HideSelection = false;
    this.listViewAvailable.Location = new System.Drawing.Point(16, 40);
    this.listViewAvailable.MultiSelect = false;
    this.listViewAvailable.Name = "listViewAvailable";
    this.listViewAvailable.Size = new System.Drawing.Size(240, 96);
    this.listViewAvailable.TabIndex = 0;
    this.listViewAvailable.UseCompatibleStateImageBehavior = false;
    this.listViewAvailable.View = System.Windows.Forms.View.List;
    this.listViewAvailable.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.select);
    // 
    // buttonCancel
    // 
    this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.buttonCancel.Location = new System.Drawing.Point(208, 264);
    this.buttonCancel.Name = "buttonCancel";
    this.buttonCancel.Size = new System.Drawing.Size(75, 23);
    this.buttonCancel.TabIndex = 2;
    this.buttonCancel.Text = "Cancel";
    this.buttonCancel.Click += new System.EventHandler(this.Close);
    // 
    // buttonAccept
    // 
    this.buttonAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.buttonAccept.Location = new System.Drawing.Point(128, 264);
    this.buttonAccept.Name = "buttonAccept";
    this.buttonAccept.Size = new System.Drawing.Size(75, 23);
    this.buttonAccept.TabIndex = 3;
    this.buttonAccept.Text = "OK";
    this.buttonAccept.Click += new System.EventHandler(this.Accept);
    // 
    // statusBarStartpoint
    // 
    this.statusBarStartpoint.Location = new System.Drawing.Point(0, 290);
    this.statusBarStartpoint.Name = "statusBarStartpoint";
    this.statusBarStartpoint.Size = new System.Drawing.Size(296, 22);
    this.statusBarStartpoint.TabIndex = 4;
    this.statusBarStartpoint.Text = "Select a startpoint for this section.";
    // 
    // extendedPanelAvailable
    // 
    this.extendedPanelAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
    this.extendedPanelAvailable.BorderColor = System.Drawing.Color.Gray;
    this.extendedPanelAvailable.CaptionColorOne = System.Drawing.Color.White;
    this.extendedPanelAvailable.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
    this.extendedPanelAvailable.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.extendedPanelAvailable.CaptionTextColor = System.Drawing.Color.Black;
    this.extendedPanelAvailable.Controls.Add(this.labelAvailable);
    this.extendedPanelAvailable.Controls.Add(this.listViewAvailable);
    this.extendedPanelAvailable.DirectionCtrlColor = System.Drawing.Color.DarkGray;
    this.extendedPanelAvailable.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
    this.extendedPanelAvailable.Location = new System.Drawing.Point(16, 16);
    this.extendedPanelAvailable.Name = "extendedPanelAvailable";
    this.extendedPanelAvailable.ShowCaption = false;
    this.extendedPanelAvailable.Size = new System.Drawing.Size(264, 144);
    this.extendedPanelAvailable.TabIndex = 5;
    // 
    // labelAvailable
    // 
    this.labelAvailable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.labelAvailable.Location = new System.Drawing.Point(16, 16);
    this.labelAvailable.Name = "labelAvailable";
    this.labelAvailable.Size = new System.Drawing.Size(136, 23);
    this.labelAvailable.TabIndex = 1;
    this.labelAvailable.Text = "Available startpoints";
    // 
    // extendedPanelCustom
    // 
    this.extendedPanelCustom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
    this.extendedPanelCustom.BorderColor = System.Drawing.Color.Gray;
    this.extendedPanelCustom.CaptionColorOne = System.Drawing.Color.White;
    this.extendedPanelCustom.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
    this.extendedPanelCustom.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.extendedPanelCustom.CaptionTextColor = System.Drawing.Color.Black;
    this.extendedPanelCustom.Controls.Add(this.labelCustom);
    this.extendedPanelCustom.Controls.Add(this.listViewCustom);
    this.extendedPanelCustom.DirectionCtrlColor = System.Drawing.Color.DarkGray;
    this.extendedPanelCustom.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
    this.extendedPanelCustom.Location = new System.Drawing.Point(16, 168);
    this.extendedPanelCustom.Name = "extendedPanelCustom";
    this.extendedPanelCustom.ShowCaption = false;
    this.extendedPanelCustom.Size = new System.Drawing.Size(168, 88);
    this.extendedPanelCustom.TabIndex = 6;
    // 
    // labelCustom
    // 
    this.labelCustom.Enabled = false;
    this.labelCustom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.labelCustom.Location = new System.Drawing.Point(16, 16);
    this.labelCustom.Name = "labelCustom";
    this.labelCustom.Size = new System.Drawing.Size(136, 23);
    this.labelCustom.TabIndex = 1;
    this.labelCustom.Text = "Defined startpoint";
    // 
    // listViewCustom
    // 
    this.listViewCustom.Activation = System.Windows.Forms.ItemActivation.OneClick;
    this.listViewCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
    this.listViewCustom.BackColor = System.Drawing.SystemColors.Control;
    this.listViewCustom.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.listViewCustom.CheckBoxes = true;
    this.listViewCustom.FullRowSelect = true;
    this.listViewCustom.HideSelection = false;
    this.listViewCustom.Location = new System.Drawing.Point(16, 40);
    this.listViewCustom.MultiSelect = false;
    this.listViewCustom.Name = "listViewCustom";
    this.listViewCustom.Size = new System.Drawing.Size(144, 40);
    this.listViewCustom.TabIndex = 0;
    this.listViewCustom.UseCompatibleStateImageBehavior = false;
    this.listViewCustom.View = System.Windows.Forms.View.List;
    // 
    // buttonCustom
    // 
    this.buttonCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.buttonCustom.Location = new System.Drawing.Point(200, 176);
    this.buttonCustom.Name = "buttonCustom";
    this.buttonCustom.Size = new System.Drawing.Size(75, 23);
    this.buttonCustom.TabIndex = 7;
    this.buttonCustom.Text = "Activate";
    this.buttonCustom.Click += new System.EventHandler(this.CustomActivate);
    // 
    // labelCustomDescription
    // 
    this.labelCustomDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.labelCustomDescription.Location = new System.Drawing.Point(200, 208);
    this.labelCustomDescription.Name = "labelCustomDescription";
    this.labelCustomDescription.Size = new System.Drawing.Size(88, 48);
    this.labelCustomDescription.TabIndex = 8;
    this.labelCustomDescription.Text = "Select any point from the drawing as starting point.";
    // 
    // StartpointGUI
    // 
    this.Controls.Add(this.labelCustomDescription);
    this.Controls.Add(this.buttonCustom);
    this.Controls.Add(this.extendedPanelCustom);
    this.Controls.Add(this.extendedPanelAvailable);
    this.Controls.Add(this.statusBarStartpoint);
    this.Controls.Add(this.buttonAccept);
    this.Controls.Add(this.buttonCancel);
    this.Name = "StartpointGUI";
    this.Size = new System.Drawing.Size(296, 312);
    this.extendedPanelAvailable.ResumeLayout(false);
    this.extendedPanelCustom.ResumeLayout(false);
    this.ResumeLayout(false);

	}
	#endregion component designer generated code

	#region service

	public void Close()
	{
		if( this.eventManager != null )
		{
			// The listener is detached before the call, so the control counts as finished even if
			// the listener calls back into Close. It is restored only when the call throws, so the
			// user can try again.
			ActionListener manager = this.eventManager;
			this.eventManager = null;
			try {
				manager.ActionPerformed( CommandsAndStates.StartpointDone, false );
			} catch ( Exception e ){
				this.eventManager = manager;
				MessageBox.Show( "Error when assigning start point:"+e.Message, "Start point", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}
	}
	//--------------

	public void Accept( int point )
	{
		// Same hand-off as Close, but reports acceptance with true.
		ActionListener manager = this.eventManager;
		this.eventManager = null;
		try {
			manager.ActionPerformed( CommandsAndStates.StartpointDone, true );
		} catch ( Exception e ){
			this.eventManager = manager;
			MessageBox.Show( "Error when assigning start point:"+e.Message, "Start point", MessageBoxButtons.OK, MessageBoxIcon.Error );
		}
	}
	//--------------

  public void SelectPoint( int point )
  {
    ListView ctrlBounds = GetBoundaryArea();
    // This runs inside the ItemCheck handler, before the new check is applied, so unchecking the
    // current items leaves only the one being checked. The Unchecked events this raises are
    // ignored by select.
    int i, n = ctrlBounds.CheckedItems.Count;
    for( i=0; i<n; i++ )
      ctrlBounds.CheckedItems[i].Checked = false;

    // Choosing a boundary point discards any custom point.
    if( listViewCustom.Items.Count > 0 )
      listViewCustom.Clear();

    eventManager.ActionPerformed( CommandsAndStates.StartpointSelect, point );
  }

  public void TriggerSelect( int point )
  {
    if( point >= 0 )
    {
      ListView ctrlBounds = GetBoundaryArea();
      // Setting Checked raises ItemCheck, so this goes through select and SelectPoint, and the
      // listener is notified.
      ctrlBounds.Items[point].Checked = true;
    }
    else
    {
      // A negative point means a custom point. With 5 boundary points the entry is labelled "Point
      // 6". Only one custom entry is kept, so a later negative call while it exists changes
      // nothing.
      if( listViewCustom.Items.Count == 0 )
      {
        ListViewItem lvi = listViewCustom.Items.Add( "Point "+(GetBoundaryArea().Items.Count+1 ).ToString() );
        lvi.Checked = true;

        if( listViewAvailable.CheckedItems.Count >0 )
          listViewAvailable.CheckedItems[0].Checked = false;
      }
    }
  }

  public void SetBoundary( int points )
  {
    ListView ctrlBounds = GetBoundaryArea();
    ctrlBounds.Clear();

    if( points > 0 )
    {
      int i, n = points;
      for( i=0; i<n; i++ )
      {
        ListViewItem lvi = ctrlBounds.Items.Add( "Point "+(i+1).ToString() );
        lvi.Checked = false;
      }
      // Checking the first item fires ItemCheck, so loading a boundary at once selects point 0 and
      // notifies the listener. With zero or fewer points the list just stays empty.
      ctrlBounds.Items[0].Checked = true;
    }
  }

  public void SetText( string text )
  {
    StatusBar bar = GetStatusBar();
    bar.Text = text;
  }
	//--------------

  private void CustomActivate( bool activate )
  {
    // labelCustom.Enabled also serves as the on/off state that the button handler reads back to
    // toggle.
    labelCustom.Enabled = activate;

    if( activate )
      buttonCustom.Text = "De-activate";
    else
    {
      // When custom mode is switched off with a custom entry present, selection falls back to
      // boundary point 0, and SelectPoint then clears the custom list.
      if( listViewCustom.Items.Count > 0 )
        TriggerSelect( 0 );

      buttonCustom.Text = "Activate";
    }

    eventManager.ActionPerformed( CommandsAndStates.StartpointSelect, activate );
  }
	//--------------

  private ListView GetBoundaryArea()
  {
    return listViewAvailable;
  }
	//--------------

  private StatusBar GetStatusBar()
  {
    return statusBarStartpoint;
  }
	//--------------

	private void Resume()
	{
		// The cast selects the ActionPerformed overload that takes a Control.
		eventManager.ActionPerformed( CommandsAndStates.ResumeCommand, (Control)null );
	}
	#endregion service

	#region properties

  public Color PanelBackColor{
    get{return this.extendedPanelAvailable.BackColor;}
    set{
      this.extendedPanelAvailable.BackColor = value;
      // The list views are recoloured too, so they keep matching their panels.
      GetBoundaryArea().BackColor = value;

      this.extendedPanelCustom.BackColor = value;
      this.listViewCustom.BackColor = value;
    }
  }

  public CornerStyle PanelCornerStyle{
    get{return this.extendedPanelAvailable.CornerStyle;}
    set{
      this.extendedPanelAvailable.CornerStyle = value;
      this.extendedPanelCustom.CornerStyle = value;
    }
  }

  public override Color BackColor {
    get{return base.BackColor;}
    set{
			base.BackColor = value;
      // The status bar follows the control's own background.
      this.GetStatusBar().BackColor = value;
    }
  }
	#endregion properties

	#region events and action performed

	#region events dialog

	public void Close( object sender, System.EventArgs e )
	{
		Close();
	}
	//--------------

	private void Accept( object sender, System.EventArgs e )
	{
    ListView list = GetBoundaryArea();

		// OK first takes a checked boundary point, then a checked custom point reported as -1, and
		// otherwise behaves like Cancel.
		if( list.CheckedIndices.Count > 0 )
			Accept( list.CheckedIndices[0] );
    else
    {
      if( listViewCustom.CheckedIndices.Count > 0 )
        Accept( -1 );
      else
  			Close();
    }
	}
	//--------------

	private void select( object sender, System.Windows.Forms.ItemCheckEventArgs e )
	{
    // Only checks start a selection; unchecks come from SelectPoint or TriggerSelect clearing the
    // lists.
    if( e.NewValue == CheckState.Checked )
      SelectPoint( e.Index );
	}
	//--------------

  private void CustomActivate( object sender, System.EventArgs e )
  {
		CustomActivate( !labelCustom.Enabled );
  }
	//--------------

  public void MouseEntered(object sender, System.EventArgs e)
  {
    this.Focus();

  }

  public void Resume( object sender, System.EventArgs e )
  {
		Resume();
  }
	#endregion events dialog
	#endregion events and action performed
}
}
