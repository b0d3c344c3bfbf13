/*
 * Exports the Carrier Excel report of the sample project and reopens the xlsx with EPPlus to check
 * it cell by cell. The checks cover the two header rows, one block per system with a blank row
 * between blocks, the exact set of merged ranges, the bold header font, and how far the borders
 * reach. A second test adds a sheet2 element to the project XML and expects a second worksheet. A
 * third expects false, rather than an exception, for a missing XML file.
 */
using System.IO;
using System.Linq;
using System.Xml;
using BelviDex.NET_XLS;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using Xunit;

namespace VrfReportLib.Tests
{
    public class CarrierReportTests
    {
        [Fact]
        public void EverySystemWithItsIndoorUnitsAndOutdoorUnit()
        {
            string xlsx = Pdf.Temp("carrier.xlsx");

            // The sample copy has its diagram paths made absolute, so the export does not depend
            // on the working folder.
            Assert.True(VrfReportXls_Carrier.ExporeReport(Pdf.SampleProject(), xlsx));

            using (ExcelPackage package = new ExcelPackage(new FileInfo(xlsx)))
            {
                ExcelWorksheet ws = package.Workbook.Worksheets[1];
                Assert.Equal(new[] { "SPECIFIED", "OFFERED", "Indoor Unit", "Outdoor Unit", "SYSTEM", "CU MODEL", "CU T (kW)" },
                    new[] { "A1", "F1", "F2", "K2", "A3", "K3", "L3" }.Select(a => ws.Cells[a].Text));
                Assert.True(ws.Cells["L3"].Style.Font.Bold);
                Assert.Equal("GROUP 1", ws.Cells["A4"].Text);
                // Enumerable.Range(2, 9) yields columns 2 to 10, so this reads B4:J4, the nine
                // cells of the first indoor unit row.
                Assert.Equal(new[] { "Reception", "1-1", "2.8", "2.1", "CS-28", "Cassette", "27/19", "2.8", "2.2" },
                    Enumerable.Range(2, 9).Select(c => ws.Cells[4, c].Text));
                Assert.Equal("Open Office", ws.Cells["B7"].Text);
                // All outdoor units of a system are joined with " ; " into one cell, which is
                // merged down the system's rows 4 to 7 as the merged-cell list below shows.
                Assert.Equal("MV-280 ; MV-224", ws.Cells["K4"].Text);
                Assert.Equal("50.4", ws.Cells["L4"].Text);
                // a row between the systems
                Assert.Equal("", ws.Cells["A8"].Text);
                Assert.Equal(new[] { "GROUP 2", "Director Office", "MV-160", "16.0" }, new[] { "A9", "B9", "K9", "L9" }.Select(a => ws.Cells[a].Text));
                // The comparison covers the whole list in order, so any extra merge fails the
                // test.
                Assert.Equal(new[] { "A1:E1", "F1:L1", "A2:E2", "F2:J2", "K2:L2", "A4:A7", "K4:K7", "L4:L7" }, ws.MergedCells);
                // The border ends at column L, the last header column, and does not reach column
                // M.
                Assert.Equal(ExcelBorderStyle.Thin, ws.Cells["L9"].Style.Border.Right.Style);
                Assert.Equal(ExcelBorderStyle.None, ws.Cells["M9"].Style.Border.Right.Style);
            }
        }

        [Fact]
        public void EverySheetOnAWorksheetOfItsOwn()
        {
            XmlDocument project = new XmlDocument();
            project.Load(Pdf.SampleProject());
            XmlNode report = project.SelectSingleNode("project/carrier_report");
            // The last child of carrier_report's first child is cloned under a new sheet2 element,
            // so the second worksheet holds only that one system.
            report.AppendChild(project.CreateElement("sheet2")).AppendChild(report.FirstChild.LastChild.CloneNode(true));
            string xml = Pdf.Temp("two-sheets.xml"), xlsx = Pdf.Temp("two-sheets.xlsx");
            project.Save(xml);

            Assert.True(VrfReportXls_Carrier.ExporeReport(xml, xlsx));

            using (ExcelPackage package = new ExcelPackage(new FileInfo(xlsx)))
            {
                Assert.Equal(2, package.Workbook.Worksheets.Count);
                Assert.Equal(new[] { "GROUP 1", "GROUP 2" }, new[] { "A4", "A9" }.Select(a => package.Workbook.Worksheets[1].Cells[a].Text));
                // With a single system, the block starts right under the headers at row 4.
                Assert.Equal(new[] { "SYSTEM", "GROUP 2", "Director Office" }, new[] { "A3", "A4", "B4" }.Select(a => package.Workbook.Worksheets[2].Cells[a].Text));
            }
        }

        [Fact]
        public void MissingXmlReturnsFalse()
        {
            Assert.False(VrfReportXls_Carrier.ExporeReport(Pdf.Temp("no-such.xml"), Pdf.Temp("none.xlsx")));
        }
    }
}
