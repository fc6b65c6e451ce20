/*
 * Runs a manual weighing station. A background thread polls a TCP scale, and ShowWeight turns each
 * reading into net weight, zero counters and stability counters on CurrentWorkOrder.CurrentState.
 * Operator calls drive each batch: MeteringStart loads or starts the bucket-0 work order and takes
 * the tare, and WeightConform checks the settled weight against formula weight ± tolerance, hands
 * the batch to ConfirmBatch and reloads the order. Main-form work-order changes also reload the
 * state. The reading thread and these calls share the counters and state under one lock, and every
 * batch must be preceded by a return to zero.
 */
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using AutoScale.BLL;
using AutoScale.BLL.Forms;
using AutoScale.Business.PropertyUI;

namespace AutoScale.Business.StationUI.Manual
{
    /// <summary>
    /// 手工秤工位：读秤的重量，按工单逐批复称（配方重量 ± 允差），合格的批次写复称记录并推进工单。
    /// 秤的地址为 App.config 的 ScaleAddress（ip:端口），每次发 "W" 回一行重量(kg)。
    /// </summary>
    public class ManualScalePC
    {
        /// <summary>
        /// 手工秤的工单在 0 号料桶（主界面强制结束工单时也传 0）
        /// </summary>
        private const int ManualScaleBucketNo = 0;

        /// <summary>
        /// 工位开始、推进或结束工单后通知界面刷新排程
        /// </summary>
        public event Action RefreshWorkOrderShow;

        public string StationName { get; private set; }

        public ManualWorkOrder CurrentWorkOrder { get; private set; }

        private readonly B_ManualScalePC bll = new B_ManualScalePC();
        private readonly object locker = new object();
        private int workOrderId;
        /// <summary>
        /// Subtracted from every later reading to get the net weight, so a bucket already on the
        /// scale at start is excluded from the batch.
        /// </summary>
        private decimal tare;          // 皮重：自动去皮时为启动称量那一刻秤上的重量
        private decimal lastValue;     // 上一次读到的秤重
        private int stableCount;       // 秤重连续不变的次数
        private int zeroCount;         // 净重连续在零点上下限内的次数
        /// <summary>
        /// Starts true so the first batch also needs a return to zero. This keeps a load already on
        /// the scale from being confirmed as a batch.
        /// </summary>
        private bool waitZero = true;  // 启动或确认一批后须先回零，才能称下一批

        public ManualScalePC(string StationName)
        {
            this.StationName = StationName;
            CurrentWorkOrder = new ManualWorkOrder { BucketNo = ManualScaleBucketNo };
            // The handler is attached to a static event and the order is read once right away, so
            // the screen shows the current order before the operator starts anything.
            B_MainForm.RefreshWorkOrder += WorkOrderChanged;
            WorkOrderChanged();
            // The thread is started last so it reads CurrentState only after the order has been
            // loaded. As a background thread it does not keep the process alive.
            Thread thread = new Thread(ReadScale);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 启动称量：接着生产中的工单，没有时开始排在最前的待生产工单
        /// </summary>
        public void MeteringStart()
        {
            lock (locker)
            {
                if (!LoadWorkOrder(true))
                {
                    throw new Exception("当前无工单可生产！");
                }
                // When IsManualTare is set the tare is 0 and the gross reading counts as net.
                // Otherwise the last reading is the tare, e.g. 2.5 on the scale at start makes a
                // later 12.5 a net 10.
                tare = Properties.Settings.Default.IsManualTare ? 0 : lastValue;
                zeroCount = 0;
                waitZero = true;
                CurrentWorkOrder.CurrentState.SystemMetering = true;
            }
            // Raised outside the lock, so the reading thread's ShowWeight is not held up while the
            // screen refreshes.
            if (RefreshWorkOrderShow != null) RefreshWorkOrderShow();
        }

        /// <summary>
        /// 重量确认：秤上的批次重量稳定且在上下限内时写复称记录、推进工单（做完时接着下一工单）；
        /// 否则拒绝，异常信息告诉操作员原因
        /// </summary>
        public void WeightConform()
        {
            lock (locker)
            {
                FormulaRecheckParamNotify state = CurrentWorkOrder.CurrentState;
                if (!state.SystemMetering)
                {
                    throw new Exception("未启动称量！");
                }
                if (!state.MaterialMetering)
                {
                    throw new Exception("秤上没有稳定的批次重量！");
                }
                // Example: FormulaWeight 10 and Tolerance 0.2 accept net weights from 9.8 to 10.2
                // inclusive.
                if (state.RealWeight < state.OverproofDown || state.RealWeight > state.OverproofUp)
                {
                    throw new Exception(string.Format("重量 {0} 超出范围 {1} ~ {2}！", state.RealWeight, state.OverproofDown, state.OverproofUp));
                }
                bll.ConfirmBatch(workOrderId, state);
                // If ConfirmBatch throws, execution never reaches this line. The flags stay as
                // they were, and the operator can confirm the same batch again.
                waitZero = true;
                state.MaterialMetering = false;
                // Re-reads the work-order row. When no order is in production, the next waiting
                // one is started; if none is left, the state is cleared and metering stops.
                LoadWorkOrder(true);
            }
            if (RefreshWorkOrderShow != null) RefreshWorkOrderShow();
        }

        /// <summary>
        /// 工单结束：结束料桶上生产中的工单；工位随 B_MainForm.RefreshWorkOrder 停止称量
        /// </summary>
        public void WorkCommandEnd()
        {
            // Local state is not touched here; it is cleared only when RefreshWorkOrder leads to
            // WorkOrderChanged.
            new B_WorkOrder().EndWorkOrderForManualScale(ManualScaleBucketNo);
        }

        /// <summary>
        /// 工单改变后（插单、结束工单）重新读生产中的工单
        /// </summary>
        private void WorkOrderChanged()
        {
            try
            {
                lock (locker)
                {
                    LoadWorkOrder(false);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 读生产中的工单到 CurrentState（start 时没有则开始下一个待生产工单）；没有工单时清空并停止称量
        /// </summary>
        private bool LoadWorkOrder(bool start)
        {
            DataTable dt = bll.GetCurrentWorkOrder(ManualScaleBucketNo);
            // Only MeteringStart and WeightConform pass start = true. A main-form change only
            // re-reads and never starts a new order.
            if (dt.Rows.Count == 0 && start)
            {
                bll.StartNextWorkOrder(ManualScaleBucketNo);
                dt = bll.GetCurrentWorkOrder(ManualScaleBucketNo);
            }
            FormulaRecheckParamNotify state = CurrentWorkOrder.CurrentState;
            // With no order, SystemMetering is switched off, so ShowWeight can no longer report a
            // batch as ready.
            if (dt.Rows.Count == 0)
            {
                workOrderId = 0;
                tare = 0;
                CurrentWorkOrder.WorkOrderNo = "";
                state.FormulaGUID = state.FormulaCode = state.FormulaName = state.BatchBarcode = "";
                state.FormulaWeight = state.Tolerance = state.OverproofUp = state.OverproofDown = state.BatchWeight = 0;
                state.CompleteBatch = 0;
                state.SystemMetering = state.MaterialMetering = false;
                return false;
            }
            DataRow row = dt.Rows[0];
            workOrderId = Convert.ToInt32(row["id"]);
            CurrentWorkOrder.WorkOrderNo = row["WorkOrderNo"].ToString();
            state.FormulaGUID = row["GUID"].ToString();
            state.FormulaCode = row["FormulaCode"].ToString();
            state.FormulaName = row["FormulaName"].ToString();
            state.FormulaWeight = Convert.ToDecimal(row["MaterialTotalWeight"]);
            state.Tolerance = Convert.ToDecimal(row["Tolerance"]);
            state.OverproofUp = state.FormulaWeight + state.Tolerance;
            state.OverproofDown = state.FormulaWeight - state.Tolerance;
            // The batch being weighed is one past the finished count. With FinishBatch 4 and order
            // A1, the batch is 5 and its barcode is A1-005.
            state.CompleteBatch = Convert.ToInt32(row["FinishBatch"]) + 1;
            state.BatchBarcode = CurrentWorkOrder.WorkOrderNo + "-" + state.CompleteBatch.ToString("000");
            state.BatchWeight = Convert.ToDecimal(row["BatchWeight"]);
            return true;
        }

        /// <summary>
        /// 读秤：每 100 毫秒要一次重量；连不上或断线时每秒重连
        /// </summary>
        private void ReadScale()
        {
            // Expects "host:port". A missing or malformed setting throws here, before the loop,
            // and ends the thread.
            string[] address = ConfigurationManager.AppSettings["ScaleAddress"].Split(':');
            FormulaRecheckParamNotify state = CurrentWorkOrder.CurrentState;
            while (true)
            {
                try
                {
                    using (TcpClient client = new TcpClient(address[0], int.Parse(address[1])))
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    using (StreamWriter writer = new StreamWriter(client.GetStream()))
                    {
                        // If the scale does not answer within a second, ReadLine throws. The catch
                        // then marks the scale offline and reconnects.
                        client.ReceiveTimeout = 1000;
                        state.RSState = true;
                        while (true)
                        {
                            writer.WriteLine("W");
                            writer.Flush();
                            // Parsed with the invariant culture, so the scale's decimal point is
                            // always a dot. A reply that cannot be parsed also drops the
                            // connection.
                            ShowWeight(decimal.Parse(reader.ReadLine(), CultureInfo.InvariantCulture));
                            Thread.Sleep(100);
                        }
                    }
                }
                catch (Exception)
                {
                    // Clearing MaterialMetering means a batch cannot be confirmed while the scale
                    // is offline.
                    state.RSState = state.ScaleState = state.MaterialMetering = false;
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// 显示秤重，判断回零与稳定（零点上下限、零点稳定次数、称重稳定次数取称重设置）：
        /// 称量中、已回零过、秤上有重量且连续稳定时，批次可以确认（MaterialMetering）
        /// </summary>
        private void ShowWeight(decimal value)
        {
            Properties.Settings settings = Properties.Settings.Default;
            lock (locker)
            {
                FormulaRecheckParamNotify state = CurrentWorkOrder.CurrentState;
                // Counts consecutive identical readings. For 5.00, 5.00, 5.00 the count is 3, and
                // any change resets it to 1.
                stableCount = value == lastValue ? stableCount + 1 : 1;
                lastValue = value;
                decimal net = value - tare;
                // Counts consecutive net readings inside the zero band. Any reading outside the
                // band resets the count to 0.
                zeroCount = (net >= settings.ZeroLowerlimit && net <= settings.ZeroUpperlimit) ? zeroCount + 1 : 0;
                if (zeroCount >= settings.ZeroStableTimes) waitZero = false;
                state.RealWeightValue = value;
                state.RealWeight = net;
                state.ScaleState = true;
                // Example with ZeroStableTimes 3 and WeightStableTimes 5: after a confirm, three
                // readings in the zero band clear waitZero. The batch then becomes confirmable
                // once the net weight leaves the band and five equal readings follow.
                state.MaterialMetering = state.SystemMetering && !waitZero && zeroCount == 0 && stableCount >= settings.WeightStableTimes;
            }
        }
    }
}
