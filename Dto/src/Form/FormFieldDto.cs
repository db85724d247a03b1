/*
 * Base data shared by every kind of form field. Subclass constructors set fieldType after this
 * constructor presets newField to false and fieldWidth to "span6".
 */
using System;
using Common.Form;

namespace Dto.Form
{
    [Serializable()]
    public class FormFieldDto: IdentifiableDto
    {
	    public FormFieldDto(){
            newField = false;
            fieldWidth = "span6";
	    }
	    public Int32 fieldOrder { get; set; }
        public String FormId { get; set; }
        public FieldType fieldType { get; set; }
        public String label { get; set; }
        public String defaultValue { get; set; }
        public Boolean required { get; set; }
        public String help { get; set; }
        public String fieldWidth { get; set; }
        public String Name { get; set; }
        /// <summary>
        /// Set to true by MyFormDto.AddField for every field added through it.
        /// </summary>
        public Boolean newField { get; set; }
    }
}
