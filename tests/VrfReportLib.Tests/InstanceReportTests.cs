/*
 * Drives a TestReportPDF instance through a whole report and checks the output. The report
 * includes a 2x3 table with a merged and a coloured cell, a three-column table built cell by cell,
 * an image, and a switch to rotated A4 before the last paragraph. The checks expect portrait then
 * landscape pages, a footer "n / 2" whose total spans the size change, and one image on page 1.
 * With a real watermark image, every page holds one image more.
 */
using BelviDex._PDF;
using BelviDex.NET_PDF;
using iTextSharp.text.pdf;
using Xunit;

namespace VrfReportLib.Tests
{
    public class InstanceReportTests
    {
        static string Write(string name, string watermark)
        {
            string pdf = Pdf.Temp(name);
            TestReportPDF report = new TestReportPDF();
            report.SetWatermark(watermark);
            Assert.True(report.NewReport(pdf));
            report.Open();
            report.AppendH1("Instance Report");
            report.CreateTable(PDF_GT.CreateTable(2, 3));
            report.SetCellValue(0, 0, "Room", 1);
            report.SetCellValue(1, 0, "Lobby", 1);
            report.MergerCell(0, 1, 1, 2);
            report.SetCellBgColor(1, 1, 219, 251, 219);
            report.AppendTable();
            report.CreateTable(new PdfPTable(3));
            report.AppendCell("Outdoor Unit", 1, 2, 1, false);
            report.AppendCell("MV-280", 1, 1, 1, false);
            report.SetRowBgColor(0, 219, 251, 219);
            report.AppendTable();
            report.AddImage(Pdf.Image("wiring_diagram.png"), 80, PDF_GT.Alignment.A_LEFT);
            report.ResetPageSize(PDF_GT.XPageSize.A4_Rotate);
            report.AppendP("Landscape page");
            report.Close();
            // Clears the watermark so the next report starts without one.
            report.SetWatermark("");
            return pdf;
        }

        [Fact]
        public void SubFilesMergedWithFooterTotalOverResetPageSize()
        {
            // A watermark path that does not exist leaves the image counts at just the report's
            // own image, and the report is still written.
            string pdf = Write("instance.pdf", Pdf.Temp("no-such.png"));

            Assert.Equal(new[] { "595x842", "842x595" }, Pdf.Sizes(pdf));
            Assert.Contains("Lobby", Pdf.Text(pdf, 1));
            Assert.Contains("1 / 2", Pdf.Text(pdf, 1));
            Assert.Contains("Landscape page", Pdf.Text(pdf, 2));
            Assert.Contains("2 / 2", Pdf.Text(pdf, 2));
            Assert.Equal(new[] { 1, 0 }, Pdf.ImagesPerPage(pdf));
        }

        [Fact]
        public void WatermarkOnEveryPage()
        {
            string pdf = Write("instance-watermark.pdf", Pdf.Image("model_diagram.png"));

            // Compared with { 1, 0 }, each page gains exactly one image, the watermark.
            Assert.Equal(new[] { 2, 1 }, Pdf.ImagesPerPage(pdf));
        }
    }
}
