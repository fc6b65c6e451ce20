using System.Collections.Generic;


using OPCDeviceService.Handshake;
using CustomScale.Business.CustomModel;
using OPCDeviceService.Device;
using AutoScale.BLL;

namespace CustomScale.Business.CustomScale
{
    public partial class OPCScale
    {
        #region 数据定义

        /// <summary>
        /// OPC服务
        /// </summary>
        private OPCDeviceService.Server OPCServer;


        /// <summary>
        /// OPC通道
        /// </summary>
        private OPCDeviceService.Device.Channel DeviceServiceChannel;

        #region  PLC连接状态组

        /// <summary>
        /// PLC连接状态组
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServicePLCConnectionState;

        ///<summary>
        /// PLC连接状态OPC组
        ///</summary>
        private OPCDeviceService.Group OPCGroupPLCConnectionState;

        #endregion

        #region  系统重启组

        ///<summary>
        /// 系统重启组
        ///</summary>
        private OPCDeviceService.Device.Group DeviceServiceSystemReset;
        /// <summary>
        /// This section pairs the reset device group with a PC-request handshake object, not with a
        /// plain OPC group as most sections here do. The PC starts the reset exchange, and this
        /// object carries that request to the PLC. If it is swapped for a bare OPC group, the reset
        /// goes out with no handshake object behind it. Keep it paired with
        /// DeviceServiceSystemReset.
        /// </summary>
        private OPCDeviceService.Handshake.PCRequestHandshake PCRequestHandshakeSystemReset;

        #endregion

        #region PC控制复位

        /// <summary>
        /// PC控制复位
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServicePCControlReset;

        ///<summary>
        /// PC控制复位OPC组
        ///</summary>
        private OPCDeviceService.Group OPCGroupPCControlReset;

        #endregion

        #region 系统暂停组

        /// <summary>
        /// 系统暂停
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServicePause;

        ///<summary>
        /// 系统暂停OPC组
        ///</summary>
        private OPCDeviceService.Group OPCGroupPause;

        #endregion

        #region  自动\手动组

        /// <summary>
        /// 自动\手动组
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceAuto_Manual;

        ///<summary>
        /// 自动\手动OPC组
        ///</summary>
        private OPCDeviceService.Group OPCGroupAuto_Manual;

        #endregion

        #region 配方

        /// <summary>
        /// PLC申请配方
        /// </summary>
        public OPCDeviceService.Handshake.PLCRepuestHandshake PLCRepuestHandshakeFormula;

        #region 上位机控制应答组

        /// <summary>
        /// 上位机控制应答
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServicePCHandShakeFormula;

        ///<summary>
        /// 上位机控制应答OPC组
        ///</summary>
        private OPCDeviceService.Group OPCGroupPCHandShakeFormula;

        #endregion

        /// <summary>
        /// 配方组
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceFormula;

        /// <summary>
        /// 配方OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupFormula;

        #endregion

        #region 数据上传

        /// <summary>
        /// 数据上传申请
        /// </summary>
        public OPCDeviceService.Handshake.PLCRepuestHandshake PLCRepuestHandshakeDataUpload;

        #region PC控制应答组

        /// <summary>
        /// PC控制应答
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServicePCHandShakeDataUpload;

        ///<summary>
        /// PC控制应答OPC组
        ///</summary>
        private OPCDeviceService.Group OPCGroupPCHandShakeDataUpload;

        #endregion

        #region 配清料重量

        /// <summary>
        /// 配清料重量
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceBucketWeighing;

        /// <summary>
        /// 配清料重量OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupBucketWeighing;

        #endregion

        #region 称量罐实时值

        /// <summary>
        /// 称量罐实时值
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceScaleRealValue;

        /// <summary>
        /// 称量罐实时值OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupScaleRealValue;

        #endregion

        #region 下次称量标志

        /// <summary>
        /// 下次称量标志
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceNextMeasuringFlag;

        /// <summary>
        /// 下次称量标志OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupNextMeasuringFlag;

        #endregion

        #region 称量完成配清料重量

        /// <summary>
        /// 称量完成配清料重量
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceMeasuringBucketWeighing;

        /// <summary>
        /// 称量完成配清料重量OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupMeasuringBucketWeighing;

        #endregion

        #endregion

        #region 开启系统

        ///<summary>
        /// 开启系统
        ///</summary>
        private OPCDeviceService.Device.Group DeviceServiceSystemRun;
        /// <summary>
        /// This section also pairs its device group with a PC-request handshake object, so a run
        /// command starts from the PC side. This is unlike the formula and data upload sections,
        /// which are driven by PLC-request handshakes. Keep it paired with DeviceServiceSystemRun.
        /// </summary>
        private OPCDeviceService.Handshake.PCRequestHandshake PCRequestHandshakeSystemRun;

        #endregion

        #region 控制位组

        /// <summary>
        /// 控制位组
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceControlPoint;

        /// <summary>
        /// 控制位OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupControlPoint;

        #endregion

        #region 称量控制点

        /// <summary>
        /// 称量控制点
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceMeasuringFlag;

        /// <summary>
        /// 称量控制点OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupMeasuringFlag;

        #endregion

        #region 震动开关

        /// <summary>
        /// 震动开关
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceVibrationOpen;

        /// <summary>
        /// 震动开关OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupVibrationOpen;

        #endregion

        #region 关闭振开关

        /// <summary>
        /// 关闭振开关
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceVibrationClose;

        /// <summary>
        /// 关闭振开关OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupVibrationClose;

        #endregion

        #region 称量超时时间和配清料放料超时时间

        /// <summary>
        /// 称量超时时间和配清料放料超时时间
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceMeasuringTimeout;

        /// <summary>
        /// 称量超时时间和配清料放料超时时间OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupMeasuringTimeout;

        #endregion

        #region 搅拌系统参数

        /// <summary>
        /// 搅拌系统参数
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceOtherSystemParameter;

        /// <summary>
        /// 搅拌系统参数OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupOtherSystemParameter;

        #endregion

        #region 搅拌机状态

        /// <summary>
        /// 搅拌机状态
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceMachineType;

        /// <summary>
        /// 搅拌机状态OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupMachineType;

        #endregion

        #region 搅拌机配料模式

        /// <summary>
        /// 搅拌机配料模式
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceBlankingWay;

        /// <summary>
        /// 搅拌机配料模式OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupBlankingWay;

        #endregion

        #region 空罐类型传输

        /// <summary>
        /// 空罐类型传输
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceEmptyMachine;

        /// <summary>
        /// 空罐类型传输OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupEmptyMachine;

        #endregion

        #region 报警信息

        /// <summary>
        /// 报警信息
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceAlarm;

        /// <summary>
        /// 报警信息OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupAlarm;

        #endregion

        #region 称量完成手动触发写入

        /// <summary>
        /// 称量完成手动触发写入
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceManualMeasuringSignal;

        /// <summary>
        /// 称量完成手动触发写入
        /// </summary>
        private OPCDeviceService.Group OPCGroupManualMeasuringSignal;

        #endregion

        #region 条码扫描（仅PLC使用）

        /// <summary>
        /// 条码扫描（仅PLC使用）
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServiceBarcodeCodeScanning;

        /// <summary>
        /// 条码扫描（仅PLC使用）OPC组
        /// </summary>
        private OPCDeviceService.Group OPCGroupBarcodeCodeScanning;

        #endregion
        #region 上位机报警

        /// <summary>
        /// 上位机报警
        /// </summary>
        private OPCDeviceService.Device.Group DeviceServicePCAlarm;

        ///<summary>
        /// 上位机报警OPC组
        ///</summary>
        private OPCDeviceService.Group OPCGroupPCAlarm;

        #endregion
        #endregion

        #region 自定义事件


        #region 配方
        /// <summary>
        /// 配方返回ON称重完成
        /// </summary>
        public event DeviceActionEventArgs FormulaReceiveONComplete;
        /// <summary>
        /// 配方自动写缓拌称重完成
        /// </summary>
        public event DeviceActionEventArgs FormulaAutoWriteComplete;
        /// <summary>
        /// 配方手动写缓拌称重完成
        /// </summary>
        public event DeviceActionEventArgs FormulaManualWriteComplete;
        /// <summary>
        /// 配方返回OFF称重完成
        /// </summary>
        public event DeviceActionEventArgs FormulaReceiveOFFComplete;
        /// <summary>
        /// 配料申请完成
        /// </summary>
        public event DeviceActionEventArgs FormulaRequestComplete;

        #endregion

        #region 数据上传
        /// <summary>
        /// 数据上传返回ON称重完成
        /// </summary>
        public event DeviceActionEventArgs DataUpLoadReceiveONComplete;
        /// <summary>
        /// 数据上传写入缓拌称重完成
        /// </summary>
        public event DataUpLoadEventArgs DataUpLoadBucketComplete;
        /// <summary>
        /// 数据上传返回OFF称重完成
        /// </summary>
        public event DeviceActionEventArgs DataUpLoadReceiveOFFComplete;
        /// <summary>
        /// 数据上传申请完成
        /// </summary>
        public event DeviceActionEventArgs DataUpLoadRequestComplete;
        /// <summary>
        /// 数据上传称量上传配清料重量完成
        /// </summary>
        public event DataUpLoadEventArgs DataUpLoadMeasureBucketComplete;


        #endregion

        #region 重启复位

        /// <summary>
        /// 系统运行完成
        /// </summary>
        public event DeviceActionEventArgs SystemRunComplete;
        /// <summary>
        /// 系统重启完成
        /// </summary>
        public event DeviceActionEventArgs SystemRestartComplete;
        /// <summary>
        /// 系统复位完成
        /// </summary>
        public event DeviceActionEventArgs SystemResetComplete;

        /// <summary>
        /// This event reports the next-measuring flag exchange, which belongs to the next-measuring
        /// flag groups declared with the data upload fields, even though the event sits with the
        /// run, restart and reset events. It uses the same DeviceActionEventArgs delegate type as
        /// the other step events, so subscribers can share one handler signature.
        /// </summary>
        public event DeviceActionEventArgs NextMeasurementFlagComplete;



        #endregion

        #region 实时值
        /// <summary>
        /// 返回实时值
        /// </summary>
        public event RealTimeValueEventArgs RealTimeValue;
        /// <summary>
        /// 实时上传称量罐实时值完成
        /// </summary>
        public event DataUpLoadEventArgs ScaleRealTimeValue;



        #endregion

        #region PC报警写入
        /// <summary>
        /// This event reports the write to the PC alarm groups. It is separate from the alarm group
        /// that holds the PLC's own alarm information. It uses DeviceActionEventArgs like the other
        /// completion events.
        /// </summary>
        public event DeviceActionEventArgs PCAlarmComplete;
        #endregion

        #endregion

        #region 数据定义
        /// <summary>
        /// 配方缓存
        /// </summary>
        private List<FormulaDetailModel> listBucketFormulas;
        #endregion
    }
}
