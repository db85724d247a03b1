/*
 * Identifiable record that links an InvoiceId and LineId to an OriInvoiceId and OriLineId, with
 * both invoice numbers, a quantity and a Msg.
 */
namespace RemoteDto
{
    public class InvoiceReturnDto : IdentifiableDto
    {
        public string InvoiceId{get;set;}
        public string LineId {get;set;}
        public int InvoiceNo {get;set;}
        public int OriInvoiceNo {get;set;}
        public string OriInvoiceId {get;set;}
        public string OriLineId {get;set;}
        public string Msg {get;set;}
        public int Qty {get;set;}
    }
}
