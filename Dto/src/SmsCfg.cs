/*
 * Notification service settings with URL, token, priority, and message templates keyed by the
 * NotifyEventType name.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Common;

namespace Dto
{
	/// <summary>
	/// 通知功能的配置信息
	/// </summary>
	[Serializable]
	public partial class SmsCfg
	{
		public string ServerUrl {
			get;set;
		}
		
		public string Token {
			get;
			set;
		}

		public int Priority {
			get;set;
		}
		
		/// <summary>
		/// Key ==> NotifyEventType
		/// </summary>
		public Dictionary<string, GeneralMsgTmpl> MsgTmpls {
			get;set;
		}
		
		public GeneralMsgTmpl getMsgTmpl(NotifyEventType evnt) {
			// Never returns null: a missing dictionary or key yields a new empty template.
			if(MsgTmpls == null) {
				return new GeneralMsgTmpl();
			}
			
			if(MsgTmpls.ContainsKey(Convert.ToString(evnt))) {
				return MsgTmpls[Convert.ToString(evnt)];
			} else {
				return new GeneralMsgTmpl();
			}
		}
		
		public void setMsgTmpl(NotifyEventType evnt, GeneralMsgTmpl tmpl) {
			if(MsgTmpls == null) {
				MsgTmpls = new Dictionary<string, GeneralMsgTmpl>();
			}
			
			// Removing first lets Add replace an existing template instead of throwing on a
			// duplicate key.
			MsgTmpls.Remove(Convert.ToString(evnt));
			MsgTmpls.Add(Convert.ToString(evnt), tmpl);
		}
	}
}
