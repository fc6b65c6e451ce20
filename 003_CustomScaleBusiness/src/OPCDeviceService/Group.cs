/*
 * Wraps one configured OPC group at runtime. InitLoad creates the group on the server, adds each
 * configured item under its ClientHandle, and stores the returned server handles back into the
 * item configuration. It also forwards the COM group's write-complete, read-complete and
 * data-change callbacks to this class's events. InitLoad must run before any read or write, since
 * MainGroup and DeviceItem stay null until then. Reads and writes are submitted asynchronously,
 * and FormulaSet writes a bucket formula synchronously and logs the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using OPCAutomation;

namespace OPCDeviceService
{
    /// <summary>
    /// 运行时OPC组：按组配置在OPC服务上建组、加项，转发组的读写完成和数据变化事件
    /// </summary>
    public class Group
    {
        public delegate void AsyncWriteCompleteEventHandler(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors);

        public delegate void AsyncReadCompleteEventHandler(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors);

        public delegate void DataChangeEventHandler(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps);

        public event AsyncWriteCompleteEventHandler AsyncWriteComplete;

        public event AsyncReadCompleteEventHandler AsyncReadComplete;

        public event DataChangeEventHandler DataChange;

        private Server server;

        private Device.Group deviceGroup;

        /// <summary>
        /// OPC服务上的组
        /// </summary>
        public OPCGroup MainGroup { get; private set; }

        /// <summary>
        /// 组内各项（加载后带服务端句柄）
        /// </summary>
        public Device.Item[] DeviceItem { get; private set; }

        public Group(Server server, Device.Group deviceGroup)
        {
            this.server = server;
            this.deviceGroup = deviceGroup;
        }

        /// <summary>
        /// 在OPC服务上建组并加入各项；配置了 DataChange 的组订阅数据变化
        /// </summary>
        public void InitLoad()
        {
            // The group name comes from the configuration; items are then added one by one in list
            // order.
            MainGroup = server.MyServer.OPCGroups.Add(deviceGroup.Name);
            foreach (Device.Item item in deviceGroup.listItems)
            {
                // The ClientHandle given here is what the completion and data-change arrays report
                // back, so handles must be unique within the group to tell items apart.
                item.OPCItems = MainGroup.OPCItems.AddItem(item.ItemID, item.ClientHandle);
                // Written into the shared configuration item, so FormulaSet and the tag-name write
                // can later address the item by server handle.
                item.ServerHandle = item.OPCItems.ServerHandle;
            }
            // A snapshot array of the same item objects; items added to the configuration list
            // later are not included.
            DeviceItem = deviceGroup.listItems.ToArray();

            // The forwarders check for subscribers at call time, so handlers can be attached to
            // this class's events before or after InitLoad. The ref arrays are passed straight
            // through.
            MainGroup.AsyncWriteComplete += (int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors) =>
            {
                if (AsyncWriteComplete != null)
                {
                    AsyncWriteComplete(TransactionID, NumItems, ref ClientHandles, ref Errors);
                }
            };
            MainGroup.AsyncReadComplete += (int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors) =>
            {
                if (AsyncReadComplete != null)
                {
                    AsyncReadComplete(TransactionID, NumItems, ref ClientHandles, ref ItemValues, ref Qualities, ref TimeStamps, ref Errors);
                }
            };
            MainGroup.DataChange += (int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps) =>
            {
                if (DataChange != null)
                {
                    DataChange(TransactionID, NumItems, ref ClientHandles, ref ItemValues, ref Qualities, ref TimeStamps);
                }
            };
            // Set only after the handlers are attached, so callbacks enabled by subscribing find
            // the forwarders in place. Groups with DataChange false raise no data-change events.
            MainGroup.IsSubscribed = deviceGroup.DataChange;
        }

        /// <summary>
        /// 异步读取，结果由 AsyncReadComplete 返回
        /// </summary>
        public void AsyncRead(int[] serverHandles, int transactionID)
        {
            int[] errors;
            // Submit errors are discarded; results and per-item errors arrive only through
            // AsyncReadComplete with this transactionID.
            MainGroup.AsyncRead(serverHandles.Length, serverHandles, out errors, transactionID);
        }

        /// <summary>
        /// 异步写入（服务端句柄→值），结果由 AsyncWriteComplete 返回
        /// </summary>
        public void AsyncWrite(Dictionary<int, object> itemValues, int transactionID)
        {
            int[] errors;
            // Dictionary Keys and Values enumerate in the same order, so each handle lines up with
            // its value. Submit errors are discarded.
            MainGroup.AsyncWrite(itemValues.Count, itemValues.Keys.ToArray(), itemValues.Values.ToArray(), out errors, transactionID);
        }

        /// <summary>
        /// 按标签名异步写入：errors 为各标签的提交结果，subItemOrBlankStrings 对写入的标签为空串、对本组没有的标签为其名称
        /// </summary>
        public void AsyncWrite(int numItems, ref Array tagNames, ref object[] itemValues, out Array errors, int transactionID, out Array subItemOrBlankStrings)
        {
            string[] names = new string[numItems];
            int[] serverHandles = new int[numItems];
            for (int i = 0; i < numItems; i++)
            {
                // Reads from the array's lower bound, so 1-based arrays from COM callers work as
                // well as 0-based ones.
                string tagName = (string)tagNames.GetValue(tagNames.GetLowerBound(0) + i);
                // Tags are compared with each item's ItemID; the first match wins.
                Device.Item item = DeviceItem.FirstOrDefault(n => n.Del_ChannelNameForGroupName() == tagName);
                // Example: tags A and X, where only A belongs to the group, give names "" and X,
                // and server handles A's handle and 0.
                names[i] = item == null ? tagName : "";
                serverHandles[i] = item == null ? 0 : item.ServerHandle;
            }
            int[] submitErrors;
            // Unknown tags are still submitted with server handle 0, so their submit result is
            // reported in errors at the same index.
            MainGroup.AsyncWrite(numItems, serverHandles, itemValues, out submitErrors, transactionID);
            errors = submitErrors;
            subItemOrBlankStrings = names;
        }

        /// <summary>
        /// 写入一桶配方（同步）：组内 BucketNumber 项写桶号，其余各项按名称写各料仓行同名字段组成的数组。
        /// 各项都写成功时返回 true
        /// </summary>
        public bool FormulaSet(BaseFormulaModel formula, Device.Group formulaGroup, string lineNo)
        {
            // The items come from formulaGroup, not from this group's configuration. Their
            // ServerHandle values must therefore have been set by loading them into this
            // MainGroup.
            int count = formulaGroup.listItems.Count;
            int[] serverHandles = new int[count];
            object[] values = new object[count];
            for (int i = 0; i < count; i++)
            {
                Device.Item item = formulaGroup.listItems[i];
                serverHandles[i] = item.ServerHandle;
                // The item named BucketNumber gets the bucket number as a single value.
                if (item.Name == "BucketNumber")
                {
                    values[i] = formula.BucketNumber;
                }
                else
                {
                    // Every other item name must be a public property of BatchMaterialSet; the
                    // item receives that property taken from every row.
                    PropertyInfo field = typeof(Model.BatchMaterialSet).GetProperty(item.Name);
                    // The array is typed by the property, so an item named SiloCode over 35 rows
                    // receives 35 SiloCode values in row order.
                    Array rows = Array.CreateInstance(field.PropertyType, formula.listBatchMaterial.Count);
                    for (int j = 0; j < rows.Length; j++)
                    {
                        rows.SetValue(field.GetValue(formula.listBatchMaterial[j], null), j);
                    }
                    values[i] = rows;
                }
            }
            int[] errors;
            // Synchronous, so the result is known before returning, unlike the AsyncWrite
            // overloads.
            MainGroup.SyncWrite(count, serverHandles, values, out errors);
            // Success needs a zero error code for every item.
            bool isOK = errors.All(n => n == 0);

            ArrayList arrLog = new ArrayList();
            arrLog.Add(string.Format("写入配方 桶号{0} {1}", formula.BucketNumber, isOK ? "成功" : "失败"));
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, lineNo);
            return isOK;
        }
    }
}
