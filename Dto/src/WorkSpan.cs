using System;

namespace Dto
{
	/// <summary>
	/// Description of WorkSpan.
	/// </summary>
	[Serializable]
	public class WorkSpan 
	{
		/// <summary>
		/// A titled time span. Nothing here enforces that From comes before To.
		/// </summary>
		public string Title {
			get;set;
		}
		
		public DateTime From {
			get;set;
		}
		
		public DateTime To {
			get;set;
		}
	}
}
