// Janus.Windows.UI.CommandBars: a small stand-in for the Janus command bar controls (a commercial
// third-party Windows Forms library), written from the calls the reader GUI makes, on plain Windows Forms.
// The manager holds command definitions; a bar is a ToolStrip whose commands take every property they do
// not set themselves from the manager's command of the same Key; a rebar stacks its bars one row each.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// What a command shows as: Command = button (a drop-down when it has child commands), ToggleButton and
    /// CheckButton = button whose Checked flips on click, Label, Separator, TextBoxCommand = hosted TextBox,
    /// ComboBoxCommand = hosted UIComboBox.
    /// </summary>
    public enum CommandType
    {
        Command, ToggleButton, CheckButton, Label, Separator, TextBoxCommand, ComboBoxCommand
    }

    /// <summary>
    /// Text, image or both; Default shows both when there is an image, else the text.
    /// </summary>
    public enum CommandStyle
    {
        Default, Text, Image, TextImage
    }

    /// <summary>
    /// Side of the bar a command sits on: Near (left) or Far (right).
    /// </summary>
    public enum CommandAlignment
    {
        Near, Far
    }

    /// <summary>
    /// Handler of a command click.
    /// </summary>
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    /// <summary>
    /// Data of a command click.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        /// <summary>Creates the arguments for a command.</summary>
        public CommandEventArgs(UICommand command)
        {
            Command = command;
        }

        /// <summary>The clicked command instance (the bar's or the drop-down child).</summary>
        public UICommand Command { get; private set; }
    }

    /// <summary>
    /// Format styles of commands by state (stored only).
    /// </summary>
    public class CommandStateStyles
    {
        /// <summary>Format of disabled commands.</summary>
        public UIFormatStyle DisabledFormatStyle { get; private set; } = new UIFormatStyle();
    }

    /// <summary>
    /// Commands of a manager, a bar or a parent command; remembers who owns them.
    /// </summary>
    public class UICommandCollection : Collection<UICommand>
    {
        private readonly object owner;

        internal UICommandCollection(object owner)
        {
            this.owner = owner;
        }

        /// <summary>The first command with that Key, or null.</summary>
        internal UICommand this[string key]
        {
            get
            {
                foreach (UICommand c in this)
                {
                    if (c.Key == key)
                        return c;
                }
                return null;
            }
        }

        /// <summary>Adds the commands in order.</summary>
        public void AddRange(UICommand[] commands)
        {
            foreach (UICommand c in commands)
                Add(c);
        }

        /// <summary>Records the owner on the added command.</summary>
        protected override void InsertItem(int index, UICommand item)
        {
            item.Owner = owner;
            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// Holds the command definitions and the command bars of a form.
    /// </summary>
    public class UICommandManager : Component, ISupportInitialize
    {

        /// <summary>Creates the manager inside a container.</summary>
        public UICommandManager(IContainer container)
        {
            container.Add(this);
            Commands = new UICommandCollection(this);
            CommandBars = new List<UICommandBar>();
            CommandsStateStyles = new CommandStateStyles();
        }

        /// <summary>Command definitions, by Key.</summary>
        public UICommandCollection Commands { get; private set; }
        /// <summary>The bars the manager drives.</summary>
        public List<UICommandBar> CommandBars { get; private set; }
        /// <summary>Format styles by state (stored only).</summary>
        public CommandStateStyles CommandsStateStyles { get; private set; }
        // Designer settings that are only stored (the designer itself adds the rebars to the form).
        public Control ContainerControl { get; set; }
        public UIRebar TopRebar { get; set; }
        public UIRebar BottomRebar { get; set; }
        public UIRebar LeftRebar { get; set; }
        public UIRebar RightRebar { get; set; }
        public Guid Id { get; set; }
        public object Tag { get; set; }
        public InheritableBoolean AllowClose { get; set; }
        public InheritableBoolean AllowCustomize { get; set; }
        public bool AllowMerge { get; set; }
        public bool LockCommandBars { get; set; }
        public DropDownAnimation MenuAnimation { get; set; }
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public InheritableBoolean ShowAddRemoveButton { get; set; }
        public InheritableBoolean ShowCustomizeButton { get; set; }
        public bool ShowQuickCustomizeMenu { get; set; }
        public VisualStyle VisualStyle { get; set; }

        internal bool Initializing { get; private set; }

        /// <summary>Defers building the bars until EndInit.</summary>
        public void BeginInit()
        {
            Initializing = true;
        }

        /// <summary>Builds the items of the bars that have already finished their own initialisation.</summary>
        public void EndInit()
        {
            Initializing = false;
            foreach (UICommandBar bar in CommandBars)
            {
                if (!bar.Initializing)
                    bar.BuildItems();
            }
        }
    }

    /// <summary>
    /// A command: a definition in the manager, or a bar's (or drop-down's) instance of one.
    /// </summary>
    public class UICommand
    {
        private readonly List<ToolStripItem> items = new List<ToolStripItem>();
        private readonly UICommandCollection commands;
        private CommandType? commandType;
        private CommandStyle? commandStyle;
        private CommandAlignment? alignment;
        private InheritableBoolean isChecked;
        private InheritableBoolean enabled;
        private InheritableBoolean visible;
        private string text;
        private string toolTipText;
        private Image image;
        private int controlWidth;
        private ToolStripControlHost host;

        /// <summary>Creates a command with its Key.</summary>
        public UICommand(string key)
        {
            Key = key;
            commands = new UICommandCollection(this);
        }

        /// <summary>The key that links a bar command to its manager definition.</summary>
        public string Key { get; set; }
        /// <summary>Designer name.</summary>
        public string Name { get; set; }
        /// <summary>Initial value of a hosted text box.</summary>
        public object ControlValue { get; set; }
        // Designer settings that are only stored (cosmetic).
        public InheritableBoolean IsEditableControl { get; set; }

        internal object Owner { get; set; }

        /// <summary>Child commands; a command without its own shows its definition's.</summary>
        public UICommandCollection Commands
        {
            get
            {
                UICommand def = Definition;
                return commands.Count == 0 && def != null ? def.Commands : commands;
            }
        }

        /// <summary>Kind of item.</summary>
        public CommandType CommandType
        {
            get { return commandType.HasValue ? commandType.Value : Definition != null ? Definition.CommandType : CommandType.Command; }
            set { commandType = value; Changed(); }
        }

        /// <summary>Text, image or both.</summary>
        public CommandStyle CommandStyle
        {
            get { return commandStyle.HasValue ? commandStyle.Value : Definition != null ? Definition.CommandStyle : CommandStyle.Default; }
            set { commandStyle = value; Changed(); }
        }

        /// <summary>Near (left) or Far (right).</summary>
        public CommandAlignment Alignment
        {
            get { return alignment.HasValue ? alignment.Value : Definition != null ? Definition.Alignment : CommandAlignment.Near; }
            set { alignment = value; Changed(); }
        }

        /// <summary>Checked state (True or False once resolved).</summary>
        public InheritableBoolean Checked
        {
            get { return Resolve(isChecked, Definition != null ? Definition.Checked : InheritableBoolean.False); }
            set { isChecked = value; Changed(); }
        }

        /// <summary>Enabled state (True or False once resolved).</summary>
        public InheritableBoolean Enabled
        {
            get { return Resolve(enabled, Definition != null ? Definition.Enabled : InheritableBoolean.True); }
            set { enabled = value; Changed(); }
        }

        /// <summary>Visible state (True or False once resolved).</summary>
        public InheritableBoolean Visible
        {
            get { return Resolve(visible, Definition != null ? Definition.Visible : InheritableBoolean.True); }
            set { visible = value; Changed(); }
        }

        /// <summary>Caption.</summary>
        public string Text
        {
            get { return text ?? (Definition != null ? Definition.Text : null); }
            set { text = value; Changed(); }
        }

        /// <summary>Tool tip.</summary>
        public string ToolTipText
        {
            get { return toolTipText ?? (Definition != null ? Definition.ToolTipText : null); }
            set { toolTipText = value; Changed(); }
        }

        /// <summary>Icon.</summary>
        public Image Image
        {
            get { return image ?? (Definition != null ? Definition.Image : null); }
            set { image = value; Changed(); }
        }

        /// <summary>Width of a hosted text box or combo box (0 = default).</summary>
        public int ControlWidth
        {
            get { return controlWidth > 0 ? controlWidth : Definition != null ? Definition.ControlWidth : 0; }
            set { controlWidth = value; }
        }

        /// <summary>The TextBox of a TextBoxCommand.</summary>
        public TextBox GetTextBox()
        {
            if (host == null)
                host = new ToolStripControlHost(new TextBox());
            return (TextBox)host.Control;
        }

        /// <summary>The UIComboBox of a ComboBoxCommand.</summary>
        public UIComboBox GetUIComboBox()
        {
            if (host == null)
                host = new ToolStripControlHost(new UIComboBox());
            return (UIComboBox)host.Control;
        }

        private UICommandManager Manager
        {
            get
            {
                UICommandManager manager = Owner as UICommandManager;
                if (manager != null)
                    return manager;
                UICommandBar bar = Owner as UICommandBar;
                if (bar != null)
                    return bar.CommandManager;
                UICommand parent = Owner as UICommand;
                return parent != null ? parent.Manager : null;
            }
        }

        /// <summary>The manager's command of the same Key, when this is not that command itself.</summary>
        private UICommand Definition
        {
            get
            {
                UICommandManager manager = Manager;
                UICommand def = manager != null ? manager.Commands[Key] : null;
                return def == this ? null : def;
            }
        }

        private static InheritableBoolean Resolve(InheritableBoolean own, InheritableBoolean inherited)
        {
            return own != InheritableBoolean.Default ? own : inherited;
        }

        /// <summary>Shows a changed property on the command's items.</summary>
        private void Changed()
        {
            foreach (ToolStripItem item in items)
                Apply(item);
        }

        /// <summary>Creates the ToolStrip item for the resolved CommandType (menu items inside a drop-down).</summary>
        internal ToolStripItem CreateItem(UICommandBar bar, bool inMenu)
        {
            ToolStripItem item;
            switch (CommandType)
            {
                case CommandType.Separator:
                    item = new ToolStripSeparator();
                    break;
                case CommandType.Label:
                    item = new ToolStripLabel();
                    break;
                case CommandType.TextBoxCommand:
                case CommandType.ComboBoxCommand:
                    Control control = CommandType == CommandType.TextBoxCommand ? (Control)GetTextBox() : GetUIComboBox();
                    int width = ControlWidth > 0 ? ControlWidth : 100;
                    // Mono sizes a hosted TextBox to its text: pin the width through its size limits.
                    control.MinimumSize = new Size(width, 0);
                    control.MaximumSize = new Size(width, 0);
                    host.AutoSize = false;
                    host.Width = width;
                    if (ControlValue != null && control is TextBox)
                        control.Text = ControlValue.ToString();
                    item = host;
                    break;
                default:
                    UICommandCollection children = Commands;
                    if (children.Count > 0)
                    {
                        ToolStripDropDownItem dropDown = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                        foreach (UICommand child in children)
                            dropDown.DropDownItems.Add(child.CreateItem(bar, true));
                        item = dropDown;
                    }
                    else
                    {
                        item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                        item.Click += delegate { OnClick(bar); };
                    }
                    break;
            }
            items.Add(item);
            Apply(item);
            return item;
        }

        private void OnClick(UICommandBar bar)
        {
            CommandType type = CommandType;
            if (type == CommandType.ToggleButton || type == CommandType.CheckButton)
                Checked = Checked == InheritableBoolean.True ? InheritableBoolean.False : InheritableBoolean.True;
            bar.RaiseCommandClick(new CommandEventArgs(this));
        }

        private void Apply(ToolStripItem item)
        {
            item.Available = Visible != InheritableBoolean.False;
            item.Enabled = Enabled != InheritableBoolean.False;
            item.ToolTipText = ToolTipText;
            item.Alignment = Alignment == CommandAlignment.Far ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            if (item is ToolStripControlHost)
                return;
            CommandStyle style = CommandStyle;
            Image img = style == CommandStyle.Text ? null : Image;
            bool showText = style != CommandStyle.Image || img == null;
            item.Text = Text;
            item.Image = img;
            item.DisplayStyle = img == null ? ToolStripItemDisplayStyle.Text
                : showText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
            bool isOn = Checked == InheritableBoolean.True;
            ToolStripButton button = item as ToolStripButton;
            if (button != null)
                button.Checked = isOn;
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null)
                menuItem.Checked = isOn;
        }
    }

    /// <summary>
    /// A command bar: a ToolStrip showing its commands, built when initialisation ends.
    /// </summary>
    public class UICommandBar : ToolStrip, ISupportInitialize
    {
        /// <summary>
        /// Creates an empty bar without grip (bars cannot be dragged here), laid out by its rebar; the
        /// System renderer paints the bar's BackColor (the default one paints its own gradient).
        /// </summary>
        public UICommandBar()
        {
            RenderMode = ToolStripRenderMode.System;
            Commands = new UICommandCollection(this);
            AutoSize = false;
            Dock = DockStyle.None;
            GripStyle = ToolStripGripStyle.Hidden;
        }

        /// <summary>Raised when a command of the bar (or of one of its drop-downs) is clicked.</summary>
        public event CommandEventHandler CommandClick;

        /// <summary>
        /// Passes a colour set through Control (e.g. by a theme) on to the ToolStrip's own BackColor,
        /// which Mono keeps apart (a non-virtual "new" property) and its renderer paints.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            System.Reflection.PropertyInfo own = typeof(ToolStrip).GetProperty("BackColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
            if (own != null)
                own.SetValue(this, ((Control)this).BackColor);
        }

        /// <summary>The bar's command instances.</summary>
        public UICommandCollection Commands { get; private set; }
        /// <summary>Where the bar's commands find their definitions.</summary>
        public UICommandManager CommandManager { get; set; }
        /// <summary>Row in the rebar (0 = top).</summary>
        public int RowIndex { get; set; }
        // Designer settings that are only stored (cosmetic).
        public string Key { get; set; }
        public bool FullRow { get; set; }
        public InheritableBoolean AllowClose { get; set; }
        public InheritableBoolean AllowCustomize { get; set; }
        public new InheritableBoolean AllowMerge { get; set; }
        public DropDownAnimation Animation { get; set; }
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public InheritableBoolean ShowAddRemoveButton { get; set; }
        public InheritableBoolean ShowCustomizeButton { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public InheritableBoolean Wrappable { get; set; }
        public InheritableBoolean LockCommandBar { get; set; }
        public InheritableBoolean ShowToolTips { get; set; }

        internal bool Initializing { get; private set; }

        /// <summary>Defers building the items until EndInit.</summary>
        public void BeginInit()
        {
            Initializing = true;
        }

        /// <summary>Builds the items, unless the manager is still initialising (it builds them then).</summary>
        public void EndInit()
        {
            Initializing = false;
            if (CommandManager == null || !CommandManager.Initializing)
                BuildItems();
        }

        internal void BuildItems()
        {
            SuspendLayout();
            foreach (UICommand command in Commands)
                Items.Add(command.CreateItem(this, false));
            ResumeLayout(true);
        }

        internal void RaiseCommandClick(CommandEventArgs e)
        {
            if (CommandClick != null)
                CommandClick(this, e);
        }
    }

    /// <summary>
    /// A docked strip that stacks its bars, one row each by RowIndex, and sizes itself to them.
    /// </summary>
    public class UIRebar : Control, ISupportInitialize
    {
        /// <summary>Creates an empty rebar.</summary>
        public UIRebar()
        {
            CommandBars = new List<UICommandBar>();
        }

        /// <summary>The bars laid out here (the designer also adds them to Controls).</summary>
        public List<UICommandBar> CommandBars { get; private set; }
        // Designer settings that are only stored (cosmetic).
        public UICommandManager CommandManager { get; set; }

        /// <summary>Suspends layout while the designer sets it up.</summary>
        public void BeginInit()
        {
            SuspendLayout();
        }

        /// <summary>Resumes layout.</summary>
        public void EndInit()
        {
            ResumeLayout(true);
        }

        /// <summary>Lays the bars out once the rebar is created (the designer resumes it without layout).</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            PerformLayout();
        }

        /// <summary>Places the bars in RowIndex order and fits the height to them.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (CommandBars.Count == 0)
                return;
            List<UICommandBar> bars = new List<UICommandBar>(CommandBars);
            bars.Sort(delegate(UICommandBar a, UICommandBar b) { return a.RowIndex.CompareTo(b.RowIndex); });
            int y = 0;
            foreach (UICommandBar bar in bars)
            {
                int height = bar.GetPreferredSize(Size.Empty).Height;
                bar.SetBounds(0, y, ClientSize.Width, height);
                y += height;
            }
            Height = y;
        }
    }
}
