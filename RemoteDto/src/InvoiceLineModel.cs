/*
 * Wraps one InvoiceLineDto with a Removable flag, converts it to and from SaleRecordDto, and
 * builds a refund line from it. ToSaleRecord and ToRefundInvoiceLine read the wrapped InvoiceLine,
 * so it must be set first, either directly or through FromSaleRecord, which replaces it and
 * returns the same instance for chaining. Tax items are copied in each direction, but only
 * FromSaleRecord carries over the stored tax Amount; the other two re-add each tax by name and
 * TaxValue through AddTax.
 */
using AppResource;
using System;

namespace RemoteDto
{
    [Serializable]
    public class InvoiceLineModel
    {
        public InvoiceLineDto InvoiceLine{get;set;}

        public bool Removable {get;set;}

        /// <summary>
        /// Builds a new sale record stamped with the current UTC time; when TaxItems is null, no
        /// taxes are added.
        /// </summary>
        public SaleRecordDto ToSaleRecord()
        {
            var order = new SaleRecordDto();
            order.OwnerId = InvoiceLine.OwnerId;
            order.ProductName = InvoiceLine.Name;
            order.ProductInfo = InvoiceLine.Description;
            order.ProductId = InvoiceLine.ProductId;
            order.VenderId = InvoiceLine.VenderId;
            order.UnitPrice = InvoiceLine.Unit;
            order.CreatedAt = DateTime.UtcNow;
            order.Qty = InvoiceLine.Qty;
            if(InvoiceLine.TaxItems != null)
            {
                foreach(var item in InvoiceLine.TaxItems)
                {
                    order.AddTax(item.Name, item.TaxValue);
                }
            }
            return order;
        }

        /// <summary>
        /// Overwrites this model's InvoiceLine rather than creating a new model; the sale record's
        /// Id becomes RefId, and TaxItems is always a fresh list, left empty when the sale has
        /// none.
        /// </summary>
        public InvoiceLineModel FromSaleRecord(SaleRecordDto saleOrder)
        {
            var invoiceLine = new InvoiceLineDto();
            invoiceLine.Qty = saleOrder.Qty;
            invoiceLine.RefId = saleOrder.Id;
            invoiceLine.Name = saleOrder.ProductName;
            invoiceLine.Description = saleOrder.ProductInfo;
            invoiceLine.Unit = saleOrder.UnitPrice;
            invoiceLine.ProductId = saleOrder.ProductId;
            invoiceLine.VenderId = saleOrder.VenderId;
            invoiceLine.UnitCost = saleOrder.UnitCost;
            invoiceLine.TaxItems = new System.Collections.Generic.List<InvoiceTaxItemDto>();
            if(saleOrder.TaxItems != null)
            {
                foreach(var item in saleOrder.TaxItems)
                {
                    invoiceLine.TaxItems.Add(new InvoiceTaxItemDto()
                        {
                            Name = item.Name,
                            TaxValue = item.TaxValue,
                            Amount = item.Amount
                        });
                }
            }
            InvoiceLine = invoiceLine;
            return this;
        }

        public InvoiceLineDto ToRefundInvoiceLine()
        {
            var invoiceLine = new InvoiceLineDto();
            // A Qty of 3 becomes -3, while Unit is copied unchanged, so the quantity alone carries
            // the negative sign.
            invoiceLine.Qty = InvoiceLine.Qty * -1;
            invoiceLine.RefId = InvoiceLine.Id;
            // The name is prefixed with the C_Refund resource text and a colon.
            invoiceLine.Name = SchedulerResource.C_Refund + ": " + InvoiceLine.Name;
            invoiceLine.Description = InvoiceLine.Description;
            invoiceLine.Unit = InvoiceLine.Unit;
            invoiceLine.ProductId = InvoiceLine.ProductId;
            invoiceLine.VenderId = InvoiceLine.VenderId;
            invoiceLine.UnitCost = InvoiceLine.UnitCost;
            // Both return references point back to the source invoice and line, and RefId also
            // holds the source line Id.
            invoiceLine.ReturnFromInvoice = InvoiceLine.InvoiceId;
            invoiceLine.ReturnFromInvoiceLine = InvoiceLine.Id;
            if(InvoiceLine.TaxItems != null)
            {
                foreach(var item in InvoiceLine.TaxItems)
                {
                    invoiceLine.AddTax(item.Name, item.TaxValue);
                }
            }
            return invoiceLine;
        }
    }
}
