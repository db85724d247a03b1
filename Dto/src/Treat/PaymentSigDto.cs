/*
 * A payment summary with the customer name, the products, the customer signature as bytes and the
 * creator id. The time and the amounts are nullable, so each may be absent.
 */
using System;

namespace Dto.Treat
{
    [Serializable()]
    public class PaymentSigDto
    {
        public String PaymentId { get; set; }
        public String CustName { get; set; }
        public DateTime? CreatedAt { get; set; }
        public String Products { get; set; }
        public decimal? Fee { get; set; }
        public decimal? PayAmount { get; set; }
        public decimal? Balance { get; set; }
        public byte[] CustSign { get; set; }
        public String CreatorId { get; set; }
    }
}
