/*
 * Static helpers built on iTextSharp that create tables pre-filled with blank padded cells, build
 * cells with chosen borders, load system fonts by family, load and scale images from the
 * application folder and draw them as a centered background watermark. They also merge PDF files
 * page by page, correcting each page's rotation, copy selected pages into a new file, and rewrite
 * a file's title, author, subject and keywords in place. No state is shared between calls. Each
 * writing method opens its own Document and FileStream, opens the document before adding pages,
 * and closes the document before closing the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace BelviDex._PDF
{
    public class PDF_GT
    {
        /// <summary>
        /// Builds an array of equal relative column weights: 3 gives {1,1,1}, so each column takes
        /// a third of the table width. Zero gives an empty array, and a negative count throws
        /// OverflowException when the array is allocated.
        /// </summary>
        public  static float[] TableWidth(int column)
        {
            float[] width = new float[column];

            for (int i = 0; i < column; i++)
            {
                width[i] = 1.0f;
            }

            return width;

        }
        #region PDF表操作功能类 参考 网络源
        /// <summary>
        /// 得到PDFPTable宽度设置
        /// </summary>
        /// <param name="row">行数</param>
        /// <param name="col">列数</param>
        /// <returns></returns>
        public static PdfPTable CreateTable(int row, int col)
        {
            PdfPTable table = new PdfPTable(col);
            for (int i = 0; i < row; i++)
            {
                PdfPCell[] cells = new PdfPCell[col];
                for (int j = 0; j < col; j++)
                {
                    // A single space gives each cell real content, so the row gets a line height
                    // instead of collapsing; PaddingBottom adds 3 points under it.
                    cells[j] = new PdfPCell(new Phrase(" "));
                    cells[j].PaddingBottom = 3;
                }
                // Complete rows are appended straight to the Rows list, so the table starts with
                // row placeholder rows; row 0 returns a table that only has its column count set.
                table.Rows.Add(new PdfPRow(cells));
            }
            return table;
        }
        //根据列宽设置   返回表格
        public static PdfPTable CreateTable(int row, float[] widths)
        {
            // Widths are relative weights, and the column count comes from widths.Length, so every
            // placeholder row has exactly one cell per width.
            PdfPTable table = new PdfPTable(widths);
            int col = widths.Length;
            
            for (int i = 0; i < row; i++)
            {
                PdfPCell[] cells = new PdfPCell[col];
                for (int j = 0; j < col; j++)
                {
                    cells[j] = new PdfPCell(new Phrase(" "));
                    cells[j].PaddingBottom = 3;

                }
                table.Rows.Add(new PdfPRow(cells));
            }
            return table;
        }




        /// <summary>
        /// Convenience overloads for two to six columns; each packs its widths into an array and
        /// delegates to the float[] overload.
        /// </summary>
        public static PdfPTable CreateTable(int row, float w1, float w2) 
        {
            float[] width = {w1, w2};
            return CreateTable(row, width);
        }
        public static PdfPTable CreateTable(int row, float w1, float w2, float w3)
        {
            float[] width = { w1, w2, w3 };
            return CreateTable(row, width);
        }
        public static PdfPTable CreateTable(int row, float w1, float w2, float w3, float w4)
        {
            float[] width = { w1, w2, w3, w4 };
            return CreateTable(row, width);
        }
        public static PdfPTable CreateTable(int row, float w1, float w2, float w3, float w4,float w5)
        {
            float[] width = { w1, w2, w3, w4, w5 };
            return CreateTable(row, width);
        }
        public static PdfPTable CreateTable(int row, float w1, float w2, float w3, float w4,float w5,float w6)
        {
            float[] width = { w1, w2, w3, w4, w5,w6 };
            return CreateTable(row, width);
        }
        /// <summary>
        /// A borderless cell is a bordered cell with all four widths set to zero.
        /// </summary>
        public static PdfPCell GenerateNoBorderCell(int horizontalAlignment = Element.ALIGN_LEFT, int verticalAlignment = Element.ALIGN_MIDDLE)
        {
            return GenerateBorderCell(0.0f, 0.0f, 0.0f, 0.0f, horizontalAlignment, verticalAlignment);
        }

        /// <summary>
        /// Parameter order is bottom, left, top, right. The cell is returned empty, so the caller
        /// must add content or a phrase before use.
        /// </summary>
        public static PdfPCell GenerateBorderCell(float bottom, float left, float top, float right, int horizontalAlignment = Element.ALIGN_LEFT, int verticalAlignment = Element.ALIGN_MIDDLE)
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
        #endregion

        #region 字体设置

        /// <summary>
        /// Each value maps in GetBaseFont to a font file name in the system Fonts folder.
        /// </summary>
        public enum FontFamily //字体设置项
        {
                        
            SIMHEI,
            STZHONGS,
            SIMYOU,
            CAMBRIA,
            CALIBRI
        }
        //获取BaseFont
        public static BaseFont GetBaseFont(FontFamily fontfamily, string encoding, bool embedded)         
        {    
            // Registers the resource assemblies that supply the CJK CMaps; this runs again on
            // every call.
            BaseFont.AddToResourceSearch("iTextAsian.dll");
            BaseFont.AddToResourceSearch("iTextAsianCmaps.dll");

            string fontName = "";
            switch (fontfamily)
            {
                //SimHei 代表 黑体
                case FontFamily.SIMHEI:
                    fontName = "SIMHEI.TTF";
                    break;
                //STZhongsong 代表 中宋体
                case FontFamily.STZHONGS:
                    fontName = "STZHONGS.TTF";
                    break;
                //SimYou 代表 幼圆
                case FontFamily.SIMYOU:
                    fontName = "SIMYOU.TTF";
                    break;              
                //Cambria 代表 剑桥
                case FontFamily.CAMBRIA:
                    // Cambria ships as a .ttc collection, so ",0" selects the first face inside
                    // it.
                    fontName = "Cambria.ttc,0"; //字体集合文件需指定字体序号
                    break;
                //Calibri
                case FontFamily.CALIBRI:
                    fontName = "Calibri.ttf";                    
                    break;
                // Reached only by integers cast to FontFamily that match no declared value.
                default:
                    fontName = "Calibri.TTF";
                    break;
            }

            //探测到 系统 的字体库 所在目录
            string fontPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Fonts), fontName);

            return iTextSharp.text.pdf.BaseFont.CreateFont(fontPath, encoding, embedded);
        }
        //设置 BaseFont，尺寸，样式和颜色
        public static Font BaseFontAndSize(FontFamily fontfamily, float size, int style, BaseColor baseColor)
        {
            // Identity-H lets any Unicode glyph in the font be addressed, which the Chinese fonts
            // need; false means the font program is not embedded in the PDF.
            BaseFont baseFont = GetBaseFont(fontfamily, "Identity-H", false);
            // Styles below Font.UNDEFINED fall back to normal, so -5 becomes Font.NORMAL while
            // Font.UNDEFINED itself passes through; flags combine as 0 normal, 1 bold, 2 italic, 3
            // bold italic.
            int st = style < Font.UNDEFINED ? Font.NORMAL : style;
            //Style:0=常规,1=粗体,2=斜体,3=粗斜体


            return new Font(baseFont, size, st, baseColor);
        }

        #endregion

        public static Image image(string pic, float percent, int alignment)
        {
            // pic is relative to the executable's folder, e.g. "img\\logo.png" becomes StartupPath
            // + "\\img\\logo.png".
            string picsPath = Application.StartupPath + "\\" + pic; //获取图片的全路径
            if (!File.Exists(picsPath))
            {
                Console.WriteLine("SetCellImage Fail：No file " + picsPath);
                // A missing file is only logged, and null is returned; DrawWatermark treats null
                // as "draw nothing".
                return null;             
            }
            Image image = Image.GetInstance(picsPath);
            // percent is used as an absolute size in points for both width and height, so 50
            // yields a 50×50 image whatever the original aspect ratio.
            image.ScaleAbsoluteWidth(percent);
            image.ScaleAbsoluteHeight(percent);
            image.Alignment = alignment;
            return image;
        }

        /// <summary>
        /// 在页面内容的下方居中绘制水印图片，缩放至页面大小；无图片则不绘制
        /// </summary>
        public static void DrawWatermark(PdfWriter writer, Document document, Image image)
        {
            if (image == null)
            {
                return;
            }
            // ScaleToFit keeps the aspect ratio within the page. The passed image is modified in
            // place, so reusing the same instance resets its scale and position each time.
            image.ScaleToFit(document.PageSize.Width, document.PageSize.Height);
            // Centers the scaled image. On an A4 page of 595×842 with an image scaled to 595×400,
            // the position is x 0, y (842−400)/2 = 221.
            image.SetAbsolutePosition((document.PageSize.Width - image.ScaledWidth) / 2, (document.PageSize.Height - image.ScaledHeight) / 2);
            // DirectContentUnder draws beneath the page's normal content, so text stays readable
            // on top.
            writer.DirectContentUnder.AddImage(image);
        }

        public enum XPageSize
        {            
            A4,
            A4_Rotate,
            LETTER_L,
            LETTER_P
            
        }
        /// <summary>
        /// Integer constants mirroring Font styles, usable wherever an int style is expected, such
        /// as BaseFontAndSize.
        /// </summary>
        public static class FontStyle
        {
            public const int NORMAL = Font.NORMAL;
            public const int BOLD = Font.BOLD;
        }
        /// <summary>
        /// Same style values as an enum; cast to int before passing to Font.
        /// </summary>
        public enum StyleValue
        {
            NORMAL = Font.NORMAL,
            BOLD = Font.BOLD
        }
        public enum VAlignment
        {
            CENTER = Element.ALIGN_MIDDLE
        }
        /// <summary>
        /// Values are implicit: A_LEFT 0, A_CENTER 1, A_RIGHT 2.
        /// </summary>
        public enum Alignment
        {
            A_LEFT,
            A_CENTER,
            A_RIGHT
        }





        #region 合并PDF文件

        /// <summary>
        /// 合并PDF so easy...
        /// </summary>
        /// <param name="fileList">需要合并的文件列表，按添加的先后顺序进行合并</param>
        /// <param name="outMergeFile">输出的文件路径</param>
        public static void MergerPdf(List<string> fileList, string outMergeFile, IPdfPageEvent fun)
        {
            // The catch only rethrows with throw;, which keeps the original stack trace.
            try
            {
                PdfReader reader = null;
                iTextSharp.text.Document document = new iTextSharp.text.Document();
                //创建PdfWriter对象，用来写入流中
                FileStream output = new FileStream(outMergeFile, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, output);
                //打开文档
                document.Open();
                // The handler receives the writer's page events for the pages created below, e.g.
                // to draw headers or watermarks on every merged page.
                writer.PageEvent = fun;
                PdfContentByte cb = writer.DirectContent;
                // Files are appended in list order, so the list order is the page order of the
                // output.
                foreach (string file in fileList)
                {
                    reader = new PdfReader(file);
                    int number = reader.NumberOfPages;//获取读入文件页数
                    // iTextSharp page numbers are 1-based.
                    for (int i = 1; i <= number; i++)
                    {
                        // SetPageSize only affects the next page, so it must precede NewPage; the
                        // rotated size swaps width and height for 90 and 270 degrees.
                        document.SetPageSize(reader.GetPageSizeWithRotation(i));
                        document.NewPage();
                        PdfImportedPage newPage = writer.GetImportedPage(reader, i);

                        int rotation = reader.GetPageRotation(i);
                        // Each branch undoes the source page's /Rotate with a matrix (a,b,c,d,e,f)
                        // mapping (x,y) to (a·x+c·y+e, b·x+d·y+f). For 90 degrees that is (y,
                        // H−x): a 612×792 page has a rotated size of 792×612, so H is 612, corner
                        // (612,0) goes to (0,0) and (0,792) to (792,612).
                        if (rotation == 90)
                        {
                            cb.AddTemplate(newPage, 0, -1f, 1f, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                        }
                        else if (rotation == 180)
                        {
                            // 180 degrees maps (x,y) to (W−x, H−y), flipping both axes back into
                            // the page box.
                            cb.AddTemplate(newPage, -1f, 0, 0, -1f, reader.GetPageSizeWithRotation(i).Width, reader.GetPageSizeWithRotation(i).Height);
                        }
                        else if (rotation == 270)
                        {
                            // 270 degrees maps (x,y) to (W−y, x).
                            cb.AddTemplate(newPage, 0, 1f, -1f, 0, reader.GetPageSizeWithRotation(i).Width, 0);
                        }
                        else
                        {
                            // Identity matrix for unrotated pages and for any other rotation
                            // value.
                            cb.AddTemplate(newPage, 1f, 0, 0, 1f, 0, 0);
                        }
                    }
                    // FreeReader writes out what the writer still holds from this reader, so the
                    // reader can be closed before the next file is opened.
                    writer.FreeReader(reader); //写入本文件的页面后释放
                    reader.Close();
                }
                document.Close();
                output.Close(); // iTextSharp.LGPLv2.Core leaves the stream open at Close
                if (reader != null)
                {
                    reader.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// 合并PDF so easy...
        /// </summary>
        /// <param name="fileList">需要合并的文件列表，按添加的先后顺序进行合并</param>
        /// <param name="outMergeFile">输出的文件路径</param>
        public static void MergerPdf(List<string> fileList, string outMergeFile)
        {
            // Same page-by-page merge with rotation correction as the overload above, without a
            // page event handler.
            try
            {
                PdfReader reader;
                iTextSharp.text.Document document = new iTextSharp.text.Document();
                //创建PdfWriter对象，用来写入流中
                FileStream output = new FileStream(outMergeFile, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, output);
                //打开文档
                document.Open();
                PdfContentByte cb = writer.DirectContent;
                foreach (string file in fileList)
                {
                    reader = new PdfReader(file);
                    int number = reader.NumberOfPages;//获取读入文件页数
                    for (int i = 1; i <= number; i++)
                    {
                        document.SetPageSize(reader.GetPageSizeWithRotation(i));
                        document.NewPage();
                        PdfImportedPage newPage = writer.GetImportedPage(reader, i);

                        int rotation = reader.GetPageRotation(i);
                        if (rotation == 90)
                        {
                            cb.AddTemplate(newPage, 0, -1f, 1f, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                        }
                        else if (rotation == 180)
                        {
                            cb.AddTemplate(newPage, -1f, 0, 0, -1f, reader.GetPageSizeWithRotation(i).Width, reader.GetPageSizeWithRotation(i).Height);
                        }
                        else if (rotation == 270)
                        {
                            cb.AddTemplate(newPage, 0, 1f, -1f, 0, reader.GetPageSizeWithRotation(i).Width, 0);
                        }
                        else
                        {
                            cb.AddTemplate(newPage, 1f, 0, 0, 1f, 0, 0);
                        }
                    }
                    writer.FreeReader(reader); //写入本文件的页面后释放
                    reader.Close();
                }
                document.Close();
                output.Close(); // iTextSharp.LGPLv2.Core leaves the stream open at Close
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region 拆分PDF文件

        /// <summary>
        /// Copies the listed 1-based page numbers, in list order, from in-memory PDF bytes into a
        /// new file. A repeated number copies that page again, and an empty list adds no pages.
        /// </summary>
        private void SplitPdf(byte[] pdfContent, string splitPdfPath, List<int> list)
        {
            PdfReader reader = new PdfReader(pdfContent);

            FileStream fs = new FileStream(splitPdfPath, FileMode.Create);

            Document document = null;
            PdfCopy pdfCopy = null;
            document = new Document();

            // pdf的写实例对象

            pdfCopy = new PdfCopy(document, fs);

            // 把文档流打开

            document.Open();



            if (list.Count > 0)
            {

                // 按照选取的页面进行处理

                for (int step = 0; step < list.Count; step++)
                {

                    // Sets the page size before NewPage, as in the merge loop.
                    document.SetPageSize(reader.GetPageSizeWithRotation(list[step]));

                    document.NewPage();

                    pdfCopy.AddPage(pdfCopy.GetImportedPage(reader, list[step]));

                    // 复制页面到新生成pdf文档中来

                }

            }



            // 关闭pdf读入流对象

            document.Close();
            fs.Close(); // iTextSharp.LGPLv2.Core leaves the stream open at Close
            reader.Close();



            // 释放对象

            document.Dispose();

            document = null;

        }
        #endregion




        #region pdf文件属性修改


        /// <summary>
        /// Overwrites a file's Title, Author, Subject and Keywords with fixed values; encrypted
        /// files are left untouched.
        /// </summary>
        public void PdfPropMod(string m_EndPdfReportName)
        {

            try
            {

                // The whole file is read into memory first, so the same path can later be
                // truncated and rewritten while the reader still holds the content.
                PdfReader reader = new PdfReader(System.IO.File.ReadAllBytes(m_EndPdfReportName));
                // 修改 pdf文件的属性

                if (!reader.IsEncrypted())
                {
                    System.util.INullValueDictionary<string, string> info = reader.Info;

                    // Each key is removed before being added, so the new value replaces any
                    // existing entry instead of meeting a duplicate key.
                    info.Remove("Title");    //设置“标题”属性





                    info.Add("Title", "标题");

                    info.Remove("Author");   //设置“作者”属性




                    info.Add("Author", "作者_示例作者");

                    info.Remove("Subject");   //设置“主题”属性



                    info.Add("Subject", "主题-修改Pdf元数据_示例作者");

                    info.Remove("Keywords"); //设置“关键字”属性


                    info.Add("Keywords", "关键字");

                    // 修改pdf读的流

                    reader.Close();

                    // FileMode.Create truncates the original file, which the stamper then rewrites
                    // from the in-memory reader.
                    FileStream output = new FileStream(m_EndPdfReportName, FileMode.Create, FileAccess.Write);
                    PdfStamper stamper = new PdfStamper(reader, output);

                    // MoreInfo supplies the edited info entries that the stamper writes into the
                    // output's document information.
                    stamper.MoreInfo = info;
                    stamper.Close(); 
                    output.Close(); // iTextSharp.LGPLv2.Core leaves the stream open at Close

                }



            }

            catch (Exception ex)
            {
                throw ex;

            }

        }

        #endregion
    }

}
