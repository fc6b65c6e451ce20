/*
 * Names a group and holds a list of WordCodeModel entries, so one group gathers the word codes of
 * several controls.
 */
using System.Collections.Generic;
using AutoScale.Model.XML;

namespace AutoScale.Model.LogicObject
{
    /// <summary>
    /// 词码组：一组控件及其词码
    /// </summary>
    public class WordCodeGroupModel
    {
        public string GroupName { get; set; }

        public List<WordCodeModel> ListWordCodeModels { get; set; }
    }
}
