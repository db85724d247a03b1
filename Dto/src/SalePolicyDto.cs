/*
 * Sales rule for points or discounts, limited by product and payment-type lists and an optional
 * date window. The Formula text drives the numbers: FormulaRate reads the bracketed value, and
 * GetPoints applies it as a percentage or a fixed amount.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Common;
using Dto;

namespace Dto
{
	/// <summary>
	/// Description of SalePolicyDto.
	/// </summary>
	public partial class SalePolicyDto : TrackableDto
	{
		public string Name {
			get;set;
		}
		
		public string Info {
			get;set;
		}
		
		public DateTime? StartFrom {
			get;set;
		}
		
		public DateTime? EndAt {
			get;set;
		}
		
		public bool IsEnabled {
			get;set;
		}

		/// <summary>
		/// 逗号分隔的字符串
		/// </summary>
		public string Products {
			get;set;
		}
		
		/// <summary>
		/// 支付方式
		/// </summary>
		public string PayTypes {
			get;set;
		}

		public Common.SalePolicyType PolicyType {
			get;set;
		}
		
		/// <summary>
		/// 公式；
		/// 以特定的语句描述规则是什么
		/// PCT[xx] 以金额的百分比计算
		/// ABS[xx] 固定点数赠送
		/// 例子： PCT[5]
		/// </summary>
		public string Formula {
			get;set;
		}

		public bool ForPoints {
			get {
				return PolicyType.Equals(Common.SalePolicyType.Points);
			}
		}
		public bool ForDiscount {
			get {
				return PolicyType.Equals(Common.SalePolicyType.Discount);
			}
		}
		
		public bool UsePct{
			get {
				// Formula must be non-null here, unlike in FormulaRate.
				return Formula.IndexOf("PCT") >= 0;
			}
		}
		
		public bool UseAbs {
			get {
				return Formula.IndexOf("ABS") >= 0;
			}
		}
		
		public decimal FormulaRate {
			get {
				decimal rate =0;
				if(!String.IsNullOrEmpty(Formula)) {
					int idx = Formula.IndexOf("PCT");
					if(idx >= 0) {
						// Skips the four characters PCT[ and reads up to the first ], so PCT[5]
						// gives 5. When both markers occur, the ABS value is read second and wins.
						string left = Formula.Substring(idx + 4);
						rate = Convert.ToDecimal(left.Substring(0, left.IndexOf(']')));
					}
					
					idx = Formula.IndexOf("ABS");
					if(idx >= 0) {
						string left = Formula.Substring(idx + 4);
						rate = Convert.ToDecimal(left.Substring(0, left.IndexOf(']')));
					}
				}
				return rate;
			}
		}
		
		/// <summary>
		/// 取得获得的积分
		/// </summary>
		/// <param name="amount">默认按照支付金额来计算</param>
		/// <returns></returns>
		public decimal GetPoints(decimal amount)
		{
			if(UsePct) {
				// With PCT[5] and an amount of 200 this returns 10; with ABS it returns the rate
				// whatever the amount.
				return amount * Convert.ToDecimal(FormulaRate) / 100;
			}else {
				return FormulaRate;
			}
		}
		
		public bool HasProduct(string id)
		{
			if(String.IsNullOrEmpty(Products)) {
				return false;
			}
			
			// An asterisk accepts every product. Otherwise ids are compared exactly against the
			// comma-split entries, with no trimming.
			if("*".Equals(Products)){
				return true;
			} else {
				if(Products.Split(',').Contains(id)) {
					return true;
				}
			}
			return false;
		}
		
		public bool HasPayType(string paytype)
		{
			// Same rules as HasProduct: empty means none, and an asterisk means all.
			if(String.IsNullOrEmpty(PayTypes)) {
				return false;
			}
			
			if("*".Equals(PayTypes)) {
				return true;
			} else {
				if(PayTypes.Split(',').Contains(paytype)) {
					return true;
				}
			}
			return false;
		}
	}
}
