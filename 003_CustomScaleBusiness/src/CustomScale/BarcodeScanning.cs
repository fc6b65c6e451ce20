/*
 * Turns each barcode from a serial scanner into a bucket lookup, notifications and, for weighted
 * barcodes, a stock addition. The read handler logs the scan and finds the bucket whose MaterialNo
 * matches the text before the first comma. It then raises ScanBarcodeComplete, schedules the two
 * reset events and finally posts any weight through AddTankStorage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AutoScale.BLL.Forms;
using BarcodeScanner;

namespace CustomScale.Business.CustomScale
{
    /// <summary>
    /// 条码扫描：扫描枪读到物料包条码（料号，或“料号,重量kg”）时找装该物料的料仓，
    /// 通知扫描完成（料仓号交给 PLC 开仓），带重量的条码记入料仓库存；
    /// BucketNOTime 毫秒后通知复位料仓号，ScanBarcodeOKTime 毫秒后通知复位扫描旗标（字典同 OPCScale.WirteBarcodeCodeScanning）
    /// </summary>
    public class BarcodeScanning
    {
        /// <summary>
        /// The dictionary keys are PLC point names. The bucket reset sends BarcodeScanningOK 1 with
        /// BucketNo 0, and the flag reset sends BarcodeScanningOK 0.
        /// </summary>
        public delegate void TimerEndEventArgs(Dictionary<string, int> dicValue);

        public delegate void BarcodeCompleteEventArgs(int BucketNO, object obj);

        public event TimerEndEventArgs BucketNOTimerEnd;

        public event TimerEndEventArgs ScanBarcodeOKTimerEnd;

        /// <summary>
        /// 条码的重量已加入料仓库存（obj 为条码）
        /// </summary>
        public event BarcodeCompleteEventArgs AddBarcodeComplete;

        /// <summary>
        /// 条码对应的料仓已找到（obj 为条码）
        /// </summary>
        public event BarcodeCompleteEventArgs ScanBarcodeComplete;

        /// <summary>
        /// 料仓号保持的时间（毫秒）
        /// </summary>
        public int BucketNOTime { get; set; }

        /// <summary>
        /// 扫描旗标保持的时间（毫秒）
        /// </summary>
        public int ScanBarcodeOKTime { get; set; }

        private B_MenuForms bMenuForms = new B_MenuForms();

        // One log list per thread, since callbacks, workers and tasks log at the same time.
        [ThreadStatic]
        static ArrayList arrLog;

        /// <summary>
        /// The hold times default to 2000 and 3000 ms, so the bucket number clears one second
        /// before the scan flag. Changing them affects only scans read afterwards.
        /// </summary>
        public BarcodeScanning(string portName)
        {
            BucketNOTime = 2000;
            ScanBarcodeOKTime = 3000;
            ScannerPort.Get(portName).BarcodeRead += ScannerPort_BarcodeRead;
        }

        private void ScannerPort_BarcodeRead(string barcode)
        {
            try
            {
                // A new list for each entry keeps this thread's earlier log lines from being
                // written again.
                arrLog = new ArrayList();
                arrLog.Add("扫描条码 " + barcode);
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Scan, "BarcodeScanning");

                // A barcode "M01,25.5" splits into M01 and 25.5. A plain "M01" gives one part and
                // adds no stock.
                string[] parts = barcode.Trim().Split(',');
                DataTable buckets = bMenuForms.GetBucketsToAdd();
                // Matching is an exact, case-sensitive string comparison, and only the first
                // matching bucket is used.
                DataRow bucket = buckets.Rows.Cast<DataRow>().FirstOrDefault(r => r["MaterialNo"].ToString() == parts[0]);
                if (bucket == null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("条码 " + barcode + " 没有对应的料仓");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Scan, "BarcodeScanning");
                    return;
                }
                int bucketNo = Convert.ToInt32(bucket["ChannelNo"]);
                if (ScanBarcodeComplete != null)
                {
                    ScanBarcodeComplete(bucketNo, barcode);
                }
                // Each scan schedules its own pair of resets. They fire after their delays from
                // the continuations, not from this method's call.
                Task.Delay(BucketNOTime).ContinueWith(t => OnTimerEnd(BucketNOTimerEnd, new Dictionary<string, int> { { "BarcodeScanningOK", 1 }, { "BucketNo", 0 } }));
                Task.Delay(ScanBarcodeOKTime).ContinueWith(t => OnTimerEnd(ScanBarcodeOKTimerEnd, new Dictionary<string, int> { { "BarcodeScanningOK", 0 } }));

                if (parts.Length > 1)
                {
                    // Parsing uses the invariant culture, so the weight needs a dot as its decimal
                    // point. A non-numeric weight throws after the bucket has already been
                    // announced, and the catch only logs it.
                    bucket["AddWeight"] = decimal.Parse(parts[1], CultureInfo.InvariantCulture);
                    // Clone copies only the columns. Importing the edited row gives AddTankStorage
                    // a one-row table that carries this bucket's AddWeight.
                    DataTable add = buckets.Clone();
                    add.ImportRow(bucket);
                    bMenuForms.AddTankStorage(add);
                    if (AddBarcodeComplete != null)
                    {
                        AddBarcodeComplete(bucketNo, barcode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown to the scanner's event source.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        private void OnTimerEnd(TimerEndEventArgs timerEnd, Dictionary<string, int> dicValue)
        {
            if (timerEnd != null)
            {
                timerEnd(dicValue);
            }
        }
    }
}
