namespace PelviNor
{
    partial class LayoutValidationForm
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
            this.panelBottomControls = new System.Windows.Forms.Panel();
            this.buttonApply = new C1.Win.C1Input.C1Button();
            this.buttonOk = new C1.Win.C1Input.C1Button();
            this.buttonCancel = new C1.Win.C1Input.C1Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.c1ButtonVerifyLayout = new C1.Win.C1Input.C1Button();
            this.buttonSetDevelopmentDirection = new C1.Win.C1Input.C1Button();
            this.buttonGaps = new C1.Win.C1Input.C1Button();
            this.panelBottomControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonApply)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCancel)).BeginInit();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1ButtonVerifyLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSetDevelopmentDirection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonGaps)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBottomControls
            // 
            this.panelBottomControls.Controls.Add(this.buttonApply);
            this.panelBottomControls.Controls.Add(this.buttonOk);
            this.panelBottomControls.Controls.Add(this.buttonCancel);
            this.panelBottomControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottomControls.Location = new System.Drawing.Point(0, 424);
            this.panelBottomControls.Name = "panelBottomControls";
            this.panelBottomControls.Size = new System.Drawing.Size(365, 32);
            this.panelBottomControls.TabIndex = 0;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonApply.Location = new System.Drawing.Point(188, 6);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(60, 23);
            this.buttonApply.TabIndex = 1;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Visible = false;
            this.buttonApply.Click += new System.EventHandler(this.ButtonApply_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(69, 5);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(113, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "Apply and close";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Visible = false;
            this.buttonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(287, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.c1ButtonVerifyLayout);
            this.panelMain.Controls.Add(this.buttonSetDevelopmentDirection);
            this.panelMain.Controls.Add(this.buttonGaps);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(365, 424);
            this.panelMain.TabIndex = 1;
            // 
            // c1ButtonVerifyLayout
            // 
            this.c1ButtonVerifyLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.c1ButtonVerifyLayout.Location = new System.Drawing.Point(92, 197);
            this.c1ButtonVerifyLayout.Name = "c1ButtonVerifyLayout";
            this.c1ButtonVerifyLayout.Size = new System.Drawing.Size(189, 45);
            this.c1ButtonVerifyLayout.TabIndex = 0;
            this.c1ButtonVerifyLayout.Text = "Verify layout";
            this.c1ButtonVerifyLayout.UseVisualStyleBackColor = true;
            this.c1ButtonVerifyLayout.Click += new System.EventHandler(this.c1ButtonVerifyLayout_Click);
            // 
            // buttonSetDevelopmentDirection
            // 
            this.buttonSetDevelopmentDirection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetDevelopmentDirection.Location = new System.Drawing.Point(92, 116);
            this.buttonSetDevelopmentDirection.Name = "buttonSetDevelopmentDirection";
            this.buttonSetDevelopmentDirection.Size = new System.Drawing.Size(189, 45);
            this.buttonSetDevelopmentDirection.TabIndex = 0;
            this.buttonSetDevelopmentDirection.Text = "Automatically set development direction";
            this.buttonSetDevelopmentDirection.UseVisualStyleBackColor = true;
            this.buttonSetDevelopmentDirection.Click += new System.EventHandler(this.buttonSetDevelopmentDirection_Click);
            // 
            // buttonGaps
            // 
            this.buttonGaps.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonGaps.Location = new System.Drawing.Point(92, 43);
            this.buttonGaps.Name = "buttonGaps";
            this.buttonGaps.Size = new System.Drawing.Size(189, 45);
            this.buttonGaps.TabIndex = 0;
            this.buttonGaps.Text = "Duplicate points and gaps";
            this.buttonGaps.UseVisualStyleBackColor = true;
            this.buttonGaps.Click += new System.EventHandler(this.ButtonGaps_Click);
            // 
            // LayoutValidationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBottomControls);
            this.Name = "LayoutValidationForm";
            this.Size = new System.Drawing.Size(365, 456);
            this.Load += new System.EventHandler(this.LayoutValidationForm_Load);
            this.panelBottomControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.buttonApply)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCancel)).EndInit();
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1ButtonVerifyLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonSetDevelopmentDirection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonGaps)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBottomControls;
        private C1.Win.C1Input.C1Button buttonOk;
        private C1.Win.C1Input.C1Button buttonCancel;
        private System.Windows.Forms.Panel panelMain;
        private C1.Win.C1Input.C1Button buttonGaps;
        private C1.Win.C1Input.C1Button buttonSetDevelopmentDirection;
        private C1.Win.C1Input.C1Button buttonApply;
        private C1.Win.C1Input.C1Button c1ButtonVerifyLayout;
    }
}
