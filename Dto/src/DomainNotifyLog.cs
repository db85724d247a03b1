/*
 * Records one sent notification: the destination id and text, the domain, the send time, the
 * triggering NotifyEventType and the NotifyType used.
 */
using System;
using Common;

namespace Dto {
    [Serializable]
    public class DomainNotifyLog :IdentifiableDto {
        public string DestId { get; set; }

        public string DestStr { get; set; }

        public string DomainId { get; set; }

        public DateTime SentDate { get; set; }

        public NotifyEventType EventType { get; set; }

        public NotifyType MsgType { get; set; }
        
    }
}
