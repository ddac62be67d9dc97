/*
 * A small stand-in for the maker's shared library (calravia.common), written from the calls the
 * reader GUI makes: the reader core. It unzips an interchange (.mhz) file, a zip holding one XML
 * <plant> with buses, systems, rooms, groups and objects, and answers the GUI's queries on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using calravia.common.Exceptions;
using calravia.common.Logging;
using calravia.common.utils;
using calravia.common.babelfishreader.parse;
using calravia.common.babelfishreader.util;
using Object = calravia.common.babelfishreader.parse.Object;
using PlantSystem = calravia.common.babelfishreader.parse.System;

namespace calravia.common.babelfishreader.core
{
    /// <summary>Reads one plant and answers queries about its objects and buses.</summary>
    public class babelfishreader
    {
        private readonly Logger _log;
        private readonly string _tempPath;

        private List<Object> _objects = new List<Object>();
        private Dictionary<int, Object> _objectsById = new Dictionary<int, Object>();
        private Dictionary<int, Bus> _buses = new Dictionary<int, Bus>();
        private Dictionary<int, PlantSystem> _systems = new Dictionary<int, PlantSystem>();
        private Dictionary<int, Room> _roomByObj = new Dictionary<int, Room>();
        private Dictionary<int, List<Group>> _groupsByObj = new Dictionary<int, List<Group>>();
        private Dictionary<int, List<int>> _busLinks = new Dictionary<int, List<int>>();

        /// <summary>
        /// Creates a reader logging into logFolder and unzipping into tempPath. The stand-in has
        /// no texts of its own, so lang is not used.
        /// </summary>
        public babelfishreader(string logFolder, int logLevel, string tempPath, string lang)
        {
            _log = new Logger(logFolder, "babelfishreader", logLevel);
            _tempPath = tempPath;
        }

        /// <summary>
        /// Unzips the .mhz into a fresh folder under the temporary path and reads its XML;
        /// throws when the file is not a readable plant.
        /// </summary>
        public void LoadInterchangeMHZ(string path)
        {
            _log.Log("Loading {0}", path);
            string folder = Path.Combine(_tempPath, "mhz_" + Guid.NewGuid().ToString("N"));
            try
            {
                BTUtil.CreateFolder(folder);
                BTUtil.UnzipAll(path, null, folder, true, false);
                string[] xmls = Directory.GetFiles(folder, "*.xml");
                if (xmls.Length != 1)
                    throw new BTException(string.Format("{0} must hold one XML file, it holds {1}", path, xmls.Length));

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmls[0]);
                Read(doc.DocumentElement);
            }
            finally
            {
                BTUtil.SafeDeleteDirectory(folder);
            }
            _log.Log("Loaded {0}: {1} objects, {2} buses", path, _objects.Count, _buses.Count);
        }

        /// <summary>Every object, in file order.</summary>
        public List<Object> GetObjects()
        {
            return new List<Object>(_objects);
        }

        /// <summary>The object with that id; throws when there is none.</summary>
        public Object GetObject(int id)
        {
            Object obj;
            if (!_objectsById.TryGetValue(id, out obj))
                throw new BTException(string.Format("No object with id {0}", id));
            return obj;
        }

        /// <summary>The objects of one key object.</summary>
        public List<Object> GetObjectsByKObj(int keyObject)
        {
            return _objects.Where(o => o.KeyObject == keyObject.ToString()).ToList();
        }

        /// <summary>Every bus, ordered by id.</summary>
        public List<Bus> GetBuses()
        {
            return _buses.OrderBy(b => b.Key).Select(b => b.Value).ToList();
        }

        /// <summary>The bus with that id, or null.</summary>
        public Bus GetBus(int id)
        {
            Bus bus;
            return _buses.TryGetValue(id, out bus) ? bus : null;
        }

        /// <summary>The system with that id, or null.</summary>
        public PlantSystem GetSystem(int id)
        {
            PlantSystem system;
            return _systems.TryGetValue(id, out system) ? system : null;
        }

        /// <summary>The room holding the object, or null.</summary>
        public Room GetRoomByObj(int objId)
        {
            Room room;
            return _roomByObj.TryGetValue(objId, out room) ? room : null;
        }

        /// <summary>The groups holding the object, or null when it is in none.</summary>
        public List<Group> GetGroupsByObj(babelfishutil.GroupType type, int objId)
        {
            List<Group> groups;
            return _groupsByObj.TryGetValue(objId, out groups) ? new List<Group>(groups) : null;
        }

        /// <summary>
        /// Every bus joined to this one through interfaces, directly or not, itself included,
        /// ordered by id; empty for an unknown bus.
        /// </summary>
        public List<Bus> GetLinkedBuses(int busId)
        {
            HashSet<int> found = new HashSet<int>();
            Queue<int> todo = new Queue<int>();
            if (_buses.ContainsKey(busId))
            {
                found.Add(busId);
                todo.Enqueue(busId);
            }
            while (todo.Count > 0)
            {
                List<int> next;
                if (!_busLinks.TryGetValue(todo.Dequeue(), out next))
                    continue;
                foreach (int id in next)
                {
                    if (_buses.ContainsKey(id) && found.Add(id))
                        todo.Enqueue(id);
                }
            }
            return found.OrderBy(id => id).Select(id => _buses[id]).ToList();
        }

        /// <summary>
        /// The objects a gateway reaches: those on its bus (its BusIn when goToBusIn and it is an
        /// interface) and, when recursive, those on the linked buses of a higher level. Never the
        /// gateway itself.
        /// </summary>
        public List<Object> GetChildObjects(int gatewayId, bool recursive, bool goToBusIn)
        {
            Object gateway = GetObject(gatewayId);
            Interface gatewayInterface = gateway as Interface;
            int busId = goToBusIn && gatewayInterface != null ? int.Parse(gatewayInterface.BusIn) : gateway.BusId;

            HashSet<int> buses = new HashSet<int> { busId };
            Bus bus = GetBus(busId);
            if (recursive && bus != null)
            {
                int level = int.Parse(bus.Level);
                foreach (Bus linked in GetLinkedBuses(busId))
                {
                    if (int.Parse(linked.Level) > level)
                        buses.Add(int.Parse(linked.BusId));
                }
            }
            return _objects.Where(o => o != gateway && buses.Contains(o.BusId)).ToList();
        }

        /// <summary>The version of this core assembly.</summary>
        public string GetBabelFishCoreVersion()
        {
            return typeof(babelfishreader).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Builds every collection from the plant element, replacing what was loaded before.
        /// </summary>
        private void Read(XmlElement plant)
        {
            if (plant == null || plant.Name != "plant")
                throw new BTException("The interchange file has no <plant> element");

            _objects = new List<Object>();
            _objectsById = new Dictionary<int, Object>();
            _buses = new Dictionary<int, Bus>();
            _systems = new Dictionary<int, PlantSystem>();
            _roomByObj = new Dictionary<int, Room>();
            _groupsByObj = new Dictionary<int, List<Group>>();
            _busLinks = new Dictionary<int, List<int>>();

            foreach (XmlElement e in plant.SelectNodes("buses/bus"))
            {
                _buses.Add(Int(e, "id"), new Bus
                {
                    BusId = Int(e, "id").ToString(),
                    Level = Int(e, "level").ToString(),
                    Type = e.GetAttribute("type"),
                    UserDescription = e.GetAttribute("description")
                });
            }
            foreach (XmlElement e in plant.SelectNodes("systems/system"))
                _systems.Add(Int(e, "id"), new PlantSystem { Type = e.GetAttribute("type"), UserDescription = e.GetAttribute("description") });
            foreach (XmlElement e in plant.SelectNodes("objects/object"))
                AddObject(e);
            foreach (XmlElement e in plant.SelectNodes("rooms/room"))
            {
                Room room = new Room { TypeDescription = e.GetAttribute("type"), RoomFloor = e.GetAttribute("floor") };
                foreach (XmlElement member in e.SelectNodes("object"))
                    _roomByObj[Int(member, "id")] = room;
            }
            foreach (XmlElement e in plant.SelectNodes("groups/group"))
            {
                Group group = new Group { UserDescription = e.GetAttribute("description") };
                foreach (XmlElement member in e.SelectNodes("object"))
                {
                    List<Group> groups;
                    if (!_groupsByObj.TryGetValue(Int(member, "id"), out groups))
                        _groupsByObj.Add(Int(member, "id"), groups = new List<Group>());
                    groups.Add(group);
                }
            }
        }

        /// <summary>
        /// Reads one object element (an Interface when its type is not 0) with its conf rows.
        /// </summary>
        private void AddObject(XmlElement e)
        {
            int id = Int(e, "id");
            int type = Int(e, "type");
            Object obj;
            if (type == 0)
            {
                obj = new Object();
            }
            else
            {
                Interface i = new Interface { BusIn = e.GetAttribute("busIn"), BusOut = e.GetAttribute("busOut") };
                int busIn, busOut;
                if (int.TryParse(i.BusIn, out busIn) && int.TryParse(i.BusOut, out busOut))
                {
                    Link(busIn, busOut);
                    Link(busOut, busIn);
                }
                obj = i;
            }
            obj.ObjectId = id.ToString();
            obj.Type = type;
            obj.KeyObject = e.GetAttribute("keyObject");
            obj.IDItem = e.GetAttribute("idItem");
            obj.BusId = Int(e, "busId");
            obj.BusLevel = e.GetAttribute("busLevel");
            obj.SystemId = Int(e, "systemId");
            obj.I1 = e.GetAttribute("i1");
            obj.I2 = e.GetAttribute("i2");
            obj.ConfNumber = Int(e, "confNumber");
            obj.PasswordOpen = e.GetAttribute("passwordOpen");
            obj.DefaultDescription = e.GetAttribute("defaultDescription");
            obj.UserDescription = e.GetAttribute("userDescription");

            foreach (XmlElement c in e.SelectNodes("conf"))
            {
                KeyConfObject conf = new KeyConfObject { KeyConf = c.GetAttribute("key"), KeyValue = c.GetAttribute("value") };
                foreach (XmlElement p in c.SelectNodes("par"))
                    conf.keyParObjectListProperty.KeyParObjectListProperty.Add(new KeyParObject { ParConf = p.GetAttribute("conf"), ParValue = p.GetAttribute("value") });
                obj.Add(conf);
            }

            _objectsById.Add(id, obj);
            _objects.Add(obj);
        }

        private void Link(int from, int to)
        {
            List<int> next;
            if (!_busLinks.TryGetValue(from, out next))
                _busLinks.Add(from, next = new List<int>());
            next.Add(to);
        }

        /// <summary>A whole-number attribute; throws when it is missing or not a number.</summary>
        private static int Int(XmlElement e, string name)
        {
            int value;
            if (!int.TryParse(e.GetAttribute(name), out value))
                throw new BTException(string.Format("<{0}> needs a numeric {1}, found \"{2}\"", e.Name, name, e.GetAttribute(name)));
            return value;
        }
    }
}
