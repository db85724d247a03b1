/*
 * Builds a portrait PDF that lists the entries of Items as a two-column table, one row per entry,
 * with each amount formatted as currency. CreateDocument runs the steps in a fixed order.
 * DefineStyles comes first so the named content style exists before the table and rows use it.
 * CreatePage then creates the section with its header and footer, and FillContent adds the table
 * to that section. The document and section fields carry state between these steps, so FillContent
 * depends on CreatePage having run first.
 */
using System;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Collections.Generic;
using AppResource;
using Common.Util;

namespace MySchedular.Util
{

    public class ARFullPdf : PdfUtil
    {
        /// <summary>
        /// Each Key becomes the left cell and each Value the right cell, and rows appear in the
        /// order the dictionary enumerates them.
        /// </summary>
        public Dictionary<string, decimal> Items { set; get; }

        Document document;
		Section section;
		#region Implementation of PdfUtil

		/// <summary>
		/// The name embeds the report range in the form ar_yyyy_MM_dd_yyyy_MM_dd.pdf. StartDate and
		/// EndDate must both have values, or .Value throws.
		/// </summary>
		protected override string getFileName(){
			return "ar_" +  StartDate.Value.ToString("yyyy_MM_dd") + "_" + EndDate.Value.ToString("yyyy_MM_dd")+ ".pdf";
		}

		protected override Document CreateDocument(){
			this.document = new Document();
			document.DefaultPageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;
			DefineStyles();
			CreatePage ();
			FillContent ();
			return this.document;
		}

		void DefineStyles(){
			document.Styles[StyleNames.Normal].Font.Name = DocFontName;
			// The 16cm right tab equals the table's full width of 12cm plus 4cm, and the 8cm
			// centre tab is half of that.
			document.Styles[StyleNames.Header].ParagraphFormat.AddTabStop ("16cm", TabAlignment.Right);
			document.Styles[StyleNames.Footer].ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

			Style headerStyle = document.Styles.AddStyle (HeaderStyleName, StyleNames.Normal);
			headerStyle.Font.Name = DocFontName;
			headerStyle.Font.Size = HeaderFontSize;

			Style contentStyle = document.Styles.AddStyle (ContentStyleName, StyleNames.Normal);
			contentStyle.Font.Name = DocFontName;
			contentStyle.Font.Size = ContentFontSize;
		}

		void CreatePage(){
			this.section = document.AddSection ();
			//设置输出者信息
			Paragraph paragraph = section.Footers.Primary.AddParagraph ();
			paragraph.AddText(SchedulerResource.Msg_Quavovik_Report);
			paragraph.Format.Font.Size = 9;
			paragraph.Format.Alignment = ParagraphAlignment.Center;

			section.Headers.Primary.AddParagraph ().AddFormattedText (this.Title, TextFormat.Bold);
		}

		/// <summary>
		/// The cell's own format overrides the row's bold and centred format, so the text in each
		/// filled cell is plain, aligned as requested and centred vertically.
		/// </summary>
		void AddContentCell(Row row, int cellIndex, string str, ParagraphAlignment alignment){
			row.Cells [cellIndex].AddParagraph (str);
			row.Cells [cellIndex].Format.Font.Bold=false;
			row.Cells [cellIndex].Format.Alignment=alignment;
			row.Cells [cellIndex].VerticalAlignment = VerticalAlignment.Center;
		}

		void FillContent(){

			Table table=null;

			table=this.section.AddTable ();
			table.Style = ContentStyleName;
			table.Borders.Color = Colors.Black;
			table.Borders.Width = 0.25;
			table.Borders.Left.Width = 0.5;
			table.Borders.Right.Width = 0.5;

			table.AddColumn ("12cm").Format.Alignment = ParagraphAlignment.Left;
			table.AddColumn ("4cm").Format.Alignment = ParagraphAlignment.Left;

			// Each row is set bold and centred here, but both AddContentCell calls reset this per
			// cell, so the visible text ends up plain and left-aligned.
			foreach (var item in Items) {

				Row _row = table.AddRow ();
				_row.Format.Font.Size = 12;
				_row.Style = ContentStyleName;
				_row.HeadingFormat = false;
				_row.Format.Alignment = ParagraphAlignment.Center;
				_row.Format.Font.Bold = true;

                AddContentCell(_row, 0, item.Key, ParagraphAlignment.Left);
                // {0:C} uses the current culture's currency format, so the symbol and the number
                // of decimals depend on the machine running the report.
                AddContentCell (_row, 1, String.Format ("{0:C}", item.Value), ParagraphAlignment.Left);
            }
		}
		#endregion

    }

}
