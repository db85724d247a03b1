/*
 * Wraps a NetObjectClient so callers can send events to the server at ServerIp and ServerPort
 * without managing the link themselves. Handlers added through the three public events are kept in
 * private delegate fields and copied onto each new client that Connect builds. SendEvent calls
 * Connect first, so a dropped link is reopened on the next send. When AutoLogin is set, SendEvent
 * also stamps the stored credentials onto non-login events before wrapping them in a NetObject.
 */
using System;
using NetSockets;
using AppEvent.Event;

namespace ConnProxy
{
    public class MyClientProxy
    {
        private string _id = null;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public MyClientProxy()
        {
            _id = Common.Util.ShortGuid.NewGuid().ToString();
        }

        public string ServerIp;
        public int ServerPort;
        public NetObjectClient client;
        public string ReconnUserName;
        public string ReconnPass;
        public string ProdVer;
        public bool AutoLogin = false;
        public int TimeOut = 300;
        public int ConnectWaitTimeOut=1;
        
        //for Asynch

        private NetReceivedEventHandler<NetObject> m_OnReceived;
        private NetConnectedEventHandler m_OnConnected;
        private NetDisconnectedEventHandler m_OnDisconnected;

        public bool IsConnected
        {
            get { return client != null && client.IsConnected; }
        }

        public bool Connect()
        {

            if (!IsConnected)
            {
                // A fresh client is built on each reconnect, and only the handlers stored at this
                // moment are attached to it, so handlers added after this point reach the next
                // client, not this one.
                client = new NetObjectClient();
                if (m_OnReceived != null)
                    client.OnReceived += new NetReceivedEventHandler<NetObject>(m_OnReceived);
                if (m_OnConnected != null)
                    client.OnConnected += new NetConnectedEventHandler(m_OnConnected);
                if (m_OnDisconnected != null)
                    client.OnDisconnected += new NetDisconnectedEventHandler(m_OnDisconnected);
                // The TryConnect result is returned as is; a failed attempt still leaves this new
                // client assigned to the field.
                bool connected = client.TryConnect(ServerIp, ServerPort);
                return connected;
            }
            else
                return true;
        }

        public void Disconnect()
        {
            if (IsConnected)
            {
                client.Disconnect();
            }
        }


        public void SendEvent(IGenericEvent evnt)
        {           
            // Connect returns true at once when a link is live; otherwise a failed attempt throws
            // instead of sending.
            if (!Connect())
                throw new Exception("Connection is not avalialbe");
            // Login events keep their own credentials; all other events get the stored reconnect
            // name, password and ProdVer.
            if (AutoLogin && (!evnt.getName().Equals(AccessEvent.Login)))
            {
                evnt.setLogiInfo(ReconnUserName, ReconnPass, ProdVer);
            }
            NetObject nobj = new NetObject();
            nobj.Name = evnt.getName();
            nobj.Object = evnt;
            client.Send(nobj); 
        }

        public event NetReceivedEventHandler<NetObject> OnReceived
        {
            add { m_OnReceived += value; }
            remove { m_OnReceived -= value; }
        }
        public event NetConnectedEventHandler OnConnected
        {
            add { m_OnConnected += value; }
            remove { m_OnConnected -= value; }
        }
        public event NetDisconnectedEventHandler OnDisconnected
        {
            add { m_OnDisconnected += value; }
            remove { m_OnDisconnected -= value; }
        }
    }
}
