/*
 * Builds a portrait PDF with one row per referral key, showing its count and its share of the
 * total. The Items setter reshapes the input before rendering. Entries with a null or empty Key
 * are merged into a single no-referral row placed after the named keys, and a total row is
 * appended last. While doing this, the setter sums every value into totalCount. CreateDocument
 * then defines styles, adds the section with header and footer, writes Title as a paragraph above
 * the table, and fills a three-column table from Items.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System;
using System.Collections.Generic;
using Common.Util;
using Dto;
using AppResource;

namespace MySchedular.Util
{
    public class CustReferralReport : PdfUtil
    {
		/// <summary>
		/// Includes the empty-key entries; FillContent divides each row's value by this sum to get
		/// the percentage column.
		/// </summary>
		private int totalCount = 0;
		private IList<KVIntReportItem> _items;
		public IList<KVIntReportItem> Items {
			get{ return _items; }
			// A null value leaves Items as an empty list, so the table gets no rows, not even a
			// total.
			set{
				List<KVIntReportItem> list = new List<KVIntReportItem> ();
				if (value != null) {
					int noReferral = 0;
					foreach (var it in value) {
						if (string.IsNullOrEmpty (it.Key)) {
							noReferral += it.Value;
						}else {
							list.Add (new KVIntReportItem(){Key = it.Key, Value = it.Value});
						}
						totalCount += it.Value;
					}
					// Example: input {A:3, "":2, B:5} gives the rows A 3, B 5, then the
					// no-referral row 2, then the total 10.
					if (noReferral > 0) {
						list.Add( new KVIntReportItem() {Key = SchedulerResource.C_NoReferral, Value = noReferral});
					}
					list.Add (new KVIntReportItem() {Key = SchedulerResource.C_Total, Value = totalCount});
				}
				_items = list;
			} 
		}

		Document document;
		Section section;

		#region Implementation of PdfUtil

		/// <summary>
		/// The name embeds the report range as crr_yyyy_MM_dd_yyyy_MM_dd.pdf; StartDate and EndDate
		/// must both have values.
		/// </summary>
		protected override string getFileName(){
			return "crr_" + StartDate.Value.ToString("yyyy_MM_dd") + "_" + EndDate.Value.ToString("yyyy_MM_dd")+ ".pdf";
		}

		protected override Document CreateDocument(){
			this.document = new Document();
			document.DefaultPageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;
			DefineStyles();
			CreatePage ();
			CreateHeadSec ();
			FillContent ();
			return this.document;
		}

		void DefineStyles(){

			document.Styles[StyleNames.Normal].Font.Name = DocFontName;
			document.Styles[StyleNames.Header].ParagraphFormat.AddTabStop ("16cm", TabAlignment.Right);
			document.Styles[StyleNames.Footer].ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

			Style headerStyle = document.Styles.AddStyle (HeaderStyleName, StyleNames.Normal);
			headerStyle.Font.Name = DocFontName;
			headerStyle.Font.Size = HeaderFontSize;

			Style contentStyle = document.Styles.AddStyle (ContentStyleName, StyleNames.Normal);
			contentStyle.Font.Name = DocFontName;
			contentStyle.Font.Size = ContentFontSize;

		}

        void CreatePage()
        {
			this.section = document.AddSection ();
			//设置输出者信息
			Paragraph paragraph = section.Footers.Primary.AddParagraph ();
			paragraph.AddText(SchedulerResource.Msg_Quavovik_Report);
			paragraph.Format.Font.Size = 9;
			paragraph.Format.Alignment = ParagraphAlignment.Center;
			// The page header here is a fixed resource string, and Title goes into the body
			// through CreateHeadSec instead.
			section.Headers.Primary.AddParagraph ().AddFormattedText (SchedulerResource.Header_Cust_Referral_Report, TextFormat.Bold);
        }

		/// <summary>
		/// Must run after CreatePage, because it writes into the section that CreatePage assigns.
		/// </summary>
		void CreateHeadSec(){
			Paragraph paragraph = this.section.AddParagraph ();
			paragraph.Style = ContentStyleName;
			paragraph.Format.SpaceAfter="1cm";
			paragraph.AddText (this.Title);
		}

		void AddContentCell(Row row, int cellIndex, string str, ParagraphAlignment alignment){
			row.Cells [cellIndex].AddParagraph (str);
			row.Cells [cellIndex].Format.Font.Bold=false;
			row.Cells [cellIndex].Format.Alignment=alignment;
			row.Cells [cellIndex].VerticalAlignment = VerticalAlignment.Center;
		}

		void FillContent(){

			Table table=null;

			table=this.section.AddTable ();
            table.Format.SpaceBefore = "1cm";
            table.Style = ContentStyleName;
			table.Borders.Color = Colors.Black;
			table.Borders.Width = 0.25;
			table.Borders.Left.Width = 0.5;
			table.Borders.Right.Width = 0.5;
			table.AddColumn ("8cm").Format.Alignment = ParagraphAlignment.Left;
			table.AddColumn ("4cm").Format.Alignment = ParagraphAlignment.Left;
			table.AddColumn ("4cm").Format.Alignment = ParagraphAlignment.Left;

			foreach (var item in Items) {
				Row _row = table.AddRow ();
				_row.Format.Font.Size = 12;
				_row.Style = ContentStyleName;
				_row.HeadingFormat = false;
				_row.Format.Alignment = ParagraphAlignment.Center;
				_row.Format.Font.Bold = true;

				AddContentCell (_row,0, item.Key,ParagraphAlignment.Left);
				AddContentCell (_row,1, item.Value.ToString(),ParagraphAlignment.Left);
				// Rounds to one decimal: 3 of 10 gives 30% and 1 of 3 gives 33.3%, and the total
				// row shows 100%. When totalCount is zero, every row shows 0%.
				if (totalCount > 0) {
					AddContentCell (_row, 2, (Math.Round (((double)item.Value / totalCount * 100d), 1)).ToString () + "%",ParagraphAlignment.Left);
				}else {
					AddContentCell (_row, 2, "0%",ParagraphAlignment.Left);
				}

			}
		}
		#endregion

    }

}
