using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 由代码自行定义的一个表
	/// </summary>
	[Serializable]
	public partial class ClientCaseFileDto : IdentifiableDto
	{
		public string ClientId {
			get;set;
		}
				
		/// <summary>
		/// 初诊日期
		/// </summary>
		public DateTime FirstVisitDate {
			get;set;
		}
		
		/// <summary>
		/// 客户年龄
		/// </summary>
		public int ClientAge {
			get;set;
		}
		
		/// <summary>
		/// 身份证
		/// </summary>
		public string IDCard  {
			get;set;
		}
		
		/// <summary>
		/// 职业
		/// </summary>
		public string Profession {
			get;set;
		}
		
		/// <summary>
		/// 工作单位
		/// </summary>
		public string Workplace {
			get;set;
		}
		
		/// <summary>
		/// 家庭地址
		/// </summary>
		public string HomeAddress {
			get;set;
		}
		
		/// <summary>
		/// 紧急联系人
		/// </summary>
		public string EmergencyPerson {
			get;set;
		}
		
		/// <summary>
		/// 紧急联系人的电话
		/// </summary>
		public string EmergencyPersonPhone {
			get;set;
		}
		
		/// <summary>
		/// 身高
		/// </summary>
		public float BodyHeight {
			get;set;
		}
		
		/// <summary>
		/// 体重
		/// </summary>
		public float BodyWeight {
			get;set;
		}
		
		/// <summary>
		/// 血压
		/// </summary>
		public string BloodPressure {
			get;set;
		}
		
		/// <summary>
		/// 患者怎么听说本机构的
		/// </summary>
		public string Source {
			get;set;
		}
		
		/// <summary>
		/// 既往病史
		/// </summary>
		public string PastMedicalHistory {
			get;set;
		}
		
		/// <summary>
		/// 是否进行过手术
		/// </summary>
		public bool HasSurgery {
			get;set;
		}
		
		/// <summary>
		/// 患病部位
		/// </summary>
		public string DiseaseLocation {
			get;set;
		}
		
		/// <summary>
		/// 患病或者手术时间
		/// </summary>
		public string MedicalDescDate {
			get;set;
		}
		
		/// <summary>
		/// 食物过敏史
		/// </summary>
		public string AllergiesFood {
			get;set;
		}
		
		public string SportInterval {
			get;set;
		}
		public string SportItem {
			get;set;
		}
		
		public String SportOtherItem {
			get;set;
		}
		
		public string GuardianName {
			get;set;
		}
		
		public string GuardianPhone {
			get;set;
		}
		
		public IList<DyProperty> DyPropertys {
			get;set;
		}
		
		/// <summary>
		/// Throws when DyPropertys is null. Each property produces one "label: value" line.
		/// </summary>
		public String DyPropertyStr {
			get {
				string s = "";
				foreach(DyProperty dp in DyPropertys) {
					s += dp.DisplayLabel + ": " + dp.FieldValue + "\r\n";
				}
				return s;
			}
		}
	}
}
