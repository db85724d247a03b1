/*
 * Category tree node with code, name, parent id, lock flag, type and detail. Parents is a plain
 * field for a loaded ancestor list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dto
{
	[Serializable]
	public partial class CatItemDto : TrackableDto
	{
		/// <summary>
		/// 项目编码
		/// </summary>
		public String Code {
			get;set;
		}
		
		/// <summary>
		/// 条目名
		/// </summary>
		public string Name {
			get;set;
		}
		
		/// <summary>
		/// 父级别
		/// </summary>
		public string ParentId {
			get;set;
		}
		
		public bool IsLocked {
			get;set;
		}
		
		/// <summary>
		/// Keyword 或者 数据分类来源
		/// </summary>
		public String CatType {
			get;set;
		}
		
		public string Detail {
			get;set;
		}
		
		public string Label {
			get {
				string label = Name;
				// The code prefixes the name only when present, so code A1 and name Tea give [A1]
				// Tea.
				if(String.IsNullOrEmpty(Code)) {
					return label;
				}
				return "[" + Code  + "] " + label;
			}
		}
		
		public IList<CatItemDto> Parents;
	}
}
