/*
 * A serializable class with no members, so its instances carry no data.
 */
using System;

namespace Common
{
    [Serializable]
    public class PageCriteria
    {
    }
}
