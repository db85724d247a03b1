/*
 * Declares two entities: a named tax rate, and an invoice line that refers to its invoice by
 * InvoiceId and carries its quantity, unit amount and tax items.
 */
using System.Collections.Generic; using Dao.Generic;

namespace Dao
{
    public class TaxItem : Identifiable
    {
        public virtual string Name { get; set; }
        public virtual decimal TaxValue { get; set; }
    }
    public class InvoiceLine : Identifiable
    {
        public virtual string InvoiceId { get; set; }
        public virtual string RefId { get; set; }
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual int Qty { get; set; }
        public virtual decimal Unit { get; set; }
        public virtual IList<InvoiceTaxItem> TaxItems { get; set; }
    }
 }
