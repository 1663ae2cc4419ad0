/*
 * Loads the calculation rules from CaptureForm into checkboxes, time boxes and a minutes list. 確定
 * checks all four times, including those whose switch is off, before writing anything back, so a
 * bad box changes nothing. It then saves and recalculates, and closes only when the save
 * succeeded. With KeyPreview on, F1 and Esc reach the form before the focused control and press 確定
 * and 閉じる.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace timecard
{
	/// <summary>
	/// 経過時間計算条件. Shows and edits the rules held in CaptureForm: the fixed start
	/// (kaisi_jikan, kaisi_jikan_sw), the fixed end (owari_jikan, owari_jikan_sw), the break
	/// (kyuukei_kaisi, kyuukei_owari, kyuukei_sw) and the rounding unit (tanni in seconds,
	/// tanni_sw). A switch is "1" when on and "0" when off. 確定 stores them with
	/// CaptureForm.set_registory() and turns them into seconds with CaptureForm.set_jikan().
	/// </summary>
	public class F_keisan_jouken : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox cb_kaisi;
		private System.Windows.Forms.CheckBox cb_owari;
		private System.Windows.Forms.CheckBox cb_kyuukei;
		private System.Windows.Forms.CheckBox cb_tanni;
		private System.Windows.Forms.TextBox tb_kaisi;
		private System.Windows.Forms.TextBox tb_owari;
		private System.Windows.Forms.TextBox tb_kyuukei_kaisi;
		private System.Windows.Forms.TextBox tb_kyuukei_owari;
		private System.Windows.Forms.ComboBox cbx_tanni;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button b_kakutei;
		private System.Windows.Forms.Button b_close;
		/// <summary>
		/// Set only after a successful 確定, to show the 確定完了 message.
		/// </summary>
		public TimeCardService Utility;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public F_keisan_jouken()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.cb_kaisi = new System.Windows.Forms.CheckBox();
			this.cb_owari = new System.Windows.Forms.CheckBox();
			this.cb_kyuukei = new System.Windows.Forms.CheckBox();
			this.cb_tanni = new System.Windows.Forms.CheckBox();
			this.tb_kaisi = new System.Windows.Forms.TextBox();
			this.tb_owari = new System.Windows.Forms.TextBox();
			this.tb_kyuukei_kaisi = new System.Windows.Forms.TextBox();
			this.tb_kyuukei_owari = new System.Windows.Forms.TextBox();
			this.cbx_tanni = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.b_kakutei = new System.Windows.Forms.Button();
			this.b_close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cb_kaisi
			// 
			this.cb_kaisi.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.cb_kaisi.Location = new System.Drawing.Point(24, 24);
			this.cb_kaisi.Name = "cb_kaisi";
			this.cb_kaisi.Size = new System.Drawing.Size(128, 24);
			this.cb_kaisi.TabIndex = 0;
			this.cb_kaisi.Text = "始業時刻";
			// 
			// tb_kaisi
			// 
			this.tb_kaisi.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb_kaisi.Location = new System.Drawing.Point(160, 24);
			this.tb_kaisi.MaxLength = 5;
			this.tb_kaisi.Name = "tb_kaisi";
			this.tb_kaisi.Size = new System.Drawing.Size(64, 23);
			this.tb_kaisi.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(232, 28);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(352, 20);
			this.label1.TabIndex = 12;
			this.label1.Text = "より前の出勤は始業時刻から計算します";
			// 
			// cb_owari
			// 
			this.cb_owari.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.cb_owari.Location = new System.Drawing.Point(24, 64);
			this.cb_owari.Name = "cb_owari";
			this.cb_owari.Size = new System.Drawing.Size(128, 24);
			this.cb_owari.TabIndex = 2;
			this.cb_owari.Text = "終業時刻";
			// 
			// tb_owari
			// 
			this.tb_owari.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb_owari.Location = new System.Drawing.Point(160, 64);
			this.tb_owari.MaxLength = 5;
			this.tb_owari.Name = "tb_owari";
			this.tb_owari.Size = new System.Drawing.Size(64, 23);
			this.tb_owari.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.Location = new System.Drawing.Point(232, 68);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(352, 20);
			this.label2.TabIndex = 13;
			this.label2.Text = "より後の退勤は終業時刻までで計算します";
			// 
			// cb_kyuukei
			// 
			this.cb_kyuukei.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.cb_kyuukei.Location = new System.Drawing.Point(24, 104);
			this.cb_kyuukei.Name = "cb_kyuukei";
			this.cb_kyuukei.Size = new System.Drawing.Size(128, 24);
			this.cb_kyuukei.TabIndex = 4;
			this.cb_kyuukei.Text = "休憩時間";
			// 
			// tb_kyuukei_kaisi
			// 
			this.tb_kyuukei_kaisi.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb_kyuukei_kaisi.Location = new System.Drawing.Point(160, 104);
			this.tb_kyuukei_kaisi.MaxLength = 5;
			this.tb_kyuukei_kaisi.Name = "tb_kyuukei_kaisi";
			this.tb_kyuukei_kaisi.Size = new System.Drawing.Size(64, 23);
			this.tb_kyuukei_kaisi.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.Location = new System.Drawing.Point(228, 108);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 20);
			this.label3.TabIndex = 14;
			this.label3.Text = "～";
			// 
			// tb_kyuukei_owari
			// 
			this.tb_kyuukei_owari.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb_kyuukei_owari.Location = new System.Drawing.Point(256, 104);
			this.tb_kyuukei_owari.MaxLength = 5;
			this.tb_kyuukei_owari.Name = "tb_kyuukei_owari";
			this.tb_kyuukei_owari.Size = new System.Drawing.Size(64, 23);
			this.tb_kyuukei_owari.TabIndex = 6;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label4.Location = new System.Drawing.Point(328, 108);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(256, 20);
			this.label4.TabIndex = 15;
			this.label4.Text = "を経過時間から差し引きます";
			// 
			// cb_tanni
			// 
			this.cb_tanni.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.cb_tanni.Location = new System.Drawing.Point(24, 144);
			this.cb_tanni.Name = "cb_tanni";
			this.cb_tanni.Size = new System.Drawing.Size(128, 24);
			this.cb_tanni.TabIndex = 7;
			this.cb_tanni.Text = "計算単位";
			// 
			// cbx_tanni
			// 
			this.cbx_tanni.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbx_tanni.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.cbx_tanni.Items.AddRange(new object[] {
														   "1",
														   "5",
														   "10",
														   "15",
														   "30",
														   "60"});
			this.cbx_tanni.Location = new System.Drawing.Point(160, 144);
			this.cbx_tanni.Name = "cbx_tanni";
			this.cbx_tanni.Size = new System.Drawing.Size(64, 24);
			this.cbx_tanni.TabIndex = 8;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label5.Location = new System.Drawing.Point(232, 148);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(352, 20);
			this.label5.TabIndex = 16;
			this.label5.Text = "分（開始は切上げ、終了は切捨てます）";
			// 
			// b_kakutei
			// 
			this.b_kakutei.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_kakutei.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_kakutei.Location = new System.Drawing.Point(160, 196);
			this.b_kakutei.Name = "b_kakutei";
			this.b_kakutei.Size = new System.Drawing.Size(136, 32);
			this.b_kakutei.TabIndex = 9;
			this.b_kakutei.Text = "確定 (F1)";
			this.b_kakutei.Click += new System.EventHandler(this.b_kakutei_Click);
			// 
			// b_close
			// 
			this.b_close.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_close.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_close.Location = new System.Drawing.Point(312, 196);
			this.b_close.Name = "b_close";
			this.b_close.Size = new System.Drawing.Size(136, 32);
			this.b_close.TabIndex = 10;
			this.b_close.Text = "閉じる (Esc)";
			this.b_close.Click += new System.EventHandler(this.b_close_Click);
			// 
			// F_keisan_jouken
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.PaleTurquoise;
			this.ClientSize = new System.Drawing.Size(600, 248);
			this.Controls.Add(this.b_close);
			this.Controls.Add(this.b_kakutei);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.cbx_tanni);
			this.Controls.Add(this.cb_tanni);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.tb_kyuukei_owari);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tb_kyuukei_kaisi);
			this.Controls.Add(this.cb_kyuukei);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tb_owari);
			this.Controls.Add(this.cb_owari);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tb_kaisi);
			this.Controls.Add(this.cb_kaisi);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "F_keisan_jouken";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "経過時間計算条件";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.F_keisan_jouken_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.F_keisan_jouken_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void F_keisan_jouken_Load(object sender, System.EventArgs e)
		{
			cb_kaisi.Checked = CaptureForm.kaisi_jikan_sw == "1";
			cb_owari.Checked = CaptureForm.owari_jikan_sw == "1";
			cb_kyuukei.Checked = CaptureForm.kyuukei_sw == "1";
			cb_tanni.Checked = CaptureForm.tanni_sw == "1";
			// Shown in 24-hour form with a leading zero, so 9:05 appears as "09:05".
			tb_kaisi.Text = CaptureForm.kaisi_jikan.ToString("HH:mm");
			tb_owari.Text = CaptureForm.owari_jikan.ToString("HH:mm");
			tb_kyuukei_kaisi.Text = CaptureForm.kyuukei_kaisi.ToString("HH:mm");
			tb_kyuukei_owari.Text = CaptureForm.kyuukei_owari.ToString("HH:mm");

			// tanni is held in seconds and shown in minutes. A unit not in the list is added.
			string wk_tanni = (CaptureForm.tanni > 59 ? CaptureForm.tanni / 60 : 30).ToString();
			if (!cbx_tanni.Items.Contains(wk_tanni))
			{
				cbx_tanni.Items.Add(wk_tanni);
			}
			cbx_tanni.SelectedItem = wk_tanni;
		}

		/// <summary>
		/// Reads "H:mm" from the box as today's date at that time, as get_registory does with the
		/// stored "HH:mm:ss". An unreadable time is reported and the box gets the focus.
		/// </summary>
		private bool jikan_check(TextBox tb, ref DateTime wk_jikan)
		{
			TimeSpan ts;
			// The ':' check refuses "9", which TryParse would read as 9 days. Ticks >= 0 refuses
			// "-1:00", and TotalHours < 24 refuses "24:00", while "9:00" gives 9 hours.
			if (TimeSpan.TryParse(tb.Text.Trim(), out ts) && ts.Ticks >= 0 && ts.TotalHours < 24 && tb.Text.IndexOf(':') > 0)
			{
				wk_jikan = DateTime.Today + ts;
				return true;
			}
			MessageBox.Show("時刻は 9:00 のように入力してください。", "*ERR*");
			tb.Focus();
			return false;
		}

		private void b_kakutei_Click(object sender, System.EventArgs e)
		{
			DateTime wk_kaisi = DateTime.Today, wk_owari = DateTime.Today;
			DateTime wk_kyuukei_kaisi = DateTime.Today, wk_kyuukei_owari = DateTime.Today;

			// The || stops at the first bad box, so only one message is shown and that box keeps
			// the focus.
			if (!jikan_check(tb_kaisi, ref wk_kaisi) || !jikan_check(tb_owari, ref wk_owari) ||
				!jikan_check(tb_kyuukei_kaisi, ref wk_kyuukei_kaisi) || !jikan_check(tb_kyuukei_owari, ref wk_kyuukei_owari))
			{
				return;
			}
			// The break is subtracted only when it starts before it ends.
			if (cb_kyuukei.Checked && wk_kyuukei_kaisi >= wk_kyuukei_owari)
			{
				MessageBox.Show("休憩の終了時刻は開始時刻より後にしてください。", "*ERR*");
				tb_kyuukei_owari.Focus();
				return;
			}

			CaptureForm.kaisi_jikan = wk_kaisi;
			CaptureForm.owari_jikan = wk_owari;
			CaptureForm.kyuukei_kaisi = wk_kyuukei_kaisi;
			CaptureForm.kyuukei_owari = wk_kyuukei_owari;
			// Minutes are turned back into seconds: "15" gives 900.
			CaptureForm.tanni = int.Parse(cbx_tanni.SelectedItem.ToString()) * 60;
			CaptureForm.kaisi_jikan_sw = cb_kaisi.Checked ? "1" : "0";
			CaptureForm.owari_jikan_sw = cb_owari.Checked ? "1" : "0";
			CaptureForm.kyuukei_sw = cb_kyuukei.Checked ? "1" : "0";
			CaptureForm.tanni_sw = cb_tanni.Checked ? "1" : "0";

			// The rules are stored, then turned into seconds. They take effect at once even if
			// the registry write fails, for example without the right to write to the key.
			bool wk_ok = true;
			try
			{
				CaptureForm.set_registory();
			}
			catch
			{
				wk_ok = false;
			}
			CaptureForm.set_jikan();
			if (!wk_ok)
			{
				MessageBox.Show("計算条件を保存できませんでした。", "*ERR*");
				// The form stays open, so the rules can be confirmed again.
				return;
			}

			Utility = new TimeCardService();
			Utility.kakunin_msg_hyouji("確定完了");
			Close();
		}

		private void b_close_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void F_keisan_jouken_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				b_kakutei.PerformClick();
			}
			if (e.KeyCode == Keys.Escape)
			{
				b_close.PerformClick();
			}
		}
	}
}
