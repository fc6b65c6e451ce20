/*
 * Connects the scale's bucket weighing, measuring-bucket reads and system control to OPC groups on
 * the device server. Each InitLoad method finds a group definition by name in
 * DeviceServiceChannel.listGroups on a BackgroundWorker, wraps it in an OPC group or
 * PCRequestHandshake, and subscribes its completion handler. The public methods then start
 * asynchronous reads, writes or handshakes on a Task, and the OPC callbacks parse the result and
 * raise this class's events. The flags isBucketWeighingRead, isPCControlReset and isPause are true
 * when idle and false while a request is outstanding, and a failed read or write is retried from
 * its callback. The InitLoad methods must have finished before their matching public methods are
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using OPCDeviceService;
using OPCDeviceService.Device;
using OPCDeviceService.Handshake;

namespace CustomScale.Business.CustomScale
{
    using Common = global::Common;

    public partial class OPCScale
    {
        #region 桶号计量

        /// <summary>
        /// 加载计量系统实体类
        /// </summary>
        private void InitLoadOPCBucketWeighing()
        {
            try
            {
                // The using block ends as soon as RunWorkerAsync returns, not when DoWork
                // finishes, so the groups below are built later on a pool thread.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            //加载桶号计量—实时重量数组
                            DeviceServiceBucketWeighing = DeviceServiceChannel.listGroups.Where(n => n.Name == "BucketWeighing").FirstOrDefault();
                            // The group wraps the definition found by name, and its
                            // AsyncReadComplete handler is what BucketWeighingRead's reads report
                            // back to.
                            OPCGroupBucketWeighing = new OPCDeviceService.Group(OPCServer, DeviceServiceBucketWeighing);
                            OPCGroupBucketWeighing.AsyncReadComplete += OPCGroupBucketWeighing_AsyncReadComplete;
                            OPCGroupBucketWeighing.InitLoad();

                            //加载桶号计量—数据上传握手
                            DeviceServicePCHandShakeDataUpload = DeviceServiceChannel.listGroups.Where(n => n.Name == "PCHandShakeDataUpload").FirstOrDefault();
                            // The upload-handshake group is loaded in the same worker, after the
                            // weighing group; only its write-complete handler is wired here, and
                            // this region never writes to it.
                            OPCGroupPCHandShakeDataUpload = new OPCDeviceService.Group(OPCServer, DeviceServicePCHandShakeDataUpload);
                            OPCGroupPCHandShakeDataUpload.AsyncWriteComplete += OPCGroupPCHandShakeDataUpload_AsyncWriteComplete;
                            OPCGroupPCHandShakeDataUpload.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            // An exception in any step skips the rest of this block, so if the
                            // weighing group fails to load, the upload-handshake group is not
                            // loaded either.
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                        }
                    };
                    // The completed handler is empty; nothing signals when loading has finished.
                    worker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                    };

                    // Starts DoWork and returns at once, so the caller may go on before the groups
                    // exist.
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        /// <summary>
        /// 桶号计量实时重量读取
        /// </summary>
        public void BucketWeighingRead()
        {
            try
            {
                // False means a read is still outstanding; the request is logged and dropped, not
                // queued.
                if (isBucketWeighingRead == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("读取桶号计量重量过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.LineNo);
                    
                    return;
                }
                // The flag is cleared before the task starts and is set back to true only by the
                // read callback or by one of the catch blocks.
                isBucketWeighingRead = false;
                Task t = new Task(() =>
                {
                    try
                    {
                        //读取桶号计量重量
                        int[] ServerHandles = new int[OPCGroupBucketWeighing.DeviceItem.Count()];
                        // One server handle per device item, in DeviceItem order, so the read
                        // covers every item in the group.
                        for (int i = 0; i < OPCGroupBucketWeighing.DeviceItem.Count(); i++)
                        {
                            // ServerHandle identifies the item to the OPC server in the read
                            // request; the callback matches results by ClientHandle instead.
                            ServerHandles[i] = OPCGroupBucketWeighing.DeviceItem[i].ServerHandle;
                        }
                        //异步读取
                        OPCGroupBucketWeighing.AsyncRead(ServerHandles, DeviceServiceBucketWeighing.TransactionID);
                    }
                    catch (Exception ex)
                    {
                        // The outer catch cannot see exceptions thrown inside the task, so the
                        // flag is also restored here; otherwise every later call would return
                        // early.
                        isBucketWeighingRead = true;
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                    }

                });
                t.Start();
            }
            catch (Exception ex)
            {
                // Covers failures in creating or starting the task, so the next call is not
                // blocked.
                isBucketWeighingRead = true;
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 桶号计量实时重量读取回调函数
        /// </summary>
        /// <param name="TransactionID">合法的事务ID号码,用来跟踪应用程序的回调请求</param>
        /// <param name="NumItems">ClientHandles,Values,Qualities,Timestamps数组的元素数</param>
        /// <param name="ClientHandles"></param>
        /// <param name="Errors">包含用来说明OPC服务器在正在执行的请求时遇到的错误的错误码</param>
        private void OPCGroupBucketWeighing_AsyncReadComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors)
        {
            try
            {
                // The flag is set first, so the retry in the failure branch passes the busy check
                // and issues a new read.
                isBucketWeighingRead = true;
                // With an empty Qualities array neither branch runs: nothing is published and no
                // retry is made.
                if (Qualities.Length > 0)
                {
                    int[] tmpQualities = new int[Qualities.Length];
                    Array.Copy(Qualities, tmpQualities, Qualities.Length);

                    // Every item must report Quality_Good; one bad item rejects the whole read,
                    // and nothing is published.
                    if (tmpQualities.Where(b => b != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("获取重量成功，更新队列中相对应的桶的计量重量");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.LineNo);
                        // Values and client handles are copied into int arrays, so each raw
                        // reading is handled as an integer before scaling.
                        int[] tmpItemValues = new int[ItemValues.Length];
                        Array.Copy(ItemValues, tmpItemValues, ItemValues.Length);
                        int[] tmpClientHandles = new int[ClientHandles.Length];
                        Array.Copy(ClientHandles, tmpClientHandles, ClientHandles.Length);

                        //将读取结果，转换为字典形式
                        Dictionary<int, double> dItemValues = new Dictionary<int, double>();

                        // Results are matched to device items by client handle, not by position.
                        // Their order in the dictionary follows DeviceItem, and an item with no
                        // returned handle gets no entry.
                        foreach (var item in OPCGroupBucketWeighing.DeviceItem)
                        {
                            for (int i = 0; i < tmpClientHandles.Length; i++)
                            {
                                if (item.ClientHandle == tmpClientHandles[i])
                                {
                                    // Skips an item whose handle index has no value, in case
                                    // ItemValues is shorter than ClientHandles.
                                    if (tmpItemValues.Length > i)
                                    {
                                        // The integer is divided by 10^DecimalDigit: a raw 12345
                                        // with DecimalDigit 2 becomes 123.45, and with 0 it stays
                                        // 12345. A client handle shared by two items makes Add
                                        // throw, and the catch logs it with no result published.
                                        dItemValues.Add(tmpClientHandles[i], tmpItemValues[i] / Math.Pow(10, item.DecimalDigit));
                                    }
                                    // Only the first matching position is used for each item.
                                    break;
                                }
                            }
                        }
                        // The parsed weights, keyed by client handle, are handed on on a separate
                        // worker thread.
                        OPCGroupBucketWeighingComplete(dItemValues);
                    }
                    else
                    {
                        // Failure branch: at least one item's quality was not Good.
                        arrLog = new ArrayList();
                        arrLog.Add("获取重量失败");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                        // Issues the same full read again; since the flag is already true, this
                        // repeats for each bad result until every quality is Good.
                        BucketWeighingRead();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while parsing are only logged; the flag was already reset, so a new read
                // can start.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 桶号计量实时重量读取回调函数数据的一些操作
        /// </summary>
        /// <param name="dItemValues"></param>
        private void OPCGroupBucketWeighingComplete(Dictionary<int, double> dItemValues)
        {
            // The bucket weights go to DataUpLoadBucketComplete on a worker thread.
            try
            {
                // Disposing the worker at the end of the using block does not wait for DoWork, so
                // this callback returns without waiting for the event's subscribers.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        // With no subscriber the parsed weights are dropped.
                        if (DataUpLoadBucketComplete != null)
                        {
                            DataUpLoadBucketComplete(dItemValues);
                        }
                    };

                    worker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        #endregion


        #region 计量通读取

        /// <summary>
        /// 加载计量系统实体类
        /// </summary>
        private void InitLoadOPCMeasuringBucketWeighing()
        {
            try
            {
                // Same loading pattern as the bucket-weighing group, in a worker that runs after
                // this method returns.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            //加载桶号计量—实时重量数组
                            DeviceServiceMeasuringBucketWeighing = DeviceServiceChannel.listGroups.Where(n => n.Name == "MeasuringBucketWeighing").FirstOrDefault();
                            // The group's AsyncReadComplete handler is what
                            // MeasuringBucketWeighingRead's reads report to.
                            OPCGroupMeasuringBucketWeighing = new OPCDeviceService.Group(OPCServer, DeviceServiceMeasuringBucketWeighing);
                            OPCGroupMeasuringBucketWeighing.AsyncReadComplete += OPCGroupMeasuringBucketWeighing_AsyncReadComplete;
                            OPCGroupMeasuringBucketWeighing.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            // If loading fails here, the group field is not set from this run, and
                            // a later MeasuringBucketWeighingRead has no loaded group to read.
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                        }
                    };
                    worker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                    };

                    // Returns at once; the group is not ready until DoWork has run.
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        /// <summary>
        /// 桶号计量实时重量读取
        /// </summary>
        public void MeasuringBucketWeighingRead(int BucketNo)
        {
            try
            {
                // No busy flag here, so reads for several buckets can be outstanding together. The
                // bucket number is carried in the transaction ID: base 100 with bucket 7 sends
                // 107.
                Task t = new Task(() =>
                {
                    //读取桶号计量重量
                    OPCGroupMeasuringBucketWeighing.AsyncRead(new int[] { OPCGroupMeasuringBucketWeighing.DeviceItem[0].ServerHandle }, DeviceServiceMeasuringBucketWeighing.TransactionID + BucketNo);

                });
                // The task runs on the thread pool; the outer catch covers only creating and
                // starting it.
                t.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 桶号计量实时重量读取回调函数
        /// </summary>
        /// <param name="TransactionID">合法的事务ID号码,用来跟踪应用程序的回调请求</param>
        /// <param name="NumItems">ClientHandles,Values,Qualities,Timestamps数组的元素数</param>
        /// <param name="ClientHandles"></param>
        /// <param name="Errors">包含用来说明OPC服务器在正在执行的请求时遇到的错误的错误码</param>
        private void OPCGroupMeasuringBucketWeighing_AsyncReadComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors)
        {
            try
            {
                // With an empty Qualities array nothing is published and no retry is made.
                if (Qualities.Length > 0)
                {
                    int[] tmpQualities = new int[Qualities.Length];
                    Array.Copy(Qualities, tmpQualities, Qualities.Length);

                    // Every returned quality must be Good; otherwise the read is repeated for the
                    // same bucket.
                    if (tmpQualities.Where(b => b != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("获取计量通重量成功，更新队列中相对应的桶的计量重量");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name+"Measuring");

                        // Parsing follows the bucket-weighing callback: values and handles are
                        // copied to int arrays and matched by client handle.
                        int[] tmpItemValues = new int[ItemValues.Length];
                        Array.Copy(ItemValues, tmpItemValues, ItemValues.Length);
                        int[] tmpClientHandles = new int[ClientHandles.Length];
                        Array.Copy(ClientHandles, tmpClientHandles, ClientHandles.Length);

                        //将读取结果，转换为字典形式
                        Dictionary<int, double> dItemValues = new Dictionary<int, double>();

                        // Each device item is matched to the first equal client handle; an
                        // unmatched item gets no entry.
                        foreach(var item in OPCGroupMeasuringBucketWeighing.DeviceItem)
                        {
                            for (int i = 0; i < tmpClientHandles.Length; i++)
                            {
                                if (item.ClientHandle == tmpClientHandles[i])
                                {
                                    if (tmpItemValues.Length > i)
                                    {
                                        // Same scaling: a raw 2500 with DecimalDigit 1 becomes
                                        // 250.0. A duplicate client handle makes Add throw, and
                                        // the catch logs it without calling the handler.
                                        dItemValues.Add(tmpClientHandles[i], tmpItemValues[i] / Math.Pow(10,item.DecimalDigit));
                                    }
                                    break;
                                }
                            }
                        }
                        
                        // The result is handed on only if DataUpLoadMeasureBucketComplete is set; otherwise the parsed values
                        // are dropped.
                        if (DataUpLoadMeasureBucketComplete != null)
                        {
                            // Called directly on the callback thread, unlike the bucket-weighing
                            // path, which moves to a worker. The handler gets only the values
                            // keyed by client handle, not the bucket number.
                            DataUpLoadMeasureBucketComplete(dItemValues);
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("获取计量通重量失败");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name+"Measuring");
                        // Recovers the bucket number from the transaction ID: 107 − 100 gives 7,
                        // so the retry reads for the same bucket and gets the same ID.
                        MeasuringBucketWeighingRead(TransactionID - DeviceServiceMeasuringBucketWeighing.TransactionID);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions while parsing or in the handler are logged; no retry follows.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        #endregion

        #region 系统启动
        private void InitLoadSystemRun()
        {
            try
            {
                // Loads the start handshake in the background; SystemRun does nothing until the
                // handshake field is set.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            //加上削斜系统-PC系统启动
                            DeviceServiceSystemRun = DeviceServiceChannel.listGroups.Where(n => n.Name == "SystemRun").FirstOrDefault();
                            // PCRequestHandshake runs the PC-request/device-reply exchange for the
                            // SystemRun group; the reply is reported through DeviceActionComplete.
                            PCRequestHandshakeSystemRun = new PCRequestHandshake(OPCServer, DeviceServiceSystemRun);
                            //注册PC请求,设备答复完成事件
                            PCRequestHandshakeSystemRun.DeviceActionComplete += PCRequestHandshakeSystemRun_DeviceActionComplete;
                        }
                        catch (Exception ex)
                        {
                            // If the group lookup or handshake construction fails,
                            // PCRequestHandshakeSystemRun is not set by this run, and SystemRun
                            // then does nothing.
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                        }
                    };
                    worker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                    };
                    // Returns before the handshake is built.
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        public void SystemRun()
        {
            try
            {
                // Calling this before InitLoadSystemRun has set the handshake does nothing and
                // logs nothing.
                if (PCRequestHandshakeSystemRun != null)
                {
                    // The handshake runs on a pool task, so the caller is not blocked.
                    Task t = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 启动设备");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);

                            // Starts the handshake; completion arrives later through
                            // PCRequestHandshakeSystemRun_DeviceActionComplete.
                            PCRequestHandshakeSystemRun.DeviceAction();
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                        }
                    });
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Runs when the device answers the start request; the event argument is not used.
        /// </summary>
        private void PCRequestHandshakeSystemRun_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 启动设备 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);

                // SystemRunComplete is invoked, if set, after the device acknowledges the start request.
                if (SystemRunComplete != null)
                {
                    // Subscribers hear of the start only after the device has replied, not when
                    // SystemRun is called.
                    SystemRunComplete();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        #endregion

        #region 系统复归初始化,所有复位点位初始化为0    
        /// <summary>
        /// 加载计量系统实体类
        /// </summary>
        private void InitLoadPCControlReset()
        {
            try
            {
                // Loads both reset mechanisms in one worker: the point-reset write group and the
                // reset handshake.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            //加载总控系统 PC复位
                            DeviceServicePCControlReset = DeviceServiceChannel.listGroups.Where(n => n.Name == "PCControlReset").FirstOrDefault();
                            // Write group whose items SystemReset sets to false; its write results
                            // come back through OPCGroupPCControlReset_AsyncWriteComplete.
                            OPCGroupPCControlReset = new OPCDeviceService.Group(OPCServer, DeviceServicePCControlReset);
                            OPCGroupPCControlReset.AsyncWriteComplete += OPCGroupPCControlReset_AsyncWriteComplete;
                            // InitLoad runs before the handshake below is built.
                            OPCGroupPCControlReset.InitLoad();

                            //加载削斜系统-PC系统复归
                            DeviceServiceSystemReset = DeviceServiceChannel.listGroups.Where(n => n.Name == "SystemReset").FirstOrDefault();
                            // The handshake used by SystemRestart; its reply is reported through
                            // PCRequestHandshakeSystemReset_DeviceActionComplete.
                            PCRequestHandshakeSystemReset = new PCRequestHandshake(OPCServer, DeviceServiceSystemReset);
                            //注册PC请求,设备答复完成事件
                            PCRequestHandshakeSystemReset.DeviceActionComplete += PCRequestHandshakeSystemReset_DeviceActionComplete;

                            // SystemResetInitLoadComplete runs on the worker thread once both reset groups have been
                            // loaded, and only if neither lookup nor construction threw.
                            if (SystemResetInitLoadComplete != null)
                            {
                                SystemResetInitLoadComplete();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in the reset group skips the handshake setup and
                            // SystemResetInitLoadComplete, so subscribers are not told that
                            // loading finished.
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                        }
                    };
                    worker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                    };

                    // Returns at once; SystemResetInitLoadComplete is the only signal that loading
                    // has finished.
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        /// <summary>
        /// 复归初始化所有点位
        /// </summary>
        public void SystemReset()
        {
            try
            {
                // False means a reset write is still pending; the call is logged and dropped.
                if (isPCControlReset == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("初始化所有点位过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                    
                    return;
                }
                // Cleared before the task starts; it is restored by the write callback, by the
                // not-subscribed branch, or by a catch block.
                isPCControlReset = false;
                Task t = new Task(() =>
                  {
                    try
                    {
                        //写入复归点位数组
                        if (DeviceServicePCControlReset.IsSubscribed == true)
                        {
                              // Keyed by server handle with value false for every item, so every
                              // reset point in the group is written to 0 in one request. Two items
                              // with the same server handle make Add throw, and the catch below
                              // restores the flag.
                              Dictionary<int,object> dItemValues=new Dictionary<int, object>();
                              for(int i=0;i<OPCGroupPCControlReset.DeviceItem.Length;i++)
                              {
                                  dItemValues.Add(OPCGroupPCControlReset.DeviceItem[i].ServerHandle, false);
                              }

                            arrLog = new ArrayList();
                            arrLog.Add("开始复归初始化所有点位");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale,DeviceServiceChannel.Name);
                           
                            // Sends the write and returns; whether it succeeded is known only in
                            // OPCGroupPCControlReset_AsyncWriteComplete.
                            OPCGroupPCControlReset.AsyncWrite(dItemValues, DeviceServicePCControlReset.TransactionID);

                            // This log entry marks that the request was sent, not that the points
                            // were written.
                            arrLog = new ArrayList();
                            arrLog.Add("复归初始化所有点位结束");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                        }
                        else
                        {
                            // Nothing is written and no completion follows, so the flag is set
                            // back here.
                            isPCControlReset = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Restores the flag when the task fails, since the outer catch cannot see
                        // exceptions thrown inside it.
                        isPCControlReset = true;
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                    }

                });
                t.Start();
            }
            catch (Exception ex)
            {
                // Covers failures in creating or starting the task.
                isPCControlReset = true;
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 复归初始化所有点位写入回调函数
        /// </summary>
        /// <param name="TransactionID">合法的事务ID号码,用来跟踪应用程序的回调请求</param>
        /// <param name="NumItems">ClientHandles,Errors数组的元素数</param>
        /// <param name="ClientHandles"></param>
        /// <param name="Errors">包含用来说明OPC服务器在正在执行的请求时遇到的错误的错误码</param>
        private void OPCGroupPCControlReset_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // Set first, so the retry in the failure branch passes the busy check.
                isPCControlReset = true;
                // With an empty Errors array neither branch runs and SystemResetComplete is not
                // raised.
                if (Errors.Length > 0)
                {
                    int[] tmpErrors = new int[Errors.Length];
                    Array.Copy(Errors, tmpErrors, Errors.Length);

                    // Success requires a zero error code for every written item; one nonzero code
                    // fails the whole reset.
                    if (tmpErrors.Where(b => b != 0).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC复归初始化所有点位 成功");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                       
                        // SystemResetComplete is invoked only after a fully successful reset write.
                        if (SystemResetComplete != null)
                        {
                            SystemResetComplete();
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC复归初始化所有点位 失败");
                        Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                        // Rewrites all points; this repeats after each failed write until every
                        // item returns 0.
                        SystemReset();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 系统复归
        /// </summary>
        public void SystemRestart()
        {
            try
            {
                // Does nothing until InitLoadPCControlReset has built the reset handshake.
                if (PCRequestHandshakeSystemReset != null)
                {
                    Task t = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 启动复归");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);

                            // Starts the reset handshake; the reply arrives in
                            // PCRequestHandshakeSystemReset_DeviceActionComplete.
                            PCRequestHandshakeSystemReset.DeviceAction();
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                        }

                    });
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 系统复归完成回调函数
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        protected void PCRequestHandshakeSystemReset_DeviceActionComplete(object ActionEventArgs)
        {
            // Runs when the device answers the reset request; the argument is not used.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 复归完成 Complete");
                Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);

                // SystemRestartComplete is invoked, if set, once the device acknowledges the reset handshake.
                if (SystemRestartComplete != null)
                {
                    SystemRestartComplete();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        #endregion

        #region 暂停
        /// <summary>
        /// 加载计量系统实体类
        /// </summary>
        private void InitLoadPause()
        {
            try
            {
                // Loads the pause write group on a worker; Pause needs it to be loaded first.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            //加载总控系统 暂停
                            DeviceServicePause = DeviceServiceChannel.listGroups.Where(n => n.Name == "PCControlPause").FirstOrDefault();
                            // Write results for this group come back through
                            // OPCGroupPause_AsyncWriteComplete.
                            OPCGroupPause = new OPCDeviceService.Group(OPCServer, DeviceServicePause);
                            OPCGroupPause.AsyncWriteComplete += OPCGroupPause_AsyncWriteComplete;
                            OPCGroupPause.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            // If loading fails, OPCGroupPause is not set by this run, and a later
                            // Pause call fails inside its task and restores isPause.
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                        }
                    };
                    worker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                    };

                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        /// <summary>
        /// 写入暂停数值
        /// </summary>
        /// <param name="value"></param>
        public void Pause(bool value)
        {
            try
            {
                // False means a pause write is pending; a second call, even with a different
                // value, is dropped.
                if (isPause == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入暂停值过程中........");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                    
                    return;
                }
                // As with the read above, exceptions thrown inside this task are not seen by the
                // outer catch, so they are caught there, raise isPause and are logged.
                isPause = false;
                Task t = new Task(() =>
                {
                    try
                    {
                        //写入暂停值（False 用基准事务号+1，回调据此区分）
                        OPCGroupPause.AsyncWrite(new Dictionary<int, object>() { { OPCGroupPause.DeviceItem[0].ServerHandle, value } }, DeviceServicePause.TransactionID + (value ? 0 : 1));
                    }
                    catch (Exception ex)
                    {
                        isPause = true;
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                    }
                });
                // The write runs on a pool task; only the callback reports whether it succeeded.
                t.Start();
            }
            catch (Exception ex)
            {
                
                // Covers failures in creating or starting the task, so later calls are not
                // blocked.
                isPause = true;
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 暂停值写入回调函数
        /// </summary>
        /// <param name="TransactionID">合法的事务ID号码,用来跟踪应用程序的回调请求</param>
        /// <param name="NumItems">ClientHandles,Errors数组的元素数</param>
        /// <param name="ClientHandles"></param>
        /// <param name="Errors">包含用来说明OPC服务器在正在执行的请求时遇到的错误的错误码</param>
        private void OPCGroupPause_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // Set first, so the retry below can pass the busy check in Pause.
                isPause = true;
                // With an empty Errors array nothing is logged and no retry is made.
                if (Errors.Length > 0)
                {
                    int[] tmpErrors = new int[Errors.Length];
                    Array.Copy(Errors, tmpErrors, Errors.Length);

                    // Success only when every returned error code is 0.
                    if (tmpErrors.Where(b => b != 0).Count() == 0)
                    {
                        // Pause(true) writes with the base transaction ID and Pause(false) with
                        // base+1, so the ID tells which value was written; any ID other than the
                        // base is treated as false.
                        if (TransactionID == DeviceServicePause.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 暂停 True 成功");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 暂停 False 成功");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                        }
                    }
                    else
                    {
                        if (TransactionID == DeviceServicePause.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 暂停 True 失败");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                            // Rewrites true; this repeats after each failed write.
                            Pause(true);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 暂停 False 失败");
                            Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.LandaLiaScale, DeviceServiceChannel.Name);
                            // Rewrites false, again with base+1, so the next callback reaches this
                            // branch if it fails again.
                            Pause(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        #endregion

        #region 手动/自动
        /// <summary>
        /// 手动/自动
        /// </summary>
        private void InitLoadAuto_Maual()
        {
            try
            {
                // Same background loading pattern as the other groups.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            //加载总控系统 手动/自动
                            DeviceServiceAuto_Manual = DeviceServiceChannel.listGroups.Where(n => n.Name == "PCControlAuto_Manual").FirstOrDefault();
                            // The group definition is looked up by the name PCControlAuto_Manual.
                            OPCGroupAuto_Manual = new OPCDeviceService.Group(OPCServer, DeviceServiceAuto_Manual);
                            // Only the write-complete handler is wired here; nothing in this file
                            // writes to this group.
                            OPCGroupAuto_Manual.AsyncWriteComplete += OPCGroupAuto_Manual_AsyncWriteComplete;
                            OPCGroupAuto_Manual.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            // A failure to find or load the group is only logged.
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
                        }
                    };
                    worker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                    };

                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        #endregion
    }
}
