/*
 * Builds a landscape PDF report of appointments split by resource. CreateDocument calls
 * DefineStyles, CreatePage and FillContent in that order, and the three share the document and
 * section fields. FillContent picks out each resource's appointments with containResource, then
 * writes a head table (CreateHeadTable), an appointment table (CreateApptTable) and a sum line
 * (getSumStr) for that resource. One more getSumStr line over all of Appts closes the report,
 * followed by the print time.
 */
using System;
using System.Collections.Generic;
using AppResource;
using Common;
using Dto;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MySchedular.Util;
using Common.Util;

namespace MySchedular.Report
{
    /// <summary>
    /// Landscape list of appointments grouped by resource. Each resource with appointments gets a
    /// head line with its name and rate, a table of its appointments (those it provides or
    /// assists), and a line of its sums. A line of sums over all appointments closes the report.
    /// </summary>
    public class DailyDetail : PdfUtil
    {
        public IList<ResourceItem> Resources { get; set; }
        public IList<ApptItem> Appts { get; set; }

        /// <summary>
        /// These are set by CreateDocument and CreatePage, and every helper below writes into them,
        /// so a helper called before both have run finds them null.
        /// </summary>
        private Document document;
        private Section section;

        protected override string getFileName()
        {
            // At 14:05:09 the file is DailyDetail_140509.pdf.
            return "DailyDetail_" + DateTime.Now.ToString("HHmmss") + ".pdf";
        }

        protected override Document CreateDocument()
        {
            this.document = new Document();
            this.document.DefaultPageSetup.Orientation = Orientation.Landscape;

            // The order matters. The styles must exist before any table or paragraph names them,
            // and CreatePage must set section before FillContent adds to it.
            DefineStyles();
            CreatePage();
            FillContent();

            return this.document;
        }

        private void DefineStyles()
        {
            // Paragraphs with no style of their own, such as the footer's page number, fall back
            // to Normal, so they also get the document font.
            this.document.Styles["Normal"].Font.Name = DocFontName;

            Style style = this.document.Styles.AddStyle(HeaderStyleName, "Normal");
            style.Font.Name = DocFontName;
            style.Font.Size = HeaderFontSize;

            Style style2 = this.document.Styles.AddStyle(ContentStyleName, "Normal");
            style2.Font.Name = DocFontName;
            style2.Font.Size = ContentFontSize;
        }

        /// <summary>
        /// The header names the report and the days the appointments span, first to last.
        /// </summary>
        private void CreatePage()
        {
            section = this.document.AddSection();
            section.PageSetup.OddAndEvenPagesHeaderFooter = false;
            section.PageSetup.StartingNumber = 1;

            string header = SchedulerResource.Msg_ApptList_Detail_Report;
            // When Appts is null or empty, the header is the report title with no date range.
            if (Appts != null && Appts.Count > 0)
            {
                // Both ends start at the first appointment and the loop widens them, so Appts need
                // not be sorted. With starts on the 3rd, 1st and 2nd, the header reads "1st ~
                // 3rd". When every start falls on one day, both dates are the same.
                DateTime first = Appts[0].StartTime;
                DateTime last = Appts[0].StartTime;
                foreach (ApptItem appt in Appts)
                {
                    if (appt.StartTime < first) first = appt.StartTime;
                    if (appt.StartTime > last) last = appt.StartTime;
                }
                header += "   " + first.ToShortDateString() + " ~ " + last.ToShortDateString();
            }
            Paragraph paragraph = section.Headers.Primary.AddParagraph();
            paragraph.Style = HeaderStyleName;
            paragraph.AddFormattedText(header, TextFormat.Bold);

            Paragraph footer = new Paragraph();
            footer.Format.Alignment = ParagraphAlignment.Right;
            footer.AddPageField();
            section.Footers.Primary.Add(footer);
            section.Footers.EvenPage.Add(footer.Clone());
        }

        /// <summary>
        /// Every appointment's fee counts toward pre-sale. Invoice total and paid count only when
        /// the status is Complete, as in the daily column report.
        /// </summary>
        private string getSumStr(IList<ApptItem> appts)
        {
            // The sums are local and start at zero on each call, so one method serves each
            // resource's line and the closing total.
            decimal preSale = 0, sale = 0, paid = 0;
            foreach (ApptItem appt in appts)
            {
                preSale += appt.Fee;
                if (appt.Status.Equals(ApptStatus.Complete))
                {
                    sale += appt.InvoiceTotal;
                    paid += appt.Paid;
                }
            }
            return SchedulerResource.Report_DailyDetail_PreSale + ": " + String.Format("{0:C}", preSale)
                + "       " + SchedulerResource.C_Sale + ": " + String.Format("{0:C}", sale)
                + "       " + SchedulerResource.C_Paid + ": " + String.Format("{0:C}", paid);
        }

        private void CreateHeadTable(ResourceItem resource)
        {
            Table table = section.AddTable();
            table.Style = HeaderStyleName;
            // A zero width hides the grid. The only visible line is the bottom rule that SetEdge
            // draws below the name and rate.
            table.Borders.Width = 0;
            table.Rows.LeftIndent = 0;

            table.AddColumn(Unit.FromCentimeter(15)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(10)).Format.Alignment = ParagraphAlignment.Right;

            Row row = table.AddRow();
            row.Format.Font.Bold = true;
            row.Cells[0].AddParagraph(resource.Display);
            // HourRateLabel reads RateType, so a resource without one shows no rate.
            row.Cells[1].AddParagraph(resource.RateType == null ? "" : resource.HourRateLabel);

            // Columns 0 to 1 and the single row 0 get a bottom rule only.
            table.SetEdge(0, 0, 2, 1, Edge.Bottom, BorderStyle.Single, 0.5, Colors.Black);
        }

        private void FillContent()
        {
            // With null Appts nothing is written, not even the total line, so the page holds only
            // its header and footer.
            if (Appts == null) return;

            // With null Resources no per-resource blocks are written, but the total over Appts
            // still is.
            if (Resources != null)
            {
                foreach (ResourceItem resource in Resources)
                {
                    IList<ApptItem> appts = new List<ApptItem>();
                    foreach (ApptItem appt in Appts)
                    {
                        // An appointment joins every resource that containResource matches, so it
                        // can be listed and summed under more than one resource. The closing total
                        // counts it once. Example: a 100 fee with provider A and assistant B adds
                        // 100 to A's pre-sale line and 100 to B's, but only 100 to the total.
                        if (appt.containResource(resource.Id)) appts.Add(appt);
                    }
                    // A resource without appointments is left out.
                    if (appts.Count == 0) continue;

                    CreateHeadTable(resource);
                    CreateApptTable(resource, appts);
                    Paragraph sum = section.AddParagraph(getSumStr(appts), ContentStyleName);
                    sum.Format.SpaceBefore = "0.1cm";
                    sum.Format.SpaceAfter = "0.5cm";
                }
            }

            // The total runs over all of Appts, including any appointment that matched none of the
            // listed resources.
            Paragraph total = section.AddParagraph(SchedulerResource.C_Total + "   " + getSumStr(Appts), HeaderStyleName);
            total.Format.Font.Bold = true;
            section.AddParagraph("\r\n" + DateTime.Now.ToString(), ContentStyleName);
        }

        private void CreateApptTable(ResourceItem resource, IList<ApptItem> appts)
        {
            Table table = section.AddTable();
            table.Style = ContentStyleName;
            table.Borders.Visible = true;
            table.Borders.Width = 0.25;

            // The seven widths (2+4.5+2.5+4+4+6+2 = 25 cm) follow the header cells 0 to 6 below,
            // in order.
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(4.5)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(2.5)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(4)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(6)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(2)).Format.Alignment = ParagraphAlignment.Right;

            Row row = table.AddRow();
            // HeadingFormat makes MigraDoc repeat this header row at the top of each page the
            // table spills onto.
            row.HeadingFormat = true;
            row.Format.Font.Size = 9;
            row.Shading.Color = Colors.AliceBlue;
            row.Cells[0].AddParagraph(SchedulerResource.C_ApptNo);
            row.Cells[1].AddParagraph(SchedulerResource.Title_Sale_ServiceTime);
            row.Cells[2].AddParagraph(SchedulerResource.C_Status);
            row.Cells[3].AddParagraph(SchedulerResource.C_Customer);
            row.Cells[4].AddParagraph(SchedulerResource.C_Contact);
            row.Cells[5].AddParagraph(SchedulerResource.Report_DailyDetail_ServiceFee);
            row.Cells[6].AddParagraph(SchedulerResource.C_Fee);

            foreach (ApptItem appt in appts)
            {
                row = table.AddRow();
                row.Format.Font.Size = 8;
                row.Cells[0].AddParagraph(appt.ApptNo.ToString());
                row.Cells[1].AddParagraph(appt.StartTime.ToString() + " ~ " + appt.EndTime.ToString());
                row.Cells[2].AddParagraph(appt.StatusStr);
                row.Cells[3].AddParagraph(wrap(appt.ClientStr, 20));
                row.Cells[4].AddParagraph(wrap(appt.ClientContactStr, 20));

                // The assistant's rows are tagged, as the CSV export tags the provider column.
                string service = appt.ServiceName + ":" + appt.Remark;
                // The tag needs both a secondary resource and a table for a resource other than
                // the main one. With ResourceId A and SecResourceId B, the row in B's table is
                // tagged and the row in A's is not.
                if (!string.IsNullOrEmpty(appt.SecResourceId) && !resource.Id.Equals(appt.ResourceId))
                {
                    service += " [" + SchedulerResource.C_Assist + "]";
                }
                row.Cells[5].AddParagraph(wrap(service, 30));
                // The Fee column shows the fee whatever the status, as the pre-sale sum counts it.
                row.Cells[6].AddParagraph(String.Format("{0:C}", appt.Fee));
            }
            // Heavier outer box over the 0.25 inner grid, header row included.
            table.SetEdge(0, 0, 7, appts.Count + 1, Edge.Box, BorderStyle.Single, 0.5, Colors.Black);
        }

        /// <summary>
        /// Chinese text has no spaces for the renderer to break at, so it is wrapped by width.
        /// </summary>
        private string wrap(string text, int width)
        {
            // A null value becomes empty text. Any other value passes through unchanged unless the
            // Chinese setting asks for wrapping.
            if (text == null) return "";
            return IsUsingCn ? StrUtil.WordWrap(text, width) : text;
        }
    }
}
