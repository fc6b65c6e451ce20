/*
 * Holds machine and station options as plain get/set properties over private fields. Nothing here
 * validates, loads or saves a value, so a new instance holds 0, false or null everywhere until a
 * caller sets them.
 */
namespace CustomScale.Business.Common.SystemManage.SystemClass
{
    public class SystemSetting
    {
        /// <summary>
        /// ScaleNum and Scale2Num are independent counts; nothing here ties one to the other or to
        /// EachScaleBucketNum.
        /// </summary>
        private int scaleNum;
        /// <summary>
        /// 称重器1
        /// </summary>
        public int ScaleNum
        {
            get { return scaleNum; }
            set { scaleNum = value; }
        }

        private int scale2Num;
        /// <summary>
        /// 称重器2
        /// </summary>
        public int Scale2Num
        {
            get { return scale2Num; }
            set { scale2Num = value; }
        }

        private int eachScaleBucketNum;
        /// <summary>
        /// 每个秤有的料仓孔数
        /// </summary>
        public int EachScaleBucketNum
        {
            get { return eachScaleBucketNum; }
            set { eachScaleBucketNum = value; }
        }

        private int machineID;
        /// <summary>
        /// 机台ID
        /// </summary>
        public int MachineID
        {
            get { return machineID; }
            set { machineID = value; }
        }

        /// <summary>
        /// MESExist, ContinuousProduction, PrintBarcode, FoolProofing and CreateBarcode are
        /// independent flags, all false on a new instance.
        /// </summary>
        private bool mesExist;
        /// <summary>
        /// 是否存在MES
        /// </summary>
        public bool MESExist
        {
            get { return mesExist; }
            set { mesExist = value; }
        }

        /// <summary>
        /// BU_Code is free text and stays null until set.
        /// </summary>
        private string bu_Code;
        /// <summary>
        /// 事业处
        /// </summary>
        public string BU_Code
        {
            get { return bu_Code; }
            set { bu_Code = value; }
        }

        private bool continuousProduction;
        /// <summary>
        /// 线边仓故障控制
        /// </summary>
        public bool ContinuousProduction
        {
            get { return continuousProduction; }
            set { continuousProduction = value; }
        }

        private bool printBarcode;
        /// <summary>
        /// 打印条码
        /// </summary>
        public bool PrintBarcode
        {
            get { return printBarcode; }
            set { printBarcode = value; }
        }


        private bool foolProofing;
        /// <summary>
        /// 防呆
        /// </summary>
        public bool FoolProofing
        {
            get { return foolProofing; }
            set { foolProofing = value; }
        }

        private bool createBarcode;
        /// <summary>
        /// 产生条码
        /// </summary>
        public bool CreateBarcode
        {
            get { return createBarcode; }
            set { createBarcode = value; }
        }

        /// <summary>
        /// The scanner's port is kept as text and is not checked against the ports present on the
        /// machine.
        /// </summary>
        private string scanBarcodeCOM;
        /// <summary>
        /// 条码扫描枪串口
        /// </summary>
        public string ScanBarcodeCOM {
            get { return scanBarcodeCOM; }
            set { scanBarcodeCOM = value; }
        }

        /// <summary>
        /// An int, so the low-stock threshold holds whole units only; no range is enforced.
        /// </summary>
        private int bucketLowGaugeValue;
        /// <summary>
        /// 料仓缺料值
        /// </summary>
        public int BucketLowGaugeValue
        {
            get { return bucketLowGaugeValue; }
            set { bucketLowGaugeValue = value; }
        }

        private string operatorID;
        /// <summary>
        /// 操作者ID
        /// </summary>
        public string OperatorID {
            get { return operatorID; }
            set { operatorID = value; }
        }

        /// <summary>
        /// CommType is a bare int; no enum or check here limits which codes it may hold.
        /// </summary>
        private int commType;
        /// <summary>
        /// 通信方式
        /// </summary>
        public int CommType {
            get { return commType; }
            set { commType = value; }
        }

    }
}
