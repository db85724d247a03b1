/*
 * A single-line text field; its constructor sets the SingleLine field type.
 */
using System;

namespace Dto.Form.Fields {
    [Serializable()]
    public class SingleLineFieldDto : FormFieldDto
	{
		public SingleLineFieldDto(){
    		this.fieldType = Common.Form.FieldType.SingleLine;
        }
	}
}
