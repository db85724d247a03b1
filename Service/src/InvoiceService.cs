/*
 * Reads, creates and deletes invoices whose lines point at sale records through each line's RefId.
 * The lookups by ref id and by order id first resolve an invoice id, and findByInvoiceId and
 * findByInvoiceNo then copy the header, its lines and each line's tax items into DTOs. Creating
 * from sale record ids builds an InvoiceDto with one line per record, then passes it to the DTO
 * overload, which numbers it, saves the header and saves each line. Deleting removes tax items,
 * lines and the header in that order, then records a tracking item. The DAOs and services are
 * injected through public properties and must be set before the methods that use them run.
 */
using Common;
using Common.Util;
using Dao;
using Dao.Generic;
using Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Service
{
    public class InvoiceService : IInvoiceService
    {
        public IAppSettingDao settingDao { get; set; }
        public IInvoiceDao invoiceDao { get; set; }
        public IInvoiceLineDao invoiceLineDao { get; set; }

        /// <summary>
        /// saleService supplies the sale records that become lines, apptService supplies the client
        /// for createNewInvoice, and trackItemService records deletions.
        /// </summary>
        public ISaleRecordService saleService { get; set; }
        public IApptService apptService { get; set; }
        public IClientService clientService { get; set; }
        public IMyServService myServService { get; set; }
        public IResourceService resourceService { get; set; }
        public ITrackItemService trackItemService { get; set; }

        /// <summary>
        /// Finds the line that references the given sale record id and returns that line's whole
        /// invoice, or null when no line references the record.
        /// </summary>
        public InvoiceDto findByRefId(string refId)
        {
            InvoiceLine line = invoiceLineDao.FindByRefId(refId);
            if (line == null) return null;
            return findByInvoiceId(line.InvoiceId);
        }
        public InvoiceDto findByOrderId(string orderId)
        {
            // Goes from order to sale records to invoice lines; the where clause on sr.orderid
            // keeps only lines whose sale record has that order. Only the first returned row is
            // used, so if the order's records sit on several invoices, one of them is returned.
            string qry = "select il.invoiceid " +
                        "from invoiceline il " +
                        "left join salerecord sr on sr.id = il.refid " +
                        "where sr.orderid = :orderId";
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("orderId", orderId);
            IList<object> list = invoiceDao.QuerySingleColumn(qry, parms);
            if (list == null || list.Count == 0) return null;
            string invoiceId = list[0] as string;
            return findByInvoiceId(invoiceId);
        }

        /// <summary>
        /// Returns the id of the invoice that already holds a line for this sale record, or null;
        /// the list overload of createInvoice uses it to refuse billing a record twice.
        /// </summary>
        private string hasInvoice(string saleRecordId)
        {
            InvoiceLine line = invoiceLineDao.FindByRefId(saleRecordId);
            if (line == null) return null;
            return line.InvoiceId;
        }

        /// <summary>
        /// Returns null for an unknown id; otherwise Lines is always a new list and every line's
        /// TaxItems is non-null, empty when the entity has no tax items, so callers can iterate
        /// without null checks.
        /// </summary>
        public InvoiceDto findByInvoiceId(string id)
        {
            Invoice i = invoiceDao.Get(id);
            if (i == null) return null;
            InvoiceDto d = new InvoiceDto();
            d.PopulateWith(i);
            // INVOICE keeps no store: this version keeps one store, and an invoice is the store's.
            d.VenderId = settingDao.GetValue(SettingKey.VendorId.ToString());
            IList<InvoiceLine> lines = invoiceLineDao.FindByInvoiceId(i.Id);
            d.Lines = new List<InvoiceLineDto>();
            foreach (InvoiceLine l in lines)
            {
                InvoiceLineDto line = new InvoiceLineDto();
                line.PopulateWith(l);
                line.TaxItems = new List<InvoiceTaxItemDto>();
                if(l.TaxItems != null){
                    foreach(InvoiceTaxItem ti in l.TaxItems){
                        InvoiceTaxItemDto tid = new InvoiceTaxItemDto();
                        tid.PopulateWith(ti);
                        line.TaxItems.Add(tid);
                    }
                }
                d.Lines.Add(line);
            }
            return d;
        }
        /// <summary>
        /// Same mapping as findByInvoiceId but keyed by the invoice number; a change to one mapping
        /// needs the same change in the other.
        /// </summary>
        public InvoiceDto findByInvoiceNo(int invoiceNo)
        {
            Invoice i = invoiceDao.FindByNo(invoiceNo);
            if (i == null) return null;
            InvoiceDto d = new InvoiceDto();
            d.PopulateWith(i);
            // INVOICE keeps no store: this version keeps one store, and an invoice is the store's.
            d.VenderId = settingDao.GetValue(SettingKey.VendorId.ToString());
            IList<InvoiceLine> lines = invoiceLineDao.FindByInvoiceId(i.Id);
            d.Lines = new List<InvoiceLineDto>();
            foreach (InvoiceLine l in lines)
            {
                InvoiceLineDto line = new InvoiceLineDto();
                line.PopulateWith(l);
                line.TaxItems = new List<InvoiceTaxItemDto>();
                if(l.TaxItems != null){
                    foreach(InvoiceTaxItem ti in l.TaxItems){
                        InvoiceTaxItemDto tid = new InvoiceTaxItemDto();
                        tid.PopulateWith(ti);
                        line.TaxItems.Add(tid);
                    }
                }
                d.Lines.Add(line);
            }
            return d;
        }
        /// <summary>
        /// Returns the id of an invoice that is already valid for this sale record; otherwise bills
        /// the single record with the appointment's client as both ship-to and bill-to. The
        /// record's OrderId is used as the appointment id, and the appointment is loaded before the
        /// existing-invoice check.
        /// </summary>
        [UnitOfWork]
        public string createNewInvoice(string saleId, string op)
        {
            SaleRecordDto saleDto = saleService.getSaleItemById(saleId);
            ApptDto apptDto = apptService.getApptById(saleDto.OrderId);

            List<string> idList = new List<string>();
            idList.Add(saleDto.Id);
            InvoiceDto invDto = findByRefId(saleId);
            if (invDto != null && invDto.IsValid) return invDto.Id;
            return createInvoice(idList, apptDto.ClientId, apptDto.ClientId, op);
        }
        
        /// <summary>
        /// Overwrites InvoiceNo, CreatedAt, BillingDate and CreatedBy on the passed DTO itself
        /// before copying it to the entity. The header is saved before the lines because each
        /// line's InvoiceId is taken from i.Id after that save.
        /// </summary>
        [UnitOfWork]
        public string createInvoice(InvoiceDto dto, string op)
        {
            Invoice i = new Invoice();
            // The new number is one more than getLastNo returns, e.g. 1041 gives 1042.
            dto.InvoiceNo = invoiceDao.getLastNo() + 1;
            dto.CreatedAt = DateTime.Now;
            dto.BillingDate = DateTime.Now;
            dto.CreatedBy = op;
            i.PopulateWith(dto);
            i.IsValid = true;
            invoiceDao.Save(i);

            foreach (InvoiceLineDto l in dto.Lines)
            {
                InvoiceLine line = new InvoiceLine();
                line.PopulateWith(l);
                line.InvoiceId = i.Id;
                line.TaxItems = new List<InvoiceTaxItem>();
                if (l.TaxItems != null)
                {
                    foreach (InvoiceTaxItemDto ti in l.TaxItems)
                    {
                        InvoiceTaxItem tii = new InvoiceTaxItem();
                        tii.PopulateWith(ti);
                        // line.Id is read before the line is saved, so each tax item gets whatever
                        // id the line carries at this point, copied from the DTO by PopulateWith.
                        tii.InvoiceLineId = line.Id;
                        line.TaxItems.Add(tii);
                    }
                }

                invoiceLineDao.Save(line);
            }
            return i.Id;
        }
        /// <summary>
        /// Does nothing when the invoice is not found. Children are deleted before parents: tax
        /// items are selected through their lines' ids, then the lines, then the header. The DTO is
        /// loaded before the deletes so that it can still be handed, lines included, to
        /// trackItemService.
        /// </summary>
        [UnitOfWork]
        public void deleteInvoice(string invoiceId, string comments, string op)
        {
            // Single quotes are doubled because the id goes inside SQL string literals instead of
            // a bound parameter, e.g. ab'c becomes ab''c.
            string safeId = invoiceId == null ? null : invoiceId.Replace("'", "''");
            string qryTaxItem = "delete from invoicetaxitem iti where iti.invoicelineid in " +
                "(select il.Id from invoiceline il where il.invoiceid = '" + safeId + "')";
            string qryLine = "delete from InvoiceLine il where il.InvoiceId = '" + safeId + "'";
            string qryInvoice = "delete from Invoice i where i.Id = '" + safeId + "'";
            InvoiceDto inv = findByInvoiceId(invoiceId);

            if (inv == null) return;
            invoiceDao.RunQueryWithTrans(qryTaxItem);
            invoiceDao.RunQueryWithTrans(qryLine);
            invoiceDao.RunQueryWithTrans(qryInvoice);
            trackItemService.addTrackItem(inv, comments, op);
        }



        /// <summary>
        /// Builds one valid invoice from sale record ids. The first record that is already on an
        /// invoice throws the resource message, followed by its record number in brackets; the
        /// throw comes before the save call, so this method saves nothing in that case.
        /// </summary>
        [UnitOfWork]
        public string createInvoice(IList<string> itemIds, string shipTo, string billTo, string op)
        {
            InvoiceDto invDto = new InvoiceDto();
            invDto.IsValid = true;
            invDto.BillTo = billTo;
            invDto.ShipTo = shipTo;
            foreach (string itemId in itemIds)
            {
                SaleRecordDto item = saleService.getSaleItemById(itemId);

                if (hasInvoice(itemId) != null)
                {
                    throw new Exception(AppResource.SchedulerResource.ErrMsg_Invoice_Exist + "[" + item.RecordNo + "]");
                }
                    InvoiceLineDto line = new InvoiceLineDto();
                    line.RefId = itemId;
                    // Each sale record becomes exactly one line with the record's quantity, priced
                    // at the record's unit price.
                    line.Qty = item.Qty;
                    line.Unit = item.UnitPrice;
                    line.Name = item.ProductName;
                    line.Description = item.ProductInfo;
                    // When a sale record has no tax items, line.TaxItems is left as the DTO has
                    // it, and the saving overload then stores the line with an empty tax list.
                    if (item.TaxItems != null)
                    {
                        line.TaxItems = new List<InvoiceTaxItemDto>();
                        foreach (SaleRecordTaxItemDto ti in item.TaxItems)
                        {
                            // InvoiceLineId here is the unsaved DTO's id; the saving overload
                            // overwrites it with the line entity's id.
                            line.TaxItems.Add(new InvoiceTaxItemDto() { InvoiceLineId = line.Id, Name = ti.Name, TaxValue = ti.TaxValue, Amount = ti.Amount });
                        }
                    }
                    invDto.addLine(line);
                }
            // An empty itemIds list still creates and saves an invoice with no lines.
            string result = createInvoice(invDto, op);
            return result;
        }
    }
    
}
