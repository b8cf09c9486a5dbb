/*
 * Shows import formats in a single-select list, where each item holds its format object in Tag.
 * Selecting an item puts that format's description in a read-only text box and raises
 * ImportItemSelectedEvent with it. Clearing the selection empties the text and raises the event
 * with null. SelectedFormat reads the same Tag on demand.
 */
using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelviNor
{
    public class ImportInfoControl : UserControl
    {
        private IContainer components;
        private Label labelSelectAction;
        private ListView listViewSelectAction;
        private GroupBox groupBoxDescription;
        private TextBox textBoxDescription;

        public delegate void ImportItemSelectedDelegate(ImportControlFormat item);

        // Событие - выбран элемент списка
        public event ImportItemSelectedDelegate ImportItemSelectedEvent;
        public ImportInfoControl()
        {
            InitializeComponent();
        }

        // Добавить доступный для обработки формат
        public void AddFormat(ImportControlFormat item)
        {
            // The list shows FormatName, while Tag keeps the format object that the selection code
            // casts back.
            listViewSelectAction.Items.Add(item.FormatName).Tag = item;
        }

        // Получить выбранный формат
        public ImportControlFormat SelectedFormat
        {
            get
            {
                ImportControlFormat item = null;
                // Returns null when nothing is selected; MultiSelect is off, so index 0 is the
                // only selection.
                if (listViewSelectAction.SelectedIndices.Count > 0)
                {
                    item = (ImportControlFormat)listViewSelectAction.SelectedItems[0].Tag;
                }

                return item;
            }
        }

        // Наступило событие выбора другого элемента списка - информируем слушателя и выводим описание выбранного формата
        private void listViewSelectAction_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (listViewSelectAction.SelectedIndices.Count > 0)
            {
                ImportControlFormat item = (ImportControlFormat)listViewSelectAction.SelectedItems[0].Tag;
                textBoxDescription.Text = item.Description;

                // Raised only when a listener is attached.
                if(ImportItemSelectedEvent != null)
                    ImportItemSelectedEvent(item);
            }
            else
            {
                // Switching from one item to another first fires SelectedIndexChanged for the
                // deselection, so listeners briefly receive null before the new format.
                textBoxDescription.Text = "";
                if (ImportItemSelectedEvent != null)
                    ImportItemSelectedEvent(null);
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            labelSelectAction = new Label();
            listViewSelectAction = new ListView();
            groupBoxDescription = new GroupBox();
            textBoxDescription = new TextBox();
            groupBoxDescription.SuspendLayout();
            SuspendLayout();
            // 
            // labelSelectAction
            // 
            labelSelectAction.AutoSize = true;
            labelSelectAction.Location = new Point(8, 16);
            labelSelectAction.Margin = new Padding(4, 0, 4, 0);
            labelSelectAction.Name = "labelSelectAction";
            labelSelectAction.Size = new Size(93, 17);
            labelSelectAction.TabIndex = 3;
            labelSelectAction.Text = "Select action:";
            // 
            // listViewSelectAction
            // 
            listViewSelectAction.Location = new Point(11, 37);
            listViewSelectAction.Margin = new Padding(4, 4, 4, 4);
            listViewSelectAction.MultiSelect = false;
            listViewSelectAction.Name = "listViewSelectAction";
            listViewSelectAction.Size = new Size(425, 160);
            listViewSelectAction.TabIndex = 4;
            listViewSelectAction.UseCompatibleStateImageBehavior = false;
            listViewSelectAction.View = System.Windows.Forms.View.List;
            listViewSelectAction.SelectedIndexChanged += new EventHandler(listViewSelectAction_SelectedIndexChanged);
            // 
            // groupBoxDescription
            // 
            groupBoxDescription.Controls.Add(textBoxDescription);
            groupBoxDescription.Location = new Point(11, 215);
            groupBoxDescription.Margin = new Padding(4, 4, 4, 4);
            groupBoxDescription.Name = "groupBoxDescription";
            groupBoxDescription.Padding = new Padding(4, 4, 4, 4);
            groupBoxDescription.Size = new Size(425, 130);
            groupBoxDescription.TabIndex = 5;
            groupBoxDescription.TabStop = false;
            groupBoxDescription.Text = "Description";
            // 
            // textBoxDescription
            // 
            textBoxDescription.BackColor = SystemColors.Control;
            textBoxDescription.BorderStyle = BorderStyle.None;
            textBoxDescription.Cursor = Cursors.Default;
            textBoxDescription.Location = new Point(8, 23);
            textBoxDescription.Margin = new Padding(4, 4, 4, 4);
            textBoxDescription.Multiline = true;
            textBoxDescription.Name = "textBoxDescription";
            textBoxDescription.ReadOnly = true;
            textBoxDescription.Size = new Size(409, 97);
            textBoxDescription.TabIndex = 1;
            // 
            // ImportInfoControl
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelSelectAction);
            Controls.Add(listViewSelectAction);
            Controls.Add(groupBoxDescription);
            Margin = new Padding(4, 4, 4, 4);
            Name = "ImportInfoControl";
            Size = new Size(460, 350);
            groupBoxDescription.ResumeLayout(false);
            groupBoxDescription.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
