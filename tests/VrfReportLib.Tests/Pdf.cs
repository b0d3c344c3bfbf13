using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using Xunit;

// The PDF bases keep the report in static fields, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VrfReportLib.Tests
{
    /// <summary>Files for the tests, and what a written PDF holds: poppler's pdftotext and pdfimages, and the port's reader.</summary>
    static class Pdf
    {
        public static string Temp(string name)
        {
            // One fixed folder under the temp path, so each test overwrites its files by name.
            string dir = Path.Combine(Path.GetTempPath(), "VrfReportLib.Tests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        public static string Image(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", name);
        }

        /// <summary>The example's project XML, its diagram paths made full as a design program writes them.</summary>
        public static string SampleProject()
        {
            string xml = Temp("sample_project.xml");
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample_project.xml"));
            // Only attribute values starting with "images/ are made full; other paths stay as
            // written.
            File.WriteAllText(xml, text.Replace("\"images/", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images/")));
            return xml;
        }

        public static string Text(string pdf, int page)
        {
            // -f and -l with the same number give that one page. -raw keeps the content-stream
            // order, and - writes to standard output.
            return Run("pdftotext", string.Format("-f {0} -l {0} -raw \"{1}\" -", page, pdf));
        }

        public static string Text(string pdf)
        {
            return Run("pdftotext", string.Format("-raw \"{0}\" -", pdf));
        }

        /// <summary>Width x height of each page as it is shown, rotation included.</summary>
        public static string[] Sizes(string pdf)
        {
            PdfReader reader = new PdfReader(pdf);
            string[] sizes = Enumerable.Range(1, reader.NumberOfPages)
                .Select(i => reader.GetPageSizeWithRotation(i))
                .Select(r => string.Format("{0:0}x{1:0}", r.Width, r.Height)).ToArray();
            reader.Close();
            return sizes;
        }

        public static int[] ImagesPerPage(string pdf)
        {
            int[] counts = new int[Sizes(pdf).Length];
            // pdfimages -list prints two heading lines. The first column of each later line is the
            // 1-based page number.
            foreach (string line in Run("pdfimages", "-list \"" + pdf + "\"").Split('\n').Skip(2).Where(l => l.Trim().Length > 0))
            {
                counts[int.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0]) - 1]++;
            }
            return counts;
        }

        static string Run(string tool, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(tool, arguments) { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot stall the
                // tool. The tools must be on PATH, and a nonzero exit fails the test.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }
    }
}
