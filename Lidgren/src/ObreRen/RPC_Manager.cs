using System.Collections.Generic;

namespace ObreRen
{
    /// <summary>
    /// The server's RPCs by name.
    /// </summary>
    public class RPC_Manager
    {
        private readonly Dictionary<string, RPC> _rpcs = new Dictionary<string, RPC>();

        public void Add(RPC rpc)
        {
            lock (_rpcs)
                _rpcs[rpc.Name] = rpc;
        }

        public void Remove(RPC rpc)
        {
            lock (_rpcs)
                _rpcs.Remove(rpc.Name);
        }

        /// <summary>
        /// Runs the RPC of that name; false when there is none.
        /// </summary>
        public bool Execute(string name, object[] args)
        {
            RPC rpc;
            lock (_rpcs)
                if (name == null || !_rpcs.TryGetValue(name, out rpc))
                    return false;
            rpc.Method(args);
            return true;
        }
    }
}
