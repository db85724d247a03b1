/*
 * Declares adding a track entry for an IdentifiableDto with a comment, and listing entries by
 * type.
 */
using Dto;
using System;
using System.Collections.Generic;

namespace Service
{
    public interface ITrackItemService
    {
        void addTrackItem(IdentifiableDto item, String comment, string op);

        IList<AppTrackItem> getTrackItemsByType(String type);
    }
}
