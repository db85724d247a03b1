/*
 * A note form field carrying a mode, a header and message text under the Note field type.
 */
using System;

namespace Dto.Form.Fields {
    [Serializable()]
    public class NoteFieldDto : FormFieldDto
	{
		public NoteFieldDto(){
    		this.fieldType = Common.Form.FieldType.Note;
        }
		public String mode { get; set; }
		public String header { get; set; }
		public String msg { get; set; }
    }
}
