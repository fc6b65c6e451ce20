// 替身：代替厂商的登录与权限库 UserAuthorityManagementWinform（本程序无法取得）的菜单与用户资料。
// 真正的库从它的数据库读这些资料；替身用下面这张固定的表。
using System.Collections.Generic;
using System.Linq;

namespace UserAuthorityManagementWinform.DAL
{
    /// <summary>
    /// 菜单定义的一行：菜单编号、上级、是否需登录、点击内容、各语言标题
    /// </summary>
    public class Definition
    {
        // 菜单编号 | 上级 | 需登录 | 点击内容 | zh-CN | zh-TW | en-US
        // 点击内容是 ucMenu2.MenuClickDelegEvent 读的数组（以逗号分隔）：
        //   1,窗体类型,Tag          打开 WinForms 窗体
        //   2,FrmTemp 类型,窗体发 doDelegCommon 时的 AfterMenuClick 代码,Tag
        //   3,命令                  exit、login、logout、语言、WeighingParaConfClick、FactoryParaConfClick
        // "MenuNo" 表示把菜单编号交给 ucMenu2.MenuClickDelegEvent3（转给 MenuClickDeleg）；空为菜单组。
        private static readonly string[] rows =
        {
            "M001||0||基础数据|基礎資料|Base Data",
            "M003|M001|1|2,AutoScale.Forms.frm_MaterialAndBucket,MaterialAndBucket,M003|组成料桶|組成料桶|Material and Bucket",
            "M004|M001|1|1,AutoScale.Forms.frm_Formula,M004|配方管理|配方管理|Formula",
            "M046|M001|1|1,AutoScale.Forms.frm_Material,M046|物料|物料|Material",
            "M007|M001|1|1,AutoScale.Forms.frm_MaterialBarcode,M007|料号条码|料號條碼|Material Barcode",
            "M008|M001|1|2,AutoScale.Forms.frm_BucketStockAdjust,BucketStock,M008|料桶库存调整|料桶庫存調整|Bucket Stock Adjust",
            "M041|M001|1|2,AutoScale.Forms.frm_TankStorageAdd,BucketStock,M041|罐仓投料|貯槽建置|Tank Storage",
            "M043|M001|1|1,AutoScale.Forms.frm_FormulaGroup,M043|配方组|配方組|Formula Group",
            "M010|M001|1|1,AutoScale.Forms.frm_WorkOrder,M010|工单|製造批次維護|Work Order",
            "M011|M001|1|1,AutoScale.Forms.frm_FinishWorkOrder,M011|完工工单|完工批次刪除|Finished Work Order",
            "M005|M001|0|3,exit|离开系统|離開系統|Exit",
            "MReport||0||报表|報表|Reports",
            "M013|MReport|1|1,AutoScale.Forms.frm_Rpt_WeighingRecord,M013|过磅记录总表|過磅記錄總表|Weighing Record",
            "M014|MReport|1|1,AutoScale.Forms.frm_WeighingBarcode,M014|过磅条码|過磅條碼|Weighing Barcode",
            "M015|MReport|1|1,AutoScale.Forms.frm_Rpt_ErrorLog,M015|异常记录|異常記錄|Error Log",
            "M016|MReport|1|1,AutoScale.Forms.frm_Rpt_BucketStockAdjust,M016|料桶库存调整记录|料桶庫存調整記錄|Bucket Stock Adjust Record",
            "M017|MReport|1|1,AutoScale.Forms.frm_Rpt_WorkOrderCostAnalysis,M017|工单用料分析|工單用料分析|Work Order Cost Analysis",
            "M018|MReport|1|1,AutoScale.Forms.frm_Rpt_BucketStockInRecord,M018|料桶入料记录|料桶入料記錄|Bucket Stock-in Record",
            "M020|MReport|1|1,AutoScale.Forms.frm_Rpt_ManualWeighingInquiry,M020|手动称量跟踪|記錄查詢|Manual Weighing Inquiry",
            "M040|MReport|1|1,AutoScale.Forms.frm_Rpt_BatchReport,M040|配料批次|批次報表|Batch Report",
            "M047|MReport|1|1,AutoScale.Forms.ReportsForms.frm_Rpt_DataAnalyse,M047|数据分析|數據分析|Data Analysis",
            "M044|MReport|1|1,AutoScale.Forms.frm_MFG_InterfaceLog,M044|MES 接口记录|MES 介面記錄|MES Interface Log",
            "MSystem||0||系统|系統|System",
            "M029|MSystem|1|3,WeighingParaConfClick|系统参数设定|系統參數設定|System Config",
            "M030|MSystem|1|3,FactoryParaConfClick|工厂参数设定|工廠參數設定|Factory Config",
            "M042|MSystem|1|1,UserAuthorityManagementWinform.FormsStyle2.frm_Init,M042|参数设定|參數設定|Parameters",
            "M045|MSystem|1|MenuNo|数据备份还原|資料備份還原|Data Backup and Restore",
            "MUser||0||用户|使用者|Users",
            "M032|MUser|0|3,login|用户登录|使用者登入|Login",
            "M031|MUser|1|3,logout|强制登出|強制登出|Logout",
            "M022|MUser|1|1,UserAuthorityManagementWinform.FormsStyle2.frm_UserChangePassword,M022|修改密码|修改密碼|Change Password",
            "M038|MUser|1|1,UserAuthorityManagementWinform.FormsStyle2.frm_User,M038|用户资料维护|使用者資訊維護|Users",
            "M034|MUser|1|1,UserAuthorityManagementWinform.FormsStyle2.frm_UserGroup,M034|群组资料|群組資料|User Groups",
            "M039|MUser|1|1,UserAuthorityManagementWinform.FormsStyle2.frm_UserGroupMapping,M039|用户群组设定|使用者群組設定|User Group Mapping",
            "M035|MUser|1|1,UserAuthorityManagementWinform.FormsStyle2.frm_GroupAuthUserWinform,M035|群组授权维护|群組授權維護|Group Authority",
            "MLanguage||0||语言|語言|Language",
            "M024|MLanguage|0|3,zh-CN|简体中文|简体中文|简体中文",
            "M025|MLanguage|0|3,zh-TW|繁體中文|繁體中文|繁體中文",
            "M026|MLanguage|0|3,en-US|English|English|English",
            "M027|MLanguage|0|3,id-ID|Bahasa Indonesia|Bahasa Indonesia|Bahasa Indonesia",
            "M028|MLanguage|0|3,vi-VN|Tiếng Việt|Tiếng Việt|Tiếng Việt",
            "M053|MLanguage|0|MenuNo|ไทย|ไทย|ไทย",
        };

        /// <summary>
        /// 可登录的用户：用户编号 | 昵称
        /// </summary>
        public static readonly string[] Users = { "admin|管理员", "operator|操作员" };

        /// <summary>
        /// 全部菜单项，上级在前
        /// </summary>
        public static readonly List<Definition> Menus = rows.Select(r => new Definition(r.Split('|'))).ToList();

        public readonly string MenuNo;
        public readonly string Parent;
        public readonly bool NeedLogin;
        public readonly string Click;
        private readonly string[] captions;

        private Definition(string[] cols)
        {
            MenuNo = cols[0];
            Parent = cols[1];
            NeedLogin = cols[2] == "1";
            Click = cols[3];
            captions = new string[] { cols[4], cols[5], cols[6] };
        }

        /// <summary>
        /// 该语言的标题；没有该语言时用英文
        /// </summary>
        public string Caption(string language)
        {
            return language == "zh-CN" ? captions[0] : language == "zh-TW" ? captions[1] : captions[2];
        }

        public static Definition Find(string menuNo)
        {
            return Menus.FirstOrDefault(d => d.MenuNo == menuNo);
        }
    }
}
