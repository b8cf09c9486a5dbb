namespace PelviNor
{
    partial class LightingControl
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
            this.extendedPanelLighting = new ExtendedPanel.ExtendedPanel();
            this.radioButtonInfinateViewpoint = new System.Windows.Forms.RadioButton();
            this.radioButtonLocalViewpoint = new System.Windows.Forms.RadioButton();
            this.radioButtonPositionalLightSource = new System.Windows.Forms.RadioButton();
            this.radioButtonDirectionalLightSource = new System.Windows.Forms.RadioButton();
            this.radioButtonFlat = new System.Windows.Forms.RadioButton();
            this.radioButtonSmooth = new System.Windows.Forms.RadioButton();
            this.button1 = new System.Windows.Forms.Button();
            this.textBoxLightSpecularB = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxLightSpecularG = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxLightSpecularR = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxLightDiffuseB = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxLightDiffuseG = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxLightDiffuseR = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxLightAmbientB = new System.Windows.Forms.TextBox();
            this.labelLightAmbientB = new System.Windows.Forms.Label();
            this.textBoxLightAmbientG = new System.Windows.Forms.TextBox();
            this.labelLightAmbientG = new System.Windows.Forms.Label();
            this.textBoxLightAmbientR = new System.Windows.Forms.TextBox();
            this.labelLightAmbientR = new System.Windows.Forms.Label();
            this.labelLightAmbient = new System.Windows.Forms.Label();
            this.textBoxPositionZ = new System.Windows.Forms.TextBox();
            this.labelPositionZ = new System.Windows.Forms.Label();
            this.textBoxPositionY = new System.Windows.Forms.TextBox();
            this.labelPositionY = new System.Windows.Forms.Label();
            this.textBoxPositionX = new System.Windows.Forms.TextBox();
            this.labelPositionX = new System.Windows.Forms.Label();
            this.labelLighting = new System.Windows.Forms.Label();
            this.checkBoxLighting = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.extendedPanelLighting.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // extendedPanelLighting
            // 
            this.extendedPanelLighting.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelLighting.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelLighting.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelLighting.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelLighting.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelLighting.Controls.Add(this.button1);
            this.extendedPanelLighting.Controls.Add(this.panel3);
            this.extendedPanelLighting.Controls.Add(this.panel2);
            this.extendedPanelLighting.Controls.Add(this.panel1);
            this.extendedPanelLighting.Controls.Add(this.textBoxLightSpecularB);
            this.extendedPanelLighting.Controls.Add(this.label5);
            this.extendedPanelLighting.Controls.Add(this.textBoxLightSpecularG);
            this.extendedPanelLighting.Controls.Add(this.label6);
            this.extendedPanelLighting.Controls.Add(this.textBoxLightSpecularR);
            this.extendedPanelLighting.Controls.Add(this.label7);
            this.extendedPanelLighting.Controls.Add(this.label8);
            this.extendedPanelLighting.Controls.Add(this.textBoxLightDiffuseB);
            this.extendedPanelLighting.Controls.Add(this.label1);
            this.extendedPanelLighting.Controls.Add(this.textBoxLightDiffuseG);
            this.extendedPanelLighting.Controls.Add(this.label2);
            this.extendedPanelLighting.Controls.Add(this.textBoxLightDiffuseR);
            this.extendedPanelLighting.Controls.Add(this.label3);
            this.extendedPanelLighting.Controls.Add(this.label4);
            this.extendedPanelLighting.Controls.Add(this.textBoxLightAmbientB);
            this.extendedPanelLighting.Controls.Add(this.labelLightAmbientB);
            this.extendedPanelLighting.Controls.Add(this.textBoxLightAmbientG);
            this.extendedPanelLighting.Controls.Add(this.labelLightAmbientG);
            this.extendedPanelLighting.Controls.Add(this.textBoxLightAmbientR);
            this.extendedPanelLighting.Controls.Add(this.labelLightAmbientR);
            this.extendedPanelLighting.Controls.Add(this.labelLightAmbient);
            this.extendedPanelLighting.Controls.Add(this.textBoxPositionZ);
            this.extendedPanelLighting.Controls.Add(this.labelPositionZ);
            this.extendedPanelLighting.Controls.Add(this.textBoxPositionY);
            this.extendedPanelLighting.Controls.Add(this.labelPositionY);
            this.extendedPanelLighting.Controls.Add(this.textBoxPositionX);
            this.extendedPanelLighting.Controls.Add(this.labelPositionX);
            this.extendedPanelLighting.Controls.Add(this.labelLighting);
            this.extendedPanelLighting.Controls.Add(this.checkBoxLighting);
            this.extendedPanelLighting.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelLighting.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelLighting.Location = new System.Drawing.Point(16, 16);
            this.extendedPanelLighting.Name = "extendedPanelLighting";
            this.extendedPanelLighting.ShowCaption = false;
            this.extendedPanelLighting.Size = new System.Drawing.Size(264, 223);
            this.extendedPanelLighting.TabIndex = 4;
            // 
            // radioButtonInfinateViewpoint
            // 
            this.radioButtonInfinateViewpoint.AutoSize = true;
            this.radioButtonInfinateViewpoint.Location = new System.Drawing.Point(107, 3);
            this.radioButtonInfinateViewpoint.Name = "radioButtonInfinateViewpoint";
            this.radioButtonInfinateViewpoint.Size = new System.Drawing.Size(104, 17);
            this.radioButtonInfinateViewpoint.TabIndex = 48;
            this.radioButtonInfinateViewpoint.TabStop = true;
            this.radioButtonInfinateViewpoint.Text = "Infinite viewpoint";
            this.radioButtonInfinateViewpoint.UseVisualStyleBackColor = true;
            // 
            // radioButtonLocalViewpoint
            // 
            this.radioButtonLocalViewpoint.AutoSize = true;
            this.radioButtonLocalViewpoint.Location = new System.Drawing.Point(3, 3);
            this.radioButtonLocalViewpoint.Name = "radioButtonLocalViewpoint";
            this.radioButtonLocalViewpoint.Size = new System.Drawing.Size(99, 17);
            this.radioButtonLocalViewpoint.TabIndex = 47;
            this.radioButtonLocalViewpoint.TabStop = true;
            this.radioButtonLocalViewpoint.Text = "Local viewpoint";
            this.radioButtonLocalViewpoint.UseVisualStyleBackColor = true;
            // 
            // radioButtonPositionalLightSource
            // 
            this.radioButtonPositionalLightSource.AutoSize = true;
            this.radioButtonPositionalLightSource.Location = new System.Drawing.Point(106, 3);
            this.radioButtonPositionalLightSource.Name = "radioButtonPositionalLightSource";
            this.radioButtonPositionalLightSource.Size = new System.Drawing.Size(92, 17);
            this.radioButtonPositionalLightSource.TabIndex = 46;
            this.radioButtonPositionalLightSource.TabStop = true;
            this.radioButtonPositionalLightSource.Text = "Positional light";
            this.radioButtonPositionalLightSource.UseVisualStyleBackColor = true;
            // 
            // radioButtonDirectionalLightSource
            // 
            this.radioButtonDirectionalLightSource.AutoSize = true;
            this.radioButtonDirectionalLightSource.Location = new System.Drawing.Point(3, 3);
            this.radioButtonDirectionalLightSource.Name = "radioButtonDirectionalLightSource";
            this.radioButtonDirectionalLightSource.Size = new System.Drawing.Size(97, 17);
            this.radioButtonDirectionalLightSource.TabIndex = 45;
            this.radioButtonDirectionalLightSource.TabStop = true;
            this.radioButtonDirectionalLightSource.Text = "Directional light";
            this.radioButtonDirectionalLightSource.UseVisualStyleBackColor = true;
            // 
            // radioButtonFlat
            // 
            this.radioButtonFlat.AutoSize = true;
            this.radioButtonFlat.Location = new System.Drawing.Point(133, 3);
            this.radioButtonFlat.Name = "radioButtonFlat";
            this.radioButtonFlat.Size = new System.Drawing.Size(105, 17);
            this.radioButtonFlat.TabIndex = 44;
            this.radioButtonFlat.TabStop = true;
            this.radioButtonFlat.Text = "Flat shade model";
            this.radioButtonFlat.UseVisualStyleBackColor = true;
            // 
            // radioButtonSmooth
            // 
            this.radioButtonSmooth.AutoSize = true;
            this.radioButtonSmooth.Location = new System.Drawing.Point(3, 3);
            this.radioButtonSmooth.Name = "radioButtonSmooth";
            this.radioButtonSmooth.Size = new System.Drawing.Size(124, 17);
            this.radioButtonSmooth.TabIndex = 43;
            this.radioButtonSmooth.TabStop = true;
            this.radioButtonSmooth.Text = "Smooth shade model";
            this.radioButtonSmooth.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(186, 197);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 42;
            this.button1.Text = "Apply";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBoxLightSpecularB
            // 
            this.textBoxLightSpecularB.Location = new System.Drawing.Point(232, 129);
            this.textBoxLightSpecularB.Name = "textBoxLightSpecularB";
            this.textBoxLightSpecularB.Size = new System.Drawing.Size(24, 20);
            this.textBoxLightSpecularB.TabIndex = 41;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(215, 132);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 13);
            this.label5.TabIndex = 40;
            this.label5.Text = "B:";
            // 
            // textBoxLightSpecularG
            // 
            this.textBoxLightSpecularG.Location = new System.Drawing.Point(185, 129);
            this.textBoxLightSpecularG.Name = "textBoxLightSpecularG";
            this.textBoxLightSpecularG.Size = new System.Drawing.Size(24, 20);
            this.textBoxLightSpecularG.TabIndex = 39;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(168, 132);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(18, 13);
            this.label6.TabIndex = 38;
            this.label6.Text = "G:";
            // 
            // textBoxLightSpecularR
            // 
            this.textBoxLightSpecularR.Location = new System.Drawing.Point(138, 129);
            this.textBoxLightSpecularR.Name = "textBoxLightSpecularR";
            this.textBoxLightSpecularR.Size = new System.Drawing.Size(24, 20);
            this.textBoxLightSpecularR.TabIndex = 37;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(121, 132);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(18, 13);
            this.label7.TabIndex = 36;
            this.label7.Text = "R:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(17, 132);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(74, 13);
            this.label8.TabIndex = 35;
            this.label8.Text = "Specular light:";
            // 
            // textBoxLightDiffuseB
            // 
            this.textBoxLightDiffuseB.Location = new System.Drawing.Point(232, 106);
            this.textBoxLightDiffuseB.Name = "textBoxLightDiffuseB";
            this.textBoxLightDiffuseB.Size = new System.Drawing.Size(24, 20);
            this.textBoxLightDiffuseB.TabIndex = 34;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(215, 109);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 13);
            this.label1.TabIndex = 33;
            this.label1.Text = "B:";
            // 
            // textBoxLightDiffuseG
            // 
            this.textBoxLightDiffuseG.Location = new System.Drawing.Point(185, 106);
            this.textBoxLightDiffuseG.Name = "textBoxLightDiffuseG";
            this.textBoxLightDiffuseG.Size = new System.Drawing.Size(24, 20);
            this.textBoxLightDiffuseG.TabIndex = 32;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(168, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(18, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "G:";
            // 
            // textBoxLightDiffuseR
            // 
            this.textBoxLightDiffuseR.Location = new System.Drawing.Point(138, 106);
            this.textBoxLightDiffuseR.Name = "textBoxLightDiffuseR";
            this.textBoxLightDiffuseR.Size = new System.Drawing.Size(24, 20);
            this.textBoxLightDiffuseR.TabIndex = 30;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(121, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(18, 13);
            this.label3.TabIndex = 29;
            this.label3.Text = "R:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 109);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 13);
            this.label4.TabIndex = 28;
            this.label4.Text = "Diffuse light:";
            // 
            // textBoxLightAmbientB
            // 
            this.textBoxLightAmbientB.Location = new System.Drawing.Point(232, 83);
            this.textBoxLightAmbientB.Name = "textBoxLightAmbientB";
            this.textBoxLightAmbientB.Size = new System.Drawing.Size(24, 20);
            this.textBoxLightAmbientB.TabIndex = 27;
            // 
            // labelLightAmbientB
            // 
            this.labelLightAmbientB.AutoSize = true;
            this.labelLightAmbientB.Location = new System.Drawing.Point(215, 86);
            this.labelLightAmbientB.Name = "labelLightAmbientB";
            this.labelLightAmbientB.Size = new System.Drawing.Size(17, 13);
            this.labelLightAmbientB.TabIndex = 26;
            this.labelLightAmbientB.Text = "B:";
            // 
            // textBoxLightAmbientG
            // 
            this.textBoxLightAmbientG.Location = new System.Drawing.Point(185, 83);
            this.textBoxLightAmbientG.Name = "textBoxLightAmbientG";
            this.textBoxLightAmbientG.Size = new System.Drawing.Size(24, 20);
            this.textBoxLightAmbientG.TabIndex = 25;
            // 
            // labelLightAmbientG
            // 
            this.labelLightAmbientG.AutoSize = true;
            this.labelLightAmbientG.Location = new System.Drawing.Point(168, 86);
            this.labelLightAmbientG.Name = "labelLightAmbientG";
            this.labelLightAmbientG.Size = new System.Drawing.Size(18, 13);
            this.labelLightAmbientG.TabIndex = 24;
            this.labelLightAmbientG.Text = "G:";
            // 
            // textBoxLightAmbientR
            // 
            this.textBoxLightAmbientR.Location = new System.Drawing.Point(138, 83);
            this.textBoxLightAmbientR.Name = "textBoxLightAmbientR";
            this.textBoxLightAmbientR.Size = new System.Drawing.Size(24, 20);
            this.textBoxLightAmbientR.TabIndex = 23;
            // 
            // labelLightAmbientR
            // 
            this.labelLightAmbientR.AutoSize = true;
            this.labelLightAmbientR.Location = new System.Drawing.Point(121, 86);
            this.labelLightAmbientR.Name = "labelLightAmbientR";
            this.labelLightAmbientR.Size = new System.Drawing.Size(18, 13);
            this.labelLightAmbientR.TabIndex = 22;
            this.labelLightAmbientR.Text = "R:";
            // 
            // labelLightAmbient
            // 
            this.labelLightAmbient.AutoSize = true;
            this.labelLightAmbient.Location = new System.Drawing.Point(17, 86);
            this.labelLightAmbient.Name = "labelLightAmbient";
            this.labelLightAmbient.Size = new System.Drawing.Size(70, 13);
            this.labelLightAmbient.TabIndex = 21;
            this.labelLightAmbient.Text = "Ambient light:";
            // 
            // textBoxPositionZ
            // 
            this.textBoxPositionZ.Location = new System.Drawing.Point(232, 38);
            this.textBoxPositionZ.Name = "textBoxPositionZ";
            this.textBoxPositionZ.Size = new System.Drawing.Size(24, 20);
            this.textBoxPositionZ.TabIndex = 20;
            // 
            // labelPositionZ
            // 
            this.labelPositionZ.AutoSize = true;
            this.labelPositionZ.Location = new System.Drawing.Point(215, 41);
            this.labelPositionZ.Name = "labelPositionZ";
            this.labelPositionZ.Size = new System.Drawing.Size(17, 13);
            this.labelPositionZ.TabIndex = 19;
            this.labelPositionZ.Text = "Z:";
            // 
            // textBoxPositionY
            // 
            this.textBoxPositionY.Location = new System.Drawing.Point(185, 38);
            this.textBoxPositionY.Name = "textBoxPositionY";
            this.textBoxPositionY.Size = new System.Drawing.Size(24, 20);
            this.textBoxPositionY.TabIndex = 18;
            // 
            // labelPositionY
            // 
            this.labelPositionY.AutoSize = true;
            this.labelPositionY.Location = new System.Drawing.Point(168, 41);
            this.labelPositionY.Name = "labelPositionY";
            this.labelPositionY.Size = new System.Drawing.Size(17, 13);
            this.labelPositionY.TabIndex = 17;
            this.labelPositionY.Text = "Y:";
            // 
            // textBoxPositionX
            // 
            this.textBoxPositionX.Location = new System.Drawing.Point(138, 38);
            this.textBoxPositionX.Name = "textBoxPositionX";
            this.textBoxPositionX.Size = new System.Drawing.Size(24, 20);
            this.textBoxPositionX.TabIndex = 16;
            // 
            // labelPositionX
            // 
            this.labelPositionX.AutoSize = true;
            this.labelPositionX.Location = new System.Drawing.Point(121, 41);
            this.labelPositionX.Name = "labelPositionX";
            this.labelPositionX.Size = new System.Drawing.Size(17, 13);
            this.labelPositionX.TabIndex = 15;
            this.labelPositionX.Text = "X:";
            // 
            // labelLighting
            // 
            this.labelLighting.AutoSize = true;
            this.labelLighting.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLighting.Location = new System.Drawing.Point(16, 16);
            this.labelLighting.Name = "labelLighting";
            this.labelLighting.Size = new System.Drawing.Size(129, 15);
            this.labelLighting.TabIndex = 0;
            this.labelLighting.Text = "Colour and lighting";
            // 
            // checkBoxLighting
            // 
            this.checkBoxLighting.AutoSize = true;
            this.checkBoxLighting.Location = new System.Drawing.Point(20, 40);
            this.checkBoxLighting.Name = "checkBoxLighting";
            this.checkBoxLighting.Size = new System.Drawing.Size(95, 17);
            this.checkBoxLighting.TabIndex = 2;
            this.checkBoxLighting.Text = "Enable lighting";
            this.checkBoxLighting.UseVisualStyleBackColor = true;
            this.checkBoxLighting.CheckedChanged += new System.EventHandler(this.checkBoxLighting_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButtonSmooth);
            this.panel1.Controls.Add(this.radioButtonFlat);
            this.panel1.Location = new System.Drawing.Point(17, 155);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(244, 26);
            this.panel1.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButtonDirectionalLightSource);
            this.panel2.Controls.Add(this.radioButtonPositionalLightSource);
            this.panel2.Location = new System.Drawing.Point(17, 57);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(244, 26);
            this.panel2.TabIndex = 5;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.radioButtonLocalViewpoint);
            this.panel3.Controls.Add(this.radioButtonInfinateViewpoint);
            this.panel3.Location = new System.Drawing.Point(17, 181);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(244, 27);
            this.panel3.TabIndex = 5;
            // 
            // LightingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.extendedPanelLighting);
            this.Name = "LightingControl";
            this.extendedPanelLighting.ResumeLayout(false);
            this.extendedPanelLighting.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ExtendedPanel.ExtendedPanel extendedPanelLighting;
        private System.Windows.Forms.Label labelLighting;
        private System.Windows.Forms.CheckBox checkBoxLighting;
        private System.Windows.Forms.TextBox textBoxPositionZ;
        private System.Windows.Forms.Label labelPositionZ;
        private System.Windows.Forms.TextBox textBoxPositionY;
        private System.Windows.Forms.Label labelPositionY;
        private System.Windows.Forms.TextBox textBoxPositionX;
        private System.Windows.Forms.Label labelPositionX;
        private System.Windows.Forms.Label labelLightAmbient;
        private System.Windows.Forms.TextBox textBoxLightAmbientB;
        private System.Windows.Forms.Label labelLightAmbientB;
        private System.Windows.Forms.TextBox textBoxLightAmbientG;
        private System.Windows.Forms.Label labelLightAmbientG;
        private System.Windows.Forms.TextBox textBoxLightAmbientR;
        private System.Windows.Forms.Label labelLightAmbientR;
        private System.Windows.Forms.TextBox textBoxLightSpecularB;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxLightSpecularG;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxLightSpecularR;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxLightDiffuseB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxLightDiffuseG;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxLightDiffuseR;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.RadioButton radioButtonFlat;
        private System.Windows.Forms.RadioButton radioButtonSmooth;
        private System.Windows.Forms.RadioButton radioButtonDirectionalLightSource;
        private System.Windows.Forms.RadioButton radioButtonPositionalLightSource;
        private System.Windows.Forms.RadioButton radioButtonInfinateViewpoint;
        private System.Windows.Forms.RadioButton radioButtonLocalViewpoint;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
    }
}
