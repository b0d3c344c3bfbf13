/*
 * Subclasses NET_HeaderAndFooterEvent with its own header and footer tables and writes a two-page
 * PDF with it as the writer's page event. The PDF is written twice, once with the static
 * PAGE_NUMBER switch on and once with it off. When the switch is on, the subclass's header and
 * footer are expected on page 2. When it is off, they are expected to be absent while PageNums
 * counts the pages.
 */
using System.IO;
using BelviDex.NET_PDF;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace VrfReportLib.Tests
{
    public class HeaderAndFooterEventTests
    {
        class PageEvent : NET_HeaderAndFooterEvent
        {
            public override PdfPTable GenerateHeader(PdfWriter writer)
            {
                PdfPTable header = new PdfPTable(1);
                PdfPCell cell = GenerateBorderCell(0.5f, 0, 0, 0);
                cell.Phrase = new Phrase("Caller header", font);
                header.AddCell(cell);
                return header;
            }

            public override PdfPTable GenerateFooter(PdfWriter writer)
            {
                PdfPTable footer = new PdfPTable(1);
                PdfPCell cell = GenerateNoBorderCell(Element.ALIGN_RIGHT);
                // The number is read when the footer is built, so page 2 shows "Page 2".
                cell.Phrase = new Phrase("Page " + writer.PageNumber, font);
                footer.AddCell(cell);
                return footer;
            }
        }

        static PageEvent Write(string pdf, bool pageNumber)
        {
            // PAGE_NUMBER is static, so it is set before writing and reset to false afterwards, so
            // that no other test inherits it.
            NET_HeaderAndFooterEvent.PAGE_NUMBER = pageNumber;
            PageEvent pageEvent = new PageEvent();
            Document document = new Document(PageSize.A4, 10, 10, 40, 40);
            PdfWriter.GetInstance(document, new FileStream(pdf, FileMode.Create)).PageEvent = pageEvent;
            document.Open();
            document.Add(new Paragraph("body one"));
            document.NewPage();
            document.Add(new Paragraph("body two"));
            document.Close();
            NET_HeaderAndFooterEvent.PAGE_NUMBER = false;
            return pageEvent;
        }

        [Fact]
        public void SubclassDrawsHeaderAndFooterWhenPageNumberIsOnAndElseCountsPages()
        {
            string drawn = Pdf.Temp("event-drawn.pdf"), counted = Pdf.Temp("event-counted.pdf");

            Write(drawn, true);
            PageEvent counting = Write(counted, false);

            Assert.Contains("Caller header", Pdf.Text(drawn, 2));
            Assert.Contains("Page 2", Pdf.Text(drawn, 2));
            Assert.DoesNotContain("Caller header", Pdf.Text(counted));
            // Two pages, one on each side of NewPage.
            Assert.Equal(2, counting.PageNums);
        }
    }
}
