/*
 * Builds invoice PDFs through InvoicePdf and opens them. OpenInvoice looks up a stored invoice by
 * dispatching a find event, then copies the invoice, its client addresses, vendor settings and
 * paid amount onto the PDF object. It writes any logo bytes to a temporary file before opening the
 * PDF. OpenSampleInvoice and getSampleInvoice show a preview from placeholder data without any
 * lookup.
 */
using System;
using Dto;
using AppEvent.Event;
using AppEvent.Result;
using System.IO;

namespace MySchedular.Util
{
    public class InvoiceUtil
    {
        public static void OpenInvoice(string invoiceId)
        {
            InvoicePdf pdf = new InvoicePdf();
            // NeedLogo asks for the logo bytes along with the invoice, and the cast expects the
            // dispatcher to return an InvoiceEventResult for this event.
            InvoiceEventResult result = (InvoiceEventResult)new EventDispatcher().Dispatch(new InvoiceEvent(InvoiceEvent.Find)
            {
                InvoiceId = invoiceId,
                NeedLogo = true
            }, null);

            // Both failure checks show a popup and return before anything is built or opened.
            if (!result.Success) { PopUpUtil.Error(result.Msg); return; }

            if (result.Invoice.Invoice == null) { PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Invoice_NotFound); return; }

            pdf.Invoice = result.Invoice.Invoice;
            // The ship-to and bill-to clients come back beside the invoice, so they are attached
            // to it here.
            pdf.Invoice.ShipToClient = result.Invoice.ShipTo;
            pdf.Invoice.BillToClient = result.Invoice.BillTo;
            pdf.Vender = result.Invoice.Vender;
            pdf.WaterMark = result.Invoice.Vender.InvoiceWaterMark;
            pdf.Paid = result.Invoice.Paid;
            // The logo is written out only when bytes came back; otherwise logoFile stays unset.
            if (result.LogoFileBody != null)
            {
                pdf.logoFile = convertFileToTemp(result.LogoFile, result.LogoFileBody);
            }

            pdf.Open();
        }

        private static string convertFileToTemp(MyFileDto file, byte[] data)
        {
            if (file== null) return null;
            // A random name in the temp directory keeps each logo in its own file, and the name
            // keeps the stored file extension.
            string tempFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + "." + file.FileExt);
            using (FileStream fs = new FileStream(tempFileName, FileMode.Create, FileAccess.Write))
            {
                fs.Write(data, 0, data.Length);
                fs.Close();
            }
            return tempFileName;
        }

        public static void OpenSampleInvoice(VenderCfgDto vender, InvoiceDto invoice, string logoFile )
        {
            InvoicePdf pdf = new InvoicePdf();
            pdf.Invoice = invoice;
            pdf.Vender = vender;
            // There is no lookup result here, so the paid amount is taken from the invoice's own
            // total.
            pdf.Paid = invoice.Total;
            pdf.logoFile = logoFile;
            pdf.Open();
        }

        public static InvoiceDto getSampleInvoice()
        {
            InvoiceDto invoice = new InvoiceDto();
            invoice.BillingDate = DateTime.Now;
            invoice.BillTo = "Customer Name \r\n Tel: x-xxx-xxxx \r\n 1 Street Name \r\n City Province PostCode";
            invoice.ShipTo = "Customer Name \r\n Tel: x-xxx-xxxx \r\n 1 Street Name \r\n City Province PostCode";
            
            InvoiceLineDto line = new InvoiceLineDto();
            line.Name = "Product A";
            line.Description = "Product description";
            line.Qty = 1;
            line.Unit = 99;
            invoice.addLine(line);

            line = new InvoiceLineDto();
            line.Name = "Product B";
            line.Description = "Product description";
            line.Qty = 2;
            line.Unit = 39;
            invoice.addLine(line);

            return invoice;
        }
    }
}
