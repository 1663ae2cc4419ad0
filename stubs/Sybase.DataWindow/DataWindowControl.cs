// Stand-in for Sybase DataWindow .NET (PowerBuilder), which no registry serves: the on-screen
// DataWindow, only the members timecard calls. It shows the rows of its DataWindow object in an
// editable grid (title and footer text objects in strips above and below) and raises the DataWindow
// events; Print writes the page as text to print.txt (or to the file named by DW_PRINT_FILE).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Sybase.DataWindow
{
    public class DataWindowControl : UserControl
    {
        internal readonly DwModel M = new DwModel();
        readonly DataGridView g = new DataGridView();
        readonly Label top = new Label(), bottom = new Label();
        readonly HashSet<Control> hooked = new HashSet<Control>();
        DwObject shownDef;          // the object whose columns the grid holds
        bool dirty = true, syncing; // dirty: the grid waits for a rebuild from the model
        string editText;

        public event RowFocusChangedEventHandler RowFocusChanged;
        public event ItemFocusChangedEventHandler ItemFocusChanged;
        public event EditChangedEventHandler EditChanged;
        public event ItemChangedEventHandler ItemChanged;
#pragma warning disable 67 // no object in mail_tensou.pbd has a button
        public event ButtonClickedEventHandler ButtonClicked;
#pragma warning restore 67

        public DataWindowControl()
        {
            g.Dock = DockStyle.Fill;
            g.AllowUserToAddRows = g.AllowUserToDeleteRows = g.AllowUserToResizeRows = false;
            g.RowHeadersVisible = false;
            g.MultiSelect = false;
            g.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            top.Dock = DockStyle.Top;
            bottom.Dock = DockStyle.Bottom;
            top.Visible = bottom.Visible = false;
            Controls.Add(g);
            Controls.Add(top);
            Controls.Add(bottom);
            g.CurrentCellChanged += GridCellChanged;
            g.CellBeginEdit += (s, e) => editText = g[e.ColumnIndex, e.RowIndex].Value as string ?? "";
            g.EditingControlShowing += (s, e) => { if (hooked.Add(e.Control)) e.Control.TextChanged += EditTextChanged; };
            g.CellEndEdit += (s, e) => { if (!dirty) { Commit(e.RowIndex + 1, e.ColumnIndex, g[e.ColumnIndex, e.RowIndex].Value); ShowCell(e.RowIndex + 1, e.ColumnIndex); } };
            g.MouseDown += GridMouseDown;
            g.Click += (s, e) => OnClick(e);
            g.KeyDown += (s, e) => OnKeyDown(e);
        }

        public string DataWindowObject { get { return M.Object; } set { M.Object = value; Dirty(); } }
        public string LibraryList { get { return M.Library; } set { M.Library = value; Dirty(); } }
        public DataWindowScrollBars ScrollBars { get { return (DataWindowScrollBars)g.ScrollBars; } set { g.ScrollBars = (ScrollBars)value; } }
        public int RowCount => M.P.Count;
        public int CurrentRow => M.Cur;

        public int ImportFile(string fileName, FileSaveAsType type) { int n = M.Import(fileName, type); Changed(); return n; }
        public void SaveAs(string fileName, FileSaveAsType type) => M.Save(fileName, type, true);
        public void SaveAs(string fileName, FileSaveAsType type, bool headers) => M.Save(fileName, type, headers);
        public int InsertRow(int row) { int n = M.Insert(row); Changed(); return n; }
        public int DeleteRow(int row) { int n = M.Delete(row); Changed(); return n; }
        public int RowsDiscard(int first, int last, DataBuffer buffer) { int n = M.Discard(first, last); Changed(); return n; }
        public void Reset() { M.Reset(); Changed(); }
        public string GetItemString(int row, string column) => M.GetString(row, column);
        public decimal GetItemDecimal(int row, string column) => M.GetDecimal(row, column);
        public bool IsItemNull(int row, string column) => M.Get(row, column) == null;
        public void SetItemString(int row, string column, string value) { M.Set(row, column, value); ShowCell(row, M.C(column)); }
        public void SetItemDecimal(int row, string column, decimal value) { M.Set(row, column, value); ShowCell(row, M.C(column)); }
        public int FindRow(string expression, int first, int last) => M.FindRow(expression, first, last);
        public void SetFilter(string expression) => M.SetFilter(expression);
        public void Filter() { M.Filter(); Changed(); }
        public void SetSort(string expression) => M.SetSort(expression);
        public void Sort() { M.Sort(); Changed(); }
        public string Modify(string modifier) { string r = M.Modify(modifier); Labels(); return r; }
        public string Describe(string property) => M.Describe(property);

        /// <summary>Row 0 means every row.</summary>
        public int SelectRow(int row, bool select)
        {
            if (row < 0 || row > M.P.Count) return -1;
            for (int i = row == 0 ? 1 : row; i <= (row == 0 ? M.P.Count : row); i++) { M.P[i - 1].Sel = select; Style(i - 1); }
            return 1;
        }

        public bool IsSelected(int row) => row >= 1 && row <= M.P.Count && M.P[row - 1].Sel;

        // Both make the row current and raise RowFocusChanged when it changes.
        public int SetRow(int row) => MoveTo(row);
        public int ScrollToRow(int row) => MoveTo(row);

        public int SetColumn(string column) => SetColumn(M.C(column) + 1);
        public int SetColumn(int column)
        {
            if (column < 1 || column > M.Def.Cols.Length) return -1;
            bool changed = column != M.CurCol;
            M.CurCol = column;
            SyncCell();
            if (changed) ItemFocusChanged?.Invoke(this, new ItemFocusChangedEventArgs(M.Cur, ColName()));
            return 1;
        }

        /// <summary>Puts the text being edited into the row.</summary>
        public int AcceptText()
        {
            if (!dirty && g.IsCurrentCellInEditMode && g.EditingControl != null)
                Commit(g.CurrentCell.RowIndex + 1, g.CurrentCell.ColumnIndex, g.EditingControl.Text);
            return 1;
        }

        /// <summary>Stands in for the printer: appends the object's name, title, column headings, rows
        /// and footer, tab separated, to print.txt beside the program or to the file in DW_PRINT_FILE.</summary>
        public int Print(bool showDialog)
        {
            string file = Environment.GetEnvironmentVariable("DW_PRINT_FILE");
            if (string.IsNullOrEmpty(file))
            {
                var entry = Assembly.GetEntryAssembly();
                file = Path.Combine(entry != null && entry.Location != "" ? Path.GetDirectoryName(entry.Location) : AppDomain.CurrentDomain.BaseDirectory, "print.txt");
            }
            var cols = Enumerable.Range(0, M.Def.Cols.Length).Where(Shown).ToList();
            var sb = new StringBuilder(M.Object + "\r\n");
            if (Strip("title") != "") sb.Append(Strip("title") + "\r\n");
            sb.Append(string.Join("\t", cols.Select(Heading)) + "\r\n");
            foreach (var r in M.P) sb.Append(string.Join("\t", cols.Select(i => DwModel.Str(r.V[i]))) + "\r\n");
            if (Strip("footer") != "") sb.Append(Strip("footer") + "\r\n");
            File.AppendAllText(file, sb.Append("\r\n").ToString(), Encoding.UTF8);
            return 1;
        }

        // ---- current row and column ----
        string ColName() => M.CurCol >= 1 && M.CurCol <= M.Def.Cols.Length ? M.Def.Cols[M.CurCol - 1] : "";

        int MoveTo(int row)
        {
            if (M.P.Count == 0) return -1;
            row = Math.Max(1, Math.Min(row, M.P.Count));
            bool changed = row != M.Cur;
            M.Cur = row;
            SyncCell();
            if (changed) RowFocusChanged?.Invoke(this, new RowFocusChangedEventArgs(row, ColName()));
            return 1;
        }

        // After rows come or go the current row stays in range; moving onto a row is reported.
        void Changed()
        {
            Dirty();
            if (M.FixCur()) RowFocusChanged?.Invoke(this, new RowFocusChangedEventArgs(M.Cur, ColName()));
        }

        void GridCellChanged(object sender, EventArgs e)
        {
            if (syncing || dirty || g.CurrentCell == null) return;
            int row = g.CurrentCell.RowIndex + 1, col = g.CurrentCell.ColumnIndex + 1;
            bool rowChanged = row != M.Cur;
            if (!rowChanged && col == M.CurCol) return;
            M.Cur = row;
            M.CurCol = col;
            string name = M.Def.Cols[col - 1];
            MethodInvoker raise = () =>
            {
                if (rowChanged) RowFocusChanged?.Invoke(this, new RowFocusChangedEventArgs(row, name));
                ItemFocusChanged?.Invoke(this, new ItemFocusChangedEventArgs(row, name));
            };
            // Raised after the grid has finished moving, so handlers may move it again.
            if (IsHandleCreated) BeginInvoke(raise); else raise();
        }

        void EditTextChanged(object sender, EventArgs e)
        {
            string text = ((Control)sender).Text;
            if (dirty || !g.IsCurrentCellInEditMode || text == editText) return;
            editText = text;
            EditChanged?.Invoke(this, new EditChangedEventArgs(g.CurrentCell.RowIndex + 1, M.Def.Cols[g.CurrentCell.ColumnIndex]));
        }

        // An edit emptied to nothing is null; a number column keeps its value when the text is not a number.
        void Commit(int row, int col, object value)
        {
            if (row < 1 || row > M.P.Count) return;
            object v;
            try { v = M.Conv(col, value as string == "" ? null : value); }
            catch (FormatException) { return; }
            if (Equals(M.P[row - 1].V[col], v)) return;
            M.P[row - 1].V[col] = v;
            ItemChanged?.Invoke(this, new ItemChangedEventArgs(row, M.Def.Cols[col]));
        }

        // The grid shows the data DataWindow-style: a header click is reported at the centre of that
        // column's heading text object (<column>_t x/y/width/height in the library, where the
        // program's hit tests expect it), a click on a row below the object's header band height.
        void GridMouseDown(object sender, MouseEventArgs e)
        {
            var hit = g.HitTest(e.X, e.Y);
            int x = e.X, y = e.Y - g.ColumnHeadersHeight + (Num("DataWindow.Header.Height") ?? 0);
            if (hit.Type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0 && M.DefOrNull != null)
            {
                string t = M.Def.Cols[hit.ColumnIndex] + "_t.";
                x = (Num(t + "x") ?? 0) + (Num(t + "width") ?? 0) / 2;
                y = (Num(t + "y") ?? 0) + (Num(t + "height") ?? 0) / 2;
            }
            else if (e.Y < g.ColumnHeadersHeight) y = 0;
            OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); g.Focus(); }

        // ---- the grid as a view of the model ----
        void Dirty()
        {
            if (dirty) return;
            dirty = true;
            if (IsHandleCreated) BeginInvoke((MethodInvoker)Rebuild);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (dirty) BeginInvoke((MethodInvoker)Rebuild);
        }

        void Rebuild()
        {
            if (!dirty || IsDisposed) return;
            syncing = true;
            try
            {
                if (g.IsCurrentCellInEditMode) g.CancelEdit();
                g.Rows.Clear();
                var d = M.DefOrNull;
                if (shownDef != d)
                {
                    g.Columns.Clear();
                    if (d != null)
                        foreach (var c in d.Cols)
                            g.Columns.Add(new DataGridViewTextBoxColumn { Name = c, SortMode = DataGridViewColumnSortMode.NotSortable });
                    shownDef = d;
                }
                dirty = false;
                foreach (var r in M.P) g.Rows.Add(r.V.Select(v => (object)DwModel.Str(v)).ToArray());
                for (int i = 0; i < M.P.Count; i++) if (M.P[i].Sel) Style(i);
                Labels();
            }
            finally { syncing = false; }
            SyncCell();
        }

        void SyncCell()
        {
            if (dirty || M.Cur < 1 || M.Cur > g.Rows.Count) return;
            int c = M.CurCol - 1;
            if (c < 0 || c >= g.Columns.Count || !g.Columns[c].Visible)
                c = Enumerable.Range(0, g.Columns.Count).Where(i => g.Columns[i].Visible).DefaultIfEmpty(-1).First();
            if (c < 0) return;
            syncing = true;
            try { g.CurrentCell = g[c, M.Cur - 1]; }
            catch (InvalidOperationException) { Dirty(); }
            finally { syncing = false; }
        }

        void ShowCell(int row, int col)
        {
            if (dirty || col < 0 || row < 1 || row > g.Rows.Count) return;
            string v = DwModel.Str(M.P[row - 1].V[col]);
            var cell = g[col, row - 1];
            if (cell.IsInEditMode && g.EditingControl != null) { editText = v ?? ""; g.EditingControl.Text = editText; }
            cell.Value = v;
        }

        void Style(int i)
        {
            if (dirty || i >= g.Rows.Count) return;
            var s = g.Rows[i].DefaultCellStyle;
            bool sel = M.P[i].Sel;
            s.BackColor = sel ? SystemColors.Highlight : Color.Empty;
            s.ForeColor = sel ? SystemColors.HighlightText : Color.Empty;
        }

        // A column is shown when the object has a heading <column>_t for it and <column>.visible is
        // not 0; the heading carries the sort marker t_<column> while that is visible.
        bool Shown(int i) => M.Prop(M.Def.Cols[i] + "_t.text") != null && M.Prop(M.Def.Cols[i] + ".visible") != "0";
        string Heading(int i)
        {
            string c = M.Def.Cols[i];
            return (M.Prop(c + "_t.text") ?? c) + (M.Prop("t_" + c + ".visible") == "1" ? M.Prop("t_" + c + ".text") : "");
        }

        int? Num(string key) { int n; return int.TryParse(M.Prop(key), out n) ? n : (int?)null; }

        // Visible text objects of a band ("title" above the grid, "footer" below), left to right.
        string Strip(string band) => string.Join("  ", M.Props.Keys
            .Where(k => k.EndsWith(".band", StringComparison.OrdinalIgnoreCase) && M.Props[k] == band)
            .Select(k => k.Substring(0, k.Length - 5))
            .Where(o => M.Prop(o + ".visible") != "0" && !string.IsNullOrEmpty(M.Prop(o + ".text")))
            .OrderBy(o => Num(o + ".x") ?? 0)
            .Select(o => M.Prop(o + ".text")));

        void Labels()
        {
            var d = M.DefOrNull;
            if (dirty || d == null || shownDef != d) return;
            bool was = syncing;
            syncing = true; // columns shown or hidden here may move the grid's current cell
            try { Headings(d); } finally { syncing = was; }
            top.Text = Strip("title");
            bottom.Text = Strip("footer");
            top.Visible = top.Text != "";
            bottom.Visible = bottom.Text != "";
        }

        void Headings(DwObject d)
        {
            g.ReadOnly = M.Prop("DataWindow.ReadOnly") == "yes";
            for (int i = 0; i < d.Cols.Length; i++)
            {
                var col = g.Columns[i];
                col.Visible = Shown(i);
                col.HeaderText = Heading(i);
                col.Width = Math.Max(Num(d.Cols[i] + "_t.width") ?? 80, 24);
                if (!g.ReadOnly) col.ReadOnly = M.Prop(d.Cols[i] + ".protect") == "1";
            }
        }
    }
}
