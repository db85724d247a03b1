/*
 * Records one outgoing notification (sender, recipient, content, channel, event, optional iCal
 * text and send outcome) and builds a short summary label of it.
 */
using AppResource;
using Common;
using Common.Util;
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class BasicMessage : IdentifiableDto
    {
        #region required
        public String SourceId { get; set; }
        public String DestId { get; set; }
        public String DomainId { get; set; }
        public NotifyEventType EventType { get; set; }
        public String FromName { get; set; }
        public String From { get; set; }
        public String ToName { get; set; }
        public String To { get; set; }
        public String ReplyTo { get; set; }
        public String Title { get; set; }
        public String Content { get; set; }
        public DateTime TimeStamp { get; set; }
        public NotifyType MsgType { get; set; }
        public String ICal { get; set; }
        public String VenderId { get; set; }
        public String VenderName { get; set; }
        public Boolean IsSuccess { get; set; }
        public String SendResult { get; set; }
        #endregion

        #region non-json
        [JsonIgnore]
        public String ToDesc
        {
            get
            {
                // The label is built in three parts: a failure prefix only when IsSuccess is
                // false, then one wording for email and another for any other NotifyType, then the
                // event kind.
                String lab = IsSuccess ? "" : "[发送失败] ";

                if (MsgType.Equals(NotifyType.EMAIL))
                {
                    lab += "邮件通知: ";
                }
                else
                {
                    lab += "短信通知: ";
                }
                // Book, cancel and reminder events get their own wording; every other event type
                // falls through to the unknown label.
                if (EventType.Equals(NotifyEventType.BOOK))
                {
                    lab += "预约详情";
                }
                else if (EventType.Equals(NotifyEventType.CANCEL))
                {
                    lab += "预约取消";
                }
                else if (EventType.Equals(NotifyEventType.REMINDER))
                {
                    lab += "预约提醒";
                }
                else
                {
                    lab += "未知";
                }
                
                return lab;
            }
        }
        #endregion
    }
}
