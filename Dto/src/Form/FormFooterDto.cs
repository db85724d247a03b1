/*
 * A form footer holding one detail string, plus the id from its base.
 */
using System;

namespace Dto.Form
{
    [Serializable()]
    public class FormFooterDto : IdentifiableDto
    {
        public String detail { get; set; }
    }
}
