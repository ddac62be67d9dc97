// Janus.Windows.UI: a small stand-in for the shared types of the Janus UI controls (a commercial
// third-party Windows Forms library), written from the calls the reader GUI makes, on plain Windows Forms.
// Colour schemes and visual styles are cosmetic here: the controls only store them.
using System.Drawing;

namespace Janus.Windows.UI
{
    /// <summary>
    /// A three-state boolean: Default means not set, "take the value from where this one inherits".
    /// </summary>
    public enum InheritableBoolean
    {
        Default, True, False
    }

    /// <summary>
    /// Office 2007 colour scheme (stored only).
    /// </summary>
    public enum Office2007ColorScheme
    {
        Blue, Black, Silver
    }

    /// <summary>
    /// Drawing style of a control (stored only).
    /// </summary>
    public enum VisualStyle
    {
        Standard, Office2003, Office2007
    }

    /// <summary>
    /// How menus open (stored only).
    /// </summary>
    public enum DropDownAnimation
    {
        System
    }

    /// <summary>
    /// A set of format settings of a part of a control.
    /// </summary>
    public class UIFormatStyle
    {
        /// <summary>Background colour; Empty means the control's default.</summary>
        public Color BackColor { get; set; }
    }
}
