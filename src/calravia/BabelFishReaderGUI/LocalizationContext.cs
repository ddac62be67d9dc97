using System;

namespace calravia.BabelFishReaderGUI
{
    /// <summary>
    /// Enumeration that manages the context of translation.
    /// </summary>
    enum LocalizationContext
    {
        /// <summary>
        /// None.
        /// </summary>
        None,
        /// <summary>
        /// Excpetions translation context.
        /// </summary>
        Exception,
        /// <summary>
        /// CommandBars translation context.
        /// </summary>
        CommandBarsText,
        /// <summary>
        /// CommandBars tooltip translation context.
        /// </summary>
        CommandBarsTooltipText,
        /// <summary>
        /// Buttons translation context.
        /// </summary>
        Buttons,
        /// <summary>
        /// Label translation context.
        /// </summary>
        Label,
        /// <summary>
        /// Message translation context.
        /// </summary>
        Messages,
        /// <summary>
        /// Key object translation context.
        /// </summary>
        KeyObject,
        /// <summary>
        /// Group box translation context.
        /// </summary>
        GroupBox,
        /// <summary>
        /// Tabs translation context.
        /// </summary>
        Tabs,
        /// <summary>
        /// Grid Translation Context.
        /// </summary>
        Grid,
        /// <summary>
        /// Key parameter translation context.
        /// </summary>
        KeyPar,
        /// <summary>
        /// Key configuration translation context.
        /// </summary>
        KeyConf,
        /// <summary>
        /// Cell tooltip text translation context.
        /// </summary>
        CellToolTipText
    }
}
