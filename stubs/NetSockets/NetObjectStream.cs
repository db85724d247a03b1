// Stand-in for NetSockets, which no package registry serves: one TCP connection carrying
// NetObjects. Each object goes as a 4-byte little-endian length and then UTF-8 JSON holding its
// Name, the type name of its Object and the Object itself.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NetSockets
{
    public class NetObjectStream
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified,
        };

        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly object sendLock = new object();

        public NetObjectStream(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
            EndPoint = client.Client.RemoteEndPoint;
        }

        public EndPoint EndPoint { get; private set; }

        /// <summary>
        /// False once the other side has closed the connection or it has been closed here.
        /// </summary>
        public bool IsActive
        {
            get
            {
                try
                {
                    Socket s = client.Client;
                    return s.Connected && !(s.Poll(0, SelectMode.SelectRead) && s.Available == 0);
                }
                catch (ObjectDisposedException)
                {
                    return false;
                }
            }
        }

        public void Send(NetObject obj)
        {
            var envelope = new JObject
            {
                { "Name", obj.Name },
                { "Type", obj.Object == null ? null : obj.Object.GetType().FullName + ", " + obj.Object.GetType().Assembly.GetName().Name },
                { "Object", obj.Object == null ? null : JToken.Parse(JsonConvert.SerializeObject(obj.Object, settings)) },
            };
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None));
            lock (sendLock)
            {
                stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
                stream.Write(body, 0, body.Length);
            }
        }

        /// <summary>
        /// The next object, or null when the connection has ended.
        /// </summary>
        public NetObject Receive()
        {
            byte[] length = ReadExactly(4);
            byte[] body = length == null ? null : ReadExactly(BitConverter.ToInt32(length, 0));
            if (body == null) return null;
            var envelope = JObject.Parse(Encoding.UTF8.GetString(body));
            var obj = new NetObject { Name = (string)envelope["Name"] };
            string typeName = (string)envelope["Type"];
            if (typeName != null)
            {
                Type type = Type.GetType(typeName, true);
                // Only the program's own events and data objects, and framework types, are made.
                if (!(type.Namespace.StartsWith("AppEvent") || type.Namespace.StartsWith("Dto") || type.Namespace.StartsWith("System")))
                    throw new InvalidDataException("Type not accepted: " + typeName);
                obj.Object = JsonConvert.DeserializeObject(envelope["Object"].ToString(), type, settings);
            }
            return obj;
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }

        public void Close()
        {
            client.Close();
        }
    }
}
