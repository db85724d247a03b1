using System;
using System.Collections.Generic;
using MigraDocCore.DocumentObjectModel;
using Dto;
using MigraDocCore.DocumentObjectModel.Tables;
using AppResource;

namespace MySchedular.Util
{
    /// <summary>
    /// Renders one line per seller in sums, showing the seller's name, sales and commission, under
    /// a row of column titles. The caller's sums end with the total line.
    /// </summary>
    public class SaleSumPdf : PdfUtil
    {
        private Document document;
        private Section section;

        /// <summary>
        /// Not read here: the lines of sums already hold its totals per seller.
        /// </summary>
        public IList<SaleRecordItem> sales { get; set; }
        public IList<SaleSumItem> sums { get; set; }

        protected override string getFileName()
        {
            // The full sales report uses the same prefix, so two reports saved within the same
            // second resolve to the same temp path.
            return "sales_" + DateTime.Now.ToString("HHmmss") + ".pdf";
        }

        protected override Document CreateDocument()
        {
            this.document = new Document();
            this.document.DefaultPageSetup.Orientation = Orientation.Portrait;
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
            paragraph.AddText(SchedulerResource.Msg_Quavovik_Report);
            paragraph.Format.Font.Size = 9;
            paragraph.Format.Alignment = ParagraphAlignment.Center;

            this.section.Headers.Primary.AddParagraph().AddFormattedText(Title, TextFormat.NotBold);
        }

        /// <summary>
        /// One table of three columns, 10cm + 3cm + 3cm, which add up to the 16cm right tab stop
        /// in the header. A line is drawn under each row.
        /// </summary>
        public void CreateHeadTable(string name, string sale, string commission, bool bold)
        {
            var table = section.AddTable();

            table.Style = HeaderStyleName;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;

            table.AddColumn("10cm").Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn("3cm").Format.Alignment = ParagraphAlignment.Right;
            table.AddColumn("3cm").Format.Alignment = ParagraphAlignment.Right;

            Row row = table.AddRow();
            row.HeadingFormat = true;
            row.Format.Font.Size = 8;

            AddCell(row, 0, name, ParagraphAlignment.Left, bold);
            AddCell(row, 1, sale, ParagraphAlignment.Right, bold);
            AddCell(row, 2, commission, ParagraphAlignment.Right, bold);

            // A blank row spaces consecutive tables apart. The edge is drawn under row 0 only.
            row = table.AddRow();
            row.Borders.Visible = false;

            table.SetEdge(0, 0, 3, 1, Edge.Bottom, BorderStyle.Single, 0.5);
        }

        private void AddCell(Row row, int cellIndex, string str, ParagraphAlignment alignment, bool bold)
        {
            row.Cells[cellIndex].AddParagraph(str);
            row.Cells[cellIndex].Format.Font.Bold = bold;
            row.Cells[cellIndex].Format.Alignment = alignment;
            row.Cells[cellIndex].VerticalAlignment = VerticalAlignment.Bottom;
        }

        // Fill the contents div
        void FillContent()
        {
            // Rows follow the order of sums. If it is null, the page has only its header and
            // footer.
            if (sums != null)
            {
                this.CreateHeadTable(SchedulerResource.C_Resource, SchedulerResource.C_Sale, SchedulerResource.C_Commission, true);
                foreach (var sum in sums)
                {
                    // "C" formats with the current thread culture's currency symbol and decimals.
                    this.CreateHeadTable(sum.SoldByName, string.Format("{0:C}", sum.TotalSale), string.Format("{0:C}", sum.TotalCommission), false);
                }
            }
        }
    }
}
