/*
 * System-level settings holding a list of IP address strings in BandIpList.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 描述系统级别的参数
	/// </summary>
	[Serializable]
	public partial class SysCfg : IdentifiableDto
	{
		public List<string> BandIpList {
			get;set;
		}
	}
}
