/*
 * Edits the mail signature and whether it is attached, keeping the CaptureForm static fields and
 * the registry in step. Load copies the current values into the controls. 確定 writes them to the
 * static fields first and then to the registry, and 閉じる leaves both untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace timecard
{
	/// <summary>
	/// メール署名設定. Edits CaptureForm.shomei (the signature text) and CaptureForm.shomei_ok
	/// ("1" to add it to mails, "0" not to) and saves them under the registry values "shomei" and
	/// "shomei_ok" of CaptureForm.reg_name, where kaisi_shori reads them.
	/// </summary>
	public class F_shomei : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tb_shomei;
		private System.Windows.Forms.CheckBox cb_shomei_ok;
		private System.Windows.Forms.Button b_kakutei;
		private System.Windows.Forms.Button b_close;
		public TimeCardService Utility;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public F_shomei()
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
			this.tb_shomei = new System.Windows.Forms.TextBox();
			this.cb_shomei_ok = new System.Windows.Forms.CheckBox();
			this.b_kakutei = new System.Windows.Forms.Button();
			this.b_close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(16, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(448, 20);
			this.label1.TabIndex = 4;
			this.label1.Text = "メールの署名";
			// 
			// tb_shomei
			// 
			this.tb_shomei.AcceptsReturn = true;
			this.tb_shomei.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb_shomei.Location = new System.Drawing.Point(16, 36);
			this.tb_shomei.Multiline = true;
			this.tb_shomei.Name = "tb_shomei";
			this.tb_shomei.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tb_shomei.Size = new System.Drawing.Size(448, 120);
			this.tb_shomei.TabIndex = 0;
			// 
			// cb_shomei_ok
			// 
			this.cb_shomei_ok.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.cb_shomei_ok.Location = new System.Drawing.Point(16, 164);
			this.cb_shomei_ok.Name = "cb_shomei_ok";
			this.cb_shomei_ok.Size = new System.Drawing.Size(448, 24);
			this.cb_shomei_ok.TabIndex = 1;
			this.cb_shomei_ok.Text = "メールに署名を付ける";
			// 
			// b_kakutei
			// 
			this.b_kakutei.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_kakutei.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_kakutei.Location = new System.Drawing.Point(88, 200);
			this.b_kakutei.Name = "b_kakutei";
			this.b_kakutei.Size = new System.Drawing.Size(136, 32);
			this.b_kakutei.TabIndex = 2;
			this.b_kakutei.Text = "確定 (F1)";
			this.b_kakutei.Click += new System.EventHandler(this.b_kakutei_Click);
			// 
			// b_close
			// 
			this.b_close.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_close.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_close.Location = new System.Drawing.Point(256, 200);
			this.b_close.Name = "b_close";
			this.b_close.Size = new System.Drawing.Size(136, 32);
			this.b_close.TabIndex = 3;
			this.b_close.Text = "閉じる (Esc)";
			this.b_close.Click += new System.EventHandler(this.b_close_Click);
			// 
			// F_shomei
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.PaleTurquoise;
			this.ClientSize = new System.Drawing.Size(480, 248);
			this.Controls.Add(this.b_close);
			this.Controls.Add(this.b_kakutei);
			this.Controls.Add(this.cb_shomei_ok);
			this.Controls.Add(this.tb_shomei);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "F_shomei";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "メール署名設定";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.F_shomei_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.F_shomei_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void F_shomei_Load(object sender, System.EventArgs e)
		{
			tb_shomei.Text = CaptureForm.shomei;
			// Any value other than "1", including null or empty, shows the box unchecked.
			cb_shomei_ok.Checked = CaptureForm.shomei_ok == "1";
		}

		private void b_kakutei_Click(object sender, System.EventArgs e)
		{
			Utility = new TimeCardService();
			CaptureForm.shomei = tb_shomei.Text;
			// The fields change before saving, so they hold the new values for this session even
			// if a registry write fails.
			CaptureForm.shomei_ok = cb_shomei_ok.Checked ? "1" : "0";
			// The || stops at the first failure, so if shomei cannot be saved, shomei_ok is not
			// written and the form stays open.
			if (!Utility.set_registory(CaptureForm.reg_name, "shomei", CaptureForm.shomei) ||
				!Utility.set_registory(CaptureForm.reg_name, "shomei_ok", CaptureForm.shomei_ok))
			{
				MessageBox.Show("署名を保存できませんでした。", "*ERR*");
				return;
			}
			Utility.kakunin_msg_hyouji("確定完了");
			Close();
		}

		private void b_close_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void F_shomei_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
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
