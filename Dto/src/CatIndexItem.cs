/*
 * Serializable name, category type and detail entry for a category index.
 */
using System;

namespace Dto
{
	[Serializable]
	public class CatIndexItem 
	{
		public string Name {
			get;set;
		}
		
		public string CatType {
			get;set;
		}
		
		public string Detail {
			get;set;
		}
	}
}
