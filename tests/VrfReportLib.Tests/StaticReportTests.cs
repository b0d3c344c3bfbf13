/*
 * Writes a report through the static PDFBase and MSS_FCU calls. It sets XPage before NewReport,
 * then lets MSS_FCU open, switch to Letter landscape and close. The checks expect A4 portrait then
 * 792x612 pages, a "Version 1.0" header and an "n / 2" footer on both pages, and the one diagram
 * image on page 1 only. A real watermark image adds one image to every page.
 */
using BelviDex._PDF;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace VrfReportLib.Tests
{
    public class StaticReportTests
    {
        static string Write(string name, string watermark)
        {
            string pdf = Pdf.Temp(name);
            // XPage is static, so it is set before every NewReport rather than left to a previous
            // report.
            PDFBase.XPage = PDF_GT.XPageSize.A4;
            PDFBase.SetWatermark(watermark);
            Assert.True(PDFBase.NewReport(pdf));
            MSS_FCU.Open();
            PDFBase.AppendH1("MSS FCU Report");
            PDFBase.AppendP("Portrait page");
            PDFBase.CreateTable(PDF_GT.CreateTable(2, 2));
            PDFBase.SetCellValue(0, 0, "Model", 1, true, PDF_GT.FontFamily.CALIBRI);
            PDFBase.SetCellValue(1, 0, "FCU-28", 1, PDF_GT.FontFamily.CALIBRI);
            PDFBase.AppendTable();
            // The spanning table is built directly with iTextSharp and then handed over, so row 0
            // holds one cell spanning two columns when its colour is set.
            PdfPTable spans = new PdfPTable(3);
            spans.AddCell(new PdfPCell(new Phrase("Outdoor Unit")) { Colspan = 2 });
            spans.AddCell("MV-280");
            PDFBase.CreateTable(spans);
            PDFBase.SetRowBgColor(0, 219, 251, 219);
            PDFBase.AppendTable();
            PDFBase.AddImage(Pdf.Image("piping_diagram.png"));
            MSS_FCU.ResetPageSize(PDF_GT.XPageSize.LETTER_L);
            PDFBase.AppendH2("Landscape page");
            MSS_FCU.Close();
            // The watermark is static state, so it is cleared for the next report.
            PDFBase.SetWatermark("");
            return pdf;
        }

        [Fact]
        public void PagesOfBothSizesMergedWithVersionHeaderAndPageFooter()
        {
            // A watermark path that does not exist adds no image, and the report is still written.
            string pdf = Write("static.pdf", Pdf.Temp("no-such.png"));

            Assert.Equal(new[] { "595x842", "792x612" }, Pdf.Sizes(pdf));
            string first = Pdf.Text(pdf, 1), second = Pdf.Text(pdf, 2);
            Assert.Contains("MSS FCU Report", first);
            Assert.Contains("FCU-28", first);
            Assert.Contains("Version 1.0", first);
            Assert.Contains("1 / 2", first);
            Assert.Contains("Landscape page", second);
            Assert.Contains("Version 1.0", second);
            Assert.Contains("2 / 2", second);
            Assert.Equal(new[] { 1, 0 }, Pdf.ImagesPerPage(pdf));
        }

        [Fact]
        public void WatermarkOnEveryPage()
        {
            string pdf = Write("static-watermark.pdf", Pdf.Image("model_diagram.png"));

            Assert.Equal(new[] { 2, 1 }, Pdf.ImagesPerPage(pdf));
        }
    }
}
