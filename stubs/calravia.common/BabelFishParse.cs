/*
 * A small stand-in for the maker's shared library (calravia.common), written from the calls the
 * reader GUI makes: the plant items the reader core builds from an interchange (.mhz) file.
 * The core makes one instance per id, so the GUI can compare items by reference.
 * A class here is named System, so framework types are written global::System.
 */
using global::System.Collections;
using global::System.Collections.Generic;

namespace calravia.common.babelfishreader.parse
{
    /// <summary>The configuration rows of an object: by key and in file order.</summary>
    public class KeyConfObjectList
    {
        /// <summary>KeyConf -> KeyValue of every row.</summary>
        public Hashtable KeyConfObjectHashtable { get; } = new Hashtable();
        /// <summary>The rows in file order.</summary>
        public List<KeyConfObject> KeyConfObjectListProperty { get; } = new List<KeyConfObject>();

        internal void Add(KeyConfObject conf)
        {
            KeyConfObjectHashtable[conf.KeyConf] = conf.KeyValue;
            KeyConfObjectListProperty.Add(conf);
        }
    }

    /// <summary>One configuration row (KeyConf = KeyValue) with its parameter rows.</summary>
    public class KeyConfObject
    {
        /// <summary>The configuration key.</summary>
        public string KeyConf { get; internal set; }
        /// <summary>The configuration value.</summary>
        public string KeyValue { get; internal set; }
        /// <summary>The parameter rows under this configuration.</summary>
        public KeyParObjectList keyParObjectListProperty { get; } = new KeyParObjectList();
    }

    /// <summary>The parameter rows of a configuration row.</summary>
    public class KeyParObjectList
    {
        /// <summary>The rows in file order.</summary>
        public List<KeyParObject> KeyParObjectListProperty { get; } = new List<KeyParObject>();
    }

    /// <summary>One parameter row (ParConf = ParValue).</summary>
    public class KeyParObject
    {
        /// <summary>The parameter name.</summary>
        public string ParConf { get; internal set; }
        /// <summary>The parameter value.</summary>
        public string ParValue { get; internal set; }
    }

    /// <summary>A device of the plant, on one bus.</summary>
    public class Object : KeyConfObjectList
    {
        /// <summary>Id of the object.</summary>
        public string ObjectId { get; internal set; }
        /// <summary>0 for a plain object, other values for an interface.</summary>
        public int Type { get; internal set; }
        /// <summary>The key object (device kind).</summary>
        public string KeyObject { get; internal set; }
        /// <summary>Item code.</summary>
        public string IDItem { get; internal set; }
        /// <summary>Id of the bus the object sits on.</summary>
        public int BusId { get; internal set; }
        /// <summary>Level of that bus.</summary>
        public string BusLevel { get; internal set; }
        /// <summary>Id of the object's system, 0 for none.</summary>
        public int SystemId { get; internal set; }
        /// <summary>First address part.</summary>
        public string I1 { get; internal set; }
        /// <summary>Second address part.</summary>
        public string I2 { get; internal set; }
        /// <summary>Number of configurations.</summary>
        public int ConfNumber { get; internal set; }
        /// <summary>Opening password, empty when none.</summary>
        public string PasswordOpen { get; internal set; }
        /// <summary>Description given by the key object.</summary>
        public string DefaultDescription { get; internal set; }
        /// <summary>Description given by the user.</summary>
        public string UserDescription { get; internal set; }
    }

    /// <summary>An object joining two buses: BusIn below, BusOut above.</summary>
    public class Interface : Object
    {
        /// <summary>Id of the incoming bus.</summary>
        public string BusIn { get; internal set; }
        /// <summary>Id of the outgoing bus.</summary>
        public string BusOut { get; internal set; }
    }

    /// <summary>A bus of the plant.</summary>
    public class Bus
    {
        /// <summary>Id of the bus.</summary>
        public string BusId { get; internal set; }
        /// <summary>Level of the bus, 0 at the top.</summary>
        public string Level { get; internal set; }
        /// <summary>Bus type code.</summary>
        public string Type { get; internal set; }
        /// <summary>Description given by the user.</summary>
        public string UserDescription { get; internal set; }
    }

    /// <summary>A system (lighting, heating...) objects belong to.</summary>
    public class System
    {
        /// <summary>System type code.</summary>
        public string Type { get; internal set; }
        /// <summary>Description given by the user.</summary>
        public string UserDescription { get; internal set; }
    }

    /// <summary>A room holding objects.</summary>
    public class Room
    {
        /// <summary>The kind of room.</summary>
        public string TypeDescription { get; internal set; }
        /// <summary>The floor it is on.</summary>
        public string RoomFloor { get; internal set; }
    }

    /// <summary>A user group of objects.</summary>
    public class Group
    {
        /// <summary>Description given by the user.</summary>
        public string UserDescription { get; internal set; }
    }
}

namespace calravia.common.babelfishreader.util
{
    /// <summary>Values used to query the reader core.</summary>
    public static class babelfishutil
    {
        /// <summary>Which groups GetGroupsByObj returns.</summary>
        public enum GroupType
        {
            /// <summary>Every group.</summary>
            ALL
        }
    }
}
