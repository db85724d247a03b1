/*
 * A form definition with a title, name, notes, version, publish flag and a list of typed fields.
 * AddField appends fields, numbering them and tagging them with the form id. getField and hasField
 * find fields by id, and getPageCount counts pages from the page breaks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Common.Form;
using Dto.Form.Fields;

namespace Dto.Form
{
    [Serializable()]
    public class MyFormDto : TrackableDto
    {
	    public String Title { get; set; }
	    public String Name { get; set; }
	    public String Notes { get; set; }
	    public String Version { get; set; }
	    public Boolean IsPublished { get; set; }
	    /// <summary>
	    /// Each XmlElement names one allowed runtime type. XmlSerializer therefore writes every
	    /// list item as an element named after its concrete class, with no wrapping list element,
	    /// and rebuilds the same subclass when reading.
	    /// </summary>
	    [XmlElement(typeof(ParagraphFieldDto))]
	    [XmlElement(typeof(SingleLineFieldDto))]
	    [XmlElement(typeof(DateTimeFieldDto))]
	    [XmlElement(typeof(DItemDto))]
	    [XmlElement(typeof(DropdownFieldDto))]
	    [XmlElement(typeof(EmailFieldDto))]
	    [XmlElement(typeof(MItemDto))]
	    [XmlElement(typeof(MultipleFieldDto))]
	    [XmlElement(typeof(NoteFieldDto))]
	    [XmlElement(typeof(PageBreakFieldDto))]
	    [XmlElement(typeof(PhoneFieldDto))]
	    [XmlElement(typeof(UrlFieldDto))]
	    [XmlElement(typeof(FileFieldDto))]
        public List<FormFieldDto> Fields { get; set; }

	    /// <summary>
	    /// Linear search returning the first field whose Id equals id, or null when Fields is null
	    /// or nothing matches.
	    /// </summary>
	    public FormFieldDto getField(String id){
		    if(this.Fields == null){
				return null;
			}
		    foreach (var f in this.Fields)
		    {
			    if(f.Id.Equals(id)){
					return f;
				}
		    }
		    return null;
	    }

	    public void AddField(FormFieldDto field) {
		    if(this.Fields == null){
				this.Fields = new List<FormFieldDto>();
			}
		    // The order is the count before adding, so the first field gets 0 and a third gets 2.
		    field.fieldOrder = this.Fields.Count;
		    field.FormId = this.Id;
		    field.newField = true;
		    this.Fields.Add(field);
	    }

	    public Boolean hasField(String fieldId){
		    if(this.Fields == null){
				return false;
			}
		    foreach (var f in this.Fields)
		    {
                if (f.Id.Equals(fieldId))
                {
		    		return true;
				}
		    }
		    return false;
	    }

	    public String Display{
		    get { return "[" + this.Name + "]" + this.Title; }
	    }
        public int getPageCount()
        {
            // A form with no page breaks has one page, and each PageBreak field adds one. Two
            // breaks give 3 pages, and a null Fields list gives 1.
            int pageCount = 1;
            if (this.Fields != null)
            {
                foreach (var fld in this.Fields)
                {
                    if (fld.fieldType.Equals(FieldType.PageBreak))
                    {
                        pageCount++;
                    }
                }
            }
            return pageCount;
        }
    }
}
