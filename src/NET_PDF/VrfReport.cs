/*
 * Turns the loaded project into a PDF report with iTextSharp. ExportReport loads the XML through
 * VrfProject.readXml, clears the working folder, copies the section flags into m_bPrint, then
 * calls NewReport, Open, NewPage, MakeReportPDF and Close in that order. MakeReportPDF writes
 * numbered sections for project info, the material list and one group per system, while
 * InsertBreak switches between landscape and portrait pages, reopening the document when
 * ResetPageSize returns true. Close finishes the current part and merges all collected part files
 * into the final report, with page numbering handled by a separate page-event instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using iTextSharp.text;
using iTextSharp.text.pdf;


using BelviDex._PDF;



namespace BelviDex.NET_PDF
{
    public class VrfReportAPI
    {
        /// <summary>
        /// Returns false when the XML cannot be loaded, when MakeReportPDF fails or when anything
        /// throws. The existing file at path is deleted before the XML is read, so it is gone even
        /// when the call then fails.
        /// </summary>
        public static bool ExportReport(String xml, String path, bool PRINT_A, bool PRINT_B, bool PRINT_G1, bool PRINT_G2, bool PRINT_G3, bool PRINT_G4, bool PRINT_G5, bool PRINT_P, bool PRINT_ALL)
        {
            try
            {
                if(File.Exists(path))
                {
                    File.Delete(path);
                }

                VrfReport report = new VrfReport();

                report._Project = VrfProject.readXml(xml);
                if(report._Project == null)
                {
                    return false;
                }

                // The folder under the user's Personal folder is deleted recursively before
                // writing starts; any error, such as the folder not existing, is ignored.
                report.m_SubPdfFileDic = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\_PDF";

                try
                {
                    DirectoryInfo dir = new DirectoryInfo(report.m_SubPdfFileDic);
                    dir.Delete(true);
                }
                catch { }

                // PRINT_ALL sets every slot, itself included, and the other arguments are ignored;
                // otherwise each argument goes into its own slot.
                if (PRINT_ALL == true)
                {
                    for (int i = 0; i < report.m_bPrint.Length; i++)
                    {
                        report.m_bPrint[i] = true;
                    }
                }
                else
                {
                    report.m_bPrint[VrfReport.PRINT_A]  = PRINT_A;
                    report.m_bPrint[VrfReport.PRINT_B]  = PRINT_B;
                    report.m_bPrint[VrfReport.PRINT_G1] = PRINT_G1;
                    report.m_bPrint[VrfReport.PRINT_G2] = PRINT_G2;
                    report.m_bPrint[VrfReport.PRINT_G3] = PRINT_G3;
                    report.m_bPrint[VrfReport.PRINT_G4] = PRINT_G4;
                    report.m_bPrint[VrfReport.PRINT_G5] = PRINT_G5;                    
                    report.m_bPrint[VrfReport.PRINT_P] = PRINT_P;

                    report.m_bPrint[VrfReport.PRINT_ALL] = PRINT_ALL;
                }


                report.XPage = PDF_GT.XPageSize.A4;
                // GenerateHeader fixes the logo cell at HeaderHeight + 5, i.e. 45 with this value.
                report.HeaderHeight = 40;
                report.NewReport(path);
                report.Open();
                report.NewPage();
                bool made = report.MakeReportPDF();
                // Close runs even when MakeReportPDF failed, so the document is still finished and
                // merged before false is returned.
                report.Close();
                if (made == false)
                {
                    return false;
                }
            }
            catch(Exception)
            {
                return false;
            }


            return true;
        }
    }
        
    public class VrfReport : NET_PDFBase
    {
        /// <summary>
        /// Slots in m_bPrint: A project info, B material list, G1 material list per system, G2 IDU
        /// and ODU specs, G3 check results and extra tables, G4 piping and model diagrams, G5
        /// wiring diagram, P price; PRINT_COUNT matches the array length.
        /// </summary>
        public const int PRINT_A = 0;
        public const int PRINT_B = 1;
        public const int PRINT_G1 = 2;
        public const int PRINT_G2 = 3;
        public const int PRINT_G3 = 4;
        public const int PRINT_G4 = 5;
        public const int PRINT_G5 = 6;
        public const int PRINT_P = 7;

        public const int PRINT_ALL = 8;

        public const int PRINT_COUNT = 9;

        public VrfProject _Project;
        public bool[] m_bPrint = {true, true, true, true, true, true, true, true, true};

        Font _RemarkFont = PDF_GT.BaseFontAndSize(PDF_GT.FontFamily.CALIBRI, 8, Font.NORMAL, BaseColor.GRAY);


        public override void Open()
        {
            if(XDocument == null)
            {
                return;
            }
            
            if(XDocument.IsOpen() == false)
            {
               XDocument.Open();
               // Page events for this writer run on a new VrfReport, so header and footer text
               // come from that instance's field defaults, not this one's.
               XWriter.PageEvent = new VrfReport();
              
               PAGE_NUMBER = false;
               Template = XWriter.DirectContent.CreateTemplate(100, 100);
            }
        }

        /// <summary>
        /// Acts only while a document is open. The current part's file name is added first so the
        /// last part joins the merge; writer and document are then nulled, so a second Close
        /// returns at once. The merge into m_EndPdfReportName gets its own VrfReport with
        /// PAGE_NUMBER set.
        /// </summary>
        public override void Close()
        {
            if (XDocument == null)
            {
                return;
            }

            if (XDocument.IsOpen() == true)
            {
                m_SubPdfFilesList.Add(m_CurrentPdfFileName);

                XWriter.Flush();
                XWriter.CloseStream = true;
                XDocument.Close();
                XWriter = null;
                XDocument = null;


                VrfReport pgEvents = new VrfReport();
                pgEvents.PAGE_NUMBER = true;
                PDF_GT.MergerPdf(m_SubPdfFilesList, m_EndPdfReportName, pgEvents);
            }
        }

        /// <summary>
        /// Logo under the application's images folder; if the file is missing the right header cell
        /// stays empty.
        /// </summary>
        String _Logopath    = Application.StartupPath + "\\images\\logo.png";

        public String _projectName = "Project Name ";
        public String _address = "Address  ";
        public String _date = "Date  " + System.DateTime.Now.ToShortDateString();

        /// <summary>
        /// Two cells: the left one stacks project name, address and date on three lines; the right
        /// one holds the logo scaled to 50 by 50.
        /// </summary>
        public override PdfPTable GenerateHeader(PdfWriter writer)
        {
            PdfPTable htable = new PdfPTable(2);

            PdfPCell cell = PDF_GT.GenerateBorderCell(0.5f, 0, 0, 0, PdfPCell.ALIGN_LEFT, PdfPCell.ALIGN_BOTTOM);
            cell.Phrase = new Paragraph(_projectName + "\n" + _address + "\n" + _date, FontHeader);
            htable.AddCell(cell);

            cell = PDF_GT.GenerateBorderCell(0.5f, 0, 0, 0, PdfPCell.ALIGN_RIGHT, PdfPCell.ALIGN_BOTTOM);

            if(File.Exists(_Logopath) == true)
            {
                Image img = Image.GetInstance(_Logopath);
                img.ScaleAbsoluteWidth(50);
                img.ScaleAbsoluteHeight(50);
                img.Alignment = Element.ALIGN_RIGHT;
                cell.FixedHeight = HeaderHeight + 5;

                cell.AddElement(img);
                
            }
            htable.AddCell(cell);

            return htable;
        }

       
        public override PdfPTable GenerateFooter(PdfWriter writer)
        {
            PdfPTable ftable = new PdfPTable(1);

            PdfPCell cell = PDF_GT.GenerateNoBorderCell(PdfPCell.ALIGN_RIGHT, PdfPCell.ALIGN_MIDDLE);
            // Concatenating with "" turns the page number into text, e.g. "3", shown
            // right-aligned.
            cell.Phrase = new Paragraph("" + writer.PageNumber, FontFooter);
            ftable.AddCell(cell);


            return ftable;
        }


        /// <summary>
        /// pagenumber numbers the top-level sections: with A and B on and two systems the headings
        /// run 1, 2, "3.GROUP 1", "4.GROUP 2"; with A off the material list becomes 1. A group is
        /// written for every non-null system whatever the G flags. Any exception ends with false.
        /// </summary>
        public bool MakeReportPDF()
        {
            H1 = PDF_GT.BaseFontAndSize(PDF_GT.FontFamily.CALIBRI, 16, Font.BOLD, BaseColor.GRAY);
            H2 = PDF_GT.BaseFontAndSize(PDF_GT.FontFamily.CALIBRI, 12, Font.BOLD, BaseColor.GRAY);
            H3 = PDF_GT.BaseFontAndSize(PDF_GT.FontFamily.CALIBRI, 12, Font.BOLD, BaseColor.GRAY);
            BodyFontFamily = PDF_GT.FontFamily.CALIBRI;

            try
            {
                AppendH1("Calculation and Selection Result");

                int pagenumber = 1;
                if(m_bPrint[PRINT_A] == true)
                {
                    PrintProjectInfo(pagenumber);
                    pagenumber++;                    
                }
                if (m_bPrint[PRINT_B] == true)
                {
                    PrintMaterialList(pagenumber);
                    pagenumber++;
                }

                int systemPageNumber = 1;
                foreach (system sys1 in _Project._systems._systemList)
                {
                    if (sys1 != null)
                    {
                        InsertBreak(0);
                        AppendH2(pagenumber.ToString() + ".GROUP " + systemPageNumber++);
                        PrintSystem(sys1, pagenumber);
                        
                        pagenumber++;
                    }
                }

                if (m_bPrint[PRINT_P] == true) PrintPrice();

            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        void InsertBreak(int nType)
        {
            // nType 0 selects landscape letter, anything else portrait letter; Open and NewPage
            // run only when ResetPageSize returns true.
            if (ResetPageSize(nType == 0 ? PDF_GT.XPageSize.LETTER_L : PDF_GT.XPageSize.LETTER_P))
            {
                Open();
                NewPage();
            }
        }

        /// <summary>
        /// Name/value table with one row per item. SetVrfTableColor must follow CreateTable because
        /// it reads XTable.
        /// </summary>
        void AppendItems(vrfItems ItemList, float[] widths, bool brow1, bool bcol1)
        {
            CreateTable(PDF_GT.CreateTable(ItemList._items.Count, widths), 100, PDF_GT.Alignment.A_CENTER);
            SetVrfTableColor(brow1, bcol1);

            int idx = 0;
            foreach (Item item in ItemList._items)
            {
                SetCellValue(idx, 0, item.Name, Element.ALIGN_CENTER);
                SetCellValue(idx, 1, item.Value, Element.ALIGN_CENTER);
                idx++;
            }
            AppendTable();
        }

        /// <summary>
        /// One header row plus one row per data row. Header cells are read as column_head[0] to
        /// [Count-1], so the keys must run from 0 without gaps; a missing key throws out of this
        /// method.
        /// </summary>
        void AppendVrfTable(vrfTable table, float[] widths, PDF_GT.Alignment alignment, bool brow1, bool bcol1)
        {
            CreateTable(PDF_GT.CreateTable(table.rowList.Count + 1, widths), 100, alignment);
            SetVrfTableColor(brow1, bcol1);

            int idx = 0;
            for (int i = 0; i < table.column_head.Count; i++)
            {
                SetCellValue(idx, i, table.column_head[i], Element.ALIGN_CENTER); 
            }

       
            idx = 1;
            for (int i = 0; i < table.rowList.Count; i++)
            {
                // A row missing a column key keeps the cells already written and does not advance
                // idx, so the next row is written into the same table row.
                try
                {
                    Dictionary<int, String> row = table.rowList[i];

                    for (int j = 0; j < row.Count; j++)
                    {
                        SetCellValue(idx, j, row[j], Element.ALIGN_CENTER);
                    }

                    idx++;

                }
                catch(Exception)
                {
                }
            }

            AppendTable();
        }

        /// <summary>
        /// Shades row 0, column 0 or both with RGB 219, 251, 219; with both, the corner cell is set
        /// twice to the same colour.
        /// </summary>
        void SetVrfTableColor(bool brow1, bool bcol1)
        {
            int rows = XTable.Rows.Count;
            int cols = XTable.NumberOfColumns;

            if (brow1 == true)
            {
                for (int i = 0; i < cols; i++)
                {
                    SetCellBgColor(0, i, 219, 251, 219);
                }
            }

            if (bcol1 == true)
            {
                for (int i = 0; i < rows; i++)
                {
                    SetCellBgColor(i, 0, 219, 251, 219);
                }
            }
        }

        // col1 : start , col2 : end
        void AppendVrfTable(vrfTable table, float[] widths, int col1, int col2)
        {
            // Prints source columns col1 to col2 inclusive; when col1 is not 0, source columns 0
            // and 1 are repeated in front. E.g. col1 7 and col2 16 give columns 0, 1, 7 … 16 in 12
            // cells, matching the 12 widths used for the IDU spec.
            CreateTable(PDF_GT.CreateTable(table.rowList.Count + 1, widths), 100, PDF_GT.Alignment.A_CENTER);
            SetVrfTableColor(true, true);

            int row = 0;
            int idx = col1 == 0 ? 0 : 2;

            if (col1 != 0)
            {
                SetCellValue(row, 0, table.column_head[0], Element.ALIGN_CENTER);
                SetCellValue(row, 1, table.column_head[1], Element.ALIGN_CENTER);
            }

            // Stops at col2 or after column_head.Count cells, whichever comes first; a row lacking
            // a key in range throws out of this method.
            for (int j = 0, i = col1; j < (table.column_head.Count) && (i <= col2) ; j++, i++)
            {
                SetCellValue(row, j + idx, table.column_head[i], Element.ALIGN_CENTER);
            }

            row = 1;
            for (int i = 0; i < table.rowList.Count; i++)
            {
                Dictionary<int, String> rows = table.rowList[i];
                if (col1 != 0)
                {
                    SetCellValue(row, 0, rows[0], Element.ALIGN_CENTER);
                    SetCellValue(row, 1, rows[1], Element.ALIGN_CENTER);
                }
                
                for (int j = 0, k = col1; j < (table.column_head.Count) && (k <= col2); j++, k++)
                {
                    SetCellValue(row, j + idx, rows[k], Element.ALIGN_CENTER);
                }


                row++;
            }

            AppendTable();

            

        }

        /// <summary>
        /// Renders columns 0 to col2 (7 gives 8 columns, matching the 8 widths passed). XTable is
        /// built directly because cells are appended in flow order with row spans instead of being
        /// addressed by position. Any exception drops the table silently.
        /// </summary>
        void AppendVrfTableODU1(vrfTable table, float[] widths, int col2)
        {

            // Same Model Name Connect for 7.ODU SPEC
            /* ####################################
             * | Model Name | Hz | power | 460 | 1 | ....
             *             | 3 Phase | 400 | 2 | ....
             * ####################################
             */

            try
            {
                XTable = new PdfPTable(widths);
                XTable.WidthPercentage = 100;
                XTable.HorizontalAlignment = Element.ALIGN_CENTER;

                for (int col = 0; (col < table.column_head.Count) && (col <= col2); col++)
                {
                        AppendCell(table.column_head[col], 1, 1, Element.ALIGN_CENTER, false, 219, 251, 219);
                }

                for (int row = 0; row < table.rowList.Count; row++)
                {
                    Dictionary<int, string> rowList = table.rowList[row];

                    for (int col = 0; (col < table.column_head.Count) && (col <= col2); col++)
                    {
                        String value = rowList[col];
                        int    rows = 1;

                        // Columns 0, 1 and 6 merge downward: a non-empty value spans itself plus
                        // the following rows whose same column is empty, and those empty cells are
                        // not emitted because the span covers them. E.g. column values "A", "",
                        // "", "B" give a 3-row cell, then a 1-row cell.
                        if (col == 0 || col == 1 || col == 6)
                        {                              
                            if (value != String.Empty) // except noValue
                            {
                                for (int find_row = row + 1; find_row < table.rowList.Count; find_row++)
                                {
                                    if (table.rowList[find_row][col] == String.Empty)
                                    {
                                        rows++;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                if(col == 0)
                                {
                                    AppendCell(value, rows, 1, Element.ALIGN_CENTER, false, 219, 251, 219);
                                }
                                else
                                {
                                    AppendCell(value, rows, 1, Element.ALIGN_CENTER, false);
                                }
                            }
                        }
                        else
                        {
                            if(col == 0)
                            {
                                AppendCell(value, rows, 1, Element.ALIGN_CENTER, false, 219, 251, 219);
                            }
                            else
                            {
                                AppendCell(value, rows, 1, Element.ALIGN_CENTER, false);
                            }
                        }
                    }
                }
                AppendTable();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// With isODU, an empty value writes nothing; otherwise the cell spans 1 plus every row
        /// from row to the end whose valueIdx entry is empty, adjacent or not. E.g. entries "A",
        /// "", "B", "" from row 0 give 3 rows. Without isODU it only writes the value.
        /// </summary>
        void UpMergerCell(int row, int col, String value, vrfTable table, int valueIdx, bool isODU)
        {
            if (isODU == true)
            {
                if (value == String.Empty) return;

                SetCellValue(row, col, value, Element.ALIGN_CENTER);

                int rows = 1;
                for (int curRow = row; curRow < table.rowList.Count; curRow++)
                {
                    Dictionary<int, string> rowList = table.rowList[curRow];

                    if (rowList[valueIdx] == String.Empty)
                    {
                        rows++;
                    }
                }

                MergerCell(row, col, rows, 1);
            }
            else
            {
                SetCellValue(row, col, value, Element.ALIGN_CENTER);
            }
        }


        void PrintProjectInfo(int index)
        {
            AppendH2(index.ToString() + "." + _Project._project_parameter._Title);
            AppendItems(_Project._project_parameter, new float[] { 3, 1 }, false, true);
        }

        void PrintMaterialList(int index)
        {
            vrfTable table = _Project._project_material_list;
            AppendH2(index.ToString() + "." + table._Title);
            AppendVrfTable(table, new float[] { 2, 2, 3 }, PDF_GT.Alignment.A_CENTER, true, true);
        }

        /// <summary>
        /// paragraph numbers only the printed subsections: with all flags on, group 3 gets 3.1
        /// material list, 3.2 IDU spec, 3.3 ODU spec, 3.4 check result, 3.5 piping diagram, 3.6
        /// wiring diagram.
        /// </summary>
        void PrintSystem(system pSys, int index)
        {
            int paragraph = 1;
            vrfTable mat;

            string title;
            if (m_bPrint[PRINT_G1] == true)
            {
                mat = pSys.material_list;
                title = string.Format("{0}.{1} {2}", index, paragraph++, mat._Title);

                AppendH2(title);
                AppendVrfTable(mat, new float[] { 2, 2, 3 }, PDF_GT.Alignment.A_CENTER, true, true);
            }
            vrfTable idu;
            if (m_bPrint[PRINT_G2] == true)
            {
                // A portrait break is needed only after an earlier subsection, since MakeReportPDF
                // already called InsertBreak(0) before the group.
                if (m_bPrint[PRINT_G1] == true) InsertBreak(1);

                idu = pSys.idu_spec;
                title = string.Format("{0}.{1} {2}", index, paragraph++, idu._Title);

                AppendH2(title);
                // The IDU spec is printed as two tables, columns 0–6 and then 7–16 with columns 0
                // and 1 repeated.
                AppendVrfTable(idu, new float[] { 1, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f }, 0, 6);

                AppendVrfTable(idu, new float[] { 1, 2, 1.5f, 1.5f, 1, 1.5f, 1, 1.5f, 1.5f, 1, 1.5f, 1.2f }, 7, 16);

                vrfTable odu = pSys.odu_spec;
                title = string.Format("{0}.{1} {2}", index, paragraph++, odu._Title); //타이틀 삽입
                AppendH2(title);

                // The ODU spec belongs to the G2 flag too: the merged table for columns 0–7, then
                // 8–14 and 15–18, each led by columns 0 and 1.
                AppendVrfTableODU1(odu, new float[] { 1, 3, 3, 2, 1.5f, 1.5f, 1.5f, 2}, 7); //n열부터 7까지
                AppendVrfTable(odu, new float[] { 1, 4, 1, 2, 1, 1.5f, 1.5f, 1,1.5f }, 8, 14); //index열부터 n열까지
                AppendVrfTable(odu, new float[] { 1, 4, 1, 1, 4, 4 }, 15, 18); //; index열부터 n열까지

                AppendP(" ");
                // Only each remark's Name is printed, in the small grey font, after a blank spacer
                // paragraph.
                foreach (Item item in pSys.mark_info._items)
                {
                    AppendP(item.Name, _RemarkFont);
                }
            }
            if (m_bPrint[PRINT_G3] == true)
            {
                if (m_bPrint[PRINT_G1] == true || m_bPrint[PRINT_G2] == true)  InsertBreak(1);
                title = string.Format("{0}.{1} {2}", index, paragraph++, pSys.check_result._Title);
                AppendH2(title);
                AppendItems(pSys.check_result, new float[] { 2, 3 }, false, true);

                foreach (vrfTable tab in pSys.ele_Tables)
                {
                    AppendH3(tab._Title);

                    // Columns 1 onward each get 9 / (count - 1); with 4 columns, columns 1–3 get
                    // 3.0 each and column 0 keeps TableWidth's value.
                    int tableColumns = tab.column_head.Count;
                    float[] widths = PDF_GT.TableWidth(tableColumns);
                    float width = 9.0f / (tableColumns - 1);
                    for(int i=1; i<widths.Length; i++)
                    {
                        widths[i] = width;
                    }

                    AppendVrfTable(tab, widths, PDF_GT.Alignment.A_CENTER, true, true);
                }
            }
            if (m_bPrint[PRINT_G4] == true)
            {
                InsertBreak(1);
                title = string.Format("{0}.{1} {2}", index, paragraph++, pSys.graphpath._Title1);
                AppendH2(title);
                if (pSys.graphpath.ExistPipingDiagram() == true)
                {
                    string path = pSys.graphpath._PipingDiagram;

                    AddImage(path, 90, PDF_GT.Alignment.A_CENTER);
                }
                
                // Once any model diagram exists, a landscape break follows and every listed path
                // is passed to AddImage, not only the existing ones.
                if (pSys.graphpath.ExistmodelDiagram() == true)
                {
                    InsertBreak(0);

                    foreach (String path in pSys.graphpath.commbin_link_model_diagram)
                    {
                        AddImage(path, 80, PDF_GT.Alignment.A_LEFT);
                    }
                }
            }
            if (m_bPrint[PRINT_G5] == true)
            {
                // Without a wiring file only the heading is written, on the current page, yet the
                // subsection number is still used.
                if (pSys.graphpath.ExistWiringDiagram() == true)
                {
                    InsertBreak(0);

                    title = string.Format("{0}.{1} {2}", index, paragraph++, pSys.graphpath._Title3);

                    AppendH2(title);
                    AddImage(pSys.graphpath._WiringDiagram, 80, PDF_GT.Alignment.A_LEFT);
                }
                else
                {
                    title = string.Format("{0}.{1} {2}", index, paragraph++, pSys.graphpath._Title3);
                    AppendH2(title);
                }
            }
        }

        void PrintPrice()
        {

        }


    }

}
