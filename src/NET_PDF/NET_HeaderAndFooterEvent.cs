using iTextSharp.text;
using iTextSharp.text.pdf;

namespace BelviDex.NET_PDF
{
    /// <summary>
    /// 页眉页脚事件类
    /// </summary>
    public class NET_HeaderAndFooterEvent : PdfPageEventHelper
    {
        /// <summary>
        /// 页码
        /// </summary>
        public int PageNums = 0;
        /// <summary>
        /// 是否带页码
        /// </summary>
        public static bool PAGE_NUMBER = false;
        /// <summary>
        /// 页宽
        /// </summary>
        public Rectangle m_pageSize = PageSize.A4;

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
        /// 页眉页脚字体
        /// </summary>
        public Font font = BelviDex._PDF.PDF_GT.BaseFontAndSize(BelviDex._PDF.PDF_GT.FontFamily.CALIBRI, 10, Font.NORMAL, BaseColor.GRAY);

        /// <summary>
        /// 页眉表格对象
        /// </summary>
        private PdfPTable _header = null;
        /// <summary>
        /// 页脚表格对象
        /// </summary>
        private PdfPTable _footer = null;

        /// <summary>
        /// 页眉表格
        /// </summary>
        public PdfPTable XHeader { get { return _header; } set { _header = value; } }
        /// <summary>
        /// 页脚表格
        /// </summary>
        public PdfPTable XFooter { get { return _footer; } set { _footer = value; } }

        /// <summary>
        /// 生成页眉表格
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public virtual PdfPTable GenerateHeader(PdfWriter writer)
        {
            return null;
        }

        /// <summary>
        /// 生成页脚表格
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public virtual PdfPTable GenerateFooter(PdfWriter writer)
        {
            return null;
        }

        /// <summary>
        /// 生成无边框的单元格,默认水平居左、垂直居中
        /// </summary>
        /// <param name="horizontalAlignment"></param>
        /// <param name="verticalAlignment"></param>
        /// <returns></returns>
        public PdfPCell GenerateNoBorderCell(int horizontalAlignment = Element.ALIGN_LEFT, int verticalAlignment = Element.ALIGN_MIDDLE)
        {
            PdfPCell cell = new PdfPCell();
            cell.BorderWidthBottom = 0;
            cell.BorderWidthLeft = 0;
            cell.BorderWidthTop = 0;
            cell.BorderWidthRight = 0;
            cell.HorizontalAlignment = horizontalAlignment;
            cell.VerticalAlignment = verticalAlignment;
            return cell;
        }

        /// <summary>
        /// 生成带边框的单元格并设置边框大小,默认水平居左、垂直居中
        /// </summary>
        /// <param name="bottom"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="horizontalAlignment"></param>
        /// <param name="verticalAlignment"></param>
        /// <returns></returns>
        public PdfPCell GenerateBorderCell(float bottom, float left, float top, float right, int horizontalAlignment = Element.ALIGN_LEFT, int verticalAlignment = Element.ALIGN_MIDDLE)
        {
            PdfPCell cell = new PdfPCell();
            cell.BorderWidthBottom = bottom;
            cell.BorderWidthLeft = left;
            cell.BorderWidthTop = top;
            cell.BorderWidthRight = right;
            cell.HorizontalAlignment = horizontalAlignment;
            cell.VerticalAlignment = verticalAlignment;
            return cell;
        }

        /// <summary>
        /// 页眉页脚事件处理函数
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnStartPage(PdfWriter writer, Document document)
        {
            base.OnStartPage(writer, document);
        }

        /// <summary>
        /// 页眉页脚事件处理函数
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);
            // PAGE_NUMBER is static, so one setting switches every instance at once. When set, the
            // page is decorated; when clear, the page is only counted.
            if (PAGE_NUMBER)
            {
                // Header and footer are rebuilt on every page, so overrides can include per-page
                // values such as writer.PageNumber. A null result skips drawing.
                XHeader = GenerateHeader(writer);
                if (XHeader != null)
                {
                    // TotalWidth has to be set before WriteSelectedRows, which lays the table out
                    // at that absolute width. On A4 (595 wide) with margins of 10 and 10 it is
                    // 575.
                    XHeader.TotalWidth = document.PageSize.Width - MarginLeft - MarginRight;
                    // Rows 0 to -1 writes every row. The y value is the table's top edge: 842 - 5
                    // = 837 on A4.
                    XHeader.WriteSelectedRows(0, -1, MarginLeft, document.PageSize.Height - MarginTop, writer.DirectContent);
                }

                XFooter = GenerateFooter(writer);
                if (XFooter != null)
                {
                    XFooter.TotalWidth = document.PageSize.Width - MarginLeft - MarginRight;
                    // GetBottom(FooterHeight) is the page bottom plus FooterHeight, so on A4 the
                    // footer's top edge sits 20 points above the bottom.
                    XFooter.WriteSelectedRows(0, -1, MarginLeft, document.PageSize.GetBottom(FooterHeight), writer.DirectContent);
                }
            }
            else //只统计页码，方便页码 / 总数显示
            {
                // Counting pass: one increment per finished page, giving the total that a later
                // drawing pass can show as page / total.
                PageNums += 1;
            }
        }

        /// <summary>
        /// 文档关闭事件处理函数（不做处理）
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
        }
    }
}
