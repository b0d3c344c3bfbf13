/*
 * Runs VrfReportAPI.ExportReport on the sample project. With only the last flag set, it expects
 * every section of both systems, numbered 3 and 4 with six subsections each, on 13 pages of fixed
 * sizes with the diagrams as images. With the second and fifth flags set, only the material list
 * and the check results appear, renumbered from 1. A missing XML file, or a system with no
 * content, makes the export return false.
 */
using System.IO;
using BelviDex.NET_PDF;
using Xunit;

namespace VrfReportLib.Tests
{
    public class StandardReportTests
    {
        [Fact]
        public void PrintAllWritesEverySectionOfBothSystemsOnItsPageSize()
        {
            string pdf = Pdf.Temp("standard.pdf");

            Assert.True(VrfReportAPI.ExportReport(Pdf.SampleProject(), pdf, false, false, false, false, false, false, false, false, true));

            string text = Pdf.Text(pdf);
            Assert.Contains("Calculation and Selection Result", text);
            Assert.Contains("1.Project Information", text);
            Assert.Contains("Harbour View Offices", text);
            Assert.Contains("2.Project Material List", text);
            foreach (string group in new[] { "3", "4" })
            {
                foreach (string section in new[] { ".1 Material List", ".2 Indoor Unit Specification", ".3 Outdoor Unit Specification", ".4 Check Result", ".5 Piping Diagram", ".6 Wiring Diagram" })
                {
                    Assert.Contains(group + section, text);
                }
            }
            Assert.Contains("MV-504", text);
            Assert.Contains("Pipe sizes are outer diameters.", text);
            Assert.Contains("Additional Refrigerant", text);
            // A4 first; per system the material list in Letter landscape, the specifications, checks and
            // piping in portrait, the model and wiring diagrams in landscape.
            string a4 = "595x842", portrait = "612x792", landscape = "792x612";
            // The page count is 1 + 2 × 6 = 13: the first page plus six pages per system.
            Assert.Equal(new[] { a4, landscape, portrait, portrait, portrait, landscape, landscape,
                landscape, portrait, portrait, portrait, landscape, landscape }, Pdf.Sizes(pdf));
            // Each system has three consecutive pages holding one image each: its last portrait
            // page and both landscape diagram pages.
            Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 1, 0, 0, 0, 1, 1, 1 }, Pdf.ImagesPerPage(pdf));
            // Page 13 is the last page, and its text is expected to carry that number.
            Assert.Contains("13", Pdf.Text(pdf, 13));
        }

        [Fact]
        public void FlagsChooseTheSectionsAndTheNumbersFollow()
        {
            string pdf = Pdf.Temp("checks.pdf");

            // Dropping sections shifts the numbers: the material list becomes 1 and the two
            // systems become 2 and 3, each with a single subsection.
            Assert.True(VrfReportAPI.ExportReport(Pdf.SampleProject(), pdf, false, true, false, false, true, false, false, false, false));

            string text = Pdf.Text(pdf);
            Assert.Contains("1.Project Material List", text);
            Assert.Contains("2.GROUP 1", text);
            Assert.Contains("2.1 Check Result", text);
            Assert.Contains("3.1 Check Result", text);
            Assert.DoesNotContain("Project Information", text);
            Assert.DoesNotContain("Specification", text);
            Assert.DoesNotContain("Diagram", text);
        }

        [Fact]
        public void MissingXmlOrASectionThatFailsReturnsFalse()
        {
            Assert.False(VrfReportAPI.ExportReport(Pdf.Temp("no-such.xml"), Pdf.Temp("none.pdf"), true, true, true, true, true, true, true, true, true));

            // a system without its indoor unit specification stops the report at that table
            string xml = Pdf.Temp("no-idu-spec.xml");
            File.WriteAllText(xml, "<project><standard_report><systems><system1/></systems></standard_report></project>");
            Assert.False(VrfReportAPI.ExportReport(xml, Pdf.Temp("no-idu-spec.pdf"), false, false, false, false, false, false, false, false, true));
        }
    }
}
