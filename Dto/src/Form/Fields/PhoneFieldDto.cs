/*
 * A phone form field with separate default number, area and country parts. By default the area
 * part is needed and the country part is not.
 */
using System;
using Common.Form;

namespace Dto.Form.Fields {
    [Serializable()]
    public class PhoneFieldDto : FormFieldDto
	{
		public PhoneFieldDto(){
    		this.fieldType = FieldType.Phone;
    		this.needArea = true;
    		this.needCountry = false;
        }
		public String defaultNo { get; set; }
		public String defaultArea { get; set; }
		public String defaultCountry { get; set; }
		public Boolean needArea { get; set; }
		public Boolean needCountry { get; set; }
    }
}
