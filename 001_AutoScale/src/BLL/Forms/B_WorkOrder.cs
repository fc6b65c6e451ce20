using System.Data;
using AutoScale.BLL.DAL;
using MySqlConnector;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 工单：配方明细、MES 上报、插单与结束工单（OrderState 0 待生产，1 生产中，2 已完成；SortID 为排队顺序）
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

        /// <summary>
        /// 可插单的工单：料桶上排在最前的待生产工单
        /// </summary>
        public DataTable GetSwitchWorkOrder(int BucketNo)
        {
            return DbHelper.GetTable("SELECT id, WorkOrderNo, SortID FROM WorkOrder WHERE OrderState = 0 AND BucketNo = @BucketNo ORDER BY SortID LIMIT 1",
                new MySqlParameter("@BucketNo", BucketNo));
        }

        /// <summary>
        /// 插单：工单 id 取生产中工单 WO 的排序并开始生产，WO 回到待生产并取 id 原来的排序 oldSortId
        /// </summary>
        public void SwitchWorkOrder(string WO, int id, int oldSortId)
        {
            using (MySqlConnection conn = DbHelper.Open())
            using (MySqlTransaction tran = conn.BeginTransaction())
            {
                using (MySqlCommand cmd = new MySqlCommand(@"UPDATE WorkOrder n JOIN WorkOrder c ON c.WorkOrderNo = @WO AND c.OrderState = 1
                    SET n.SortID = c.SortID, n.OrderState = 1 WHERE n.id = @id;
                    UPDATE WorkOrder SET SortID = @oldSortId, OrderState = 0 WHERE WorkOrderNo = @WO AND id <> @id", conn, tran))
                {
                    cmd.Parameters.AddWithValue("@WO", WO);
                    cmd.Parameters.AddWithValue("@id", id);
                    cmd.Parameters.AddWithValue("@oldSortId", oldSortId);
                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            B_MainForm.OnRefreshWorkOrder();
        }

        /// <summary>
        /// 结束料桶上生产中的工单（手工秤为 0 号料桶）
        /// </summary>
        public void EndWorkOrderForManualScale(int BucketNo)
        {
            DbHelper.Execute("UPDATE WorkOrder SET OrderState = 2, FinishTime = NOW() WHERE OrderState = 1 AND BucketNo = @BucketNo",
                new MySqlParameter("@BucketNo", BucketNo));
            B_MainForm.OnRefreshWorkOrder();
        }
    }
}
