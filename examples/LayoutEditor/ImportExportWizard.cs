/*
 * A small wizard over the import or export formats the DeveloperGUI hands out: the first page
 * lists the formats, then each of the chosen format's steps shows the control made by its
 * CreateStepCallback. Next (Finish on the last step) verifies and saves the step's data and runs
 * its PerformStepCallback; the step's result message is shown below, and a failed step stays.
 * Back shows the step before, or the format list again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace LayoutEditor
{
    public class ImportExportWizard : Form
    {
        public delegate void StepDoneDelegate(string message);

        /// <summary>
        /// Raised with the result message of each step performed.
        /// </summary>
        public event StepDoneDelegate StepDone;

        public readonly ListBox FormatList = new ListBox { Dock = DockStyle.Fill };
        public readonly Label Message = new Label { Dock = DockStyle.Bottom, Height = 60 };
        public readonly Button ButtonBack = new Button { Text = "< Back" };
        public readonly Button ButtonNext = new Button { Text = "Next >" };
        public readonly Button ButtonFinish = new Button { Text = "Finish" };
        public readonly Button ButtonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        private readonly Panel page = new Panel { Dock = DockStyle.Fill };
        private readonly Label description = new Label { Dock = DockStyle.Bottom, Height = 40 };
        private readonly List<IImportExportStep> steps = new List<IImportExportStep>();
        private ImportExportFormat format;
        // -1 while the format list is shown
        private int step = -1;

        public ImportExportWizard(string title, List<ImportExportFormat> formats)
        {
            Text = title;
            ClientSize = new Size(620, 520);
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = ButtonCancel;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { ButtonCancel, ButtonFinish, ButtonNext, ButtonBack });
            Controls.Add(page);
            Controls.Add(Message);
            Controls.Add(buttons);

            FormatList.Items.AddRange(formats.ToArray());
            FormatList.SelectedIndexChanged += (sender, e) => description.Text = (FormatList.SelectedItem as ImportExportFormat)?.Description;
            if (formats.Count > 0)
                FormatList.SelectedIndex = 0;
            ButtonBack.Click += (sender, e) => ShowPage(step - 1);
            ButtonNext.Click += (sender, e) => PerformStep();
            ButtonFinish.Click += (sender, e) => PerformStep();
            FormClosed += (sender, e) => steps.ForEach(s => ((Control)s).Dispose());
            ShowPage(-1);
        }

        /// <summary>
        /// The control of the step shown, null on the format list.
        /// </summary>
        public Control StepControl
        {
            get { return step < 0 ? null : (Control)steps[step]; }
        }

        /// <summary>
        /// Shows the format list (-1) or a step of the chosen format, making its control the first
        /// time it is shown.
        /// </summary>
        private void ShowPage(int index)
        {
            page.Controls.Clear();
            step = index;
            if (step < 0)
            {
                steps.ForEach(s => ((Control)s).Dispose());
                steps.Clear();
                page.Controls.Add(FormatList);
                page.Controls.Add(description);
            }
            else
            {
                if (step == steps.Count)
                {
                    IImportExportStep created = format.CreateStepCallback(format, step);
                    created.InitializeData(format.DataHolder);
                    steps.Add(created);
                }
                steps[step].LoadData();
                Control control = (Control)steps[step];
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
            }
            bool last = step >= 0 && step == format.Steps - 1;
            ButtonBack.Enabled = step >= 0;
            ButtonNext.Enabled = !last;
            ButtonFinish.Enabled = last;
        }

        /// <summary>
        /// On the format list, takes the chosen format; on a step, verifies, saves and performs it
        /// and goes on to the next step, or closes after the last.
        /// </summary>
        private void PerformStep()
        {
            if (step < 0)
            {
                format = FormatList.SelectedItem as ImportExportFormat;
                if (format != null)
                    ShowPage(0);
                return;
            }
            string error;
            if (!steps[step].Verify(out error))
            {
                Message.Text = error;
                return;
            }
            steps[step].SaveData();
            bool done = format.PerformStepCallback(format.DataHolder, format, step, out error);
            Message.Text = string.IsNullOrEmpty(error)
                ? string.Format("{0}, step {1} of {2}: {3}", format.Title, step + 1, format.Steps, done ? "done." : "failed.")
                : error;
            StepDone?.Invoke(Message.Text);
            if (!done)
                return;
            if (step + 1 < format.Steps)
                ShowPage(step + 1);
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
