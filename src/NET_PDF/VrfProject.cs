/*
 * Loads a project XML file into plain in-memory objects that the PDF report reads. readXml finds
 * project/standard_report and routes each child by element name: item lists go through InitItems,
 * tables through InitVrfTable, and each system element goes to the system constructor, which
 * reuses both helpers and builds a graph_path for its diagram paths. Tables end up as
 * integer-keyed dictionaries of header texts and rows, and item lists as name/value pairs. An
 * exception that escapes the helpers makes readXml return null rather than a partial project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BelviDex.NET_PDF
{
    /// <summary>
    /// Root of the loaded data; readXml fills the three containers below, while the three text
    /// fields keep their initial values.
    /// </summary>
    public class VrfProject
    {
        public String _projectName = "Project Name : ";
        public String _address = "Address : ";
        public String _date = System.DateTime.Now.ToShortDateString();

        public vrfItems _project_parameter = new vrfItems();
        public vrfTable _project_material_list = new vrfTable();

        public systems _systems = new systems();

        
        /// <summary>
        /// Returns null when the file does not exist, when project/standard_report is absent
        /// (SelectSingleNode gives null and the next line throws), or when any exception reaches
        /// the catch. Children of standard_report with other names are ignored.
        /// </summary>
        public static VrfProject readXml(String path)
        {
            VrfProject project = new VrfProject();

            if(!File.Exists(path))
            {
                return null;
            }

            XmlReader reader = null;
            try
            {
                XmlDocument document = new XmlDocument();

                // Xml Setting IgnoreComments = True to Skip Comment Node
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;

                // Loading through a reader with these settings keeps comment nodes out of the
                // tree, so the XmlElement casts in InitItems, InitVrfTable and graph_path do not
                // meet them.
                reader = XmlReader.Create(path, settings);
                document.Load(reader);

                XmlNode std_report = document.SelectSingleNode("project/standard_report");
                XmlNodeList list = std_report.ChildNodes;

                foreach(XmlNode node in list)
                {
                    switch(node.Name)
                    {
                        case "project_parameter": InitItems(node, ref project._project_parameter); break;
                        case "project_material_list" : InitVrfTable(node, ref project._project_material_list); break;
                        case "systems":
                            foreach (XmlNode sys in node.ChildNodes)
                            {
                                // Matches any child whose lower-cased name starts with "system",
                                // e.g. "system" or "System2"; other children are skipped.
                                if (sys.Name.ToLower().IndexOf("system") == 0)
                                {
                                    system s = new system(sys);
                                    project._systems._systemList.Add(s);
                                }
                            }
                            break;
                    }    
                }

                reader.Close();
            }
            catch(Exception)
            {
                if (reader != null)
                {
                    reader.Close();
                }
                return null;
            }

            return project;
        }

        /// <summary>
        /// Clears the list first, so a repeated call replaces the items. The title falls back to ""
        /// because a missing attribute gives null and .Value throws. Each child must be an element;
        /// its Name and Value attributes become one Item, with GetAttribute giving "" for a missing
        /// one. A non-element child makes the cast throw out of this method.
        /// </summary>
        public static void InitItems(XmlNode node, ref vrfItems items)
        {
            items._items.Clear();

            try
            {
                items._Title = node.Attributes["title"].Value;
            }
            catch
            {
                items._Title = "";
            }

            foreach (XmlNode item in node.ChildNodes)
            {
                XmlElement elem = (XmlElement)item;
                Item New_Item = new Item(elem.GetAttribute("Name"), elem.GetAttribute("Value"));
                items._items.Add(New_Item );
            }
        }

        /// <summary>
        /// A column_head child supplies header texts; every other element child adds one row, keyed
        /// 0, 1, 2 … in document order. Existing entries are not cleared, and a missing title
        /// leaves _Title unchanged. Returns false only when something outside the inner guards
        /// throws, such as a non-element child failing the cast.
        /// </summary>
        public static bool InitVrfTable(XmlNode node, ref vrfTable tab)
        {
            try
            {
                try
                {
                    tab._Title = node.Attributes["title"].Value;
                }
                catch
                {
                    
                }
                string head;
                int idx = 0;
                foreach(XmlNode col in node.ChildNodes)
                {
                    XmlElement element = (XmlElement)col;
                    if (col.Name == "column_head")
                    {
                        // Index of Attributes is Column ID Number
                        for (int row = 0; row < element.Attributes.Count; row++)
                        {
                           try
                            {
                                System.Xml.XmlAttribute att = element.Attributes[row];
                                head = att.Name.ToLower();
                                head = head.Replace("value", ""); //  drop "Value"
                                tab.column_head.Add(int.Parse(head), att.Value);
                            }
                            catch(Exception)
                            {

                            }

                            
                        }
                    }
                    else
                    {
                        try
                        {
                            // Cells use the same name-to-number rule as the header, so a cell
                            // lands under the header with the same number whatever the attribute
                            // order.
                            Dictionary<int, String> Row = new Dictionary<int, String>();

                            for (int row = 0; row < element.Attributes.Count; row++)
                            {
                                try
                                {
                                    System.Xml.XmlAttribute att = element.Attributes[row];
                                    head = att.Name.ToLower();
                                    head = head.Replace("value", ""); //  drop "Value"
                                    Row.Add(int.Parse(head), att.Value);
                                }
                                catch (Exception)
                                {
                                }

                            }
                            // Rows are keyed consecutively from 0, which AppendVrfTable relies on
                            // when it indexes rowList by position.
                            tab.rowList.Add(idx, Row);
                            idx++;
                        }
                        catch(Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

    }

    public class systems
    {
        public List<system> _systemList = new List<system>();
    }
    
    /// <summary>
    /// Fields start as empty objects, so sections missing from the XML leave empty containers
    /// rather than null.
    /// </summary>
    public class system
    {
        public vrfTable material_list = new vrfTable();
        public vrfTable idu_spec      = new vrfTable();
        public vrfTable odu_spec      = new vrfTable();
        
        public vrfItems mark_info     = new vrfItems();
        public vrfItems check_result  = new vrfItems();

        public List<vrfTable> ele_Tables = new List<vrfTable>();


        public graph_path graphpath = new graph_path();

        

        public system()
        {

        }

        /// <summary>
        /// Any child with an unrecognized name is parsed as a table and kept in ele_Tables, in XML
        /// order, only when InitVrfTable returns true.
        /// </summary>
        public system(XmlNode node)
        {
            ele_Tables.Clear();

            vrfTable tab;

            foreach (XmlNode item in node.ChildNodes)
            {
                switch(item.Name)
                {
                case "material_list"    : VrfProject.InitVrfTable(item, ref material_list); break;
                case "idu_spec"         : VrfProject.InitVrfTable(item, ref idu_spec); break;
                case "odu_spec"         : VrfProject.InitVrfTable(item, ref odu_spec); break;
                case "mark_info"        : VrfProject.InitItems(item, ref mark_info); break;
                case "check_result"     : VrfProject.InitItems(item, ref check_result); break;
                case "graph_path": graphpath = new graph_path(item); break;
                default :
                    tab = new vrfTable();
                    if (VrfProject.InitVrfTable(item, ref tab) == true)
                    {
                        ele_Tables.Add(tab);
                    }
                    break;
                }              
            }
        }
    }

    public class graph_path
    {
        public String _Title1              = "Piping Diagram";
        public String _Title2              = "";
        public String _Title3              = "Wiring Diagram";
        public String _PipingDiagram       = "";
        public string _WiringDiagram       = "";

        public List<String> commbin_link_model_diagram = new List<string>();

        public graph_path()
        {

        }

        /// <summary>
        /// ?. and ?? keep each default title when its attribute is missing; without title3, _Title3
        /// stays "Wiring Diagram".
        /// </summary>
        public  graph_path(XmlNode node)
        {
            try
            {
                _Title1 = node.Attributes["title1"]?.Value ?? _Title1;
                _Title2 = node.Attributes["title2"]?.Value ?? _Title2;
                _Title3 = node.Attributes["title3"]?.Value ?? _Title3;
                
            }
            catch
            {
            }


            foreach (XmlNode item in node.ChildNodes)
            {
                // Every child is cast before the switch, so a non-element child throws out of the
                // constructor and makes readXml return null.
                XmlElement elem = (XmlElement)item;

                switch(item.Name)
                {
                    case "Item":
                        // An Item with any other Name is ignored; a later matching Item overwrites
                        // an earlier one.
                        if("piping_diagram" == elem.GetAttribute("Name"))
                        {
                            _PipingDiagram = elem.GetAttribute("Value");
                        }                        
                        if("wiring_diagram" == elem.GetAttribute("Name"))
                        {
                            _WiringDiagram = elem.GetAttribute("Value");
                        }
                        break;
                    case "commbin_link_model_diagram": 
                        // Every attribute value, whatever its name, becomes one diagram path in
                        // attribute order.
                        for(int i = 0; i<elem.Attributes.Count; i++)
                        {
                            System.Xml.XmlAttribute att = elem.Attributes[i];
                            commbin_link_model_diagram.Add(att.Value);
                        }
                        break;
                }
            } 
        }

        /// <summary>
        /// True as soon as one listed path exists; false for an empty list.
        /// </summary>
        public bool ExistmodelDiagram()
        {
            foreach(String path in commbin_link_model_diagram)
            {
                if(File.Exists(path) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// File.Exists gives false for the empty default, so an XML without the path yields no
        /// piping image.
        /// </summary>
        public bool ExistPipingDiagram()
        {
            return File.Exists(_PipingDiagram);
        }

        public bool ExistWiringDiagram()
        {
            return File.Exists(_WiringDiagram);
        }
    }

    public class Item
    {
        public String Name = "";
        public String Value = "";

        public Item(String name, String value)
        {
            Name = name;
            Value = value;
        }
    }
        
    

    /// <summary>
    /// column_head maps column number to header text; rowList maps 0-based row number to that row's
    /// column-number-to-text map.
    /// </summary>
    public class vrfTable
    {
        public String _Title = "";
        public Dictionary<int, String> column_head = new Dictionary<int, string>();

        public Dictionary<int, Dictionary<int, String>> rowList = new Dictionary<int, Dictionary<int, string>>();
    }

    public class vrfItems
    {
        public String _Title = "";
        public List<Item> _items = new List<Item>();
    }


}
