/*
 * CodeLabel turns the seven known upper-case codes into SchedulerResource text and passes any
 * other code through unchanged, while Sum is a plain amount.
 */
using System;
using AppResource;

namespace Common
{
    /// <summary>
    /// A payment method code with the sum paid through it.
    /// </summary>
    [Serializable]
    public class PayType
    {
        public string Code { get; set; }
        public decimal Sum { get; set; }

        public string CodeLabel
        {
            get
            {
                // The match is case-sensitive, so "cash" shows as "cash"; a null Code matches no
                // case and the label is null.
                switch (Code)
                {
                    case "CASH": return SchedulerResource.PayType_Cash;
                    case "CHEQUE": return SchedulerResource.PayType_Cheque;
                    case "CREDIT": return SchedulerResource.PayType_Credit;
                    case "DEBIT": return SchedulerResource.PayType_Debit;
                    case "INSTORE": return SchedulerResource.PayType_Instore;
                    case "DEPOT": return SchedulerResource.PayType_Depot;
                    case "BADDEBT": return SchedulerResource.PayType_BadDebit;
                    default: return Code;
                }
            }
        }
    }
}
