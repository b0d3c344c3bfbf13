/*
 * Holds, in static fields, the single report being written: margins, fonts, the active iText
 * Document and PdfWriter, the table being edited, and the list of sub-files that make up the
 * report. NewReport clears the temporary folder and creates the first sub-file. BaseOpen opens it,
 * and the Append, Add, table and image helpers write into it. BaseResetPageSize closes it and
 * starts a new sub-file whenever the page size changes, and BaseClose records the last one for
 * merging. As a page event, OnEndPage runs in two modes chosen by PAGE_NUMBER: while false it only
 * counts pages into PageNums, and while true it draws the watermark, header and footer. Most
 * helpers return without effect when no document or table is set.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace BelviDex._PDF
{
    public class PDFBase : PdfPageEventHelper
    {
        /// <summary>
        /// _pagesize and m_pageSize both start at A4; setting the size through XPage keeps the two
        /// in step.
        /// </summary>
        protected static PDF_GT.XPageSize _pagesize = PDF_GT.XPageSize.A4;

        public static PDF_GT.XPageSize XPage
        {
            get { return PDFBase._pagesize; }
            set
            {
                _pagesize = value;
                // Maps the enum to an iText rectangle, with LETTER_L as the rotated (landscape)
                // Letter size. An enum value not listed here changes _pagesize but leaves
                // m_pageSize as it was.
                switch(value)
                {
                    case PDF_GT.XPageSize.A4:
                        PDFBase.m_pageSize = PageSize.A4;
                        break;
                    case PDF_GT.XPageSize.A4_Rotate:
                        PDFBase.m_pageSize = PageSize.A4.Rotate();
                        break;
                    case PDF_GT.XPageSize.LETTER_L:
                        PDFBase.m_pageSize = PageSize.Letter.Rotate();
                        break;
                    case PDF_GT.XPageSize.LETTER_P:
                        PDFBase.m_pageSize = PageSize.Letter;
                        break;
                }
                
            }
        }

        #region 页面模板设置参数
        /// <summary>
        /// 页数
        /// </summary>
        public static int PageNums = 0;
        /// <summary>
        /// 统计总页数的模版
        /// </summary>
        public static PdfTemplate Template = null;
        /// <summary>
        /// 页面大小
        /// </summary>
        public static Rectangle m_pageSize = iTextSharp.text.PageSize.A4;
        /// <summary>
        /// 左边界
        /// </summary>
        public static float MarginLeft = 10;
        /// <summary>
        /// 右边界
        /// </summary>
        public static float MarginRight = 10;
        /// <summary>
        /// 页眉起始边界
        /// </summary>
        public static float MarginTop = 5;
        /// <summary>
        /// 页脚起始边界
        /// </summary>
        public static float MarginBottom = 10;
        /// <summary>
        /// 页脚高度
        /// </summary>
        public static float FooterHeight = 20;
        /// <summary>
        /// 页眉高度
        /// </summary>
        public static float HeaderHeight = 20;
        /// <summary>
        /// 是否已经添加了页脚页码
        /// </summary>
        public static bool PAGE_NUMBER = false;
        /// <summary>
        /// 水印图片（无文件时为null）
        /// </summary>
        protected static iTextSharp.text.Image m_Watermark = null;

        /// <summary>
        /// 当前进行写操作的pdf子文件名列表
        /// </summary>
        protected static List<string> m_SubPdfFilesList = new List<string>();
        /// <summary>
        /// 最后生成的pdf报告名
        /// </summary>
        protected static string m_EndPdfReportName = "";
        /// <summary>
        /// 临时操作目录
        /// </summary>
        protected static string m_SubPdfFileDic = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\_PDF\\";

        /// <summary>
        /// 当前通用的pdf基础类操作是基于哪个pdf子文件进行的
        /// </summary>
        protected static string m_CurrentPdfFileName = "";
        #endregion

        #region 页面子块模板设置参数
        /// <summary>
        /// _document and _writer form the pair for the current sub-file; NewReport and
        /// BaseResetPageSize create them together, and BaseClose clears them together.
        /// </summary>
        private static Document _document = null;
        private static iTextSharp.text.pdf.PdfWriter _writer = null;
        /// <summary>
        /// _header and _footer are rebuilt by OnEndPage on every decorated page.
        /// </summary>
        private static PdfPTable _header = null;
        private static PdfPTable _footer = null;
        /// <summary>
        /// _table is the table that the SetCell, SetRowBgColor, MergerCell and AppendTable helpers
        /// work on; CreateTable sets it.
        /// </summary>
        private static PdfPTable _table = null;
        /// <summary>
        /// Makes row 0 bold in the SetCellValue overload that has no bold argument; CreateTable
        /// resets it to false.
        /// </summary>
        private static bool _isTableTitleBold = false;

        /// <summary>
        /// Header and footer use a fixed gray 9-point font that the body family setting does not
        /// change.
        /// </summary>
        public static iTextSharp.text.Font FontHeader = PDF_GT.BaseFontAndSize(PDF_GT.FontFamily.CALIBRI, 9, PDF_GT.FontStyle.NORMAL, BaseColor.GRAY);
        public static iTextSharp.text.Font FontFooter = PDF_GT.BaseFontAndSize(PDF_GT.FontFamily.CALIBRI, 9, PDF_GT.FontStyle.NORMAL, BaseColor.GRAY);
        #endregion


        #region 字体模板定义层
        public static PDF_GT.FontFamily _BodyFontFamily = PDF_GT.FontFamily.CALIBRI;

        public static PDF_GT.FontFamily BodyFontFamily
        {
            get { return PDFBase._BodyFontFamily; }
            set { PDFBase._BodyFontFamily = value; }
        }

        /// <summary>
        /// The heading fonts are created once, when the type is initialized, using the family
        /// current at that moment. Changing BodyFontFamily later affects BodyFont and BodyFontBold
        /// but not H1 to H4, unless those are reassigned.
        /// </summary>
        private static iTextSharp.text.Font _H1 = PDF_GT.BaseFontAndSize(BodyFontFamily, 22, PDF_GT.FontStyle.BOLD, BaseColor.BLACK);
        /// <summary>
        /// 一级标题字体
        /// </summary>
        public static iTextSharp.text.Font H1
        {
            get { return _H1; }
            set { _H1 = value; }
        }

        private static iTextSharp.text.Font _H2 = PDF_GT.BaseFontAndSize(BodyFontFamily, 16, PDF_GT.FontStyle.BOLD, BaseColor.BLACK);
        /// <summary>
        /// 二级标题字体
        /// </summary>
        public static iTextSharp.text.Font H2
        {
            get { return _H2; }
            set { _H2 = value; }
        }
        private static iTextSharp.text.Font _H3 = PDF_GT.BaseFontAndSize(BodyFontFamily, 14, PDF_GT.FontStyle.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// 三级标题字体
        /// </summary>
        public static iTextSharp.text.Font H3
        {
            get { return _H3; }
            set { _H3 = value; }
        }
        private static iTextSharp.text.Font _H4 = PDF_GT.BaseFontAndSize(BodyFontFamily, 14, PDF_GT.FontStyle.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// 四级标题字体
        /// </summary>
        public static iTextSharp.text.Font H4
        {
            get { return _H4; }
            set { _H4 = value; }
        }
        private static iTextSharp.text.Font _P = PDF_GT.BaseFontAndSize(BodyFontFamily, BodyFontSize, PDF_GT.FontStyle.NORMAL, BaseColor.BLACK);

        public static float _BodyFontSize = 10.5f;
        /// <summary>
        /// 正文字体大小
        /// </summary>
        public static float BodyFontSize
        {
            get { return _BodyFontSize; }
            set { _BodyFontSize = value; }
        }
        /// <summary>
        /// 正文字体
        /// </summary>
        public static iTextSharp.text.Font BodyFont
        {
            // Builds a new Font on every read, so a change to BodyFontFamily or BodyFontSize
            // applies to every later paragraph and table cell that uses it.
            get { return PDF_GT.BaseFontAndSize(BodyFontFamily, BodyFontSize, PDF_GT.FontStyle.NORMAL, BaseColor.BLACK); }
        }

        /// <summary>
        /// 正文加粗字体
        /// </summary>
        public static iTextSharp.text.Font BodyFontBold
        {
            get { return PDF_GT.BaseFontAndSize(BodyFontFamily, BodyFontSize, PDF_GT.FontStyle.BOLD, BaseColor.BLACK); }
        }
        #endregion

        #region 外部赋值页眉页脚
        public static PdfPTable XHeader
        {
            get { return PDFBase._header; }
            set { PDFBase._header = value; }
        }

        public static PdfPTable XFooter
        {
            get { return PDFBase._footer; }
            set { PDFBase._footer = value; }
        }

        /// <summary>
        /// NewReport and BaseResetPageSize create the document and writer, and BaseClose sets both
        /// back to null; MSS_FCU.Open tests XWriter before attaching its page event.
        /// </summary>
        public static Document XDocument
        {
            get { return PDFBase._document; }
            set { PDFBase._document = value; }
        }

        public static PdfWriter XWriter
        {
            get { return PDFBase._writer; }
            set { PDFBase._writer = value; }
        }

        public static PdfPTable XTable
        {
            get { return PDFBase._table; }
            set { PDFBase._table = value; }
        }

        public static bool IsTableTitleBold
        {
            get { return PDFBase._isTableTitleBold; }
            set { PDFBase._isTableTitleBold = value; }
        }


        #endregion

        #region Resolve Doc
        /// <summary>
        /// Write-only properties; each setter only stores its value in the protected field above
        /// it.
        /// </summary>
        protected string _Author = "";
        public string Author
        {        
            set { _Author = value; }
        }

        protected string _Creator = "";
        public string Creator
        {
            set { _Creator = value; }
        }

        protected string _Subject = "";

        public string Subject
        {
            set { _Subject = value; }
        }

        protected string _Title = "";
        public string Title
        {
            set { _Title = value; }
        }
        protected string _Keywords = "";
        public string Keywords
        {
            set { _Keywords = value; }
        }
        #endregion

        /// <summary>
        /// 生成页眉
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public virtual PdfPTable GenerateHeader(PdfWriter writer)
        {
            // The base returns null, so OnEndPage draws no header unless a subclass overrides
            // this; GenerateFooter works the same way.
            return null;
        }

        /// <summary>
        /// 生成页脚
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public virtual PdfPTable GenerateFooter(PdfWriter writer)
        {
            return null;
        }

        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            try
            {
                // Keeps the static XDocument pointing at the document that raised the event.
                XDocument = document;
            }
            catch (DocumentException)
            {
            }
            catch (System.IO.IOException)
            {
            }
        }



        /// <summary>
        /// 页面每一页页尾运行添加页脚
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);
            // PAGE_NUMBER selects the pass: true decorates the page just finished, while false
            // only counts it.
            if (PAGE_NUMBER)
            {
                // Called first on each decorated page, with m_Watermark, which is null when
                // SetWatermark found no file.
                PDF_GT.DrawWatermark(writer, document, m_Watermark);
                XHeader = this.GenerateHeader(writer);
                if (XHeader != null)
                {
                    // The header spans the page between the side margins; on A4 portrait, 595 - 10
                    // - 10 = 575 points. Its top edge sits MarginTop below the page top (842 - 5 =
                    // 837), inside the MarginTop + HeaderHeight band the Document reserves for it.
                    XHeader.TotalWidth = document.PageSize.Width - MarginLeft - MarginRight;
                    XHeader.WriteSelectedRows(0, -1, MarginLeft, document.PageSize.Height - MarginTop, writer.DirectContent);
                }
                XFooter = this.GenerateFooter(writer);
                if (XFooter != null)
                {
                    XFooter.TotalWidth = document.PageSize.Width - MarginLeft - MarginRight;
                    // GetBottom(FooterHeight) is the page bottom plus FooterHeight, so with the
                    // defaults the footer's top edge is 20 points above the bottom of the page.
                    XFooter.WriteSelectedRows(0, -1, MarginLeft, document.PageSize.GetBottom(FooterHeight), writer.DirectContent);
                }
            }
            else
            {
                // Counting pass: one increment per finished page builds the total that footers
                // show later.
                ++PageNums;
            }

        }



        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);
        }





        /// <summary>
        /// 创建一个新的报告文件
        /// </summary>
        /// <param name="fileName">最后写入的报告命名</param>
        /// <returns></returns>
        public static bool NewReport(string fileName)
        {
            try
            {
                // Deletes the temporary folder and everything in it, so that folder must hold
                // nothing but these sub-files. Failures, such as the folder not existing yet, are
                // ignored.
                System.IO.DirectoryInfo dicDelete = new System.IO.DirectoryInfo(m_SubPdfFileDic);
                dicDelete.Delete(true);
            }
            catch { }

            try
            {
                // Resets the per-report state: the page count, the sub-file list, and any earlier
                // output file with the same name.
                PageNums = 0;
                m_SubPdfFilesList.Clear();
                m_EndPdfReportName = fileName;
                if (System.IO.File.Exists(m_EndPdfReportName))
                {
                    System.IO.File.Delete(m_EndPdfReportName);
                }

                if (!System.IO.Directory.Exists(m_SubPdfFileDic))
                {
                    System.IO.Directory.CreateDirectory(m_SubPdfFileDic);
                }
                m_CurrentPdfFileName = string.Format("{0}\\{1}_{2}_{3}.pdf", m_SubPdfFileDic, System.IO.Path.GetFileNameWithoutExtension(m_EndPdfReportName), DateTime.Now.ToFileTime().ToString(), m_SubPdfFilesList.Count);

                // The top margin includes HeaderHeight so that body content starts below the
                // header OnEndPage draws.
                XDocument = new Document(m_pageSize, MarginLeft, MarginRight, MarginTop + HeaderHeight, MarginBottom);
                // The document and writer are created but not opened; BaseOpen, through
                // MSS_FCU.Open, has to follow. Any exception in this block makes the method return
                // false.
                XWriter = PdfWriter.GetInstance(XDocument, new FileStream(m_CurrentPdfFileName, System.IO.FileMode.Create));
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static void BaseOpen()
        {
            if (XDocument == null)
                return;
            // Only a document that is not yet open gets opened. A repeated call on an open
            // document leaves PAGE_NUMBER and Template unchanged.
            if (!XDocument.IsOpen())
            {
                XDocument.Open();


                // Opening a sub-file always starts the counting pass.
                PAGE_NUMBER = false;                
      
                Template = XWriter.DirectContent.CreateTemplate(100, 100);

            }
        }

        public static void BaseClose()
        {
            if (XDocument == null)
                return;
            if (XDocument.IsOpen())
            {
                // The sub-file is added to the merge list before it is closed, so the list keeps
                // the order in which sub-files were finished.
                m_SubPdfFilesList.Add(m_CurrentPdfFileName);
                XWriter.Flush();
                // With CloseStream set, closing the document also closes the FileStream opened in
                // NewReport or BaseResetPageSize.
                XWriter.CloseStream = true;
                XDocument.Close();
                // After this the helpers that check XDocument do nothing until NewReport runs
                // again.
                XWriter = null;
                XDocument = null;
                XHeader = null;
                XFooter = null;
            }
        }
        //完成当前pdf子文件的关闭过程，并开启一个新的pdf子文件
        public static bool BaseResetPageSize(PDF_GT.XPageSize size)
        {
            // Same size: stay in the current sub-file and only start a new page; returning false
            // tells the caller nothing needs reopening.
            if (size == XPage)
            {
                XDocument.NewPage();
                return false;
            }
            
                // Expects the document and writer set up by NewReport. The current sub-file is
                // recorded and closed as in BaseClose, but XHeader and XFooter are kept.
                m_SubPdfFilesList.Add(m_CurrentPdfFileName);
                XWriter.Flush();
                XWriter.CloseStream = true;
                XDocument.Close();
                XWriter = null;
                XDocument = null;


                // Updates m_pageSize through the XPage setter before the new Document reads it.
                XPage = size;
                
                // The index is now the list count after the add, e.g. 1 for the second sub-file,
                // so each part gets a distinct name.
                m_CurrentPdfFileName = string.Format("{0}\\{1}_{2}_{3}.pdf", m_SubPdfFileDic, System.IO.Path.GetFileNameWithoutExtension(m_EndPdfReportName), DateTime.Now.ToFileTime().ToString(), m_SubPdfFilesList.Count);

                XDocument = new Document(m_pageSize, MarginLeft, MarginRight, MarginTop + HeaderHeight, MarginBottom);
                // Returns with the new document unopened and without a page event;
                // MSS_FCU.ResetPageSize reopens it through Open.
                XWriter = PdfWriter.GetInstance(XDocument, new FileStream(m_CurrentPdfFileName, System.IO.FileMode.Create));
            return true;
        }


        /// <summary>
        /// 新建页面
        /// </summary>
        public static void NewPage()
        {
            if (XDocument == null)
                return;
            if (!XDocument.IsOpen())
            {
                // Opens the document when needed, but this path attaches no page event and does
                // not reset PAGE_NUMBER the way BaseOpen does.
                XDocument.Open();
            }
            XDocument.NewPage();
        }
        /// <summary>
        /// 添加水印
        /// </summary>
        /// <param name="watermarkPath"></param>
        public static void SetWatermark(string watermarkPath)
        {
            // A missing file clears any earlier watermark instead of keeping it.
            m_Watermark = File.Exists(watermarkPath) ? iTextSharp.text.Image.GetInstance(watermarkPath) : null;
        }

        /// <summary>
        /// 是否添加页眉页脚和页码
        /// </summary>
        /// <param name="bValue"></param>
        public static void SetHeaderAndFooterEvent(bool bValue)
        {
            // Setting this to true while sub-files are being written stops page counting, because
            // OnEndPage counts only while it is false.
            PAGE_NUMBER = bValue;
        }

        public static void ResetPageCount()
        {
            if (XDocument == null)
            {
                Console.WriteLine("ResetPageCount 失败：Document is null");
                return;
            }
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            // Makes sure the document is open, then delegates to iText's Document.ResetPageCount.
            XDocument.ResetPageCount();
        }

        #region Paragraph
        /// <summary>
        /// H1标题
        /// </summary>
        /// <param name="str"></param>
        public static void AppendH1(string str)
        {
            // Unlike AddParagraph, the Append helpers do not open the document, so they expect
            // BaseOpen to have run.
            if (XDocument == null)
                return;

            Paragraph para = new Paragraph(str, H1);
            para.Alignment = Element.ALIGN_CENTER;
            // Leading is 1 point plus 1 times the font size, so the 22-point H1 gets 23 points.
            para.SetLeading(1.0f, 1.0f);
            XDocument.Add(para);
        }
        /// <summary>
        /// H2标题
        /// </summary>
        /// <param name="str"></param>
        public static void AppendH2(string str)
        {
            if (XDocument == null)
                return;
            Paragraph para = new Paragraph(str, H2);
            para.SetLeading(1.0f, 1.0f);
            XDocument.Add(para);
        }
        /// <summary>
        /// H3标题
        /// </summary>
        /// <param name="str"></param>
        public static void AppendH3(string str)
        {
            if (XDocument == null)
                return;
            Paragraph para = new Paragraph(str, H3);
            para.SetLeading(1.0f, 1.0f);
            XDocument.Add(para);
        }
        /// <summary>
        /// H4标题
        /// </summary>
        /// <param name="str"></param>
        public static void AppendH4(string str)
        {
            if (XDocument == null)
                return;
            Paragraph para = new Paragraph(str, H4);
            para.SetLeading(1.0f, 1.0f);
            XDocument.Add(para);
        }
        /// <summary>
        /// Paragraph字体
        /// </summary>
        /// <param name="str"></param>
        public static void AppendP(string str)
        {
            if (XDocument == null)
                return;
            // The body font is built from the current family and size; at the default 10.5 points
            // the leading is 11.5.
            Paragraph para = new Paragraph(str, BodyFont);
            para.SetLeading(1.0f, 1.0f);
            XDocument.Add(para);
        }
        public static void AppendP(string str, iTextSharp.text.Font font)
        {
            if (XDocument == null)
                return;
            Paragraph para = new Paragraph(str, font);
            para.SetLeading(1.0f, 1.0f);
            XDocument.Add(para);
        }
        /// <summary>
        /// 添加段落
        /// </summary>
        /// <param name="str"></param>
        public static void AddParagraph(string str)
        {
            if (XDocument == null)
                return;
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            Paragraph paragraph = new Paragraph(str, BodyFont);
            paragraph.SetLeading(1f, 1f);
            XDocument.Add(paragraph);
        }
        /// <summary>
        /// alignment takes an iText Element alignment value and defaults to left.
        /// </summary>
        public static void AddParagraph(string str, iTextSharp.text.Font font, int alignment = Element.ALIGN_LEFT)
        {
            if (XDocument == null)
                return;
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            Paragraph paragraph = new Paragraph(str, font);
            paragraph.Alignment = alignment;
            paragraph.SetLeading(1f, 1f);
            XDocument.Add(paragraph);
        }

        #endregion

        #region Table
        /// <summary>
        /// 创建表格,生成，此时为空表格
        /// </summary>
        public static void CreateTable(PdfPTable tbl, float widthPercentage = 100, int alignment = Element.ALIGN_LEFT)
        {
            if (XDocument == null)
                return;
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }

            // The caller's table object is kept and edited in place by the cell helpers. It must
            // already contain the rows to be edited, because those helpers return when the row or
            // column is out of range.
            XTable = tbl;

            XTable.WidthPercentage = widthPercentage;
            XTable.HorizontalAlignment = alignment;
            IsTableTitleBold = false;
        }

        public static void SetCellValue(int row, int col, string value, int alignment, bool bBold, PDF_GT.FontFamily baseFont)
        {
            // When no table is set or the row or column is out of range, the table is left
            // unchanged.
            if (XTable == null || XTable.Rows.Count <= row || XTable.NumberOfColumns <= col)
                return;
            iTextSharp.text.Font fBoldV = PDF_GT.BaseFontAndSize(baseFont, BodyFontSize, bBold ? PDF_GT.FontStyle.BOLD : PDF_GT.FontStyle.NORMAL, BaseColor.BLACK);
            PdfPCell oldCell = XTable.Rows[row].GetCells()[col];
            if (oldCell == null) //被合并单元格覆盖的位置
                return;
            Phrase p = new Phrase(value, fBoldV);
            // A new cell replaces the old one. Only background, rowspan and colspan carry over, so
            // other settings of the old cell, such as borders or padding, take PdfPCell defaults.
            PdfPCell cell = new PdfPCell(p);
            cell.HorizontalAlignment = alignment;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.BackgroundColor = oldCell.BackgroundColor;
            cell.Rowspan = oldCell.Rowspan;
            cell.Colspan = oldCell.Colspan;
            XTable.Rows[row].GetCells()[col] = cell;
        }



        public static void SetCellValue(int row, int col, string value, int alignment,  PDF_GT.FontFamily baseFont)
        {
            if (XTable == null || XTable.Rows.Count <= row || XTable.NumberOfColumns <= col)
                return;
            // Bold applies only to row 0 and only when IsTableTitleBold is set; row 1 and later
            // are never bold here.
            bool bBold = IsTableTitleBold && row == 0 ;
            iTextSharp.text.Font fBoldV = PDF_GT.BaseFontAndSize(baseFont, BodyFontSize, bBold ? PDF_GT.FontStyle.BOLD : PDF_GT.FontStyle.NORMAL, BaseColor.BLACK);
            PdfPCell oldCell = XTable.Rows[row].GetCells()[col];
            if (oldCell == null) //被合并单元格覆盖的位置
                return;
            Phrase p = new Phrase(value, fBoldV);
            PdfPCell cell = new PdfPCell(p);
            cell.HorizontalAlignment = alignment;            
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.BackgroundColor = oldCell.BackgroundColor;
            cell.Rowspan = oldCell.Rowspan;
            cell.Colspan = oldCell.Colspan;
            XTable.Rows[row].GetCells()[col] = cell;
        }
        /// <summary>
        ///  根据rgb 设置背景色
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <param name="r">r值 0 -- 255</param>
        /// <param name="g">g值 0 -- 255</param>
        /// <param name="b">b值 0 -- 255</param>
        public static void SetCellBgColor(int row, int col, int r, int g, int b)
        {
            if (XTable == null || XTable.Rows.Count <= row || XTable.NumberOfColumns <= col)
                return;
            PdfPCell oldCell = XTable.Rows[row].GetCells()[col];
            // Colors the existing cell object in place; r, g and b are 0 to 255 each.
            oldCell.BackgroundColor = new BaseColor(r, g, b);
            XTable.Rows[row].GetCells()[col] = oldCell;
        }
        /// <summary>
        /// 设置每一行颜色
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="r">r值 0 -- 255</param>
        /// <param name="g">g值 0 -- 255</param>
        /// <param name="b">b值 0 -- 255</param>
        public static void SetRowBgColor(int row,int r, int g, int b)
        {
            if (XTable == null || XTable.Rows.Count <= row)
                return;
            // Null slots covered by a merge are skipped, so a merged cell gets the color only
            // through the row where it starts.
            PdfPCell[] cells = XTable.Rows[row].GetCells();
            for (int i = 0; i < cells.Count(); i++)
            {
                PdfPCell oldCell = cells[i];
                if (oldCell == null) //被合并单元格覆盖的位置
                    continue;
                oldCell.BackgroundColor = new BaseColor(r, g, b);
                XTable.Rows[row].GetCells()[i] = oldCell;
            }
            
        }
        /// <summary>
        /// 根据单元个坐标合并单元格
        /// </summary>
        /// <param name="row">起始行索引</param>
        /// <param name="col">起始列索引</param>
        /// <param name="rowspan">合并行数</param>
        /// <param name="colspan">合并列数</param>
        public static void MergerCell(int row, int col,int rowspan, int colspan)
        {
            if (XTable == null || XTable.Rows.Count <= row || XTable.NumberOfColumns <= col)
                return;

            // Only the start cell receives the spans and centered alignment; the cells it now
            // covers stay in the table as they are.
            PdfPCell oldCell = XTable.Rows[row].GetCells()[col];
            oldCell.Colspan = colspan;
            oldCell.Rowspan = rowspan;            
            oldCell.HorizontalAlignment = Element.ALIGN_CENTER;
            oldCell.VerticalAlignment = Element.ALIGN_MIDDLE;
            XTable.Rows[row].GetCells()[col]= oldCell;
        }

        /// <summary>
        /// 在表格单元格里插入图片
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="imagePath"></param>
        /// <param name="percent"></param>
        /// <param name="alignment"></param>
        /// <param name="rowspan"></param>
        /// <param name="colspan"></param>
        public static void SetCellImage(int row, int col, string imagePath, float percent, PDF_GT.Alignment alignment = PDF_GT.Alignment.A_CENTER, int rowspan = 1, int colspan = 1)
        {
            if (XTable == null || XTable.Rows.Count <= row || XTable.NumberOfColumns <= col)
                return;
            iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(imagePath);            
            float percentFinal = percent;
            // A portrait image has its size reduced by width/height, and both sides are then set
            // to the same value, so the image is drawn square. Example: 200 x 400 at percent 80
            // gives 200 * 80 / 400 = 40, a 40 x 40 point image, while 400 x 200 at percent 80
            // stays 80 x 80.
            if (img.Width < img.Height)
            {
                percentFinal = img.Width * percent / img.Height;
            }
            img.ScaleAbsoluteWidth(percentFinal);
            img.ScaleAbsoluteHeight(percentFinal);
            img.Alignment = (int)alignment;
            SetCellImage(row, col, img, alignment, rowspan, colspan);
        }

        /// <summary>
        /// 在表格单元格里插入图片
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="img"></param>
        /// <param name="alignment"></param>
        /// <param name="rowspan"></param>
        /// <param name="colspan"></param>
        public static void SetCellImage(int row, int col, iTextSharp.text.Image img, PDF_GT.Alignment alignment = PDF_GT.Alignment.A_CENTER, int rowspan = 1, int colspan = 1)
        {
            if (XTable == null || XTable.Rows.Count <= row || XTable.NumberOfColumns <= col)
                return;


            PdfPCell oldCell = XTable.Rows[row].GetCells()[col];
            oldCell.Colspan = colspan;
            oldCell.Rowspan = rowspan;
            oldCell.HorizontalAlignment = (int)alignment;
            oldCell.VerticalAlignment = Element.ALIGN_MIDDLE;
            // AddElement appends, so repeated calls on one cell add more images. The spans given
            // here, 1 by default, overwrite any set earlier by MergerCell.
            oldCell.AddElement(img);
            XTable.Rows[row].GetCells()[col] = oldCell;
        }


        /// <summary>
        /// 往PDF中添加表格
        /// </summary>
        public static void AppendTable()
        {
            if (XDocument == null)
                return;

            // A one-space body paragraph goes in first, separating the table from the content
            // before it.
            AppendP(" ");
            XDocument.Add(XTable);

        }
        #endregion


        #region Images
        /// <summary>
        /// 相对(字节数)比例大小，统一图片的物理参照（更易控制位置):从左到右，从低到高
        /// 只提供w和h的设置
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="percent">图片宽压缩的百分比</param>
        ///<param name="alignment">图片的位置，各种方式</param>
        /// <returns></returns>
        public static iTextSharp.text.Image GetImage(string imagePath, float percent, PDF_GT.Alignment alignment)
        {
            iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(imagePath);
            //计算图片应该压缩的比例
            float totalWidth = m_pageSize.Width - MarginLeft - MarginRight;
            // The usable area is based on m_pageSize, the size of the current sub-file, minus the
            // margins and header, with the height then cut to 85%.
            float totalHeight = m_pageSize.Height - MarginBottom - MarginTop - PDFBase.HeaderHeight;
            totalHeight *= 0.85F;
            float percentFinal = 100.0F;
            // With a zero reported width, percentFinal stays at 100, natural size, before the
            // height check.
            if (img.ScaledWidth > 0)
            {
                // percent is a share of the usable width: percentFinal is the ScalePercent value
                // that makes the image that wide.
                percentFinal = totalWidth * percent / img.ScaledWidth;
            }
            float imageHeight = img.ScaledHeight * percentFinal * 0.01F;
            // Example on A4 with HeaderHeight 30: the width is 575 and the height limit is (842 -
            // 10 - 5 - 30) * 0.85 = 677.45. A 1000 x 500 image at 100 gives 57.5%, 287.5 high,
            // which is kept. A 500 x 2000 image gives 115%, 2300 high, so it is refit to 677.45 *
            // 100 / 2000 = 33.87%.
            if (totalHeight < imageHeight)
            {
                percentFinal = totalHeight * 100 / img.ScaledHeight;
            }

            img.ScalePercent(percentFinal);
            img.Alignment = (int)alignment;
            return img;
        }
        /// <summary>
        ///  想往pdf的某个位置添加图片
        /// </summary>
        /// <param name="imagePath"></param>
        public static void AddImage(string imagePath, float width = 100.0F, PDF_GT.Alignment alignment = PDF_GT.Alignment.A_CENTER)
        {
            if (XDocument == null)
            {
                Console.WriteLine("ResetPageCount 失败：Document is null");
                return;
            }
            // A missing document or image file only writes a console message and returns.
            if (!System.IO.File.Exists(imagePath))
            {
                Console.WriteLine("AddImage 失败：no file " + imagePath);
                return;
            }
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }

            // width goes to GetImage as a percentage of the usable page width, so the default 100
            // fills the space between the side margins unless the height limit shrinks the image.
            iTextSharp.text.Image img = GetImage(imagePath, width, alignment);
            XDocument.Add(img);

        }


        #endregion

    }
}
