using System;
using System.Collections.Generic;
using System.Linq;
using Common.Util;
using Dto;

namespace Service
{
    /// <summary>
    /// Goods-received and goods-returned slips. A slip waits until it is posted (merged in), which
    /// puts its quantities into the stock of its products, or voided, which it cannot come back
    /// from; either way it can no longer be changed. The product table holds no stock of its own,
    /// so a product's stock is what its posted slips add up to.
    /// </summary>
    public class InventoryService
    {
        private const string Slips = "InventoryTransaction";

        /// <summary>
        /// A new slip gets the next record number.
        /// </summary>
        public void Save(InventoryTransactionDto slip, string op)
        {
            var all = DtoStore.All<InventoryTransactionDto>(Slips);
            var old = all.FirstOrDefault(s => s.Id == slip.Id);
            if (old == null)
            {
                slip.RecordNo = all.Count == 0 ? 1 : all.Max(s => s.RecordNo) + 1;
                slip.CreatedAt = DateTime.Now;
                slip.CreatedBy = slip.CreatedBy ?? op;
            }
            else
            {
                CheckOpen(old);
                slip.RecordNo = old.RecordNo;
                slip.CreatedAt = old.CreatedAt;
            }
            slip.UpdatedAt = DateTime.Now;
            DtoStore.Save(Slips, slip);
        }

        public InventoryTransactionDto FindById(string id)
        {
            return DtoStore.Load<InventoryTransactionDto>(Slips, id);
        }

        public void Void(string id, string op)
        {
            var slip = FindById(id);
            CheckOpen(slip);
            slip.IsVoid = true;
            slip.UpdatedAt = DateTime.Now;
            slip.UpdatedBy = op;
            DtoStore.Save(Slips, slip);
        }

        /// <summary>
        /// Posts the slip: its date and user are the ones the list shows as posted at and by.
        /// </summary>
        public void MergeIn(string id, string op)
        {
            var slip = FindById(id);
            CheckOpen(slip);
            slip.IsMerged = true;
            slip.UpdatedAt = DateTime.Now;
            slip.UpdatedBy = op;
            DtoStore.Save(Slips, slip);
        }

        private static void CheckOpen(InventoryTransactionDto slip)
        {
            if (slip.IsVoid || slip.IsMerged)
            {
                throw new Exception("Slip [" + slip.RecordNo + "] is " + (slip.IsVoid ? "void" : "posted") + " and can no longer be changed");
            }
        }

        /// <summary>
        /// Every slip, newest record number first.
        /// </summary>
        public IList<InventoryTransactionListItem> FindAll()
        {
            return DtoStore.All<InventoryTransactionDto>(Slips).OrderByDescending(s => s.RecordNo)
                .Select(s => s.TranslateTo<InventoryTransactionListItem>()).ToList();
        }

        public IList<string> FindProviders()
        {
            return Distinct(s => s.Provider);
        }

        public IList<string> FindWarehouses()
        {
            return Distinct(s => s.Warehouse);
        }

        private IList<string> Distinct(Func<InventoryTransactionDto, string> field)
        {
            return DtoStore.All<InventoryTransactionDto>(Slips).Select(field)
                .Where(v => !string.IsNullOrEmpty(v)).Distinct().OrderBy(v => v).ToList();
        }

        /// <summary>
        /// Sets each product's Quantity from the posted slips (a receipt adds, a return takes
        /// away) and MergedInAt/MergedInBy from the last slip posted with it.
        /// </summary>
        public void FillStock(IEnumerable<MyProductDto> prods)
        {
            if (prods == null) return;
            var posted = DtoStore.All<InventoryTransactionDto>(Slips).Where(s => s.IsMerged && !s.IsVoid && s.Items != null)
                .OrderBy(s => s.UpdatedAt).ToList();
            foreach (var prod in prods.Where(p => p != null))
            {
                prod.Quantity = 0;
                foreach (var slip in posted.Where(s => s.Items.Any(i => i.ProdId == prod.Id)))
                {
                    prod.Quantity += slip.Items.Where(i => i.ProdId == prod.Id).Sum(i => slip.IsReceive ? i.Quantity : -i.Quantity);
                    prod.MergedInAt = slip.UpdatedAt;
                    prod.MergedInBy = slip.UpdatedBy;
                }
            }
        }
    }
}
