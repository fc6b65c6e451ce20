// Stand-in: the OPC server (and the PLC registers it serves), which this program cannot have here.
// An in-memory server: items are keyed by ItemID and keep their values. Group writes store values,
// reads return the stored values, and the subscribed groups get DataChange when a value changes.
// A test or an example plays the PLC through SetValue / GetValue, and makes writes fail with FailWrites;
// ShutDown plays the server shutting down.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace OPCAutomation
{
    public class OPCMemoryServer
    {
        /// <summary>
        /// Error code of a failed item write (E_FAIL).
        /// </summary>
        public const int E_FAIL = unchecked((int)0x80004005);

        /// <summary>
        /// Quality of an item that has a value; an item never given a value reads with quality 0 (bad).
        /// </summary>
        public const int QualityGood = 192;

        private static readonly Dictionary<string, OPCMemoryServer> servers = new Dictionary<string, OPCMemoryServer>();

        private readonly object locker = new object();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, int> handles = new Dictionary<string, int>();
        private readonly Dictionary<string, int> failWrites = new Dictionary<string, int>();
        private readonly List<OPCGroup> groups = new List<OPCGroup>();

        internal event ServerShutDownEventHandler ShuttingDown;

        /// <summary>
        /// The server with this name (the ProgID a client connects to); made on first use.
        /// </summary>
        public static OPCMemoryServer Get(string serverName)
        {
            lock (servers)
            {
                OPCMemoryServer server;
                if (!servers.TryGetValue(serverName, out server))
                {
                    server = new OPCMemoryServer();
                    servers.Add(serverName, server);
                }
                return server;
            }
        }

        /// <summary>
        /// The PLC sets a register: the value is stored and the subscribed groups holding it are told.
        /// </summary>
        public void SetValue(string itemID, object value)
        {
            bool changed;
            lock (locker)
            {
                object old;
                values.TryGetValue(itemID, out old);
                changed = !StructuralComparisons.StructuralEqualityComparer.Equals(old, value);
                values[itemID] = value;
            }
            if (changed)
            {
                Notify(new[] { itemID });
            }
        }

        public object GetValue(string itemID)
        {
            lock (locker)
            {
                object value;
                values.TryGetValue(itemID, out value);
                return value;
            }
        }

        /// <summary>
        /// The next <paramref name="times"/> writes to this item fail with E_FAIL and store nothing.
        /// </summary>
        public void FailWrites(string itemID, int times)
        {
            lock (locker)
            {
                failWrites[itemID] = times;
            }
        }

        /// <summary>
        /// Forgets every value and pending failure (a PLC started afresh).
        /// </summary>
        public void Clear()
        {
            lock (locker)
            {
                values.Clear();
                failWrites.Clear();
            }
        }

        /// <summary>
        /// The server shuts down: every connected client gets ServerShutDown with the reason.
        /// </summary>
        public void ShutDown(string reason)
        {
            ShuttingDown?.Invoke(reason);
        }

        internal int Handle(string itemID)
        {
            lock (locker)
            {
                int handle;
                if (!handles.TryGetValue(itemID, out handle))
                {
                    handle = handles.Count + 1;
                    handles.Add(itemID, handle);
                }
                return handle;
            }
        }

        internal void AddGroup(OPCGroup group)
        {
            lock (locker)
            {
                groups.Add(group);
            }
        }

        internal void RemoveGroup(OPCGroup group)
        {
            lock (locker)
            {
                groups.Remove(group);
            }
        }

        /// <summary>
        /// A client write: the value is turned into the type the register already holds (as a server
        /// converts to the item's type); returns 0 or E_FAIL. Changed items are collected for Notify.
        /// </summary>
        internal int Write(string itemID, object value, List<string> changedItems)
        {
            lock (locker)
            {
                int fail;
                if (failWrites.TryGetValue(itemID, out fail) && fail > 0)
                {
                    failWrites[itemID] = fail - 1;
                    return E_FAIL;
                }
                object old;
                values.TryGetValue(itemID, out old);
                try
                {
                    if (old != null && value != null && !(old is Array) && old.GetType() != value.GetType())
                    {
                        value = old is bool && value is string
                            ? ((string)value).Trim() != "0" && !bool.FalseString.Equals(((string)value).Trim(), StringComparison.OrdinalIgnoreCase)
                            : Convert.ChangeType(value, old.GetType(), CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception)
                {
                    return E_FAIL;
                }
                if (!StructuralComparisons.StructuralEqualityComparer.Equals(old, value))
                {
                    changedItems.Add(itemID);
                }
                values[itemID] = value;
                return 0;
            }
        }

        /// <summary>
        /// Tells every subscribed group that holds one of these items (on the caller's thread).
        /// </summary>
        internal void Notify(ICollection<string> itemIDs)
        {
            OPCGroup[] snapshot;
            lock (locker)
            {
                snapshot = groups.ToArray();
            }
            foreach (OPCGroup group in snapshot.Where(g => g.IsSubscribed))
            {
                group.OnDataChange(itemIDs);
            }
        }

        /// <summary>
        /// Makes an array that starts at index 1, as the automation interface hands them out.
        /// </summary>
        internal static Array OneBased<T>(IList<T> list)
        {
            Array array = Array.CreateInstance(typeof(T), new[] { list.Count }, new[] { 1 });
            for (int i = 0; i < list.Count; i++)
            {
                array.SetValue(list[i], i + 1);
            }
            return array;
        }
    }
}
