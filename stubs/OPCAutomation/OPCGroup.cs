// Stand-in for the OPC automation wrapper's group and items, on the in-memory server (OPCMemoryServer).
// Writes store the values at once; the async write and read completions come afterwards on a pool
// thread with per-item results; DataChange comes when a value of a subscribed group changes.
// Arrays handed to the events start at index 1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OPCAutomation
{
    public delegate void DataChangeEventHandler(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps);

    public delegate void AsyncWriteCompleteEventHandler(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors);

    public delegate void AsyncReadCompleteEventHandler(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors);

    public class OPCGroup
    {
        private readonly OPCMemoryServer memory;
        private bool isSubscribed;

        internal OPCGroup(OPCMemoryServer memory, string name)
        {
            this.memory = memory;
            Name = name;
            OPCItems = new OPCItems(memory);
        }

        public string Name { get; private set; }

        public OPCItems OPCItems { get; private set; }

        public event DataChangeEventHandler DataChange;

        public event AsyncWriteCompleteEventHandler AsyncWriteComplete;

        public event AsyncReadCompleteEventHandler AsyncReadComplete;

        /// <summary>
        /// A subscribed group gets DataChange; subscribing first sends the current values once.
        /// </summary>
        public bool IsSubscribed
        {
            get { return isSubscribed; }
            // The first DataChange is raised here, on the caller's thread and before the flag is
            // set, rather than later from the server; the group has no update rate or deadband, so
            // every later change is also sent at once.
            set
            {
                if (value)
                {
                    OnDataChange(null);
                }
                isSubscribed = value;
            }
        }

        /// <summary>
        /// Handles and values are read from index 0 up to NumItems - 1, whereas the automation
        /// wrapper takes 1-based arrays and skips index 0; a handle the group does not hold gives
        /// E_FAIL here, where an OPC server reports OPC_E_INVALIDHANDLE.
        /// </summary>
        public void SyncWrite(int NumItems, int[] ServerHandles, object[] Values, out int[] Errors)
        {
            List<OPCItem> items;
            Errors = Write(NumItems, ServerHandles, Values, out items).ToArray();
        }

        /// <summary>
        /// Unlike the wrapper's AsyncWrite and AsyncRead, these have no CancelID out parameter, so
        /// a pending transaction cannot be cancelled.
        /// </summary>
        public void AsyncWrite(int NumItems, int[] ServerHandles, object[] Values, out int[] Errors, int TransactionID)
        {
            List<OPCItem> items;
            List<int> results = Write(NumItems, ServerHandles, Values, out items);
            Errors = items.Select(n => n == null ? OPCMemoryServer.E_FAIL : 0).ToArray();
            List<int> clientHandles = items.Where(n => n != null).Select(n => n.ClientHandle).ToList();
            List<int> errors = results.Where((n, i) => items[i] != null).ToList();
            Task.Run(() =>
            {
                Array handles = OPCMemoryServer.OneBased(clientHandles);
                Array itemErrors = OPCMemoryServer.OneBased(errors);
                AsyncWriteComplete?.Invoke(TransactionID, clientHandles.Count, ref handles, ref itemErrors);
            });
        }

        public void AsyncRead(int NumItems, int[] ServerHandles, out int[] Errors, int TransactionID)
        {
            List<OPCItem> items = ServerHandles.Take(NumItems).Select(n => OPCItems.Find(n)).ToList();
            Errors = items.Select(n => n == null ? OPCMemoryServer.E_FAIL : 0).ToArray();
            items = items.Where(n => n != null).ToList();
            Task.Run(() =>
            {
                List<object> values = items.Select(n => memory.GetValue(n.ItemID)).ToList();
                Array handles = OPCMemoryServer.OneBased(items.Select(n => n.ClientHandle).ToList());
                Array itemValues = OPCMemoryServer.OneBased(values);
                Array qualities = OPCMemoryServer.OneBased(values.Select(n => n == null ? 0 : OPCMemoryServer.QualityGood).ToList());
                Array timeStamps = OPCMemoryServer.OneBased(values.Select(n => DateTime.Now).ToList());
                Array errors = OPCMemoryServer.OneBased(values.Select(n => 0).ToList());
                AsyncReadComplete?.Invoke(TransactionID, items.Count, ref handles, ref itemValues, ref qualities, ref timeStamps, ref errors);
            });
        }

        /// <summary>
        /// Writes each value to the item of that server handle; the result per requested item is 0 or
        /// E_FAIL (items lists the group's item, null for a handle the group does not hold).
        /// </summary>
        private List<int> Write(int NumItems, int[] ServerHandles, object[] Values, out List<OPCItem> items)
        {
            items = new List<OPCItem>();
            List<int> results = new List<int>();
            List<string> changed = new List<string>();
            for (int i = 0; i < NumItems; i++)
            {
                OPCItem item = OPCItems.Find(ServerHandles[i]);
                items.Add(item);
                results.Add(item == null ? OPCMemoryServer.E_FAIL : memory.Write(item.ItemID, Values[i], changed));
            }
            if (changed.Count > 0)
            {
                memory.Notify(changed);
            }
            return results;
        }

        /// <summary>
        /// Raises DataChange for this group's items among itemIDs (all its items when null) that have a value.
        /// </summary>
        internal void OnDataChange(ICollection<string> itemIDs)
        {
            List<OPCItem> items = OPCItems.All().Where(n => (itemIDs == null || itemIDs.Contains(n.ItemID)) && memory.GetValue(n.ItemID) != null).ToList();
            if (items.Count == 0 || DataChange == null)
            {
                return;
            }
            Array handles = OPCMemoryServer.OneBased(items.Select(n => n.ClientHandle).ToList());
            Array values = OPCMemoryServer.OneBased(items.Select(n => memory.GetValue(n.ItemID)).ToList());
            Array qualities = OPCMemoryServer.OneBased(items.Select(n => OPCMemoryServer.QualityGood).ToList());
            Array timeStamps = OPCMemoryServer.OneBased(items.Select(n => DateTime.Now).ToList());
            DataChange(0, items.Count, ref handles, ref values, ref qualities, ref timeStamps);
        }
    }

    public class OPCItems
    {
        private readonly OPCMemoryServer memory;
        private readonly List<OPCItem> items = new List<OPCItem>();

        internal OPCItems(OPCMemoryServer memory)
        {
            this.memory = memory;
        }

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        /// <summary>
        /// Any ItemID is accepted and given a handle here, while an OPC server rejects an item it
        /// does not know.
        /// </summary>
        public OPCItem AddItem(string ItemID, int ClientHandle)
        {
            OPCItem item = new OPCItem { ItemID = ItemID, ClientHandle = ClientHandle, ServerHandle = memory.Handle(ItemID) };
            lock (items)
            {
                items.Add(item);
            }
            return item;
        }

        internal OPCItem Find(int serverHandle)
        {
            lock (items)
            {
                return items.FirstOrDefault(n => n.ServerHandle == serverHandle);
            }
        }

        internal List<OPCItem> All()
        {
            lock (items)
            {
                return new List<OPCItem>(items);
            }
        }
    }

    public class OPCItem
    {
        public string ItemID { get; internal set; }

        public int ClientHandle { get; internal set; }

        public int ServerHandle { get; internal set; }
    }
}
