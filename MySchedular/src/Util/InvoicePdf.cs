using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using AppResource;
using Dto;

namespace MySchedular.Util
{
    /// <summary>
    /// Renders one invoice: the vendor's logo and address, the invoice number and date, the bill-to
    /// and ship-to blocks, one row per line with its tax and amount, then subtotal, taxes by name,
    /// total, paid and balance. The vendor's invoice settings give the font sizes, the border width,
    /// the watermark size and the footer text.
    /// </summary>
    public class InvoicePdf : PdfUtil
    {
        private Document document;
        private Section section;

        public InvoiceDto Invoice { get; set; }
        public VenderCfgDto Vender { get; set; }
        public decimal Paid { get; set; }
        /// <summary>
        /// Path of the logo image file; none is drawn when it is empty or the file is missing.
        /// </summary>
        public string logoFile { get; set; }

        private double headerSize;
        private double contentSize;
        private double borderSize;

        protected override string getFileName()
        {
            // Invoice 12 rendered at 14:05:09 is saved as invoice_12_140509.pdf.
            return "invoice_" + Invoice.InvoiceNo.ToString() + "_" + DateTime.Now.ToString("HHmmss") + ".pdf";
        }

        protected override Document CreateDocument()
        {
            // The settings are stored as text ("12", "0.5"); an empty or odd value keeps the
            // default. The watermark size is set here, before ToPdf draws the watermark.
            headerSize = parse(Vender.InvoiceHeaderFontSize, HeaderFontSize);
            contentSize = parse(Vender.InvoiceContentFontSize, ContentFontSize);
            borderSize = parse(Vender.InvoiceBorderSize, 0);
            WaterMarkFontSize = (int)parse(Vender.InvoiceWaterMarkFontSize, WaterMarkFontSize);

            this.document = new Document();
            this.document.DefaultPageSetup.Orientation = Orientation.Portrait;
            DefineStyles();
            CreatePage();
            FillContent();
            return this.document;
        }

        private static double parse(string value, double defaultValue)
        {
            double d;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            return defaultValue;
        }

        void DefineStyles()
        {
            this.document.Styles[StyleNames.Normal].Font.Name = DocFontName;
            this.document.Styles[StyleNames.Footer].ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

            Style style = this.document.Styles.AddStyle(HeaderStyleName, StyleNames.Normal);
            style.Font.Name = DocFontName;
            style.Font.Size = headerSize;

            style = this.document.Styles.AddStyle(ContentStyleName, StyleNames.Normal);
            style.Font.Name = DocFontName;
            style.Font.Size = contentSize;
        }

        void CreatePage()
        {
            this.section = this.document.AddSection();

            // The vendor's own footer message closes every page.
            Paragraph paragraph = this.section.Footers.Primary.AddParagraph();
            paragraph.AddText(Vender.InvoiceFooter ?? "");
            paragraph.Format.Font.Size = 9;
            paragraph.Format.Alignment = ParagraphAlignment.Center;
        }

        /// <summary>
        /// Adds the text as one paragraph per line; each CRLF starts a new line.
        /// </summary>
        private void AddLines(Cell cell, string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
            {
                cell.AddParagraph(line.Trim());
            }
        }

        private string getVenderInfo()
        {
            string info = "";
            foreach (string part in new string[] { Vender.Adr1, Vender.Adr2, Vender.Contact, Vender.WorkPhone, Vender.CellPhone, Vender.Email })
            {
                if (!string.IsNullOrEmpty(part)) info += part + "\r\n";
            }
            return info;
        }

        /// <summary>
        /// A client attached to the invoice is printed with its billing text. Without one the
        /// invoice's own text is printed, as a sample invoice carries it.
        /// </summary>
        private static string getAddress(ClientDto client, string text)
        {
            return client != null ? client.BillingStr : text;
        }

        void FillContent()
        {
            // Logo on the left, vendor name and address on the right; 8cm + 8cm fill the 16cm
            // text width of a portrait page.
            Table table = section.AddTable();
            table.Style = ContentStyleName;
            table.Borders.Width = 0;
            table.AddColumn("8cm").Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn("8cm").Format.Alignment = ParagraphAlignment.Right;
            Row row = table.AddRow();
            if (!string.IsNullOrEmpty(logoFile) && File.Exists(logoFile))
            {
                // The served renderer reads images through a pluggable source that must be set
                // once before the first image.
                if (ImageSource.ImageSourceImpl == null)
                {
                    ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
                }
                Image logo = row.Cells[0].AddImage(ImageSource.FromFile(logoFile));
                logo.Height = "2cm";
                logo.LockAspectRatio = true;
            }
            Paragraph paragraph = row.Cells[1].AddParagraph();
            paragraph.Style = HeaderStyleName;
            // A paragraph's own style would otherwise take the alignment over the column's.
            paragraph.Format.Alignment = ParagraphAlignment.Right;
            paragraph.AddFormattedText(Vender.Name ?? "", TextFormat.Bold);
            AddLines(row.Cells[1], getVenderInfo());

            paragraph = section.AddParagraph();
            paragraph.Style = HeaderStyleName;
            paragraph.Format.SpaceBefore = "0.8cm";
            paragraph.Format.SpaceAfter = "0.4cm";
            paragraph.Format.Font.Size = headerSize + 6;
            paragraph.AddFormattedText(SchedulerResource.C_Invoice, TextFormat.Bold);

            // Bill-to, ship-to, then number and date.
            table = section.AddTable();
            table.Style = ContentStyleName;
            table.Borders.Width = 0;
            table.AddColumn("5.5cm").Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn("5.5cm").Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn("5cm").Format.Alignment = ParagraphAlignment.Right;
            row = table.AddRow();
            row.Cells[0].AddParagraph().AddFormattedText(SchedulerResource.Title_Invoice_BillTo, TextFormat.Bold);
            AddLines(row.Cells[0], getAddress(Invoice.BillToClient, Invoice.BillTo));
            row.Cells[1].AddParagraph().AddFormattedText("Ship To", TextFormat.Bold);
            AddLines(row.Cells[1], getAddress(Invoice.ShipToClient, Invoice.ShipTo));
            row.Cells[2].AddParagraph(SchedulerResource.C_InvoiceNo + ": " + Invoice.InvoiceNo.ToString());
            row.Cells[2].AddParagraph(SchedulerResource.Title_Invoice_InvoiceDate + ": " + Invoice.BillingDate.ToShortDateString());

            section.AddParagraph().Format.SpaceAfter = "0.5cm";
            FillLines();
            FillTotals();

            if (!string.IsNullOrEmpty(Invoice.Remark))
            {
                section.AddParagraph(SchedulerResource.C_Remark + ": " + Invoice.Remark, ContentStyleName).Format.SpaceBefore = "0.5cm";
            }
            if (!string.IsNullOrEmpty(Invoice.Comments))
            {
                section.AddParagraph(SchedulerResource.C_Comments + ": " + Invoice.Comments, ContentStyleName).Format.SpaceBefore = "0.3cm";
            }
        }

        private void AddCell(Row row, int cellIndex, string str, ParagraphAlignment alignment)
        {
            row.Cells[cellIndex].AddParagraph(str ?? "");
            row.Cells[cellIndex].Format.Alignment = alignment;
            row.Cells[cellIndex].VerticalAlignment = VerticalAlignment.Top;
        }

        /// <summary>
        /// One row per line: name with its description below, quantity, unit price, tax and the
        /// untaxed amount. 7 + 1.5 + 2.5 + 2.5 + 2.5 = 16cm. The border setting draws the grid; with
        /// a border of 0 only a line under the titles is drawn.
        /// </summary>
        void FillLines()
        {
            Table table = section.AddTable();
            table.Style = ContentStyleName;
            table.Borders.Width = borderSize;
            table.Borders.Visible = borderSize > 0;
            table.Rows.LeftIndent = 0;

            table.AddColumn("7cm");
            table.AddColumn("1.5cm");
            table.AddColumn("2.5cm");
            table.AddColumn("2.5cm");
            table.AddColumn("2.5cm");

            Row row = table.AddRow();
            row.HeadingFormat = true;
            row.Style = HeaderStyleName;
            row.Format.Font.Bold = true;
            row.Shading.Color = Colors.WhiteSmoke;
            AddCell(row, 0, SchedulerResource.C_Name, ParagraphAlignment.Left);
            AddCell(row, 1, SchedulerResource.C_QTY, ParagraphAlignment.Right);
            AddCell(row, 2, SchedulerResource.Title_Sale_UnitPrice, ParagraphAlignment.Right);
            AddCell(row, 3, SchedulerResource.C_TaxRate, ParagraphAlignment.Right);
            AddCell(row, 4, SchedulerResource.C_Amount, ParagraphAlignment.Right);
            if (borderSize <= 0)
            {
                table.SetEdge(0, 0, 5, 1, Edge.Bottom, BorderStyle.Single, 0.5, Colors.Black);
            }

            if (Invoice.Lines == null) return;
            foreach (InvoiceLineDto line in Invoice.Lines)
            {
                row = table.AddRow();
                AddCell(row, 0, line.Name, ParagraphAlignment.Left);
                if (!string.IsNullOrEmpty(line.Description))
                {
                    row.Cells[0].AddParagraph(line.Description).Format.Font.Size = Math.Max(contentSize - 2, 6);
                }
                AddCell(row, 1, line.Qty.ToString(), ParagraphAlignment.Right);
                // "C" uses the current culture's currency symbol and decimals.
                AddCell(row, 2, string.Format("{0:C}", line.Unit), ParagraphAlignment.Right);
                AddCell(row, 3, string.Format("{0:C}", line.TaxAmout), ParagraphAlignment.Right);
                AddCell(row, 4, string.Format("{0:C}", line.Amount), ParagraphAlignment.Right);
            }
        }

        /// <summary>
        /// Subtotal, one line per tax name, total, paid and the balance left (total minus paid),
        /// right-aligned under the amount column.
        /// </summary>
        void FillTotals()
        {
            Table table = section.AddTable();
            table.Style = ContentStyleName;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;
            table.AddColumn("11cm");
            table.AddColumn("2.5cm").Format.Alignment = ParagraphAlignment.Right;
            table.AddColumn("2.5cm").Format.Alignment = ParagraphAlignment.Right;

            // A blank row spaces the totals from the lines.
            table.AddRow();
            AddTotalRow(table, SchedulerResource.C_SubTotal, Invoice.SubTotal, false);
            foreach (KeyValuePair<string, decimal> tax in Invoice.TaxAmount)
            {
                AddTotalRow(table, tax.Key, tax.Value, false);
            }
            AddTotalRow(table, SchedulerResource.C_Total, Invoice.Total, true);
            AddTotalRow(table, SchedulerResource.C_Paid, Paid, false);
            AddTotalRow(table, SchedulerResource.C_Balance, Invoice.Total - Paid, true);
        }

        private void AddTotalRow(Table table, string label, decimal amount, bool bold)
        {
            Row row = table.AddRow();
            row.Format.Font.Bold = bold;
            row.Cells[1].AddParagraph(label + ":");
            row.Cells[2].AddParagraph(string.Format("{0:C}", amount));
        }
    }
}
