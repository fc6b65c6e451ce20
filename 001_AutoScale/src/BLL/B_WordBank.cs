using System.Data;
using AutoScale.BLL.DAL;
using AutoScale.Model;
using MySqlConnector;

namespace AutoScale.BLL
{
    /// <summary>
    /// 词库（下拉选项等）
    /// </summary>
    public class B_WordBank
    {
        /// <summary>
        /// 取某类词：WordCode、WordName；orderBy 为 WordBankOrderBy
        /// </summary>
        public DataTable GetWords(string wordType, int orderBy)
        {
            string order = orderBy == (int)WordBankOrderBy.WordCode ? "CAST(WordCode AS SIGNED)" : "id";
            return DbHelper.GetTable("SELECT WordCode, WordName FROM WordBank WHERE WordType = @WordType ORDER BY " + order,
                new MySqlParameter("@WordType", wordType));
        }
    }
}
