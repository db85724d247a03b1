/*
 * Serializable holder for an ad's image source, text, link URL and tooltip.
 */
using System;

namespace Dto
{
	[Serializable]
	public class AdItem 
	{
		public string ImgSource {
			get; set;
		}
		
		public string TextStr {
			get;set;
		}
		
		public string Url {
			get;set;
		}
		public string ToolTip {
			get;set;
		}
	}
}
