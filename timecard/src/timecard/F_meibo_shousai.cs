/*
 * Edits one member of the meibo.txt list in a DataWindow. On load the whole file is imported, a
 * row with the next free id is inserted when CaptureForm.tuika_sw is 1, and a filter narrows the
 * view to the row whose id equals CaptureForm.id, so row 1 is the member being edited. Entering
 * 生年月日 opens a date dialog, and typing an 8-character 郵便番号 fills an empty 住所. 確定 checks the
 * fields, lifts the filter and writes every row back to the file, while ｷｬﾝｾﾙ closes without
 * writing. Results go back through static fields of CaptureForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.Mail;

namespace timecard
{
    public class F_meibo_shousai : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the full member list from meibo.txt; once Load applies its filter, only the edited
        /// member is visible, as row 1.
        /// </summary>
        private Sybase.DataWindow.DataWindowControl dw_meibo_shousai;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button b_close;
        /// <summary>
        /// Replaced with a new TimeCardService at the start of each handler that uses it.
        /// </summary>
        public TimeCardService Utility;
        private System.Windows.Forms.Button b_kakutei;
        /// <summary>
        /// Static, so it is shared by every instance of the form. ItemFocusChanged writes the
        /// column that has just gained focus, and EditChanged reads it to tell whether the postcode
        /// is being typed.
        /// </summary>
        public static string selected_item2;

        public F_meibo_shousai()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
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



		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dw_meibo_shousai = new Sybase.DataWindow.DataWindowControl();
			this.b_kakutei = new System.Windows.Forms.Button();
			this.b_close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// dw_meibo_shousai
			// 
			this.dw_meibo_shousai.DataWindowObject = "d_meibo_shousai";
			this.dw_meibo_shousai.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.dw_meibo_shousai.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
			this.dw_meibo_shousai.Location = new System.Drawing.Point(7, 32);
			this.dw_meibo_shousai.Name = "dw_meibo_shousai";
			this.dw_meibo_shousai.Size = new System.Drawing.Size(581, 247);
			this.dw_meibo_shousai.TabIndex = 0;
			this.dw_meibo_shousai.Text = "dataWindowControl1";
			this.dw_meibo_shousai.ItemFocusChanged += new Sybase.DataWindow.ItemFocusChangedEventHandler(this.dw_meibo_shousai_ItemFocusChanged);
			this.dw_meibo_shousai.EditChanged += new Sybase.DataWindow.EditChangedEventHandler(this.dw_meibo_shousai_EditChanged);
			this.dw_meibo_shousai.Click += new System.EventHandler(this.dw_meibo_shousai_Click);
			this.dw_meibo_shousai.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dw_meibo_shousai_KeyDown);
			// 
			// b_kakutei
			// 
			this.b_kakutei.BackColor = System.Drawing.SystemColors.Control;
			this.b_kakutei.Enabled = false;
			this.b_kakutei.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.b_kakutei.Location = new System.Drawing.Point(414, 4);
			this.b_kakutei.Name = "b_kakutei";
			this.b_kakutei.Size = new System.Drawing.Size(77, 26);
			this.b_kakutei.TabIndex = 1;
			this.b_kakutei.Text = "確定";
			this.b_kakutei.Click += new System.EventHandler(this.button1_Click);
			// 
			// b_close
			// 
			this.b_close.BackColor = System.Drawing.SystemColors.Control;
			this.b_close.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.b_close.Location = new System.Drawing.Point(511, 4);
			this.b_close.Name = "b_close";
			this.b_close.Size = new System.Drawing.Size(77, 26);
			this.b_close.TabIndex = 2;
			this.b_close.Text = "ｷｬﾝｾﾙ";
			this.b_close.Click += new System.EventHandler(this.button2_Click);
			// 
			// F_meibo_shousai
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.ClientSize = new System.Drawing.Size(598, 288);
			this.Controls.Add(this.b_close);
			this.Controls.Add(this.b_kakutei);
			this.Controls.Add(this.dw_meibo_shousai);
			this.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.KeyPreview = true;
			this.Name = "F_meibo_shousai";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ﾕｰｻﾞ登録";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.F_meibo_shousai_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.F_meibo_shousai_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

        private void F_meibo_shousai_Load(object sender, System.EventArgs e)
        {
            // Marks the form as not saved. Only a successful 確定 sets it to 0, so closing by any
            // other path leaves 1 for the caller.
            CaptureForm.rtcode = 1;

            // meibo.txt is made empty at start (file_kakunin), so an empty one gives id 1. A file
            // that cannot be read is reported and the form closes, or 確定 would overwrite every
            // other member with this one alone.
            try
            {
                dw_meibo_shousai.ImportFile(CaptureForm.path_data + "\\meibo.txt", Sybase.DataWindow.FileSaveAsType.Text);
            }
            catch
            {
                MessageBox.Show("名簿ファイル(meibo.txt)が読めません。", "*ERR*");
                Close();
                return;
            }

            if (CaptureForm.tuika_sw == 1)
            {
                // The id is computed before InsertRow and before any filter, so every existing row
                // is searched.
                CaptureForm.id = meibo_id_hatuban();
                dw_meibo_shousai.InsertRow(1);
                dw_meibo_shousai.SetItemDecimal(1, "id", CaptureForm.id);

                // Runs after the new row is inserted at position 1, which has no card id yet, so
                // any match is another member. That member loses the card, so one card id stays on
                // only one row.
                int l_row = dw_meibo_shousai.FindRow("カードid='" + CaptureForm.felica_id + "'", 1, dw_meibo_shousai.RowCount);
                if (l_row > 0)
                {
                    dw_meibo_shousai.SetItemString(l_row, "カードid", "");
                    dw_meibo_shousai.SetItemString(l_row, "カード有無", "なし");
                }

                dw_meibo_shousai.SetItemString(1, "カードid", CaptureForm.felica_id);
                // Any non-empty felica_id compares greater than "", so it gives 有; an empty one
                // gives なし.
                dw_meibo_shousai.SetItemString(1, "カード有無", CaptureForm.felica_id.CompareTo("") > 0 ? "有" : "なし");
            }

            // If ids are unique, this leaves exactly one visible row, which is why the rest of the
            // form always works on row 1.
            dw_meibo_shousai.SetFilter("id=" + CaptureForm.id);
            dw_meibo_shousai.Filter();

            dw_meibo_shousai.Focus();
            dw_meibo_shousai.SetColumn(2);
        }

        private void dw_meibo_shousai_ItemFocusChanged(object sender, Sybase.DataWindow.ItemFocusChangedEventArgs e)
        {
            Utility = new TimeCardService();

            selected_item2 = e.ColumnName;

            // The date is picked in F_input_date rather than typed. The current value seeds
            // CaptureForm.hizuke only if it parses, so the dialog starts on it.
            if (e.ColumnName == "生年月日")
            {
                string l_hizuke;

                if (!dw_meibo_shousai.IsItemNull(1, "生年月日"))
                {
                    l_hizuke = dw_meibo_shousai.GetItemString(1, "生年月日");

                    if (Utility.isdate(l_hizuke))
                    {
                        CaptureForm.hizuke = DateTime.Parse(l_hizuke);
                    }
                }

                F_input_date f_input_date = new F_input_date();
                f_input_date.ShowDialog();

                if (CaptureForm.set_hizuke_sw == 1)
                {
                    dw_meibo_shousai.SetItemString(1, "生年月日", CaptureForm.hizuke.ToShortDateString());
                    b_kakutei.Enabled = true;
                }
                // A set_hizuke_sw of 2 clears the date. Any other value besides 1 leaves the
                // column and 確定 as they were.
                if (CaptureForm.set_hizuke_sw == 2)
                {
                    dw_meibo_shousai.SetItemString(1, "生年月日", "");
                    b_kakutei.Enabled = true;
                }

                // Focus leaves the date column, so entering it again raises this event and reopens
                // the dialog.
                dw_meibo_shousai.SetColumn("転送メールアドレス");
            }
        }

        /// <summary>
        /// Returns the smallest positive id not present in any row. With ids 1, 2 and 4, the search
        /// finds 1 and 2, fails on 3 and returns 3. With no rows it returns 1.
        /// </summary>
        public int meibo_id_hatuban()
        {
            int l_row;
            int ret_id = 0;

            int l_ctr = dw_meibo_shousai.RowCount;

            for (l_row = 1; l_row > 0; )
            {
                ret_id++;
                l_row = dw_meibo_shousai.FindRow("id=" + ret_id.ToString(), 1, l_ctr);
            }

            return ret_id;
        }

        /// <summary>
        /// ｷｬﾝｾﾙ writes nothing, so a row inserted in Load is lost with the form, and rtcode stays
        /// 1.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e)
        {
            CaptureForm.mae_felica_id = "";
            CaptureForm.id = 0;

            Close();
        }

        private void dw_meibo_shousai_Click(object sender, System.EventArgs e)
        {
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            Utility = new TimeCardService();

            string l_mail = "";
            int l_err_sw = 0;

            // Commits the text still in the edit control, or the checks below would read the old
            // value.
            dw_meibo_shousai.AcceptText();

            if (dw_meibo_shousai.IsItemNull(1, "姓"))
            {
                MessageBox.Show("姓が未入力です。","*ERR*");
                dw_meibo_shousai.Focus();
                dw_meibo_shousai.SetRow(1);
                dw_meibo_shousai.SetColumn("姓");
                return;
            }

            if (dw_meibo_shousai.IsItemNull(1, "名"))
            {
                MessageBox.Show("名が未入力です。", "*ERR*");
                dw_meibo_shousai.Focus();
                dw_meibo_shousai.SetRow(1);
                dw_meibo_shousai.SetColumn("名");
                return;
            }

            // The optional columns get empty strings, and 転送有 gets "0", so the saved row has
            // values in place of nulls.
            if (dw_meibo_shousai.IsItemNull(1, "郵便番号"))
            {
                dw_meibo_shousai.SetItemString(1, "郵便番号", "");
            }

            if (dw_meibo_shousai.IsItemNull(1, "住所"))
            {
                dw_meibo_shousai.SetItemString(1, "住所", "");
            }

            if (dw_meibo_shousai.IsItemNull(1, "絞込キー"))
            {
                dw_meibo_shousai.SetItemString(1, "絞込キー", "");
            }

            if (dw_meibo_shousai.IsItemNull(1, "電話"))
            {
                dw_meibo_shousai.SetItemString(1, "電話", "");
            }

            if (dw_meibo_shousai.IsItemNull(1, "転送有"))
            {
                dw_meibo_shousai.SetItemString(1, "転送有", "0");
            }

            if (dw_meibo_shousai.IsItemNull(1, "年令"))
            {
                dw_meibo_shousai.SetItemString(1, "年令", "");
            }

            if (dw_meibo_shousai.IsItemNull(1, "生年月日"))
            {
                dw_meibo_shousai.SetItemString(1, "生年月日", "");
            }

            if (dw_meibo_shousai.IsItemNull(1, "転送メールアドレス"))
            {
                dw_meibo_shousai.SetItemString(1, "転送メールアドレス", "");
            }
            else 
            {
                l_mail = dw_meibo_shousai.GetItemString(1, "転送メールアドレス");
                // A result of 0 from mail_check counts as an invalid address. An empty address is
                // not checked.
                if (Utility.mail_check(l_mail) == 0)
                {
                    l_err_sw = 1;
                }
            }

            if (l_err_sw > 0)
            {
                MessageBox.Show("転送メールアドレスエラー", "*ERR*");
                dw_meibo_shousai.Focus();
                dw_meibo_shousai.SetRow(1);
                dw_meibo_shousai.SetColumn("転送メールアドレス");
                return;
            }

            // Rows hidden by a filter are not written by SaveAs, so the filter is lifted first.
            // Without this, the file would be left holding only this member.
            dw_meibo_shousai.SetFilter("");
            dw_meibo_shousai.Filter();

            dw_meibo_shousai.SaveAs(CaptureForm.path_data + "\\meibo.txt", Sybase.DataWindow.FileSaveAsType.Text, false);

            // Hands the caller the full member count, now that all rows are visible again.
            CaptureForm.meibo_ctr = dw_meibo_shousai.RowCount;

            b_kakutei.Enabled = false;

            Utility.kakunin_msg_hyouji("確定完了");
            Fwait f = new Fwait();
            f.ShowDialog();

            // Set only after the file was written, which tells the caller the save succeeded.
            CaptureForm.rtcode = 0;

            Close();
        }

        /// <summary>
        /// Any keystroke in the grid makes 確定 available.
        /// </summary>
        private void dw_meibo_shousai_EditChanged(object sender, Sybase.DataWindow.EditChangedEventArgs e)
        {
            b_kakutei.Enabled = true;

            Utility = new TimeCardService();
            b_kakutei.Enabled = true;

            if (selected_item2 == "郵便番号")
            {
                string l_yuubin = "";
                string l_juusho = "";

                // Commits the partly typed postcode so GetItemString returns what is on screen.
                dw_meibo_shousai.AcceptText();

                if (!dw_meibo_shousai.IsItemNull(1, "住所"))
                {
                    l_juusho = dw_meibo_shousai.GetItemString(1, "住所");
                }

                // The lookup runs only while 住所 is empty, so an address already entered is never
                // overwritten.
                if (!dw_meibo_shousai.IsItemNull(1, selected_item2) && l_juusho == "")
                {
                    l_yuubin = dw_meibo_shousai.GetItemString(1, selected_item2);

                    if (l_yuubin.Length == 8)
                    {
                        // get_juusho returns 0 on success and delivers the address through the ref
                        // parameter. On any other result, 住所 stays empty.
                        if (Utility.get_juusho(l_yuubin, ref l_juusho) == 0)
                        {
                            dw_meibo_shousai.SetItemString(1, "住所", l_juusho);
                        }
                    }
                }
            }
        }

        private void F_meibo_shousai_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private void dw_meibo_shousai_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

    }
}
