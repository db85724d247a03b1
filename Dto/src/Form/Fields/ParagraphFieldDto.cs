/*
 * A multi-line text field with length limits and an input height, all integers that stay 0 unless
 * set.
 */
using System;
using Common.Form;

namespace Dto.Form.Fields {
    [Serializable()]
    public class ParagraphFieldDto : FormFieldDto
	{
		public ParagraphFieldDto(){
    		this.fieldType = FieldType.Paragraph;
        }
		public Int32 minlength { get; set; }
		public Int32 maxlength { get; set; }
		public Int32 inputHeight { get; set; }
	}
}
