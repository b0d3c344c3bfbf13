/*
 * Builds a multi-part PDF report and also serves as the iText page event that decorates its pages.
 * NewReport starts a sub-file in a folder under the user's Personal folder. Content is then added
 * through the paragraph, table and image methods, and each ResetPageSize to a different paper size
 * closes the current sub-file and starts another. During this first pass a separate page-event
 * instance, whose PAGE_NUMBER is false, adds each sub-file's page count to the static m_PageNums
 * when its document closes. TestReportPDF.Close then hands the sub-file list to PDF_GT.MergerPdf
 * with an instance whose PAGE_NUMBER is true, so its OnEndPage draws the static watermark, the
 * header and a "page / total" footer.
 */
using BelviDex._PDF;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelviDex.NET_PDF
{
    /// <summary>
    /// PDF基础类
    /// </summary>
    public abstract class NET_PDFBase : PdfPageEventHelper
    {
        /// <summary>
        /// 总页数
        /// </summary>
        public static int m_PageNums = 0;
        /// <summary>
        /// 水印图片（无文件时为null）
        /// </summary>
        protected static Image m_Watermark = null;
        /// <summary>
        /// 文档打开事件处理函数
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            base.OnOpenDocument(writer, document);
            // Stores the document on the event instance itself; in TestReportPDF the registered
            // event instance is a new object, separate from the builder that created the document
            // in NewReport.
            XDocument = document;
        }
        /// <summary>
        /// 文档关闭事件处理函数，统计总页数
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);
            // Only instances with PAGE_NUMBER false count pages, so the merge-pass instance, which
            // has PAGE_NUMBER true, leaves the total from the first pass unchanged.
            if (!PAGE_NUMBER)
            {
                // Adds one less than the writer's page number to the static total; e.g. a writer
                // reporting 4 on close adds 3, and two sub-files reporting 4 and 6 give 3 + 5 = 8.
                // NewReport resets the total to zero.
                m_PageNums += writer.PageNumber - 1;
            }
        }
        /// <summary>
        /// 页眉页脚事件处理函数
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);
            // Watermark, header and footer are drawn only when PAGE_NUMBER is true, which
            // TestReportPDF sets on the instance passed to the merge; the counting instance draws
            // nothing here.
            if (PAGE_NUMBER)
            {
                // The watermark is read from a static field, so an image set on the builder
                // through SetWatermark reaches this separate instance; it is drawn before the
                // header and footer.
                PDF_GT.DrawWatermark(writer, document, m_Watermark);
                // The header table is rebuilt on every page so an override can put page-specific
                // text in it; the base version returns null, and then nothing is drawn.
                XHeader = GenerateHeader(writer);
                if (XHeader != null)
                {
                    // WriteSelectedRows needs an absolute TotalWidth, here the page width minus
                    // the side margins, e.g. A4 595 - 10 - 10 = 575 points.
                    XHeader.TotalWidth = document.PageSize.Width - MarginLeft - MarginRight;
                    // Rows 0 to -1 means all rows, and the y value is the table's top edge: on A4
                    // (842 high) it is 842 - 5 + 2 = 839. This puts the header in the band that
                    // NewReport reserves by making the document's top margin MarginTop +
                    // HeaderHeight.
                    XHeader.WriteSelectedRows(0, -1, MarginLeft, document.PageSize.Height - MarginTop + 2, writer.DirectContent);
                }

                XFooter = GenerateFooter(writer);
                if (XFooter != null)
                {
                    XFooter.TotalWidth = document.PageSize.Width - MarginLeft - MarginRight;
                    // GetBottom(FooterHeight) is the page bottom plus FooterHeight, 20 on a page
                    // whose bottom is 0, and the footer table is written downward from that line.
                    XFooter.WriteSelectedRows(0, -1, MarginLeft, document.PageSize.GetBottom(FooterHeight), writer.DirectContent);
                }
            }
        }

        /// <summary>
        /// 生成页眉表格
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public virtual PdfPTable GenerateHeader(PdfWriter writer)
        {
            // No header by default; subclasses override this, and OnEndPage skips a null table.
            return null;
        }

        /// <summary>
        /// 生成页脚表格
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public virtual PdfPTable GenerateFooter(PdfWriter writer)
        {
            // No footer by default; OnEndPage skips a null result.
            return null;
        }

        #region 类成员变量
        /// <summary>
        /// 是否绘制页眉页脚
        /// </summary>
        public bool PAGE_NUMBER;
        /// <summary>
        /// 表格是否已初始化
        /// </summary>
        protected bool bInitTable;
        /// <summary>
        /// 页宽
        /// </summary>
        protected Rectangle m_pageSize = PageSize.A4;

        /// <summary>
        /// 左边距
        /// </summary>
        public float MarginLeft = 10;
        /// <summary>
        /// 右边距
        /// </summary>
        public float MarginRight = 10;
        /// <summary>
        /// 上边距
        /// </summary>
        public float MarginTop = 5;
        /// <summary>
        /// 下边距
        /// </summary>
        public float MarginBottom = 10;

        /// <summary>
        /// 页脚高度
        /// </summary>
        public float FooterHeight = 20;
        /// <summary>
        /// 页眉高度
        /// </summary>
        public float HeaderHeight = 20;

        /// <summary>
        /// 每个页有独立的pdf文件，最后生成PDF，进行合并
        /// </summary>
        protected List<string> m_SubPdfFilesList = new List<string>();


        /// <summary>
        /// 最终生成的pdf文件名
        /// </summary>
        protected string m_EndPdfReportName = "";
        /// <summary>
        /// 当前的pdf文件名
        /// </summary>
        protected string m_CurrentPdfFileName = "";
        /// <summary>
        /// pdf子文件目录
        /// </summary>
        public string m_SubPdfFileDic = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\_PDF";

        /// <summary>
        /// 页眉
        /// </summary>
        public Font FontHeader = BelviDex._PDF.PDF_GT.BaseFontAndSize(BelviDex._PDF.PDF_GT.FontFamily.CALIBRI, 9, Font.NORMAL, BaseColor.GRAY);
        /// <summary>
        /// 页脚
        /// </summary>
        public Font FontFooter = BelviDex._PDF.PDF_GT.BaseFontAndSize(BelviDex._PDF.PDF_GT.FontFamily.CALIBRI, 9, Font.NORMAL, BaseColor.GRAY);
        #endregion

        #region 类属性
        protected PDF_GT.XPageSize _pagesize;
        private Document _document;
        private PdfWriter _writer;
        private PdfPTable _table;
        private PdfPTable _header;
        private PdfPTable _footer;
        /// <summary>
        /// Set by TestReportPDF.Open to a template on the writer's direct content.
        /// </summary>
        private PdfTemplate _Template;
        /// <summary>
        /// 文档设置
        /// </summary>
        public Document XDocument { get { return _document; } set { _document = value; } }
        /// <summary>
        /// 写入器
        /// </summary>
        public PdfWriter XWriter { get { return _writer; } set { _writer = value; } }
        /// <summary>
        /// 表格
        /// </summary>
        public PdfPTable XTable { get { return _table; } set { _table = value; } }
        /// <summary>
        /// 页眉
        /// </summary>
        public PdfPTable XHeader { get { return _header; } set { _header = value; } }
        /// <summary>
        /// 页脚
        /// </summary>
        public PdfPTable XFooter { get { return _footer; } set { _footer = value; } }
        /// <summary>
        /// 页码模板
        /// </summary>
        public PdfTemplate Template { get { return _Template; } set { _Template = value; } }

        /// <summary>
        /// 字体
        /// </summary>
        public BaseFont BaseFontForBody { get { return _baseFontForBody; } set { _baseFontForBody = value; } }

        /// <summary>
        /// 页面纸张类型
        /// </summary>
        public PDF_GT.XPageSize XPage
        {
            get { return _pagesize; }
            set
            {
                _pagesize = value;
                // Keeps m_pageSize in step with the enum, since NewReport, ResetPageSize and
                // GetImage read m_pageSize. Rotate swaps width and height, so A4_Rotate is 842 by
                // 595.
                switch (value)
                {
                    case BelviDex._PDF.PDF_GT.XPageSize.A4:
                        m_pageSize = PageSize.A4;
                        break;
                    case BelviDex._PDF.PDF_GT.XPageSize.A4_Rotate:
                        m_pageSize = PageSize.A4.Rotate();
                        break;
                    case BelviDex._PDF.PDF_GT.XPageSize.LETTER_L:
                        m_pageSize = PageSize.Letter.Rotate();
                        break;
                    case BelviDex._PDF.PDF_GT.XPageSize.LETTER_P:
                        m_pageSize = PageSize.Letter;
                        break;
                    // Any other value leaves m_pageSize as it was, while _pagesize still takes the
                    // new value.
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 段落设置
        private Font _H1;
        private Font _H2;
        private Font _H3;
        private Font _H4;
        public Font H1 { get { return _H1; } set { _H1 = value; } }
        public Font H2 { get { return _H2; } set { _H2 = value; } }
        public Font H3 { get { return _H3; } set { _H3 = value; } }
        public Font H4 { get { return _H4; } set { _H4 = value; } }
        #endregion

        #region 类属性设置
        /// <summary>
        /// 页面字体
        /// </summary>
        private BaseFont _baseFontForBody = BelviDex._PDF.PDF_GT.GetBaseFont(BelviDex._PDF.PDF_GT.FontFamily.CALIBRI, "Identity-H", false);

        /// <summary>
        /// 字体类型
        /// </summary>
        public BelviDex._PDF.PDF_GT.FontFamily _BodyFontFamily = BelviDex._PDF.PDF_GT.FontFamily.CALIBRI;
        /// <summary>
        /// 字体大小
        /// </summary>
        public float _BodyFontSize = 10.5f;
        /// <summary>
        /// 正文字体大小（默认10.5）
        /// </summary>
        public float BodyFontSize { get { return _BodyFontSize; } set { _BodyFontSize = value; } }
        /// <summary>
        /// 正文字体类型（默认Calibri）
        /// </summary>
        public BelviDex._PDF.PDF_GT.FontFamily BodyFontFamily { get { return _BodyFontFamily; } set { _BodyFontFamily = value; } }
        /// <summary>
        /// 正文字体
        /// </summary>
        public Font BodyFont { get { return BelviDex._PDF.PDF_GT.BaseFontAndSize(BodyFontFamily, BodyFontSize, (int)BelviDex._PDF.PDF_GT.StyleValue.NORMAL, BaseColor.BLACK); } }
        /// <summary>
        /// 正文字体
        /// </summary>
        public Font BodyFontBold { get { return BelviDex._PDF.PDF_GT.BaseFontAndSize(BodyFontFamily, BodyFontSize, (int)BelviDex._PDF.PDF_GT.StyleValue.BOLD, BaseColor.BLACK); } }
        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public NET_PDFBase()
        {
            // Heading fonts are built once, from the body family current at construction (Calibri
            // by default). Later changes to BodyFontFamily do not alter them, unlike BodyFont,
            // which is rebuilt on every read.
            _H1 = BelviDex._PDF.PDF_GT.BaseFontAndSize(BodyFontFamily, 22, (int)BelviDex._PDF.PDF_GT.StyleValue.BOLD, BaseColor.BLACK);
            _H2 = BelviDex._PDF.PDF_GT.BaseFontAndSize(BodyFontFamily, 16, (int)BelviDex._PDF.PDF_GT.StyleValue.BOLD, BaseColor.BLACK);
            _H3 = BelviDex._PDF.PDF_GT.BaseFontAndSize(BodyFontFamily, 14, (int)BelviDex._PDF.PDF_GT.StyleValue.NORMAL, BaseColor.BLACK);
            // H4 gets the same size and style as H3.
            _H4 = BelviDex._PDF.PDF_GT.BaseFontAndSize(BodyFontFamily, 14, (int)BelviDex._PDF.PDF_GT.StyleValue.NORMAL, BaseColor.BLACK);
        }

        #region 接口
        /// <summary>
        /// 设置打开方式
        /// </summary>
        public abstract void Open();
        /// <summary>
        /// 关闭文件
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// 新建报表
        /// </summary>
        /// <returns></returns>
        public bool NewReport(string fileName)
        {
            try
            {
                // The page total is static and shared, so it is cleared for each new report before
                // the first sub-file is counted.
                m_PageNums = 0;
                m_SubPdfFilesList.Clear();
                this.m_EndPdfReportName = fileName;//最终生成的pdf名称
                // An existing final file is deleted up front, so the merge in Close writes a new
                // output.
                if (System.IO.File.Exists(m_EndPdfReportName))
                {
                    System.IO.File.Delete(m_EndPdfReportName);
                }
                if (!System.IO.Directory.Exists(m_SubPdfFileDic))
                {
                    System.IO.Directory.CreateDirectory(m_SubPdfFileDic);
                }
                // The sub-file name is folder\name_filetime_index.pdf; e.g. "out.pdf" with an
                // empty list gives _PDF\out_<filetime>_0.pdf, and the index grows as ResetPageSize
                // adds files to the list.
                m_CurrentPdfFileName = string.Format("{0}\\{1}_{2}_{3}.pdf", m_SubPdfFileDic, System.IO.Path.GetFileNameWithoutExtension(m_EndPdfReportName), System.DateTime.Now.ToFileTime().ToString(), m_SubPdfFilesList.Count);
                     
                // The top margin includes HeaderHeight (5 + 20 = 25 by default) so body content
                // stays below the header drawn in OnEndPage. The document is created but not
                // opened here.
                XDocument = new Document(m_pageSize, this.MarginLeft, this.MarginRight, this.MarginTop + this.HeaderHeight, this.MarginBottom);
                // The file stream is given to the writer; ResetPageSize and Close set CloseStream
                // on the writer before closing the document.
                XWriter = PdfWriter.GetInstance(XDocument, new System.IO.FileStream(m_CurrentPdfFileName, System.IO.FileMode.Create));
            }
            catch (Exception)
            {
                // On any failure both objects are cleared, so the content methods that test
                // XDocument for null do nothing, and the caller gets false.
                XWriter = null;
                XDocument = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 重新设置页面大小
        /// </summary>
        /// <param name="size">页面类型</param>
        public virtual bool ResetPageSize(BelviDex._PDF.PDF_GT.XPageSize size)
        {
            // Same paper size: no new sub-file, only a page break, and false tells the caller
            // nothing was reopened. XDocument must not be null here.
            if (size == this.XPage)
            {
                XDocument.NewPage();
                return false;
            }
            // The finished sub-file joins the list before closing so the merge includes it; the
            // list's new count then becomes the index in the next file name.
            m_SubPdfFilesList.Add(this.m_CurrentPdfFileName);

            // Flush, ask the writer to close its stream, then close the document; closing raises
            // OnCloseDocument on the attached page event, which adds this sub-file's pages to
            // m_PageNums.
            XWriter.Flush();
            XWriter.CloseStream = true;
            XDocument.Close();
            XWriter = null;
            XDocument = null;
            // Setting XPage updates m_pageSize, which the new Document below uses.
            XPage = size;

            m_CurrentPdfFileName = string.Format("{0}\\{1}_{2}_{3}.pdf", m_SubPdfFileDic, System.IO.Path.GetFileNameWithoutExtension(m_EndPdfReportName), System.DateTime.Now.ToFileTime().ToString(), m_SubPdfFilesList.Count);
            XDocument = new Document(m_pageSize, this.MarginLeft, this.MarginRight, this.MarginTop + this.HeaderHeight, this.MarginBottom);
            // The new document is neither opened nor given a page event here;
            // TestReportPDF.ResetPageSize calls Open afterwards to do both.
            XWriter = PdfWriter.GetInstance(XDocument, new System.IO.FileStream(m_CurrentPdfFileName, System.IO.FileMode.Create));

            return true;
        }
        /// <summary>
        /// 打开新一页
        /// </summary>
        public void NewPage()
        {
            // No document exists before NewReport, after a failed NewReport or after Close; the
            // call then does nothing.
            if (XDocument == null)
            {
                return;
            }
            // Opens on demand, so a page break also works as the first call; this path attaches no
            // page event.
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            XDocument.NewPage();
        }

        /// <summary>
        /// 设置水印
        /// </summary>
        /// <param name="watermarkPath">水印图片的路径</param>
        public void SetWatermark(string watermarkPath)
        {
            // Kept in a static field so the merge-pass instance sees it; a missing file sets it to
            // null and clears any earlier watermark.
            m_Watermark = System.IO.File.Exists(watermarkPath) ? Image.GetInstance(watermarkPath) : null;
        }

        /// <summary>
        /// 设置页眉和页脚
        /// </summary>
        /// <param name="bValue">true:设置  false:取消</param>
        public void SetHeaderAndFooterEvent(bool bValue)
        {
            // This flag only controls this instance's own OnEndPage and OnCloseDocument;
            // TestReportPDF.Open sets it back to false and registers a separate event instance.
            PAGE_NUMBER = bValue;
        }

        /// <summary>
        /// 重置页码
        /// </summary>
        public void ResetPageCount()
        {
            if (XDocument == null)
            {
                return;
            }
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            // Resets the Document's own page counter, opening the document first if needed; the
            // static m_PageNums total is not touched.
            XDocument.ResetPageCount();

        }

        /// <summary>
        /// 添加标题段落1到文档中
        /// </summary>
        /// <param name="str">字符串</param>
        public void AppendH1(string str)
        {
            if (XDocument == null)
            {
                return;
            }
            // Unlike AddParagraph, the Append methods never open the document, so it must already
            // be open through Open or a method that opens it.
            Paragraph para = new Paragraph(str, H1);
            // Only H1 is centred; H2 to H4 and AppendP keep the paragraph's default alignment.
            para.Alignment = (int)BelviDex._PDF.PDF_GT.Alignment.A_CENTER;
            // Leading is 1 point fixed plus 1 times the font size, e.g. 1 + 22 = 23 points for H1.
            para.SetLeading(1f, 1);
            XDocument.Add(para);
        }

        /// <summary>
        /// 添加标题段落2到文档中
        /// </summary>
        /// <param name="str">字符串</param>
        public void AppendH2(string str)
        {
            if (XDocument == null)
            {
                return;
            }
            Paragraph para = new Paragraph(str, H2);
            para.SetLeading(1f, 1);
            XDocument.Add(para);
        }


        /// <summary>
        /// 添加标题段落3到文档中
        /// </summary>
        /// <param name="str">字符串</param>
        public void AppendH3(string str)
        {
            if (XDocument == null)
            {
                return;
            }
            Paragraph para = new Paragraph(str, H3);
            para.SetLeading(1f, 1);
            XDocument.Add(para);
        }


        /// <summary>
        /// 添加标题段落4到文档中
        /// </summary>
        /// <param name="str">字符串</param>
        public void AppendH4(string str)
        {
            if (XDocument == null)
            {
                return;
            }
            Paragraph para = new Paragraph(str, H4);
            para.SetLeading(1f, 1);
            XDocument.Add(para);
        }

        /// <summary>
        /// 添加普通段落到文档中
        /// </summary>
        /// <param name="str">字符串</param>
        public void AppendP(string str)
        {
            if (XDocument == null)
            {
                return;
            }
            // BodyFont is built on each read, so the current BodyFontFamily and BodyFontSize
            // apply.
            Paragraph para = new Paragraph(str, BodyFont);
            para.SetLeading(1f, 1);
            XDocument.Add(para);
        }

        /// <summary>
        /// 添加普通段落到文档中
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="font">自定义字体</param>
        public void AppendP(string str, Font font)
        {
            if (XDocument == null)
            {
                return;
            }
            Paragraph para = new Paragraph(str, font);
            para.SetLeading(1f, 1);
            XDocument.Add(para);
        }
        /// <summary>
        /// 添加文字段落（正文字体）
        /// </summary>
        /// <param name="str">文字</param>
        public void AddParagraph(string str)
        {
            if (XDocument == null)
            {
                return;
            }
            // Opens on demand, but only TestReportPDF.Open registers the page event and template,
            // so call Open first when headers and page totals are needed.
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            Paragraph para = new Paragraph(str, BodyFont);
            para.SetLeading(1f, 1);
            XDocument.Add(para);
        }

        /// <summary>
        /// 添加文字段落（自定义字体）
        /// </summary>
        /// <param name="str">文字</param>
        /// <param name="font">自定义字体</param>
        public void AddParagraph(string str, Font font, int alignment = Element.ALIGN_LEFT)
        {
            if (XDocument == null)
            {
                return;
            }
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            Paragraph para = new Paragraph(str, font);
            // Alignment defaults to left when the argument is omitted.
            para.Alignment = alignment;
            para.SetLeading(1f, 1);
            XDocument.Add(para);
        }

        /// <summary>
        /// 创建一个表格
        /// </summary>
        /// <param name="tbl">表格对象</param>
        public void CreateTable(PdfPTable tbl, float widthPercentage = 100f, PDF_GT.Alignment alignment = PDF_GT.Alignment.A_LEFT)
        {
            if (XDocument == null)
            {
                return;
            }
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            XTable = tbl;
            // Only this overload marks the table as initialised; SetCellValue, SetCellBgColor,
            // SetRowBgColor and MergerCell do nothing unless bInitTable is true.
            bInitTable = true;
            // The width percentage is taken of the text area between the document's side margins.
            XTable.WidthPercentage = widthPercentage;//宽度百分比
            XTable.HorizontalAlignment = (int)alignment;//水平对齐
        }
        /// <summary>
        /// 初始化表格
        /// </summary>
        /// <param name="col">列数</param>
        public void CreateTable(int col)
        {
            // These overloads create an empty table and clear bInitTable, so the cell-editing
            // methods ignore it until a table is passed to the first CreateTable overload.
            XTable = new PdfPTable(col);
            bInitTable = false;
        }
        /// <summary>
        /// 初始化表格
        /// </summary>
        /// <param name="widths">单元格宽度数组</param>
        public void CreateTable(float[] widths)
        {
            XTable = new PdfPTable(widths);
            bInitTable = false;
        }
        /// <summary>
        /// 添加单元格
        /// </summary>
        /// <param name="value">单元格内容</param>
        /// <param name="rowspance">合并行数</param>
        /// <param name="colspance">合并列数</param>
        /// <param name="alignment">对齐方式</param>
        public void AppendCell(string value, int rowspance, int colspance, int alignment, bool bBold)
        {
            // A new font is built for each cell from the current body family and size; bBold only
            // changes the style, and the colour stays black.
            Font baseFontBody = BelviDex._PDF.PDF_GT.BaseFontAndSize(BodyFontFamily, BodyFontSize, (int)(bBold ? BelviDex._PDF.PDF_GT.StyleValue.BOLD : BelviDex._PDF.PDF_GT.StyleValue.NORMAL), BaseColor.BLACK);
            Phrase phrase = new Phrase(value, baseFontBody);
            PdfPCell cell = new PdfPCell(phrase);
            cell.HorizontalAlignment = alignment;
            cell.VerticalAlignment = (int)BelviDex._PDF.PDF_GT.VAlignment.CENTER;
            // Spans are applied as given; a cell with colspan 2 takes two column slots of the row
            // being filled.
            cell.Rowspan = rowspance;
            cell.Colspan = colspance;
            XTable.AddCell(cell);
        }
        /// <summary>
        /// 添加单元格
        /// </summary>
        /// <param name="value">单元格内容</param>
        /// <param name="rowspance">合并行数</param>
        /// <param name="colspance">合并列数</param>
        /// <param name="alignment">对齐方式 PDF_GT.Alignment</param>
        /// <param name="r">red color</param>
        /// <param name="g">green color</param>
        /// <param name="b">blue color</param>
        public void AppendCell(string value, int rowspance, int colspance, int alignment, bool bBold, int r, int g, int b)
        {
            Font baseFontBody = BelviDex._PDF.PDF_GT.BaseFontAndSize(BodyFontFamily, BodyFontSize, (int)(bBold ? BelviDex._PDF.PDF_GT.StyleValue.BOLD : BelviDex._PDF.PDF_GT.StyleValue.NORMAL), BaseColor.BLACK);
            Phrase phrase = new Phrase(value, baseFontBody);
            PdfPCell cell = new PdfPCell(phrase);
            cell.HorizontalAlignment = alignment;
            cell.VerticalAlignment = (int)BelviDex._PDF.PDF_GT.VAlignment.CENTER;
            cell.Rowspan = rowspance;
            cell.Colspan = colspance;
            // Each colour component is a 0 to 255 value.
            cell.BackgroundColor = new BaseColor(r, g, b);
            XTable.AddCell(cell);
        }
        /// <summary>
        /// 设置已经存在的单元格信息：值、对齐，bInitTable必须为True，CreateTable(int col)必须调用
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <param name="value">内容</param>
        /// <param name="alignment">对齐方式</param>
        public void SetCellValue(int row, int col, string value, int alignment)
        {
            // Delegates with normal weight and the current body font family.
            SetCellValue(row, col, value, alignment, false, this.BodyFontFamily);
        }

        /// <summary>
        /// 设置已经存在的单元格信息：值、对齐，bInitTable必须为True，CreateTable(int col)必须调用
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <param name="value">内容</param>
        /// <param name="alignment">对齐方式</param>
        public void SetCellValue(int row, int col, string value, int alignment, bool bBold, BelviDex._PDF.PDF_GT.FontFamily baseFont)
        {

            // No table, an uninitialised table, or a row or column past the table's counts makes
            // the call return without change.
            if (XTable == null || (XTable.Rows.Count <= row) || (XTable.NumberOfColumns <= col) || (bInitTable == false))
            {
                return;
            }
            Font baseFontBody = BelviDex._PDF.PDF_GT.BaseFontAndSize(baseFont, BodyFontSize, (int)(bBold ? BelviDex._PDF.PDF_GT.StyleValue.BOLD : BelviDex._PDF.PDF_GT.StyleValue.NORMAL), BaseColor.BLACK);
            PdfPCell oldCell = XTable.Rows[row].GetCells()[col];
            if (oldCell == null) //被合并单元格覆盖的位置
            {
                return;
            }
            Phrase phrase = new Phrase(value, baseFontBody);
            PdfPCell cell = new PdfPCell(phrase);
            cell.HorizontalAlignment = alignment;
            cell.VerticalAlignment = (int)BelviDex._PDF.PDF_GT.VAlignment.CENTER;
            // The replacement keeps the old cell's background and spans so the table layout stays
            // the same; only text, font and alignment change.
            cell.BackgroundColor = oldCell.BackgroundColor;
            cell.Rowspan = oldCell.Rowspan;
            cell.Colspan = oldCell.Colspan;
            XTable.Rows[row].GetCells()[col] = cell;
        }
        /// <summary>
        /// 设置已经存在的单元格背景色，bInitTable必须为True，CreateTable(int col)必须调用
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <param name="r">红色</param>
        /// <param name="g">绿色</param>
        /// <param name="b">蓝色</param>
        public void SetCellBgColor(int row, int col, int r, int g, int b)
        {
            // Same guard as SetCellValue: the table must exist, be initialised and contain the
            // position.
            if (XTable == null || (XTable.Rows.Count <= row) || (XTable.NumberOfColumns <= col) || (bInitTable == false))
            {
                return;
            }
            PdfPCell cell = XTable.Rows[row].GetCells()[col];
            cell.BackgroundColor = new BaseColor(r, g, b);
            XTable.Rows[row].GetCells()[col] = cell;
        }
        /// <summary>
        /// 设置已经存在的行背景色
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="r">红色</param>
        /// <param name="g">绿色</param>
        /// <param name="b">蓝色</param>
        public void SetRowBgColor(int row,int r, int g, int b)
        {
            if (XTable == null || (XTable.Rows.Count <= row)  || (bInitTable == false))
            {
                return;
            }
            PdfPCell[] cells = XTable.Rows[row].GetCells();
            // Every non-null slot in the row gets the same colour, e.g. (230, 230, 230) shades the
            // whole row light grey.
            for (int i = 0; i < cells.Count(); i++)
            {
                PdfPCell cell = cells[i];
                if (cell == null) //被合并单元格覆盖的位置
                {
                    continue;
                }
                cell.BackgroundColor = new BaseColor(r, g, b);
                XTable.Rows[row].GetCells()[i] = cell;
            }
        }
        /// <summary>
        /// 合并单元格
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <param name="rowspan">行跨度</param>
        /// <param name="colspan">列跨度</param>
        public void MergerCell(int row, int col, int rowspan, int colspan)
        {
            if (XTable == null || (XTable.Rows.Count <= row) || (XTable.NumberOfColumns <= col) || (bInitTable == false))
            {
                return;
            }
            // The spans are set on the cell at (row, col), which is also centred horizontally and
            // vertically.
            PdfPCell cell = XTable.Rows[row].GetCells()[col];
            cell.Colspan = colspan;
            cell.Rowspan = rowspan;
            cell.HorizontalAlignment = (int)PDF_GT.Alignment.A_CENTER;
            cell.VerticalAlignment = (int)PDF_GT.VAlignment.CENTER;
            XTable.Rows[row].GetCells()[col] = cell;
        }


        /// <summary>
        /// 设置单元格元素
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <param name="imagePath">图片地址</param>
        /// <param name="percent">显示大小百分比</param>
        public void SetCellImage(int row, int col, string imagePath, float percent, PDF_GT.Alignment alignment = PDF_GT.Alignment.A_CENTER, int rowspan = 1, int colspan = 1)
        {
            // Unlike the cell-editing methods, image placement does not check bInitTable; a
            // missing image file is silently ignored.
            if (XTable == null || (XTable.Rows.Count <= row) || (XTable.NumberOfColumns <= col))
            {
                return;
            }
            if (!System.IO.File.Exists(imagePath))
            {
                return;
            }

            Image pngImage = Image.GetInstance(imagePath);

            float picPercent = percent;
            // percent works as a size in points: a landscape or square image becomes percent by
            // percent, while a portrait one uses width × percent / height for both sides; e.g. 200
            // × 400 with percent 80 gives 200 × 80 / 400 = 40, drawn 40 × 40.
            if (pngImage.Width < pngImage.Height)
            {
                picPercent = pngImage.Width * percent / pngImage.Height;
            }
            pngImage.ScaleAbsoluteWidth(picPercent);
            pngImage.ScaleAbsoluteHeight(picPercent);
            pngImage.Alignment = (int)alignment;

            this.SetCellImage(row, col, pngImage, alignment, rowspan, colspan);
        }

        /// <summary>
        /// 设置单元格元素
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <param name="img">图片（请先设置好大小）</param>
        public void SetCellImage(int row, int col, Image img, PDF_GT.Alignment alignment = PDF_GT.Alignment.A_CENTER, int rowspan = 1, int colspan = 1)
        {
            if (XTable == null || (XTable.Rows.Count <= row) || (XTable.NumberOfColumns <= col))
            {
                return;
            }
            // The image is added as an element of the existing cell, and the spans passed in
            // replace the cell's own, defaulting to 1 × 1.
            PdfPCell cell = XTable.Rows[row].GetCells()[col];
            cell.Colspan = colspan;
            cell.Rowspan = rowspan;
            cell.HorizontalAlignment = (int)alignment;
            cell.VerticalAlignment = (int)PDF_GT.VAlignment.CENTER;
            cell.AddElement(img);
            XTable.Rows[row].GetCells()[col] = cell;
        }

        /// <summary>
        /// 添加数据表格到文档中
        /// </summary>
        public void AppendTable()
        {
            if (XDocument == null)
            {
                return;
            }
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            // A one-space body paragraph goes in first as spacing above the table.
            AppendP(" ");
            // XTable must have been set by one of the CreateTable overloads.
            XDocument.Add(XTable);
        }

        public Image GetImage(string imagePath, float percent, PDF_GT.Alignment alignment)
        {
            Image pngImage = Image.GetInstance(imagePath);
            // Sizes come from m_pageSize, which XPage keeps in step with the current sub-file's
            // paper.
            float _pagewidth = m_pageSize.Width - MarginLeft - MarginRight;
            float _pageheigh = m_pageSize.Height - MarginBottom - MarginTop - HeaderHeight;
            // Only 85% of the text area height is allowed, e.g. on A4 portrait (842 - 10 - 5 - 20)
            // × 0.85 = 685.95 points.
            _pageheigh = _pageheigh * 0.85F;

            float _percent = 100;
            if (pngImage.ScaledWidth > 0)
            {
                // The scale makes the image percent % of the text width, e.g. text width 575,
                // percent 100 and an image 1150 wide give 575 × 100 / 1150 = 50%. An image of zero
                // width keeps 100%.
                _percent = _pagewidth * percent / pngImage.ScaledWidth;
            }

            float setHeigh = pngImage.ScaledHeight * _percent * 0.01F;
            // If that height exceeds the limit, the scale is recomputed from height: 2000 high at
            // 50% is 1000 > 685.95, so the scale becomes 685.95 × 100 / 2000 ≈ 34.3%, and the
            // width shrinks with it.
            if (_pageheigh < setHeigh)
            {
                _percent = _pageheigh * 100 / pngImage.ScaledHeight;
            }
            pngImage.ScalePercent(_percent);
            pngImage.Alignment = (int)alignment;
            return pngImage;
        }

        /// <summary>
        /// 添加图片到文档中
        /// </summary>
        /// <param name="imagePath">图片地址</param>
        /// <param name="width">显示宽度百分比</param>
        /// <param name="alignment">对齐</param> 
        public void AddImage(string imagePath, float width = 100, PDF_GT.Alignment alignment = PDF_GT.Alignment.A_CENTER)
        {
            if (XDocument == null)
            {
                return;
            }
            // GetImage does not check the path, so AddImage checks it first and returns when the
            // file is missing.
            if (!System.IO.File.Exists(imagePath))
            {
                return;
            }
            if (!XDocument.IsOpen())
            {
                XDocument.Open();
            }
            Image pngImage = GetImage(imagePath, width, alignment);
            XDocument.Add(pngImage);
        }
        #endregion


    }

    /// <summary>
    /// 测试报表类
    /// </summary>
    public class TestReportPDF : NET_PDFBase
    {
        /// <summary>
        /// 设置Document打开方式
        /// </summary>
        public override void Open()
        {
            if (XDocument == null)
            {
                return;
            }
            if (!XDocument.IsOpen())
            {
                // A new TestReportPDF becomes the page event, so iText calls that instance, not
                // this one. Its PAGE_NUMBER keeps the default false, so it only adds pages to
                // m_PageNums when its document closes.
                XDocument.Open();
                XWriter.PageEvent = new TestReportPDF();

                // This affects only the builder, which is not the registered page event.
                PAGE_NUMBER = false;
                Template = XWriter.DirectContent.CreateTemplate(100, 100);
            }
        }
        /// <summary>
        /// 关闭文件
        /// </summary> 
        public override void Close()
        {
            if (XDocument == null)
            {
                return;
            }
            if (XDocument.IsOpen())
            {
                // The last sub-file joins the list before its document closes; closing runs the
                // event instance's OnCloseDocument, so the final pages are in m_PageNums before
                // any footer reads the total.
                m_SubPdfFilesList.Add(m_CurrentPdfFileName);
                XWriter.Flush();
                XWriter.CloseStream = true;
                XDocument.Close();
                XWriter = null;
                XDocument = null;


                // A new instance with PAGE_NUMBER true is passed to MergerPdf along with the
                // sub-files and the final name; when its OnEndPage runs it draws the watermark,
                // the header and the footer from the completed total.
                TestReportPDF clsTestReportPDF = new TestReportPDF();
                clsTestReportPDF.PAGE_NUMBER = true;
                BelviDex._PDF.PDF_GT.MergerPdf(m_SubPdfFilesList, m_EndPdfReportName, clsTestReportPDF);
            }
        }
        /// <summary>
        /// 重新设置页面大小
        /// </summary>
        /// <param name="size">页面类型</param>
        public override bool ResetPageSize(BelviDex._PDF.PDF_GT.XPageSize size)
        {
            // Only when the base class started a new sub-file is the new document opened, given
            // its page event and moved to a new page; with the same size the base already made the
            // page break.
            if (base.ResetPageSize(size))
            {
                this.Open();
                XDocument.NewPage();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 生成页眉表格
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public override PdfPTable GenerateHeader(PdfWriter writer)
        {
            PdfPTable header = new PdfPTable(1);
            // Single-column header: a 0.5-point bottom rule and no other borders, with text
            // aligned right and to the bottom so the rule sits under it.
            PdfPCell cell = BelviDex._PDF.PDF_GT.GenerateBorderCell(0.5F, 0, 0, 0, iTextSharp.text.Element.ALIGN_RIGHT, iTextSharp.text.Element.ALIGN_BOTTOM);
            cell.Phrase = new Paragraph("测试页眉", FontHeader);

            header.AddCell(cell);

            return header;
        }

        /// <summary>
        /// 生成页脚表格
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public override PdfPTable GenerateFooter(PdfWriter writer)
        {
            PdfPTable footer = new PdfPTable(1);
            PdfPCell cell = BelviDex._PDF.PDF_GT.GenerateNoBorderCell(iTextSharp.text.Element.ALIGN_RIGHT, iTextSharp.text.Element.ALIGN_MIDDLE);
            // Footer text is the writer's current page number over the static total, e.g. "3 / 8",
            // in a borderless right-aligned cell.
            cell.Phrase = new Paragraph(writer.PageNumber.ToString() + " / " + m_PageNums.ToString(), FontFooter);
            footer.AddCell(cell);

            return footer;
        }
    }
}
