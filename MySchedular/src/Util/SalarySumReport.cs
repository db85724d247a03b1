/*
 * Builds a landscape PDF showing total sales value and a grid of commissions, with one row per day
 * and one column per seller. FillContent first maps seller ids to names, taking the configured
 * Columns first and then any sellers found only in Items. It also sums commission per day and
 * seller, using the short date string as the day key. The head table shows the sum of Qty times
 * UnitPrice over all items. The grid then walks every day from StartDate to EndDate and fills each
 * cell from the per-day sums, writing zero where nothing was sold. As in the other reports,
 * CreateDocument must run first so that the section exists.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using AppResource;

using System;
using System.Collections.Generic;
using System.Linq;

using PaymentItem = Dto.PaymentItem;

namespace MySchedular.Util
{
    using Dto;
    using MySchedular.Util;
    using PayType = Common.PayType;

    public class SalarySumReport : PdfUtil
    {

        #region 属性

        private Document document;
        private Section section;
        public IList<SaleRecordItem> Items { get; set; }
        public IList<ResourceInfoDto> Columns { get; set; }
        #endregion

        #region 方法
        protected override string getFileName()
        {
            // Only the time of day goes into the name, e.g. 09:30:00 gives salary_093000.pdf.
            return "salary_" + DateTime.Now.ToString("HHmmss") + ".pdf";
        }


        protected override Document CreateDocument()
        {
            this.document = new Document();
            // Landscape leaves room for the grid, which gains a 2cm column per seller.
            this.document.DefaultPageSetup.Orientation = Orientation.Landscape;

            DefineStyles();

            CreatePage();

            FillContent();

            return this.document;
        }

        private void DefineStyles()
        {
            // Get the predefined style Normal.

            this.document.Styles["Normal"].Font.Name = DocFontName;

            // These tab stops match the portrait layout, while the head table here is 24cm wide
            // (10+14).
            this.document.Styles["Header"].ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);
            this.document.Styles["Footer"].ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

            Style style = this.document.Styles.AddStyle(HeaderStyleName, "Normal");
            style.Font.Name = DocFontName;
            style.Font.Size = HeaderFontSize;

            Style style2 = this.document.Styles.AddStyle(ContentStyleName, "Normal");
            style2.Font.Name = DocFontName;
            style2.Font.Size = ContentFontSize;
        }

        private void CreatePage()
        {
            // Each MigraDoc document needs at least one section.
            section = this.document.AddSection();

            // Create footer
            Paragraph paragraph = section.Footers.Primary.AddParagraph();
            paragraph.AddText(SchedulerResource.Msg_Quavovik_Report);
            paragraph.Format.Font.Size = 9;
            paragraph.Format.Alignment = ParagraphAlignment.Center;

            // Create header
            Paragraph paragraph2 = section.Headers.Primary.AddParagraph();
            paragraph2.AddFormattedText(Title, TextFormat.Bold);
        }

        /// <summary>
        /// Shows the fixed label on the left and the amount, formatted by StrUtil.ToCurrency, on
        /// the right. An empty spacer row follows, and SetEdge draws a 0.5pt line only under the
        /// first row.
        /// </summary>
        public void CreateHeadTable(decimal sum)
        {
            Table table = section.AddTable();
            table.Style = HeaderStyleName;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;

            // Before you can add a row, you must define the columns
            Column column = table.AddColumn("10cm");
            column.Format.Alignment = ParagraphAlignment.Center;

            Column column2 = table.AddColumn("14cm");
            column2.Format.Alignment = ParagraphAlignment.Right;

            // Create the header of the table
            Row row = table.AddRow();
            row.HeadingFormat = true;
            row.Format.Alignment = ParagraphAlignment.Center;
            row.Format.Font.Bold = true;
            row.Format.Font.Size = 8;

            row.Cells[0].AddParagraph("总额");
            row.Cells[0].Format.Font.Bold = false;
            row.Cells[0].Format.Alignment = ParagraphAlignment.Left;
            row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

            row.Cells[1].AddParagraph(Common.Util.StrUtil.ToCurrency(sum));
            row.Cells[1].Format.Font.Bold = false;
            row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
            row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

            table.AddRow().Borders.Visible = false;
            table.SetEdge(0, 0, 2, 1, Edge.Bottom, BorderStyle.Single, 0.5, MigraDocCore.DocumentObjectModel.Color.Empty);
        }
        
        private void AddContentCell(Row row, int cellIndex, string str, ParagraphAlignment alignment)
        {
            row.Cells[cellIndex].AddParagraph(str);
            row.Cells[cellIndex].Format.Font.Bold = false;
            row.Cells[cellIndex].Format.Alignment = alignment;
            row.Cells[cellIndex].VerticalAlignment = VerticalAlignment.Bottom;
        }

        private void FillContent()
        {
            Dictionary<string, string> columns = new Dictionary<string, string>();
            Dictionary<string, decimal> commssions = new Dictionary<string, decimal>();
            Dictionary<string, Dictionary<string, decimal>> detailmmssions = new Dictionary<string, Dictionary<string, decimal>>();
            if (Columns != null)
            {
                foreach (ResourceInfoDto c in Columns)
                {
                    // Dictionary.Add throws on a repeated key, so the Ids in Columns must be
                    // unique.
                    columns.Add(c.Id, c.Name);
                }
            }

            if (Items != null)
            {
                foreach (SaleRecordItem r in Items)
                {
                    // A seller missing from Columns is appended after the configured ones, named
                    // by the first item that mentions them.
                    if (!columns.ContainsKey(r.SoldBy))
                    {
                        columns.Add(r.SoldBy, r.SoldByName);
                    }
                    if (!commssions.ContainsKey(r.SoldBy))
                    {
                        commssions.Add(r.SoldBy, decimal.Zero);
                    }
                    commssions[r.SoldBy] += r.Commission;

                    // Keying by ToShortDateString drops the time, so a seller's commissions of 3
                    // at 09:00 and 4 at 15:00 on the same day add up to 7 under that day.
                    if (!detailmmssions.ContainsKey(r.Timestamp.ToShortDateString()))
                    {
                        detailmmssions.Add(r.Timestamp.ToShortDateString(), new Dictionary<string, decimal>());
                    }
                    if (!detailmmssions[r.Timestamp.ToShortDateString()].ContainsKey(r.SoldBy))
                    {
                        detailmmssions[r.Timestamp.ToShortDateString()].Add(r.SoldBy, decimal.Zero);
                    }
                    detailmmssions[r.Timestamp.ToShortDateString()][r.SoldBy] += r.Commission;
                }
            }

            decimal totalAmount = 0.0M;
            if (Items != null)
            {
                foreach (SaleRecordItem r in Items)
                {
                    // The head total is sales value (Qty × UnitPrice), not commission. Items dated
                    // outside StartDate..EndDate still count here but get no grid row.
                    totalAmount += r.Qty * r.UnitPrice;
                    
                }
            }
            // Runs even when Items is null, in which case it shows a zero total.
            CreateHeadTable(totalAmount);

            // With an empty but non-null Items list, the grid still prints every day with zero
            // cells.
            if (Items != null)
            {
                // Create the item table
                Table table = section.AddTable();

                table.Style = ContentStyleName;
                table.Borders.Width = 0;
                table.Rows.LeftIndent = 0;
                // Before you can add a row, you must define the columns
                Column column = table.AddColumn("2cm");
                column.Format.Alignment = ParagraphAlignment.Left;

                // Adds one column per seller in the dictionary's order; the header loop and the
                // day loop below walk the same dictionary, so headers and values line up.
                foreach (KeyValuePair<string, string> de in columns)
                {
                    Column column6 = table.AddColumn("2cm");
                    column6.Format.Alignment = ParagraphAlignment.Left;
                }
                Row row = null;
                row = table.AddRow();
                row.Format.Font.Size = 8;
                row.Style = ContentStyleName;
                // As a heading row, the date/seller labels repeat on each page the grid spans.
                row.HeadingFormat = true;
                row.Format.Alignment = ParagraphAlignment.Center;
                row.Format.Font.Bold = true;

                AddContentCell(row, 0, "日期", ParagraphAlignment.Left);
                int index = 1;
                foreach (KeyValuePair<string, string> de in columns)
                {
                    AddContentCell(row, index, de.Value, ParagraphAlignment.Left);
                    index++;
                }

                // StartDate and EndDate must both have values here, since .Value is read. Rows
                // cover each day inclusively, e.g. the 1st to the 3rd gives 3 rows. If the start
                // is after the end, only the header row is printed.
                DateTime dt = StartDate.Value.Date;
                if (dt <= EndDate.Value.Date)
                {
                    for (int i = 0; dt.AddDays(i) <= EndDate.Value.Date; i++)
                    {
                        row = table.AddRow();
                        AddContentCell(row, 0, dt.AddDays(i).ToShortDateString(), ParagraphAlignment.Left);
                        index = 1;
                        foreach (KeyValuePair<string, string> de in columns)
                        {
                            // This lookup uses the same ToShortDateString key as the sums above. A
                            // day with no sales, or a seller with nothing on that day, shows zero
                            // formatted as currency.
                            if (!detailmmssions.ContainsKey(dt.AddDays(i).ToShortDateString()))
                            {
                                AddContentCell(row, index, Common.Util.StrUtil.ToCurrency(decimal.Zero), ParagraphAlignment.Left);
                                index++;
                            }
                            else if (!detailmmssions[dt.AddDays(i).ToShortDateString()].ContainsKey(de.Key))
                            {
                                AddContentCell(row, index, Common.Util.StrUtil.ToCurrency(decimal.Zero), ParagraphAlignment.Left);
                                index++;
                            }
                            else
                            {
                                AddContentCell(row, index, Common.Util.StrUtil.ToCurrency(detailmmssions[dt.AddDays(i).ToShortDateString()][de.Key]), ParagraphAlignment.Left);
                                index++;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
