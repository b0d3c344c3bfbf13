/*
 * Turns a project XML file into an Excel carrier report. readXml loads the document and walks
 * project/carrier_report: each child element becomes an XSheet, each of its children an XSystem,
 * which collects Item name/value pairs, one ODU and any IDU elements. ExporeReport runs that
 * parse, removes any existing output file and calls makeXls. makeXls opens a template workbook,
 * writes a header block with makeTitle into worksheet n for the n-th sheet, then writes one row
 * per IDU with the system and outdoor columns merged down its rows, and saves under the new path.
 * Failures come back as false, with a message box for exceptions.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace BelviDex.NET_XLS
{
    #region 数据类
    /// <summary>
    /// Root of the parsed report; _sheets keeps the XML order, which makeXls uses to choose
    /// worksheet numbers.
    /// </summary>
    public class VrfProjectXls_Carrier
    {
        public System.Collections.Generic.List<XSheet> _sheets = new System.Collections.Generic.List<XSheet>();
        public VrfProjectXls_Carrier()
        {

        }
        /// <summary>
        /// Returns null when the file is missing or when anything in loading or building throws,
        /// for example a duplicate Item name hitting Dictionary.Add or an Item without a Name or
        /// Value attribute. If the project/carrier_report path is absent, the result is an object
        /// with no sheets rather than null.
        /// </summary>
        public static VrfProjectXls_Carrier readXml( string path)
        {
            VrfProjectXls_Carrier rt = new VrfProjectXls_Carrier();
            if (!File.Exists(path))
                return null;
            XmlReader xr = null;
            try
            {
                XmlDocument xdoc = new XmlDocument();
                XmlReaderSettings set = new XmlReaderSettings();
                // Comment nodes would otherwise be loaded as children and turned into sheets or
                // systems below.
                set.IgnoreComments = true;           
                xr = XmlReader.Create(path, set);
                xdoc.Load(xr);
                XmlNode root = xdoc.SelectSingleNode("project/carrier_report");
                if (root != null)
                {
                    XmlNodeList nl = root.ChildNodes;
                    foreach (XmlNode node in nl)
                    {
                        rt._sheets.Add(new XSheet(node));
                    }
                }
                // The reader is closed here on success and again in the catch branch on failure.
                xr.Close();
            }
            catch (Exception)
            {
                if (xr != null)
                    xr.Close();
                return null;
            }
            return rt;
        }
    }
    /// <summary>
    /// One report worksheet: sheetname is the element name, and every child element is read as a
    /// system whatever its name.
    /// </summary>
    public class XSheet
    {
        public string sheetname = "";
        public System.Collections.Generic.List<XSystem> _systems = new System.Collections.Generic.List<XSystem>();
        public XSheet()
        {

        }
        public XSheet(XmlNode node)
        {
            if (node != null)
            {
                sheetname = node.Name;
                foreach (XmlNode child in node.ChildNodes)
                {
                    _systems.Add(new XSystem(child));
                }
            }
        }
    }
    public class XSystem
    {
        public ODU _odu = null;
        public System.Collections.Generic.Dictionary<string, string> _items = new System.Collections.Generic.Dictionary<string, string>();
        public System.Collections.Generic.List<IDU> _idus = new System.Collections.Generic.List<IDU>();
        public XSystem()
        {

        }
        /// <summary>
        /// Children are sorted by name: Item adds a pair to _items, ODU replaces _odu so a later
        /// ODU wins, and any other name containing "IDU" (case-sensitive, e.g. IDU1) adds an IDU;
        /// everything else is skipped. If no ODU child exists, _odu stays null.
        /// </summary>
        public XSystem(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "Item":
                        _items.Add(child.Attributes["Name"].Value, child.Attributes["Value"].Value);
                        break;
                    case "ODU":
                        _odu = new ODU(child);
                        break;

                    default:
                        if (child.Name.IndexOf("IDU") >= 0)
                        {
                            _idus.Add(new IDU(child));
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// A missing system_name key throws KeyNotFoundException, which becomes an empty string;
        /// odu_capacity and FindItem follow the same pattern.
        /// </summary>
        public string system_name()
        {
            try
            {
                return _items["system_name"];
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }
    }
    public class Item
    {
        public string name = "";
        public string value = "";
        public Item()
        {
            
        }
        public Item(string n, string v)
        {
            this.name = n;
            this.value = v;
        }
        /// <summary>
        /// Missing attributes are swallowed, so a node with Name but no Value keeps the name and
        /// leaves value empty.
        /// </summary>
        public Item(XmlNode node)
        {
            try
            {
                this.name = node.Attributes["Name"].Value;
                this.value = node.Attributes["Value"].Value;
            }
            catch (Exception)
            {
            }
        }
    }
    public class ODU
    {
        public System.Collections.Generic.List<string> _modelsList = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.Dictionary<string, string> _items = new System.Collections.Generic.Dictionary<string, string>();
        public ODU()
        {

        }
        /// <summary>
        /// Only odu_models and Item children are read. Under odu_models the model names come from
        /// attributes, not child elements: every attribute whose lower-cased name contains "value"
        /// is added in document order, so Value1="A" and value2="B" give [A, B].
        /// </summary>
        public ODU(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "odu_models":
                        XmlElement ele = (XmlElement) child;
                        for (int i = 0; i < ele.Attributes.Count;++i )
                        {
                            XmlAttribute att = ele.Attributes[i];
                            if (att.Name.ToLower().IndexOf("value") >= 0)
                            {
                                _modelsList.Add(att.Value);
                            }
                        }
                        break;
                    case "Item":
                        _items.Add(child.Attributes["Name"].Value, child.Attributes["Value"].Value);
                        break;
                }
            }
        }
        public string models()
        {
            // With [A, B] this gives "A ; B"; with no models it gives an empty string.
            return String.Join(" ; ", _modelsList);
        }
        public string odu_capacity()
        {
            try
            {
                return _items["odu_capacity"];
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }
    }
    public class IDU
    {
        public System.Collections.Generic.Dictionary<string, string> _items = new System.Collections.Generic.Dictionary<string, string>();
        public IDU()
        {
            
        }
        /// <summary>
        /// Only Item children are kept; a duplicate Name throws from Dictionary.Add.
        /// </summary>
        public IDU(XmlNode node)
        {
            foreach (XmlNode child in node)
            {
                if (child.Name == "Item")
                    _items.Add(child.Attributes["Name"].Value, child.Attributes["Value"].Value);
            }
        }
        public string FindItem(string key)
        {
            try
            {
                    return _items[key];

            }
            catch (Exception)
            {
                return String.Empty;
            }
        }
    }

    #endregion

    /// <summary>
    /// Holds the Excel helper and the parsed project between ExporeReport and makeXls; makeXls
    /// needs _Project set first.
    /// </summary>
    public class VrfReportXls_Carrier
    {
        public ExcelEdit _xls = new ExcelEdit();
        public VrfProjectXls_Carrier _Project = null;
        public static bool ExporeReport(string xmlPath, string xlsPath)
        {
            try
            {
                VrfReportXls_Carrier reportEx = new VrfReportXls_Carrier();
                reportEx._Project = VrfProjectXls_Carrier.readXml(xmlPath);
                if (reportEx._Project == null)
                    return false;

                // Any existing file at the output path is removed before the workbook is saved
                // there.
                if (File.Exists(xlsPath))
                    File.Delete(xlsPath);
                return reportEx.makeXls(xlsPath);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return false;
            }

        }
        /// <summary>
        /// Builds a three-row header over columns 1 to 12. Row 1 splits SPECIFIED (1 to 5) from
        /// OFFERED (6 to 12). Row 2 leaves 1 to 5 merged and blank and splits Indoor Unit (6 to 10)
        /// from Outdoor Unit (11 to 12). Row 3 holds the column titles, so data rows start at row
        /// 4.
        /// </summary>
        protected void makeTitle(ref Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            _xls.SetCellValue(ws, 1, 1, "SPECIFIED");
            _xls.UniteCells(ws, 1, 1, 1, 5);
            _xls.SetCellValue(ws, 1, 6, "OFFERED");        
            _xls.UniteCells(ws, 1, 6, 1,12);

            _xls.UniteCells(ws, 2, 1, 2, 5);

            _xls.SetCellValue(ws, 2, 6, "Indoor Unit");
            _xls.UniteCells(ws, 2, 6, 2, 10);
            _xls.SetCellValue(ws, 2, 11, "Outdoor Unit");
            _xls.UniteCells(ws, 2, 11, 2, 12);
            string[] titles = {
                "SYSTEM",
                "Room",
                "IDU Ref",
                "Total Capacity",
                "Sensible Capacity",
                "MODEL",
                "Type",
                "On-Coil(Db/Wb)",
                "Total Capacity",
                "Sensible Capacity",
                "CU MODEL",
                "CU T (kW)"
                              };
            // Column widths, paired with titles by position; both arrays must hold twelve entries
            // or widths[index - 1] runs out of range.
            float[] widths = {
                                 17.78f,//SYSTEM
                                 19.33f,//"Room",
                                10.78f,// "IDU Ref",
                                10.11f,// "Total Capacity",
                                7.89f,// "Sensible Capacity",
                                19f,// "MODEL",
                                14.44f,// "Type",
                                9.89f,// "On-Coil(Db/Wb)",
                                9.67f,// "Total Capacity",
                                8.22f,// "Sensible Capacity",
                                18.89f,// "CU MODEL",
                                10.44f// "CU T (kW)"
                             };
            int index = 1;
            foreach (string title in titles)
            {
                // The width is set before index++ in the next call, so title k gets widths[k - 1].
                _xls.SetCellWidth(ws, 3,index, 3, index, widths[index - 1]);
                _xls.SetCellValue(ws,3, index++, title);
            }

            _xls.SetCellProperty(ws, 1,1,3,12, 14,"Arial", ConsoleColor.Black,Microsoft.Office.Interop.Excel.Constants.xlCenter);
            _xls.SetCellFontBold(ws, 1, 1, 3, 12, true);
            _xls.SetCellHeight(ws, 1, 1, 2, 12, 18.75f);
            _xls.SetCellHeight(ws, 3, 1, 3, 12, 72.75f);
            
        }
        public bool makeXls(string xlsPath)
        {
            try
            {
                // Template workbook expected in a Result folder beside the executable; the report
                // is built in it and then saved under xlsPath.
                String templatPath = Application.StartupPath + @"\Result\result.xlsx";
                _xls.Open(templatPath);
                foreach (XSheet sheet in _Project._sheets)
                {
                     // Worksheet numbers are 1-based, so the first XSheet goes to worksheet 1 and
                     // the second to worksheet 2; IndexOf finds the current object by reference.
                     Microsoft.Office.Interop.Excel.Worksheet ws = _xls.GetSheet(_Project._sheets.IndexOf(sheet) + 1);
                     makeTitle(ref ws);
                     int r = 3;
                     foreach (XSystem sys in sheet._systems)
                     {
                         // Row layout traced: r starts at 3, so the first system begins on row 4.
                         // With three IDUs they fill rows 4, 5 and 6 and leave r at 7, and the
                         // next system's increment puts it on row 8. If the system had no ODU
                         // element, _odu is null and the model call throws, which the catch below
                         // turns into a message and false.
                         r++;
                         //SYSTEM                     
                         _xls.SetCellValue(ws, r,1, sys.system_name());
                         //MODEL
                         _xls.SetCellValue(ws, r, 11, sys._odu.models());
                         _xls.SetCellValue(ws, r, 12, sys._odu.odu_capacity());
                         // Columns 1, 11 and 12 are merged from row r down over one row per IDU:
                         // with 3 IDUs starting on row 4 the range is rows 4 to 6. With no IDUs
                         // the end row is r - 1.
                         _xls.UniteCells(ws, r, 1, r + sys._idus.Count - 1, 1);
                         _xls.UniteCells(ws, r, 11, r + sys._idus.Count - 1, 11);
                         _xls.UniteCells(ws, r, 12, r + sys._idus.Count - 1, 12);
                          foreach (IDU idu in sys._idus)
                          {                 

                              // Each IDU writes nine values into columns 2 to 10 of its own row;
                              // missing keys come back as empty strings.
                              int c = 2;
                              _xls.SetCellValue(ws, r, c++, idu.FindItem("room_name"));
                              _xls.SetCellValue(ws, r, c++, idu.FindItem("idu_ref"));
                              _xls.SetCellValue(ws, r, c++, idu.FindItem("rtc"));
                              _xls.SetCellValue(ws, r, c++, idu.FindItem("rsc"));
                              _xls.SetCellValue(ws, r, c++, idu.FindItem("idu_model"));
                              _xls.SetCellValue(ws, r, c++, idu.FindItem("idu_type"));
                              _xls.SetCellValue(ws, r, c++, idu.FindItem("idu_on_coil"));
                              _xls.SetCellValue(ws, r, c++, idu.FindItem("idu_total_capacity"));
                              _xls.SetCellValue(ws, r, c++, idu.FindItem("idu_sensible_capacity"));
                              r++;
                          }                             
                     }

                     // Borders run from row 4 to the final r, which after the last IDU is the row
                     // just past it.
                     _xls.SetCellBorderLineStyle(ws, 4, 1, r, 12, Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous);
                }
                _xls.SaveAs(xlsPath);
                _xls.Close();
                return true;
            }
            catch (Exception exps)
            {
                if (_xls.app != null)
                    _xls.Close();
                // The error is shown to the user and false returned, the same failure result
                // ExporeReport gives.
                MessageBox.Show(exps.Message);
                return false;
            }
        }
    }
}
