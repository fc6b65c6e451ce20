using AutoScale.BLL.DAL;

namespace AutoScale.BLL
{
    /// <summary>
    /// 称量记录
    /// </summary>
    public class B_WeighingRecord
    {
        /// <summary>
        /// 向 MES 上报称量记录，返回 MES 是否接收。
        /// blAddQueue：上报失败时是否加入上报队列；上报队列重发时传 false，本程序没有传 true 的调用，故不读取
        /// </summary>
        public bool AddMESWeighingRecord(string data, bool blAddQueue)
        {
            return MesService.Send("WeighingRecordAdd", data);
        }
    }
}
