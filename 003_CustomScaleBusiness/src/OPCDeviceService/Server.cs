/*
 * Opens one OPC automation connection from a Device.Server setting and forwards the server's
 * ShutDown through OPCServerShutDown. It then records itself in the static Current, which the
 * PLC-request handshake reads, so Current is always the last Server constructed successfully.
 */
using OPCAutomation;

namespace OPCDeviceService
{
    /// <summary>
    /// OPC服务连接：按配置连接OPC服务
    /// </summary>
    public class Server
    {
        public delegate void OPCServerShutDownEventHandler(string Reason);

        /// <summary>
        /// OPC服务关闭（由 MyServer.ServerShutDown 转发）
        /// </summary>
        public event OPCServerShutDownEventHandler OPCServerShutDown;

        /// <summary>
        /// 最近连接的OPC服务（PLC请求交握只给名称，挂在这个服务上）
        /// </summary>
        public static Server Current { get; private set; }

        public OPCServer MyServer { get; private set; }

        /// <summary>
        /// 连接所用的配置
        /// </summary>
        public Device.Server Setting { get; private set; }

        public Server(Device.Server setting)
        {
            Setting = setting;
            MyServer = new OPCServer();
            // Connect runs before the shutdown handler is attached and before Current is set, so
            // if it throws, Current keeps its previous value.
            MyServer.Connect(setting.ServerName, setting.ServerIP);
            MyServer.ServerShutDown += (string Reason) =>
            {
                if (OPCServerShutDown != null)
                {
                    OPCServerShutDown(Reason);
                }
            };
            Current = this;
        }
    }
}
