// Stand-in for ComponentOne's WinForms controls: commands, links, toolbars, menus and context
// menus (C1.Win.C1Command), built on ToolStrip, MenuStrip and ContextMenuStrip.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    /// <summary>
    /// Keeps WinForms strip items in step with command objects. Every property set on a C1Command
    /// raises its internal Changed event, and each C1CommandLink forwards that event as its own.
    /// C1ToolBar and C1MainMenu each wrap a ToolStrip and a LinkBar, which creates items only once
    /// the control is created. After that, the LinkBar rebuilds the whole strip when its link
    /// collection changes or when a link gains or loses its delimiter or its menu command. Any
    /// other link change only updates that link's item through LinkItems.Update. Menu drop-downs
    /// are refilled from the menu's links each time they open, and a context menu is filled when it
    /// is shown. Clicking an item calls C1Command.Invoke, which does nothing for a disabled
    /// command. Otherwise it toggles Checked first when CheckAutoToggle is set, then raises Click
    /// with the link.
    /// </summary>
    public delegate void ClickEventHandler(object sender, ClickEventArgs e);

    // Takes the same arguments as ClickEventHandler, so one handler can serve both events.
    public delegate void CheckedChangedEventHandler(object sender, ClickEventArgs e);

    public class ClickEventArgs : EventArgs
    {
        public ClickEventArgs(C1CommandLink callerLink) { CallerLink = callerLink; }

        /// <summary>The link that was clicked, or null when the command changed without one.</summary>
        public C1CommandLink CallerLink { get; }
    }

    [Flags]
    public enum ButtonLookFlags { Text = 1, Image = 2 }

    [Flags]
    public enum CustomizeOptionsFlags { AllowSelection = 1, AllowInteract = 2, AllowUserButton = 4 }

    public enum VisualStyle { Office2007Blue }

    /// <summary>An action shown by the links of toolbars and menus; every change updates them.</summary>
    public class C1Command : Component
    {
        private string text = "", toolTipText, shortcutText;
        private Image image, iconImage;
        private Icon icon;
        private int imageIndex = -1;
        private bool isChecked, enabled = true, visible = true;

        public event ClickEventHandler Click;
        public event CheckedChangedEventHandler CheckedChanged;
        internal event EventHandler Changed;

        internal C1CommandHolder Holder { get; set; }

        public string Name { get; set; }
        public bool CheckAutoToggle { get; set; }
        public string Text { get => text; set { text = value; OnChanged(); } }
        public string ToolTipText { get => toolTipText; set { toolTipText = value; OnChanged(); } }
        public string ShortcutText { get => shortcutText; set { shortcutText = value; OnChanged(); } }
        public Image Image { get => image; set { image = value; OnChanged(); } }
        public Icon Icon { get => icon; set { icon = value; iconImage = value?.ToBitmap(); OnChanged(); } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; OnChanged(); } }
        public bool Enabled { get => enabled; set { enabled = value; OnChanged(); } }
        public bool Visible { get => visible; set { visible = value; OnChanged(); } }
        public bool Checked { get => isChecked; set => SetChecked(value, null); }

        /// <summary>Image, then Icon, then the holder's ImageList entry at ImageIndex.</summary>
        internal Image DisplayImage
        {
            get
            {
                if (image != null || iconImage != null) return image ?? iconImage;
                ImageList list = Holder?.ImageList;
                return list != null && imageIndex >= 0 && imageIndex < list.Images.Count ? list.Images[imageIndex] : null;
            }
        }

        /// <summary>Runs the command for a clicked link: toggles it when CheckAutoToggle is set, then raises Click.</summary>
        internal void Invoke(C1CommandLink link)
        {
            if (!enabled) return;
            if (CheckAutoToggle) SetChecked(!isChecked, link);
            Click?.Invoke(this, new ClickEventArgs(link));
        }

        private void SetChecked(bool value, C1CommandLink link)
        {
            if (isChecked == value) return;
            isChecked = value;
            OnChanged();
            CheckedChanged?.Invoke(this, new ClickEventArgs(link));
        }

        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A command whose links open as a drop-down.</summary>
    public class C1CommandMenu : C1Command
    {
        public C1CommandLinks CommandLinks { get; } = new C1CommandLinks(null);
        public bool HideNonRecentLinks { get; set; }
        public bool ShowToolTips { get; set; }
    }

    public class C1ContextMenu : C1CommandMenu
    {
        public VisualStyle VisualStyleBase { get; set; }

        /// <summary>
        /// Pops the menu up at a point given in the control's coordinates. The popup is disposed at
        /// the first idle after it closes, once a clicked entry has run.
        /// </summary>
        public void ShowContextMenu(Control control, Point point)
        {
            var strip = new ContextMenuStrip { ShowItemToolTips = ShowToolTips };
            LinkItems.Fill(strip.Items, CommandLinks);
            EventHandler idle = null;
            idle = (sender, e) => { Application.Idle -= idle; strip.Dispose(); };
            strip.Closed += (sender, e) => Application.Idle += idle;
            strip.Show(control, point);
        }
    }

    /// <summary>Places a command on a toolbar or menu; Text and ToolTipText, when set, replace the command's.</summary>
    public class C1CommandLink : Component
    {
        private C1Command command;
        private string text, toolTipText;
        private ButtonLookFlags buttonLook;
        private bool delimiter;

        internal event EventHandler Changed;

        public C1Command Command
        {
            get => command;
            set
            {
                if (command != null) command.Changed -= CommandChanged;
                command = value;
                if (command != null) command.Changed += CommandChanged;
                CommandChanged(this, EventArgs.Empty);
            }
        }

        public string Text { get => string.IsNullOrEmpty(text) ? command?.Text : text; set { text = value; CommandChanged(this, EventArgs.Empty); } }
        public string ToolTipText { get => string.IsNullOrEmpty(toolTipText) ? command?.ToolTipText : toolTipText; set { toolTipText = value; CommandChanged(this, EventArgs.Empty); } }
        public ButtonLookFlags ButtonLook { get => buttonLook; set { buttonLook = value; CommandChanged(this, EventArgs.Empty); } }

        /// <summary>Draws a separator before this link.</summary>
        public bool Delimiter { get => delimiter; set { delimiter = value; CommandChanged(this, EventArgs.Empty); } }

        public int SortOrder { get; set; }

        private void CommandChanged(object sender, EventArgs e) => Changed?.Invoke(this, e);
    }

    public class C1CommandLinks : Collection<C1CommandLink>
    {
        private readonly Action changed;

        internal C1CommandLinks(Action changed) { this.changed = changed; }

        public void AddRange(C1CommandLink[] links)
        {
            foreach (C1CommandLink link in links) Items.Add(link);
            changed?.Invoke();
        }

        protected override void InsertItem(int index, C1CommandLink item) { base.InsertItem(index, item); changed?.Invoke(); }
        protected override void SetItem(int index, C1CommandLink item) { base.SetItem(index, item); changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); changed?.Invoke(); }
    }

    public class C1Commands : Collection<C1Command>
    {
        private readonly C1CommandHolder holder;

        internal C1Commands(C1CommandHolder holder) { this.holder = holder; }

        protected override void InsertItem(int index, C1Command item) { item.Holder = holder; base.InsertItem(index, item); }
    }

    /// <summary>Owns the commands of a form or control and the ImageList their ImageIndex refers to.</summary>
    public class C1CommandHolder : Component, ISupportInitialize
    {
        public C1CommandHolder() { Commands = new C1Commands(this); }

        public C1Commands Commands { get; }
        public ImageList ImageList { get; set; }
        public Control Owner { get; set; }

        /// <summary>Shows the menu where the control is released with the right mouse button.</summary>
        public void SetC1ContextMenu(Control control, C1ContextMenu menu)
        {
            control.MouseUp += (sender, e) => { if (e.Button == MouseButtons.Right) menu.ShowContextMenu(control, e.Location); };
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A row of link buttons; links that open menus become split buttons.</summary>
    public class C1ToolBar : Control
    {
        private readonly ToolStrip strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System };
        private readonly LinkBar bar;

        public C1ToolBar()
        {
            bar = new LinkBar(strip, true);
            Controls.Add(strip);
        }

        public C1CommandHolder CommandHolder { get; set; }
        public C1CommandLinks CommandLinks => bar.Links;
        public CustomizeOptionsFlags CustomizeOptions { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        protected override Size DefaultSize => new Size(100, 25);

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            bar.Build();
            FitWidth();
        }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            FitWidth();
        }

        /// <summary>Docked at a side, the bar is as wide as its buttons, as the real toolbar sizes itself.</summary>
        private void FitWidth()
        {
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                Width = strip.Items.Cast<ToolStripItem>().Where(i => i.Available).Sum(i => i.GetPreferredSize(Size.Empty).Width + i.Margin.Horizontal) + strip.Padding.Horizontal + 4;
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            strip.BackColor = BackColor;
        }
    }

    /// <summary>A menu bar whose links open their commands' menus.</summary>
    public class C1MainMenu : Control
    {
        private readonly MenuStrip strip = new MenuStrip { Dock = DockStyle.Fill };
        private readonly LinkBar bar;

        public C1MainMenu()
        {
            bar = new LinkBar(strip, false);
            Controls.Add(strip);
        }

        public C1CommandHolder CommandHolder { get; set; }
        public C1CommandLinks CommandLinks => bar.Links;

        protected override Size DefaultSize => new Size(100, 24);

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            bar.Build();
        }
    }

    /// <summary>A panel that holds toolbars, docked at the top unless told otherwise.</summary>
    public class C1CommandDock : Panel, ISupportInitialize
    {
        public C1CommandDock() { Dock = DockStyle.Top; }

        public int Id { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Keeps a ToolStrip's items in step with a link collection, once the owner is created.</summary>
    internal sealed class LinkBar
    {
        private readonly ToolStrip strip;
        private readonly bool toolBar;
        private readonly Dictionary<C1CommandLink, (ToolStripItem Item, ToolStripSeparator Separator, bool Menu)> shown =
            new Dictionary<C1CommandLink, (ToolStripItem, ToolStripSeparator, bool)>();
        private bool built;

        internal LinkBar(ToolStrip strip, bool toolBar)
        {
            this.strip = strip;
            this.toolBar = toolBar;
            Links = new C1CommandLinks(Rebuild);
        }

        internal C1CommandLinks Links { get; }

        internal void Build()
        {
            if (built) return;
            built = true;
            Rebuild();
        }

        private void Rebuild()
        {
            if (!built) return;
            foreach (C1CommandLink link in shown.Keys) link.Changed -= LinkChanged;
            shown.Clear();
            strip.SuspendLayout();
            LinkItems.Clear(strip.Items);
            foreach (C1CommandLink link in Links)
            {
                ToolStripSeparator separator = link.Delimiter ? new ToolStripSeparator() : null;
                if (separator != null) strip.Items.Add(separator);
                ToolStripItem item = LinkItems.Create(link, toolBar);
                strip.Items.Add(item);
                shown[link] = (item, separator, link.Command is C1CommandMenu);
                link.Changed += LinkChanged;
                if (separator != null) separator.Visible = LinkItems.Shown(link);
            }
            strip.ResumeLayout();
        }

        private void LinkChanged(object sender, EventArgs e)
        {
            C1CommandLink link = (C1CommandLink)sender;
            var (item, separator, menu) = shown[link];
            if (link.Delimiter != (separator != null) || (link.Command is C1CommandMenu) != menu)
            {
                Rebuild();
                return;
            }
            LinkItems.Update(item, link, toolBar);
            if (separator != null) separator.Visible = LinkItems.Shown(link);
        }
    }

    /// <summary>Turns links into ToolStrip items.</summary>
    internal static class LinkItems
    {
        internal static void Clear(ToolStripItemCollection items)
        {
            var old = new List<ToolStripItem>();
            foreach (ToolStripItem item in items) old.Add(item);
            items.Clear();
            old.ForEach(item => item.Dispose());
        }

        /// <summary>Replaces the items with fresh menu entries for the links.</summary>
        internal static void Fill(ToolStripItemCollection items, C1CommandLinks links)
        {
            Clear(items);
            foreach (C1CommandLink link in links)
            {
                if (link.Delimiter) items.Add(new ToolStripSeparator());
                items.Add(Create(link, false));
            }
        }

        /// <summary>A button (toolbar) or menu entry (menu); a menu command gets a drop-down filled each time it opens.</summary>
        internal static ToolStripItem Create(C1CommandLink link, bool toolBar)
        {
            ToolStripItem item;
            if (link.Command is C1CommandMenu menu)
            {
                ToolStripDropDownItem drop;
                if (toolBar)
                {
                    var split = new ToolStripSplitButton();
                    split.ButtonClick += (sender, e) => link.Command?.Invoke(link);
                    drop = split;
                }
                else drop = new ToolStripMenuItem();
                Fill(drop.DropDownItems, menu.CommandLinks);
                drop.DropDownOpening += (sender, e) => Fill(drop.DropDownItems, menu.CommandLinks);
                item = drop;
            }
            else
            {
                item = toolBar ? new ToolStripButton() : (ToolStripItem)new ToolStripMenuItem();
                item.Click += (sender, e) => link.Command?.Invoke(link);
            }
            item.AutoToolTip = false;
            Update(item, link, toolBar);
            return item;
        }

        internal static bool Shown(C1CommandLink link) => link.Command != null && link.Command.Visible;

        /// <summary>Copies text, image, tooltip and the Enabled, Visible and Checked states onto the item.</summary>
        internal static void Update(ToolStripItem item, C1CommandLink link, bool toolBar)
        {
            C1Command command = link.Command;
            item.Text = link.Text ?? "";
            item.ToolTipText = link.ToolTipText ?? item.Text;
            item.Image = command?.DisplayImage;
            item.Enabled = command != null && command.Enabled;
            // Visible, not Available: Mono loses an item hidden through Available before it joins its strip.
            item.Visible = Shown(link);
            ButtonLookFlags look = link.ButtonLook;
            bool image = item.Image != null && (look == 0 || (look & ButtonLookFlags.Image) != 0);
            bool text = !image || (look == 0 ? !toolBar : (look & ButtonLookFlags.Text) != 0);
            item.DisplayStyle = image && text ? ToolStripItemDisplayStyle.ImageAndText
                : image ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            if (item is ToolStripButton button) button.Checked = command != null && command.Checked;
            if (item is ToolStripMenuItem entry)
            {
                entry.Checked = command != null && command.Checked;
                entry.ShortcutKeyDisplayString = command?.ShortcutText;
            }
        }
    }
}
