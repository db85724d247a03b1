using System;
using System.Collections.Generic;
using MigraDocCore.DocumentObjectModel;
using Dto;
using MigraDocCore.DocumentObjectModel.Tables;
using AppResource;

namespace MySchedular.Util
{
    /// <summary>
    /// For each seller in sums, renders a heading with the seller's sales and commission followed
    /// by a table listing each of the seller's sale records.
    /// </summary>
    public class SaleFullPdf : PdfUtil
    {
        private Document document;
        private Section section;

        public IList<SaleRecordItem> sales { get; set; }
        public IList<SaleSumItem> sums { get; set; }

        protected override string getFileName()
        {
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
        /// The widths 8 + 4 + 4 add up to 16cm, matching the header tab stop. There is no spacer
        /// row, because the record table that follows adds its own.
        /// </summary>
        public void CreateHeadTable(SaleSumItem sum)
        {
            var table = section.AddTable();

            table.Style = HeaderStyleName;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;

            table.AddColumn("8cm").Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn("4cm").Format.Alignment = ParagraphAlignment.Right;
            table.AddColumn("4cm").Format.Alignment = ParagraphAlignment.Right;

            Row row = table.AddRow();
            row.Style = HeaderStyleName;
            row.HeadingFormat = true;
            row.Format.Font.Size = 8;

            AddContentCell(row, 0, sum.SoldByName, ParagraphAlignment.Left);
            AddContentCell(row, 1, SchedulerResource.C_Sale + ": " + string.Format("{0:C}", sum.TotalSale), ParagraphAlignment.Right);
            AddContentCell(row, 2, SchedulerResource.C_Commission + ": " + string.Format("{0:C}", sum.TotalCommission), ParagraphAlignment.Right);

            // Draws a 0.5pt line under row 0, across the three columns.
            table.SetEdge(0, 0, 3, 1, Edge.Bottom, BorderStyle.Single, 0.5);
        }

        /// <summary>
        /// Records with an empty SoldBy belong to the anonymous seller, as the sums are built. The
        /// total line has no SoldBy and so lists no records.
        /// </summary>
        private IList<SaleRecordItem> getSalesBySeller(string soldBy)
        {
            IList<SaleRecordItem> list = new List<SaleRecordItem>();
            if (this.sales != null && soldBy != null)
            {
                foreach (var sale in this.sales)
                {
                    string sb = string.IsNullOrEmpty(sale.SoldBy) ? SchedulerResource.C_Anonymous : sale.SoldBy;
                    if (sb.Equals(soldBy)) list.Add(sale);
                }
            }
            return list;
        }

        private void AddContentCell(Row row, int cellIndex, string str, ParagraphAlignment alignment)
        {
            row.Cells[cellIndex].AddParagraph(str ?? "");
            row.Cells[cellIndex].Format.Font.Bold = false;
            row.Cells[cellIndex].Format.Alignment = alignment;
            row.Cells[cellIndex].VerticalAlignment = VerticalAlignment.Bottom;
        }

        // Fill the contents div
        void FillContent()
        {
            if (sums != null)
            {
                foreach (var sum in sums)
                {
                    this.CreateHeadTable(sum);
                    IList<SaleRecordItem> records = getSalesBySeller(sum.SoldBy);
                    if (records.Count == 0) continue;

                    Table content = section.AddTable();
                    content.Style = ContentStyleName;
                    content.Borders.Width = 0;
                    content.Rows.LeftIndent = 0;

                    // 3.5 + 5.5 + 1.5 + 2.5 + 3 = 16cm.
                    content.AddColumn("3.5cm").Format.Alignment = ParagraphAlignment.Left;
                    content.AddColumn("5.5cm").Format.Alignment = ParagraphAlignment.Left;
                    content.AddColumn("1.5cm").Format.Alignment = ParagraphAlignment.Right;
                    content.AddColumn("2.5cm").Format.Alignment = ParagraphAlignment.Right;
                    content.AddColumn("3cm").Format.Alignment = ParagraphAlignment.Right;

                    // The column titles also separate the heading line from the first record.
                    Row row = content.AddRow();
                    row.Format.Font.Size = 8;
                    row.Borders.Visible = false;
                    AddContentCell(row, 0, SchedulerResource.C_Timestamp, ParagraphAlignment.Left);
                    AddContentCell(row, 1, SchedulerResource.C_Service, ParagraphAlignment.Left);
                    AddContentCell(row, 2, SchedulerResource.C_QTY, ParagraphAlignment.Right);
                    AddContentCell(row, 3, SchedulerResource.Title_Sale_UnitPrice, ParagraphAlignment.Right);
                    AddContentCell(row, 4, SchedulerResource.C_Commission, ParagraphAlignment.Right);

                    foreach (var sale in records)
                    {
                        row = content.AddRow();
                        row.Format.Font.Size = 8;
                        row.Style = ContentStyleName;

                        // "G" is the general date plus long time in the current thread culture.
                        AddContentCell(row, 0, sale.Timestamp.ToString("G"), ParagraphAlignment.Left);
                        AddContentCell(row, 1, sale.ProductName, ParagraphAlignment.Left);
                        AddContentCell(row, 2, sale.Qty.ToString(), ParagraphAlignment.Right);
                        AddContentCell(row, 3, string.Format("{0:C}", sale.UnitPrice), ParagraphAlignment.Right);
                        AddContentCell(row, 4, string.Format("{0:C}", sale.Commission), ParagraphAlignment.Right);
                    }
                    // A trailing blank row spaces the table from the next seller's heading.
                    content.AddRow().Borders.Visible = false;
                }
            }
        }
    }
}
