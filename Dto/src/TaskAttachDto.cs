/*
 * Attaches an item, identified by id and type, to a task under a title.
 */
namespace Dto
{
	public partial class TaskAttachDto : IdentifiableDto
	{
		public string Title {
			get;set;
		}
		
		public string TaskId {
			get;set;
		}
		
		/// <summary>
		/// 条目关联的Id
		/// </summary>
		public string ItemId {
			get;set;
		}
		
		/// <summary>
		/// 条目的类型
		/// </summary>
		public string ItemType {
			get;set;
		}
	}
}
