/*
 * Serializable ticket carrying sender details, a title and a message.
 */
using System;
using Newtonsoft.Json;

namespace RemoteDto
{
    [Serializable]
    public class SupportTicketDto : TrackableDto
    {
        public string Sender {get;set;}
        public string SenderEmail {get;set;}
        public string Msg {get;set;}
        public string Title {get;set;}

        /// <summary>
        /// Left out of JSON; a Msg of 30 or more characters becomes its first 30 plus "...", so
        /// exactly 30 also gets the ellipsis, while null or shorter text is returned unchanged.
        /// </summary>
        [JsonIgnore]
        public string MsgShort { get {
            if(Msg != null && Msg.Length >= 30)
                return Msg.Substring(0,30) + "...";
            else
                return Msg;
        }}
    }
}
