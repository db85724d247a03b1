/*
 * Holds per-domain notification settings. NotifyTypeCfg records which NotifyEventType values
 * trigger automatic notices. EmailCfg carries the SMTP sender settings and one message template
 * per event. Both key their dictionaries by the enum value's ToString() name, so the add, remove,
 * check, get and set methods all look up events the same way. Each dictionary is created on first
 * write and is treated as empty while null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace Dto {
    [Serializable]
    public class NotifyTypeCfg {

        public Dictionary<string, string> CfgEntries { get; set; }

        /// <summary>
        /// Stores the event name as both key and value. A second call for the same event leaves the
        /// entry unchanged.
        /// </summary>
        public void AddAutoNotify(NotifyEventType type) {
            if(CfgEntries == null)
                 CfgEntries = new Dictionary<string, string>();

            if(!CfgEntries.Keys.Contains<string>(type.ToString()))
                CfgEntries.Add(type.ToString(), type.ToString());
         }

        /// <summary>
        /// Does nothing when the dictionary was never created or the event is absent.
        /// </summary>
        public void RemoveAutoNotify(NotifyEventType type) {
            if(CfgEntries == null)
                return;

            if(CfgEntries.Keys.Contains(type.ToString()))
                CfgEntries.Remove(type.ToString());
        }

        public bool HasAutoNotify(NotifyEventType evnt) {
            return (CfgEntries!= null && CfgEntries.Keys.Contains(evnt.ToString()));
        }
    }

    [Serializable]
    public class EmailCfg {

        public string SenderName { get; set; }
        public string SenderEmail { get; set; }
        public string ReplyEmail { get; set; }
        public bool IsEnabled { get; set; }
        public bool UseHtml { get; set; }
        public string SmtpServer { get; set; }
        public string SmtpPort { get; set; }
        public string SmtpAccount { get; set; }
        public string SmtpPass { get; set; }
        public bool UseSSL { get; set; }

        public Dictionary<string,GeneralMsgTmpl> MsgTmpls {
            get;
            set;
        }

        /// <summary>
        /// Never returns null. A missing dictionary or a missing event yields a fresh empty
        /// template, and that template is not stored back.
        /// </summary>
        public GeneralMsgTmpl getMsgTmpl(NotifyEventType evnt) {
            if(MsgTmpls == null)
                return new GeneralMsgTmpl();

            if(MsgTmpls.ContainsKey(evnt.ToString()))
                return MsgTmpls[evnt.ToString()];
            else
                return new GeneralMsgTmpl();
        }

        public void setMsgTmpl(NotifyEventType evnt, GeneralMsgTmpl tmpl) {
            if(MsgTmpls == null)
                MsgTmpls = new Dictionary<string, GeneralMsgTmpl>();

            // Removing first turns this into a replace, since Dictionary.Add throws on an existing
            // key.
            MsgTmpls.Remove(evnt.ToString());
            MsgTmpls.Add(evnt.ToString(), tmpl);
        }
    }
}
