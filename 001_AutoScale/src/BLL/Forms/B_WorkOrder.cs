/*
 * Work order logic: reads formula details, records a finished batch's weighings with tolerance
 * checks, builds label data for a batch, forwards reports to MES, and handles switching and ending
 * orders. AddBatchWeighing and GetWorkOrderCompletionBarcode work as a pair: the first writes
 * WeighingRecord rows for batch FinishBatch + 1 and returns that number, and the second reads
 * those rows back by that number. Switching and ending raise B_MainForm's refresh event after the
 * database change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.BLL.DAL;
using AutoScale.Model;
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
            // Joins through the order's formula, so an unknown order number gives an empty table;
            // rows are in channel order.
            return DbHelper.GetTable(
                "SELECT d.ChannelNo, d.MaterialNo, d.MaterialWeight, d.Speed2, d.Speed3, d.Inching, d.DropDiff, d.Tolerance" +
                " FROM WorkOrder w JOIN FormulaDetail d ON d.FormulaGuid = w.FormulaGuid" +
                " WHERE w.WorkOrderNo = @WorkOrderNo ORDER BY d.ChannelNo",
                new MySqlParameter("@WorkOrderNo", WorkOrderNo));
        }

        /// <summary>
        /// 下一张要生产的工单（生产中的优先，其次按 SortID 排队等待的）：WorkOrderNo、Batch、FinishBatch、FormulaCode、FormulaName；没有时为空表
        /// </summary>
        public DataTable GetNextWorkOrder()
        {
            // OrderState DESC puts an order in production (1) ahead of waiting ones (0); among
            // orders in the same state, the lowest SortID wins.
            return DbHelper.GetTable(
                "SELECT w.WorkOrderNo, w.Batch, w.FinishBatch, f.FormulaCode, f.FormulaName" +
                " FROM WorkOrder w JOIN Formula f ON f.GUID = w.FormulaGuid" +
                " WHERE w.OrderState < 2 ORDER BY w.OrderState DESC, w.SortID LIMIT 1");
        }

        /// <summary>
        /// 工单开始生产（OrderState 1）
        /// </summary>
        public void StartWorkOrder(string WorkOrderNo)
        {
            // Only this order's state changes; other orders already in state 1 are left as they
            // are.
            DbHelper.Execute("UPDATE WorkOrder SET OrderState = 1 WHERE WorkOrderNo = @WorkOrderNo",
                new MySqlParameter("@WorkOrderNo", WorkOrderNo));
        }

        /// <summary>
        /// 配方的明细（同 GetWorkOrderFormula 的列）与配方名称 FormulaName
        /// </summary>
        public DataTable GetFormulaDetail(string FormulaCode)
        {
            // Same detail columns plus FormulaName, which repeats on every row; an unknown code
            // gives an empty table.
            return DbHelper.GetTable(
                "SELECT d.ChannelNo, d.MaterialNo, d.MaterialWeight, d.Speed2, d.Speed3, d.Inching, d.DropDiff, d.Tolerance, f.FormulaName" +
                " FROM Formula f JOIN FormulaDetail d ON d.FormulaGuid = f.GUID" +
                " WHERE f.FormulaCode = @FormulaCode ORDER BY d.ChannelNo",
                new MySqlParameter("@FormulaCode", FormulaCode));
        }

        /// <summary>
        /// 工单完成一批：按配方明细记下各料仓称得的重量（weights：料仓号→重量 g，没有的记 0），
        /// 与设定重量之差超过公差的为超差（第一条超差打在超差行 PrintError 1，其余进超差工位表 PrintError 2）；
        /// 完成批数加一，做完最后一批时工单完工。返回这一批的批号
        /// </summary>
        public int AddBatchWeighing(string WorkOrderNo, Dictionary<int, double> weights)
        {
            // Reads the next batch number, e.g. FinishBatch 4 gives 5. For an unknown order Scalar
            // returns null, and Convert.ToInt32 turns that into 0.
            int batch = Convert.ToInt32(DbHelper.Scalar("SELECT FinishBatch + 1 FROM WorkOrder WHERE WorkOrderNo = @WorkOrderNo",
                new MySqlParameter("@WorkOrderNo", WorkOrderNo)));
            // Stays 1 until the first out-of-tolerance row is written, then is 2 for every later
            // one.
            int printError = 1;
            foreach (DataRow row in GetWorkOrderFormula(WorkOrderNo).Rows)
            {
                double weight;
                // A channel missing from weights leaves weight at 0, so it is recorded as 0 and
                // flagged if 0 lies outside the tolerance.
                weights.TryGetValue(Convert.ToInt32(row["ChannelNo"]), out weight);
                // Out of tolerance means strictly more than Tolerance away, e.g. with set 500 and
                // tolerance 5, 505 passes and 505.5 fails.
                bool isError = Math.Abs(weight - Convert.ToDouble(row["MaterialWeight"])) > Convert.ToDouble(row["Tolerance"]);
                // Each row is a separate statement with no transaction, so rows inserted before a
                // failure stay.
                DbHelper.Execute("INSERT INTO WeighingRecord (WorkOrderNo, Batch, ChannelNo, MaterialNo, SetWeight, WeighingValue, IsError, PrintError)" +
                    " VALUES (@WorkOrderNo, @Batch, @ChannelNo, @MaterialNo, @SetWeight, @WeighingValue, @IsError, @PrintError)",
                    new MySqlParameter("@WorkOrderNo", WorkOrderNo), new MySqlParameter("@Batch", batch),
                    new MySqlParameter("@ChannelNo", row["ChannelNo"]), new MySqlParameter("@MaterialNo", row["MaterialNo"]),
                    new MySqlParameter("@SetWeight", row["MaterialWeight"]), new MySqlParameter("@WeighingValue", weight),
                    new MySqlParameter("@IsError", isError ? 1 : 0), new MySqlParameter("@PrintError", isError ? printError : 0));
                if (isError)
                {
                    printError = 2;
                }
            }
            // The order finishes when the new batch reaches its total, e.g. batch 10 of 10 sets
            // state 2 and a finish time; otherwise it is set to 1 with FinishTime NULL, which also
            // moves a waiting order into production.
            DbHelper.Execute("UPDATE WorkOrder SET FinishBatch = @Batch, OrderState = IF(@Batch >= Batch, 2, 1), FinishTime = IF(@Batch >= Batch, NOW(), NULL)" +
                " WHERE WorkOrderNo = @WorkOrderNo",
                new MySqlParameter("@Batch", batch), new MySqlParameter("@WorkOrderNo", WorkOrderNo));
            return batch;
        }

        /// <summary>
        /// 工单一批的标签内容：配方名称、这一批的称量记录（kg）、超差行的工位
        /// </summary>
        public WorkOrderCompletionBarcodeModel GetWorkOrderCompletionBarcode(string WorkOrderNo, int Batch)
        {
            // The LEFT JOIN keeps the formula name when the batch has no records, leaving one row
            // with NULL record columns.
            DataTable dt = DbHelper.GetTable(
                "SELECT f.FormulaName, r.ChannelNo, r.WeighingValue, r.IsError, r.PrintError" +
                " FROM WorkOrder w JOIN Formula f ON f.GUID = w.FormulaGuid" +
                " LEFT JOIN WeighingRecord r ON r.WorkOrderNo = w.WorkOrderNo AND r.Batch = @Batch" +
                " WHERE w.WorkOrderNo = @WorkOrderNo ORDER BY r.ChannelNo",
                new MySqlParameter("@WorkOrderNo", WorkOrderNo), new MySqlParameter("@Batch", Batch));
            WorkOrderCompletionBarcodeModel model = new WorkOrderCompletionBarcodeModel();
            model.WorkOrderNo = WorkOrderNo;
            model.Batch = Batch;
            // An unknown order gives no rows and an empty product name.
            model.ProductNo = dt.Rows.Count > 0 ? dt.Rows[0]["FormulaName"].ToString() : "";
            // Rows without a ChannelNo are the LEFT JOIN's empty match and are dropped; weights
            // are divided by 1000, e.g. 2500 g becomes 2.5 kg.
            model.listWeighingRecordModels = dt.Rows.Cast<DataRow>().Where(r => r["ChannelNo"] != DBNull.Value).Select(r => new WeighingRecordModel
            {
                ChannelNo_Sort = Convert.ToInt32(r["ChannelNo"]),
                WeighingValue = Convert.ToDecimal(r["WeighingValue"]) / 1000,
                IsError = Convert.ToInt32(r["IsError"]),
                PrintError = Convert.ToInt32(r["PrintError"])
            }).ToList();
            // Only the PrintError 1 row, the first out-of-tolerance one, names the alarm station,
            // written as its channel in brackets, e.g. [3]; with no such row the result is an
            // empty string.
            WeighingRecordModel rowError = model.listWeighingRecordModels.FirstOrDefault(r => r.PrintError == 1);
            model.AlarmStation = rowError == null ? "" : "[" + rowError.ChannelNo_Sort + "]";
            return model;
        }

        /// <summary>
        /// 向 MES 上报新增工单，返回 MES 是否接收。
        /// blAddQueue：上报失败时是否加入上报队列；上报队列重发时传 false，本程序没有传 true 的调用，故不读取
        /// </summary>
        public bool AddMESWorkOrder(string data, bool blAddQueue)
        {
            // The task code is the path posted to under the MES base URL.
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
            // Returns at most one row, and an empty table when the bucket has no waiting order.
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
                // The first statement copies the running order WO's SortID onto order id and
                // starts it, while WO is still in state 1 so the join can find it. The second then
                // returns WO to waiting with id's former SortID, e.g. SortIDs 5 and 8 swap. If WO
                // is not in production, neither statement changes anything. The id <> @id guard
                // keeps the second statement from undoing the first when id is WO itself.
                using (MySqlCommand cmd = new MySqlCommand(@"UPDATE WorkOrder n JOIN WorkOrder c ON c.WorkOrderNo = @WO AND c.OrderState = 1
                    SET n.SortID = c.SortID, n.OrderState = 1 WHERE n.id = @id;
                    UPDATE WorkOrder SET SortID = @oldSortId, OrderState = 0 WHERE WorkOrderNo = @WO AND OrderState = 1 AND id <> @id", conn, tran))
                {
                    cmd.Parameters.AddWithValue("@WO", WO);
                    cmd.Parameters.AddWithValue("@id", id);
                    cmd.Parameters.AddWithValue("@oldSortId", oldSortId);
                    cmd.ExecuteNonQuery();
                }
                // Both statements commit together or not at all.
                tran.Commit();
            }
            // Raised only after the commit, so subscribers reload the new order.
            B_MainForm.OnRefreshWorkOrder();
        }

        /// <summary>
        /// 结束料桶上生产中的工单（手工秤为 0 号料桶）
        /// </summary>
        public void EndWorkOrderForManualScale(int BucketNo)
        {
            // Every order in production on that bucket is closed, not just one; the refresh event
            // fires even when no row matched.
            DbHelper.Execute("UPDATE WorkOrder SET OrderState = 2, FinishTime = NOW() WHERE OrderState = 1 AND BucketNo = @BucketNo",
                new MySqlParameter("@BucketNo", BucketNo));
            B_MainForm.OnRefreshWorkOrder();
        }
    }
}
