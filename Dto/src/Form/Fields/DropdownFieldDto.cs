/*
 * A dropdown form field holding DItemDto options; it reports whether any option is preselected and
 * maps an option Guid back to that option's label.
 */
using System;
using System.Collections.Generic;
using Common.Form;

namespace Dto.Form.Fields
{
    [Serializable()]
    public class DropdownFieldDto : FormFieldDto
	{
		public DropdownFieldDto()
		{
    		this.fieldType = FieldType.Dropdown;
        }
		public List<DItemDto> options { get; set; }

		/// <summary>
		/// True as soon as one option has isChecked set; false for a null or empty list.
		/// </summary>
		public Boolean hasDefault(){
			if(options == null){
				return false;
			}
			foreach (var p in options)
			{
				if(p.isChecked){
					return true;	
				}
			}
			return false;
		}

		public override String ToString()
		{
		    return "";
		}

		/// <summary>
		/// The option Id may be either the ShortGuid text of optionId or a standard Guid string
		/// that parses to the same value. Returns the first match's label, and null when nothing
		/// matches or options is null.
		/// </summary>
		public String getOptionLabel(Guid optionId){
			if(options == null){
				return null;
			}
			foreach (var o in options)
			{
				Guid parsed;
				if(new Common.Util.ShortGuid(optionId).ToString().Equals(o.Id) || (Guid.TryParse(o.Id, out parsed) && parsed == optionId)){
					return o.label;
				}
			}
			return null;
		}

	}
}
