namespace Dto
{
	public partial class EntityTagDto : IdentifiableDto
	{
		/// <summary>
		/// 条目的ID
		/// </summary>
		public string ItemId {
			get;set;
		}
		
		/// <summary>
		/// 标签
		/// </summary>
		public string Tag {
			// One record per item and tag. ItemType tells which kind of entity ItemId points to.
			get;set;
		}
		
		/// <summary>
		/// 客户，任务
		/// </summary>
		public string ItemType {
			get;set;
		}
	}
}
