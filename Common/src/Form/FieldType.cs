/*
 * Twelve field kinds numbered 0 to 11 in declared order, so inserting one renumbers those after
 * it.
 */
using System;

namespace Common.Form
{
    [Serializable]
    public enum FieldType
    {
        DItem,
        DateTime,
        Dropdown,
        Email,
        File,
        Multiple,
        Note,
        PageBreak,
        Paragraph,
        Phone,
        SingleLine,
        Url
    }
}
