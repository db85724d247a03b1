/*
 * A date-and-time form field that splits its defaultValue string into a date part and a time part,
 * going by the string's length alone.
 */
using System;
using Common.Form;

namespace Dto.Form.Fields {
    [Serializable()]
    public class DateTimeFieldDto : FormFieldDto
	{
		public DateTimeFieldDto(){
    		this.fieldType = FieldType.DateTime;
        }
		public Boolean hasDate { get; set; }
		public Boolean hasTime { get; set; }

		/// <summary>
		/// Returns the first 10 characters when the default has at least 10. A 16-character value
		/// yields its first 10, and a 5-character value yields "".
		/// </summary>
		public string getDefaultDate(){
			if(this.defaultValue != null && this.defaultValue.Length >= 10){
				return this.defaultValue.Substring(0, 10);
			}else{
				return "";	
			}
		}

		/// <summary>
		/// Returns the last 5 characters only for lengths 16 or 5, so a 10-character date-only
		/// default yields "" here.
		/// </summary>
		public string getDefaultTime(){
			if(this.defaultValue != null && (this.defaultValue.Length == 16 || this.defaultValue.Length == 5)){
				return this.defaultValue.Substring(this.defaultValue.Length-5, 5);
			}else{
				return "";
			}
		}
	}
}
