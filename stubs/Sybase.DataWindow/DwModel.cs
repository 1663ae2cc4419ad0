// Stand-in for Sybase DataWindow .NET (PowerBuilder), which no registry serves: the data side that
// DataStore and DataWindowControl share (rows, filter, sort, object properties, files), doing the
// real work on tab-separated Shift_JIS files, for only the calls timecard makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;

namespace Sybase.DataWindow
{
    /// <summary>A DataWindow object from the library file: columns (number or text) and the initial
    /// properties of its objects, keyed "object.property".</summary>
    internal sealed class DwObject
    {
        /// <summary>
        /// Cols and Num are parallel arrays: Num[i] is true when column i holds decimals. An object
        /// declared with "like" shares both arrays by reference with its base.
        /// </summary>
        public string[] Cols = new string[0];
        public bool[] Num = new bool[0];
        /// <summary>
        /// These are the library's values, shared by every model that loads the object. Load copies
        /// them into the model's own Props, so Modify never changes the cached library.
        /// </summary>
        public readonly Dictionary<string, string> Props = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A row holds one value slot per column, fixed when the row is created. Rows are compared by
    /// reference in All, P and Discard.
    /// </summary>
    internal sealed class Row
    {
        public readonly object[] V;   // decimal for number columns, string for text, null for null
        public bool Out, Sel;         // Out: in the filter buffer
        public Row(int n) { V = new object[n]; }
    }

    internal sealed class DwModel
    {
        /// <summary>
        /// Parsed libraries are cached by full path for the life of the process, so a change to the
        /// file after its first use is not seen.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, DwObject>> libs = new Dictionary<string, Dictionary<string, DwObject>>();
        static Encoding Sjis => Encoding.GetEncoding(932);
        /// <summary>
        /// The invariant culture makes "1.5" parse and print the same whatever the machine's
        /// regional settings are.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// The sort string is kept until Sort() applies it; SetSort validates it first.
        /// </summary>
        string obj = "", lib = "", sort = "";
        DwObject def;
        Func<Row, bool> filter;
        /// <summary>
        /// This is the model's own copy of the object's properties, which Modify writes and
        /// Describe and Prop read. Each Load resets it to the library values.
        /// </summary>
        public Dictionary<string, string> Props = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly List<Row> All = new List<Row>();   // every row in order, filtered ones included
        /// <summary>
        /// P holds the same Row instances as All, in the same relative order. It is rebuilt from
        /// the Out flags by Filter and Sort.
        /// </summary>
        public readonly List<Row> P = new List<Row>();     // the primary buffer: rows the filter lets through
        public int Cur, CurCol = 1;                        // current row (0 = none) and column, 1-based

        /// <summary>
        /// Setting either property reloads the object and drops every row, filter, sort and Modify
        /// change, even when the value is unchanged.
        /// </summary>
        public string Object { get { return obj; } set { obj = value ?? ""; Load(); } }
        public string Library { get { return lib; } set { lib = value ?? ""; Load(); } }
        public DwObject DefOrNull => def;
        /// <summary>
        /// Def throws while the model is unloaded. DefOrNull lets callers check first.
        /// </summary>
        public DwObject Def => def ?? throw new InvalidOperationException("DataWindowObject '" + obj + "' is not loaded (LibraryList '" + lib + "')");

        // The object is loaded once both its name and the library are known (designer code may set
        // either first); it comes with its columns and no rows.
        void Load()
        {
            // The reset runs before the early return, so clearing either name leaves an empty
            // model whose Def throws.
            def = null; filter = null; sort = ""; Cur = 0; CurCol = 1;
            All.Clear(); P.Clear();
            Props = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (obj.Length == 0 || lib.Length == 0) return;
            // Find throws when the object is in none of the places, so the second of the two
            // setters is the one that fails.
            def = Find(lib, obj);
            foreach (var kv in def.Props) Props[kv.Key] = kv.Value;
        }

        // LibraryList names a Windows path that does not exist here: its file name is looked for
        // beside the program (entry assembly), in the AppDomain's base folder and beside this assembly.
        static DwObject Find(string library, string name)
        {
            var tried = new List<string>();
            foreach (var part in library.Split(';'))
            {
                string entry = part.Trim();
                if (entry.Length == 0) continue;
                // LastIndexOfAny gives -1 when there is no separator, so +1 keeps the whole entry.
                // For example, "C:\x\lib.pbd" gives "lib.pbd" and "lib.pbd" stays "lib.pbd".
                string file = entry.Substring(entry.LastIndexOfAny(new[] { '\\', '/' }) + 1);
                // The entry as written is tried first, then the bare file name in each folder.
                // Every path goes into tried for the error message.
                var places = new List<string> { entry };
                foreach (var dir in new[] { Dir(Assembly.GetEntryAssembly()), AppDomain.CurrentDomain.BaseDirectory, Dir(typeof(DwModel).Assembly) })
                    if (!string.IsNullOrEmpty(dir)) places.Add(Path.Combine(dir, file));
                foreach (var p in places)
                {
                    tried.Add(p);
                    DwObject o;
                    // The first existing file that defines the object wins. A file that exists but
                    // lacks the object does not stop the search.
                    if (File.Exists(p) && Parse(p).TryGetValue(name, out o)) return o;
                }
            }
            throw new FileNotFoundException("DataWindow object '" + name + "' not found; looked in: " + string.Join(", ", tried));
        }

        static string Dir(Assembly a)
        {
            // A null assembly, an empty Location or any exception yields null, and that folder is
            // then skipped.
            try { return a == null || string.IsNullOrEmpty(a.Location) ? null : Path.GetDirectoryName(a.Location); }
            catch { return null; }
        }

        // Library format (UTF-8 text, tab separated, '#' starts a comment line):
        //   d_obj <TAB> columns <TAB> id:number <TAB> 姓 ...       the columns, text unless ":number"
        //   d_obj <TAB> like <TAB> d_other                         copy another object's columns and properties
        //   d_obj <TAB> element <TAB> prop=value <TAB> ...         initial properties of a text object,
        //                                                          column or "DataWindow"
        static Dictionary<string, DwObject> Parse(string path)
        {
            // Using the full path lets one file reached through different relative paths be cached
            // once. The lock lets models in different threads share the cache.
            path = Path.GetFullPath(path);
            lock (libs)
            {
                Dictionary<string, DwObject> d;
                if (libs.TryGetValue(path, out d)) return d;
                d = new Dictionary<string, DwObject>(StringComparer.OrdinalIgnoreCase);
                foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    // Only a '#' in the first column starts a comment; an indented '#' line is
                    // read as data.
                    if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                    var f = line.Split('\t');
                    DwObject o;
                    // Several lines may name the same object, and each one adds to the same
                    // DwObject.
                    if (!d.TryGetValue(f[0], out o)) d[f[0]] = o = new DwObject();
                    if (f[1] == "columns")
                    {
                        // For example, the fields "id:number" and "姓" give Cols {"id", "姓"} and
                        // Num {true, false}.
                        o.Cols = f.Skip(2).Select(c => c.Split(':')[0]).ToArray();
                        o.Num = f.Skip(2).Select(c => c.EndsWith(":number")).ToArray();
                    }
                    else if (f[1] == "like")
                    {
                        // The base object must already be defined on an earlier line, or the
                        // indexer throws KeyNotFoundException.
                        var b = d[f[2]];
                        o.Cols = b.Cols; o.Num = b.Num;
                        // Property lines that come later for this object override the copied
                        // values, because they write to the same keys.
                        foreach (var kv in b.Props) o.Props[kv.Key] = kv.Value;
                    }
                    else
                        foreach (var kv in f.Skip(2))
                        {
                            int i = kv.IndexOf('=');
                            // Only the first '=' splits, so a value may itself contain '='. For
                            // example, "t_1" with "text=a=b" stores "t_1.text" = "a=b".
                            o.Props[f[1] + "." + kv.Substring(0, i)] = kv.Substring(i + 1);
                        }
                }
                return libs[path] = d;
            }
        }

        // ---- items ----
        public int C(string column)
        {
            // Names match case-insensitively and the result is a 0-based index, or -1 when the
            // name is unknown. Expr relies on -1 to tell a column from a bad token.
            var cols = Def.Cols;
            for (int i = 0; i < cols.Length; i++)
                if (string.Equals(cols[i], column, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        int Col(string column)
        {
            int c = C(column);
            if (c < 0) throw new ArgumentException("Unknown column '" + column + "' in " + obj);
            return c;
        }

        public Row R(int row)
        {
            // Row numbers are 1-based and count only the primary buffer, so filtered rows cannot
            // be reached.
            if (row < 1 || row > P.Count) throw new ArgumentOutOfRangeException("row", row, "Row out of range in " + obj + " (rows: " + P.Count + ")");
            return P[row - 1];
        }

        public object Get(int row, string column) => R(row).V[Col(column)];
        /// <summary>
        /// Values pass through Conv, so a stored value always has its column's type: decimal,
        /// string or null.
        /// </summary>
        public void Set(int row, string column, object value) { int c = Col(column); R(row).V[c] = Conv(c, value); }
        /// <summary>
        /// A decimal is printed with the invariant culture, and a null stays null through the
        /// string cast.
        /// </summary>
        public static string Str(object v) => v is decimal ? ((decimal)v).ToString(Inv) : (string)v;
        public string GetString(int row, string column) => Str(Get(row, column));

        public decimal GetDecimal(int row, string column)
        {
            var v = Get(row, column);
            // Null reads as 0. Text is parsed with thousands separators allowed, so "1,234.5"
            // gives 1234.5, while non-numeric text throws FormatException.
            return v == null ? 0m : v is decimal ? (decimal)v : decimal.Parse((string)v, NumberStyles.Number, Inv);
        }

        public object Conv(int c, object v)
        {
            // DBNull counts as null too.
            if (v == null || v is DBNull) return null;
            // Text columns store a decimal as its invariant string and anything else through
            // ToString.
            if (!Def.Num[c]) return v is decimal ? Str(v) : v.ToString();
            if (v is decimal) return v;
            var s = v.ToString().Trim();
            // In a number column, blank or whitespace text becomes null rather than 0, and
            // unparseable text throws FormatException.
            return s.Length == 0 ? null : (object)decimal.Parse(s, NumberStyles.Number, Inv);
        }

        // ---- rows ----
        public int Insert(int row)
        {
            var r = new Row(Def.Cols.Length);
            // Any row outside 1..RowCount appends the new row. For example, with 3 rows, Insert(0)
            // adds a fourth row and returns 4.
            if (row < 1 || row > P.Count) { P.Add(r); All.Add(r); return P.Count; }
            // Placing the new row just before the primary row it precedes keeps filtered rows in
            // All where they were.
            All.Insert(All.IndexOf(P[row - 1]), r);
            P.Insert(row - 1, r);
            return row;
        }

        public int Delete(int row)
        {
            // Row 0 means the current row Cur. When Cur is 0 (no row), the call returns -1.
            if (row == 0) row = Cur;
            if (row < 1 || row > P.Count) return -1;
            All.Remove(P[row - 1]);
            P.RemoveAt(row - 1);
            return 1;
        }

        public int Discard(int first, int last)
        {
            // Only last is clamped. For example, with 5 rows, Discard(2, 99) removes rows 2 to 5,
            // while first < 1 or first > last returns -1.
            last = Math.Min(last, P.Count);
            if (first < 1 || first > last) return -1;
            // The set holds references, so exactly these Row instances leave both lists.
            var gone = new HashSet<Row>(P.GetRange(first - 1, last - first + 1));
            P.RemoveAll(gone.Contains);
            All.RemoveAll(gone.Contains);
            return 1;
        }

        /// <summary>
        /// The filter, the sort and Cur are kept, so Cur may point past the end until FixCur runs.
        /// </summary>
        public void Reset() { All.Clear(); P.Clear(); }

        /// <summary>Keeps the current row inside 1..RowCount (0 when empty); true when it moved to a row.</summary>
        public bool FixCur()
        {
            int old = Cur;
            // For example: Cur 5 with 3 rows moves to 3 and returns true; Cur 0 with 2 rows moves
            // to 1 and returns true; an empty buffer gives 0 and false.
            Cur = P.Count == 0 ? 0 : Math.Max(1, Math.Min(Cur, P.Count));
            return Cur != old && Cur > 0;
        }

        // ---- files ----
        // Rows are appended. Text and CustomSeparated are tab separated, Csv comma separated; all Shift_JIS.
        // An empty field is null; a short line leaves its last columns null.
        public int Import(string file, FileSaveAsType type)
        {
            var rows = new List<Row>();
            foreach (var line in File.ReadAllLines(file, Sjis))
            {
                // Empty lines are skipped, but a line holding only tabs still becomes an all-null
                // row.
                if (line.Length == 0) continue;
                // Every type other than Csv, Excel included, is read as tab separated.
                IList<string> f = type == FileSaveAsType.Csv ? CsvSplit(line) : (IList<string>)line.Split('\t');
                var r = new Row(Def.Cols.Length);
                // Fields beyond the object's columns are dropped.
                for (int i = 0; i < r.V.Length && i < f.Count; i++)
                    r.V[i] = f[i].Length == 0 ? null : Conv(i, f[i]);
                rows.Add(r);
            }
            // Rows are added only after the whole file has parsed, so a bad number in any line
            // throws and appends nothing. New rows join P whatever the filter says, until the next
            // Filter().
            All.AddRange(rows);
            P.AddRange(rows);
            return rows.Count;
        }

        static List<string> CsvSplit(string line)
        {
            var f = new List<string>();
            var sb = new StringBuilder();
            bool q = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                // Inside quotes, a doubled quote is kept as one quote and a single quote closes
                // the field. For example, a,"b,""c""",d gives a / b,"c" / d.
                if (q && ch == '"') { if (i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; } else q = false; }
                else if (ch == '"' && sb.Length == 0) q = true;
                else if (ch == ',' && !q) { f.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(ch);
            }
            // The last field is always added, so "a," gives "a" and "".
            f.Add(sb.ToString());
            return f;
        }

        /// <summary>Writes the primary buffer (the rows the filter lets through), with a line of column
        /// names first when headers is true.</summary>
        public void Save(string file, FileSaveAsType type, bool headers)
        {
            var lines = new List<IEnumerable<object>>();
            if (headers) lines.Add(Def.Cols);
            // Only the primary buffer is written, so filtered rows never reach the file.
            lines.AddRange(P.Select(r => (IEnumerable<object>)r.V));
            if (type == FileSaveAsType.Excel)
            {
                var wb = new HSSFWorkbook();
                var sheet = wb.CreateSheet(obj);
                for (int i = 0; i < lines.Count; i++)
                {
                    var xr = sheet.CreateRow(i);
                    int j = 0;
                    foreach (var v in lines[i])
                    {
                        // Decimals become double cells. A null leaves no cell, but j still
                        // advances, so the later values stay in their columns.
                        if (v is decimal) xr.CreateCell(j).SetCellValue((double)(decimal)v);
                        else if (v != null) xr.CreateCell(j).SetCellValue((string)v);
                        j++;
                    }
                }
                // HSSF writes the binary .xls format.
                using (var fs = File.Create(file)) wb.Write(fs);
                return;
            }
            bool csv = type == FileSaveAsType.Csv;
            var sb = new StringBuilder();
            foreach (var l in lines)
                sb.Append(string.Join(csv ? "," : "\t", l.Select(v => Field(Str(v), csv)))).Append("\r\n");
            File.WriteAllText(file, sb.ToString(), Sjis);
        }

        static string Field(string s, bool csv)
        {
            if (s == null) return "";
            // CSV quoting is added only when the value holds a comma, quote or line break, with
            // inner quotes doubled. Tab-separated output is written as is.
            return csv && s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        }

        // ---- filter, find, sort ----
        public void SetFilter(string expression) { filter = string.IsNullOrWhiteSpace(expression) ? null : new Expr(this, expression).Parse(); }

        public void Filter()
        {
            // Out is recomputed over every row, including rows inserted or imported since the last
            // call. A null filter lets everything through.
            foreach (var r in All) r.Out = filter != null && !filter(r);
            P.Clear();
            P.AddRange(All.Where(r => !r.Out));
        }

        public int FindRow(string expression, int first, int last)
        {
            // The expression is parsed again on each call. Only primary rows in [max(first,1),
            // min(last,RowCount)] are searched, and 0 means no match or an empty range.
            var f = new Expr(this, expression).Parse();
            for (int i = Math.Max(first, 1); i <= Math.Min(last, P.Count); i++)
                if (f(P[i - 1])) return i;
            return 0;
        }

        /// <summary>
        /// SortKeys runs first so that an unknown column throws before the stored sort changes.
        /// </summary>
        public void SetSort(string expression) { SortKeys(expression); sort = expression ?? ""; }

        // "姓 A,名 A", "開始日時 d", "id" (ascending when no direction). Stable; nulls stay first
        // whichever the direction; numbers by value, text by code point.
        public void Sort()
        {
            var keys = SortKeys(sort);
            if (keys.Count == 0) return;
            // List.Sort is not stable, so each row carries its original index, which the
            // comparison uses as the final tie-break.
            var order = All.Select((r, i) => new KeyValuePair<Row, int>(r, i)).ToList();
            order.Sort((a, b) =>
            {
                foreach (var k in keys)
                {
                    object x = a.Key.V[k.Key], y = b.Key.V[k.Key];
                    // Nulls sort first before the direction is applied. For example, sorting 3,
                    // null, 5 descending gives null, 5, 3.
                    int c = x == null || y == null ? (x == null ? (y == null ? 0 : -1) : 1)
                        : (k.Value ? -1 : 1) * (x is decimal && y is decimal ? ((decimal)x).CompareTo((decimal)y) : string.CompareOrdinal(Str(x), Str(y)));
                    if (c != 0) return c;
                }
                return a.Value.CompareTo(b.Value);
            });
            // Sorting All and then rebuilding P from the Out flags keeps filtered rows hidden
            // while they move with the sort.
            All.Clear();
            All.AddRange(order.Select(kv => kv.Key));
            P.Clear();
            P.AddRange(All.Where(r => !r.Out));
        }

        List<KeyValuePair<int, bool>> SortKeys(string expression)
        {
            var keys = new List<KeyValuePair<int, bool>>();
            foreach (var part in (expression ?? "").Split(','))
            {
                var w = part.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                // A second word starting with "d" or "D" (such as d or desc) means descending; any
                // other word, or none, means ascending.
                keys.Add(new KeyValuePair<int, bool>(Col(w[0]), w.Length > 1 && w[1].StartsWith("d", StringComparison.OrdinalIgnoreCase)));
            }
            return keys;
        }

        // ---- object properties ----
        // "obj.prop='v'" or "obj.prop=v"; any property is kept and read back by Describe.
        public string Modify(string s)
        {
            int i = s.IndexOf('=');
            // Errors come back as text and never throw; an empty string means success.
            if (i < 0) return "Modify: expecting '=' in " + s;
            string v = s.Substring(i + 1).Trim();
            // Quotes are stripped only when both ends match. For example, "t_1.text='x'" stores
            // "x", while 'x" is kept as written.
            if (v.Length >= 2 && (v[0] == '\'' || v[0] == '"') && v[v.Length - 1] == v[0]) v = v.Substring(1, v.Length - 2);
            // The key is not checked against the object, so any name can be set and read back.
            Props[s.Substring(0, i).Trim()] = v;
            return "";
        }

        /// <summary>
        /// An unknown key gives "!", while Prop gives null.
        /// </summary>
        public string Describe(string s) { string v; return Props.TryGetValue(s.Trim(), out v) ? v : "!"; }

        public string Prop(string key) { string v; return Props.TryGetValue(key, out v) ? v : null; }

        /// <summary>The expressions timecard writes: comparisons (= &lt;&gt; != &lt; &gt; &lt;= &gt;=),
        /// like with % and _, isnull(x), and / or / not, parentheses; 'text' and number literals.
        /// A comparison with null is false.</summary>
        sealed class Expr
        {
            readonly DwModel m;
            readonly List<string> t = new List<string>();
            int p;

            public Expr(DwModel m, string s)
            {
                this.m = m;
                // Quoted strings keep their quotes, and two-character operators are matched before
                // one-character ones. Any other run of characters becomes a word token: a column,
                // a number or a keyword.
                foreach (Match x in Regex.Matches(s, @"'[^']*'|""[^""]*""|<>|!=|<=|>=|[=<>(),]|[^\s'""=<>!(),]+"))
                    t.Add(x.Value);
            }

            public Func<Row, bool> Parse()
            {
                var f = Or();
                // Tokens left over after a full expression are an error.
                if (p < t.Count) throw Bad();
                return f;
            }

            Exception Bad() => new ArgumentException("Bad DataWindow expression near '" + (p < t.Count ? t[p] : "end") + "': " + string.Join(" ", t));
            string Next() { if (p >= t.Count) throw Bad(); return t[p++]; }
            bool Kw(string k) { if (p < t.Count && string.Equals(t[p], k, StringComparison.OrdinalIgnoreCase)) { p++; return true; } return false; }
            /// <summary>
            /// Stepping back makes Bad name the offending token rather than the one after it.
            /// </summary>
            void Expect(string s) { if (Next() != s) { p--; throw Bad(); } }

            /// <summary>
            /// Or binds looser than and, which binds looser than not, all left to right. Copying a
            /// into l matters: a lambda that captured a itself would call itself after the
            /// reassignment.
            /// </summary>
            Func<Row, bool> Or() { var a = And(); while (Kw("or")) { var l = a; var r = And(); a = x => l(x) || r(x); } return a; }
            Func<Row, bool> And() { var a = Not(); while (Kw("and")) { var l = a; var r = Not(); a = x => l(x) && r(x); } return a; }
            /// <summary>
            /// not applies to one term. For example, "not a = 1 and b = 2" means (not a = 1) and b
            /// = 2.
            /// </summary>
            Func<Row, bool> Not() { if (Kw("not")) { var a = Not(); return x => !a(x); } return Term(); }

            Func<Row, bool> Term()
            {
                if (p < t.Count && t[p] == "(") { p++; var a = Or(); Expect(")"); return a; }
                // isnull is the only test that is true for a null value.
                if (Kw("isnull")) { Expect("("); var v = Val(); Expect(")"); return x => v(x) == null; }
                var l = Val();
                if (Kw("like"))
                {
                    var pat = Val();
                    return x =>
                    {
                        object a = l(x), b = pat(x);
                        // Regex.Escape leaves % and _ alone, so they can then become .* and . in
                        // the pattern. The match is case-insensitive, and a null on either side is
                        // false.
                        return a != null && b != null && Regex.IsMatch(Str(a), "^" + Regex.Escape(Str(b)).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    };
                }
                string op = Next();
                // After a value, an operator is required, so a bare column is not a condition.
                if (!new[] { "=", "<>", "!=", "<", ">", "<=", ">=" }.Contains(op)) { p--; throw Bad(); }
                var r = Val();
                return x => Compare(l(x), op, r(x));
            }

            Func<Row, object> Val()
            {
                string s = Next();
                // A quoted literal is always text, even when it is '5'.
                if (s[0] == '\'' || s[0] == '"') { string v = s.Substring(1, s.Length - 2); return _ => v; }
                // Only a leading digit makes a number, so a token such as "-1" is looked up as a
                // column.
                if (char.IsDigit(s[0])) { object d = decimal.Parse(s, Inv); return _ => d; }
                // The column index is fixed when the expression is parsed, and an unknown name
                // throws at that token.
                int c = m.C(s);
                if (c < 0) { p--; throw Bad(); }
                return x => x.V[c];
            }

            static bool Compare(object a, string op, object b)
            {
                // A null on either side is false for every operator, <> included.
                if (a == null || b == null) return false;
                decimal x, y;
                // When either side is a decimal and both parse, the values compare as numbers;
                // otherwise they compare as ordinal strings. For example, a number column holding
                // 10 against '9' gives 10 > 9.
                int c = (a is decimal || b is decimal) && decimal.TryParse(Str(a), NumberStyles.Number, Inv, out x) && decimal.TryParse(Str(b), NumberStyles.Number, Inv, out y)
                    ? x.CompareTo(y) : string.CompareOrdinal(Str(a), Str(b));
                switch (op)
                {
                    case "=": return c == 0;
                    case "<": return c < 0;
                    case ">": return c > 0;
                    case "<=": return c <= 0;
                    case ">=": return c >= 0;
                    // The default branch covers both <> and !=.
                    default: return c != 0;
                }
            }
        }
    }
}
