using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace calravia.BabelFishReaderGUI
{
    /// <summary>
    /// Enumeration that manages different view modes.
    /// </summary>
    enum ViewMode
    {
        /// <summary>
        /// Undefined view mode.
        /// </summary>
        Undefined,
        /// <summary>
        /// Current view mode is grid.
        /// </summary>
        Grid,
        /// <summary>
        /// Current view mode is list.
        /// </summary>
        List
    }
}
