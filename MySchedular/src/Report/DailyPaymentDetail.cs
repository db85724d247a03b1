/*
 * Builds a portrait PDF that totals payments by transaction type and lists the payments under each
 * total. CreateDocument sets up styles, then CreatePage adds the single section with its header
 * and footer, then FillContent fills that section. FillContent gets the per-type sums plus a final
 * grand-total entry from getPaySum. For each entry it writes a one-row summary table with
 * CreateHeadTable, then a detail table of the payments whose type matches, found by getPaysByType.
 * The document and section fields are set during CreateDocument, so the table-adding methods work
 * only after it has created the section.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using AppResource;

using System;
using System.Collections.Generic;
using System.Linq;

using PaymentItem = Dto.PaymentItem;

namespace MySchedular.Report
{
    using Dto;
    using MySchedular.Util;
    using PayType = Common.PayType;

    public class DailyPaymentDetail : PdfUtil
    {

        #region 属性

        private Document document;
        private Section section;
        public IList<PaymentItem> payments { get; set; }
        public IList<PayType> paySums { get; set; }


        /// <summary>
        /// 付款类型
        /// </summary>
        public string PayoutType { get; set; }

        /// <summary>
        /// 出账凭证记录
        /// </summary>
        public IList<PayoutDto> Payouts { get; set; }

        #endregion

        #region 方法
        protected override string getFileName()
        {
            // Only the time of day goes into the name, so 14:05:09 gives
            // daily_payments_140509.pdf, and runs in the same second on any day get the same name.
            return "daily_payments_" + DateTime.Now.ToString("HHmmss") + ".pdf";
        }


        /// <summary>
        /// The order matters: the custom styles must exist before tables name them, and CreatePage
        /// must create the section that FillContent adds tables to.
        /// </summary>
        protected override Document CreateDocument()
        {
            this.document = new Document();
            this.document.DefaultPageSetup.Orientation = Orientation.Portrait;

            DefineStyles();

            CreatePage();

            FillContent();

            return this.document;
        }

        private void DefineStyles()
        {
            // Get the predefined style Normal.

            this.document.Styles["Normal"].Font.Name = DocFontName;

            // The right tab at 16cm matches the 16cm width of both tables below (10+6 and 4+4+8).
            this.document.Styles["Header"].ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);
            this.document.Styles["Footer"].ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

            // The table and row code below refers to these two styles by name; both inherit from
            // Normal and change only font name and size.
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
            // The footer carries a resource text at 9pt, centred on every page of the section.
            paragraph.AddText(SchedulerResource.Msg_Quavovik_Report);
            paragraph.Format.Font.Size = 9;
            paragraph.Format.Alignment = ParagraphAlignment.Center;

            // Create header
            Paragraph paragraph2 = section.Headers.Primary.AddParagraph();
            // Title comes from the base class and is drawn bold in the page header.
            paragraph2.AddFormattedText(Title, TextFormat.Bold);
        }

        /// <summary>
        /// Needs the section made by CreatePage. It writes one row holding the type label on the
        /// left and its sum on the right. The sum is formatted with {0:C} in the current culture's
        /// currency, so 12.5 shows with that culture's symbol and decimals.
        /// </summary>
        public void CreateHeadTable(PayType payType)
        {
            Table table = section.AddTable();
            table.Style = HeaderStyleName;
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;

            // Before you can add a row, you must define the columns
            Column column = table.AddColumn("10cm");
            column.Format.Alignment = ParagraphAlignment.Center;

            Column column2 = table.AddColumn("6cm");
            column2.Format.Alignment = ParagraphAlignment.Right;

            // Create the header of the table
            Row row = table.AddRow();
            row.Style = HeaderStyleName;
            // A heading row repeats at the top of each page if the table breaks across pages.
            row.HeadingFormat = true;
            row.Format.Alignment = ParagraphAlignment.Center;
            row.Format.Font.Bold = true;
            row.Format.Font.Size = 8;

            row.Cells[0].AddParagraph(payType.CodeLabel);
            row.Cells[0].Format.Font.Bold = false;
            row.Cells[0].Format.Alignment = ParagraphAlignment.Left;
            row.Cells[0].VerticalAlignment = VerticalAlignment.Bottom;

            row.Cells[1].AddParagraph(string.Format("{0:C}", payType.Sum));
            row.Cells[1].Format.Font.Bold = false;
            row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
            row.Cells[1].VerticalAlignment = VerticalAlignment.Bottom;

            // Starting at column 0, row 0, spanning 2 columns and 1 row, this draws a 0.5pt single
            // line under the summary row.
            table.SetEdge(0, 0, 2, 1, Edge.Bottom, BorderStyle.Single, 0.5, MigraDocCore.DocumentObjectModel.Color.Empty);
        }

        /// <summary>
        /// Keeps the input order. A null payments list yields an empty list. The match is an exact,
        /// case-sensitive string comparison, and it needs every payment's TransactionType to be
        /// non-null.
        /// </summary>
        private IList<PaymentItem> getPaysByType(String type)
        {
            IList<PaymentItem> selPays = new List<PaymentItem>();
            if (payments != null)
            {
                foreach (PaymentItem p in payments)
                {
                    if (p.TransactionType.Equals(type))
                    {
                        selPays.Add(p);
                    }
                }
            }
            return selPays;
        }

        private void AddContentCell(Row row, int cellIndex, string str, ParagraphAlignment alignment)
        {
            row.Cells[cellIndex].AddParagraph(str);
            row.Cells[cellIndex].Format.Font.Bold = false;
            row.Cells[cellIndex].Format.Alignment = alignment;
            row.Cells[cellIndex].VerticalAlignment = VerticalAlignment.Bottom;
        }

        /// <summary>
        /// Recomputes paySums from payments each time, so any value assigned to paySums beforehand
        /// is replaced.
        /// </summary>
        private void FillContent()
        {
            paySums = getPaySum(payments);
            if (paySums != null)
            {
                foreach (PayType payType in paySums)
                {
                    CreateHeadTable(payType);
                    IList<PaymentItem> pays = getPaysByType(payType.Code);
                    // tableInner stays null when a type has no payments; the foreach below then
                    // runs zero times, so the null is never used.
                    Table tableInner = null;                    
                    if (pays.Count > 0)
                    {
                        tableInner = section.AddTable();
                        tableInner.Style = ContentStyleName;
                        tableInner.Borders.Width = 0;
                        tableInner.Rows.LeftIndent = 0;

                        // Before you can add a row, you must define the columns
                        Column column = tableInner.AddColumn("4cm");
                        column.Format.Alignment = ParagraphAlignment.Left;

                        Column column2 = tableInner.AddColumn("4cm");
                        column2.Format.Alignment = ParagraphAlignment.Left;

                        Column column3 = tableInner.AddColumn("8cm");
                        column3.Format.Alignment = ParagraphAlignment.Right;


                        // An empty, borderless row gives spacing between the summary line and the
                        // first payment; the same is done after the last one.
                        tableInner.AddRow().Borders.Visible = false;
                    }
                    foreach (PaymentItem p in pays)
                    {
                        // Create the item table
                        Row row = tableInner.AddRow();
                        row.Format.Font.Size = 7;
                        row.Style = ContentStyleName;
                        row.HeadingFormat = false;
                        row.Format.Alignment = ParagraphAlignment.Center;
                        // The row is set bold, but AddContentCell resets each cell to non-bold.
                        row.Format.Font.Bold = true;

                        // "G" prints the general date and long time in the current culture.
                        AddContentCell(row, 0, p.TransactionDate.ToString("G"), ParagraphAlignment.Left);
                        AddContentCell(row, 1, p.AccountName, ParagraphAlignment.Left);
                        AddContentCell(row, 2, string.Format("{0:C}", p.Amount), ParagraphAlignment.Right);
                    }
                    if (pays.Count > 0)
                    {
                        tableInner.AddRow().Borders.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sums amounts per TransactionType and appends a grand-total entry labelled with the
        /// C_Total resource. For example, A 10, B 5, A 2.5 gives A 12.5, B 5, total 17.5. A null
        /// list gives only the total entry with 0. The type entries follow the dictionary's key
        /// order, and each TransactionType must be non-null because it is used as a dictionary key.
        /// </summary>
        private IList<PayType> getPaySum(IList<PaymentItem> pays)
        {
            IList<PayType> paySums = new List<PayType>();
            IDictionary<String, decimal> sums = new Dictionary<String, decimal>();
            decimal totalAmount = 0.0M;
            if (pays != null)
            {
                foreach (PaymentItem p in pays)
                {
                    if (sums.ContainsKey(p.TransactionType))
                    {
                        sums[p.TransactionType] += p.Amount;
                    }
                    else
                    {
                        sums[p.TransactionType] = p.Amount;
                    }
                    totalAmount += p.Amount;
                }
            }
            foreach (String type in sums.Keys)
            {
                paySums.Add(new PayType { Code = type, Sum = sums[type] });
            }
            // The total entry uses the label as its Code. FillContent's lookup for it finds no
            // payments unless some payment's type equals that label, so normally it prints as a
            // summary row only.
            paySums.Add(new PayType { Code = SchedulerResource.C_Total, Sum = totalAmount });
            return paySums;
        }
        #endregion
    }
}
