/*
 * Tests PDF_GT's static helpers on small one-page PDFs. MergerPdf keeps file order and each page's
 * size, both with and without a page event, and throws an IOException when an input is missing.
 * BaseFontAndSize with Cambria gives text that pdftotext reads back. PdfPropMod sets the document
 * properties on a freshly merged file and keeps its page count. The image helper finds a file by
 * name beside the program, scales it and returns null for a missing name.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BelviDex._PDF;
using BelviDex.NET_PDF;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace VrfReportLib.Tests
{
    public class PdfUtilitiesTests
    {
        /// <summary>
        /// Writes a one-page PDF of the given size holding one paragraph; the using block closes
        /// the stream after the document is closed.
        /// </summary>
        static string OnePage(string name, Rectangle size, string text)
        {
            string pdf = Pdf.Temp(name);
            Document document = new Document(size);
            using (FileStream output = new FileStream(pdf, FileMode.Create))
            {
                PdfWriter.GetInstance(document, output);
                document.Open();
                document.Add(new Paragraph(text));
                document.Close();
            }
            return pdf;
        }

        [Fact]
        public void MergerPdfKeepsOrderAndPageSizesAndDrawsThePageEvent()
        {
            // A4 gives 595x842 points, and its rotation gives 842x595, which the size checks below
            // expect to survive the merge.
            List<string> files = new List<string> { OnePage("portrait.pdf", PageSize.A4, "first file"), OnePage("landscape.pdf", PageSize.A4.Rotate(), "second file") };
            string plain = Pdf.Temp("merged.pdf"), withEvent = Pdf.Temp("merged-event.pdf");

            PDF_GT.MergerPdf(files, plain);
            TestReportPDF pageEvent = new TestReportPDF();
            // The footer total comes from the static m_PageNums, which is set by hand to the two
            // merged pages so that page 2 reads "2 / 2".
            pageEvent.SetHeaderAndFooterEvent(true);
            NET_PDFBase.m_PageNums = 2;
            PDF_GT.MergerPdf(files, withEvent, pageEvent);

            foreach (string pdf in new[] { plain, withEvent })
            {
                Assert.Equal(new[] { "595x842", "842x595" }, Pdf.Sizes(pdf));
                Assert.Contains("first file", Pdf.Text(pdf, 1));
                Assert.Contains("second file", Pdf.Text(pdf, 2));
            }
            // The plain merge has no page event, so no "n / m" footer text appears anywhere.
            Assert.DoesNotContain(" / ", Pdf.Text(plain));
            Assert.Contains("2 / 2", Pdf.Text(withEvent, 2));
        }

        [Fact]
        public void MergerPdfFailsOnAMissingFile()
        {
            List<string> files = new List<string> { OnePage("present.pdf", PageSize.A4, "present"), Pdf.Temp("no-such.pdf") };

            // The second file does not exist; both overloads are expected to throw an IOException
            // or a subclass of it.
            Assert.ThrowsAny<IOException>(() => PDF_GT.MergerPdf(files, Pdf.Temp("merged-missing.pdf")));
            Assert.ThrowsAny<IOException>(() => PDF_GT.MergerPdf(files, Pdf.Temp("merged-missing-event.pdf"), new TestReportPDF()));
        }

        [Fact]
        public void CambriaIsReadFromItsCollection()
        {
            string pdf = Pdf.Temp("cambria.pdf");
            Document document = new Document(PageSize.A4);
            using (FileStream output = new FileStream(pdf, FileMode.Create))
            {
                PdfWriter.GetInstance(document, output);
                document.Open();
                document.Add(new Paragraph("Cambria body", PDF_GT.BaseFontAndSize(PDF_GT.FontFamily.CAMBRIA, 12, PDF_GT.FontStyle.NORMAL, BaseColor.Black)));
                document.Close();
            }

            Assert.Contains("Cambria body", Pdf.Text(pdf));
        }

        [Fact]
        public void PdfPropModSetsThePropertiesOfAJustMergedReport()
        {
            string pdf = Pdf.Temp("properties.pdf");
            PDF_GT.MergerPdf(new List<string> { OnePage("page.pdf", PageSize.A4, "properties") }, pdf);

            // Rewrites the file in place; the values checked below are the ones it writes.
            new PDF_GT().PdfPropMod(pdf);

            PdfReader reader = new PdfReader(pdf);
            Assert.Equal("标题", reader.Info["Title"]);
            Assert.Equal("作者_示例作者", reader.Info["Author"]);
            Assert.Equal("主题-修改Pdf元数据_示例作者", reader.Info["Subject"]);
            Assert.Equal("关键字", reader.Info["Keywords"]);
            Assert.Equal(1, reader.NumberOfPages);
            reader.Close();
        }

        [Fact]
        public void ImageIsFoundBesideTheProgramAndScaled()
        {
            // image() checks for the file under its Windows path and the port opens it with the backslash as a separator
            File.Copy(Pdf.Image("model_diagram.png"), Application.StartupPath + "\\logo_test.png", true);
            // Where the backslash is the separator, both copies are the same file, and the
            // overwrite flag lets the second copy replace the first.
            File.Copy(Pdf.Image("model_diagram.png"), Path.Combine(Application.StartupPath, "logo_test.png"), true);

            Image image = PDF_GT.image("logo_test.png", 40, Element.ALIGN_RIGHT);

            // Both scaled dimensions are expected to equal the 40 that was passed in.
            Assert.Equal(40, image.ScaledWidth);
            Assert.Equal(40, image.ScaledHeight);
            Assert.Equal(Element.ALIGN_RIGHT, image.Alignment);
            Assert.Null(PDF_GT.image("no-such.png", 40, Element.ALIGN_RIGHT));
        }
    }
}
