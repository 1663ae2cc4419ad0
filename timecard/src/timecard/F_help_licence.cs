/*
 * Read-only dialog that fills its labels from CaptureForm's static fields when it loads. It closes
 * on 閉じる, or on Esc through CancelButton.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace timecard
{
	/// <summary>
	/// プロダクトID. Shows the registered product ID (CaptureForm.product_id), the ID of this
	/// installation sent with it (CaptureForm.unique_id), the licence type and the version.
	/// Nothing is changed here.
	/// </summary>
	public class F_help_licence : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label l_product_id;
		private System.Windows.Forms.Label l_unique_id;
		private System.Windows.Forms.Label l_version;
		private System.Windows.Forms.Button b_close;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public F_help_licence()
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
			this.l_product_id = new System.Windows.Forms.Label();
			this.l_unique_id = new System.Windows.Forms.Label();
			this.l_version = new System.Windows.Forms.Label();
			this.b_close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "プロダクトID";
			// 
			// l_product_id
			// 
			this.l_product_id.BackColor = System.Drawing.SystemColors.Window;
			this.l_product_id.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.l_product_id.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.l_product_id.Location = new System.Drawing.Point(136, 20);
			this.l_product_id.Name = "l_product_id";
			this.l_product_id.Size = new System.Drawing.Size(312, 24);
			this.l_product_id.TabIndex = 2;
			this.l_product_id.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.Location = new System.Drawing.Point(16, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 20);
			this.label2.TabIndex = 3;
			this.label2.Text = "ユニークID";
			// 
			// l_unique_id
			// 
			this.l_unique_id.BackColor = System.Drawing.SystemColors.Window;
			this.l_unique_id.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.l_unique_id.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.l_unique_id.Location = new System.Drawing.Point(136, 56);
			this.l_unique_id.Name = "l_unique_id";
			this.l_unique_id.Size = new System.Drawing.Size(312, 24);
			this.l_unique_id.TabIndex = 4;
			this.l_unique_id.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// l_version
			// 
			this.l_version.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.l_version.Location = new System.Drawing.Point(16, 96);
			this.l_version.Name = "l_version";
			this.l_version.Size = new System.Drawing.Size(432, 20);
			this.l_version.TabIndex = 5;
			// 
			// b_close
			// 
			this.b_close.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_close.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_close.Location = new System.Drawing.Point(168, 132);
			this.b_close.Name = "b_close";
			this.b_close.Size = new System.Drawing.Size(128, 32);
			this.b_close.TabIndex = 0;
			this.b_close.Text = "閉じる";
			this.b_close.Click += new System.EventHandler(this.b_close_Click);
			// 
			// F_help_licence
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.PaleTurquoise;
			this.CancelButton = this.b_close;
			this.ClientSize = new System.Drawing.Size(464, 180);
			this.Controls.Add(this.b_close);
			this.Controls.Add(this.l_version);
			this.Controls.Add(this.l_unique_id);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.l_product_id);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "F_help_licence";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "プロダクトID";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.F_help_licence_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void F_help_licence_Load(object sender, System.EventArgs e)
		{
			// The values are read once at load, so a change to CaptureForm while the dialog is
			// open is not shown.
			l_product_id.Text = CaptureForm.product_id;
			l_unique_id.Text = CaptureForm.unique_id;
			// The licence type and the version are separated by a single space after the fixed
			// product title.
			l_version.Text = "タイムカード★写真deチェック　" + CaptureForm.licence_type + " " + CaptureForm.version;
		}

		private void b_close_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
