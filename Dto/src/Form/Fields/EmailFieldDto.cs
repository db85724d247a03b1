/*
 * An email form field; its constructor sets the Email field type.
 */
using System;
using Common.Form;

namespace Dto.Form.Fields {
    [Serializable()]
    public class EmailFieldDto : FormFieldDto
	{
		public EmailFieldDto(){
    		this.fieldType = FieldType.Email;
        }
	}
}
