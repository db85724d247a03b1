/*
 * Pairs a payment with the client who paid it, so both pass as one object.
 */
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class PaymentComplex
    {
        public PaymentDto Payment { get; set; }
        public ClientDto PaidBy { get; set; }
    }
}
