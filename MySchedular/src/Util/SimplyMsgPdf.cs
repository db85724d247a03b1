using System;
using MigraDocCore.DocumentObjectModel;
using AppResource;

namespace MySchedular.Util
{
    /// <summary>
    /// A one-page note: Title in the header, then Msg as the body, one line per CRLF. Used for
    /// receipts such as an in-store credit charge or refund.
    /// </summary>
    public class SimplyMsgPdf : PdfUtil
    {
        private Document document;
        private Section section;

        /// <summary>
        /// The body text. Each CRLF starts a new line.
        /// </summary>
        public string Msg { get; set; }

        private string _fileName = "msg_";
        /// <summary>
        /// Prefix of the saved file name; the time of day and ".pdf" follow it.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        protected override string getFileName()
        {
            // At 14:05:09 with the prefix "refund_tran_" the file is refund_tran_140509.pdf.
            return FileName + DateTime.Now.ToString("HHmmss") + ".pdf";
        }

        protected override Document CreateDocument()
        {
            this.document = new Document();
            this.document.DefaultPageSetup.Orientation = Orientation.Portrait;
            DefineStyles();
            CreatePage();
            FillContent();
            return this.document;
        }

        void DefineStyles()
        {
            this.document.Styles[StyleNames.Normal].Font.Name = DocFontName;
            this.document.Styles[StyleNames.Header].ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);
            this.document.Styles[StyleNames.Footer].ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

            Style style = this.document.Styles.AddStyle(HeaderStyleName, StyleNames.Normal);
            style.Font.Name = DocFontName;
            style.Font.Size = HeaderFontSize;

            style = this.document.Styles.AddStyle(ContentStyleName, StyleNames.Normal);
            style.Font.Name = DocFontName;
            style.Font.Size = ContentFontSize;
        }

        void CreatePage()
        {
            this.section = this.document.AddSection();

            Paragraph paragraph = this.section.Footers.Primary.AddParagraph();
            paragraph.AddText(SchedulerResource.Msg_Quavovik_Report);
            paragraph.Format.Font.Size = 9;
            paragraph.Format.Alignment = ParagraphAlignment.Center;

            paragraph = this.section.Headers.Primary.AddParagraph();
            paragraph.Style = HeaderStyleName;
            paragraph.AddFormattedText(Title, TextFormat.Bold);
        }

        void FillContent()
        {
            if (string.IsNullOrEmpty(Msg)) return;
            foreach (string line in Msg.Replace("\r\n", "\n").Split('\n'))
            {
                Paragraph paragraph = this.section.AddParagraph(line.Trim(), ContentStyleName);
                paragraph.Format.SpaceAfter = "0.2cm";
            }
        }
    }
}
