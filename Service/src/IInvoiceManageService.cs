/*
 * Declares invoice item queries over an optional date range, split into all, paid, unpaid and
 * with-balance items, plus lookup of one item by invoice id.
 */
using System;
using System.Collections.Generic;
using Dao;
using Dao.Generic;
using Dto;
using Common;

namespace Service
{

    public interface IInvoiceManageService
    {

        IList<InvoiceItem> getAllInvoiceItem(DateTime? startDate, DateTime? endDate);

        IList<InvoiceItem> getPaidItem(DateTime? startDate, DateTime? endDate);

        IList<InvoiceItem> getUnPaidItem(DateTime? startDate, DateTime? endDate);

        IList<InvoiceItem> getItemWithBalance(DateTime? startDate, DateTime? endDate);
  
        InvoiceItem getItemByInvoiceId(string invoiceId);
    }
}
