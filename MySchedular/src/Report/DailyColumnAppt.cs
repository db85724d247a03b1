/*
 * Builds a landscape PDF report of one day's appointments with a six-column table and one row per
 * appointment. CreateDocument looks up each appointment's resource name through an event dispatch
 * and totals fees, invoice totals and payments into three fields as it goes. The totals are
 * appended to the page header paragraph only after the loop has run, so they are printed on every
 * page. If any resource lookup fails, an error popup is shown and no document is returned.
 */
using System;
using System.Collections.Generic;
using AppResource;
using Common;
using Dto;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using MySchedular.Util;
using Common.Util;
using PdfSharpCore.Pdf;
using AppEvent.Event;
using AppEvent.Result;
using MySchedular.Models;

namespace MySchedular.Report
{
    public class DailyColumnAppt: PdfUtil
    {
        public IList<ApptItem> Appts { get; set; }
        public DateTime ReportDate { get; set; }

        /// <summary>
        /// Sum of Fee over every appointment, whatever its status; it is added to inside
        /// CreateDocument's loop.
        /// </summary>
        private decimal preSale;
        /// <summary>
        /// Sum of InvoiceTotal, counted only for appointments whose status equals
        /// ApptStatus.Complete.
        /// </summary>
        private decimal sale;
        /// <summary>
        /// Sum of Paid, counted only for completed appointments, like sale.
        /// </summary>
        private decimal paid;


        protected override string getFileName()
        {
            // The name carries only the hour, minute and second, so two reports made in the same
            // second get the same name.
            return "DailyAppt_" + DateTime.Now.ToString("HHmmss") + ".pdf";
        }


        protected override Document CreateDocument()
        {
            Document doc = new Document();
            Style style = doc.Styles["Normal"];

            Style occHeaderStyle = doc.Styles.AddStyle(HeaderStyleName, "Normal");
            occHeaderStyle.Font.Name = DocFontName;
            occHeaderStyle.Font.Size = HeaderFontSize;

            Style s = doc.Styles.AddStyle(ContentStyleName, "Normal");
            s.Font.Name = DocFontName;
            s.Font.Size = ContentFontSize;

            doc.DefaultPageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Landscape;

            Section section = doc.AddSection();
            // With odd/even headers turned off the primary footer applies to every page; a clone
            // is still added to the even-page footer so the same paragraph object is not placed in
            // two containers.
            section.PageSetup.OddAndEvenPagesHeaderFooter = false;
            section.PageSetup.StartingNumber = 1;

            HeaderFooter header = section.Headers.Primary;
            header.Style = HeaderStyleName;
            Paragraph paragraph = header.AddParagraph(SchedulerResource.Report_DailyResourceAppt_ReportHeader + " " + ReportDate.ToShortDateString());

            // Create footer
            Paragraph footer = new Paragraph();
            footer.Format.Alignment = ParagraphAlignment.Right;
            footer.AddPageField();
            section.Footers.Primary.Add(footer);
            section.Footers.EvenPage.Add(footer.Clone());

            // Create the item table
            Table table = new Table();
            table.Style = HeaderStyleName;
            table.Borders.Visible = true;
            table.Borders.Width = 0.25;

            // The six widths are 2, 4, 2, 5, 7 and 5 cm, 25 cm in total, and their order matches
            // the header cells filled below.
            Column column = table.AddColumn(Unit.FromCentimeter(2));
            column.Format.Alignment = ParagraphAlignment.Left;

            column = table.AddColumn(Unit.FromCentimeter(4));
            column.Format.Alignment = ParagraphAlignment.Left;

            column = table.AddColumn(Unit.FromCentimeter(2));
            column.Format.Alignment = ParagraphAlignment.Left;

            column = table.AddColumn(Unit.FromCentimeter(5));
            column.Format.Alignment = ParagraphAlignment.Left;

            column = table.AddColumn(Unit.FromCentimeter(7));
            column.Format.Alignment = ParagraphAlignment.Left;

            column = table.AddColumn(Unit.FromCentimeter(5));
            column.Format.Alignment = ParagraphAlignment.Left;

            Row row = table.AddRow();
            row.Format.Font.Size = 9;
            row.Shading.Color = Colors.AliceBlue;
            row.Cells[0].AddParagraph(SchedulerResource.C_ApptNo);
            row.Cells[1].AddParagraph(SchedulerResource.Title_Sale_ServiceTime);
            row.Cells[2].AddParagraph(SchedulerResource.C_Status);
            row.Cells[3].AddParagraph(SchedulerResource.C_Customer);
            row.Cells[4].AddParagraph(SchedulerResource.Report_DailyDetail_ServiceFee);
            row.Cells[5].AddParagraph(SchedulerResource.C_Resource);
            // Counts table rows. It starts at 1 for the header row, so after the loop it equals
            // Appts.Count + 1.
            int j = 1;
            foreach (ApptItem appt in Appts)
            {
                preSale += appt.Fee;
                if (appt.Status.Equals(ApptStatus.Complete))
                {
                    sale += appt.InvoiceTotal;
                    paid += appt.Paid;
                }
                row = table.AddRow();
                row.Format.Font.Size = 8;
                row.Style = ContentStyleName;
                row.Cells[0].AddParagraph(appt.ApptNo.ToString());
                row.Cells[1].AddParagraph(appt.StartTime.ToString() +" ~ "+ appt.EndTime.ToString());
                row.Cells[2].AddParagraph(appt.StatusStr);

                var customer = appt.ClientStr + "\r\n" + appt.ClientContactStr;
                // For Chinese text the customer string is passed through StrUtil.WordWrap with
                // width 20; otherwise its own line break is the only break.
                row.Cells[3].AddParagraph(IsUsingCn ?
                            StrUtil.WordWrap(customer, 20) :
                            customer );

                // find the resourceName from Id 
                var resourceEvent = (ColumnEventResult)new Util.EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.Find) { Id = appt.ResourceId }, null);
                // A failed lookup abandons the whole report after the error popup, even if earlier
                // rows were already built.
                if (!resourceEvent.Success)
                {
                    Util.PopUpUtil.Error(resourceEvent.Msg);
                    return null;
                }
                ResourceInfoDto resource = resourceEvent.Dto;

                var service = appt.ServiceName +":"+ appt.Remark + "\r\n/" + appt.Fee.ToString();
                row.Cells[4].AddParagraph(IsUsingCn ? 
                            StrUtil.WordWrap(service, 15) 
                            : service );

                row.Cells[5].AddParagraph(resource.Display);
                j++;
            }
            // Draws a 0.5-point box around columns 0 to 5 and j rows. For example, with 3
            // appointments j is 4, which covers the header and the 3 data rows.
            table.SetEdge(0, 0, 6, j, Edge.Box, BorderStyle.Single, 0.5, Colors.Black);

            //append total
            paragraph.AddTab();
            paragraph.AddText(SchedulerResource.Report_DailyDetail_PreSale + ": " + String.Format("{0:C}", preSale));
            paragraph.AddText("       " + SchedulerResource.C_Sale + ": " + String.Format("{0:C}", sale));
            paragraph.AddText("       " + SchedulerResource.C_Paid + ": " + String.Format("{0:C}", paid));

            doc.LastSection.Add(table);

            // Prints the time the report was generated under the table.
            doc.LastSection.AddParagraph("\r\n" + DateTime.Now.ToString(), ContentStyleName);

            return doc;
        }

    }
}
