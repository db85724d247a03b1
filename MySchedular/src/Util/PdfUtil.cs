/*
 * Base class for the report PDFs. Subclasses supply the MigraDoc document and the file name, and
 * ToPdf renders that document with PdfSharpCore. It stamps an optional diagonal watermark on every
 * rendered page and saves the result to the temp directory. Open passes the saved file to the
 * system PDF viewer. Shared values such as the title, the culture-dependent font, font sizes and
 * style names live here so that subclasses build with the same settings.
 */
using System;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using Common.Util;
using Common;
using System.IO;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf;
using PdfSharpCore.Drawing;
using System.Threading;

namespace MySchedular.Util
{
    public abstract class PdfUtil
    {
        private string _title;
        protected abstract string getFileName();
        protected abstract MigraDocCore.DocumentObjectModel.Document CreateDocument();
        public string CompanyName { get; set;  }
        public string ReportName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Title {
            get {
                // A non-empty set title wins. Otherwise a title is composed on each read; for
                // example, company "Shop", report "Payments" and no dates give Shop, Payments,
                // then C_DateRange with C_NotSpecified ~ C_NotSpecified, separated by three
                // spaces.
                if (!string.IsNullOrEmpty(_title)) return _title;
                string ti = CompanyName + "   " + ReportName + "   " + AppResource.SchedulerResource.C_DateRange + ": ";
                if (StartDate.HasValue)
                {
                    // "D" is the long date pattern, taken from the resource culture rather than
                    // the thread culture.
                    ti += StartDate.Value.ToString("D", AppResource.SchedulerResource.Culture);
                }
                else
                {
                    ti += AppResource.SchedulerResource.C_NotSpecified;
                }
                ti += " ~ ";
                if (EndDate.HasValue)
                {
                    ti += EndDate.Value.ToString("D", AppResource.SchedulerResource.Culture);
                }
                else
                {
                    ti += AppResource.SchedulerResource.C_NotSpecified;
                }
                return ti;
            }
            set
            {
                _title = value;
            }
        }

        public string WaterMark { get; set;  }
        private int _waterMarkFontSize = 140;
        public int WaterMarkFontSize {
            get { return _waterMarkFontSize; }
            set { _waterMarkFontSize = value; }
        }

        public string ToPdf()
        {
            Document doc = CreateDocument();

            //Create a renderer for the MigraDoc document.
            PdfDocumentRenderer renderer = new PdfDocumentRenderer(true);
            renderer.Document = doc;

            // Layout and render document to PDF
            renderer.RenderDocument();

            // add water mark on each PdfPage
            if (!string.IsNullOrEmpty(WaterMark))
            {
                for (int i = 0; i < renderer.PdfDocument.Pages.Count; i++)
                {
                    CreateWaterMark(renderer.PdfDocument.Pages[i]);
                }
            }

            // Save the document...
            string createdFile = Path.Combine(Path.GetTempPath(), getFileName());
            renderer.PdfDocument.Save(createdFile);
            return createdFile;

        }

        public string DocFontName
        {
            get
            {
                // This is read on each access, so the font follows the thread culture at the
                // moment a style or watermark is built.
                if (Thread.CurrentThread.CurrentCulture.Name.Equals(SupportedCulture.ChineseCHS)) return FontUtil.getFontNameCn();
                else return FontUtil.getFontNameEn();
            }
        }

        public bool IsUsingCn
        {
            get { return Thread.CurrentThread.CurrentCulture.Name.Equals(SupportedCulture.ChineseCHS); }
        }

        // normal heading and content size
        public int HeaderFontSize
        {
            get { return 13; }
        }

        public int ContentFontSize
        {
            get { return 12; }
        }

        public string HeaderStyleName
        {
            get { return "Table"; }
        }

        public string ContentStyleName
        {
            get { return "Content"; }
        }

        // add waterMark only for a PdfPage
        protected void CreateWaterMark(PdfPage page) 
        {
            //open the page to draw the watermark
            XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append);

            //create the water mark text
            XFont font = new XFont(DocFontName, _waterMarkFontSize, XFontStyle.Regular);
            XSize size = gfx.MeasureString(WaterMark, font);

            //rotate the coordinate system
            gfx.TranslateTransform(page.Width / 2, page.Height / 2);
            // Rotating by minus the arctangent of height over width around the page centre lines
            // the text up with the page diagonal. A square page gives atan(1) = 45°, so a rotation
            // of -45 degrees.
            gfx.RotateTransform(-Math.Atan(page.Height / page.Width) * 180 / Math.PI);
            gfx.TranslateTransform(-page.Width / 2, -page.Height / 2);

            // Drawn as text: PdfSharpCore's XGraphicsPath.AddString adds no outlines, so a path
            // would leave the page blank. TopLeft places the text's top-left corner at the point.
            XFont markFont = new XFont(DocFontName, _waterMarkFontSize, XFontStyle.BoldItalic);

            // The first FromArgb value is alpha, and 50 out of 255 leaves the colour mostly
            // transparent over the report text.
            XBrush brush = new XSolidBrush(XColor.FromArgb(50, 106, 90, 205));

            // The point is moved back from the centre by half the measured text size, so the text
            // sits around the centre of the rotated page.
            gfx.DrawString(WaterMark, markFont, brush,
                new XPoint((page.Width - size.Width) / 2, (page.Height - size.Height) / 2),
                XStringFormats.TopLeft);
        }

        public void Open() { FileUtil.OpenPdfUsingSystem(ToPdf()); }
    }
}
