/*
 * Decorates a report built with PDFBase. Open attaches an MSS_FCU page event while numbering is
 * off, so PDFBase.OnEndPage only counts pages into PageNums. Close finishes the last sub-file,
 * turns numbering on, and passes the sub-file list and a fresh MSS_FCU to PDF_GT.MergerPdf. The
 * header shows a logo with the name and version, and the footer shows the page number over the
 * counted total. Calls go in this order: PDFBase.NewReport, Open, content calls, ResetPageSize
 * whenever the page size changes, then Close.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;
using System.Windows.Forms;

namespace BelviDex._PDF
{
    public class MSS_FCU : PDFBase
    {
        #region 列印控件参数 Value
        public static string _SoftName = "Version";
        public static string _SoftVersion = "1.0";
        /// <summary>
        /// Path under the application's start-up folder; GenerateHeader leaves the logo out when no
        /// file exists there.
        /// </summary>
        public static string _Logopath = Application.StartupPath + "\\Skin\\logo.png";
        #endregion


       
        
        /// <summary>
        /// 初始化打印pdf
        /// </summary>
        public static void Open()
        {
            // Set before BaseOpen. It gives the logo cell height and the top margin of sub-files
            // created later by BaseResetPageSize or NewReport.
            PDFBase.HeaderHeight = 30;
            PDFBase.BaseOpen();
            if(PDFBase.XWriter != null)

            {
                // Registered while PAGE_NUMBER is false, so during writing this instance's
                // OnEndPage only increments PageNums.
                PDFBase.XWriter.PageEvent = new MSS_FCU();

                PAGE_NUMBER = false;
            }
        }

        /// <summary>
        /// 生成报告,关闭打印流与控件
        /// </summary>
        public static void Close()
        {
            // BaseClose records the last sub-file. Numbering is then turned on so that OnEndPage
            // on the MSS_FCU handed to the merge draws decoration instead of counting.
            PDFBase.BaseClose();
            PDFBase.PAGE_NUMBER = true;
            PDF_GT.MergerPdf(PDFBase.m_SubPdfFilesList, PDFBase.m_EndPdfReportName, new MSS_FCU());
        }


        /// <summary> 
        /// 完成当前pdf子文件的关闭过程
        /// 此过程留有量率，用于对PDFBASE里的函数调用，如无PDF子文件变更，则直接添加新页面
        /// 上层逻辑需要改变PDF子文件时
        /// 使用完毕后，上层逻辑应调用OPEN 函数接续后续操作
        /// </summary>
        public static void ResetPageSize(PDF_GT.XPageSize size)
        {            
           // This is true only when the size changed and a new, unopened sub-file was created. For
           // the same size, BaseResetPageSize has already started a new page.
           if( PDFBase.BaseResetPageSize(size))
           {
            Open();

            PDFBase.XDocument.NewPage();
           }
        }

        #region 页眉页脚

        public override PdfPTable GenerateHeader(PdfWriter writer)
        {
            PdfPTable header1 = new PdfPTable(2);
            PdfPCell cellLogo = PDF_GT.GenerateBorderCell(0.5F,0,0,0, Element.ALIGN_LEFT, Element.ALIGN_BOTTOM);

            //算求条件Logopath不存在则不显示
            if (File.Exists(_Logopath))
            {
                iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(_Logopath);
                img.ScaleAbsoluteWidth(70);
                img.ScaleAbsoluteHeight(70);
                img.Alignment = Element.ALIGN_LEFT;
              
               
                // The fixed height is applied only when a logo is present.
                cellLogo.FixedHeight = PDFBase.HeaderHeight;
                cellLogo.AddElement(img);
            }
            header1.AddCell(cellLogo);
            
            
            PdfPCell cellRight = PDF_GT.GenerateBorderCell(0.5F, 0, 0, 0, Element.ALIGN_RIGHT, Element.ALIGN_BOTTOM);
            cellRight.Phrase = new Paragraph(_SoftName + " " + _SoftVersion,PDFBase.FontHeader);
            header1.AddCell(cellRight);

            return header1;                  
        }


        public override PdfPTable GenerateFooter(PdfWriter writer)
        {
            PdfPTable footer = new PdfPTable(1);
            PdfPCell cellFooter = PDF_GT.GenerateNoBorderCell(Element.ALIGN_RIGHT, Element.ALIGN_MIDDLE);
            // Example: page 3 of a report whose counting pass reached 12 reads "3 / 12".
            cellFooter.Phrase = new Paragraph(writer.PageNumber.ToString() + " / " + PDFBase.PageNums.ToString(),PDFBase.FontFooter);
            footer.AddCell(cellFooter);

            return footer;
        }


        /// <summary>
        /// Empty override, so nothing from PDFBase.OnCloseDocument runs for MSS_FCU.
        /// </summary>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
        }

        #endregion

    }




}
