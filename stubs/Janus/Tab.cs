// Janus.Windows.UI.Tab: a small stand-in for the Janus tab control (a commercial third-party Windows
// Forms library), written from the calls the reader GUI makes, on plain Windows Forms (a TabControl).
// A page can leave the tab strip (TabVisible = false) and come back at its place.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    /// <summary>
    /// Where the tab strip sits (same values as TabAlignment).
    /// </summary>
    public enum TabStripAlignment
    {
        Top, Bottom, Left, Right
    }

    /// <summary>
    /// Drawing style of the tabs (stored only).
    /// </summary>
    public enum TabVisualStyle
    {
        Standard, Office2007
    }

    /// <summary>
    /// A tab control whose pages carry an image and can be hidden from the strip.
    /// </summary>
    public class UITab : TabControl, ISupportInitialize
    {
        private readonly List<UITabPage> allPages = new List<UITabPage>();
        private TabStripAlignment tabStripAlignment;

        /// <summary>Side of the tab strip.</summary>
        public TabStripAlignment TabStripAlignment
        {
            get { return tabStripAlignment; }
            set
            {
                tabStripAlignment = value;
                Alignment = (TabAlignment)value;
            }
        }

        // Designer settings that are only stored (cosmetic).
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public TabVisualStyle VisualStyle { get; set; }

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

        /// <summary>Remembers each page's place and shows its image.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            UITabPage page = e.Control as UITabPage;
            if (page != null && !allPages.Contains(page))
            {
                allPages.Add(page);
                page.Owner = this;
                ShowImage(page);
            }
        }

        /// <summary>Puts the page's image in the tab strip's image list.</summary>
        internal void ShowImage(UITabPage page)
        {
            if (page.Image == null)
                return;
            if (ImageList == null)
            {
                ImageList = new ImageList();
                ImageList.ColorDepth = ColorDepth.Depth32Bit;
            }
            ImageList.Images.Add(page.Image);
            page.ImageIndex = ImageList.Images.Count - 1;
        }

        /// <summary>Takes the page out of the strip, or puts it back at its original place.</summary>
        internal void SetTabVisible(UITabPage page, bool visible)
        {
            bool shown = TabPages.Contains(page);
            if (!visible && shown)
            {
                // Mono shows no page when the selected one is removed: select the first one left.
                bool selected = SelectedTab == page;
                TabPages.Remove(page);
                if (selected && TabPages.Count > 0)
                {
                    SelectedIndex = -1;
                    SelectedIndex = 0;
                }
            }
            else if (visible && !shown)
            {
                int index = 0;
                foreach (UITabPage p in allPages)
                {
                    if (p == page)
                        break;
                    if (TabPages.Contains(p))
                        index++;
                }
                TabPages.Insert(index, page);
            }
        }
    }

    /// <summary>
    /// A tab page with an image that can be hidden from the tab strip.
    /// </summary>
    public class UITabPage : TabPage
    {
        private Image image;
        private bool tabVisible = true;

        internal UITab Owner { get; set; }

        /// <summary>Image shown on the tab.</summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                if (Owner != null)
                    Owner.ShowImage(this);
            }
        }

        /// <summary>False takes the tab out of the strip; true puts it back at its place.</summary>
        public bool TabVisible
        {
            get { return tabVisible; }
            set
            {
                tabVisible = value;
                if (Owner != null)
                    Owner.SetTabVisible(this, value);
            }
        }
    }
}
