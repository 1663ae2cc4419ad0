// Stand-in for Excel automation (the Interop.Excel assembly, namespace Excel), with only what
// F_card uses. There is no Excel here: the stand-in keeps the workbook's sheets, their names and
// cell values, and SaveAs writes them as an .xls through NPOI.
//
// As when typed into Excel, a value written to a cell that is a number or a time (h:mm or
// h:mm:ss, hours may pass 24) is kept as a number (a time as a fraction of a day, shown h:mm),
// a text starting with "=" is a formula, anything else stays text. NumberFormatLocal and
// ColumnWidth are written to the file; alignment, interior and borders are only kept.
// A new workbook has three sheets, Sheet1 to Sheet3; Worksheets.Add puts a new sheet before
// the active one and makes it active, as Excel does.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Excel
{
    public enum Constants { xlCenter = -4108 }
    public enum XlLineStyle { xlContinuous = 1 }
    public enum XlBorderWeight { xlThin = 2 }
    public enum XlColorIndex { xlColorIndexAutomatic = -4105 }
    public enum XlFileFormat { xlWorkbookNormal = -4143 }
    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    public class Application
    {
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit() { }
    }

    public class ApplicationClass : Application { }

    public class Workbooks
    {
        public _Workbook Add(object Template)
        {
            return new _Workbook();
        }
    }

    public class _Workbook
    {
        public Sheets Worksheets { get; }

        public _Workbook()
        {
            Worksheets = new Sheets();
        }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode,
            object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            HSSFWorkbook wb = new HSSFWorkbook();
            Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
            foreach (Worksheet ws in Worksheets.List)
            {
                ISheet sheet = wb.CreateSheet(ws.Name);
                foreach (KeyValuePair<int, double> w in ws.ColumnWidths)
                {
                    sheet.SetColumnWidth(w.Key - 1, (int)(w.Value * 256));
                }
                foreach (KeyValuePair<(int r, int c), object> v in ws.Values)
                {
                    IRow row = sheet.GetRow(v.Key.r - 1) ?? sheet.CreateRow(v.Key.r - 1);
                    ICell cell = row.CreateCell(v.Key.c - 1);
                    if (v.Value is double d)
                    {
                        cell.SetCellValue(d);
                    }
                    else if (v.Value is string s && s.StartsWith("=", StringComparison.Ordinal))
                    {
                        cell.SetCellFormula(s.Substring(1));
                    }
                    else
                    {
                        cell.SetCellValue(Convert.ToString(v.Value, CultureInfo.InvariantCulture));
                    }
                    if (ws.Formats.TryGetValue(v.Key, out string fmt))
                    {
                        if (!styles.TryGetValue(fmt, out ICellStyle style))
                        {
                            style = wb.CreateCellStyle();
                            style.DataFormat = wb.CreateDataFormat().GetFormat(fmt);
                            styles[fmt] = style;
                        }
                        cell.CellStyle = style;
                    }
                }
            }
            using (FileStream fs = new FileStream((string)Filename, FileMode.Create, FileAccess.Write))
            {
                wb.Write(fs);
            }
        }
    }

    public class Sheets
    {
        internal readonly List<Worksheet> List = new List<Worksheet>();
        int active;
        int made;

        internal Sheets()
        {
            for (int i = 0; i < 3; i++)
            {
                List.Add(New());
            }
        }

        Worksheet New()
        {
            made++;
            return new Worksheet(this, "Sheet" + made);
        }

        public int Count { get { return List.Count; } }

        /// <summary>Sheet by 1-based position or by name.</summary>
        public object this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    Worksheet found = List.Find(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (found == null) throw new ArgumentException("no sheet " + name);
                    return found;
                }
                return List[Convert.ToInt32(Index) - 1];
            }
        }

        /// <summary>Adds a sheet before the active one (Before, After, Count, Type left out).</summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            Worksheet ws = New();
            List.Insert(active, ws);
            return ws;
        }
    }

    public class Worksheet
    {
        readonly Sheets owner;
        string name;
        internal readonly Dictionary<(int r, int c), object> Values = new Dictionary<(int r, int c), object>();
        internal readonly Dictionary<(int r, int c), string> Formats = new Dictionary<(int r, int c), string>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();

        internal Worksheet(Sheets owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        /// <summary>Excel refuses a name that is too long, holds []:*?/\ or is taken.</summary>
        public string Name
        {
            get { return name; }
            set
            {
                WorkbookUtil.ValidateSheetName(value);
                if (owner.List.Exists(w => w != this && string.Equals(w.name, value, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new ArgumentException("sheet name taken: " + value);
                }
                name = value;
            }
        }

        /// <summary>All cells; Cells[row, column] is one cell.</summary>
        public Range Cells { get { return new Range(this, 1, 1, 65536, 256); } }

        /// <summary>The range from Cell1 to Cell2, each an A1 reference.</summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            (int r1, int c1) = ParseA1((string)Cell1);
            (int r2, int c2) = Cell2 is string s ? ParseA1(s) : (r1, c1);
            return new Range(this, Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
        }

        static (int, int) ParseA1(string a1)
        {
            Match m = Regex.Match(a1.Replace("$", ""), "^([A-Za-z]+)([0-9]+)$");
            if (!m.Success) throw new ArgumentException("bad cell reference " + a1);
            int c = 0;
            foreach (char ch in m.Groups[1].Value.ToUpperInvariant())
            {
                c = c * 26 + (ch - 'A' + 1);
            }
            return (int.Parse(m.Groups[2].Value), c);
        }

        /// <summary>What Excel keeps when the value is typed in.</summary>
        internal void Set(int r, int c, object value)
        {
            (int, int) key = (r, c);
            string s = value as string;
            if (value == null || (s != null && s.Length == 0))
            {
                Values.Remove(key);
                return;
            }
            if (s == null)
            {
                Values[key] = value is IConvertible && !(value is bool) && !(value is DateTime) ? Convert.ToDouble(value, CultureInfo.InvariantCulture) : value;
                return;
            }
            Match t = Regex.Match(s.Trim(), "^([0-9]+):([0-5][0-9])(?::([0-5][0-9]))?$");
            if (t.Success)
            {
                double sec = int.Parse(t.Groups[1].Value) * 3600 + int.Parse(t.Groups[2].Value) * 60
                    + (t.Groups[3].Success ? int.Parse(t.Groups[3].Value) : 0);
                Values[key] = sec / 86400.0;
                if (!Formats.ContainsKey(key)) Formats[key] = t.Groups[3].Success ? "h:mm:ss" : "h:mm";
                return;
            }
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
            {
                Values[key] = d;
                return;
            }
            Values[key] = s;
        }
    }

    public class Range
    {
        readonly Worksheet sheet;
        readonly int r1, c1, r2, c2;
        object numberFormatLocal, columnWidth;

        internal Range(Worksheet sheet, int r1, int c1, int r2, int c2)
        {
            this.sheet = sheet;
            this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2;
        }

        /// <summary>The cell at RowIndex, ColumnIndex counted from this range's top left (1-based).</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = r1 + Convert.ToInt32(RowIndex) - 1, c = c1 + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(sheet, r, c, r, c);
            }
            set
            {
                sheet.Set(r1 + Convert.ToInt32(RowIndex) - 1, c1 + Convert.ToInt32(ColumnIndex) - 1, value);
            }
        }

        public object NumberFormatLocal
        {
            get { return numberFormatLocal; }
            set
            {
                numberFormatLocal = value;
                for (int r = r1; r <= r2; r++)
                    for (int c = c1; c <= c2; c++)
                        sheet.Formats[(r, c)] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public object ColumnWidth
        {
            get { return columnWidth; }
            set
            {
                columnWidth = value;
                for (int c = c1; c <= c2; c++)
                    sheet.ColumnWidths[c] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        public object HorizontalAlignment { get; set; }
        public Interior Interior { get; } = new Interior();
        public Borders Borders { get; } = new Borders();
    }

    public class Interior
    {
        public object ColorIndex { get; set; }
    }

    public class Borders
    {
        public object LineStyle { get; set; }
        public object Weight { get; set; }
        public object ColorIndex { get; set; }
    }
}
