/*
 * Data holders between the parsed gateway configuration and the grid and list views. ObjectForGrid
 * copies one parsed object's values and adds display data: the localized KeyObject name, room,
 * system and bus texts, and two icon bitmaps from the bfUtils cache. ObjectFilter holds the
 * current name, description and KeyConf filters and tests values against them, while GUIGridGroups
 * holds the ordered list of grid group keys and applies it to a GridEX. PropertyVisualization and
 * its two comparers say which properties appear as grid or list columns and in what order;
 * GatewayConfiguration, ListViewTag and GUIObjectState carry per-gateway, per-item and per-control
 * settings.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using System.Collections;

using System.Drawing;
using calravia.common.babelfishreader.parse;
using calravia.common.babelfishreader;
using System.IO;
using System.Xml;
using Janus.Windows.GridEX;

namespace calravia.BabelFishReaderGUI
{
    /// <summary>
    /// Oggetto grid
    /// </summary>
    public class ObjectForGrid
    {
        /// <summary>
        /// Backing fields for the row properties; the grid and list read the data through the
        /// public properties below.
        /// </summary>
        private string _objectID;
        private int _type;
        private string _keyObject;
        private string _defaultDescription;
        private string _userDescription;
        private int _busId;
        private int _systemId;
        private string _busLevel;
        private string _I1;
        private string _I2;
        private Hashtable _keyConfObjectHashtable;
        private string _groupID;
        private string _groupName;
        private string _iconName;
        private Image _icon;
        private Image _bigicon;
        private string _busGroup;
        private string _koDescription;
        private string _roomDescription;
        private string _systemDescription;
        private bool _draggable;
        private string _busDescription;
        private string _busInDesc;
        private string _busOutDesc;
        private string _passwordOpen;
        private List<KeyConfObject> _KeyConfObjectList;
        private bool _visibleOnList;


        /// <summary>
        /// Costruttore principale
        /// </summary>
        /// <param name="obj"></param>
        public ObjectForGrid(calravia.common.babelfishreader.parse.Object obj, string IconFileName, string BigIconFileName, string roomDescription, string busGroup, string systemDescription, bool draggable, string busDescription, string binDesc, string boutDesc, string groupName, bool visibleOnList)
        {


            // Each value is read from obj once, here; nothing in this class reads obj again later.
            this._objectID = obj.ObjectId;
            this._type = obj.Type;
            this._keyObject = obj.KeyObject;
            this._defaultDescription = obj.DefaultDescription;
            this._userDescription = obj.UserDescription;
            this._busId = obj.BusId;
            this._systemId = obj.SystemId;
            this._busLevel = obj.BusLevel;
            this._I1 = obj.I1;
            this._I2 = obj.I2;
            this._keyConfObjectHashtable = obj.KeyConfObjectHashtable;
            
            // GroupID is not set here and stays null until assigned through its property.
            this._groupName = groupName;
            this._roomDescription = roomDescription;
            this._busGroup = busGroup;
            // The KeyObject name is localized at construction, so bfUtils.RM must already be set;
            // a KeyObject without a translation gets the KO.Default text.
            this._koDescription = bfUtils.GetLocalizedString(obj.KeyObject, LocalizationContext.KeyObject);
            this._systemDescription = systemDescription;
            this._draggable = draggable;
            this._busDescription = busDescription;
            this._busInDesc = binDesc;
            this._busOutDesc = boutDesc;
            // Only the file name of the icon path is kept for display, while the full path is used
            // below to load the bitmaps.
            this._iconName = Path.GetFileName(IconFileName);
            this._visibleOnList = visibleOnList;
            // The 24 pixel bitmap comes from the icon file and the 32 pixel one from the big icon
            // file; both are shared cache entries keyed by path and size, so objects with the same
            // icons hold the same Image instances, and removing that path through
            // bfUtils.SafeDisposeImages disposes them for all of these objects.
            this._icon = bfUtils.SafeLoadImage(IconFileName, new Size(24, 24));
            this._bigicon = bfUtils.SafeLoadImage(BigIconFileName, bfUtils.LIST_VIEW_IMAGE_SIZE);
            this._passwordOpen = obj.PasswordOpen;
            this._KeyConfObjectList = obj.KeyConfObjectListProperty;

        }

        /// <summary>
        /// Nome associato all'icona
        /// </summary>
        public string IconName
        {
            get
            {
                return _iconName;
            }
            set
            {
                _iconName = value;
            }
        }
        /// <summary>
        /// Get or set description assigned by user
        /// </summary>
        public string UserDescription
        {
            get
            {
                return this._userDescription;
            }
            set
            {
                this._userDescription = value;
            }
        }
        /// <summary>
        /// Get or Set KeyObject description assigned by user
        /// </summary>
        public string KeyObjectDescription
        {
            get
            {
                return this._koDescription;
            }
            set
            {
                this._koDescription = value;
            }
        }
        /// <summary>
        /// Get or set icon assigned to Object
        /// </summary>
        public Image Icon
        {
            get
            {
                return this._icon;
            }
            set
            {
                this._icon = value;
            }

        }
        /// <summary>
        /// Get or set Object's big icon
        /// </summary>
        public Image BigIcon
        {
            get
            {
                return _bigicon;
            }
            set
            {
                _bigicon = value;
            }
        }

        /// <summary>
        /// Get a string that describe Object's type
        /// </summary>
        public string ObjectType
        {
            get
            {
                string retVal = string.Empty;

                // Type 0 is shown as Object and any other value as Interface; the word is looked
                // up straight through RM under babelFish.GUI. on every read, with no NOSTRING
                // fallback, and the property has no setter.
                if (this.Type == 0)
                    retVal = "Object";
                else
                    retVal = "Interface";
                return bfUtils.RM.GetString("babelFish.GUI." + retVal);
            }
        }

        /// <summary>
        /// Get or set Object's BusGroup
        /// </summary>
        public string BusGroup
        {
            get
            {
                return this._busGroup;
            }
            set
            {
                this._busGroup = value;
            }
        }
        /// <summary>
        /// Get or set Object's room description
        /// </summary>
        public string RoomDescription
        {
            get
            {
                return this._roomDescription;
            }
            set
            {
                this._roomDescription = value;
            }
        }
        /// <summary>
        /// Get or set Object's system description
        /// </summary>
        public string SystemDescription
        {
            get
            {
                return this._systemDescription;
            }
            set
            {
                this._systemDescription = value;
            }
        }
        /// <summary>
        /// Get or set Object's datails description
        /// </summary>
        public string BusDescription
        {
            get
            {
                return this._busDescription;
            }
            set
            {
                this._busDescription = value;
            }
        }
        /// <summary>
        /// Get or set Object's OID
        /// </summary>
        public string ObjectId
        {
            get
            {
                return this._objectID;
            }
            set
            {
                this._objectID = value;
            }
        }
        /// <summary>
        /// Get or set Object's type
        /// </summary>
        public int Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }
        /// <summary>
        /// Get or set KeyObject's name
        /// </summary>
        public string KeyObject
        {
            get
            {
                return this._keyObject;
            }
            set
            {
                this._keyObject = value;
            }
        }
        /// <summary>
        /// Get or set Object's description provided by Icons.zip
        /// </summary>
        public string DefaultDescription
        {
            get
            {
                return this._defaultDescription;
            }
            set
            {
                this._defaultDescription = value;
            }
        }

        /// <summary>
        /// Get or set Object's bus's ID
        /// </summary>
        public int BusId
        {
            get
            {
                return this._busId;
            }
            set
            {
                this._busId = value;
            }
        }
        /// <summary>
        /// Get or set Object's system's ID
        /// </summary>
        public int SystemId
        {
            get
            {
                return this._systemId;
            }
            set
            {
                this._systemId = value;
            }
        }
        /// <summary>
        /// Get or set Object's bus's level
        /// </summary>
        public string BusLevel
        {
            get
            {
                return this._busLevel;
            }
            set
            {
                this._busLevel = value;
            }
        }
        /// <summary>
        /// Get or set Object add or not number
        /// </summary>
        public string I1
        {
            get
            {
                return this._I1;
            }
            set
            {
                this._I1 = value;
            }
        }


        /// <summary>
        /// Get or set Object's interface add or not number
        /// </summary>
        public string I2
        {
            get
            {
                return this._I2;
            }
            set
            {
                this._I2 = value;
            }
        }
        #region keyconf

        /// <summary>
        ///  Proprietà del KeyConf
        /// </summary>
        public Hashtable KeyConfObjectHashtable
        {
            get
            {
                return this._keyConfObjectHashtable;
            }
            set
            {
                this._keyConfObjectHashtable = value;
            }
        }
        #endregion


        /// <summary>
        /// Get or set Object's group ID
        /// </summary>
        public string GroupID
        {
            get
            {
                return this._groupID;
            }
            set
            {
                this._groupID = value;
            }
        }

        /// <summary>
        /// Get or set Object's open password
        /// </summary>
        public string PasswordOpen
        {
            get
            {
                return this._passwordOpen;
            }
            set
            {
                this._passwordOpen = value;
            }
        }
        /// <summary>
        /// Get or set Object's group name
        /// </summary>
        public string GroupName
        {
            get
            {
                return this._groupName;
            }
            set
            {
                this._groupName = value;
            }
        }

        /// <summary>
        /// Get or set Object's draggablity (true or false)
        /// </summary>
        public bool Draggable
        {
            get
            {
                return this._draggable;
            }
            set
            {
                this._draggable = value;
            }
        }

        /// <summary>
        /// Get or set out bus description
        /// </summary>
        public string BusOutDesc
        {
            get
            {
                return this._busOutDesc;
            }
            set
            {
                this._busOutDesc = value;
            }
        }
        /// <summary>
        /// Get or set in bus desciption
        /// </summary>
        public string BusInDesc
        {
            get
            {
                return this._busInDesc;
            }
            set
            {
                this._busInDesc = value;
            }
        }
        public List<KeyConfObject> KeyConfObjectList
        {
            get
            {
                return _KeyConfObjectList;
            }
            set
            {
                _KeyConfObjectList = value;
            }
        }
        /// <summary>
        /// Visibile (true) o no (false)
        /// </summary>
        public bool VisibleOnList
        {
            get { return _visibleOnList; }
            set { _visibleOnList = value; }
        }

    }



    /// <summary>
    /// Classe di supporto per il filtro sul Grid
    /// </summary>
    class ObjectFilter
    {
        /// <summary>
        /// All four filter texts start empty, and the class's own methods only ever reset them to
        /// empty, not to null; an empty text means that filter is off.
        /// </summary>
        private string _keyObjectName;
        private string _KeyConfName;
        private string _keyConfValue;
        private string _description;
        public string KeyObjectName
        {
            get
            {
                return this._keyObjectName;
            }
            set
            {
                this._keyObjectName = value;
            }
        }
        public string KeyConfName
        {
            get
            {
                return this._KeyConfName;
            }
            set
            {
                this._KeyConfName = value;
            }
        }

        public string KeyConfValue
        {
            get
            {
                return this._keyConfValue;
            }
            set
            {
                this._keyConfValue = value;
            }
        }

        /// <summary>
        /// Descrizione
        /// </summary>
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }

        public ObjectFilter()
        {
            this._keyObjectName = string.Empty;
            this._description = string.Empty;
            this._KeyConfName = string.Empty;
            this._keyConfValue = string.Empty;
        }
        /// <summary>
        /// Resetta tutti i filtri
        /// </summary>
        public void Reset()
        {
            // Clears all three filters; afterwards isSomeFilterSetted returns false.
            this.ResetConfFilter();
            this.ResetNameFilter();
            this.ResetDescFilter();
        }
        /// <summary>
        /// Resetta solo sul KeyConf
        /// </summary>
        public void ResetConfFilter()
        {
            // The KeyConf value is cleared together with the name because the value is only
            // compared after a KeyConf name has matched.
            this._KeyConfName = string.Empty;
            this._keyConfValue = string.Empty;
        }
        /// <summary>
        /// Resetta sul nome
        /// </summary>
        public void ResetNameFilter()
        {
            this._keyObjectName = string.Empty;
        }
        /// <summary>
        /// resetta la descrizione
        /// </summary>
        public void ResetDescFilter()
        {
            this._description = string.Empty;
        }

        /// <summary>
        /// Verifica se il filtro sul KeyObject è settato
        /// </summary>
        /// <returns></returns>
        public bool isKeyObjectFilterSetted()
        {
            // Expects the name to be non-null; a null given through the property makes this Equals
            // call throw.
            return !this._keyObjectName.Equals(string.Empty);
        }
        /// <summary>
        /// Verifica se il filtro sul KeyConf è settato
        /// </summary>
        /// <returns></returns>
        public bool isKeyConfFilterSetted()
        {
            return !this._KeyConfName.Equals(string.Empty);
        }

        /// <summary>
        /// verifica se la descrizione è settata
        /// </summary>
        /// <returns></returns>
        public bool isDescrFilterSetted()
        {
            return !this._description.Equals(string.Empty);
        }

        /// <summary>
        /// Verifica se è stato applicato un qualsiasi filtro
        /// </summary>
        /// <returns></returns>
        public bool isSomeFilterSetted()
        {
            // True as soon as any one of the three filter texts is non-empty.
            return (this.isKeyConfFilterSetted() || this.isKeyObjectFilterSetted() || this.isDescrFilterSetted());
        }

        /// <summary>
        /// Case-insensitive substring test: with the filter set to LAMP, the text Kitchen lamp
        /// passes. An empty filter passes every non-null text, since every string contains the
        /// empty string, and null text never passes.
        /// </summary>
        public bool KeyObjectFilterPassed(string s)
        {
            if (s == null) return false;
            return s.ToUpper().Contains(this._keyObjectName.ToUpper());

        }

        /// <summary>
        /// Three outcomes by filter name: a null name fails every object, an empty name passes
        /// every object, otherwise the object must own a KeyConf whose localized description equals
        /// the name. Then an empty value accepts any stored value; otherwise the stored value's
        /// text must equal the filter value ignoring case, e.g. name Speed and value 3 pass an
        /// object whose key translates to Speed and holds 3.
        /// </summary>
        public bool KeyConfFilterPassed(Hashtable h)
        {
            if (this._KeyConfName == null) return false;
            if (this._KeyConfName.Equals(string.Empty)) return true;

            string key;
            // The filter name is compared with translated descriptions, not raw keys, so the
            // helper hands back the matching raw key, which is then used to read the value from h.
            if (!this.KeyConfHashTableContainsKey(h, this._KeyConfName, out key))
            {
                return false;
            }
            else
            {
                if (this._keyConfValue.Equals(String.Empty))
                    return true;
                else
                {
                    return string.Equals(h[key].ToString(), this._keyConfValue, StringComparison.CurrentCultureIgnoreCase);
                }
            }
        }

        /// <summary>
        /// Same substring rule as KeyObjectFilterPassed, applied with the description filter.
        /// </summary>
        public bool DescriptionFilterPassed(string s)
        {
            if (s == null) return false;
            return s.ToUpper().Contains(this._description.ToUpper());
        }


        /// <summary>
        /// Linear scan that returns the first raw key whose localized description, or the raw key
        /// itself when untranslated, equals the wanted text ignoring case; rk stays null when
        /// nothing matches. If two keys translate to the same text, the Hashtable's enumeration
        /// order decides which key is found.
        /// </summary>
        private Boolean KeyConfHashTableContainsKey(Hashtable ht, string key, out string rk)
        {
            rk = null;
            foreach (DictionaryEntry d in ht)
            {
                if (string.Equals(key, bfUtils.GetKeyConfDescription(d.Key.ToString()), StringComparison.CurrentCultureIgnoreCase))
                {
                    rk = d.Key.ToString();
                    return true;
                }
            }
            return false;
        }
    }



    /// <summary>
    /// Classe di supporto per il filtro e la definizione delle colonne da mostrare in lista e sul grid
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    class PropertyVisualization
    {
        private string _propertyName;
        private bool _gridShow;
        private bool _listShow;
        private int _gridColumnPosition;
        private int _listColumnPosition;
        private Font _fontOnList;
        private Color _colorOnList;

        /// <summary>
        /// Font di una proprietà sulla lista
        /// </summary>
        public Font FontOnList
        {
            get { return _fontOnList; }
            set { _fontOnList = value; }
        }
        /// <summary>
        /// Colore di una proprietà in lista
        /// </summary>
        public Color ColorOnList
        {
            get { return _colorOnList; }
            set { _colorOnList = value; }
        }
        /// <summary>
        /// Proprietà da nascondere o mostrare
        /// </summary>
        public string PropertyName
        {
            get { return this._propertyName; }
            set { this._propertyName = value; }
        }
        /// <summary>
        /// Posizione della colonna della proprietà
        /// </summary>
        public int GridColumnPosition
        {
            get { return this._gridColumnPosition; }
        }
        /// <summary>
        /// Posizione in lista della proprietà
        /// </summary>
        public int ListColumnPosition
        {
            get { return this._listColumnPosition; }
        }

        /// <summary>
        /// Imposta visibilità e posizione delle colonne sul grid e sulla list
        /// </summary>
        /// <param name="propertyName">nome della proprietà</param>
        /// <param name="gridShow">se visuallizata in griglia o no</param>
        /// <param name="gridColumnPosition">posizione nella grglia</param>
        /// <param name="listShow">se visuallizata in lista o no</param>
        /// <param name="listColumnPosition">posizione in lista</param>
        public PropertyVisualization(string propertyName, bool gridShow, int gridColumnPosition, bool listShow, int listColumnPosition, Font listViewFont, Color listViewColor)
        {
            // Visibility and both positions are fixed here, because ShowOnGrid, ShowOnList and the
            // two position properties have no setters; only the name, font and color can change
            // later.
            this._gridColumnPosition = gridColumnPosition;
            this._listColumnPosition = listColumnPosition;
            this._propertyName = propertyName;
            this._gridShow = gridShow;
            this._listShow = listShow;
            this._fontOnList = listViewFont;
            this._colorOnList = listViewColor;

        }
        /// <summary>
        /// Imposta visibilità e posizione solo sulla griglia
        /// </summary>
        /// <param name="propertyName">nome proprietà</param>
        /// <param name="gridShow">se visualizzata o no sulla griglia</param>
        /// <param name="gridColumnPosition">posizione in griglia</param>
        public PropertyVisualization(string propertyName, bool gridShow, int gridColumnPosition)
            : this(propertyName, gridShow, gridColumnPosition, false, 500, null, Color.Black)
        {

        }

        /// <summary>
        /// Shortcut for a property shown nowhere: grid and list are both off, both positions are
        /// 500, there is no list font and the color is black, so after sorting it falls after every
        /// column with a smaller position.
        /// </summary>
        public PropertyVisualization(string propertyName)
            : this(propertyName, false, 500)
        {

        }
        /// <summary>
        /// Visibile sul grid o no
        /// </summary>
        public bool ShowOnGrid
        {
            get { return this._gridShow; }
        }
        /// <summary>
        /// Visibile o no in lista
        /// </summary>
        public bool ShowOnList
        {
            get { return this._listShow; }

        }


    }


    /// <summary>
    /// Comparatore di property visualization per il grid
    /// </summary>
    class PropertyVisualizationComparerForGrid : IComparer<PropertyVisualization>
    {
        #region IComparer<PropertyVisualization> Members

        /// <summary>
        /// Orders by ascending grid position: positions 2 and 5 give 2 - 5 = -3, so 2 comes first.
        /// Equal positions give 0, and an unstable sort such as List.Sort may then leave them in
        /// any order.
        /// </summary>
        public int Compare(PropertyVisualization x, PropertyVisualization y)
        {
            return x.GridColumnPosition - y.GridColumnPosition;
        }

        #endregion
    }
    /// <summary>
    /// Comparatore di property visualization per la lista
    /// </summary>
    class PropertyVisualizationComparerForList : IComparer<PropertyVisualization>
    {
        #region IComparer<PropertyVisualization> Members

        /// <summary>
        /// Same ascending rule as the grid comparer, applied to list positions.
        /// </summary>
        public int Compare(PropertyVisualization x, PropertyVisualization y)
        {
            return x.ListColumnPosition - y.ListColumnPosition;
        }

        #endregion
    }

    /// <summary>
    /// Oggetto di configurazione del gateway GUI
    /// </summary>
    class GatewayConfiguration
    {
        private string _keyObject;
        private bool _goToBusIn;

        /// <summary>
        /// Get or set KeyObject
        /// </summary>
        public string KeyObject
        {
            get
            {
                return this._keyObject;
            }
            set
            {
                this._keyObject = value;
            }
        }

        
        /// <summary>
        /// Go or not to BusIn
        /// </summary>
        public bool GoToBusIn
        {
            get
            {
                return this._goToBusIn;
            }
            set
            {
                this._goToBusIn = value;
            }
        }

        public GatewayConfiguration(string keyObject, bool goToBusIn)
        {
            this._keyObject = keyObject;
            
            this._goToBusIn = goToBusIn;
        }

        /// <summary>
        /// Istanzia un oggetto di configurazione gateway partendo da un xmlnode
        /// </summary>
        /// <param name="n"></param>
        public GatewayConfiguration(XmlNode n)
        {
            // Reads the key_object and go_to_bus_in child elements. The text is trimmed, and only
            // an exact 1 turns GoToBusIn on, so 0, true or an empty element all give false. A
            // missing child makes SelectSingleNode return null and the read throw.
            this._keyObject = n.SelectSingleNode("key_object").InnerText.Trim();
            this._goToBusIn = n.SelectSingleNode("go_to_bus_in").InnerText.Trim() == "1";
        }
    }


    /// <summary>
    /// Ordered list of grid group keys, each a property name such as RoomDescription; the list
    /// order is the order in which groups are added to the grid.
    /// </summary>
    class GUIGridGroups
    {

        private List<string> _groups;
        /// <summary>
        /// Costruttore
        /// </summary>
        public GUIGridGroups()
        {
            this._groups = new List<string>();

        }
        /// <summary>
        /// Istanza dalla lista
        /// </summary>
        /// <param name="list">Lista delle chiavi di applicazione dei filtri</param>
        public GUIGridGroups(List<string> list)
        {
            // Keeps the given list itself, not a copy, so later toggles and resets also change the
            // caller's list.
            this._groups = list;
        }
        /// <summary>
        /// Setta o rimuove un filtro
        /// </summary>
        /// <param name="key">chiave del filtro</param>
        public void SetOrRemoveFilter(string key)
        {
            // Toggle: a key already present is removed and a missing key is appended at the end.
            // For example, turning RoomDescription off and on again moves it behind every other
            // group key.
            if (this._groups.Contains(key))
            {
                this._groups.Remove(key);
            }
            else
            {
                this._groups.Add(key);
            }
        }

        /// <summary>
        /// setta i gruppi sul gridex
        /// </summary>
        /// <param name="grid">Grid ex sul quale effettuare il grouping</param>
        public void SetGroupsOnGrid(GridEX grid)
        {
            // The grid's groups are cleared first, so afterwards they match the list exactly and
            // in the same order.
            grid.RootTable.Groups.Clear();
            foreach (string s in this._groups)
            {
                grid.RootTable.Groups.Add(s);
            }
        }

        /// <summary>
        /// Verifica che il gruppo abbia il filtro applcato
        /// </summary>
        /// <param name="key">Chiave esterna</param>
        /// <returns></returns>
        public bool IsGroupSetted(string key)
        {
            return this._groups.Contains(key);
        }
        /// <summary>
        /// Flag di setting per raggruppamento sui gruppi
        /// </summary>
        public bool GroupsGroupSetted
        {
            // These flags test literal property names of ObjectForGrid, which bfUtils also holds
            // as constants, so a renamed property must be renamed here as well.
            get { return this.IsGroupSetted("GroupName"); }
        }

        /// <summary>
        /// Flag di settingper raggruppamento sulle stanze
        /// </summary>
        public bool RoomsGroupSetted
        {
            get { return this.IsGroupSetted("RoomDescription"); }
        }
        /// <summary>
        /// Flag di setting per raggruppamento sui bus
        /// </summary>
        public bool LinkedBusesGroupSetted
        {
            get { return this.IsGroupSetted("BusGroup"); }
        }
        /// <summary>
        /// Flag di settingper raggruppamento sui keyobject
        /// </summary>
        public bool ObjectNameGroupSetted
        {
            get { return this.IsGroupSetted("KeyObjectDescription"); }
        }
        /// <summary>
        /// Flag per il raggruppamento per plant
        /// </summary>
        public bool SystemsGroupSetted
        {
            get { return this.IsGroupSetted("SystemDescription"); }
        }

        /// <summary>
        /// resetta il raggruppamento sul grid
        /// </summary>
        public void ResetGroups()
        {
            // Only empties the list; SetGroupsOnGrid must be called afterwards for the grid to
            // drop its groups.
            this._groups.Clear();
        }



    }



    /// <summary>
    /// La classe seguente definisce un oggetto per un ListView che posso usare come TAG
    /// </summary>
    class ListViewTag
    {
        private string _objectID;
        private bool _draggable;
        /// <summary>
        /// Oggetto identificativo
        /// </summary>
        public string ObjectID
        {
            get { return this._objectID; }
            set { this._objectID = value; }
        }
        /// <summary>
        /// flag di draggatilità
        /// </summary>
        public bool Draggable
        {
            get { return this._draggable; }
            set { this._draggable = value; }
        }
        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="objectID"></param>
        /// <param name="draggable"></param>
        public ListViewTag(string objectID, bool draggable)
        {
            // Keeps only the ID and the drag flag, so the full object has to be found again from
            // ObjectID.
            this._objectID = objectID;
            this._draggable = draggable;
        }
    }


    /// <summary>
    /// udt di salvataggio dello stato degli oggetti della gui
    /// </summary>
    class GUIObjectState
    {
        /// <summary>
        /// The item these flags describe, stored as object so that any kind of item can be kept;
        /// this class never reads it.
        /// </summary>
        private object _obj;
        private bool _visible;

        /// <summary>
        /// Each flag is stored exactly as given; this class does not combine them into one state.
        /// </summary>
        private bool _enabled;
        private bool _enabledOnSelectGateway;
        private bool _enabledOnNoMHZ;
        private bool _enabledOnListView;

        /// <summary>
        /// Proprietà Enabled costante
        /// </summary>
        internal bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
        /// <summary>
        /// Proprietà enabled in listview
        /// </summary>
        internal bool EnabledOnListView
        {
            get { return _enabledOnListView; }
            set { _enabledOnListView = value; }
        }
        /// <summary>
        /// proprietà enabled quando non c'è mhz
        /// </summary>
        internal bool EnabledOnNoMHZ
        {
            get { return this._enabledOnNoMHZ; }
            set { this._enabledOnNoMHZ = value; }
        }
        /// <summary>
        /// propreità visibile si/no
        /// </summary>
        internal bool Visible
        {
            get { return this._visible; }
            set { this._visible = value; }
        }
        /// <summary>
        /// proprietà enable on select gateway
        /// </summary>
        internal bool EnabledOnSelectGateway
        {
            get { return this._enabledOnSelectGateway; }
            set { this._enabledOnSelectGateway = value; }
        }
        /// <summary>
        /// proprietà object
        /// </summary>
        internal object Obj
        {
            get { return this._obj; }
            set { this._obj = value; }
        }
        /// <summary>
        /// costruttore principale
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="visible"></param>
        /// <param name="enabledOnSelectGateway"></param>
        internal GUIObjectState(object obj, bool visible, bool enabledOnSelectGateway,bool enabledOnNoMHZ,bool enabledOnListView,bool enabled)
        {
            // Parameter order differs from field order: enabled is the last argument, after
            // enabledOnListView, so callers must pass the flags positionally in that order.
            this._obj = obj;
            this._visible = visible;
            this._enabledOnSelectGateway = enabledOnSelectGateway;
            this._enabledOnNoMHZ = enabledOnNoMHZ;
            this._enabled = enabled;
            this._enabledOnListView = enabledOnListView;
        }

    }

}
