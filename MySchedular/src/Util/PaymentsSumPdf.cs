/*
 * Renders a summary payments report with one heading table per pay type in paySums, showing the
 * type code and its total but no individual payments. CreateDocument builds it in a fixed order:
 * styles, then the section with header and footer, then content. The content is added to that
 * section through the document and section fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using Dto;
using Common.Util;
using Common;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;

namespace MySchedular.Util
{
    public class PaymentsSumPdf : PdfUtil
    {
        private Document document;
        private Section section;

        public IList<PaymentItem> payments { get; set; }
        public IList<PayType> paySums { get; set; }

        protected override string getFileName()
        {
            return "payments_" + DateTime.Now.ToString("HHmmss") + ".pdf";
        }

        protected override MigraDocCore.DocumentObjectModel.Document CreateDocument()
        {
            this.document = new Document();
            this.document.DefaultPageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;
            DefineStyles();
            this.CreatePage();
            this.FillContent();

            return this.document;
        }

        // Define the styles used in the document
        void DefineStyles()
        {
            Style style = document.Styles["Normal"];
            style.Font.Name = DocFontName;
           
            style = this.document.Styles[StyleNames.Header];
            style.ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);

            style = this.document.Styles[StyleNames.Footer];
            style.ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

            // Create a table style.
            style = this.document.Styles.AddStyle(HeaderStyleName, "Normal");
            style.Font.Name = DocFontName;
            style.Font.Size = HeaderFontSize;

            // Create a content table style.
            style = this.document.Styles.AddStyle(ContentStyleName, "Normal");
            style.Font.Name = DocFontName;
            style.Font.Size = ContentFontSize;
        }

        void CreatePage()
        {
            this.section = this.document.AddSection();

            // Set up footer
            Paragraph paragraph = this.section.Footers.Primary.AddParagraph();
            paragraph.AddText(AppResource.SchedulerResource.Msg_Quavovik_Report);
            paragraph.Format.Font.Size = 9;
            paragraph.Format.Alignment = ParagraphAlignment.Center;

            this.section.Headers.Primary.AddParagraph().AddFormattedText(Title, TextFormat.NotBold);
        }

        /// <summary>
        /// Each pay type gets its own table. After the heading row, a second row with hidden
        /// borders gives spacing, since no payment rows follow it.
        /// </summary>
        public void CreateHeadTable(string payType, decimal sum)
        {
            var table = section.AddTable();
            
            table.Style = HeaderStyleName;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;           

            Column column = table.AddColumn("10cm");
            column.Format.Alignment = ParagraphAlignment.Center;

            column = table.AddColumn("6cm");
            column.Format.Alignment = ParagraphAlignment.Right;

            Row row = table.AddRow();
            row.HeadingFormat = true;
            row.Format.Alignment = ParagraphAlignment.Center;
            row.Format.Font.Bold = true;
            row.Format.Font.Size = 8;

            row.Cells[0].AddParagraph(payType);
            row.Cells[0].Format.Font.Bold = false;
            row.Cells[0].Format.Alignment = ParagraphAlignment.Left;
            row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

            row.Cells[1].AddParagraph(string.Format("{0:C}", sum));
            row.Cells[1].Format.Font.Bold = false;
            row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
            row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

            row = table.AddRow();
            row.Borders.Visible = false;

            // The edge covers columns 0 and 1 of row 0 only, so the spacer row gets no line.
            table.SetEdge(0, 0, 2, 1, Edge.Bottom, BorderStyle.Single, 0.5);
        }

        private IList<PaymentItem> getPaysByType(string type)
        {
            IList<PaymentItem> pays = new List<PaymentItem>();
            if (this.payments != null)
            {
                foreach (var pay in this.payments)
                {
                    // A null payments list gives an empty list, and matching is exact string
                    // equality.
                    if (pay.TransactionType.Equals(type)) pays.Add(pay);
                }
            }
            return pays;
        }

        private decimal getPaySumByType(string type)
        {
            decimal sum = 0;
            if (this.payments != null)
            {
                foreach (var pay in this.payments)
                {
                    // C_Total matches every payment whatever its type. For example, payments of 5
                    // (cash) and 7 (card) give 12 for the total entry, 5 for cash and 7 for card.
                    if (type.Equals(AppResource.SchedulerResource.C_Total) || pay.TransactionType.Equals(type)) sum += pay.Amount;
                }
            }
            return AppUtil.decimalToCurrency(sum);
        }

        // Fill the contents div
        void FillContent()
        {
            // When paySums is null, the section keeps only its header and footer.
            if (paySums != null)
            {
                foreach (var type in paySums)
                {
                    this.CreateHeadTable(type.Code, getPaySumByType(type.Code));
                }
            }
        }
    }
}
