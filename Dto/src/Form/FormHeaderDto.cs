/*
 * A form header with a title, an image URL, an image link and detail text.
 */
using System;

namespace Dto.Form
{
    [Serializable()]
    public class FormHeaderDto : IdentifiableDto
    {
        public String Title { get; set; }
        public String ImgUrl { get; set; }
        public String ImgLink { get; set; }
        public String Details { get; set; }
    }
}
