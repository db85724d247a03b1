using System;
using System.Collections.Generic;
using System.Linq;
using Dto;

namespace Service
{
    /// <summary>
    /// Payouts (money paid out of a store). A new payout gets the next record number.
    /// </summary>
    public class PayoutService
    {
        private const string Payouts = "Payout";

        public IAppMainService mainService { get; set; }

        public void Save(PayoutDto item, string op)
        {
            var all = DtoStore.All<PayoutDto>(Payouts);
            var old = all.FirstOrDefault(p => p.Id == item.Id);
            item.RecordNo = old != null ? old.RecordNo : all.Count == 0 ? 1 : all.Max(p => p.RecordNo) + 1;
            item.CreatedAt = old == null ? DateTime.Now : old.CreatedAt;
            item.CreatedBy = old == null ? op : old.CreatedBy;
            item.UpdatedAt = DateTime.Now;
            item.UpdatedBy = op;
            DtoStore.Save(Payouts, item);
        }

        /// <summary>
        /// The payouts of a store (all when venderId is empty) paid within the dates given, newest
        /// first.
        /// </summary>
        public IList<PayoutDto> FindItems(string venderId, DateTime? start, DateTime? end)
        {
            VenderCfgDto vender = mainService.getVenderCfg();
            return DtoStore.All<PayoutDto>(Payouts)
                .Where(p => string.IsNullOrEmpty(venderId) || venderId == p.VenderId)
                .Where(p => (start == null || p.PayoutDate >= start) && (end == null || p.PayoutDate < end))
                .OrderByDescending(p => p.PayoutDate).Select(p => Named(p, vender)).ToList();
        }

        public PayoutDto FindById(string id)
        {
            return Named(DtoStore.Get<PayoutDto>(Payouts, id), mainService.getVenderCfg());
        }

        public void DeleteById(string id)
        {
            DtoStore.Delete<PayoutDto>(Payouts, id);
        }

        /// <summary>
        /// This version keeps one store: its name is the payout's store name.
        /// </summary>
        private static PayoutDto Named(PayoutDto item, VenderCfgDto vender)
        {
            if (item != null)
            {
                item.VenderName = vender != null && vender.Id == item.VenderId ? vender.Name : item.VenderName;
            }
            return item;
        }
    }
}
