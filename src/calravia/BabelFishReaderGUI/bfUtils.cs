/*
 * Shared static helpers for the gateway reader window: string keys for columns, tables and XML
 * names, a cache of bitmaps made from icon files, and lookups of localized text. Images come from
 * SafeLoadImage, which stores each bitmap in guiResources under a key made of path and size, so
 * objects that use the same icon reuse one bitmap; SafeDisposeImages later drops those entries.
 * All localized text goes through GetLocalizedString, which builds a dotted key from a context
 * prefix and asks the resource manager held in RM, so RM must be assigned before any lookup. The
 * KeyConf and KeyPar helpers fall back to the raw name when the lookup reports a missing string.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using Janus.Windows.GridEX;
using Janus.Data;

using calravia.common.ResManager;
using System.Drawing.Drawing2D;
using Janus.Windows.UI;
using calravia.common.babelfishreader.parse;
using System.Data;
using calravia.common.babelfishreader;


namespace calravia.BabelFishReaderGUI
{
    /// <summary>
    /// Classe di utilità per il client di interrogazione del GW
    /// </summary>
    class bfUtils
    {

        //Costanti
        public const string FOLDER_CORE_TEMP_PATH = "CORE_TEMP";
        /// <summary>
        /// Folder names kept as plain names, not full paths.
        /// </summary>
        public const string BABELFISH_GUI_LOGS = "LOGS";
        public const string BABELFISH_DRAGGED_OBJECTS_PATH = "DRAGGEDOBJECTS";


        /// <summary>
        /// Size of the big icons in the list view; it is a public static field rather than a
        /// constant, so any assignment changes it for every later reader.
        /// </summary>
        public static Size LIST_VIEW_IMAGE_SIZE = new Size(32, 32);

        /// <summary>
        /// Most of these values equal property names of ObjectForGrid (GroupName,
        /// KeyObjectDescription, RoomDescription and so on), so they can name that type's
        /// properties as text, for example as grid column or group keys; GUIGridGroups tests some
        /// of the same names as literals.
        /// </summary>
        public const string OBJECT_GROUPID = "GroupID";
        public const string OBJECT_GROUPNAME = "GroupName";
        public const string OBJECT_KCHT = "KeyConfObjectHashtable";
        public const string OBJECT_PWDOPEN = "PasswordOpen";
        public const string OBJECT_ID_STRING = "ObjectId";
        public const string OBJECT_CONFNUMBER = "ConfNumber";
        public const string OBJECT_BUSID = "BusId";
        public const string OBJECT_I1 = "I1";
        public const string OBJECT_I2 = "I2";
        public const string OBJECT_KEYOBJECT = "KeyObject";
        public const string OBJECT_KEYOBJECT_DESCRIPTION = "KeyObjectDescription";
        public const string OBJECT_ICON = "Icon";
        public const string OBJECT_BIGICON = "BigIcon";
        public const string OBJECT_DRAGGABLE = "Draggable";
        public const string OBJECT_TYPE = "ObjectType";
        public const string OBJECT_USERDESCRIPTION = "UserDescription";
        public const string OBJECT_ICONFILENAME = "IconName";
        public const string OBJECT_DEFAULTDESCRIPTION = "DefaultDescription";
        public const string OBJECT_BUSLEVEL = "BusLevel";
        public const string OBJECT_ROOMID = "RoomID";
        public const string OBJECT_BUSGROUP = "BusGroup";
        public const string OBJECT_BUSOUTDESCR = "BusOutDesc";
        public const string TYPE = "Type";
        public const string OBJECT_BUSINDESCR = "BusInDesc";
        public const string OBJECT_SYSTEMID = "SystemId";

        public const string OBJECT_SYSTEMDESCRIPTION = "SystemDescription";
        public const string OBJECT_ROOMDESCRIPTION = "RoomDescription";
        public const string OBJECT_VISIBLEFROMLIST = "VisibleOnList";

        /// <summary>
        /// Names used to find icons: the archive file, a folder name, the XML index file name and
        /// the XPath and element and attribute names read from that index.
        /// </summary>
        public const string ICONZIPFILE = "Icons.zip";
        public const string ICONFOLDER = "BabelFish.Icons";
        public const string ICONXMLFILENAME = "icons.xml";
        public const string ICONS_XML_OBJECTS = "icons/object";
        public const string ICONS_XML_KEYOBJECT_ATTRIBUTE = "keyObject";
        public const string ICONS_XML_ENABLED_TAG = "enabled";
        public const string ICONS_XML_FORBIDDEN_TAG = "forbidden";
        public const string ICONS_XML_GRID_TAG = "grid";
        public const string ICONS_XML_CARD_TAG = "card";
        /// <summary>
        /// Element names for the XML that lists dragged objects per gateway.
        /// </summary>
        public const string DRAGGED_XML_ROOT = "draggedElements";
        public const string DRAGGED_XML_TAG_GATEWAY = "gateway";
        public const string OBJECT_BUSDESCRIPTION = "BusDescription";
        public const string OBJECT_KEYCONFOBJECTLIST = "KeyConfObjectList";
        /// <summary>
        /// Names of the DataTables and their columns; OBJECTS, KEYCONF and KEYPAR tables are linked
        /// through the unique-ID columns.
        /// </summary>
        public const string DATATABLE_OBJECTS = "OBJECTSTABLE";
        public const string DATATABLE_KEYCONF = "KEYCONFTABLE";
        public const string DATATABLE_KEYPAR = "KEYPARTABLE";
        public const string DATACOLUMN_KEYCONF = "KEYCONF";
        public const string DATACOLUMN_KEYVALUE = "KEYVALUE";
        public const string DATACOLUMN_PARCONF = "PARCONF";
        public const string DATACOLUMN_PARVALUE = "PARVALUE";
        public const string DATACOLUMN_OBJECT_UNIQUE_ID = "OBJ_UNIQUE_ID";
        public const string DATACOLUMN_KEYCONF_UNIQUE_ID = "KEYCONF_UNIQUE_ID";
        public const string DRAGGED_OBJECTS_FILE_NAME_ROOT = "dragged_objects";
        public const string ATTRIBUTEDEFAULTVALUEFORXML = "-1";
        //proprietà Static

        private static TxtResourceManager _rm;

        /// <summary>
        /// Win32 call that brings the window with the given handle to the foreground; it returns
        /// false when Windows does not grant the request.
        /// </summary>
        [DllImport("User32")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        






        /// <summary>
        /// Set a new instance of ResourceManager from the interface
        /// </summary>
        public static TxtResourceManager RM
        {
            // Shared by every lookup in this class and by ObjectForGrid.ObjectType; it must be
            // assigned before any localized text is requested.
            get { return _rm; }
            set { _rm = value; }
        }
        //metodi Static
        internal static Hashtable guiResources = new Hashtable();
        /// <summary>
        /// Get a thumbnail on Windows's icon and store it on images hashtable
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="s">Icon size (a standard size is 16X16)</param>
        /// <returns>The wanted icon</returns>
        internal static Image SafeLoadImage(string path, Size s)
        {
            Image resultValue = null;
            // The icon file is opened on every call, before the cache is checked, so the path must
            // name a readable icon file even when the bitmap is already cached.
            Icon  myIcon = new Icon(path, s);
            // Cache key is path plus width and height, e.g. icon.ico at 24x24 becomes
            // icon.ico_24_24, so one file loaded at 24 and at 32 pixels gives two separate
            // entries.
            path = path + "_" + s.Width.ToString() + "_" + s.Height.ToString();

            // On a miss the new bitmap is stored and returned; on a hit the stored one is
            // returned, so all callers share one Image instance and disposal belongs to
            // SafeDisposeImages.
            if (!guiResources.ContainsKey(path))
            {
                resultValue = myIcon.ToBitmap();
                guiResources.Add(path, resultValue);
            }
            else
            {
                resultValue = guiResources[path] as Image;
            }
            myIcon.Dispose();
            return resultValue;



        }
        /// <summary>
        /// Dispose all thumbnails on images hashtable
        /// </summary>
        [Obsolete("Utilizzare SafeDisposeImages(string)", true)]
        internal static void SafeDisposeImages()
        {
            Image img;
            // Disposes every cached bitmap, then empties the cache and asks for a garbage
            // collection.
            foreach (String key in guiResources.Keys)
            {
                img = guiResources[key] as Image;
                img.Dispose();
            }
            guiResources.Clear();
            System.GC.Collect();
        }
        /// <summary>
        /// Dispose covert icon thumbnail on images hashtable
        /// </summary>
        /// <param name="iconPath">icon path</param>
        internal static void SafeDisposeImages(string iconPath)
        {
            // Keys are gathered first and removed in a second loop because a Hashtable cannot be
            // changed while its Keys collection is being enumerated.
            List<string> keys = new List<string>();
            Image img;
            foreach (String key in guiResources.Keys)
            {
                // Substring match: every size variant of the path, such as x.ico_24_24 and
                // x.ico_32_32, is removed, as is any other key whose text contains the path.
                if (key.Contains(iconPath))
                {
                    keys.Add(key);
                    img = guiResources[key] as Image;
                    img.Dispose();
                }
            }
            foreach (string s in keys)
            {
                guiResources.Remove(s);
            }
            if (guiResources.Count == 0)
            {
                guiResources.Clear();
            }
            // Asks for a full garbage collection right after the bitmaps are disposed and their
            // entries removed.
            System.GC.Collect();
        }




        /// <summary>
        /// Get tooltiptext of gateway's object
        /// </summary>
        /// <param name="item">Gateway's object</param>
        /// <returns>Item's tooltip string content</returns>
        internal static string GetGatewayObjectDescription(calravia.common.babelfishreader.parse.Object item)
        {
            // The tooltip format depends on which descriptions are non-empty, and the localized
            // KeyObject name always comes last in brackets. With default Lamp and user Kitchen the
            // result is Lamp - Kitchen - (name); with only Lamp it is Lamp - (name); with neither
            // it is (name).
            bool objectDefaultDescriptionLoaded = !(string.IsNullOrEmpty(item.DefaultDescription));
            bool userDescriptionLoaded = !(string.IsNullOrEmpty(item.UserDescription));
            // When only the user text is present, control leaves this block without returning and
            // reaches the user-only format below.
            if (userDescriptionLoaded)
            {
                if (objectDefaultDescriptionLoaded)
                    return string.Format("{0} - {1} - ({2})", item.DefaultDescription, item.UserDescription,GetLocalizedString(item.KeyObject,LocalizationContext.KeyObject));
                
                
            }
            if (objectDefaultDescriptionLoaded)
                return string.Format("{0} - ({1})", item.DefaultDescription, GetLocalizedString(item.KeyObject,LocalizationContext.KeyObject));

            if (userDescriptionLoaded)
                return string.Format("{0} - ({1})", item.UserDescription, GetLocalizedString(item.KeyObject,LocalizationContext.KeyObject));
                
            
                return string.Format("({0})", GetLocalizedString(item.KeyObject,LocalizationContext.KeyObject));
        }
        /// <summary>
        /// Get the localized description of a KeyConf, or the KeyConf itself when no translation exists
        /// </summary>
        /// <param name="item">The KeyConf name</param>
        /// <returns>Translated string</returns>
        internal static string GetKeyConfDescription(String item)
        {
            // A result that starts with NOSTRING is taken as a missing translation and the raw
            // KeyConf name is returned; ObjectFilter relies on this to compare filters with either
            // the translation or the raw name.
            String localized = GetLocalizedString(item, LocalizationContext.KeyConf);
            return (localized.StartsWith("NOSTRING")) ? item : localized;
        }
        /// <summary>
        /// Same fallback as GetKeyConfDescription, under the KeyPar prefix.
        /// </summary>
        internal static String GetKeyParDescription(String item)
        {
            String localized = GetLocalizedString(item, LocalizationContext.KeyPar);
            return (localized.StartsWith("NOSTRING")) ? item : localized;
        }

        /// <summary>
        /// Every lookup ends here, with the key always prefixed by babelFish.GUI.; for example a
        /// Tabs lookup for X asks RM for babelFish.GUI.Tabs.X.
        /// </summary>
        private static string GetLocalizedString(string s)
        {
            return RM.GetString("babelFish.GUI." + s);
        }

        /// <summary>
        /// Localize a string without any check
        /// </summary>
        /// <param name="s">The wanted string</param>
        /// <param name="context">Drilldown to translate accurately a string</param>
        /// <returns>Translated string</returns>
        internal static string GetLocalizedString(string s, LocalizationContext context)
        {
            // Each context puts its own segment before the name; None and any other value use the
            // bare name.
            switch (context)
            {

                case LocalizationContext.Tabs:
                    return GetLocalizedString("Tabs." + s);
                case LocalizationContext.Buttons:
                    return GetLocalizedString("Buttons." + s);

                case LocalizationContext.CommandBarsText:
                    return GetLocalizedString("CommandBars.Text." + s);
                case LocalizationContext.CommandBarsTooltipText:
                    return GetLocalizedString("CommandBars.TooltipText." + s);
                case LocalizationContext.Exception:
                    return GetLocalizedString("Exceptions." + s);
                case LocalizationContext.Messages:
                    return GetLocalizedString("Messages." + s);
                case LocalizationContext.KeyObject:
                    // Only this context substitutes a default: a KeyObject without a translation
                    // gets the KO.Default text. This test ignores case and finds NOSTRING anywhere
                    // in the result, while the KeyConf and KeyPar helpers only test for a leading,
                    // case-sensitive NOSTRING.
                    String retValue = GetLocalizedString("KO." + s);
                    if (retValue.ToUpper().Contains("NOSTRING")) retValue = GetLocalizedString("KO.Default");
                    return retValue;
                case LocalizationContext.GroupBox:
                    return GetLocalizedString("groupBox." + s);
                case LocalizationContext.Grid:
                    return GetLocalizedString("Grid." + s);

                case LocalizationContext.KeyConf:
                    return GetLocalizedString("KeyConf." + s);
                case LocalizationContext.KeyPar:
                    return GetLocalizedString("KeyPar." + s);
                case LocalizationContext.CellToolTipText:
                    return GetLocalizedString("CellToolTipText." + s);
                case LocalizationContext.None:
                default:
                    return GetLocalizedString(s);
            }
        }

      

        
        #region TypeCasting
        /// <summary>
        /// Maps true to InheritableBoolean.True and false to InheritableBoolean.False, never to the
        /// inherited state, for Janus properties that take the three-state type.
        /// </summary>
        internal static Janus.Windows.UI.InheritableBoolean BoolCastInheritableBoolean(bool value)
        {
            return (!value) ? Janus.Windows.UI.InheritableBoolean.False : Janus.Windows.UI.InheritableBoolean.True;
        }
        #endregion
    }
}
