/*
 * Shows the text in CaptureForm.msg and hands back the user's choice through the static
 * CaptureForm.msg_rtcode. The caller therefore has to set msg and msg_type before showing the
 * form, and read msg_rtcode after it closes. Load decides which buttons are visible and where they
 * sit. KeyDown turns Escape, F1 and F4 into PerformClick calls on those buttons. This way keys and
 * mouse clicks run the same three click handlers, and each handler writes its code and then closes
 * the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.Mail;
using System.Security.Cryptography;

namespace timecard
{
	/// <summary>
	/// Yes/no/cancel prompt driven by CaptureForm.msg and msg_type. The answer comes back in
	/// CaptureForm.msg_rtcode: 0 for yes, 1 for no, 2 for cancel. With no control box, the form
	/// closes only through a button.
	/// </summary>
	public class F_msg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button b_ok;
		private System.Windows.Forms.Button b_ng;
		private System.Windows.Forms.Button b_esc;
		private System.Windows.Forms.Label l_msg;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public F_msg()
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
            this.b_ok = new System.Windows.Forms.Button();
            this.b_esc = new System.Windows.Forms.Button();
            this.b_ng = new System.Windows.Forms.Button();
            this.l_msg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // b_ok
            // 
            this.b_ok.BackColor = System.Drawing.SystemColors.ControlLight;
            this.b_ok.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_ok.Location = new System.Drawing.Point(32, 88);
            this.b_ok.Name = "b_ok";
            this.b_ok.Size = new System.Drawing.Size(168, 32);
            this.b_ok.TabIndex = 0;
            this.b_ok.Text = "はい (F1)";
            this.b_ok.Click += new System.EventHandler(this.button1_Click);
            // 
            // b_esc
            // 
            this.b_esc.BackColor = System.Drawing.SystemColors.ControlLight;
            this.b_esc.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_esc.Location = new System.Drawing.Point(448, 88);
            this.b_esc.Name = "b_esc";
            this.b_esc.Size = new System.Drawing.Size(168, 32);
            this.b_esc.TabIndex = 2;
            this.b_esc.Text = "ｷｬﾝｾﾙ (Esc)";
            this.b_esc.Visible = false;
            this.b_esc.Click += new System.EventHandler(this.b_esc_Click);
            // 
            // b_ng
            // 
            this.b_ng.BackColor = System.Drawing.SystemColors.ControlLight;
            this.b_ng.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_ng.Location = new System.Drawing.Point(240, 88);
            this.b_ng.Name = "b_ng";
            this.b_ng.Size = new System.Drawing.Size(168, 32);
            this.b_ng.TabIndex = 1;
            this.b_ng.Text = "いいえ (F4)";
            this.b_ng.Click += new System.EventHandler(this.b_ng_Click);
            // 
            // l_msg
            // 
            this.l_msg.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_msg.Location = new System.Drawing.Point(8, 24);
            this.l_msg.Name = "l_msg";
            this.l_msg.Size = new System.Drawing.Size(632, 56);
            this.l_msg.TabIndex = 7;
            this.l_msg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // F_msg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.BackColor = System.Drawing.Color.PaleTurquoise;
            this.ClientSize = new System.Drawing.Size(648, 142);
            this.ControlBox = false;
            this.Controls.Add(this.l_msg);
            this.Controls.Add(this.b_ng);
            this.Controls.Add(this.b_esc);
            this.Controls.Add(this.b_ok);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "F_msg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "処理選択";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.F_msg_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.F_msg_KeyDown);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Wired to b_ok, the yes button, and also reached from F1 through PerformClick in
		/// F_msg_KeyDown.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			CaptureForm.msg_rtcode = 0;
			Close();
		}

        private void F_msg_Load(object sender, System.EventArgs e)
        {
            // The text is read only once, here at load, so CaptureForm.msg must be set before the
            // form is shown.
            l_msg.Text = CaptureForm.msg;

            // "yesnocancel" shows all three buttons, and "yescancel" hides no. Any other type
            // shows only yes and no, moved to the two inner positions.
            if (CaptureForm.msg_type == "yesnocancel")
            {
                b_esc.Visible = true;
            }
            else if (CaptureForm.msg_type == "yescancel")
            {
                b_esc.Visible = true;
                b_ng.Visible = false;

                // The moved buttons keep y 88 from InitializeComponent, and at x 124 and 308 the
                // two 168-pixel-wide buttons sit 16 pixels apart.
                Point p1 = new Point(124, 88);
                Point p2 = new Point(308, 88);

                b_ok.Location = p1;
                b_esc.Location = p2;
            }
            else
            {
                Point p1 = new Point(124, 88);
                Point p2 = new Point(308, 88);

                b_ok.Location = p1;
                b_ng.Location = p2;
            }

        }

        private void F_msg_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            string wk_cmd;

            // KeyPreview lets the form see these keys first. A key acts only when its button is
            // visible, so a hidden choice can never be returned.
            wk_cmd = e.KeyCode.ToString();

            if (wk_cmd == "Escape")
            {
                if (b_esc.Visible)
                {
                    b_esc.PerformClick();
                }
            }

            if (wk_cmd == "F1")
            {
                if (b_ok.Visible)
                {
                    b_ok.PerformClick();
                }
            }

            if (wk_cmd == "F4")
            {
                if (b_ng.Visible)
                {
                    b_ng.PerformClick();
                }
            }


        }

        /// <summary>
        /// Wired to b_ng, the no button, and also reached from F4 when that button is visible.
        /// </summary>
        private void b_ng_Click(object sender, System.EventArgs e)
        {
            CaptureForm.msg_rtcode = 1;
            Close();
        }

        /// <summary>
        /// Wired to b_esc, which starts hidden and is shown only for the "yesnocancel" and
        /// "yescancel" types.
        /// </summary>
        private void b_esc_Click(object sender, System.EventArgs e)
        {
            CaptureForm.msg_rtcode = 2;
            Close();
        }

    }
}
