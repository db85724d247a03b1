/*
 * One option of a multiple-choice field, as listed in MultipleFieldDto.options, with isChecked
 * starting false.
 */
using System;
using FileHelpers;

namespace Dto.Form.Fields {
    [Serializable()]
    public class MItemDto : FormFieldDto
    {
		public MItemDto(){
			this.fieldType = Common.Form.FieldType.DItem;
			this.isChecked = false;
		}

		public Boolean isChecked { get; set; }
	}
}
