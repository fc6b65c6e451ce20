/*
 * Holds the manual scale station's current work order: its number, a bucket number, and one
 * CurrentState object that is created with the order and never replaced, so bindings to it stay
 * valid.
 */
using AutoScale.Business.PropertyUI;

namespace AutoScale.Business.StationUI.Manual
{
    /// <summary>
    /// 手工秤工位当前的工单；称量面板与秤、称量状态灯绑定它的 CurrentState
    /// </summary>
    public class ManualWorkOrder
    {
        /// <summary>
        /// 生产中的工单号，没有时为空
        /// </summary>
        public string WorkOrderNo { get; set; } = "";

        /// <summary>
        /// Starts at 0 until a caller sets it.
        /// </summary>
        public int BucketNo { get; set; }

        /// <summary>
        /// 面板显示的配方、批次与重量，以及秤和称量的状态
        /// </summary>
        public FormulaRecheckParamNotify CurrentState { get; } = new FormulaRecheckParamNotify();
    }
}
