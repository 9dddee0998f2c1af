using System;

namespace ObreRen
{
    /// <summary>
    /// A command a client may call on the server by name, with the arguments the client sent.
    /// </summary>
    public class RPC
    {
        public RPC(string name, Action<object[]> method)
        {
            Name = name;
            Method = method;
        }

        public string Name { get; private set; }

        public Action<object[]> Method { get; private set; }
    }
}
