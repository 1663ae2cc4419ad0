/*
 * Lets the user edit the homecoming mail layout and watch it filled in as they type. Load reads
 * maillayout1 under CaptureForm.reg_name, writes the default back when it cannot be read, and then
 * shows it. Every edit reruns preview, and 確定 stores the text as typed. Load creates Utility and
 * 確定 reuses it, so Load must run first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace timecard
{
	/// <summary>
	/// 帰宅報告メールの文面. Edits the layout kept in the registry value "maillayout1", which
	/// TimeCardService.mail_data_read fills in: @u name, @Y year, @M month, @D day, @h hour,
	/// @m minute, @s second. The preview fills it in for CaptureForm.user_name and the current
	/// time, as mail_data_read does (commas become "，"). A missing layout is stored with the
	/// default text when the form opens, so the mail never goes out empty.
	/// </summary>
	public class F_mail : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tb_layout;
		private System.Windows.Forms.TextBox tb_preview;
		private System.Windows.Forms.Button b_kakutei;
		private System.Windows.Forms.Button b_close;
		public TimeCardService Utility;
		public static string default_layout = "@uさんは@Y年@M月@D日 @h時@m分に帰宅しました。";
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public F_mail()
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tb_layout = new System.Windows.Forms.TextBox();
			this.tb_preview = new System.Windows.Forms.TextBox();
			this.b_kakutei = new System.Windows.Forms.Button();
			this.b_close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(16, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(528, 20);
			this.label1.TabIndex = 4;
			this.label1.Text = "帰宅報告メールの文面";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.Location = new System.Drawing.Point(16, 36);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(528, 20);
			this.label2.TabIndex = 5;
			this.label2.Text = "@u：氏名　@Y：年　@M：月　@D：日　@h：時　@m：分　@s：秒";
			// 
			// tb_layout
			// 
			this.tb_layout.AcceptsReturn = true;
			this.tb_layout.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb_layout.Location = new System.Drawing.Point(16, 60);
			this.tb_layout.Multiline = true;
			this.tb_layout.Name = "tb_layout";
			this.tb_layout.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tb_layout.Size = new System.Drawing.Size(528, 96);
			this.tb_layout.TabIndex = 0;
			this.tb_layout.TextChanged += new System.EventHandler(this.tb_layout_TextChanged);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.Location = new System.Drawing.Point(16, 168);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(528, 20);
			this.label3.TabIndex = 6;
			this.label3.Text = "プレビュー";
			// 
			// tb_preview
			// 
			this.tb_preview.BackColor = System.Drawing.SystemColors.Window;
			this.tb_preview.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb_preview.Location = new System.Drawing.Point(16, 192);
			this.tb_preview.Multiline = true;
			this.tb_preview.Name = "tb_preview";
			this.tb_preview.ReadOnly = true;
			this.tb_preview.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tb_preview.Size = new System.Drawing.Size(528, 96);
			this.tb_preview.TabIndex = 3;
			this.tb_preview.TabStop = false;
			// 
			// b_kakutei
			// 
			this.b_kakutei.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_kakutei.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_kakutei.Location = new System.Drawing.Point(128, 304);
			this.b_kakutei.Name = "b_kakutei";
			this.b_kakutei.Size = new System.Drawing.Size(136, 32);
			this.b_kakutei.TabIndex = 1;
			this.b_kakutei.Text = "確定 (F1)";
			this.b_kakutei.Click += new System.EventHandler(this.b_kakutei_Click);
			// 
			// b_close
			// 
			this.b_close.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_close.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_close.Location = new System.Drawing.Point(296, 304);
			this.b_close.Name = "b_close";
			this.b_close.Size = new System.Drawing.Size(136, 32);
			this.b_close.TabIndex = 2;
			this.b_close.Text = "閉じる (Esc)";
			this.b_close.Click += new System.EventHandler(this.b_close_Click);
			// 
			// F_mail
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.PaleTurquoise;
			this.ClientSize = new System.Drawing.Size(560, 352);
			this.Controls.Add(this.b_close);
			this.Controls.Add(this.b_kakutei);
			this.Controls.Add(this.tb_preview);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tb_layout);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "F_mail";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "帰宅報告メール設定";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.F_mail_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.F_mail_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void F_mail_Load(object sender, System.EventArgs e)
		{
			string wk_layout = "";
			Utility = new TimeCardService();
			// A false return counts as no layout, and the default is saved at once, so the value
			// exists even if the user closes without 確定.
			if (Utility.get_registory(CaptureForm.reg_name, "maillayout1", ref wk_layout) == false)
			{
				wk_layout = default_layout;
				Utility.set_registory(CaptureForm.reg_name, "maillayout1", wk_layout);
			}
			tb_layout.Text = wk_layout;
			preview();
		}

		/// <summary>
		/// Fills the layout in the same way as TimeCardService.mail_data_read.
		/// </summary>
		private void preview()
		{
			DateTime t = DateTime.Now;
			// Commas are replaced before user_name is inserted, so a comma inside the name stays a
			// comma.
			string wk_msg = tb_layout.Text.Replace(",", "，");
			// Replacements are case-sensitive, so @M is the month and @m the minute; numbers are
			// not padded, so 9:05 gives 9 for @h and 5 for @m.
			wk_msg = wk_msg.Replace("@u", CaptureForm.user_name);
			wk_msg = wk_msg.Replace("@Y", t.Year.ToString());
			wk_msg = wk_msg.Replace("@M", t.Month.ToString());
			wk_msg = wk_msg.Replace("@D", t.Day.ToString());
			wk_msg = wk_msg.Replace("@h", t.Hour.ToString());
			wk_msg = wk_msg.Replace("@m", t.Minute.ToString());
			wk_msg = wk_msg.Replace("@s", t.Second.ToString());
			tb_preview.Text = wk_msg;
		}

		/// <summary>
		/// Also fires when Load sets the text, and each run reads the clock anew.
		/// </summary>
		private void tb_layout_TextChanged(object sender, System.EventArgs e)
		{
			preview();
		}

		private void b_kakutei_Click(object sender, System.EventArgs e)
		{
			// A layout of only spaces or line breaks is refused. Otherwise the text is saved
			// exactly as typed, commas included, because commas are only replaced when it is
			// filled in.
			if (tb_layout.Text.Trim() == "")
			{
				MessageBox.Show("文面を入力してください。", "*ERR*");
				tb_layout.Focus();
				return;
			}
			if (Utility.set_registory(CaptureForm.reg_name, "maillayout1", tb_layout.Text) == false)
			{
				MessageBox.Show("文面を保存できませんでした。", "*ERR*");
				return;
			}
			Utility.kakunin_msg_hyouji("確定完了");
			Close();
		}

		private void b_close_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void F_mail_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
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
