/*
 * Records a payment with its amount, type, date and note, linked by string ids to an invoice and
 * to an account.
 */
using System;

namespace Dao
{
    public class Payment : Generic.Trackable
    {
        public virtual string InvoiceId { get; set; }

        public virtual string AccountId { get; set; }

        public virtual decimal Amount { get; set; }

        public virtual string TransactionType { get; set; }

        public virtual DateTime TransactionDate { get; set; }

        public virtual string Note { get; set; }
    }
}
