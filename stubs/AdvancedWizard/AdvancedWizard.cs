// Stand-in for the AdvancedWizard control library (namespaces AdvancedWizardControl.*): a wizard
// that shows one AdvancedWizardPage at a time above a bar of Back/Next/Finish/Cancel/Help buttons
// and raises Back, Next, Finish, Cancel and PageChanged. Only members the tree uses are present.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AdvancedWizardControl.EventArguments;
using AdvancedWizardControl.WizardPages;

namespace AdvancedWizardControl.Enums
{
    /// <summary>The tree only assigns default(ButtonLayoutKind); it has no effect here.</summary>
    public enum ButtonLayoutKind { }
}

namespace AdvancedWizardControl.EventArguments
{
    /// <summary>Raised by Next; a handler may change the index of the page shown next.</summary>
    public class WizardEventArgs : EventArgs
    {
        internal WizardEventArgs(int nextPageIndex) { NextPageIndex = nextPageIndex; }

        public int NextPageIndex { get; set; }
    }

    /// <summary>Raised by PageChanged after the new page is shown (see AdvancedWizard.CurrentPage).</summary>
    public class WizardPageChangedEventArgs : EventArgs
    {
        internal WizardPageChangedEventArgs() { }
    }
}

namespace AdvancedWizardControl.WizardPages
{
    /// <summary>A wizard page; when Header is set it paints a band with title, subtitle and image.</summary>
    public class AdvancedWizardPage : Panel
    {
        internal const int HeaderHeight = 64;

        public AdvancedWizardPage()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public bool Header { get; set; } = true;
        public Color HeaderBackgroundColor { get; set; } = Color.White;
        public Font HeaderFont { get; set; }
        public Image HeaderImage { get; set; }
        public bool HeaderImageVisible { get; set; } = true;
        public string HeaderTitle { get; set; } = "";
        public string SubTitle { get; set; } = "";
        public Font SubTitleFont { get; set; }

        /// <summary>Index in WizardPages shown by Back; Next records the page it came from here.</summary>
        public int PreviousPage { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!Header) return;
            Graphics g = e.Graphics;
            var band = new Rectangle(0, 0, Width, HeaderHeight);
            using (var brush = new SolidBrush(HeaderBackgroundColor)) g.FillRectangle(brush, band);
            g.DrawLine(SystemPens.ControlDark, 0, band.Bottom - 1, Width, band.Bottom - 1);

            int textRight = Width - 8;
            if (HeaderImageVisible && HeaderImage != null)
            {
                int h = Math.Min(HeaderImage.Height, HeaderHeight - 8);
                int w = HeaderImage.Height > 0 ? HeaderImage.Width * h / HeaderImage.Height : 0;
                g.DrawImage(HeaderImage, new Rectangle(Width - w - 6, (HeaderHeight - h) / 2, w, h));
                textRight = Width - w - 12;
            }
            Font title = HeaderFont ?? new Font(Font, FontStyle.Bold);
            Font sub = SubTitleFont ?? Font;
            var flags = TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
            TextRenderer.DrawText(g, HeaderTitle, title, new Rectangle(12, 8, textRight - 12, title.Height), ForeColor, flags);
            TextRenderer.DrawText(g, SubTitle, sub, new Rectangle(24, 14 + title.Height, textRight - 24, HeaderHeight - 16 - title.Height),
                ForeColor, TextFormatFlags.Left | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            if (HeaderFont == null) title.Dispose();
        }
    }
}

namespace AdvancedWizardControl.Wizard
{
    public class AdvancedWizard : UserControl
    {
        private readonly Panel buttonBar = new Panel { Dock = DockStyle.Bottom, Height = 40 };
        private readonly Button backButton = new Button { Text = "< Back" };
        private readonly Button nextButton = new Button { Text = "Next >" };
        private readonly Button finishButton = new Button { Text = "&Finish" };
        private readonly Button cancelButton = new Button { Text = "&Cancel" };
        private readonly Button helpButton = new Button { Text = "&Help" };
        private int currentIndex = -1;
        private bool backEnabled = true, nextEnabled = true, finishEnabled = true;
        private bool finishVisible = true, helpVisible, finishPage, touchScreen;
        private FlatStyle flatStyle = FlatStyle.Standard;

        public event EventHandler Back;
        public event EventHandler<WizardEventArgs> Next;
        public event EventHandler Finish;
        public event EventHandler Cancel;
        public event EventHandler<WizardPageChangedEventArgs> PageChanged;

        public AdvancedWizard()
        {
            buttonBar.Controls.AddRange(new Control[] { helpButton, backButton, nextButton, finishButton, cancelButton });
            backButton.Click += (s, e) => ClickBack();
            nextButton.Click += (s, e) => ClickNext();
            finishButton.Click += (s, e) => Finish?.Invoke(this, EventArgs.Empty);
            cancelButton.Click += (s, e) => Cancel?.Invoke(this, EventArgs.Empty);
            helpButton.Click += (s, e) => OnHelpRequested(new HelpEventArgs(MousePosition));
            buttonBar.Resize += (s, e) => ArrangeButtons();
            Controls.Add(buttonBar);
            UpdateButtons();
        }

        /// <summary>Pages in navigation order; each is also added to Controls when shown.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<AdvancedWizardPage> WizardPages { get; } = new List<AdvancedWizardPage>();

        public AdvancedWizardPage CurrentPage =>
            currentIndex >= 0 && currentIndex < WizardPages.Count ? WizardPages[currentIndex] : null;

        public string BackButtonText { get => backButton.Text; set => backButton.Text = value; }
        public string NextButtonText { get => nextButton.Text; set => nextButton.Text = value; }
        public string FinishButtonText { get => finishButton.Text; set => finishButton.Text = value; }
        public string CancelButtonText { get => cancelButton.Text; set => cancelButton.Text = value; }
        public string HelpButtonText { get => helpButton.Text; set => helpButton.Text = value; }

        public bool BackButtonEnabled { get => backEnabled; set { backEnabled = value; UpdateButtons(); } }
        public bool NextButtonEnabled { get => nextEnabled; set { nextEnabled = value; UpdateButtons(); } }
        public bool FinishButtonEnabled { get => finishEnabled; set { finishEnabled = value; UpdateButtons(); } }

        /// <summary>Shows the Finish button.</summary>
        public bool FinishButton { get => finishVisible; set { finishVisible = value; UpdateButtons(); } }

        /// <summary>Shows the Help button; it raises HelpRequested.</summary>
        public bool HelpButton { get => helpVisible; set { helpVisible = value; UpdateButtons(); } }

        /// <summary>When set, the current page is the last step: Next is disabled.</summary>
        public bool CurrentPageIsFinishPage { get => finishPage; set { finishPage = value; UpdateButtons(); } }

        public bool ButtonsVisible { get => buttonBar.Visible; set => buttonBar.Visible = value; }

        public Enums.ButtonLayoutKind ButtonLayout { get; set; }

        public FlatStyle FlatStyle { get => flatStyle; set { flatStyle = value; UpdateButtons(); } }

        /// <summary>When set, Enter acts as Next (or Finish on a finish page) and Escape as Cancel.</summary>
        public bool ProcessKeys { get; set; }

        /// <summary>When set, the buttons are drawn larger for touch input.</summary>
        public bool TouchScreen { get => touchScreen; set { touchScreen = value; ArrangeButtons(); } }

        /// <summary>Does what the Next button does: raises Next, then shows the page it selects.</summary>
        public void ClickNext()
        {
            if (WizardPages.Count == 0) return;
            int from = currentIndex < 0 ? 0 : currentIndex;
            var args = new WizardEventArgs(from + 1);
            Next?.Invoke(this, args);
            if (args.NextPageIndex >= 0 && args.NextPageIndex < WizardPages.Count && args.NextPageIndex != from)
            {
                WizardPages[args.NextPageIndex].PreviousPage = from;
                ShowPage(args.NextPageIndex);
            }
        }

        private void ClickBack()
        {
            AdvancedWizardPage page = CurrentPage;
            Back?.Invoke(this, EventArgs.Empty);
            if (page != null && page.PreviousPage >= 0 && page.PreviousPage < WizardPages.Count && page.PreviousPage != currentIndex)
                ShowPage(page.PreviousPage);
        }

        protected override void OnLoad(EventArgs e)
        {
            if (currentIndex < 0 && WizardPages.Count > 0) ShowPage(0);
            base.OnLoad(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // The button bar must be docked before any page that fills the rest.
            if (e.Control != buttonBar) buttonBar.SendToBack();
            if (e.Control is AdvancedWizardPage page && currentIndex >= 0) page.Visible = page == CurrentPage;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (ProcessKeys && keyData == Keys.Enter)
            {
                if (finishPage && finishVisible && finishEnabled) finishButton.PerformClick();
                else if (nextButton.Enabled) ClickNext();
                return true;
            }
            if (ProcessKeys && keyData == Keys.Escape)
            {
                cancelButton.PerformClick();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void ShowPage(int index)
        {
            currentIndex = index;
            AdvancedWizardPage current = WizardPages[index];
            if (!Controls.Contains(current))
            {
                current.Dock = DockStyle.Fill;
                Controls.Add(current);
            }
            foreach (AdvancedWizardPage p in WizardPages) p.Visible = p == current;
            current.BringToFront();
            backEnabled = index > 0;
            nextEnabled = index < WizardPages.Count - 1;
            UpdateButtons();
            PageChanged?.Invoke(this, new WizardPageChangedEventArgs());
        }

        private void UpdateButtons()
        {
            backButton.Enabled = backEnabled && currentIndex > 0;
            nextButton.Enabled = nextEnabled && !finishPage;
            finishButton.Visible = finishVisible;
            finishButton.Enabled = finishEnabled;
            helpButton.Visible = helpVisible;
            foreach (Control c in buttonBar.Controls) ((Button)c).FlatStyle = flatStyle;
            ArrangeButtons();
        }

        private void ArrangeButtons()
        {
            Size size = touchScreen ? new Size(110, 44) : new Size(75, 23);
            buttonBar.Height = size.Height + 16;
            int x = buttonBar.ClientSize.Width - 8, y = 8;
            foreach (Button b in new[] { cancelButton, finishButton, nextButton, backButton })
            {
                if (b == finishButton && !finishVisible) continue;
                x -= size.Width;
                b.SetBounds(x, y, size.Width, size.Height);
                x -= 6;
            }
            helpButton.SetBounds(8, y, size.Width, size.Height);
        }
    }
}
