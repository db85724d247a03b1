// Stand-in for NetSockets, which no package registry serves: the objects, events and delegates
// the server window and the connection proxy use. See NetObjectStream.cs for the wire format.
using System;

namespace NetSockets
{
    [Serializable]
    public class NetObject
    {
        public string Name { get; set; }
        public object Object { get; set; }
    }

    public enum NetEchoMode
    {
        None,
        EchoAll,
        EchoAllExceptSender,
        EchoSender
    }

    public class NetClientEventArgs : EventArgs
    {
        public Guid Guid { get; set; }
    }

    public class NetStartedEventArgs : EventArgs { }
    public class NetStoppedEventArgs : EventArgs { }
    public class NetConnectedEventArgs : EventArgs { }
    public class NetDisconnectedEventArgs : EventArgs { }
    public class NetClientConnectedEventArgs : NetClientEventArgs { }
    public class NetClientAcceptedEventArgs : NetClientEventArgs { }
    public class NetClientRejectedEventArgs : NetClientEventArgs { }
    public class NetClientDisconnectedEventArgs : NetClientEventArgs { }

    public class NetClientReceivedEventArgs<T> : NetClientEventArgs
    {
        public T Data { get; set; }
    }

    public class NetReceivedEventArgs<T> : EventArgs
    {
        public T Data { get; set; }
    }

    public delegate void NetStartedEventHandler(object sender, NetStartedEventArgs e);
    public delegate void NetStoppedEventHandler(object sender, NetStoppedEventArgs e);
    public delegate void NetConnectedEventHandler(object sender, NetConnectedEventArgs e);
    public delegate void NetDisconnectedEventHandler(object sender, NetDisconnectedEventArgs e);
    public delegate void NetClientConnectedEventHandler(object sender, NetClientConnectedEventArgs e);
    public delegate void NetClientAcceptedEventHandler(object sender, NetClientAcceptedEventArgs e);
    public delegate void NetClientRejectedEventHandler(object sender, NetClientRejectedEventArgs e);
    public delegate void NetClientDisconnectedEventHandler(object sender, NetClientDisconnectedEventArgs e);
    public delegate void NetClientReceivedEventHandler<T>(object sender, NetClientReceivedEventArgs<T> e);
    public delegate void NetReceivedEventHandler<T>(object sender, NetReceivedEventArgs<T> e);
}
