/*
 * Queued item naming a job config and an item id, with a name and creation time.
 */
using System;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 服务启动引擎时，会扫描MyQueueDto，所有需要执行的对象，将会被创建为Task
	/// </summary>
	public partial class MyQueueDto : IdentifiableDto
	{
		public string Name {
			get;set;
		}
		
		public string ItemId {
			get;set;
		}
		
		public DateTime CreatedAt {
			get;set;
		}
		
		public string JobCfgId {
			get;set;
		}
	}
}
