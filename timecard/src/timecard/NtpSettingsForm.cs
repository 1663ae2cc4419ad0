/*
 * Shows and changes how often time synchronisation runs, kept in CaptureForm.ntp_kubun as "1", "7"
 * or "0". Load checks the radio button that matches the stored value, then disables all three
 * buttons when kengen_sw is 0. Each CheckedChanged handler acts only when its own button becomes
 * checked. It updates ntp_kubun and writes the values through TimeCardService: Type under
 * reg_name3, SpecialPollInterval under reg_name4 for the two sync options, and ntp_kubun under
 * reg_name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.Mail;

namespace timecard
{
	/// <summary>
	/// Each radio button writes its setting to the registry as soon as it is checked. There is no
	/// separate save, and the close button only closes the form.
	/// </summary>
	public class NtpSettingsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rb_1;
		private System.Windows.Forms.RadioButton rb_7;
		private System.Windows.Forms.RadioButton rb_ng;
		private System.Windows.Forms.Button button1;
        /// <summary>
        /// Static, so it is shared by every instance. Each handler replaces it with a new
        /// TimeCardService before using it, so nothing carries over from one call to the next.
        /// </summary>
        public static TimeCardService Utility;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label l_msg;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

		public NtpSettingsForm()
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
            this.rb_1 = new System.Windows.Forms.RadioButton();
            this.rb_7 = new System.Windows.Forms.RadioButton();
            this.rb_ng = new System.Windows.Forms.RadioButton();
            this.button1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.l_msg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(24, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(392, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "インターネット時刻サーバと同期することにより、";
            // 
            // rb_1
            // 
            this.rb_1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rb_1.Location = new System.Drawing.Point(56, 88);
            this.rb_1.Name = "rb_1";
            this.rb_1.Size = new System.Drawing.Size(208, 24);
            this.rb_1.TabIndex = 1;
            this.rb_1.Text = "１日ごとに実行";
            this.rb_1.CheckedChanged += new System.EventHandler(this.rb_1_CheckedChanged);
            // 
            // rb_7
            // 
            this.rb_7.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rb_7.Location = new System.Drawing.Point(56, 120);
            this.rb_7.Name = "rb_7";
            this.rb_7.Size = new System.Drawing.Size(208, 24);
            this.rb_7.TabIndex = 2;
            this.rb_7.Text = "7日ごとに実行";
            this.rb_7.CheckedChanged += new System.EventHandler(this.rb_7_CheckedChanged);
            // 
            // rb_ng
            // 
            this.rb_ng.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rb_ng.Location = new System.Drawing.Point(56, 152);
            this.rb_ng.Name = "rb_ng";
            this.rb_ng.Size = new System.Drawing.Size(208, 24);
            this.rb_ng.TabIndex = 3;
            this.rb_ng.Text = "時間合わせをしない";
            this.rb_ng.CheckedChanged += new System.EventHandler(this.rb_ng_CheckedChanged);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.Control;
            this.button1.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button1.Location = new System.Drawing.Point(312, 152);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 24);
            this.button1.TabIndex = 4;
            this.button1.Text = "閉じる";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(24, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(392, 17);
            this.label2.TabIndex = 5;
            this.label2.Text = "正しい時間に調整します。";
            // 
            // l_msg
            // 
            this.l_msg.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_msg.ForeColor = System.Drawing.Color.Red;
            this.l_msg.Location = new System.Drawing.Point(32, 200);
            this.l_msg.Name = "l_msg";
            this.l_msg.Size = new System.Drawing.Size(376, 23);
            this.l_msg.TabIndex = 6;
            this.l_msg.Text = "権限がないため、修正はできません。";
            this.l_msg.Visible = false;
            // 
            // NtpSettingsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.BackColor = System.Drawing.Color.PaleTurquoise;
            this.ClientSize = new System.Drawing.Size(432, 230);
            this.Controls.Add(this.l_msg);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.rb_ng);
            this.Controls.Add(this.rb_7);
            this.Controls.Add(this.rb_1);
            this.Controls.Add(this.label1);
            this.Name = "NtpSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "時間合わせ設定";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.NtpSettingsForm_Load);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Checking a button here fires its CheckedChanged handler, so opening the form rewrites
        /// the registry with the current setting. This happens before permission is checked. A
        /// ntp_kubun other than "1", "7" or "0" leaves nothing checked.
        /// </summary>
        private void NtpSettingsForm_Load(object sender, System.EventArgs e)
        {
            // All three radio buttons sit directly on the form, so checking one unchecks the
            // others. That fires their CheckedChanged with Checked false, and their handlers then
            // write nothing.
            if (CaptureForm.ntp_kubun == "1")
            {
                rb_1.Checked = true;
            }
            if (CaptureForm.ntp_kubun == "7")
            {
                rb_7.Checked = true;
            }
            if (CaptureForm.ntp_kubun == "0")
            {
                rb_ng.Checked = true;
            }

            // Without permission the setting is shown read-only.
            if (CaptureForm.kengen_sw == 0)
            {
                l_msg.Visible = true;
                rb_1.Enabled = false;
                rb_7.Enabled = false;
                rb_ng.Enabled = false;
            }
        }

        private void rb_1_CheckedChanged(object sender, System.EventArgs e)
        {
            Utility = new TimeCardService();

            // CheckedChanged also fires on the button being unchecked. This test limits the
            // registry writes to the newly chosen option.
            if (rb_1.Checked)
            {
                CaptureForm.ntp_kubun = "1";
                Utility.set_registory(CaptureForm.reg_name3, "Type", "NTP");
                // 86400 seconds is one day. The 7-day option uses 604800, which is 7 × 86400.
                Utility.set_registory_int(CaptureForm.reg_name4, "SpecialPollInterval", 86400);
                // Keeps the program's own copy under reg_name in step with CaptureForm.ntp_kubun,
                // after both system values have been written.
                Utility.set_registory(CaptureForm.reg_name, "ntp_kubun", CaptureForm.ntp_kubun);
            }
        }

        private void rb_7_CheckedChanged(object sender, System.EventArgs e)
        {
            Utility = new TimeCardService();

            if (rb_7.Checked)
            {
                CaptureForm.ntp_kubun = "7";
                Utility.set_registory(CaptureForm.reg_name3, "Type", "NTP");
                // Makes the same three writes as rb_1, but with 604800 seconds, which is seven
                // days.
                Utility.set_registory_int(CaptureForm.reg_name4, "SpecialPollInterval", 604800);
                Utility.set_registory(CaptureForm.reg_name, "ntp_kubun", CaptureForm.ntp_kubun);
            }
        }

        private void rb_ng_CheckedChanged(object sender, System.EventArgs e)
        {
            Utility = new TimeCardService();

            if (rb_ng.Checked)
            {
                CaptureForm.ntp_kubun = "0";
                // Turning sync off leaves SpecialPollInterval at its last value.
                Utility.set_registory(CaptureForm.reg_name3, "Type", "NoSync");
                Utility.set_registory(CaptureForm.reg_name, "ntp_kubun", CaptureForm.ntp_kubun);
            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            Close();
        }

    }
}
