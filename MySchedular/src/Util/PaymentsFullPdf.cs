/*
 * Renders a detailed payments report. For each pay type in paySums it prints a heading row with
 * the type code and its total, followed by a table of that type's individual payments.
 * CreateDocument, which the PdfUtil base calls when rendering, runs in a fixed order: styles, then
 * the section with header and footer, then content. FillContent adds tables to the section that
 * CreatePage made and relies on the style names that DefineStyles registered. The document and
 * section fields carry this state from one step to the next.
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
    public class PaymentsFullPdf : PdfUtil
    {
        private Document document;
        private Section section;

        public IList<PaymentItem> payments { get; set;  }
        public IList<PayType> paySums { get; set; }

        protected override string getFileName()
        {
            // PdfUtil saves the file under this name in the temp directory; for example, 14:05:09
            // gives payments_140509.pdf.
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
            // DocFontName picks a different FontUtil font when the current culture is the Chinese
            // one, so every style built here follows the thread culture.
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

            // Title comes from PdfUtil: either the value that was set or the composed company,
            // report and date-range line.
            this.section.Headers.Primary.AddParagraph().AddFormattedText(Title, TextFormat.NotBold);
        }

        /// <summary>
        /// Adds a two-column table, 16 cm wide, for one pay type, with the code on the left and the
        /// sum formatted as currency on the right.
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
            row.Style = HeaderStyleName;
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

            // The edge starts at column 0, row 0 and spans 2 columns by 1 row, so the line runs
            // under the whole heading row.
            table.SetEdge(0, 0, 2, 1, Edge.Bottom, BorderStyle.Single, 0.5);
        }

        private IList<PaymentItem> getPaysByType(string type)
        {
            IList<PaymentItem> pays = new List<PaymentItem>();
            if (this.payments != null)
            {
                foreach (var pay in this.payments)
                {
                    // Matching is exact string equality between the transaction type and the code.
                    // A null payments list yields an empty list.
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
                    // A type equal to the C_Total resource string matches every payment. For
                    // example, amounts of 10 and 25.50 of different types give 35.50 for the total
                    // entry, while any other type adds only its own amounts.
                    if (type.Equals(AppResource.SchedulerResource.C_Total) || pay.TransactionType.Equals(type)) sum += pay.Amount;
                }
            }
            return AppUtil.decimalToCurrency(sum);
        }

        private void AddContentCell(Row row, int cellIndex, string str, ParagraphAlignment alignment)
        {
            row.Cells[cellIndex].AddParagraph(str);
            row.Cells[cellIndex].Format.Font.Bold = false;
            row.Cells[cellIndex].Format.Alignment = alignment;
            row.Cells[cellIndex].VerticalAlignment = VerticalAlignment.Bottom;
        }

        // Fill the contents div
        void FillContent()
        {
            if (paySums != null)
            {
                foreach (var type in paySums)
                {
                    this.CreateHeadTable(type.Code, getPaySumByType(type.Code));
                    IList<PaymentItem> pays = getPaysByType(type.Code);
                    Table content = null;
                    // When a type has no payments, content stays null. The following loop then
                    // runs zero times, so content is never dereferenced and no payment table is
                    // created.
                    if (pays.Count > 0)
                    {
                        //content table
                        content = section.AddTable();
                        content.Style = ContentStyleName;
                        content.Borders.Width = 0;
                        content.Rows.LeftIndent = 0;

                        content.AddColumn("4cm").Format.Alignment = ParagraphAlignment.Left;
                        content.AddColumn("4cm").Format.Alignment = ParagraphAlignment.Left;
                        content.AddColumn("8cm").Format.Alignment = ParagraphAlignment.Right;

                        // Blank rows with hidden borders go before and after the payment rows to
                        // space this table from the next heading.
                        Row emptyrow = content.AddRow();
                        emptyrow.Borders.Visible = false;                                                
                    }
                    foreach (var pay in pays)
                    {
                        Row row = content.AddRow();
                        row.Format.Font.Size = 8;
                        row.Style = ContentStyleName;
                        row.HeadingFormat = false;
                        row.Format.Alignment = ParagraphAlignment.Center;
                        row.Format.Font.Bold = true;

                        // The "G" format prints the short date and long time for the current
                        // culture.
                        AddContentCell(row, 0, pay.TransactionDate.ToString("G"), ParagraphAlignment.Left);
                        AddContentCell(row, 1, pay.AccountName, ParagraphAlignment.Left);
                        AddContentCell(row, 2, string.Format("{0:C}", pay.Amount), ParagraphAlignment.Right);
                    }
                    if (pays.Count > 0)
                    {
                        Row emptyrow2 = content.AddRow();
                        emptyrow2.Borders.Visible = false;
                    }
                }
            }
        }
    }
}
