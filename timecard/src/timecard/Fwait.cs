using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace timecard
{
	/// <summary>
	/// Shows CaptureForm.kakunin_msg and closes itself after about a second. Callers use it as a
	/// confirmation ("確定完了") and as a short pause. The same instance may be shown again with
	/// ShowDialog: the message and the timer are renewed each time the form becomes visible.
	/// </summary>
	public class Fwait : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label l_msg;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components = null;

		public Fwait()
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
			this.components = new System.ComponentModel.Container();
			this.l_msg = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// l_msg
			// 
			this.l_msg.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.l_msg.Location = new System.Drawing.Point(8, 8);
			this.l_msg.Name = "l_msg";
			this.l_msg.Size = new System.Drawing.Size(464, 80);
			this.l_msg.TabIndex = 0;
			this.l_msg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Fwait
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.PaleTurquoise;
			this.ClientSize = new System.Drawing.Size(480, 96);
			this.ControlBox = false;
			this.Controls.Add(this.l_msg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Fwait";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "確認";
			this.TopMost = true;
			this.VisibleChanged += new System.EventHandler(this.Fwait_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private void Fwait_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				l_msg.Text = CaptureForm.kakunin_msg;
				timer1.Stop();
				timer1.Start();
			}
			else
			{
				timer1.Stop();
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Stop();
			Close();
		}
	}
}
