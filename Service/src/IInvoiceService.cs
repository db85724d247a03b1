/*
 * Declares invoice lookups by ref, order, invoice id or number, creation from a sale id, a DTO or
 * a list of item ids with ship-to and bill-to, and deletion with comments.
 */
using System.Collections.Generic;
using Dao;
using Dao.Generic;
using Dto;
using Common;

namespace Service
{
    public interface IInvoiceService
    {
        InvoiceDto findByRefId(string refId);

        InvoiceDto findByOrderId(string orderId);

        InvoiceDto findByInvoiceId(string id);

        InvoiceDto findByInvoiceNo(int invoiceNo);

        string createNewInvoice(string saleId, string op);
        string createInvoice(InvoiceDto dto, string op);

        void deleteInvoice(string invoiceId, string comments, string o);

        string createInvoice(IList<string> itemIds, string shipTo, string billTo, string op);

    }
}
