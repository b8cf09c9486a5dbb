// Stand-in for ComponentOne's WinForms controls: the ribbon, its form and status bar
// (C1.Win.C1Ribbon), built on TabControl, ToolStrip, MenuStrip and StatusStrip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    // The tree only sets it from numbers.
    public enum VisualStyle { }

    public class C1RibbonForm : Form
    {
        public VisualStyle VisualStyleHolder { get; set; }
    }

    /// <summary>An entry of a ribbon group, application menu or status bar, shown by its own ToolStrip item.</summary>
    public abstract class RibbonItem : Component
    {
        private bool visible = true;

        internal RibbonItem(ToolStripItem item) { Item = item; }

        internal ToolStripItem Item { get; }

        public string Name { get => Item.Name; set => Item.Name = value; }
        public string Text { get => Item.Text; set => Item.Text = value; }
        public bool Visible { get => visible; set => Item.Visible = visible = value; }
    }

    public class RibbonButton : RibbonItem
    {
        private Image largeImage, smallImage;

        public RibbonButton() : base(new ToolStripButton { TextImageRelation = TextImageRelation.ImageAboveText })
        {
            Item.Click += (sender, e) => OnClick();
        }

        public event EventHandler Click;

        public bool Enabled { get => Item.Enabled; set => Item.Enabled = value; }
        public Image LargeImage { get => largeImage; set { largeImage = value; Item.Image = largeImage ?? smallImage; } }
        public Image SmallImage { get => smallImage; set { smallImage = value; Item.Image = largeImage ?? smallImage; } }

        internal virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A button that stays pressed or released; a click flips Pressed before Click is raised.</summary>
    public class RibbonToggleButton : RibbonButton
    {
        public bool Pressed { get => ((ToolStripButton)Item).Checked; set => ((ToolStripButton)Item).Checked = value; }

        internal override void OnClick()
        {
            Pressed = !Pressed;
            base.OnClick();
        }
    }

    public class RibbonLabel : RibbonItem
    {
        public RibbonLabel() : base(new ToolStripStatusLabel()) { }

        public int MinTextWidth { get; set; }
    }

    public class RibbonSeparator : RibbonItem
    {
        public RibbonSeparator() : base(new ToolStripSeparator()) { }
    }

    public class RibbonProgressBar : RibbonItem
    {
        public RibbonProgressBar() : base(new ToolStripProgressBar()) { }

        private ToolStripProgressBar Bar => (ToolStripProgressBar)Item;

        public int Step { get => Bar.Step; set => Bar.Step = value; }
        public int Value { get => Bar.Value; set => Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, value)); }
    }

    public class RibbonGroup : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonTab : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonApplicationMenu : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public int DropDownWidth { get; set; }
        public bool Win7Look { get; set; }
        public List<RibbonItem> LeftPaneItems { get; } = new List<RibbonItem>();
    }

    public class RibbonConfigToolBar : Component
    {
        public string Name { get; set; }
    }

    public class RibbonQat : Component
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// The application menu as a menu bar over one page per tab; each page is a toolbar with the
    /// groups' items, every group headed by its caption. Built when the control is created.
    /// </summary>
    public class C1Ribbon : Control, ISupportInitialize
    {
        public C1Ribbon() { Dock = DockStyle.Top; }

        public RibbonApplicationMenu ApplicationMenuHolder { get; set; }
        public RibbonConfigToolBar ConfigToolBarHolder { get; set; }
        public RibbonQat QatHolder { get; set; }
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        protected override Size DefaultSize => new Size(400, 120);

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Controls.Count > 0) return;
            var pages = new TabControl { Dock = DockStyle.Fill };
            foreach (RibbonTab tab in Tabs)
            {
                var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(32, 32) };
                foreach (RibbonGroup group in tab.Groups)
                {
                    if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    strip.Items.Add(new ToolStripLabel(group.Text) { ForeColor = SystemColors.GrayText });
                    foreach (RibbonItem item in group.Items) strip.Items.Add(item.Item);
                }
                var page = new TabPage(tab.Text);
                page.Controls.Add(strip);
                pages.TabPages.Add(page);
            }
            Controls.Add(pages);
            if (ApplicationMenuHolder != null)
            {
                var menu = new ToolStripMenuItem(ApplicationMenuHolder.Text);
                foreach (RibbonItem item in ApplicationMenuHolder.LeftPaneItems) menu.DropDownItems.Add(item.Item);
                var bar = new MenuStrip { Dock = DockStyle.Top };
                bar.Items.Add(menu);
                Controls.Add(bar);
            }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A status strip docked at the bottom that shows its LeftPaneItems.</summary>
    public class C1StatusBar : StatusStrip, ISupportInitialize
    {
        public List<RibbonItem> LeftPaneItems { get; } = new List<RibbonItem>();

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Items.Count > 0) return;
            foreach (RibbonItem item in LeftPaneItems) Items.Add(item.Item);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
