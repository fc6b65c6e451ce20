/*
 * A static event that any code can raise so subscribers reload the work order schedule.
 */
using System;

namespace AutoScale.BLL
{
    /// <summary>
    /// 主界面的通知：工单改变（插单、结束工单、MES 下发）后刷新排程
    /// </summary>
    public class B_MainForm
    {
        public static event Action RefreshWorkOrder;

        public static void OnRefreshWorkOrder()
        {
            // The delegate is copied first so the null check and the call see the same value.
            Action handler = RefreshWorkOrder;
            if (handler != null) handler();
        }
    }
}
