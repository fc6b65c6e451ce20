// Stand-in for the OPC automation wrapper's server connection: connects to the in-memory server of
// that name (OPCMemoryServer) and holds the groups this client added.
using System.Collections;
using System.Collections.Generic;

namespace OPCAutomation
{
    public delegate void ServerShutDownEventHandler(string Reason);

    public class OPCServer
    {
        internal OPCMemoryServer Memory;

        /// <summary>
        /// The server is shutting down (OPCMemoryServer.ShutDown).
        /// </summary>
        public event ServerShutDownEventHandler ServerShutDown;

        public OPCGroups OPCGroups { get; private set; }

        /// <summary>
        /// Connects to the server named ProgID (Node, the server's machine, is not needed in memory).
        /// </summary>
        public void Connect(string ProgID, string Node)
        {
            Memory = OPCMemoryServer.Get(ProgID);
            OPCGroups = new OPCGroups(this);
            Memory.ShuttingDown += OnShutDown;
        }

        private void OnShutDown(string Reason)
        {
            ServerShutDown?.Invoke(Reason);
        }

        /// <summary>
        /// Removes this client's groups from the server: they get no more events.
        /// </summary>
        public void Disconnect()
        {
            foreach (OPCGroup group in OPCGroups)
            {
                Memory.RemoveGroup(group);
            }
            OPCGroups = new OPCGroups(this);
            Memory.ShuttingDown -= OnShutDown;
        }
    }

    public class OPCGroups : IEnumerable<OPCGroup>
    {
        private readonly OPCServer server;
        private readonly List<OPCGroup> groups = new List<OPCGroup>();

        internal OPCGroups(OPCServer server)
        {
            this.server = server;
        }

        public int Count
        {
            get { lock (groups) return groups.Count; }
        }

        public OPCGroup Add(string Name)
        {
            OPCGroup group = new OPCGroup(server.Memory, Name);
            lock (groups)
            {
                groups.Add(group);
            }
            server.Memory.AddGroup(group);
            return group;
        }

        public IEnumerator<OPCGroup> GetEnumerator()
        {
            lock (groups)
            {
                return new List<OPCGroup>(groups).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
