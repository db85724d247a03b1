/*
 * Links one category id to one item id.
 */
namespace Dto
{
	public partial class CatHookDto : IdentifiableDto
	{
		public string CatId {
			get;set;
		}
		public string ItemId {
			get;set;
		}
	}
}
