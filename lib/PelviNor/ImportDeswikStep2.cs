/*
 * Lets the user pick which attribute holds the rock type, which of its values mean ore and which
 * mean waste, which attribute holds density, and the density unit, then writes these choices into
 * a shared ImportData object. The object comes from Initialize or, when that was not called, from
 * the UserData of the holder passed to InitializeData. LoadData fills both attribute lists from
 * the keys of RockTypeOptions and offers two density units. Selecting a rock attribute refills the
 * ore and waste lists with that attribute's values, and SaveData stores the selections as names
 * and indexes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    public class ImportDeswikStep2 : UserControl, IimportStep, IImportExportStep
    {
        /// <summary>
        /// Wraps a density unit so the combo box shows readable text through ToString, while
        /// SaveData reads the enum back from SelectedItem.
        /// </summary>
        private class DensityUnitInfo
        {
            public enum DensityUnitEnum
            {
                KiloPerCubicMeter,
                MetricTonPerCubicMeter
            }
            public DensityUnitEnum DensityUnit;
            public DensityUnitInfo(DensityUnitEnum unit)
            {
                DensityUnit = unit;
            }
            public override string ToString()
            {
                switch(DensityUnit)
                {
                    case DensityUnitEnum.KiloPerCubicMeter:
                        return "kg/cubic meter";
                    case DensityUnitEnum.MetricTonPerCubicMeter:
                        return "Metric ton/cubic meter";
                }
                return null;
            }
        }
        #region Constructor

        public ImportDeswikStep2()
        {
            InitializeComponent();
        }

        public void Initialize(ImportData importData)
        {
            ImportDataInfo = importData;
        }

        #endregion Constructor

        /// <summary>
        /// Import data handed over directly by Initialize; when it is null, ImportInfo.UserData is
        /// used instead.
        /// </summary>
        private ImportData ImportDataInfo;
        private ImportExportDataHolder ImportInfo;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxOptions;
        private System.Windows.Forms.Panel panelTasks;
        private System.Windows.Forms.Label labelDensityValue;
        private System.Windows.Forms.Label labelWasteValue;
        private System.Windows.Forms.Label labelOreValue;
        private System.Windows.Forms.Label labelRockpropertyAttribute;
        private System.Windows.Forms.ListBox listBoxRockAttributes;
        private System.Windows.Forms.ListBox listBoxOreValues;
        private System.Windows.Forms.ListBox listBoxDensityAttributesList;
        private System.Windows.Forms.ListBox listBoxWasteValuesList;
        private System.Windows.Forms.ComboBox comboBoxDensityUnit;
        private System.Windows.Forms.Label labelDensityUnit;

        //from interface IImportExportStep
        public void InitializeData(ImportExportDataHolder info)
        {
            ImportInfo = info;

            if (ImportDataInfo != null)
                info.UserData = ImportDataInfo;
        }

        /// <summary>
        /// Both attribute lists receive the same keys from RockTypeOptions. The density unit
        /// defaults to kg per cubic meter at index 0, which also keeps SelectedItem non-null when
        /// SaveData casts it.
        /// </summary>
        public void LoadData()
        {  
            FillRockAttributesList();
            FillDensityAttributesList();
            DensityUnitInfo info = new DensityUnitInfo(DensityUnitInfo.DensityUnitEnum.KiloPerCubicMeter);
            comboBoxDensityUnit.Items.Add(info);
            info = new DensityUnitInfo(DensityUnitInfo.DensityUnitEnum.MetricTonPerCubicMeter);
            comboBoxDensityUnit.Items.Add(info);
            comboBoxDensityUnit.SelectedIndex = 0;
        }

        public void SaveData()
        {
            // With nothing selected, a null name and an index of -1 are saved. The ore and waste
            // indexes point into the same value list of the chosen rock attribute; for values
            // {"ore", "waste"}, ore would be 0 and waste 1.
            ImportData importData = (ImportDataInfo != null) ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            
            // Rock Type
            importData.SelectedRockTypePropertyName = (string)listBoxRockAttributes.SelectedItem;
            importData.SpecifiedOreIndex = listBoxOreValues.SelectedIndex;
            importData.SpecifiedWasteIndex = listBoxWasteValuesList.SelectedIndex;

            // Density
            importData.SelectedDensityPropertyName = (string)listBoxDensityAttributesList.SelectedItem;
            // SelectedItem stays null until LoadData has filled and selected the combo box, so
            // SaveData relies on LoadData running first.
            DensityUnitInfo info = (DensityUnitInfo)comboBoxDensityUnit.SelectedItem;
            importData.DensityUnit = (ImportData.DensityUnitEnum)info.DensityUnit;
        }

        /// <summary>
        /// This page performs no checks: error is always empty and the result is always true.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
        
            if (String.IsNullOrEmpty(error))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Always returns 2 with an empty error.
        /// </summary>
        public int VerifyData(out string error)
        {
            error = "";
            if (String.IsNullOrEmpty(error))
                return 2;
            else
                return -1;
        }

        #region Methods

        /// <summary>
        /// Lists each RockTypeOptions key in the order the collection enumerates them; a null
        /// collection leaves the list empty.
        /// </summary>
        private void FillRockAttributesList()
        {

            //description attrmap keys
            ImportData importData = (ImportDataInfo != null) ? ImportDataInfo : (ImportData)ImportInfo.UserData;

            listBoxRockAttributes.Items.Clear();

            if (importData.RockTypeOptions != null)
            {
                foreach (KeyValuePair<string, List<string>> item in importData.RockTypeOptions)
                {
                    listBoxRockAttributes.Items.Add(item.Key);
                }
            }
        }
        private void FillDensityAttributesList()
        {
            ImportData importData = (ImportDataInfo != null) ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            listBoxDensityAttributesList.Items.Clear();
            if (importData.RockTypeOptions != null)
            {
                foreach (KeyValuePair<string, List<string>> item in importData.RockTypeOptions)
                {
                    listBoxDensityAttributesList.Items.Add(item.Key);
                }
            }
        }

        /// <summary>
        /// The attribute is a key taken from RockTypeOptions itself, so the lookup finds it, while
        /// null only clears the list. The first value is preselected, so an index is stored even if
        /// the user never clicks.
        /// </summary>
        private void FillOreValuesList(string oreAttribute)
        {
            ImportData importData = (ImportDataInfo != null) ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            listBoxOreValues.Items.Clear();

            if (oreAttribute != null)
            {
                List<string> attribMap = importData.RockTypeOptions[oreAttribute];
                for (int i = 0; i < attribMap.Count; i++)
                {
                    listBoxOreValues.Items.Add(attribMap[i]);
                }
                if (listBoxOreValues.Items.Count > 0)
                    listBoxOreValues.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Fills the waste list the same way as FillOreValuesList and from the same attribute
        /// values, so both lists start by selecting the first value.
        /// </summary>
        private void FillWasteValuesList(string wasteAttribute)
        {
            ImportData importData = (ImportDataInfo != null) ? ImportDataInfo : (ImportData)ImportInfo.UserData;
            listBoxWasteValuesList.Items.Clear();

            if (wasteAttribute != null)
            {
                List<string> attribMap = importData.RockTypeOptions[wasteAttribute];
                for (int i = 0; i < attribMap.Count; i++)
                {
                    listBoxWasteValuesList.Items.Add(attribMap[i]);
                }
                if (listBoxWasteValuesList.Items.Count > 0)
                    listBoxWasteValuesList.SelectedIndex = 0;
            }
        }

        #endregion Methods

        #region Eventhandler

        /// <summary>
        /// With no rock attribute selected, both value lists are disabled and cleared; otherwise
        /// both are refilled from the chosen attribute.
        /// </summary>
        private void listBoxRockAttributes_SelectedIndexChanged(object sender, EventArgs e)
        {
            listBoxOreValues.Enabled = listBoxWasteValuesList.Enabled = listBoxRockAttributes.SelectedIndex >= 0;
            string attribute = null;
            if (listBoxRockAttributes.SelectedIndex >= 0)
            {
                attribute = (string)listBoxRockAttributes.SelectedItem;
            }
            FillOreValuesList(attribute);
            FillWasteValuesList(attribute);
        }

        #endregion EventHandler

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ore and waste lists start disabled until a rock attribute is chosen, and the density
        /// unit combo starts empty until LoadData fills it.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.panelTasks = new System.Windows.Forms.Panel();
            this.listBoxDensityAttributesList = new System.Windows.Forms.ListBox();
            this.listBoxWasteValuesList = new System.Windows.Forms.ListBox();
            this.listBoxOreValues = new System.Windows.Forms.ListBox();
            this.listBoxRockAttributes = new System.Windows.Forms.ListBox();
            this.labelDensityValue = new System.Windows.Forms.Label();
            this.labelWasteValue = new System.Windows.Forms.Label();
            this.labelOreValue = new System.Windows.Forms.Label();
            this.labelRockpropertyAttribute = new System.Windows.Forms.Label();
            this.labelDensityUnit = new System.Windows.Forms.Label();
            this.comboBoxDensityUnit = new System.Windows.Forms.ComboBox();
            this.groupBoxOptions.SuspendLayout();
            this.panelTasks.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxOptions.Controls.Add(this.panelTasks);
            this.groupBoxOptions.Location = new System.Drawing.Point(2, 14);
            this.groupBoxOptions.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxOptions.Size = new System.Drawing.Size(444, 356);
            this.groupBoxOptions.TabIndex = 12;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "Options";
            // 
            // panelTasks
            // 
            this.panelTasks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTasks.AutoScroll = true;
            this.panelTasks.Controls.Add(this.comboBoxDensityUnit);
            this.panelTasks.Controls.Add(this.labelDensityUnit);
            this.panelTasks.Controls.Add(this.listBoxDensityAttributesList);
            this.panelTasks.Controls.Add(this.listBoxWasteValuesList);
            this.panelTasks.Controls.Add(this.listBoxOreValues);
            this.panelTasks.Controls.Add(this.listBoxRockAttributes);
            this.panelTasks.Controls.Add(this.labelDensityValue);
            this.panelTasks.Controls.Add(this.labelWasteValue);
            this.panelTasks.Controls.Add(this.labelOreValue);
            this.panelTasks.Controls.Add(this.labelRockpropertyAttribute);
            this.panelTasks.Location = new System.Drawing.Point(4, 17);
            this.panelTasks.Margin = new System.Windows.Forms.Padding(2);
            this.panelTasks.Name = "panelTasks";
            this.panelTasks.Size = new System.Drawing.Size(436, 335);
            this.panelTasks.TabIndex = 9;
            // 
            // listBoxDensityAttributesList
            // 
            this.listBoxDensityAttributesList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxDensityAttributesList.FormattingEnabled = true;
            this.listBoxDensityAttributesList.Location = new System.Drawing.Point(200, 234);
            this.listBoxDensityAttributesList.Name = "listBoxDensityAttributesList";
            this.listBoxDensityAttributesList.Size = new System.Drawing.Size(215, 69);
            this.listBoxDensityAttributesList.TabIndex = 19;
            // 
            // listBoxWasteValuesList
            // 
            this.listBoxWasteValuesList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxWasteValuesList.Enabled = false;
            this.listBoxWasteValuesList.FormattingEnabled = true;
            this.listBoxWasteValuesList.Location = new System.Drawing.Point(200, 157);
            this.listBoxWasteValuesList.Name = "listBoxWasteValuesList";
            this.listBoxWasteValuesList.Size = new System.Drawing.Size(215, 69);
            this.listBoxWasteValuesList.TabIndex = 18;
            // 
            // listBoxOreValues
            // 
            this.listBoxOreValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxOreValues.Enabled = false;
            this.listBoxOreValues.FormattingEnabled = true;
            this.listBoxOreValues.Location = new System.Drawing.Point(200, 80);
            this.listBoxOreValues.Name = "listBoxOreValues";
            this.listBoxOreValues.Size = new System.Drawing.Size(215, 69);
            this.listBoxOreValues.TabIndex = 17;
            // 
            // listBoxRockAttributes
            // 
            this.listBoxRockAttributes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxRockAttributes.FormattingEnabled = true;
            this.listBoxRockAttributes.Location = new System.Drawing.Point(200, 3);
            this.listBoxRockAttributes.Name = "listBoxRockAttributes";
            this.listBoxRockAttributes.Size = new System.Drawing.Size(215, 69);
            this.listBoxRockAttributes.TabIndex = 10;
            this.listBoxRockAttributes.SelectedIndexChanged += new System.EventHandler(this.listBoxRockAttributes_SelectedIndexChanged);
            // 
            // labelDensityValue
            // 
            this.labelDensityValue.AutoSize = true;
            this.labelDensityValue.Location = new System.Drawing.Point(6, 234);
            this.labelDensityValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDensityValue.Name = "labelDensityValue";
            this.labelDensityValue.Size = new System.Drawing.Size(146, 13);
            this.labelDensityValue.TabIndex = 16;
            this.labelDensityValue.Text = "Select density attribute name:";
            // 
            // labelWasteValue
            // 
            this.labelWasteValue.AutoSize = true;
            this.labelWasteValue.Location = new System.Drawing.Point(6, 157);
            this.labelWasteValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelWasteValue.Name = "labelWasteValue";
            this.labelWasteValue.Size = new System.Drawing.Size(180, 13);
            this.labelWasteValue.TabIndex = 13;
            this.labelWasteValue.Text = "Select which value represents waste";
            // 
            // labelOreValue
            // 
            this.labelOreValue.AutoSize = true;
            this.labelOreValue.Location = new System.Drawing.Point(6, 80);
            this.labelOreValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelOreValue.Name = "labelOreValue";
            this.labelOreValue.Size = new System.Drawing.Size(167, 13);
            this.labelOreValue.TabIndex = 11;
            this.labelOreValue.Text = "Select which value represents ore";
            // 
            // labelRockpropertyAttribute
            // 
            this.labelRockpropertyAttribute.AutoSize = true;
            this.labelRockpropertyAttribute.Location = new System.Drawing.Point(6, 3);
            this.labelRockpropertyAttribute.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelRockpropertyAttribute.Name = "labelRockpropertyAttribute";
            this.labelRockpropertyAttribute.Size = new System.Drawing.Size(175, 13);
            this.labelRockpropertyAttribute.TabIndex = 9;
            this.labelRockpropertyAttribute.Text = "Select rock property attribute name:";
            // 
            // labelDensityUnit
            // 
            this.labelDensityUnit.AutoSize = true;
            this.labelDensityUnit.Location = new System.Drawing.Point(6, 311);
            this.labelDensityUnit.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDensityUnit.Name = "labelDensityUnit";
            this.labelDensityUnit.Size = new System.Drawing.Size(65, 13);
            this.labelDensityUnit.TabIndex = 20;
            this.labelDensityUnit.Text = "Density unit:";
            // 
            // comboBoxDensityUnit
            // 
            this.comboBoxDensityUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDensityUnit.FormattingEnabled = true;
            this.comboBoxDensityUnit.Location = new System.Drawing.Point(200, 308);
            this.comboBoxDensityUnit.Name = "comboBoxDensityUnit";
            this.comboBoxDensityUnit.Size = new System.Drawing.Size(215, 21);
            this.comboBoxDensityUnit.TabIndex = 21;
            // 
            // ImportDeswikStep2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxOptions);
            this.Name = "ImportDeswikStep2";
            this.Size = new System.Drawing.Size(448, 372);
            this.groupBoxOptions.ResumeLayout(false);
            this.panelTasks.ResumeLayout(false);
            this.panelTasks.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
