/*
 * Reads and writes sale records through the DAO fields, which must be set before use. The two ways
 * to read a record or list finish in different places: the date and seller list goes through
 * baseQry and QryToItems to flat SaleRecordItem rows, which the export reuses. Lookups by id,
 * invoice, order item, product or client finish in toDto, which copies the tax items and stamps
 * the store id from the settings. createSaleRecord numbers and saves new records, and
 * CalculateCommission works out a seller's share from the resource's rate.
 */
using System;
using System.Collections.Generic;
using Dao;
using Dao.Generic;
using Dto;
using Dto.ie;
using Common.Util;
using Common;

namespace Service
{
    /// <summary>
    /// Stateless apart from the injected DAOs, so a single instance can serve every call.
    /// </summary>
    public class SaleRecordService : BaseService, ISaleRecordService
    {
        public ISaleRecordDao saleRecordDao { get; set; }
        public IResourceDao resourceDao { get; set; }
        public IAppSettingDao settingDao { get; set; }

        /// <summary>
        /// Dates are inclusive whole days on the creation time, as in BillingService.
        /// </summary>
        public IList<SaleRecordItem> getSaleItems(DateTime? startDate, DateTime? endDate, string soldById)
        {
            // The always-true "1=1" lets each optional filter below begin with "and", whichever of
            // them are present.
            string qry = baseQry + "where 1=1 ";
            if (startDate.HasValue)
            {
                qry += "and sr.CreatedAt >= :startDate ";
            }
            if (endDate.HasValue)
            {
                qry += "and sr.CreatedAt < :endDate ";
            }
            if (!String.IsNullOrEmpty(soldById))
            {
                qry += "and sr.SoldBy = :soldBy ";
            }
            qry += "order by sr.RecordNo";

            // Parameters are added under the same conditions as the clauses above, so every named
            // placeholder in qry has a value. Change the two blocks together.
            var paras = new Dictionary<string, object>();
            if (startDate.HasValue)
            {
                paras.Add("startDate", startDate.Value.Date);
            }
            if (endDate.HasValue)
            {
                // The end moves to the midnight after its day, so a time late on that day still
                // falls before the "<" bound.
                paras.Add("endDate", endDate.Value.Date.AddDays(1));
            }
            if (!String.IsNullOrEmpty(soldById))
            {
                paras.Add("soldBy", soldById);
            }
            return QryToItems(saleRecordDao.QueryList(qry, paras));
        }

        /// <summary>
        /// Runs in one unit of work so the lazy tax items can still be read.
        /// </summary>
        [UnitOfWork]
        public SaleRecordDto getSaleItemById(string id)
        {
            // Returns null for an unknown id instead of throwing, unlike the DtoStore Load used
            // elsewhere.
            SaleRecord s = saleRecordDao.Get(id);
            if (s == null) return null;
            return toDto(s, storeId());
        }

        public IList<SaleRecordDto> getSaleItemsByInvoiceId(string invoiceId)
        {
            return toDtos(saleRecordDao.FindByInvoiceId(invoiceId));
        }

        public SaleRecordDto getSaleItemByOrderItemId(string orderItemId)
        {
            // Null when no record is tied to the order item.
            SaleRecord s = saleRecordDao.FindByOrderItemId(orderItemId);
            if (s == null) return null;
            return toDto(s, storeId());
        }

        /// <summary>
        /// Numbers the records on from the highest RecordNo, stamps them with op and the current
        /// time, and writes the number and stamps back into the dtos; each dto's Id becomes the
        /// record's Id.
        /// </summary>
        [UnitOfWork]
        public void createSaleRecord(IList<SaleRecordDto> data, string op)
        {
            if (data == null) return;
            // Read once: records saved in this loop are not flushed yet, so max() would not see
            // them.
            int lastNo = saleRecordDao.getLastNo();
            foreach (SaleRecordDto dto in data)
            {
                // A record that already has its number is stored: an invoice of stored and new
                // records only links it.
                if (dto.RecordNo > 0) continue;
                lastNo++;
                // The Id has to be set before PopulateWith copies it, because the tax items below
                // take s.Id as their SaleRecordId.
                if (String.IsNullOrEmpty(dto.Id)) dto.NewId();
                dto.RecordNo = lastNo;
                dto.CreatedAt = DateTime.Now;
                dto.CreatedBy = op;
                SaleRecord s = new SaleRecord();
                s.PopulateWith(dto);
                // The entity always gets a list, even when the dto has no tax items, so it is
                // saved with an empty list rather than null.
                s.TaxItems = new List<SaleRecordTaxItem>();
                if (dto.TaxItems != null)
                {
                    foreach (SaleRecordTaxItemDto ti in dto.TaxItems)
                    {
                        SaleRecordTaxItem tii = new SaleRecordTaxItem();
                        tii.PopulateWith(ti);
                        tii.SaleRecordId = s.Id;
                        s.TaxItems.Add(tii);
                    }
                }
                saleRecordDao.Save(s);
                logger.Info("Sale record " + s.RecordNo + " is created.", s.Id, op);
            }
        }

        /// <summary>
        /// Hourly rates pay HourRate per hour of service, percentage rates pay HourRate percent of
        /// the fee, rounded to cents; fixed, daily or unknown rates and unknown resources give 0.
        /// </summary>
        public decimal CalculateCommission(string resourceId, decimal Fee, double serviceMinutes)
        {
            ResourceInfo r = resourceDao.Get(resourceId);
            if (r == null) return 0;
            string rateType = r.RateType;
            // All three hourly spellings count as hourly. A null or unlisted RateType matches none
            // of the branches and falls through to 0.
            if (ResourceRateType.HOURLY.ToString().Equals(rateType)
                || ResourceRateType.HOURLY_RATE.ToString().Equals(rateType)
                || ResourceRateType.Hourly.ToString().Equals(rateType))
            {
                // For example, an HourRate of 30 and 90 minutes gives 30 × 90 / 60 = 45.00.
                // Math.Round on a decimal rounds half to even, so 0.125 becomes 0.12.
                return Math.Round(r.HourRate * (decimal)serviceMinutes / 60, 2);
            }
            if (ResourceRateType.PERCENTAGE.ToString().Equals(rateType)
                || ResourceRateType.FEE_PERCENTAGE.ToString().Equals(rateType))
            {
                // HourRate holds the percentage here. For example, a Fee of 80 at 15 gives 12.00.
                return Math.Round(Fee * r.HourRate / 100, 2);
            }
            return 0;
        }

        /// <summary>
        /// Same records and range as getSaleItems; SoldBy carries the seller's name when known.
        /// </summary>
        public SaleRecordExport[] getSaleRecordForExport(DateTime? startDate, DateTime? endDate)
        {
            // Passing null for the seller drops the seller filter, so every seller's records in
            // the range are exported, in RecordNo order.
            IList<SaleRecordItem> items = getSaleItems(startDate, endDate, null);
            SaleRecordExport[] result = new SaleRecordExport[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                SaleRecordItem item = items[i];
                SaleRecordExport e = new SaleRecordExport();
                e.RecordNo = item.RecordNo;
                e.ProductName = item.ProductName;
                e.ProductInfo = item.ProductInfo;
                e.UnitPrice = item.UnitPrice;
                e.Qty = item.Qty;
                e.UnitCost = item.UnitCost;
                // A record with no CreatedAt keeps the default DateTime, and that is what gets
                // formatted here.
                e.TS = item.Timestamp.ToString("yyyy-MM-dd HH:mm:ss");
                // When the seller is not a resource, the raw SoldBy id is exported instead of a
                // name.
                e.SoldBy = String.IsNullOrEmpty(item.SoldByName) ? item.SoldBy : item.SoldByName;
                e.Commission = item.Commission;
                e.OrderId = item.OrderId;
                result[i] = e;
            }
            return result;
        }

        public IList<SaleRecordDto> getSaleItemByProductId(string prodId)
        {
            return toDtos(saleRecordDao.FindByProductId(prodId));
        }

        public String getBillableItemIds(String clientId)
        {
            // Returns an empty string when there is no client or nothing is left to bill.
            return String.Join(",", getBillableIdList(clientId));
        }

        [UnitOfWork]
        public IList<SaleRecordDto> getBillableItems(String clientId)
        {
            IList<SaleRecordDto> result = new List<SaleRecordDto>();
            // The store id is read once and reused for every record in the list.
            string venderId = storeId();
            foreach (string id in getBillableIdList(clientId))
            {
                // An id whose record can no longer be loaded is skipped and not reported.
                SaleRecord s = saleRecordDao.Get(id);
                if (s != null)
                    result.Add(toDto(s, venderId));
            }
            return result;
        }

        /// <summary>
        /// A client's sale records, by ClientId or through the appointment in OrderId, that no
        /// invoice line refers to (InvoiceLine.RefId, as InvoiceService checks).
        /// </summary>
        private IList<string> getBillableIdList(String clientId)
        {
            IList<string> ids = new List<string>();
            if (String.IsNullOrEmpty(clientId)) return ids;
            // The same clientId parameter is used both for direct records and for records reached
            // through the client's appointments.
            string qry = "select sr.Id from SaleRecord sr " +
                        "where (sr.ClientId = :clientId " +
                        "or sr.OrderId in (select a.Id from Appt a where a.ClientId = :clientId)) " +
                        "and not exists (select il.Id from InvoiceLine il where il.RefId = sr.Id) " +
                        "order by sr.RecordNo";
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("clientId", clientId);
            IList<object> list = saleRecordDao.QuerySingleColumn(qry, parms);
            if (list != null)
            {
                foreach (object o in list)
                    ids.Add(o as string);
            }
            return ids;
        }

        /// <summary>
        /// This version keeps one store and SALERECORD no store column: a record is the store's.
        /// </summary>
        private string storeId()
        {
            return settingDao.GetValue(SettingKey.VendorId.ToString());
        }

        private SaleRecordDto toDto(SaleRecord s, string venderId)
        {
            SaleRecordDto d = new SaleRecordDto();
            d.PopulateWith(s);
            // Every dto gets the store's configured id, because the record itself holds none.
            d.VenderId = venderId;
            // TaxItems is never null on the returned dto. A record without tax items gets an empty
            // list.
            d.TaxItems = new List<SaleRecordTaxItemDto>();
            if (s.TaxItems != null)
            {
                foreach (SaleRecordTaxItem ti in s.TaxItems)
                {
                    SaleRecordTaxItemDto tid = new SaleRecordTaxItemDto();
                    tid.PopulateWith(ti);
                    d.TaxItems.Add(tid);
                }
            }
            return d;
        }

        private IList<SaleRecordDto> toDtos(IList<SaleRecord> list)
        {
            IList<SaleRecordDto> result = new List<SaleRecordDto>();
            if (list != null)
            {
                // The settings are read only when there is a list to convert.
                string venderId = storeId();
                foreach (SaleRecord s in list)
                    result.Add(toDto(s, venderId));
            }
            return result;
        }

        private IList<SaleRecordItem> QryToItems(IList<object[]> qry)
        {
            IList<SaleRecordItem> items = new List<SaleRecordItem>();
            foreach (object[] row in qry)
            {
                SaleRecordItem item = new SaleRecordItem();
                item.Id = row[0] as string;
                // Convert turns a null column into 0, so RecordNo, the prices, Qty and Commission
                // read as 0 when empty.
                item.RecordNo = Convert.ToInt32(row[1]);
                item.ProductName = row[2] as string;
                item.ProductInfo = row[3] as string;
                item.OrderId = row[4] as string;
                item.UnitPrice = Convert.ToDecimal(row[5]);
                item.UnitCost = Convert.ToDecimal(row[6]);
                item.Qty = Convert.ToInt32(row[7]);
                item.SoldBy = row[8] as string;
                // "Last, First" like BillingService; left null when the seller is not a resource.
                if (row[9] != null || row[10] != null)
                    item.SoldByName = (row[9] as string) + ", " + row[10];
                item.Commission = Convert.ToDecimal(row[11]);
                if (row[12] != null)
                    item.Timestamp = (DateTime)row[12];
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Column order must match the indexes read in QryToItems.
        /// </summary>
        private string baseQry = "select "
                                + "sr.Id, "
                                + "sr.RecordNo, "
                                + "sr.ProductName, "
                                + "sr.ProductInfo, "
                                + "sr.OrderId, "
                                + "sr.UnitPrice, "
                                + "sr.UnitCost, "
                                + "sr.Qty, "
                                + "sr.SoldBy, "
                                + "r.LastName as SoldByLastName, "
                                + "r.FirstName as SoldByFirstName, "
                                + "sr.Commission, "
                                + "sr.CreatedAt "
                                + "from SaleRecord sr "
                                + "left join ResourceInfo r on r.Id = sr.SoldBy ";
    }
}
