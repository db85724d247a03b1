using System;
using System.Linq;
using Common;
using Dto;

namespace Service
{
    /// <summary>
    /// Customers' in-store credit: a ledger of transactions, the balance being their sum.
    /// </summary>
    public class InStoreCreditService
    {
        private const string Transactions = "InStoreTransaction";

        public IClientService clientService { get; set; }

        public decimal GetCredit(string custId)
        {
            return DtoStore.All<InStoreTransactionDto>(Transactions).Where(t => t.CustId == custId).Sum(t => t.Amount);
        }

        /// <summary>
        /// Charges (a positive amount) or refunds (a negative one) the customer's credit, paid by
        /// payType; a refund cannot take more than the balance.
        /// </summary>
        public InStoreTransactionDto Charge(string custId, decimal amount, string payType, string note, string venderId, string op)
        {
            if (string.IsNullOrEmpty(custId) || clientService.FindPatientById(custId) == null)
            {
                throw new Exception("No customer of id [" + custId + "]");
            }
            decimal before = GetCredit(custId);
            if (amount == 0 || before + amount < 0)
            {
                throw new Exception("The amount must not be zero, nor a refund above the balance [" + before + "]");
            }
            var transaction = new InStoreTransactionDto
            {
                CustId = custId,
                TransactionType = InStoreType.MONEY,
                Amount = amount,
                AmountBefore = before,
                AmountAfter = before + amount,
                Description = string.IsNullOrEmpty(note) ? payType : payType + ": " + note,
                VenderId = venderId,
                CreatedAt = DateTime.Now,
                CreatedBy = op
            };
            DtoStore.Save(Transactions, transaction);
            return transaction;
        }
    }
}
