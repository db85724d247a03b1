using System;
using System.Collections.Generic;
using System.Linq;
using Dto;

namespace Service
{
    /// <summary>
    /// Referrers, kept whole; a customer names its referrer by the referrer's Id in ReferredBy.
    /// A new referrer gets the next record number.
    /// </summary>
    public class CustRefService
    {
        private const string Refs = "CustRef";

        public void Save(CustRefDto item, string op)
        {
            var all = DtoStore.All<CustRefDto>(Refs);
            var old = all.FirstOrDefault(r => r.Id == item.Id);
            item.RecordNo = old != null ? old.RecordNo : all.Count == 0 ? 1 : all.Max(r => r.RecordNo) + 1;
            item.CreatedAt = old == null ? DateTime.Now : old.CreatedAt;
            item.CreatedBy = old == null ? op : old.CreatedBy;
            item.UpdatedAt = DateTime.Now;
            item.UpdatedBy = op;
            DtoStore.Save(Refs, item);
        }

        public IList<CustRefDto> FindAll()
        {
            return DtoStore.All<CustRefDto>(Refs).OrderBy(r => r.RecordNo).ToList();
        }

        public void DeleteById(string id)
        {
            DtoStore.Delete<CustRefDto>(Refs, id);
        }
    }
}
