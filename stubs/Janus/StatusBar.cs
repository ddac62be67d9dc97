// Janus.Windows.UI.StatusBar: a small stand-in for the Janus status bar (a commercial third-party
// Windows Forms library), written from the calls the reader GUI makes, on plain Windows Forms
// (a StatusBar with panels, docked at the bottom).
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
    /// <summary>
    /// A status bar showing its panels.
    /// </summary>
    public class UIStatusBar : System.Windows.Forms.StatusBar
    {
        /// <summary>Creates a bar docked at the bottom that shows its panels.</summary>
        public UIStatusBar()
        {
            Dock = DockStyle.Bottom;
            ShowPanels = true;
        }

        // Designer settings that are only stored (cosmetic).
        public Office2007ColorScheme Office2007ColorScheme { get; set; }
        public VisualStyle VisualStyle { get; set; }
    }

    /// <summary>
    /// A panel of the status bar; its Text is shown.
    /// </summary>
    public class UIStatusBarPanel : StatusBarPanel
    {
        /// <summary>Identifier.</summary>
        public string Key { get; set; }
        // Designer settings that are only stored (cosmetic).
        public Color BorderColor { get; set; }
        public int ProgressBarValue { get; set; }
    }
}
