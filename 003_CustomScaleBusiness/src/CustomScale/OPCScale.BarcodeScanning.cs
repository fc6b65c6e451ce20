/*
 * Handles the completion of a write to the EmptyMachine setting group, and writes barcode scan
 * flags and bucket numbers to a group that is loaded in the background. WirteBarcodeCodeScanning
 * stores the kind of each write in its transaction ID, as an offset from the group's base
 * TransactionID. OPCGroupBarcodeCodeScanning_AsyncWriteComplete decodes that ID, then raises the
 * matching event or retries the write. The two share the isBarcodeCodeScanning field: it is
 * cleared while a write is pending and set again on completion or when a write fails to start, and
 * calls made while it is cleared are logged and dropped. InitLoadBarcodeCodeScanning has to run
 * first, because writes use the group and descriptor it assigns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using CustomScale.Business.Common.SystemManage.SystemEnum;
using CustomScale.Business.CustomModel;
using OPCDeviceService;

namespace CustomScale.Business.CustomScale
{
    public partial class OPCScale
    {
        #region 下料
        /// <summary>
        /// The write counts as saved only when Errors is non-empty and every entry is 0. Only then
        /// is it logged and SaveParameterComplete raised with EmptyMachine; a write with any
        /// non-zero error, or with an empty Errors array, is neither logged nor reported.
        /// </summary>
        private void OPCGroupEmptyMachine_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles,
            ref Array Errors)
        {
            try
            {
                if (Errors.Length > 0)
                {
                    int[] intError=new int[Errors.Length];
                    // Errors is an untyped Array, so it is copied into an int array before its
                    // entries are compared with 0.
                    Array.Copy(Errors, intError, Errors.Length);
                    #region
                    if (intError.Where(b => b != 0).Count() == 0)
                    {
                        //写下料方式成功
                        arrLog = new ArrayList();
                        arrLog.Add("保存下料方式成功");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.OPCScale, DeviceServiceChannel.Name);
                        //下料方式完成
                        if (SaveParameterComplete != null)
                        {
                            SaveParameterComplete(SystemSettingTypeEnum.EmptyMachine);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here and never reach the code that raised the
                // completion.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
        #endregion

        #region 读写计量桶数据(条码)
        /// <summary>
        /// Finds the channel's group descriptor named BarcodeCodeScanning, wraps it in a Group on
        /// OPCServer, hooks the completion handler and loads the group. All of this runs on a
        /// BackgroundWorker, so the caller returns before loading ends.
        /// </summary>
        private void InitLoadBarcodeCodeScanning()
        {

            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            DeviceServiceBarcodeCodeScanning =
                                DeviceServiceChannel.listGroups.Where(n => n.Name == "BarcodeCodeScanning").FirstOrDefault();
                            OPCGroupBarcodeCodeScanning = new Group(OPCServer, DeviceServiceBarcodeCodeScanning);
                            // Hooked here so that writes made by WirteBarcodeCodeScanning report
                            // back to the handler that sets isBarcodeCodeScanning again.
                            OPCGroupBarcodeCodeScanning.AsyncWriteComplete +=
                                new OPCDeviceService.Group.AsyncWriteCompleteEventHandler(OPCGroupBarcodeCodeScanning_AsyncWriteComplete);
                            OPCGroupBarcodeCodeScanning.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                        }
                    };

                    // The worker is disposed once its work has ended, whether setup succeeded or
                    // failed.
                    worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };

                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Only the keys BarcodeScanningOK and BucketNo in dicValue are used. The call returns at
        /// once, and the result comes later through OPCGroupBarcodeCodeScanning_AsyncWriteComplete
        /// and the events it raises.
        /// </summary>
        public void WirteBarcodeCodeScanning(Dictionary<string, int> dicValue)
        {
            try
            {
                // False means a write is still pending, so this request is logged and discarded
                // rather than queued.
                if (isBarcodeCodeScanning == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获写入扫描旗标过程中........");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.OPCScale, DeviceServiceChannel.Name);
                    return;
                }

                // Cleared before the task starts, so calls that arrive while this write is pending
                // are turned away by the check above.
                isBarcodeCodeScanning = false;  //设置状态开始错呀
                var task = new Task(() =>
                {
                    try
                    {

                        // Values are keyed by server handle. For each name only the first matching
                        // item is taken, and a name with no matching item adds nothing.
                        Dictionary<int, object> ItemValues = new Dictionary<int, object>();
                        if (dicValue.ContainsKey("BarcodeScanningOK")) //是否扫描
                        {
                            foreach (var item in OPCGroupBarcodeCodeScanning.DeviceItem.Where(t => t.Name == "BarcodeScanningOK").ToArray())
                            {
                                ItemValues.Add(item.ServerHandle, dicValue["BarcodeScanningOK"]);
                                break;
                            }
                        }
                        if (dicValue.ContainsKey("BucketNo"))
                        {
                            foreach (var item in OPCGroupBarcodeCodeScanning.DeviceItem.Where(t => t.Name == "BucketNo").ToArray())
                            {
                                ItemValues.Add(item.ServerHandle, dicValue["BucketNo"]);
                                break;
                            }
                        }
                        // The ID tells the completion handler which write this was. A flag with a
                        // bucket above 0 gives base+10+bucket, a flag with bucket 0 gives base+1,
                        // a flag of 0 alone gives base+2, a flag above 0 alone gives the base, and
                        // anything else gives base+3. For example, with base 100 and BucketNo 5
                        // the ID is 115. A bucket of 1 or more always gives at least base+11, so
                        // it never collides with the codes +1 to +3. A negative BucketNo skips the
                        // first two branches, and the flag value alone then decides the ID.
                        int intTransactionID;
                        if (dicValue.ContainsKey("BarcodeScanningOK") && dicValue.ContainsKey("BucketNo") && dicValue["BucketNo"] > 0) //写入成功
                        {
                            intTransactionID = DeviceServiceBarcodeCodeScanning.TransactionID + 10 + dicValue["BucketNo"];
                        }
                        else if (dicValue.ContainsKey("BarcodeScanningOK") && dicValue.ContainsKey("BucketNo") &&
                                 dicValue["BucketNo"] == 0) //失败桶号复位
                        {
                            intTransactionID = DeviceServiceBarcodeCodeScanning.TransactionID + 1;
                        }
                        else if (dicValue.ContainsKey("BarcodeScanningOK") && dicValue["BarcodeScanningOK"] == 0) //失败
                        {
                            intTransactionID = DeviceServiceBarcodeCodeScanning.TransactionID + 2;
                        }
                        else if (dicValue.ContainsKey("BarcodeScanningOK") && dicValue["BarcodeScanningOK"] > 0) //开始扫描
                        {
                            // A start-of-scan write carries the base ID, which the completion
                            // handler reports through ScanWriteComplete when it succeeds.
                            intTransactionID = DeviceServiceBarcodeCodeScanning.TransactionID;
                            OPCGroupBarcodeCodeScanning.AsyncWrite(ItemValues, intTransactionID);
                            return;

                        }
                        else
                        {
                            // Reached, for example, when only BucketNo is given or dicValue is
                            // empty.
                            intTransactionID = DeviceServiceBarcodeCodeScanning.TransactionID + 3;
                        }
                        OPCGroupBarcodeCodeScanning.AsyncWrite(ItemValues, intTransactionID);
                    }
                    catch (Exception ex)
                    {
                        // A write that fails to start gets no completion, so the flag is set back
                        // here.
                        isBarcodeCodeScanning = true;
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                    }
                });
              

                task.Start();
            }
            catch (Exception ex)
            {
                // If the task cannot be created or started, no completion will arrive, so the flag
                // is set back here.
                isBarcodeCodeScanning = true;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
        /// <summary>
        /// Runs when a barcode write finishes. It matches the transaction ID against the offsets
        /// chosen in WirteBarcodeCodeScanning.
        /// </summary>
        private void OPCGroupBarcodeCodeScanning_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles,
            ref Array Errors)
        {
            try
            {
                // This has to come before the retries below: they call WirteBarcodeCodeScanning,
                // which would drop them while the flag is still false.
                isBarcodeCodeScanning = true; //设置状态开始错呀
                if (Errors.Length > 0)
                {
                    int[] intError = new int[Errors.Length];
                    Array.Copy(Errors, intError, Errors.Length);
                    #region
                    // Success means every item returned 0. Only then is the matching event raised:
                    // ScanResetBucketNoComplete for a bucket reset, ScanResetFlagComplete for a scan-flag reset, and ScanWriteComplete for a scan with
                    // its bucket.
                    if (intError.Where(b => b != 0).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("写入扫描旗标成功");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.OPCScale, DeviceServiceChannel.Name+"Barcode");
                        // Base+1 is the bucket-number reset, written with a flag and bucket 0.
                        if (TransactionID == (DeviceServiceBarcodeCodeScanning.TransactionID + 1))
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("桶号复位成功  Bucket");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.OPCScale, DeviceServiceChannel.Name + "Barcode");
                            if (ScanResetBucketNoComplete != null)
                            {
                                ScanResetBucketNoComplete();
                            }
                        }
                        else if (TransactionID == (DeviceServiceBarcodeCodeScanning.TransactionID + 2))
                        {
                            // Base+2 is the scan-flag reset, written with flag 0 alone.
                            arrLog = new ArrayList();
                            arrLog.Add("扫描完成旗标复位成功 Scan");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.OPCScale, DeviceServiceChannel.Name + "Barcode");
                            if (ScanResetFlagComplete != null)
                            {
                                ScanResetFlagComplete();
                            }
                        }
                        else
                        {
                            // The base ID, base+3 and every base+10+bucket ID end up here and are
                            // all reported as a completed scan write.
                            arrLog = new ArrayList();
                            arrLog.Add("扫描成功，写入桶号和扫描完成旗标成功 Scan Bucket");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.OPCScale, DeviceServiceChannel.Name + "Barcode");
                            if (ScanWriteComplete != null)
                            {
                                ScanWriteComplete();
                            }
                        }
                    }
                    else
                    {
                        // On failure nothing is raised. Instead, the values are rebuilt from the
                        // transaction ID and written again.
                        arrLog = new ArrayList();
                        arrLog.Add("写入扫描旗标失败");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.OPCScale, DeviceServiceChannel.Name + "Barcode");
                        //写入失败复位
                        if (TransactionID == (DeviceServiceBarcodeCodeScanning.TransactionID + 1))
                        {
                            // A failed reset is retried with the same content, so it takes the
                            // same transaction ID, and the write repeats until the controller
                            // accepts it.
                            Dictionary<string, int> dicValue = new Dictionary<string, int>();
                            dicValue.Add("BarcodeScanningOK", 1);
                            dicValue.Add("BucketNo", 0);
                            WirteBarcodeCodeScanning(dicValue);
                        }
                        else if (TransactionID == (DeviceServiceBarcodeCodeScanning.TransactionID + 2))
                        {
                            // Flag 0 alone maps back to base+2 in WirteBarcodeCodeScanning.
                            Dictionary<string, int> dicValue = new Dictionary<string, int>();
                            dicValue.Add("BarcodeScanningOK", 0);
                            WirteBarcodeCodeScanning(dicValue);
                        }
                        else
                        {
                            Dictionary<string, int> dicValue = new Dictionary<string, int>();
                            dicValue.Add("BarcodeScanningOK", 1);
                            // This recovers the bucket number from the transaction ID by reversing
                            // base + 10 + bucket, so the retry writes the same bucket again; a start
                            // of scan (the base ID) carries no bucket.
                            if (TransactionID > DeviceServiceBarcodeCodeScanning.TransactionID + 10)
                            {
                                dicValue.Add("BucketNo", TransactionID - 10 - DeviceServiceBarcodeCodeScanning.TransactionID);
                            }
                            // With base 100, ID 115 is retried as flag 1 with bucket 5, which
                            // gives 115 again. IDs 100 and 103 are both retried as flag 1 alone,
                            // which WirteBarcodeCodeScanning sends with the base ID.
                            WirteBarcodeCodeScanning(dicValue);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged. If it comes after the first step,
                // isBarcodeCodeScanning has already been set back to true.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
        #endregion
    }
}
