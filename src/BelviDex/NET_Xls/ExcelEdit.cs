/*
 * Wraps the Excel interop calls that fill a report template: Open starts an Application and loads
 * a workbook into the two public fields, which every other method reads. Each formatting method
 * builds one rectangular Range from two corner cells through GetRange and sets a single property
 * on it. SaveAs writes the filled workbook to a new path, and Close shuts the workbook and quits
 * the application. Open must therefore come first, then GetSheet and the setters, then SaveAs and
 * Close.
 */
using System;
using Microsoft.Office.Interop.Excel;

namespace BelviDex.NET_XLS
{
    /// <summary>
    /// Excel操作类：打开模板，写入单元格，另存为
    /// </summary>
    public class ExcelEdit
    {
        /// <summary>
        /// Set by Open and reset to null by Close; public, so callers can also reach the interop
        /// objects directly.
        /// </summary>
        public Application app = null;
        public Workbook wb = null;

        /// <summary>
        /// 打开Excel文件
        /// </summary>
        /// <param name="fileName">文件路径</param>
        public void Open(string fileName)
        {
            app = new Application();
            wb = app.Workbooks.Open(fileName);
        }

        /// <summary>
        /// 获取第index个工作表，工作簿中没有时在最后添加
        /// </summary>
        public Worksheet GetSheet(int index)
        {
            // Worksheet indices are 1-based, and sheets are appended until the count reaches the
            // index. For example, with one sheet GetSheet(3) adds two sheets after the last one
            // and returns the third; an index within the count adds nothing.
            while (wb.Worksheets.Count < index)
            {
                wb.Worksheets.Add(After: wb.Worksheets[wb.Worksheets.Count]);
            }
            return (Worksheet)wb.Worksheets[index];
        }

        /// <summary>
        /// 获取区域
        /// </summary>
        protected Range GetRange(Worksheet ws, int startRow, int startColumn, int endRow, int endColumn)
        {
            // The range is the rectangle whose opposite corners are the two cells, with both ends
            // included.
            return ws.get_Range(ws.Cells[startRow, startColumn], ws.Cells[endRow, endColumn]);
        }

        /// <summary>
        /// 设置单元格的值
        /// </summary>
        public void SetCellValue(Worksheet ws, int row, int column, object value)
        {
            ((Range)ws.Cells[row, column]).Value2 = value;
        }

        /// <summary>
        /// 合并单元格
        /// </summary>
        public void UniteCells(Worksheet ws, int startRow, int startColumn, int endRow, int endColumn)
        {
            GetRange(ws, startRow, startColumn, endRow, endColumn).Merge();
        }

        /// <summary>
        /// 设置列宽
        /// </summary>
        public void SetCellWidth(Worksheet ws, int startRow, int startColumn, int endRow, int endColumn, float width)
        {
            // The width goes to every column the range touches, so the row arguments only help
            // form the range.
            GetRange(ws, startRow, startColumn, endRow, endColumn).ColumnWidth = width;
        }

        /// <summary>
        /// 设置行高
        /// </summary>
        public void SetCellHeight(Worksheet ws, int startRow, int startColumn, int endRow, int endColumn, float height)
        {
            // The height goes to every row the range touches, so the column arguments only help
            // form the range.
            GetRange(ws, startRow, startColumn, endRow, endColumn).RowHeight = height;
        }

        /// <summary>
        /// 设置字体大小、字体、颜色和水平对齐
        /// </summary>
        public void SetCellProperty(Worksheet ws, int startRow, int startColumn, int endRow, int endColumn, int size, string name, ConsoleColor color, Constants horizontalAlignment)
        {
            // The ConsoleColor's name is looked up as a System.Drawing named colour and converted
            // to an OLE integer (red in the low byte, blue in the high). For example,
            // ConsoleColor.Red becomes 255.
            Range range = GetRange(ws, startRow, startColumn, endRow, endColumn);
            range.Font.Size = size;
            range.Font.Name = name;
            //ConsoleColor.DarkYellow 在 System.Drawing 中名为 Olive
            range.Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromName(color == ConsoleColor.DarkYellow ? "Olive" : color.ToString()));
            range.HorizontalAlignment = horizontalAlignment;
        }

        /// <summary>
        /// 设置字体加粗
        /// </summary>
        public void SetCellFontBold(Worksheet ws, int startRow, int startColumn, int endRow, int endColumn, bool bold)
        {
            GetRange(ws, startRow, startColumn, endRow, endColumn).Font.Bold = bold;
        }

        /// <summary>
        /// 设置边框线型
        /// </summary>
        public void SetCellBorderLineStyle(Worksheet ws, int startRow, int startColumn, int endRow, int endColumn, XlLineStyle lineStyle)
        {
            GetRange(ws, startRow, startColumn, endRow, endColumn).Borders.LineStyle = lineStyle;
        }

        /// <summary>
        /// 另存为
        /// </summary>
        public void SaveAs(string fileName)
        {
            // Saves under the new name, so the template opened by Open is left as it was on disk.
            wb.SaveAs(fileName);
        }

        /// <summary>
        /// 关闭文件并退出Excel
        /// </summary>
        public void Close()
        {
            // The workbook is closed before the application quits. Clearing both fields afterwards
            // means the next Open starts a fresh Application.
            if (wb != null)
            {
                wb.Close();
            }
            app.Quit();
            wb = null;
            app = null;
        }
    }
}
