/*
 * Posts one MES report over HTTP and turns the outcome into a bool. The body is UTF-8 text, and
 * its content type is picked from its first non-blank character. Only WebException is caught;
 * other exceptions, such as a malformed URL setting, propagate.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;

namespace AutoScale.BLL.DAL
{
    /// <summary>
    /// MES 服务：上报数据以 POST 发到 App.config 中 MESServiceUrl 下的任务代码路径（如 /WorkOrderAdd），
    /// 正文为数据原文（以 { 或 [ 开头时按 JSON 发送）；服务答 2xx 即为已接收
    /// </summary>
    public static class MesService
    {
        public static bool Send(string taskCode, string data)
        {
            try
            {
                // With a trailing slash on the base URL the task code is appended; without one it
                // replaces the last path segment.
                Uri uri = new Uri(new Uri(ConfigurationManager.AppSettings["MESServiceUrl"]), taskCode);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = "POST";
                string text = data.TrimStart();
                // Only the leading character is checked, so text starting with { after whitespace
                // is sent as JSON without being validated.
                request.ContentType = (text.StartsWith("{") || text.StartsWith("[") ? "application/json" : "text/plain") + "; charset=utf-8";
                byte[] body = Encoding.UTF8.GetBytes(data);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Integer division takes the hundreds digit, e.g. 204 / 100 = 2 counts as
                    // accepted.
                    return (int)response.StatusCode / 100 == 2;
                }
            }
            catch (WebException ex)
            {
                // MES 拒收（4xx/5xx）或连不上：未接收，原因记入 MES 日志
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.INFORM_MES);
                return false;
            }
        }
    }
}
