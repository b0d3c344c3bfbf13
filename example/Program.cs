// Writes the standard PDF report (every section) and the Carrier Excel report of a project XML.
using System;
using System.IO;
using System.Xml;
using BelviDex.NET_PDF;
using BelviDex.NET_XLS;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("usage: VrfReportExample.exe <project.xml> <report.pdf>");
            return 2;
        }
        string xml = Path.GetFullPath(args[0]);
        string pdf = Path.GetFullPath(args[1]);
        string xlsx = Path.ChangeExtension(pdf, ".xlsx");

        // The diagram paths of the sample are relative to its folder; the library opens images by full path.
        XmlDocument project = new XmlDocument();
        project.Load(xml);
        foreach (XmlAttribute path in project.SelectNodes("//graph_path//@*[contains(., '.png')]"))
        {
            path.Value = Path.Combine(Path.GetDirectoryName(xml), path.Value);
        }
        string resolved = Path.Combine(Path.GetTempPath(), Path.GetFileName(xml));
        project.Save(resolved);

        bool pdfDone = VrfReportAPI.ExportReport(resolved, pdf, false, false, false, false, false, false, false, false, true);
        Console.WriteLine(pdfDone ? "wrote " + pdf : "standard report failed");
        bool xlsxDone = VrfReportXls_Carrier.ExporeReport(resolved, xlsx);
        Console.WriteLine(xlsxDone ? "wrote " + xlsx : "Carrier report failed");
        return pdfDone && xlsxDone ? 0 : 1;
    }
}
