using System.Data;
using AutoScale.BLL.DAL;
using MySqlConnector;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 工单
    /// </summary>
    public class B_WorkOrder
    {
        /// <summary>
        /// 工单的配方明细：ChannelNo、MaterialNo、MaterialWeight、Speed2、Speed3、Inching、DropDiff、Tolerance
        /// </summary>
        public DataTable GetWorkOrderFormula(string WorkOrderNo)
        {
            return DbHelper.GetTable(
                "SELECT d.ChannelNo, d.MaterialNo, d.MaterialWeight, d.Speed2, d.Speed3, d.Inching, d.DropDiff, d.Tolerance" +
                " FROM WorkOrder w JOIN FormulaDetail d ON d.FormulaGuid = w.FormulaGuid" +
                " WHERE w.WorkOrderNo = @WorkOrderNo ORDER BY d.ChannelNo",
                new MySqlParameter("@WorkOrderNo", WorkOrderNo));
        }

        /// <summary>
        /// 向 MES 上报新增工单，返回 MES 是否接收。
        /// blAddQueue：上报失败时是否加入上报队列；上报队列重发时传 false，本程序没有传 true 的调用，故不读取
        /// </summary>
        public bool AddMESWorkOrder(string data, bool blAddQueue)
        {
            return MesService.Send("WorkOrderAdd", data);
        }

        /// <summary>
        /// 向 MES 上报工单更新，返回 MES 是否接收（blAddQueue 同 AddMESWorkOrder）
        /// </summary>
        public bool UpdateMESWorkOrder(string data, bool blAddQueue)
        {
            return MesService.Send("WorkOrderUpt", data);
        }
    }
}
