/*
 * Reads and updates the UploadTasks queue of MES reports. GetUploadTasks builds its query by
 * appending parameterised conditions for each filter that is set. UpdateUploadTasks records the
 * outcome of one send and marks the task finished only on success. Time filters arrive as strings
 * and are parsed with one fixed format.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using AutoScale.BLL.DAL;
using AutoScale.Model;
using MySqlConnector;

namespace AutoScale.BLL
{
    /// <summary>
    /// 上报数据队列（表 UploadTasks）
    /// </summary>
    public class B_TransferDataWS
    {
        /// <summary>
        /// 按条件取队列：已完成标志必选；队列编号、完成时间起止未设置时不参与查询。
        /// 未完成的任务没有完成时间，完成时间范围不排除它们
        /// </summary>
        public DataTable GetUploadTasks(UploadTasksModel model)
        {
            string sql = "SELECT id, TaskType, TaskCode, Parameter1, Parameter2, Parameter3, Parameter4, Parameter5, Notes, IsFinished, FinishTime, CreateTime" +
                " FROM UploadTasks WHERE IsFinished = @IsFinished";
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@IsFinished", model.IsFinished));
            if (!string.IsNullOrEmpty(model.TaskCode))
            {
                sql += " AND TaskCode LIKE @TaskCode";
                // Wraps the code in % so it matches anywhere in TaskCode, e.g. A1 finds WA12.
                parameters.Add(new MySqlParameter("@TaskCode", "%" + model.TaskCode + "%"));
            }
            if (!string.IsNullOrEmpty(model.FinishTimeFrom))
            {
                sql += " AND (FinishTime IS NULL OR FinishTime >= @FinishTimeFrom)";
                parameters.Add(new MySqlParameter("@FinishTimeFrom", ParseTime(model.FinishTimeFrom)));
            }
            if (!string.IsNullOrEmpty(model.FinishTimeTo))
            {
                sql += " AND (FinishTime IS NULL OR FinishTime <= @FinishTimeTo)";
                parameters.Add(new MySqlParameter("@FinishTimeTo", ParseTime(model.FinishTimeTo)));
            }
            // The parameter list grows in step with the appended conditions; rows come back in id
            // order.
            return DbHelper.GetTable(sql + " ORDER BY id", parameters.ToArray());
        }

        /// <summary>
        /// 写回上报结果：notes 为空表示上报成功，任务完成并记完成时间；否则（"Fail"）记入备注，任务仍未完成
        /// </summary>
        public void UpdateUploadTasks(string id, string notes)
        {
            // Only an exact empty string counts as success; null is not treated as success and
            // goes to the else branch.
            if (notes == "")
            {
                DbHelper.Execute("UPDATE UploadTasks SET IsFinished = 1, Notes = '', FinishTime = NOW() WHERE id = @id",
                    new MySqlParameter("@id", id));
            }
            else
            {
                DbHelper.Execute("UPDATE UploadTasks SET Notes = @Notes WHERE id = @id",
                    new MySqlParameter("@Notes", notes), new MySqlParameter("@id", id));
            }
        }

        /// <summary>
        /// Needs exactly the yyyy-MM-dd HH:mm form; seconds or another separator throw
        /// FormatException, which reaches the caller of GetUploadTasks.
        /// </summary>
        private static DateTime ParseTime(string time)
        {
            return DateTime.ParseExact(time, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }
    }
}
