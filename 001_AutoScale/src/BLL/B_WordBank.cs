/*
 * Loads word-bank rows for drop-downs and the per-language text of word codes. GetWords returns a
 * plain table. The two Detail methods map rows into model lists, and the group version folds flat
 * rows into one entry per GroupName.
 */
using System.Collections.Generic;
using System.Data;
using AutoScale.BLL.DAL;
using AutoScale.Model;
using AutoScale.Model.LogicObject;
using AutoScale.Model.XML;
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
            // Numeric ordering casts WordCode to a signed integer, so 10 sorts after 9; any other
            // orderBy falls back to id. Only these two fixed strings reach the SQL text.
            string order = orderBy == (int)WordBankOrderBy.WordCode ? "CAST(WordCode AS SIGNED)" : "id";
            return DbHelper.GetTable("SELECT WordCode, WordName FROM WordBank WHERE WordType = @WordType ORDER BY " + order,
                new MySqlParameter("@WordType", wordType));
        }

        /// <summary>
        /// 全部词码的各语言文字：Code、LanguageCode、LanguageText
        /// </summary>
        public List<WordCodeModel> GetWordCodeDetail()
        {
            List<WordCodeModel> list = new List<WordCodeModel>();
            foreach (DataRow row in DbHelper.GetTable("SELECT Code, LanguageCode, LanguageText FROM WordCode ORDER BY id").Rows)
            {
                // The direct string casts require Code, LanguageCode and LanguageText to be
                // non-NULL; a DBNull value throws InvalidCastException.
                list.Add(new WordCodeModel { Code = (string)row["Code"], LanguageCode = (string)row["LanguageCode"], LanguageText = (string)row["LanguageText"] });
            }
            return list;
        }

        /// <summary>
        /// 词码组：每组的 GroupName 及组内词码（Code、ControlName）
        /// </summary>
        public List<WordCodeGroupModel> GetWordCodeGroupDetail()
        {
            List<WordCodeGroupModel> list = new List<WordCodeGroupModel>();
            foreach (DataRow row in DbHelper.GetTable("SELECT GroupName, Code, ControlName FROM WordCodeGroup ORDER BY id").Rows)
            {
                // A linear search per row keeps groups in the order their first row appears, so
                // rows of one group need not be adjacent.
                WordCodeGroupModel group = list.Find(n => n.GroupName == (string)row["GroupName"]);
                if (group == null)
                {
                    group = new WordCodeGroupModel { GroupName = (string)row["GroupName"], ListWordCodeModels = new List<WordCodeModel>() };
                    list.Add(group);
                }
                // Entries built here carry only Code and ControlName.
                group.ListWordCodeModels.Add(new WordCodeModel { Code = (string)row["Code"], ControlName = (string)row["ControlName"] });
            }
            return list;
        }
    }
}
