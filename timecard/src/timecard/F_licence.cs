/*
 * Shows one dialog that either registers a product ID or confirms giving a licence up. Load
 * switches the texts and read-only fields according to CaptureForm.shori_type. Results travel
 * through static fields of CaptureForm rather than a return value: Load seeds rtcode and the name,
 * OK overwrites user_name, licence_status, product_id and licence_type, and the caller reads
 * rtcode after the form closes. KeyPreview lets F1 and Esc reach the buttons even while a text box
 * has focus.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace timecard
{
	/// <summary>
	/// ライセンス登録 / 放棄, chosen by CaptureForm.shori_type. For "ﾗｲｾﾝｽ登録" the product ID is
	/// checked with TimeCardService.decode_product_id and sent with check_licence. The answer
	/// comes back in CaptureForm.rtcode: 0 only when the licence came back 製品版, 1 otherwise.
	/// For "ﾗｲｾﾝｽ放棄" the confirmation gives 0 and cancel gives 1.
	/// </summary>
	public class F_licence : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label l_msg;
		private System.Windows.Forms.Label l_pid;
		private System.Windows.Forms.Label l_name;
		private System.Windows.Forms.TextBox tb_pid;
		private System.Windows.Forms.TextBox tb_name;
		private System.Windows.Forms.Button b_ok;
		private System.Windows.Forms.Button b_esc;
		public TimeCardService Utility;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public F_licence()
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
			this.l_msg = new System.Windows.Forms.Label();
			this.l_pid = new System.Windows.Forms.Label();
			this.l_name = new System.Windows.Forms.Label();
			this.tb_pid = new System.Windows.Forms.TextBox();
			this.tb_name = new System.Windows.Forms.TextBox();
			this.b_ok = new System.Windows.Forms.Button();
			this.b_esc = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// l_msg
			// 
			this.l_msg.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.l_msg.Location = new System.Drawing.Point(16, 16);
			this.l_msg.Name = "l_msg";
			this.l_msg.Size = new System.Drawing.Size(448, 40);
			this.l_msg.TabIndex = 6;
			this.l_msg.Text = "ご購入いただいたプロダクトIDを入力してください。";
			// 
			// l_pid
			// 
			this.l_pid.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.l_pid.Location = new System.Drawing.Point(16, 68);
			this.l_pid.Name = "l_pid";
			this.l_pid.Size = new System.Drawing.Size(104, 20);
			this.l_pid.TabIndex = 4;
			this.l_pid.Text = "プロダクトID";
			// 
			// tb_pid
			// 
			this.tb_pid.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.tb_pid.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb_pid.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.tb_pid.Location = new System.Drawing.Point(128, 64);
			this.tb_pid.MaxLength = 40;
			this.tb_pid.Name = "tb_pid";
			this.tb_pid.Size = new System.Drawing.Size(336, 23);
			this.tb_pid.TabIndex = 0;
			// 
			// l_name
			// 
			this.l_name.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.l_name.Location = new System.Drawing.Point(16, 104);
			this.l_name.Name = "l_name";
			this.l_name.Size = new System.Drawing.Size(104, 20);
			this.l_name.TabIndex = 5;
			this.l_name.Text = "使用者名";
			// 
			// tb_name
			// 
			this.tb_name.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tb_name.Location = new System.Drawing.Point(128, 100);
			this.tb_name.MaxLength = 50;
			this.tb_name.Name = "tb_name";
			this.tb_name.Size = new System.Drawing.Size(336, 23);
			this.tb_name.TabIndex = 1;
			// 
			// b_ok
			// 
			this.b_ok.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_ok.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_ok.Location = new System.Drawing.Point(96, 144);
			this.b_ok.Name = "b_ok";
			this.b_ok.Size = new System.Drawing.Size(136, 32);
			this.b_ok.TabIndex = 2;
			this.b_ok.Text = "登録 (F1)";
			this.b_ok.Click += new System.EventHandler(this.b_ok_Click);
			// 
			// b_esc
			// 
			this.b_esc.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_esc.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_esc.Location = new System.Drawing.Point(248, 144);
			this.b_esc.Name = "b_esc";
			this.b_esc.Size = new System.Drawing.Size(136, 32);
			this.b_esc.TabIndex = 3;
			this.b_esc.Text = "ｷｬﾝｾﾙ (Esc)";
			this.b_esc.Click += new System.EventHandler(this.b_esc_Click);
			// 
			// F_licence
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.PaleTurquoise;
			this.ClientSize = new System.Drawing.Size(480, 192);
			this.Controls.Add(this.b_esc);
			this.Controls.Add(this.b_ok);
			this.Controls.Add(this.tb_name);
			this.Controls.Add(this.l_name);
			this.Controls.Add(this.tb_pid);
			this.Controls.Add(this.l_pid);
			this.Controls.Add(this.l_msg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "F_licence";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ライセンス登録";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.F_licence_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.F_licence_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void F_licence_Load(object sender, System.EventArgs e)
		{
			// Closing the window any other way than through a successful OK counts as cancel.
			CaptureForm.rtcode = 1;
			// Prefills the name CaptureForm already holds, so OK keeps it unless the user edits
			// it.
			tb_name.Text = CaptureForm.user_name;

			if (CaptureForm.shori_type == "ﾗｲｾﾝｽ放棄")
			{
				this.Text = "ライセンス放棄";
				l_msg.Text = "ライセンスを放棄します。よろしいですか？";
				tb_pid.Text = CaptureForm.product_id;
				// In 放棄 mode both fields only display the current values, and OK confirms without
				// checking anything.
				tb_pid.ReadOnly = true;
				tb_name.ReadOnly = true;
				b_ok.Text = "放棄 (F1)";
			}
		}

		private void b_ok_Click(object sender, System.EventArgs e)
		{
			if (CaptureForm.shori_type == "ﾗｲｾﾝｽ放棄")
			{
				CaptureForm.rtcode = 0;
				Close();
				return;
			}

			Utility = new TimeCardService();
			// CharacterCasing already uppercases typed text, and Trim drops stray spaces, so " abc
			// " is checked as "ABC".
			string wk_pid = tb_pid.Text.Trim().ToUpper();
			// An empty or undecodable ID stops here before anything is stored or sent, and rtcode
			// stays 1.
			if (wk_pid == "" || Utility.decode_product_id(CaptureForm.licence_key, wk_pid) != 0)
			{
				MessageBox.Show("プロダクトIDが正しくありません。", "*ERR*");
				tb_pid.Focus();
				return;
			}

			// The user name goes with the product ID, and is kept under "name" as
			// kaisi_shori reads it.
			CaptureForm.user_name = tb_name.Text.Trim();
			Utility.set_registory(CaptureForm.reg_name, "name", CaptureForm.user_name);

			// licence_status is passed by ref and copied back whatever the outcome; wk_type starts
			// as 体験版, so only check_licence can turn it into 製品版.
			string wk_status = CaptureForm.licence_status;
			string wk_type = "体験版";
			Cursor = Cursors.WaitCursor;
			int wk_ret = Utility.check_licence(wk_pid, CaptureForm.unique_id, CaptureForm.user_name, CaptureForm.version, ref wk_status, ref wk_type);
			Cursor = Cursors.Default;
			CaptureForm.licence_status = wk_status;

			// Only this branch sets rtcode to 0 and records the ID; any other result leaves the
			// dialog open to retry or cancel.
			if (wk_type == "製品版")
			{
				CaptureForm.product_id = wk_pid;
				CaptureForm.licence_type = wk_type;
				CaptureForm.rtcode = 0;
				MessageBox.Show("ライセンス登録が完了しました。", "確認");
				Close();
				return;
			}
			// check_licence reports its own refusals. Returning 1 means the server was not reached.
			if (wk_ret == 1)
			{
				MessageBox.Show("ライセンスサーバに接続できませんでした。インターネット接続を確認してください。", "*ERR*");
			}
		}

		private void b_esc_Click(object sender, System.EventArgs e)
		{
			CaptureForm.rtcode = 1;
			Close();
		}

		private void F_licence_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				b_ok.PerformClick();
			}
			if (e.KeyCode == Keys.Escape)
			{
				b_esc.PerformClick();
			}
		}
	}
}
