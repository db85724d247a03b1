/*
 * A file form field; its constructor sets the File field type.
 */
using System;

namespace Dto.Form.Fields {
    [Serializable()]
    public class FileFieldDto : FormFieldDto
	{
		public FileFieldDto(){
    		this.fieldType = Common.Form.FieldType.File;
        }
	}
}
