/*
 * Provides two wire formats. NetObj is an envelope that records a payload's full type name and its
 * JSON text, plus user, token, message, error code and start and end times. NetObjUtil instead
 * writes a serializable object as base64 of BinaryFormatter bytes and reads such text back as an
 * event or a result. JSON from NetObj.Data is not base64, so it does not go through NetObjUtil's
 * readers.
 */
using Common;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace RemoteAppEvent
{
    [Serializable]
    public class NetObj
    {
        public string _payloadName { get; set; }
        public string PayloadName { get { return _payloadName; } }
        public bool Success { get; set; }
        public string Data { get; set; }
        public string UserName { get; set; }
        public string Token { get; set; }
        public string Msg { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        /// <summary>
        /// Elapsed time derived on each read. For example, a Start of 10:00:00.000 and an End of
        /// 10:00:01.250 give 1250. If End is before Start, the value is negative.
        /// </summary>
        public double ms { get { return End.Subtract(Start).TotalMilliseconds; } }
        public ErrCode ErrorCode { get; set; }

        /// <summary>
        /// Sets _payloadName from the runtime type's FullName and Data from its JSON. A null obj
        /// throws NullReferenceException at GetType before anything is written.
        /// </summary>
        public void encodePayload(Object obj)
        {
            _payloadName = obj.GetType().FullName;
            this.Data = JsonConvert.SerializeObject(obj, new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            });
        }
    }

    public class NetObjUtil
    {
        public String Msg { get; set; }
        /// <summary>
        /// Returns null for null input. Otherwise the object and everything it references must be
        /// marked [Serializable], or BinaryFormatter throws a SerializationException that is not
        /// caught here.
        /// </summary>
        public string encodePayload(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            using (var m = new MemoryStream())
            {
                BinaryFormatter f = new BinaryFormatter();
                f.Serialize(m, obj);
                return Convert.ToBase64String(m.ToArray());
            }
        }
        public RemoteAppEvent.Event.IGenericEvent parseToEvent(String data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            // Convert.FromBase64String runs outside the try, so text that is not base64 throws
            // FormatException. Only failures while deserializing or casting return null.
            using (var m = new MemoryStream(Convert.FromBase64String(data)))
            {
                BinaryFormatter f = new BinaryFormatter();
                try
                {
                    return (RemoteAppEvent.Event.IGenericEvent) f.Deserialize(m);
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }

        public RemoteAppEvent.Event.IEventResult parseToResult(String data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            // Decodes the same way as parseToEvent but casts to IEventResult, so a serialized
            // event fails the cast and yields null.
            using (var m = new MemoryStream(Convert.FromBase64String(data)))
            {
                BinaryFormatter f = new BinaryFormatter();
                try
                {
                    return (RemoteAppEvent.Event.IEventResult) f.Deserialize(m);
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }
    }
}
