namespace PelviNor
{
    partial class ItemPropertyControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxLocation = new System.Windows.Forms.GroupBox();
            this.buttonBasePointApply = new System.Windows.Forms.Button();
            this.labelBasePoint = new System.Windows.Forms.Label();
            this.c1NumericEditBasePointZ = new C1.Win.C1Input.C1NumericEdit();
            this.labelBasePointZ = new System.Windows.Forms.Label();
            this.c1NumericEditBasePointY = new C1.Win.C1Input.C1NumericEdit();
            this.labelBasePointY = new System.Windows.Forms.Label();
            this.c1NumericEditBasePointX = new C1.Win.C1Input.C1NumericEdit();
            this.labelBasePointX = new System.Windows.Forms.Label();
            this.checkBoxShowBasePoint = new System.Windows.Forms.CheckBox();
            this.groupBoxResize = new System.Windows.Forms.GroupBox();
            this.panelResizeByAbsoluteSize = new System.Windows.Forms.Panel();
            this.checkBoxResizeAspectRatio = new System.Windows.Forms.CheckBox();
            this.c1NumericEditResizeZ = new C1.Win.C1Input.C1NumericEdit();
            this.labelResizeX = new System.Windows.Forms.Label();
            this.labelResizeZ = new System.Windows.Forms.Label();
            this.c1NumericEditResizeX = new C1.Win.C1Input.C1NumericEdit();
            this.c1NumericEditResizeY = new C1.Win.C1Input.C1NumericEdit();
            this.labelResizeY = new System.Windows.Forms.Label();
            this.c1NumericEditResizeByPercentage = new C1.Win.C1Input.C1NumericEdit();
            this.radioButtonResizeByAbsoluteSize = new System.Windows.Forms.RadioButton();
            this.buttonResizeApply = new System.Windows.Forms.Button();
            this.radioButtonResizeByPercentage = new System.Windows.Forms.RadioButton();
            this.checkBoxShowBoundingBox = new System.Windows.Forms.CheckBox();
            this.groupBoxViewing = new System.Windows.Forms.GroupBox();
            this.labelViewingRotation = new System.Windows.Forms.Label();
            this.c1NumericEditViewingRZ = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingRZ = new System.Windows.Forms.Label();
            this.c1NumericEditViewingRY = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingRY = new System.Windows.Forms.Label();
            this.c1NumericEditViewingRX = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingRX = new System.Windows.Forms.Label();
            this.labelViewingDisplacement = new System.Windows.Forms.Label();
            this.labelViewing = new System.Windows.Forms.Label();
            this.c1NumericEditViewingDZ = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingDZ = new System.Windows.Forms.Label();
            this.c1NumericEditViewingDY = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingDY = new System.Windows.Forms.Label();
            this.c1NumericEditViewingDX = new C1.Win.C1Input.C1NumericEdit();
            this.labelViewingDX = new System.Windows.Forms.Label();
            this.checkBoxShowCentrePoint = new System.Windows.Forms.CheckBox();
            this.groupBoxLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBasePointZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBasePointY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBasePointX)).BeginInit();
            this.groupBoxResize.SuspendLayout();
            this.panelResizeByAbsoluteSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditResizeZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditResizeX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditResizeY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditResizeByPercentage)).BeginInit();
            this.groupBoxViewing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDX)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxLocation
            // 
            this.groupBoxLocation.Controls.Add(this.buttonBasePointApply);
            this.groupBoxLocation.Controls.Add(this.labelBasePoint);
            this.groupBoxLocation.Controls.Add(this.c1NumericEditBasePointZ);
            this.groupBoxLocation.Controls.Add(this.labelBasePointZ);
            this.groupBoxLocation.Controls.Add(this.c1NumericEditBasePointY);
            this.groupBoxLocation.Controls.Add(this.labelBasePointY);
            this.groupBoxLocation.Controls.Add(this.c1NumericEditBasePointX);
            this.groupBoxLocation.Controls.Add(this.labelBasePointX);
            this.groupBoxLocation.Controls.Add(this.checkBoxShowBasePoint);
            this.groupBoxLocation.Location = new System.Drawing.Point(16, 8);
            this.groupBoxLocation.Name = "groupBoxLocation";
            this.groupBoxLocation.Size = new System.Drawing.Size(200, 120);
            this.groupBoxLocation.TabIndex = 0;
            this.groupBoxLocation.TabStop = false;
            this.groupBoxLocation.Text = "Location";
            // 
            // buttonBasePointApply
            // 
            this.buttonBasePointApply.Location = new System.Drawing.Point(119, 91);
            this.buttonBasePointApply.Name = "buttonBasePointApply";
            this.buttonBasePointApply.Size = new System.Drawing.Size(75, 23);
            this.buttonBasePointApply.TabIndex = 2;
            this.buttonBasePointApply.Text = "Apply";
            this.buttonBasePointApply.UseVisualStyleBackColor = true;
            // 
            // labelBasePoint
            // 
            this.labelBasePoint.AutoSize = true;
            this.labelBasePoint.Location = new System.Drawing.Point(6, 39);
            this.labelBasePoint.Name = "labelBasePoint";
            this.labelBasePoint.Size = new System.Drawing.Size(111, 13);
            this.labelBasePoint.TabIndex = 2;
            this.labelBasePoint.Text = "Change base point to:";
            // 
            // c1NumericEditBasePointZ
            // 
            this.c1NumericEditBasePointZ.Location = new System.Drawing.Point(151, 60);
            this.c1NumericEditBasePointZ.Name = "c1NumericEditBasePointZ";
            this.c1NumericEditBasePointZ.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditBasePointZ.TabIndex = 8;
            this.c1NumericEditBasePointZ.Tag = null;
            this.c1NumericEditBasePointZ.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelBasePointZ
            // 
            this.labelBasePointZ.AutoSize = true;
            this.labelBasePointZ.Location = new System.Drawing.Point(133, 63);
            this.labelBasePointZ.Name = "labelBasePointZ";
            this.labelBasePointZ.Size = new System.Drawing.Size(17, 13);
            this.labelBasePointZ.TabIndex = 7;
            this.labelBasePointZ.Text = "Z:";
            // 
            // c1NumericEditBasePointY
            // 
            this.c1NumericEditBasePointY.Location = new System.Drawing.Point(95, 60);
            this.c1NumericEditBasePointY.Name = "c1NumericEditBasePointY";
            this.c1NumericEditBasePointY.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditBasePointY.TabIndex = 6;
            this.c1NumericEditBasePointY.Tag = null;
            this.c1NumericEditBasePointY.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelBasePointY
            // 
            this.labelBasePointY.AutoSize = true;
            this.labelBasePointY.Location = new System.Drawing.Point(77, 63);
            this.labelBasePointY.Name = "labelBasePointY";
            this.labelBasePointY.Size = new System.Drawing.Size(17, 13);
            this.labelBasePointY.TabIndex = 5;
            this.labelBasePointY.Text = "Y:";
            // 
            // c1NumericEditBasePointX
            // 
            this.c1NumericEditBasePointX.Location = new System.Drawing.Point(39, 60);
            this.c1NumericEditBasePointX.Name = "c1NumericEditBasePointX";
            this.c1NumericEditBasePointX.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditBasePointX.TabIndex = 2;
            this.c1NumericEditBasePointX.Tag = null;
            this.c1NumericEditBasePointX.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelBasePointX
            // 
            this.labelBasePointX.AutoSize = true;
            this.labelBasePointX.Location = new System.Drawing.Point(21, 63);
            this.labelBasePointX.Name = "labelBasePointX";
            this.labelBasePointX.Size = new System.Drawing.Size(17, 13);
            this.labelBasePointX.TabIndex = 3;
            this.labelBasePointX.Text = "X:";
            // 
            // checkBoxShowBasePoint
            // 
            this.checkBoxShowBasePoint.AutoSize = true;
            this.checkBoxShowBasePoint.Location = new System.Drawing.Point(6, 19);
            this.checkBoxShowBasePoint.Name = "checkBoxShowBasePoint";
            this.checkBoxShowBasePoint.Size = new System.Drawing.Size(105, 17);
            this.checkBoxShowBasePoint.TabIndex = 2;
            this.checkBoxShowBasePoint.Text = "Show base point";
            this.checkBoxShowBasePoint.UseVisualStyleBackColor = true;
            // 
            // groupBoxResize
            // 
            this.groupBoxResize.Controls.Add(this.panelResizeByAbsoluteSize);
            this.groupBoxResize.Controls.Add(this.c1NumericEditResizeByPercentage);
            this.groupBoxResize.Controls.Add(this.radioButtonResizeByAbsoluteSize);
            this.groupBoxResize.Controls.Add(this.buttonResizeApply);
            this.groupBoxResize.Controls.Add(this.radioButtonResizeByPercentage);
            this.groupBoxResize.Controls.Add(this.checkBoxShowBoundingBox);
            this.groupBoxResize.Location = new System.Drawing.Point(16, 134);
            this.groupBoxResize.Name = "groupBoxResize";
            this.groupBoxResize.Size = new System.Drawing.Size(200, 168);
            this.groupBoxResize.TabIndex = 1;
            this.groupBoxResize.TabStop = false;
            this.groupBoxResize.Text = "Resize";
            // 
            // panelResizeByAbsoluteSize
            // 
            this.panelResizeByAbsoluteSize.Controls.Add(this.checkBoxResizeAspectRatio);
            this.panelResizeByAbsoluteSize.Controls.Add(this.c1NumericEditResizeZ);
            this.panelResizeByAbsoluteSize.Controls.Add(this.labelResizeX);
            this.panelResizeByAbsoluteSize.Controls.Add(this.labelResizeZ);
            this.panelResizeByAbsoluteSize.Controls.Add(this.c1NumericEditResizeX);
            this.panelResizeByAbsoluteSize.Controls.Add(this.c1NumericEditResizeY);
            this.panelResizeByAbsoluteSize.Controls.Add(this.labelResizeY);
            this.panelResizeByAbsoluteSize.Location = new System.Drawing.Point(6, 83);
            this.panelResizeByAbsoluteSize.Name = "panelResizeByAbsoluteSize";
            this.panelResizeByAbsoluteSize.Size = new System.Drawing.Size(188, 50);
            this.panelResizeByAbsoluteSize.TabIndex = 19;
            // 
            // checkBoxResizeAspectRatio
            // 
            this.checkBoxResizeAspectRatio.AutoSize = true;
            this.checkBoxResizeAspectRatio.Location = new System.Drawing.Point(18, 5);
            this.checkBoxResizeAspectRatio.Name = "checkBoxResizeAspectRatio";
            this.checkBoxResizeAspectRatio.Size = new System.Drawing.Size(109, 17);
            this.checkBoxResizeAspectRatio.TabIndex = 12;
            this.checkBoxResizeAspectRatio.Text = "Keep aspect ratio";
            this.checkBoxResizeAspectRatio.UseVisualStyleBackColor = true;
            // 
            // c1NumericEditResizeZ
            // 
            this.c1NumericEditResizeZ.Location = new System.Drawing.Point(145, 24);
            this.c1NumericEditResizeZ.Name = "c1NumericEditResizeZ";
            this.c1NumericEditResizeZ.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditResizeZ.TabIndex = 18;
            this.c1NumericEditResizeZ.Tag = null;
            this.c1NumericEditResizeZ.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelResizeX
            // 
            this.labelResizeX.AutoSize = true;
            this.labelResizeX.Location = new System.Drawing.Point(15, 27);
            this.labelResizeX.Name = "labelResizeX";
            this.labelResizeX.Size = new System.Drawing.Size(17, 13);
            this.labelResizeX.TabIndex = 14;
            this.labelResizeX.Text = "X:";
            // 
            // labelResizeZ
            // 
            this.labelResizeZ.AutoSize = true;
            this.labelResizeZ.Location = new System.Drawing.Point(127, 27);
            this.labelResizeZ.Name = "labelResizeZ";
            this.labelResizeZ.Size = new System.Drawing.Size(17, 13);
            this.labelResizeZ.TabIndex = 17;
            this.labelResizeZ.Text = "Z:";
            // 
            // c1NumericEditResizeX
            // 
            this.c1NumericEditResizeX.Location = new System.Drawing.Point(33, 24);
            this.c1NumericEditResizeX.Name = "c1NumericEditResizeX";
            this.c1NumericEditResizeX.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditResizeX.TabIndex = 13;
            this.c1NumericEditResizeX.Tag = null;
            this.c1NumericEditResizeX.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // c1NumericEditResizeY
            // 
            this.c1NumericEditResizeY.Location = new System.Drawing.Point(89, 24);
            this.c1NumericEditResizeY.Name = "c1NumericEditResizeY";
            this.c1NumericEditResizeY.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditResizeY.TabIndex = 16;
            this.c1NumericEditResizeY.Tag = null;
            this.c1NumericEditResizeY.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelResizeY
            // 
            this.labelResizeY.AutoSize = true;
            this.labelResizeY.Location = new System.Drawing.Point(71, 27);
            this.labelResizeY.Name = "labelResizeY";
            this.labelResizeY.Size = new System.Drawing.Size(17, 13);
            this.labelResizeY.TabIndex = 15;
            this.labelResizeY.Text = "Y:";
            // 
            // c1NumericEditResizeByPercentage
            // 
            this.c1NumericEditResizeByPercentage.Location = new System.Drawing.Point(109, 41);
            this.c1NumericEditResizeByPercentage.Name = "c1NumericEditResizeByPercentage";
            this.c1NumericEditResizeByPercentage.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditResizeByPercentage.TabIndex = 10;
            this.c1NumericEditResizeByPercentage.Tag = null;
            this.c1NumericEditResizeByPercentage.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // radioButtonResizeByAbsoluteSize
            // 
            this.radioButtonResizeByAbsoluteSize.AutoSize = true;
            this.radioButtonResizeByAbsoluteSize.Location = new System.Drawing.Point(6, 65);
            this.radioButtonResizeByAbsoluteSize.Name = "radioButtonResizeByAbsoluteSize";
            this.radioButtonResizeByAbsoluteSize.Size = new System.Drawing.Size(139, 17);
            this.radioButtonResizeByAbsoluteSize.TabIndex = 3;
            this.radioButtonResizeByAbsoluteSize.TabStop = true;
            this.radioButtonResizeByAbsoluteSize.Text = "By absolute size (meter):";
            this.radioButtonResizeByAbsoluteSize.UseVisualStyleBackColor = true;
            // 
            // buttonResizeApply
            // 
            this.buttonResizeApply.Location = new System.Drawing.Point(119, 139);
            this.buttonResizeApply.Name = "buttonResizeApply";
            this.buttonResizeApply.Size = new System.Drawing.Size(75, 23);
            this.buttonResizeApply.TabIndex = 9;
            this.buttonResizeApply.Text = "Apply";
            this.buttonResizeApply.UseVisualStyleBackColor = true;
            // 
            // radioButtonResizeByPercentage
            // 
            this.radioButtonResizeByPercentage.AutoSize = true;
            this.radioButtonResizeByPercentage.Location = new System.Drawing.Point(6, 42);
            this.radioButtonResizeByPercentage.Name = "radioButtonResizeByPercentage";
            this.radioButtonResizeByPercentage.Size = new System.Drawing.Size(97, 17);
            this.radioButtonResizeByPercentage.TabIndex = 2;
            this.radioButtonResizeByPercentage.TabStop = true;
            this.radioButtonResizeByPercentage.Text = "By percentage:";
            this.radioButtonResizeByPercentage.UseVisualStyleBackColor = true;
            this.radioButtonResizeByPercentage.CheckedChanged += new System.EventHandler(this.radioButtonResizeByPercentage_CheckedChanged);
            // 
            // checkBoxShowBoundingBox
            // 
            this.checkBoxShowBoundingBox.AutoSize = true;
            this.checkBoxShowBoundingBox.Location = new System.Drawing.Point(6, 19);
            this.checkBoxShowBoundingBox.Name = "checkBoxShowBoundingBox";
            this.checkBoxShowBoundingBox.Size = new System.Drawing.Size(120, 17);
            this.checkBoxShowBoundingBox.TabIndex = 3;
            this.checkBoxShowBoundingBox.Text = "Show bounding box";
            this.checkBoxShowBoundingBox.UseVisualStyleBackColor = true;
            // 
            // groupBoxViewing
            // 
            this.groupBoxViewing.Controls.Add(this.labelViewingRotation);
            this.groupBoxViewing.Controls.Add(this.c1NumericEditViewingRZ);
            this.groupBoxViewing.Controls.Add(this.labelViewingRZ);
            this.groupBoxViewing.Controls.Add(this.c1NumericEditViewingRY);
            this.groupBoxViewing.Controls.Add(this.labelViewingRY);
            this.groupBoxViewing.Controls.Add(this.c1NumericEditViewingRX);
            this.groupBoxViewing.Controls.Add(this.labelViewingRX);
            this.groupBoxViewing.Controls.Add(this.labelViewingDisplacement);
            this.groupBoxViewing.Controls.Add(this.labelViewing);
            this.groupBoxViewing.Controls.Add(this.c1NumericEditViewingDZ);
            this.groupBoxViewing.Controls.Add(this.labelViewingDZ);
            this.groupBoxViewing.Controls.Add(this.c1NumericEditViewingDY);
            this.groupBoxViewing.Controls.Add(this.labelViewingDY);
            this.groupBoxViewing.Controls.Add(this.c1NumericEditViewingDX);
            this.groupBoxViewing.Controls.Add(this.labelViewingDX);
            this.groupBoxViewing.Controls.Add(this.checkBoxShowCentrePoint);
            this.groupBoxViewing.Location = new System.Drawing.Point(16, 308);
            this.groupBoxViewing.Name = "groupBoxViewing";
            this.groupBoxViewing.Size = new System.Drawing.Size(200, 168);
            this.groupBoxViewing.TabIndex = 1;
            this.groupBoxViewing.TabStop = false;
            this.groupBoxViewing.Text = "Viewing position";
            // 
            // labelViewingRotation
            // 
            this.labelViewingRotation.AutoSize = true;
            this.labelViewingRotation.Location = new System.Drawing.Point(21, 112);
            this.labelViewingRotation.Name = "labelViewingRotation";
            this.labelViewingRotation.Size = new System.Drawing.Size(121, 13);
            this.labelViewingRotation.TabIndex = 23;
            this.labelViewingRotation.Text = "Rotation (angle) around:";
            // 
            // c1NumericEditViewingRZ
            // 
            this.c1NumericEditViewingRZ.Location = new System.Drawing.Point(151, 133);
            this.c1NumericEditViewingRZ.Name = "c1NumericEditViewingRZ";
            this.c1NumericEditViewingRZ.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditViewingRZ.TabIndex = 22;
            this.c1NumericEditViewingRZ.Tag = null;
            this.c1NumericEditViewingRZ.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelViewingRZ
            // 
            this.labelViewingRZ.AutoSize = true;
            this.labelViewingRZ.Location = new System.Drawing.Point(133, 136);
            this.labelViewingRZ.Name = "labelViewingRZ";
            this.labelViewingRZ.Size = new System.Drawing.Size(17, 13);
            this.labelViewingRZ.TabIndex = 21;
            this.labelViewingRZ.Text = "Z:";
            // 
            // c1NumericEditViewingRY
            // 
            this.c1NumericEditViewingRY.Location = new System.Drawing.Point(95, 133);
            this.c1NumericEditViewingRY.Name = "c1NumericEditViewingRY";
            this.c1NumericEditViewingRY.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditViewingRY.TabIndex = 20;
            this.c1NumericEditViewingRY.Tag = null;
            this.c1NumericEditViewingRY.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelViewingRY
            // 
            this.labelViewingRY.AutoSize = true;
            this.labelViewingRY.Location = new System.Drawing.Point(77, 136);
            this.labelViewingRY.Name = "labelViewingRY";
            this.labelViewingRY.Size = new System.Drawing.Size(17, 13);
            this.labelViewingRY.TabIndex = 19;
            this.labelViewingRY.Text = "Y:";
            // 
            // c1NumericEditViewingRX
            // 
            this.c1NumericEditViewingRX.Location = new System.Drawing.Point(39, 133);
            this.c1NumericEditViewingRX.Name = "c1NumericEditViewingRX";
            this.c1NumericEditViewingRX.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditViewingRX.TabIndex = 17;
            this.c1NumericEditViewingRX.Tag = null;
            this.c1NumericEditViewingRX.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelViewingRX
            // 
            this.labelViewingRX.AutoSize = true;
            this.labelViewingRX.Location = new System.Drawing.Point(21, 136);
            this.labelViewingRX.Name = "labelViewingRX";
            this.labelViewingRX.Size = new System.Drawing.Size(17, 13);
            this.labelViewingRX.TabIndex = 18;
            this.labelViewingRX.Text = "X:";
            // 
            // labelViewingDisplacement
            // 
            this.labelViewingDisplacement.AutoSize = true;
            this.labelViewingDisplacement.Location = new System.Drawing.Point(21, 61);
            this.labelViewingDisplacement.Name = "labelViewingDisplacement";
            this.labelViewingDisplacement.Size = new System.Drawing.Size(138, 13);
            this.labelViewingDisplacement.TabIndex = 16;
            this.labelViewingDisplacement.Text = "Displacement (meter) along:";
            // 
            // labelViewing
            // 
            this.labelViewing.AutoSize = true;
            this.labelViewing.Location = new System.Drawing.Point(6, 39);
            this.labelViewing.Name = "labelViewing";
            this.labelViewing.Size = new System.Drawing.Size(145, 13);
            this.labelViewing.TabIndex = 10;
            this.labelViewing.Text = "Position relative to base point";
            // 
            // c1NumericEditViewingDZ
            // 
            this.c1NumericEditViewingDZ.Location = new System.Drawing.Point(151, 80);
            this.c1NumericEditViewingDZ.Name = "c1NumericEditViewingDZ";
            this.c1NumericEditViewingDZ.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditViewingDZ.TabIndex = 15;
            this.c1NumericEditViewingDZ.Tag = null;
            this.c1NumericEditViewingDZ.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelViewingDZ
            // 
            this.labelViewingDZ.AutoSize = true;
            this.labelViewingDZ.Location = new System.Drawing.Point(133, 83);
            this.labelViewingDZ.Name = "labelViewingDZ";
            this.labelViewingDZ.Size = new System.Drawing.Size(17, 13);
            this.labelViewingDZ.TabIndex = 14;
            this.labelViewingDZ.Text = "Z:";
            // 
            // c1NumericEditViewingDY
            // 
            this.c1NumericEditViewingDY.Location = new System.Drawing.Point(95, 80);
            this.c1NumericEditViewingDY.Name = "c1NumericEditViewingDY";
            this.c1NumericEditViewingDY.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditViewingDY.TabIndex = 13;
            this.c1NumericEditViewingDY.Tag = null;
            this.c1NumericEditViewingDY.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelViewingDY
            // 
            this.labelViewingDY.AutoSize = true;
            this.labelViewingDY.Location = new System.Drawing.Point(77, 83);
            this.labelViewingDY.Name = "labelViewingDY";
            this.labelViewingDY.Size = new System.Drawing.Size(17, 13);
            this.labelViewingDY.TabIndex = 12;
            this.labelViewingDY.Text = "Y:";
            // 
            // c1NumericEditViewingDX
            // 
            this.c1NumericEditViewingDX.Location = new System.Drawing.Point(39, 80);
            this.c1NumericEditViewingDX.Name = "c1NumericEditViewingDX";
            this.c1NumericEditViewingDX.Size = new System.Drawing.Size(32, 20);
            this.c1NumericEditViewingDX.TabIndex = 9;
            this.c1NumericEditViewingDX.Tag = null;
            this.c1NumericEditViewingDX.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelViewingDX
            // 
            this.labelViewingDX.AutoSize = true;
            this.labelViewingDX.Location = new System.Drawing.Point(21, 83);
            this.labelViewingDX.Name = "labelViewingDX";
            this.labelViewingDX.Size = new System.Drawing.Size(17, 13);
            this.labelViewingDX.TabIndex = 11;
            this.labelViewingDX.Text = "X:";
            // 
            // checkBoxShowCentrePoint
            // 
            this.checkBoxShowCentrePoint.AutoSize = true;
            this.checkBoxShowCentrePoint.Location = new System.Drawing.Point(6, 19);
            this.checkBoxShowCentrePoint.Name = "checkBoxShowCentrePoint";
            this.checkBoxShowCentrePoint.Size = new System.Drawing.Size(112, 17);
            this.checkBoxShowCentrePoint.TabIndex = 4;
            this.checkBoxShowCentrePoint.Text = "Show centre point";
            this.checkBoxShowCentrePoint.UseVisualStyleBackColor = true;
            // 
            // ItemPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxResize);
            this.Controls.Add(this.groupBoxViewing);
            this.Controls.Add(this.groupBoxLocation);
            this.Name = "ItemPropertyControl";
            this.Size = new System.Drawing.Size(232, 480);
            this.groupBoxLocation.ResumeLayout(false);
            this.groupBoxLocation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBasePointZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBasePointY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditBasePointX)).EndInit();
            this.groupBoxResize.ResumeLayout(false);
            this.groupBoxResize.PerformLayout();
            this.panelResizeByAbsoluteSize.ResumeLayout(false);
            this.panelResizeByAbsoluteSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditResizeZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditResizeX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditResizeY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditResizeByPercentage)).EndInit();
            this.groupBoxViewing.ResumeLayout(false);
            this.groupBoxViewing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingRX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1NumericEditViewingDX)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxLocation;
        private System.Windows.Forms.CheckBox checkBoxShowBasePoint;
        private System.Windows.Forms.GroupBox groupBoxResize;
        private System.Windows.Forms.CheckBox checkBoxShowBoundingBox;
        private System.Windows.Forms.GroupBox groupBoxViewing;
        private System.Windows.Forms.CheckBox checkBoxShowCentrePoint;
        private System.Windows.Forms.Label labelBasePoint;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditBasePointZ;
        private System.Windows.Forms.Label labelBasePointZ;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditBasePointY;
        private System.Windows.Forms.Label labelBasePointY;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditBasePointX;
        private System.Windows.Forms.Label labelBasePointX;
        private System.Windows.Forms.Button buttonBasePointApply;
        private System.Windows.Forms.Button buttonResizeApply;
        private System.Windows.Forms.CheckBox checkBoxResizeAspectRatio;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditResizeByPercentage;
        private System.Windows.Forms.RadioButton radioButtonResizeByAbsoluteSize;
        private System.Windows.Forms.RadioButton radioButtonResizeByPercentage;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditResizeZ;
        private System.Windows.Forms.Label labelResizeZ;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditResizeY;
        private System.Windows.Forms.Label labelResizeY;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditResizeX;
        private System.Windows.Forms.Label labelResizeX;
        private System.Windows.Forms.Label labelViewingDisplacement;
        private System.Windows.Forms.Label labelViewing;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingDZ;
        private System.Windows.Forms.Label labelViewingDZ;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingDY;
        private System.Windows.Forms.Label labelViewingDY;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingDX;
        private System.Windows.Forms.Label labelViewingDX;
        private System.Windows.Forms.Label labelViewingRotation;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingRZ;
        private System.Windows.Forms.Label labelViewingRZ;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingRY;
        private System.Windows.Forms.Label labelViewingRY;
        private C1.Win.C1Input.C1NumericEdit c1NumericEditViewingRX;
        private System.Windows.Forms.Label labelViewingRX;
        private System.Windows.Forms.Panel panelResizeByAbsoluteSize;
    }
}
