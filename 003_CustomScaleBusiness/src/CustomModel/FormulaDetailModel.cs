/*
 * Carries one weighing step of a formula. It holds the order and batch data, bucket and material,
 * set and actual weights, speed, drop, inch and tolerance values, the line and scale the step runs
 * on, an alarm type and per-bucket ingredient usage. Every member is a plain property over a
 * private field. Dispose releases nothing; it only resets most fields, and the object stays usable
 * afterwards.
 */
using System;
using System.Collections.Generic;
using CustomScale.Business.Common.SystemManage.SystemEnum;

namespace CustomScale.Business.CustomModel
{
    /// <summary>
    /// 配方配置的称重详情
    /// 配置的bucketNo->Bucket.LogicBC&ConduitSerialNo=>取地址 LineNo,ScaleNo=> 取地址
    /// 称完 会更新ActualValue：根据LineNo-OLS1629、ScaleNo-OSC101、ScaleConduitNo-ConduitNo 一键称重自动分匹配设备清单，单称重这个值就是界面上维护的值
    /// </summary>
    public class FormulaDetailModel : IDisposable
    {
        #region 属性
        /// <summary>
        /// OLS1619中TCTRLDATA产生的号
        /// </summary>
        private int id;
        /// <summary>
        /// Zero on a new instance; Dispose leaves it unchanged.
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 标识条码执行到哪个配方称重步骤
        /// </summary>
        private long denseRank;
        /// <summary>
        /// Held as a long, unlike the int batch counters below.
        /// </summary>
        public long DenseRank
        {
            get { return denseRank; }
            set { denseRank = value; }
        }

        /// <summary>
        /// 事业处
        /// </summary>
        private string bU_Code;
        public string BU_Code
        {
            get { return bU_Code; }
            set { bU_Code = value; }
        }

        /// <summary>
        /// 生产线（同Bucket中的LineNo）
        /// </summary>
        private string lineNo;
        /// <summary>
        /// Text form of the line, separate from the int LineNO further down, whose name differs
        /// only in the case of its last letter. Dispose clears this one to empty text but leaves
        /// LineNO.
        /// </summary>
        public string LineNo
        {
            get { return lineNo; }
            set { lineNo = value; }
        }

        /// <summary>
        /// 工单
        /// </summary>
        private string workOrderNo;
        public string WorkOrderNo
        {
            get { return workOrderNo; }
            set { workOrderNo = value; }
        }

        /// <summary>
        /// 配方编号
        /// </summary>
        private string formulaNo;
        public string FormulaNo
        {
            get { return formulaNo; }
            set { formulaNo = value; }
        }

        /// <summary>
        /// 产品编号
        /// </summary>
        private string productNo;
        public string ProductNo
        {
            get { return productNo; }
            set { productNo = value; }
        }

        /// <summary>
        /// 批
        /// </summary>
        private int batch;
        /// <summary>
        /// Batch, CurrentBatch and StartBatch are independent ints; nothing here keeps StartBatch
        /// or CurrentBatch within Batch.
        /// </summary>
        public int Batch
        {
            get { return batch; }
            set { batch = value; }
        }

        /// <summary>
        /// 当前批
        /// </summary>
        private int currentBatch;
        public int CurrentBatch
        {
            get { return currentBatch; }
            set { currentBatch = value; }
        }

        /// <summary>
        /// 开始批
        /// </summary>
        private int startBatch;
        public int StartBatch
        {
            get { return startBatch; }
            set { startBatch = value; }
        }


        /// <summary>
        /// 是否跳过
        /// </summary>
        private bool isJump;
        public bool IsJump
        {
            get { return isJump; }
            set { isJump = value; }
        }

        /// <summary>
        /// 配管编号
        /// </summary>
        private string conduitNo;
        public string ConduitNo
        {
            get { return conduitNo; }
            set { conduitNo = value; }
        }

        /// <summary>
        /// 配管序号
        /// </summary>
        private int conduitSerialNo;
        public int ConduitSerialNo
        {
            get { return conduitSerialNo; }
            set { conduitSerialNo = value; }
        }

        /// <summary>
        /// 料仓编号（同Bucket中的BucketNo）
        /// </summary>
        private string bucketNo;
        public string BucketNo
        {
            get { return bucketNo; }
            set { bucketNo = value; }
        }

        /// <summary>
        /// 原料编号
        /// </summary>
        private string materialNo;
        public string MaterialNo            
        {
            get { return materialNo; }
            set { materialNo = value; }
        }

        /// <summary>
        /// 原料名称
        /// </summary>
        private string materialName;
        /// <summary>
        /// Dispose clears MaterialNo but not MaterialName, so a disposed step can keep a name with
        /// no number.
        /// </summary>
        public string MaterialName
        {
            get { return materialName; }
            set { materialName = value; }
        }

        /// <summary>
        /// 设定值
        /// </summary>
        private decimal setValue;
        /// <summary>
        /// Weights and speeds are decimal, so values such as 0.1 are stored exactly rather than
        /// rounded to binary fractions.
        /// </summary>
        public decimal SetValue
        {
            get { return setValue; }
            set { setValue = value; }
        }

        /// <summary>
        /// 速度一
        /// </summary>
        private decimal speed1;
        public decimal Speed1
        {
            get { return speed1; }
            set { speed1 = value; }
        }

        /// <summary>
        /// 速度二
        /// </summary>
        private decimal speed2;
        public decimal Speed2
        {
            get { return speed2; }
            set { speed2 = value; }
        }


        /// <summary>
        /// 速度三
        /// </summary>
        private decimal speed3;
        public decimal Speed3
        {
            get { return speed3; }
            set { speed3 = value; }
        }


        /// <summary>
        /// 落差
        /// </summary>
        private decimal drop;
        public decimal Drop
        {
            get { return drop; }
            set { drop = value; }
        }



        /// <summary>
        /// 寸动
        /// </summary>
        private decimal inch;
        public decimal Inch
        {
            get { return inch; }
            set { inch = value; }
        }


        /// <summary>
        /// 公差
        /// </summary>
        private decimal tolerance;
        public decimal Tolerance
        {
            get { return tolerance; }
            set { tolerance = value; }
        }


        /// <summary>
        /// 上限比
        /// </summary>
        private decimal upperLimit;
        /// <summary>
        /// Stored as given; nothing here relates it to SetValue or Tolerance.
        /// </summary>
        public decimal UpperLimit
        {
            get { return upperLimit; }
            set { upperLimit = value; }
        }


        /// <summary>
        /// 实际值
        /// </summary>
        private decimal actualValue;
        /// <summary>
        /// Starts at zero and is reset to zero by Dispose, so a zero here cannot tell a cleared
        /// step from one that weighed nothing.
        /// </summary>
        public decimal ActualValue
        {
            get { return actualValue; }
            set { actualValue = value; }
        }


        /// <summary>
        /// 投料生产线
        /// </summary>
        private int lineNO;
        /// <summary>
        /// Int counterpart of LineNo; neither is derived from the other. Dispose leaves this one,
        /// ScaleNO and both ScaleConduit fields untouched.
        /// </summary>
        public int LineNO
        {
            get { return lineNO; }
            set { lineNO = value; }
        }


        /// <summary>
        /// 称重器编号
        /// </summary>
        private int scaleNO;
        public int ScaleNO
        {
            get { return scaleNO; }
            set { scaleNO = value; }
        }


        /// <summary>
        /// 秤的配管编号
        /// </summary>
        private string scaleConduitNo;
        public string ScaleConduitNo
        {
            get { return scaleConduitNo; }
            set { scaleConduitNo = value; }
        }

        /// <summary>
        /// 秤的配管序号
        /// </summary>
        private int scaleConduitSerialNo;
        public int ScaleConduitSerialNo
        {
            get { return scaleConduitSerialNo; }
            set { scaleConduitSerialNo = value; }
        }

        /// <summary>
        /// 报警类型
        /// </summary>
        private AlarmEnum alarmType;
        /// <summary>
        /// Dispose sets AlarmEnum.None, while a new instance holds the enum's default value.
        /// </summary>
        public AlarmEnum AlarmType
        {
            get { return alarmType; }
            set { alarmType = value; }
        }

        /// <summary>
        /// 各料仓用料（按料仓下标，不用的料仓为 null）
        /// </summary>
        private List<IngredientModel> ingredientList;
        /// <summary>
        /// Null until a list is assigned; Dispose leaves whatever list is held.
        /// </summary>
        public List<IngredientModel> IngredientList
        {
            get { return ingredientList; }
            set { ingredientList = value; }
        }
        #endregion 属性

        #region IDisposable 成员

        /// <summary>
        /// Sets text fields to empty strings rather than null, so a disposed instance differs from
        /// a new one, whose strings are null. ID, MaterialName, LineNO, ScaleNO, ScaleConduitNo,
        /// ScaleConduitSerialNo and IngredientList keep their values. Calling it twice gives the
        /// same result.
        /// </summary>
        public void Dispose()
        {
            this.ActualValue = 0;
            this.Batch = 0;
            this.BU_Code = "";
            this.BucketNo = "";
            this.ConduitNo = "";
            this.ConduitSerialNo = 0;
            this.CurrentBatch = 0;
            this.DenseRank = 0;
            this.Drop = 0;
            this.FormulaNo = "";
            this.Inch = 0;
            this.IsJump = false;
            this.LineNo = "";
            this.MaterialNo = "";
            this.ProductNo = "";
            this.SetValue = 0;
            this.Speed1 = 0;
            this.Speed2 = 0;
            this.Speed3 = 0;
            this.StartBatch = 0;
            this.Tolerance = 0;
            this.UpperLimit = 0;
            this.WorkOrderNo = "";
            this.AlarmType = AlarmEnum.None;
        }

        #endregion
    }
}
