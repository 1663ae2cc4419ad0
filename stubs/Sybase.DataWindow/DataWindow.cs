// Stand-in for Sybase DataWindow .NET (PowerBuilder), which no registry serves: only the members
// timecard calls, doing the real work on tab-separated files. The DataWindow objects come from
// the plain-text library that LibraryList names (mail_tensou.pbd beside the program).
using System;
using System.ComponentModel;

namespace Sybase.DataWindow
{
    public enum FileSaveAsType { Text, Csv, CustomSeparated, Excel }
    public enum DataBuffer { Primary }
    public enum DataWindowScrollBars { Horizontal = 1, Vertical = 2, Both = 3 }

    /// <summary>Row and column of the item an event is about (rows 1-based).</summary>
    public class DataWindowItemEventArgs : EventArgs
    {
        public DataWindowItemEventArgs(int row, string column) { RowNumber = row; ColumnName = column; }
        public int RowNumber { get; }
        public string ColumnName { get; }
    }
    public class RowFocusChangedEventArgs : DataWindowItemEventArgs { public RowFocusChangedEventArgs(int row, string column) : base(row, column) { } }
    public class ItemFocusChangedEventArgs : DataWindowItemEventArgs { public ItemFocusChangedEventArgs(int row, string column) : base(row, column) { } }
    public class EditChangedEventArgs : DataWindowItemEventArgs { public EditChangedEventArgs(int row, string column) : base(row, column) { } }
    public class ItemChangedEventArgs : DataWindowItemEventArgs { public ItemChangedEventArgs(int row, string column) : base(row, column) { } }
    public class ButtonClickedEventArgs : DataWindowItemEventArgs { public ButtonClickedEventArgs(int row, string column) : base(row, column) { } }
    public delegate void RowFocusChangedEventHandler(object sender, RowFocusChangedEventArgs e);
    public delegate void ItemFocusChangedEventHandler(object sender, ItemFocusChangedEventArgs e);
    public delegate void EditChangedEventHandler(object sender, EditChangedEventArgs e);
    public delegate void ItemChangedEventHandler(object sender, ItemChangedEventArgs e);
    public delegate void ButtonClickedEventHandler(object sender, ButtonClickedEventArgs e);

    /// <summary>A DataWindow without a screen.</summary>
    public class DataStore : Component, ISupportInitialize
    {
        internal readonly DwModel M = new DwModel();

        public DataStore() { }
        public DataStore(IContainer container) { container?.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }

        public string DataWindowObject { get { return M.Object; } set { M.Object = value; } }
        public string LibraryList { get { return M.Library; } set { M.Library = value; } }
        public int RowCount => M.P.Count;
        public int ImportFile(string fileName, FileSaveAsType type) => M.Import(fileName, type);
        public void SaveAs(string fileName, FileSaveAsType type) => M.Save(fileName, type, true);
        public void SaveAs(string fileName, FileSaveAsType type, bool headers) => M.Save(fileName, type, headers);
        public int InsertRow(int row) => M.Insert(row);
        public int DeleteRow(int row) => M.Delete(row);
        /// <summary>
        /// The buffer argument is ignored in this stub and rows are always discarded from the
        /// primary buffer, unlike DataWindow .NET, which discards from the buffer it is given.
        /// </summary>
        public int RowsDiscard(int first, int last, DataBuffer buffer) => M.Discard(first, last);
        public void Reset() => M.Reset();
        public string GetItemString(int row, string column) => M.GetString(row, column);
        public decimal GetItemDecimal(int row, string column) => M.GetDecimal(row, column);
        public bool IsItemNull(int row, string column) => M.Get(row, column) == null;
        public void SetItemString(int row, string column, string value) => M.Set(row, column, value);
        public void SetItemDecimal(int row, string column, decimal value) => M.Set(row, column, value);
        public int FindRow(string expression, int first, int last) => M.FindRow(expression, first, last);
        public void SetFilter(string expression) => M.SetFilter(expression);
        public void Filter() => M.Filter();
        public void SetSort(string expression) => M.SetSort(expression);
        public void Sort() => M.Sort();
    }
}
