/*
 * Queries and updates work orders for the manual scale station. The schedule lists unfinished
 * orders. GetCurrentWorkOrder returns the order in production on a bucket, with its effective
 * tolerance and the weight already weighed for the next batch. StartNextWorkOrder promotes the
 * first waiting order, and ConfirmBatch records a passed recheck and advances the order in one
 * transaction.
 */
using System.Data;
using AutoScale.BLL.DAL;
using AutoScale.Business.PropertyUI;
using MySqlConnector;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 手工秤工位：工单排程，生产中的工单，批次复称的记录
    /// </summary>
    public class B_ManualScalePC
    {
        /// <summary>
        /// 未完成的工单，按排队顺序
        /// </summary>
        public DataTable GetWOSchedule()
        {
            // Batch is shown as finished/total text, e.g. FinishBatch 3 and Batch 10 give 3/10;
            // orders in states 0 and 1 are both listed.
            return DbHelper.GetTable(@"SELECT w.WorkOrderNo, f.FormulaCode AS FormulaNo, f.FormulaName, CONCAT(w.FinishBatch, '/', w.Batch) AS Batch, w.OrderState
                FROM WorkOrder w JOIN Formula f ON f.GUID = w.FormulaGuid WHERE w.OrderState < 2 ORDER BY w.SortID");
        }

        /// <summary>
        /// 料桶上生产中的工单与其配方；允差在配方开启复称时取复称参数的允差，否则取配方的允差；
        /// BatchWeight 为下一批次（FinishBatch + 1）各物料称量重量之和(g 换算为 kg)
        /// </summary>
        public DataTable GetCurrentWorkOrder(int BucketNo)
        {
            // Without a recheck row, or with IsRecheck off, the LEFT JOIN leaves the IF false and
            // the formula's own tolerance is used. With FinishBatch 3, records of batch 4 are
            // summed, e.g. 1250 g and 800 g give 2.05 kg, and no records give 0. Only the
            // lowest-SortID order in state 1 is returned.
            return DbHelper.GetTable(@"SELECT w.id, w.WorkOrderNo, w.FinishBatch, f.GUID, f.FormulaCode, f.FormulaName, f.MaterialTotalWeight,
                    IF(p.IsRecheck = 1, p.Tolerance, f.Tolerance) AS Tolerance,
                    (SELECT IFNULL(ROUND(SUM(r.WeighingValue) / 1000, 3), 0) FROM WeighingRecord r
                        WHERE r.WorkOrderNo = w.WorkOrderNo AND r.Batch = w.FinishBatch + 1) AS BatchWeight
                FROM WorkOrder w JOIN Formula f ON f.GUID = w.FormulaGuid LEFT JOIN FormulaRecheckParam p ON p.FormulaGuid = f.GUID
                WHERE w.OrderState = 1 AND w.BucketNo = @BucketNo ORDER BY w.SortID LIMIT 1",
                new MySqlParameter("@BucketNo", BucketNo));
        }

        /// <summary>
        /// 开始料桶上排在最前的待生产工单
        /// </summary>
        public void StartNextWorkOrder(int BucketNo)
        {
            // In MySQL, ORDER BY with LIMIT 1 in an UPDATE changes only the lowest-SortID waiting
            // order on the bucket; if none is waiting, nothing changes.
            DbHelper.Execute("UPDATE WorkOrder SET OrderState = 1 WHERE OrderState = 0 AND BucketNo = @BucketNo ORDER BY SortID LIMIT 1",
                new MySqlParameter("@BucketNo", BucketNo));
        }

        /// <summary>
        /// 批次复称合格：写复称记录，工单的完成批次记为本批次，做完全部批次时工单完成
        /// </summary>
        public void ConfirmBatch(int id, FormulaRecheckParamNotify state)
        {
            using (MySqlConnection conn = DbHelper.Open())
            using (MySqlTransaction tran = conn.BeginTransaction())
            {
                using (MySqlCommand cmd = new MySqlCommand(@"INSERT INTO FormulaRecheckRecord (FormulaGuid, Tolerance, BatchBarcode, CompleteBatch, BatchWeight, WeighingValue)
                    VALUES (@FormulaGuid, @Tolerance, @BatchBarcode, @CompleteBatch, @BatchWeight, @WeighingValue);
                    UPDATE WorkOrder SET FinishBatch = @CompleteBatch, OrderState = IF(@CompleteBatch >= Batch, 2, 1),
                        FinishTime = IF(@CompleteBatch >= Batch, NOW(), NULL) WHERE id = @id", conn, tran))
                {
                    cmd.Parameters.AddWithValue("@FormulaGuid", state.FormulaGUID);
                    cmd.Parameters.AddWithValue("@Tolerance", state.Tolerance);
                    cmd.Parameters.AddWithValue("@BatchBarcode", state.BatchBarcode);
                    cmd.Parameters.AddWithValue("@CompleteBatch", state.CompleteBatch);
                    cmd.Parameters.AddWithValue("@BatchWeight", state.BatchWeight);
                    // RealWeight is stored as the record's WeighingValue.
                    cmd.Parameters.AddWithValue("@WeighingValue", state.RealWeight);
                    cmd.Parameters.AddWithValue("@id", id);
                    cmd.ExecuteNonQuery();
                }
                // Committing after both statements keeps the record and the order progress
                // together; an exception before this point rolls both back on dispose.
                tran.Commit();
            }
        }
    }
}
