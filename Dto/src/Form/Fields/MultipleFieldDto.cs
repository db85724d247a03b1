/*
 * A multiple-choice form field holding MItemDto options and a mode string, with a lookup from an
 * option Guid to that option's label.
 */
using System;
using System.Collections.Generic;

namespace Dto.Form.Fields {
    [Serializable()]
    public class MultipleFieldDto : FormFieldDto
    {
		public MultipleFieldDto(){
            this.fieldType = Common.Form.FieldType.Multiple;
		}

		public String mode { get; set; }
		public List<MItemDto> options { get; set; }

		/// <summary>
		/// Accepts the option Id in either ShortGuid text or standard Guid form, as
		/// DropdownFieldDto does. Returns the first matching label, or null.
		/// </summary>
		public String getOptionLabel(Guid optionId){
			if(options == null){
				return null;
			}
			foreach (var o in options)
			{
				Guid parsedId;
				if(new Common.Util.ShortGuid(optionId).ToString().Equals(o.Id) || (Guid.TryParse(o.Id, out parsedId) && parsedId.Equals(optionId))){
					return o.label;
				}
			}
			return null;
		}
	}
}
