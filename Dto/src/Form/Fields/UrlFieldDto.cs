/*
 * A URL form field; its constructor sets the Url field type.
 */
using System;

namespace Dto.Form.Fields {
    [Serializable()]
    public class UrlFieldDto : FormFieldDto
	{
		public UrlFieldDto(){
    		this.fieldType = Common.Form.FieldType.Url;
        }
	}
}
