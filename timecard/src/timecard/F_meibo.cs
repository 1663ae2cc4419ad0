/*
 * Manages a roster kept as the text file meibo.txt in CaptureForm.path_data. yomikomi imports the
 * file into the dw_meibo DataWindow, and edits and deletions stay in the grid until 確定 validates
 * and saves them. 取消 reloads the file, and so does the add dialog when it leaves
 * CaptureForm.rtcode at 0. The buttons' enabled state tracks unsaved changes, and CaptureForm.row,
 * kept by the row-focus handler, tells the other handlers which row to act on. The 地図 button
 * percent-encodes the row's address through a table read from utf8.txt and opens a Google Maps
 * query in a browser picked at load, the menu exports the grid to Excel, and header clicks sort by
 * a column.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Common;
using System.Net.Mail;
using System.Drawing.Drawing2D; 

using System.IO;
using System.Security.Cryptography;
using System.Text;

using System;
using System.Drawing;
using System.Collections;
using System.Web;

using Sybase.DataWindow;

using DirectX.Capture;
using Microsoft.Win32;
using System.IO.Ports;
using Excel;

namespace timecard
{
	public class F_meibo : System.Windows.Forms.Form
	{
        public TimeCardService Utility;
        /// <summary>
        /// Id of the row hanten last highlighted. After a header sort, dw_meibo_MouseDown finds the
        /// row with this id again and highlights it.
        /// </summary>
        public static decimal meibo_id = 0;
        /// <summary>
        /// While true, dw_meibo_RowFocusChanged returns at once. yomikomi and the delete button set
        /// it so that row changes caused by discarding, importing or deleting rows don't run hanten
        /// on rows that are going away.
        /// </summary>
        public static bool del_sw = false;
        /// <summary>
        /// Filled by create_uft_tb from utf8.txt. It maps one character to a hex string, and
        /// utf_8_henkan writes the first six characters of that string as three %XX escapes.
        /// </summary>
        public static Hashtable Utf8Table = new Hashtable();
        /// <summary>
        /// Column whose sort indicator t_&lt;column&gt; was last made visible; the next sort on a
        /// different column hides it. Empty until the first header click.
        /// </summary>
        public static string mae_item = "";
        /// <summary>
        /// Name of the column that last received focus. It is set in dw_meibo_ItemFocusChanged and
        /// read in dw_meibo_EditChanged to spot typing in 郵便番号.
        /// </summary>
        public static string selected_item = "";
        /// <summary>
        /// Program started by the map button, chosen in F_meibo_Load.
        /// </summary>
        public static string BrowserProgram = "";
        public static string wk_juusho;

        private Sybase.DataWindow.DataWindowControl dw_meibo;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button b_kakutei;
        private System.Windows.Forms.Button b_sakujo;

        private System.Windows.Forms.Button b_tuika;
        private System.Windows.Forms.Button b_torikesi;
        private System.Windows.Forms.Button b_map;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private Sybase.DataWindow.DataStore ds_meibo_excel;
        private System.ComponentModel.IContainer components;
	
		public F_meibo()
		{

			InitializeComponent();
			
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.dw_meibo = new Sybase.DataWindow.DataWindowControl();
            this.button1 = new System.Windows.Forms.Button();
            this.b_tuika = new System.Windows.Forms.Button();
            this.b_kakutei = new System.Windows.Forms.Button();
            this.b_sakujo = new System.Windows.Forms.Button();
            this.b_torikesi = new System.Windows.Forms.Button();
            this.b_map = new System.Windows.Forms.Button();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.ds_meibo_excel = new Sybase.DataWindow.DataStore(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ds_meibo_excel)).BeginInit();
            this.SuspendLayout();
            // 
            // dw_meibo
            // 
            this.dw_meibo.DataWindowObject = "d_meibo";
            this.dw_meibo.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
            this.dw_meibo.Location = new System.Drawing.Point(8, 32);
            this.dw_meibo.Name = "dw_meibo";
            this.dw_meibo.ScrollBars = Sybase.DataWindow.DataWindowScrollBars.Vertical;
            this.dw_meibo.Size = new System.Drawing.Size(756, 384);
            this.dw_meibo.TabIndex = 0;
            this.dw_meibo.ItemFocusChanged += new Sybase.DataWindow.ItemFocusChangedEventHandler(this.dw_meibo_ItemFocusChanged);
            this.dw_meibo.RowFocusChanged += new Sybase.DataWindow.RowFocusChangedEventHandler(this.dw_meibo_RowFocusChanged);
            this.dw_meibo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dw_meibo_MouseDown);
            this.dw_meibo.EditChanged += new Sybase.DataWindow.EditChangedEventHandler(this.dw_meibo_EditChanged);
            this.dw_meibo.ItemChanged += new Sybase.DataWindow.ItemChangedEventHandler(this.dw_meibo_ItemChanged);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.Control;
            this.button1.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button1.Location = new System.Drawing.Point(688, 8);
            this.button1.Name = "button1";
            this.button1.TabIndex = 1;
            this.button1.Text = "閉じる";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // b_tuika
            // 
            this.b_tuika.BackColor = System.Drawing.SystemColors.Control;
            this.b_tuika.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_tuika.Location = new System.Drawing.Point(12, 8);
            this.b_tuika.Name = "b_tuika";
            this.b_tuika.TabIndex = 2;
            this.b_tuika.Text = "追加";
            this.b_tuika.Click += new System.EventHandler(this.button2_Click);
            // 
            // b_kakutei
            // 
            this.b_kakutei.BackColor = System.Drawing.SystemColors.Control;
            this.b_kakutei.Enabled = false;
            this.b_kakutei.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_kakutei.Location = new System.Drawing.Point(180, 8);
            this.b_kakutei.Name = "b_kakutei";
            this.b_kakutei.TabIndex = 3;
            this.b_kakutei.Text = "確定";
            this.b_kakutei.Click += new System.EventHandler(this.b_kakutei_Click);
            // 
            // b_sakujo
            // 
            this.b_sakujo.BackColor = System.Drawing.SystemColors.Control;
            this.b_sakujo.Enabled = false;
            this.b_sakujo.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_sakujo.Location = new System.Drawing.Point(96, 8);
            this.b_sakujo.Name = "b_sakujo";
            this.b_sakujo.TabIndex = 4;
            this.b_sakujo.Text = "削除";
            this.b_sakujo.Click += new System.EventHandler(this.b_sakujo_Click);
            // 
            // b_torikesi
            // 
            this.b_torikesi.BackColor = System.Drawing.SystemColors.Control;
            this.b_torikesi.Enabled = false;
            this.b_torikesi.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_torikesi.Location = new System.Drawing.Point(264, 8);
            this.b_torikesi.Name = "b_torikesi";
            this.b_torikesi.TabIndex = 6;
            this.b_torikesi.Text = "取消";
            this.b_torikesi.Click += new System.EventHandler(this.b_torikesi_Click);
            // 
            // b_map
            // 
            this.b_map.BackColor = System.Drawing.SystemColors.Control;
            this.b_map.Enabled = false;
            this.b_map.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_map.Location = new System.Drawing.Point(348, 8);
            this.b_map.Name = "b_map";
            this.b_map.TabIndex = 7;
            this.b_map.Text = "地図";
            this.b_map.Click += new System.EventHandler(this.button2_Click_1);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "ｴｸｾﾙ出力";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // ds_meibo_excel
            // 
            this.ds_meibo_excel.DataWindowObject = "d_meibo_excel";
            this.ds_meibo_excel.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
            // 
            // F_meibo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(776, 427);
            this.Controls.Add(this.b_map);
            this.Controls.Add(this.b_torikesi);
            this.Controls.Add(this.b_sakujo);
            this.Controls.Add(this.b_kakutei);
            this.Controls.Add(this.b_tuika);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dw_meibo);
            this.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "F_meibo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ﾕｰｻﾞ管理";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.F_meibo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ds_meibo_excel)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void F_meibo_Load(object sender, System.EventArgs e)
        {
            // the special folder that we want
            Environment.SpecialFolder specialFolder = Environment.SpecialFolder.ProgramFiles;
            string programFilesFilepath =Environment.GetFolderPath(specialFolder) ;
            BrowserProgram = "iexplore.exe";
            CaptureForm.rtcode = 0;
            // The bare name iexplore.exe is kept when Internet Explorer exists under Program
            // Files. Otherwise Opera and then Firefox are checked, so Firefox wins when both are
            // installed, and with neither the bare name stays.
            if (!File.Exists(programFilesFilepath + "\\Internet Explorer\\iexplore.exe"))
            {
                if (File.Exists(programFilesFilepath + "\\Opera\\Opera.exe"))
                {
                    BrowserProgram = programFilesFilepath + "\\Opera\\Opera.exe";
                }

                if (File.Exists(programFilesFilepath + "\\Mozilla Firefox\\firefox.exe"))
                {
                    BrowserProgram = programFilesFilepath + "\\Mozilla Firefox\\firefox.exe";
                }
            }
            // The character table is built before the rows are loaded; the map button needs it to
            // encode addresses.
            create_uft_tb();
            yomikomi();
        }
        public void create_uft_tb()
        {
            string in_path = CaptureForm.path_data + "\\utf8.txt";
            // utf8.txt is read as Shift_JIS, one key per line with its value after a tab; fields
            // after the second are ignored.
            StreamReader in_sr = new StreamReader(in_path, System.Text.Encoding.GetEncoding("Shift_JIS"));
            string in_wstr;
            while ((in_wstr = in_sr.ReadLine()) != null)
            {
                string[] s_wk;
                char[] delimiterChars = { '\t'};
                s_wk = in_wstr.Split(delimiterChars);

                // A line without a tab is skipped. A key that appears again overwrites the earlier
                // value.
                if (s_wk.Length > 1)
                {
                    Utf8Table[s_wk[0]] = s_wk[1];
                }
            }
            in_sr.Close();
        }
        public void utf_8_henkan(string idata, ref string odata)
        {
            int i, j;

            // The two strings pair up by position: the ASCII digit or hyphen at index i is
            // replaced by the full-width character at the same index in ed_wk, for all 11 pairs.
            // For example "1-2" becomes "１－２" before the table lookup.
            string id_wk = "0123456789-";
            string ed_wk = "０１２３４５６７８９－";

            string wid = idata;
            // odata is cleared first, so whatever the caller passed in is discarded.
            odata = "";
            for (i = 0; i < 11; i++)
            {
                string wstr = id_wk.Substring(i, 1);
                j = wid.IndexOf(wstr);
                while (j >= 0)
                {
                    // Replaces one occurrence and searches again from the start until none is
                    // left.
                    wid = wid.Substring(0, j) + ed_wk.Substring(i, 1) + wid.Substring(j + 1);

                    j = wid.IndexOf(wstr);
                }
            }
            string wx;
            for (i = 0; i < wid.Length; i++)
            {
                // Each character of the address, after the digit conversion above, is looked up in
                // Utf8Table. One missing from it is escaped from its own UTF-8 bytes.
                wx = (string)Utf8Table[wid.Substring(i, 1)];
                if (wx == null)
                {
                    // UrlEncode turns a space into "+" and escapes other unsafe characters;
                    // letters pass through unchanged.
                    odata = odata + HttpUtility.UrlEncode(wid.Substring(i, 1));
                    continue;
                }

                // A table value such as "ABCDEF" is emitted as "%AB%CD%EF"; only its first six
                // characters are used.
                odata = odata + "%"+wx.Substring(0, 2) + "%" +wx.Substring(2,  2) + "%" + wx.Substring(4, 2);
            }
        }
        /// <summary>
        /// Reloads meibo.txt into dw_meibo, discarding every unsaved edit and deletion, and resets
        /// the buttons to the no-pending-change state. It runs on open, after the add dialog and
        /// for 取消.
        /// </summary>
        private void yomikomi()
        {
            del_sw = true;
            if (dw_meibo.RowCount > 0)
            {
                // RowsDiscard drops the rows from the buffer without queuing them as deletions.
                dw_meibo.RowsDiscard(1, dw_meibo.RowCount, Sybase.DataWindow.DataBuffer.Primary);
            }
            this.Cursor = Cursors.WaitCursor;
            b_kakutei.Enabled = false;
            b_torikesi.Enabled = false;
            b_sakujo.Enabled = false;
            try
            {
                // After the import, rows are sorted by id. A read failure shows the message, and
                // processing goes on with whatever rows are present.
                dw_meibo.ImportFile(CaptureForm.path_data + "\\meibo.txt", FileSaveAsType.Text);

                dw_meibo.SetSort("id");
                dw_meibo.Sort();
            }
            catch
            {
                MessageBox.Show("名簿ファイル(meibo.txt)が読めません。", "*ERR*");
            }
            if (dw_meibo.RowCount > 0)
            {
                // Clears any selection left from the import before a row is highlighted.
                for (int i = 1; i <= dw_meibo.RowCount; i++)
                {
                    if (dw_meibo.IsSelected(i))
                    {
                        dw_meibo.SelectRow(i, false);
                    }
                }

                // When CaptureForm.id is set, the row with that id is scrolled to and selected
                // without hanten, so meibo_id and the map button keep their earlier state. If that
                // id is not found, CaptureForm.row takes FindRow's result (0 when no row matches)
                // and nothing is selected. Otherwise row 1 is highlighted through hanten.
                if (CaptureForm.id > 0 && dw_meibo.RowCount > 0)
                {
                    CaptureForm.row = dw_meibo.FindRow("id=" + CaptureForm.id.ToString(), 1, dw_meibo.RowCount);
                    if (CaptureForm.row > 0)
                    {
                        dw_meibo.ScrollToRow(CaptureForm.row);
                        dw_meibo.SelectRow(CaptureForm.row, true);
                    }
                }
                else
                {
                    CaptureForm.row = 1;
                    hanten(1);
                }
            }
            this.Cursor = Cursors.Arrow;
            b_tuika.Enabled = true;
            b_sakujo.Enabled = true;
            del_sw = false;
            this.Activate();
        }
        private void button1_Click(object sender, System.EventArgs e)
        {
            CaptureForm.rtcode = 0;
            this.Close();
        }
        /// <summary>
        /// Opens the detail dialog in add mode (CaptureForm.tuika_sw = 1). The file is reloaded,
        /// dropping unsaved edits in the grid, only when CaptureForm.rtcode is 0 after the dialog
        /// closes.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e)
        {
            F_meibo_shousai f = new F_meibo_shousai();
            CaptureForm.tuika_sw = 1;
            f.ShowDialog();
            f.Dispose();
            if (CaptureForm.rtcode == 0)
            {
                yomikomi();
            }
        }
        /// <summary>
        /// The deletion only touches the buffer: meibo.txt changes when 確定 saves, and 取消 brings the
        /// row back by reloading. Turning 削除 off allows one deletion per save or cancel, and hanten
        /// keeps it off while 確定 is enabled.
        /// </summary>
        private void b_sakujo_Click(object sender, System.EventArgs e)
        {
            del_sw = true;
            dw_meibo.DeleteRow(CaptureForm.row);
            del_sw = false;
            // The row that keeps the focus is taken, as RowFocusChanged did not run for it.
            CaptureForm.row = dw_meibo.CurrentRow;
            b_kakutei.Enabled = true;
            b_torikesi.Enabled = true;
            b_sakujo.Enabled = false;

            // When a single row remains, it is highlighted through hanten, which refreshes
            // meibo_id and the map button.
            if (dw_meibo.RowCount == 1)
            {
                hanten(1);
            }
        }
        /// <summary>
        /// Makes wk_row the only selected row, scrolls to it and records its id in meibo_id; wk_row
        /// must be an existing row.
        /// </summary>
        private void hanten(int wk_row)
        {

            for (int i = 1; i <= dw_meibo.RowCount; i++)
            {
                dw_meibo.SelectRow(i, false);
            }
            dw_meibo.SelectRow(wk_row, true);
            dw_meibo.ScrollToRow(wk_row);
            meibo_id = dw_meibo.GetItemDecimal(wk_row, "id");

            // Delete stays disabled while a change waits for 確定 or 取消.
            b_sakujo.Enabled = !b_kakutei.Enabled;
            b_map.Enabled = false;
            // The map button is enabled only for a non-null, non-empty 住所; CompareTo("") is
            // positive for any non-empty string.
            if (!dw_meibo.IsItemNull(wk_row, "住所") &&
                dw_meibo.GetItemString(wk_row, "住所").CompareTo("") > 0)
            {
                b_map.Enabled = true;
            }
        }
        /// <summary>
        /// CaptureForm.row holds the highlighted row for the other handlers, which read and write
        /// cells there rather than using their event arguments.
        /// </summary>
        private void dw_meibo_RowFocusChanged(object sender, Sybase.DataWindow.RowFocusChangedEventArgs e)
        {
            if (del_sw == true)
            {
                return;
            }
            if (CaptureForm.row > 0)
            {
                dw_meibo.SelectRow(CaptureForm.row, false);
            }

            CaptureForm.row = e.RowNumber;
            hanten(CaptureForm.row);

        }
        private void b_kakutei_Click(object sender, System.EventArgs e)
        {
            Utility = new TimeCardService();
            string str;
            string wstr = "";
            string wstr2 = "";
            string wstr3 = "";
            int error = 0;
            // AcceptText pushes the text still in the edit control into the buffer, so the value
            // being typed is validated and saved too.
            dw_meibo.AcceptText();

            // Rows are checked in display order, and the first failure stops the save and moves
            // focus to the offending cell. 姓 and 名 must be non-empty, and a non-empty 転送メールアドレス
            // must get a non-zero result from mail_check.
            for (int i = 1; i <= dw_meibo.RowCount; i++)
            {
                wstr = "";
                if ( !dw_meibo.IsItemNull(i,"姓")){
                     wstr = dw_meibo.GetItemString(i, "姓");
                     }
                if (wstr == "")
                {
                    MessageBox.Show("姓が未入力です。", "*ERR*");
                    dw_meibo.Focus();
                    dw_meibo.SetRow(i);
                    dw_meibo.SetColumn("姓");
                    return;
                }


                wstr2 = "";
                if (!dw_meibo.IsItemNull(i, "名"))
                {
                    wstr2 = dw_meibo.GetItemString(i, "名");
                }
                if (wstr2 == "")
                {
                    MessageBox.Show("名が未入力です。", "*ERR*");
                    dw_meibo.Focus();
                    dw_meibo.SetRow(i);
                    dw_meibo.SetColumn("名");
                    return;
                }

                wstr3 = "";
                if (!dw_meibo.IsItemNull(i, "転送メールアドレス"))
                {
                    wstr3 = dw_meibo.GetItemString(i, "転送メールアドレス");
                }
                if ( wstr3.CompareTo("")>0){

                    str = dw_meibo.GetItemString(i, "転送メールアドレス");
                    if (Utility.mail_check(str) == 0)
                    {
                        error = 1;
                    }
                }
                if (error > 0)
                {
                    MessageBox.Show("転送メールアドレスエラー", "*ERR*");
                    dw_meibo.Focus();
                    dw_meibo.SetRow(i);
                    dw_meibo.SetColumn("転送メールアドレス");
                    return;
                }
            }



            // Writes the primary buffer as text without column headings, in the current display
            // order. Rows removed with 削除 are no longer in that buffer, so they drop out of the
            // file.
            dw_meibo.SaveAs(CaptureForm.path_data + "\\meibo.txt", FileSaveAsType.Text, false);
            b_kakutei.Enabled = false;
            b_torikesi.Enabled = false;
            b_tuika.Enabled = true;
            b_sakujo.Enabled = true;
            Utility.kakunin_msg_hyouji("確定完了");

        }

        private void dw_meibo_ItemFocusChanged(object sender, Sybase.DataWindow.ItemFocusChangedEventArgs e)
        {
            Utility = new TimeCardService();
            selected_item = e.ColumnName;
            // Entering 生年月日 opens the date dialog instead of editing the cell. The cell's current
            // value seeds CaptureForm.hizuke only when isdate accepts it.
            if (selected_item == "生年月日")
            {
                string str;
                string ss;
                if (!dw_meibo.IsItemNull(CaptureForm.row, "生年月日"))
                {
                    str = dw_meibo.GetItemString(CaptureForm.row, "生年月日");
                    if (Utility.isdate(str))
                    {
                        CaptureForm.hizuke = DateTime.Parse(str);
                    }
                }
                F_input_date f = new F_input_date();
                f.ShowDialog();
                // set_hizuke_sw 1 writes the chosen date and the age nenrei_keisan derives from
                // it, and 2 clears both cells. Either marks the grid as changed, and any other
                // value leaves the row untouched.
                if (CaptureForm.set_hizuke_sw == 1)
                {
                    str = CaptureForm.hizuke.ToShortDateString();
                    dw_meibo.SetItemString(CaptureForm.row, "生年月日", str);
                    ss = Utility.nenrei_keisan(str);
                    dw_meibo.SetItemString(CaptureForm.row, "年令", ss);

                    b_kakutei.Enabled = true;
                    b_torikesi.Enabled = true;
                }
                if (CaptureForm.set_hizuke_sw == 2)
                {
                    dw_meibo.SetItemString(CaptureForm.row, "生年月日", "");
                    dw_meibo.SetItemString(CaptureForm.row, "年令", "");

                    b_kakutei.Enabled = true;
                    b_torikesi.Enabled = true;
                }
                // Moving the focus off 生年月日 means the date cell is changed only through the
                // dialog.
                dw_meibo.SetColumn("転送メールアドレス");
            }
        }

        private void dw_meibo_EditChanged(object sender, Sybase.DataWindow.EditChangedEventArgs e)
        {
            Utility=new TimeCardService();

            // Runs on each keystroke: any typing marks the grid as changed, and 追加 and 削除 stay off
            // until 確定 or 取消.
            b_kakutei.Enabled = true;
            b_torikesi.Enabled = true;
            b_tuika.Enabled = false;
            b_sakujo.Enabled = false;
            if (selected_item == "郵便番号")
            {
                string str = "";
                string ss = "";
                // AcceptText moves the partly typed postal code into the buffer so that
                // GetItemString below sees it.
                dw_meibo.AcceptText();

                if (!dw_meibo.IsItemNull(CaptureForm.row, "住所"))
                {
                    ss = dw_meibo.GetItemString(CaptureForm.row, "住所");
                }

                // The address is looked up only while 住所 is empty, so an address already entered
                // is not overwritten. The code must be 8 characters long, such as "123-4567", and
                // get_juusho must return 0 for its result to be written.
                if (!dw_meibo.IsItemNull(CaptureForm.row, selected_item) && ss.Equals(""))
                {
                    str = dw_meibo.GetItemString(CaptureForm.row, selected_item);
                    if (str.Length == 8 )
                    {
                        if (Utility.get_juusho(str, ref ss) == 0)
                        {
                            dw_meibo.SetItemString(CaptureForm.row, "住所", ss);
                        }
                    }
                }
            }
            // The map button follows the current 住所 after every keystroke, by the same rule as in
            // hanten.
            b_map.Enabled = false;
            if (!dw_meibo.IsItemNull(CaptureForm.row, "住所") &&
                dw_meibo.GetItemString(CaptureForm.row, "住所").CompareTo("") > 0)
            {
                b_map.Enabled = true;
            }
        }

        private void dw_meibo_ItemChanged(object sender, Sybase.DataWindow.ItemChangedEventArgs e)
        {
            // Same change marking as dw_meibo_EditChanged, applied when a value is accepted into a
            // cell.
            b_kakutei.Enabled = true;
            b_torikesi.Enabled = true;
            b_tuika.Enabled = false;
            b_sakujo.Enabled = false;
        }

        private void b_torikesi_Click(object sender, System.EventArgs e)
        {
            // Cancelling is a full reload of meibo.txt, so every edit and deletion since the last
            // 確定 is lost.
            yomikomi();
        }

        private void button2_Click_1(object sender, System.EventArgs e)
        {
            string wk_str;
            string str;
            wk_str = "";
            str = "";

            // AcceptText first, so an address still being edited is the one used.
            dw_meibo.AcceptText();
            if (!dw_meibo.IsItemNull(CaptureForm.row, "住所"))
            {
                wk_str = dw_meibo.GetItemString(CaptureForm.row, "住所");
            }

            // The address becomes a percent-escaped query string through utf_8_henkan and
            // Utf8Table.
            utf_8_henkan(wk_str, ref str);

            System.Diagnostics.Process p = new System.Diagnostics.Process();

            p.StartInfo.FileName = BrowserProgram;
            p.StartInfo.Arguments = "http://maps.google.co.jp/maps?q=" + str + "&iwloc=A&hl=ja";
            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            // The form is minimized while the browser runs, and WaitForExit blocks this form's
            // thread until the browser process ends. The form is then restored and activated, and
            // using disposes the Process afterwards.
            using (p)
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                p.Start();
                p.WaitForExit();
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
                this.Activate();
            }
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            string str;

            SaveFileDialog sfd = new SaveFileDialog();

            sfd.Title = "保存エクセルファイルの選択";
            sfd.Filter = "エクセルファイル(*.xls)|*.xls";

            //ダイアログを表示する
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // The export store is emptied first so that rows from an earlier export don't
                // remain.
                if (ds_meibo_excel.RowCount > 0)
                {
                    ds_meibo_excel.RowsDiscard(1, ds_meibo_excel.RowCount, Sybase.DataWindow.DataBuffer.Primary);
                }
                // Each grid row, in display order and including unsaved edits, is copied column by
                // column. Null cells stay unset in the new row.
                for (int i = 1; i <= dw_meibo.RowCount; i++)
                {
                    ds_meibo_excel.InsertRow(i);
                    if (!dw_meibo.IsItemNull(i, "id"))
                    {
                        ds_meibo_excel.SetItemDecimal(i, "id", dw_meibo.GetItemDecimal(i, "id"));
                    }
                    if (!dw_meibo.IsItemNull(i, "姓"))
                    {
                        ds_meibo_excel.SetItemString(i, "姓", dw_meibo.GetItemString(i, "姓"));
                    }
                    if (!dw_meibo.IsItemNull(i, "名"))
                    {
                        ds_meibo_excel.SetItemString(i, "名", dw_meibo.GetItemString(i, "名"));
                    }
                    if (!dw_meibo.IsItemNull(i, "絞込キー"))
                    {
                        ds_meibo_excel.SetItemString(i, "絞込キー", dw_meibo.GetItemString(i, "絞込キー"));
                    }
                    if (!dw_meibo.IsItemNull(i, "転送有"))
                    {
                        str = dw_meibo.GetItemString(i, "転送有");
                        // "1" is exported as 写真なし, "2" as 写真あり, and any other value as なし. A
                        // null is left unset.
                        if (str == "1")
                        {
                            ds_meibo_excel.SetItemString(i, "転送有", "写真なし");
                        }
                        else if (str == "2")
                        {
                            ds_meibo_excel.SetItemString(i, "転送有", "写真あり");
                        }
                        else
                        {
                            ds_meibo_excel.SetItemString(i, "転送有", "なし");
                        }
                    }
                    if (!dw_meibo.IsItemNull(i, "転送メールアドレス"))
                    {
                        ds_meibo_excel.SetItemString(i, "転送メールアドレス", dw_meibo.GetItemString(i, "転送メールアドレス"));
                    }
                    if (!dw_meibo.IsItemNull(i, "メール区分"))
                    {
                        ds_meibo_excel.SetItemString(i, "メール区分", dw_meibo.GetItemString(i, "メール区分"));
                    }
                    if (!dw_meibo.IsItemNull(i, "郵便番号"))
                    {
                        ds_meibo_excel.SetItemString(i, "郵便番号", dw_meibo.GetItemString(i, "郵便番号"));
                    }
                    if (!dw_meibo.IsItemNull(i, "住所"))
                    {
                        ds_meibo_excel.SetItemString(i, "住所", dw_meibo.GetItemString(i, "住所"));
                    }
                    if (!dw_meibo.IsItemNull(i, "年令"))
                    {
                        ds_meibo_excel.SetItemString(i, "年令", dw_meibo.GetItemString(i, "年令"));
                    }
                    if (!dw_meibo.IsItemNull(i, "カード有無"))
                    {
                        ds_meibo_excel.SetItemString(i, "カード有無", dw_meibo.GetItemString(i, "カード有無"));
                    }
                    if (!dw_meibo.IsItemNull(i, "生年月日"))
                    {
                        ds_meibo_excel.SetItemString(i, "生年月日", dw_meibo.GetItemString(i, "生年月日"));
                    }
                }
                // Utility is created here only if no other handler has created it yet.
                if (Utility == null)
                {
                    Utility = new TimeCardService();
                }
                try
                {
                    // Any exception from SaveAs is reported with a message instead of propagating.
                    ds_meibo_excel.SaveAs(sfd.FileName, Sybase.DataWindow.FileSaveAsType.Excel);
                    Utility.kakunin_msg_hyouji("エクセルファイル書出し完了!!");
                }
                catch
                {
                    MessageBox.Show("エクセルファイル書出しでエラーが発生しました!!", "*ERR*");
                }
            }
        }

        private void dw_meibo_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string str;
            if (dw_meibo.RowCount == 0)
            {
                return;
            }
            int x, y;
            x = e.X;
            y = e.Y;
            // Only clicks on the two header lines count: y 1 to 11 is the upper line and y 16 to
            // 27 the lower. y 0, 12 to 15 and anything past 27 are ignored.
            if (y > 27 || y==0 || (y>11 && y<16) )
            {
                return;
            }

            str = "";
            // ヘッダー部
            if (y < 12)
            {
                // x bands pick the upper-line column. A click in a gap between bands leaves str
                // empty, and the handler returns.
                if (x > 1 && x < 42)
                {
                    str = "id";
                }
                if (x > 45 && x < 113)
                {
                    str = "姓"; 
                }
                if (x > 116 && x < 184)
                {
                    str = "名";
                }
                if (x > 187 && x < 268)
                {
                    str = "絞込キー";
                }
                if (x > 271 && x < 373)
                {
                    str = "電話";
                }
                if (x > 375 && x < 671)
                {
                    str = "転送メールアドレス";
                }
                if (x > 673 && x < 727)
                {
                    str = "転送有";
                }
            }
            else
            {
                // Lower header line, y 16 to 27, with its own column bands.
                if (x > 1 && x < 42)
                {
                    str = "カード有無";
                }
                if (x > 45 && x < 121)
                {
                    str = "生年月日"; 
                }
                if (x > 124 && x < 172)
                {
                    str = "年令";
                }
                if (x > 175 && x < 232)
                {
                    str = "郵便番号";
                }
                if (x > 235 && x < 728)
                {
                    str = "住所";
                }
            }
            if (str.CompareTo("") == 0)
            {
                return;
            }
            // Each sortable column has a text object t_<column> that shows ▲ or ▼.
            string objnam = "t_" + str + ".text";
            string wstr;
            string wk_hoko;
            // The direction toggles per click. A hidden indicator, or one not showing ▲, gives
            // ascending, and a visible ▲ gives descending. For example, clicking 姓 three times
            // sorts by "姓 A", then "姓 D", then "姓 A" again.
            if (dw_meibo.Describe("t_" + str + ".visible") == "0")
            {
                wk_hoko = "A";
            }
            else if (dw_meibo.Describe(objnam) == "▲")
            {
                wk_hoko = "D";
            }
            else
            {
                wk_hoko = "A";
            }
            dw_meibo.SetSort(str + " "+ wk_hoko);
            dw_meibo.Sort();

            if (wk_hoko == "A")
            {
                wstr = "t_" + str + ".text='▲'";
            }
            else
            {
                wstr = "t_" + str + ".text='▼'";
            }
            dw_meibo.Modify(wstr);

            wstr = "t_" + str + ".visible='1'";
            dw_meibo.Modify(wstr);

            // The previous column's indicator is hidden so that only the active sort column shows
            // an arrow.
            if (mae_item.CompareTo("") > 0 && mae_item != str)
            {
                wstr = "t_" + mae_item + ".visible='0'";
                dw_meibo.Modify(wstr);
            }
            mae_item = str;

            // Sorting reorders the rows, so the highlighted record is found again by meibo_id and
            // highlighted at its new position.
            if (meibo_id > 0)
            {
                int i = dw_meibo.FindRow("id=" + meibo_id,1,dw_meibo.RowCount);
                if (i > 0)
                {
                    hanten(i);
                }
            }

        }
	}
}
