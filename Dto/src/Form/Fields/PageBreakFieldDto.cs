/*
 * A page-break form field; MyFormDto.getPageCount counts each one as the start of another page.
 */
using System;
using Common.Form;

namespace Dto.Form.Fields {
    [Serializable()]
    public class PageBreakFieldDto : FormFieldDto
	{
		public PageBreakFieldDto(){
    		this.fieldType = FieldType.PageBreak;
        }
	}
}
