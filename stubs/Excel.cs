// Stand-in for Excel's interop assembly (Microsoft.Office.Interop.Excel), which is not on these
// machines: the members that ExcelEdit and VrfReportXls_Carrier call, doing the work through
// EPPlus 4.5.3.3. Like Excel on Windows, it takes paths written with backslashes.
using System;
using System.IO;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace Microsoft.Office.Interop.Excel
{
    public enum Constants
    {
        xlCenter = -4108
    }

    public enum XlLineStyle
    {
        xlContinuous = 1
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        /// <summary>
        /// Does nothing here, whereas Excel's Quit ends the Excel process.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename)
        {
            return new Workbook(new ExcelPackage(LocalFile(Filename)));
        }

        internal static FileInfo LocalFile(string path)
        {
            return new FileInfo(path.Replace('\\', Path.DirectorySeparatorChar));
        }
    }

    public class Workbook
    {
        private readonly ExcelPackage package;

        internal Workbook(ExcelPackage package)
        {
            this.package = package;
            Worksheets = new Sheets(package.Workbook.Worksheets);
        }

        public Sheets Worksheets { get; }

        public void SaveAs(string Filename)
        {
            package.SaveAs(Workbooks.LocalFile(Filename));
        }

        public void Close()
        {
            package.Dispose();
        }
    }

    public class Sheets
    {
        private readonly ExcelWorksheets sheets;

        internal Sheets(ExcelWorksheets sheets)
        {
            this.sheets = sheets;
        }

        /// <summary>
        /// Only a number is accepted here: a sheet name, which Excel's Worksheets also takes,
        /// throws in Convert.ToInt32.
        /// </summary>
        public object this[object Index] => new Worksheet(sheets[Convert.ToInt32(Index)]);

        public int Count => sheets.Count;

        /// <summary>A new worksheet after the given one, named as Excel names it: the first free SheetN.</summary>
        public object Add(object After)
        {
            int number = sheets.Count + 1;
            while (sheets["Sheet" + number] != null)
                number++;
            ExcelWorksheet added = sheets.Add("Sheet" + number);
            sheets.MoveAfter(added.Name, ((Worksheet)After).Name);
            return new Worksheet(added);
        }
    }

    public class Worksheet
    {
        private readonly ExcelWorksheet sheet;

        internal Worksheet(ExcelWorksheet sheet)
        {
            this.sheet = sheet;
        }

        internal string Name => sheet.Name;

        public Range Cells => new Range(sheet, 1, 1, ExcelPackage.MaxRows, ExcelPackage.MaxColumns);

        public Range get_Range(object Cell1, object Cell2)
        {
            Range first = (Range)Cell1, last = (Range)Cell2;
            return new Range(sheet, Math.Min(first.Row, last.Row), Math.Min(first.Column, last.Column),
                Math.Max(first.Row, last.Row), Math.Max(first.Column, last.Column));
        }
    }

    public class Range
    {
        private readonly ExcelWorksheet sheet;
        private readonly int lastRow, lastColumn;

        internal Range(ExcelWorksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
            this.lastRow = lastRow;
            this.lastColumn = lastColumn;
        }

        public int Row { get; }

        public int Column { get; }

        private ExcelRange Cells => sheet.Cells[Row, Column, lastRow, lastColumn];

        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = Row + Convert.ToInt32(RowIndex) - 1, column = Column + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(sheet, row, column, row, column);
            }
        }

        public object Value2
        {
            // Write-only here, whereas Excel's Value2 can also be read.
            set { Cells.Value = value; }
        }

        public Font Font => new Font(Cells.Style.Font);

        public Borders Borders => new Borders(Cells.Style.Border);

        public object ColumnWidth
        {
            set
            {
                for (int column = Column; column <= lastColumn; column++)
                    sheet.Column(column).Width = Convert.ToDouble(value);
            }
        }

        public object RowHeight
        {
            set
            {
                for (int row = Row; row <= lastRow; row++)
                    sheet.Row(row).Height = Convert.ToDouble(value);
            }
        }

        public object HorizontalAlignment
        {
            set
            {
                // Any value other than xlCenter becomes General here, whereas Excel applies the
                // left, right or other alignment it is given.
                Cells.Style.HorizontalAlignment = (Constants)value == Constants.xlCenter
                    ? ExcelHorizontalAlignment.Center : ExcelHorizontalAlignment.General;
            }
        }

        public void Merge()
        {
            if (Row != lastRow || Column != lastColumn)
                Cells.Merge = true;
        }
    }

    public class Font
    {
        private readonly ExcelFont font;

        internal Font(ExcelFont font)
        {
            this.font = font;
        }

        public object Size { set { font.Size = Convert.ToSingle(value); } }

        public object Name { set { font.Name = (string)value; } }

        public object Bold { set { font.Bold = (bool)value; } }

        /// <summary>An OLE colour, as System.Drawing.ColorTranslator.ToOle gives it.</summary>
        public object Color { set { font.Color.SetColor(System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(value))); } }
    }

    public class Borders
    {
        private readonly Border border;

        internal Borders(Border border)
        {
            this.border = border;
        }

        public object LineStyle
        {
            set
            {
                // Any style other than xlContinuous clears the borders here, whereas Excel draws
                // the style it is given.
                ExcelBorderStyle style = (XlLineStyle)value == XlLineStyle.xlContinuous ? ExcelBorderStyle.Thin : ExcelBorderStyle.None;
                border.Top.Style = border.Bottom.Style = border.Left.Style = border.Right.Style = style;
            }
        }
    }
}
