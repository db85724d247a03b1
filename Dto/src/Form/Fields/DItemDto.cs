/*
 * One option of a dropdown field; isChecked starts false and marks the option that
 * DropdownFieldDto.hasDefault looks for.
 */
using System;

namespace Dto.Form.Fields {
    [Serializable()]
    public class DItemDto : FormFieldDto
    {
		public DItemDto(){
			this.fieldType = Common.Form.FieldType.DItem;
			this.isChecked = false;
		}

		public Boolean isChecked { get; set; }
	}
}
