/*
 * Describes an invoice record with its number, its billing and shipping details and its date.
 * InvoiceDao matches BillTo against a client id.
 */
using System;
using System.Collections.Generic; using Dao.Generic;

namespace Dao
{
    public class Invoice : Trackable
    {
        public virtual int InvoiceNo { get; set; }
        public virtual string BillTo { get; set; }
        public virtual string ShipTo { get; set; }
        public virtual string Remark { get; set; }
        public virtual DateTime BillingDate { get; set; }
        public virtual bool IsValid { get; set; }
        public virtual string Comments { get; set; }
    }
 }
