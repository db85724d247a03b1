using System;

namespace Dto
{
	
	[Serializable]
	public partial class GeneralMsgTmpl 
	{
		public string Title {
			get;set;
		}

		/// <summary>
		/// 模板，由系统定义
		/// 1. 可以使用的变量
		///   @%Phone% 客户手机
		///   @%Content% 消息内容
		///   @%EventTime% 触发时间
		///   @%Vender% 诊所个体的短名称
		///   @%Client%  客户的称谓，不带编号 
		///   @%Appt% 规范化的预约内容【器械】+【时间】+【分店】
		///   @%ClientNo% 	客户的编号
		///   @%InvoiceNo% 发票的编号
		///   @%Balance%  发票的余额
		///   @%PointVal% 积分值
		///   @%SendTime% 发送时间
		///   @%CustLevel% 客户级别名称
		///   @%CustLevelRemind% 客户级别的提醒
		///   @%Desc% 任务内容
		///   @%DueDate% 任务截止日期
		///   @%SendBy% 唯一编码
		/// </summary>
		public string Tmpl {
			get;set;
		}
	}
}
