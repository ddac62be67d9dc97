// Janus.Windows.EditControls: a small stand-in for the Janus edit controls (a commercial third-party
// Windows Forms library), written from the calls the reader GUI makes, on plain Windows Forms.
// UIComboBox is an owner-drawn ComboBox of UIComboBoxItem (text, value, image from its ImageList).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.EditControls
{
    /// <summary>
    /// A push button.
    /// </summary>
    public class UIButton : Button
    {
        // Designer settings that are only stored (cosmetic).
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public VisualStyle VisualStyle { get; set; }
    }

    /// <summary>
    /// A group box.
    /// </summary>
    public class UIGroupBox : GroupBox, ISupportInitialize
    {
        // Designer settings that are only stored (cosmetic).
        public Color BorderColor { get; set; }
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public PanelVisualStyle VisualStyle { get; set; }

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
    }

    /// <summary>
    /// An entry of a UIComboBox.
    /// </summary>
    public class UIComboBoxItem
    {
        /// <summary>Creates an entry without image.</summary>
        public UIComboBoxItem(string text, object value) : this(text, value, -1)
        {
        }

        /// <summary>Creates an entry drawn with the combo's ImageList image at imageIndex.</summary>
        public UIComboBoxItem(string text, object value, int imageIndex)
        {
            Text = text;
            Value = value;
            ImageIndex = imageIndex;
        }

        /// <summary>Shown text.</summary>
        public string Text { get; set; }
        /// <summary>Value behind the text.</summary>
        public object Value { get; set; }
        /// <summary>Index in the combo's ImageList, -1 for none.</summary>
        public int ImageIndex { get; set; }

        /// <summary>The text.</summary>
        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// The entries of a UIComboBox.
    /// </summary>
    public class UIComboBoxItemCollection
    {
        private readonly UIComboBox owner;

        internal UIComboBoxItemCollection(UIComboBox owner)
        {
            this.owner = owner;
        }

        /// <summary>Adds an entry; returns its index.</summary>
        public int Add(UIComboBoxItem item)
        {
            return owner.BaseItems.Add(item);
        }

        /// <summary>Adds an entry made of text and value; returns its index.</summary>
        public int Add(string text, object value)
        {
            return Add(new UIComboBoxItem(text, value));
        }

        /// <summary>Removes every entry.</summary>
        public void Clear()
        {
            owner.BaseItems.Clear();
        }

        /// <summary>Orders the entries by text, keeping the selection.</summary>
        public void Sort()
        {
            List<UIComboBoxItem> list = new List<UIComboBoxItem>();
            foreach (object o in owner.BaseItems)
                list.Add((UIComboBoxItem)o);
            list.Sort(delegate(UIComboBoxItem a, UIComboBoxItem b) { return string.Compare(a.Text, b.Text, StringComparison.CurrentCulture); });
            UIComboBoxItem selected = owner.SelectedItem;
            owner.BeginUpdate();
            owner.BaseItems.Clear();
            owner.BaseItems.AddRange(list.ToArray());
            if (selected != null)
                owner.SelectedItem = selected;
            owner.EndUpdate();
        }
    }

    /// <summary>
    /// A drop-down list of UIComboBoxItem, each drawn with its image.
    /// </summary>
    public class UIComboBox : ComboBox
    {
        private ImageList imageList;

        /// <summary>Creates an empty, owner-drawn drop-down list.</summary>
        public UIComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = 18;
            Items = new UIComboBoxItemCollection(this);
        }

        /// <summary>The entries.</summary>
        public new UIComboBoxItemCollection Items { get; private set; }

        /// <summary>Images of the entries, by their ImageIndex.</summary>
        public ImageList ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                Invalidate();
            }
        }

        /// <summary>The selected entry, or null; null clears the selection.</summary>
        public new UIComboBoxItem SelectedItem
        {
            get { return base.SelectedItem as UIComboBoxItem; }
            set { SelectedIndex = value == null ? -1 : base.Items.IndexOf(value); }
        }

        /// <summary>Value of the selected entry, or null.</summary>
        public new object SelectedValue
        {
            get { return SelectedItem != null ? SelectedItem.Value : null; }
        }

        // Designer settings that are only stored (cosmetic).
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public VisualStyle VisualStyle { get; set; }

        internal ObjectCollection BaseItems
        {
            get { return base.Items; }
        }

        /// <summary>Draws an entry: its image, then its text.</summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < base.Items.Count)
            {
                UIComboBoxItem item = (UIComboBoxItem)base.Items[e.Index];
                int x = e.Bounds.X + 2;
                if (imageList != null && item.ImageIndex >= 0 && item.ImageIndex < imageList.Images.Count)
                {
                    int side = e.Bounds.Height - 2;
                    imageList.Draw(e.Graphics, x, e.Bounds.Y + 1, side, side, item.ImageIndex);
                    x += side + 3;
                }
                Rectangle textArea = new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, item.Text, Font, textArea, e.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
