using System.Data;
using AutoScale.BLL.DAL;
using MySqlConnector;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 工单：插单与结束工单（OrderState 0 待生产，1 生产中，2 已完成；SortID 为排队顺序）
    /// </summary>
    public class B_WorkOrder
    {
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
