/*
 * An enum with no members; any value it holds is unnamed.
 */
using System;

namespace Common.Form
{
    [Serializable]
    public enum EntryItemType
    {
    }
}
