/*
 * Exposes a COM-visible launcher that opens, tracks and controls one BabelFishGUI window, and
 * reports its closing to COM clients through an IDispatch event interface. Every ShowDialog
 * overload fills in placeholder arguments and ends up in the eleven-argument overload. That
 * overload records the raw arguments, replaces empty or out-of-range ones with defaults, closes
 * any form still open and shows a fresh modeless one. The launcher keeps that form and its
 * BabelFishGUIState, which Activate, SetFilter, topLevel and close check. hide, show and the
 * version getters use the form directly, so they need a prior ShowDialog. When the form reports
 * closing, the launcher re-raises BFGUIFormHasClosed.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Xml.XPath;
using System.Runtime.InteropServices;

namespace calravia.BabelFishReaderGUI
{
    /// <summary>
    /// Lifecycle of the launcher's form as the launcher tracks it: ShowDialog sets OpenVisible
    /// after showing, Closed is what Activate and SetFilter test before reusing a form, and a
    /// missing form is treated the same as Closed.
    /// </summary>
    public enum BabelFishGUIState : int { OpenVisible, OpenHidden, Closed };

    /// <summary>
    /// Signature of the no-argument notification that the form raises on closing and the launcher
    /// re-raises to its own subscribers; the fixed GUID gives the delegate a stable COM identity.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("D4049D54-7903-46fb-8B14-CA50B96A7405")]
    public delegate void BabelfishFormClosedEventHandler();

    /// <summary>
    /// COM-facing contract of the launcher; the ShowDialog overloads differ only in which settings
    /// the caller supplies, and the implementation defaults the rest.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("691D96C3-B73B-446f-B108-D7F6167D3909")]
    public interface IBabelFishGUILauncher
    {
        /// <summary>
        /// Full form of the call: an empty coreTempPath or logFilePath falls back to folders beside
        /// the assembly, and a logLevel other than 0 or 1 becomes 1.
        /// </summary>
        bool ShowDialog(
                        string brandCode,
                        string coreTempPath,
                        string interchangeMHZFile,
                        string logFilePath,
                        int logLevel,
                        string xmlFilters,
                        string lang,
                        string iconsZipFile,
                        string draggedObjectsFilePath,
                        bool disableOpenButton,
                        string selectedGateway
                       );
        /// <summary>
        /// Same as the full overload, with the brand code passed as an empty string.
        /// </summary>
        bool ShowDialog(
                        string coreTempPath,
                        string interchangeMHZFile,
                        string logFilePath,
                        int logLevel,
                        string xmlFilters,
                        string lang,
                        string iconsZipFile,
                        string draggedObjectsFilePath,
                        bool disableOpenButton,
                        string selectedGateway
                       );
        /// <summary>
        /// Minimal call: the implementation supplies the application's startup folder as the
        /// dragged-objects path and defaults every other setting.
        /// </summary>
        bool ShowDialog(
                        string lang,
                        string iconsZipFile,
                        bool disableOpenButton
                        );
        bool ShowDialog(
                        string lang,
                        string iconsZipFile,
                        string xmlFilters,
                        bool disableOpenButton
                        );
        bool ShowDialog(
                        string interchangeMHZFile,
                        string lang,
                        string iconsZipFile,
                        string xmlFilters,
                        bool disableOpenButton
                        );
        bool ShowDialog(
                        string interchangeMHZFile,
                        string lang,
                        string iconsZipFile,
                        string xmlFilters,
                        string draggedObjectsFilePath,
                        bool disableOpenButton
                        );
        /// <summary>
        /// Variant without an icon archive; the implementation passes null in its place.
        /// </summary>
        bool ShowDialog(
                        string brandCode,
                        string coreTempPath,
                        string interchangeMHZFile,
                        string logFilePath,
                        int logLevel,
                        string xmlFilters,
                        string lang,
                        string draggedObjectsFilePath,
                        bool disableOpenButton,
                        string selectedGateway
                       );
        /// <summary>
        /// The version getters, hide and show act on the current form and need a form created by
        /// ShowDialog first.
        /// </summary>
        string getCoreVersion();
        string getGUIVersion();
        void hide();
        void show();
        /// <summary>
        /// Ignored when no form has been created yet.
        /// </summary>
        void topLevel(bool topLevel);
        void close();
        /// <summary>
        /// The filter is remembered even when no form is open, so a later Activate reopens the form
        /// with it.
        /// </summary>
        void SetFilter(string fileName);
        void Activate();
        /// <summary>
        /// Brand-code variant that leaves the temp path, log path and log level to their defaults.
        /// </summary>
        bool ShowDialog(
                        string brandCode,
                        string interchangeMHZFile,
                        string lang,
                        string iconsZipFile,
                        string xmlFilters,
                        string draggedObjectsFilePath,
                        bool disableOpenButton
                        );
    }

    /// <summary>
    /// ClassInterfaceType.None exposes only the explicitly implemented interface to COM, and
    /// ComSourceInterfaces publishes BFGUIFormHasClosed as an outgoing event through IBFGUIEvents.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("6544A353-360C-43b1-B76B-C56447E94B5A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IBFGUIEvents))]
    public class BabelFishGUILauncher : IBabelFishGUILauncher
    {
        /// <summary>
        /// The underscore fields hold the arguments of the most recent full ShowDialog call exactly
        /// as passed, before any defaulting, so Activate can rebuild the same form after it closes;
        /// SetFilter also overwrites _xmlFilters.
        /// </summary>
        string _coreTempPath;
        string _interchangeMHZFile;
        string _logFilePath;
        int _logLevel;
        string _xmlFilters;
        string _lang;
        string _iconsZipFile;
        string _draggedObjectsFilePath;
        bool _disableOpenButton;
        string _selectedGateway;
        string _brandCode;
        /// <summary>
        /// Raised by bg_BFGUIClosed whenever the current form signals that it has closed; it stays
        /// null while no client has subscribed.
        /// </summary>
        public event BabelfishFormClosedEventHandler BFGUIFormHasClosed;
        /// <summary>
        /// The single form this launcher drives; it is null until the first ShowDialog, and each
        /// later ShowDialog replaces it rather than reusing it.
        /// </summary>
        private BabelFishGUI BFGUIForm;

        public BabelFishGUILauncher()
        {
        }

        /// <summary>
        /// Needs a form created by ShowDialog; with none, dereferencing the null field throws.
        /// </summary>
        public string getCoreVersion()
        {
            return this.BFGUIForm.getCoreVersion();
        }

        public string getGUIVersion()
        {
            return this.BFGUIForm.getGUIVersion();
        }

        public void hide()
        {
            this.BFGUIForm.HideForm();
        }

        public void SetFilter(string fileName)
        {
            // Storing the filter first means it survives a closed form and is applied when
            // Activate reopens one.
            this._xmlFilters = fileName;
            // The filter is pushed to the live form only when one exists and is not Closed.
            if((this.BFGUIForm != null) && (BFGUIForm.GUIState != BabelFishGUIState.Closed))
            {
                this.BFGUIForm.SetFilter(fileName);
            }
        }

        public void show()
        {
            this.BFGUIForm.ShowForm();
        }

        public bool ShowDialog(
                                string coreTempPath,
                                string interchangeMHZFile,
                                string logFilePath,
                                int logLevel,
                                string xmlFilters,
                                string lang,
                                string iconsZipFile,
                                string draggedObjectsFilePath,
                                bool disableOpenButton,
                                string selectedGateway
                              )
        {
            // An empty brand code is supplied and every other argument is forwarded unchanged.
            return ShowDialog(String.Empty,
                                  coreTempPath,
                                  interchangeMHZFile,
                                  logFilePath,
                                  logLevel,
                                  xmlFilters,
                                  lang,
                                  iconsZipFile,
                                  draggedObjectsFilePath,
                                  disableOpenButton,
                                  selectedGateway);
        }

        /// <summary>
        /// Central overload that every other one reaches. It returns true once the new form is
        /// shown and false after reporting an exception in an error box. The form is shown
        /// modelessly, so the call returns without waiting for the user.
        /// </summary>
        public bool ShowDialog(
                                string brandCode,
                                string coreTempPath,
                                string interchangeMHZFile,
                                string logFilePath,
                                int logLevel,
                                string xmlFilters,
                                string lang,
                                string iconsZipFile,
                                string draggedObjectsFilePath,
                                bool disableOpenButton,
                                string selectedGateway
                              )
        {
            try
            {
                #region Capture input parameters
                // The raw values are captured before the defaults below replace them, so the
                // fields keep what the caller passed and a reopen re-derives the same defaults.
                _coreTempPath          = coreTempPath;
                _interchangeMHZFile    = interchangeMHZFile;
                _logFilePath           = logFilePath;
                _logLevel              = logLevel;
                _xmlFilters            = xmlFilters;
                _lang                  = lang;
                _iconsZipFile          = iconsZipFile;
                _draggedObjectsFilePath = draggedObjectsFilePath;
                _disableOpenButton     = disableOpenButton;
                _selectedGateway       = selectedGateway;
                _brandCode             = brandCode;
                #endregion

                // Default paths are built relative to the folder that holds the executing
                // assembly, not the current directory.
                string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                #region Manage default parameters
                // A null or empty temp path becomes assemblyFolder combined with
                // bfUtils.FOLDER_CORE_TEMP_PATH; log paths follow the same rule with
                // BABELFISH_GUI_LOGS.
                if (String.IsNullOrEmpty(coreTempPath))
                {
                    coreTempPath = Path.Combine(assemblyFolder, bfUtils.FOLDER_CORE_TEMP_PATH);
                }
                // Empty strings are normalised to null here and again for the filters below, so
                // the form sees a single value for "absent".
                if (String.IsNullOrEmpty(interchangeMHZFile))
                {
                    interchangeMHZFile = null;
                }
                if (String.IsNullOrEmpty(logFilePath))
                {
                    logFilePath = Path.Combine(assemblyFolder, bfUtils.BABELFISH_GUI_LOGS);
                }
                // Only 0 and 1 are accepted; for example, the -1 passed by the shorter overloads
                // falls outside 0..1 and becomes 1, as would 2.
                if ((logLevel < 0) || (logLevel > 1))
                {
                    logLevel = 1;
                }
                if ((String.IsNullOrEmpty(xmlFilters)))
                {
                    xmlFilters = null;
                }  
                #endregion

                #region Open GUI with manage existing Gui
                // An open form, whether visible or hidden, is closed and marked Closed before it
                // is replaced, so the launcher tracks one form at a time.
                if ((BFGUIForm != null) && (BFGUIForm.GUIState != BabelFishGUIState.Closed))
                {
                    BFGUIForm.Close();
                    BFGUIForm.GUIState = BabelFishGUIState.Closed;
                }
            
                // The form receives the defaulted values, while the fields keep the raw ones.
                BFGUIForm = new BabelFishGUI
                                                                    (
                                                                         brandCode,
                                                                         coreTempPath,
                                                                         interchangeMHZFile,
                                                                         logFilePath,
                                                                         logLevel,
                                                                         xmlFilters,
                                                                         lang,
                                                                         iconsZipFile,
                                                                         draggedObjectsFilePath,
                                                                         disableOpenButton,
                                                                         selectedGateway
                                                                    );
                // Show is modeless, so control returns immediately, and the state becomes
                // OpenVisible only after Show and Focus have run without throwing.
                BFGUIForm.Show();
                BFGUIForm.Focus();
                BFGUIForm.GUIState = BabelFishGUIState.OpenVisible;
                #endregion

                // The close notification is wired after the form is shown; each new form gets its
                // own subscription to bg_BFGUIClosed.
                BFGUIForm.FormGUIClosedEvent += 
                    new BabelfishFormClosedEventHandler(bg_BFGUIClosed);

	            return true;
            }
            catch (Exception ex)
            {
                // Any exception raised while building or showing the form is shown to the user and
                // turned into a false result instead of reaching the COM caller.
                System.Windows.Forms.MessageBox.Show(ex.Message, 
                                                     "Error",
                                                     MessageBoxButtons.OK,
                                                     MessageBoxIcon.Error);
                return false;
            }
        }

        public bool ShowDialog(
                                string brandCode,
                                string coreTempPath,
                                string interchangeMHZFile,
                                string logFilePath,
                                int logLevel,
                                string xmlFilters,
                                string lang,
                                string draggedObjectsFilePath,
                                bool disableOpenButton,
                                string selectedGateway
                              )
        {
            // Passes null for the icon archive and forwards the rest unchanged.
            return ShowDialog(
                                brandCode,
                                coreTempPath,
                                interchangeMHZFile,
                                logFilePath,
                                logLevel,
                                xmlFilters,
                                lang,
                                null,
                                draggedObjectsFilePath,
                                disableOpenButton,
                                selectedGateway
                              );
        }

        /// <summary>
        /// Forwards the form's close notification to the launcher's event, checking for subscribers
        /// first because invoking a null delegate would throw.
        /// </summary>
        void bg_BFGUIClosed()
        {
            if(this.BFGUIFormHasClosed != null)
            BFGUIFormHasClosed();
        }

        public bool ShowDialog(
                                string lang,
                                string iconsZipFile,
                                bool disableOpenButton
                              )
        {
            // Defaults: null temp and log paths, an empty interchange file and filter that become
            // null, logLevel -1 that becomes 1, the startup folder as dragged-objects path and no
            // gateway. The call runs through the ten-argument overload, so the brand code is
            // empty.
            return ShowDialog(null,
                              String.Empty,
                              null,
                              -1,
                              String.Empty,
                              lang,
                              iconsZipFile,
                              Application.StartupPath,
                              disableOpenButton,
                              null);
        }

        public bool ShowDialog(
                                string lang,
                                string iconsZipFile,
                                string xmlFilters,
                                bool disableOpenButton
                              )
        {
            // Same defaults as the three-argument overload, except that the caller supplies the
            // filter.
            return ShowDialog(null,
                               String.Empty,
                               null,
                               -1,
                               xmlFilters,
                               lang,
                               iconsZipFile,
                               Application.StartupPath,
                               disableOpenButton,
                               null);
        }

        public bool ShowDialog(
                                string interchangeMHZFile,
                                string lang,
                                string iconsZipFile,
                                string xmlFilters,
                                bool disableOpenButton
                              )
        {
            // As above, with the interchange file also supplied by the caller.
            return ShowDialog(null,
                               interchangeMHZFile,
                               null,
                               -1,
                               xmlFilters,
                               lang,
                               iconsZipFile,
                               Application.StartupPath,
                               disableOpenButton,
                               null);
        }

        public bool ShowDialog(
            string interchangeMHZFile,
                                string lang,
                                string iconsZipFile,
                                string xmlFilters,
                                string draggedObjectsFilePath,
                                bool disableOpenButton
                              )
        {
            // Like the previous overload, but the caller chooses the dragged-objects path instead
            // of the startup folder.
            return ShowDialog(null,
                               interchangeMHZFile,
                               null,
                               -1,
                               xmlFilters,
                               lang,
                               iconsZipFile,
                               draggedObjectsFilePath,
                               disableOpenButton,
                               null);
        }

        /// <summary>
        /// Version that supports gateway passed from JS.
        /// </summary>
        /// <param name="interchangeMHZFile"></param>
        /// <param name="lang"></param>
        /// <param name="iconsZipFile"></param>
        /// <param name="xmlFilters"></param>
        /// <param name="draggedObjectsFilePath"></param>
        /// <param name="disableOpenButton"></param>
        /// <param name="selectedGateway"></param>
        public void ShowDialog(
                                string interchangeMHZFile,
                                string lang,
                                string iconsZipFile,
                                string xmlFilters,
                                string draggedObjectsFilePath,
                                bool disableOpenButton,
                                string selectedGateway
                              )
        {
            // Among the short overloads, this one alone passes a gateway; its result is discarded,
            // so a failure shows only through the error message box.
            ShowDialog(null,
                               interchangeMHZFile,
                               null,
                               -1,
                               xmlFilters,
                               lang,
                               iconsZipFile,
                               draggedObjectsFilePath,
                               disableOpenButton,
                               selectedGateway);
        }

        public void topLevel(bool topLevel)
        {
            // Without a form there is nothing to pin on top, so the call does nothing.
            if (BFGUIForm != null)
            {
                BFGUIForm.SetTopMost(topLevel);
            }
        }

        public void close()
        {
            // Closes the current form if there is one; before the first ShowDialog the call does
            // nothing.
            if (BFGUIForm != null)
            {
                BFGUIForm.Close();
            }
        }

        /// <summary>
        /// Activate the couple of GUI already open, even if
        /// they haven't got the focus.
        /// If it's close it open it with the last opened couple.
        /// If the current state is OpenHidden just show it.
        /// </summary>
        public void Activate()
        {
            // Records whether ShowDialog has already focused a new form, in which case the
            // foreground step below is skipped.
            bool focusSetted = false;
            // A missing form counts as Closed, so an Activate before any ShowDialog also reopens,
            // using still-unset fields that ShowDialog fills with its defaults where it can.
            switch (this.BFGUIForm == null ? BabelFishGUIState.Closed : this.BFGUIForm.GUIState)
            {
                case BabelFishGUIState.Closed:
                    // Recreates the form from the captured raw arguments, including any filter set
                    // through SetFilter since then.
                    ShowDialog(_brandCode,
                               _coreTempPath,
                               _interchangeMHZFile,
                               _logFilePath,
                               _logLevel,
                               _xmlFilters,
                               _lang,
                               _iconsZipFile,
                               _draggedObjectsFilePath,
                               _disableOpenButton,
                               _selectedGateway);
                    focusSetted = true;
                    break;
                // A hidden form is shown again rather than recreated.
                case BabelFishGUIState.OpenHidden:
                    show();
                    break;
                case BabelFishGUIState.OpenVisible:
                    // A visible but minimized window is restored, while a visible normal window is
                    // left as it is and only brought forward below.
                    if (this.BFGUIForm.WindowState == FormWindowState.Minimized)
                    {
                        this.BFGUIForm.WindowState = FormWindowState.Normal;
                    }
                    break;
            }
            // A reused form is raised through bfUtils.SetForegroundWindow on its window handle and
            // then given focus.
            if (!focusSetted)
            {
                bfUtils.SetForegroundWindow(this.BFGUIForm.Handle);
                this.BFGUIForm.Focus();
            }
        }

        public bool ShowDialog(
                                string brandCode,
                                string interchangeMHZFile,
                                string lang,
                                string iconsZipFile,
                                string xmlFilters,
                                string draggedObjectsFilePath,
                                bool disableOpenButton
                              )
        {
            // Null temp and log paths and logLevel -1 make the full overload use its default paths
            // and log level 1; the gateway is null.
            return this.ShowDialog(brandCode, null, interchangeMHZFile,
                                   null, -1, xmlFilters,
                                   lang, iconsZipFile, draggedObjectsFilePath,
                                   disableOpenButton, null);
        }
    }

    /// <summary>
    /// Event interface that COM clients sink to learn when the form closes; InterfaceIsIDispatch
    /// lets late-bound clients receive it.
    /// </summary>
    [Guid("258A3E23-8167-4ddf-8FA6-396987BAE44B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IBFGUIEvents
    {
        /// <summary>
        /// The dispatch number clients bind the close event to; it has to stay fixed along with the
        /// interface GUID.
        /// </summary>
        [DispId(1)]
        void BFGUIFormHasClosed();
    }
}
