/*
 * Dialog that loads CaptureForm.hizuke into year, month and day boxes. As the values change it
 * keeps the day within the month and the weekday label up to date. On 決定 it writes the date back.
 * The order of steps in Load matters: the day's maximum is set before the day, and the change
 * handlers are attached only after all three boxes hold the loaded date.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace timecard
{
	/// <summary>
	/// Date picker starting at CaptureForm.hizuke. The answer comes back in
	/// CaptureForm.set_hizuke_sw: 1 when a date was chosen (then in CaptureForm.hizuke), 2 when
	/// the date was cleared, 0 on cancel. Year, month and day are chosen in three boxes, which
	/// suits birth dates decades back.
	/// </summary>
	public class F_input_date : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NumericUpDown nud_nen;
		private System.Windows.Forms.NumericUpDown nud_tuki;
		private System.Windows.Forms.NumericUpDown nud_hi;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label l_youbi;
		private System.Windows.Forms.Button b_ok;
		private System.Windows.Forms.Button b_clear;
		private System.Windows.Forms.Button b_esc;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public F_input_date()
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
			this.nud_nen = new System.Windows.Forms.NumericUpDown();
			this.nud_tuki = new System.Windows.Forms.NumericUpDown();
			this.nud_hi = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.l_youbi = new System.Windows.Forms.Label();
			this.b_ok = new System.Windows.Forms.Button();
			this.b_clear = new System.Windows.Forms.Button();
			this.b_esc = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nud_nen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_tuki)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_hi)).BeginInit();
			this.SuspendLayout();
			// 
			// nud_nen
			// 
			this.nud_nen.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.nud_nen.Location = new System.Drawing.Point(16, 20);
			this.nud_nen.Maximum = new decimal(new int[] {2100, 0, 0, 0});
			this.nud_nen.Minimum = new decimal(new int[] {1900, 0, 0, 0});
			this.nud_nen.Name = "nud_nen";
			this.nud_nen.Size = new System.Drawing.Size(72, 27);
			this.nud_nen.TabIndex = 0;
			this.nud_nen.Value = new decimal(new int[] {2000, 0, 0, 0});
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(90, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(24, 24);
			this.label1.TabIndex = 6;
			this.label1.Text = "年";
			// 
			// nud_tuki
			// 
			this.nud_tuki.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.nud_tuki.Location = new System.Drawing.Point(116, 20);
			this.nud_tuki.Maximum = new decimal(new int[] {12, 0, 0, 0});
			this.nud_tuki.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.nud_tuki.Name = "nud_tuki";
			this.nud_tuki.Size = new System.Drawing.Size(48, 27);
			this.nud_tuki.TabIndex = 1;
			this.nud_tuki.Value = new decimal(new int[] {1, 0, 0, 0});
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.Location = new System.Drawing.Point(166, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(24, 24);
			this.label2.TabIndex = 7;
			this.label2.Text = "月";
			// 
			// nud_hi
			// 
			this.nud_hi.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.nud_hi.Location = new System.Drawing.Point(192, 20);
			this.nud_hi.Maximum = new decimal(new int[] {31, 0, 0, 0});
			this.nud_hi.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.nud_hi.Name = "nud_hi";
			this.nud_hi.Size = new System.Drawing.Size(48, 27);
			this.nud_hi.TabIndex = 2;
			this.nud_hi.Value = new decimal(new int[] {1, 0, 0, 0});
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.Location = new System.Drawing.Point(242, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 24);
			this.label3.TabIndex = 8;
			this.label3.Text = "日";
			// 
			// l_youbi
			// 
			this.l_youbi.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.l_youbi.Location = new System.Drawing.Point(268, 24);
			this.l_youbi.Name = "l_youbi";
			this.l_youbi.Size = new System.Drawing.Size(40, 24);
			this.l_youbi.TabIndex = 9;
			// 
			// b_ok
			// 
			this.b_ok.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_ok.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_ok.Location = new System.Drawing.Point(16, 68);
			this.b_ok.Name = "b_ok";
			this.b_ok.Size = new System.Drawing.Size(88, 30);
			this.b_ok.TabIndex = 3;
			this.b_ok.Text = "決定";
			this.b_ok.Click += new System.EventHandler(this.b_ok_Click);
			// 
			// b_clear
			// 
			this.b_clear.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_clear.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_clear.Location = new System.Drawing.Point(116, 68);
			this.b_clear.Name = "b_clear";
			this.b_clear.Size = new System.Drawing.Size(88, 30);
			this.b_clear.TabIndex = 4;
			this.b_clear.Text = "クリア";
			this.b_clear.Click += new System.EventHandler(this.b_clear_Click);
			// 
			// b_esc
			// 
			this.b_esc.BackColor = System.Drawing.SystemColors.ControlLight;
			this.b_esc.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.b_esc.Location = new System.Drawing.Point(216, 68);
			this.b_esc.Name = "b_esc";
			this.b_esc.Size = new System.Drawing.Size(96, 30);
			this.b_esc.TabIndex = 5;
			this.b_esc.Text = "キャンセル";
			this.b_esc.Click += new System.EventHandler(this.b_esc_Click);
			// 
			// F_input_date
			// 
			this.AcceptButton = this.b_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.PaleTurquoise;
			this.CancelButton = this.b_esc;
			this.ClientSize = new System.Drawing.Size(328, 112);
			this.Controls.Add(this.b_esc);
			this.Controls.Add(this.b_clear);
			this.Controls.Add(this.b_ok);
			this.Controls.Add(this.l_youbi);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.nud_hi);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.nud_tuki);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.nud_nen);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "F_input_date";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "日付入力";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.F_input_date_Load);
			((System.ComponentModel.ISupportInitialize)(this.nud_nen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_tuki)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_hi)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void F_input_date_Load(object sender, System.EventArgs e)
		{
			// Closing the window any other way counts as cancel.
			CaptureForm.set_hizuke_sw = 0;
			// Date drops the time of day. A year outside nud_nen's range of 1900 to 2100, for
			// example the year 1 of an unset DateTime, would make the Value assignment throw, so
			// today is used instead.
			DateTime d = CaptureForm.hizuke.Date;
			if (d.Year < 1900 || d.Year > 2100)
			{
				d = DateTime.Today;
			}
			nud_nen.Value = d.Year;
			nud_tuki.Value = d.Month;
			// The maximum is set for the loaded month before the day is assigned, so a loaded day
			// such as 30 is always in range.
			hi_settei();
			nud_hi.Value = d.Day;
			youbi_hyouji();
			// Attached last, so setting the three boxes above does not run the handlers on a
			// half-loaded date.
			nud_nen.ValueChanged += new System.EventHandler(this.nen_tuki_ValueChanged);
			nud_tuki.ValueChanged += new System.EventHandler(this.nen_tuki_ValueChanged);
			nud_hi.ValueChanged += new System.EventHandler(this.hi_ValueChanged);
		}

		/// <summary>
		/// Limits the day to the length of the chosen month. Example: 31 becomes 29 for 2000/2.
		/// </summary>
		private void hi_settei()
		{
			// When Maximum drops below the current Value, NumericUpDown lowers Value to match and
			// raises ValueChanged, so the weekday is refreshed too: 31 becomes 28 for 2001/2.
			nud_hi.Maximum = DateTime.DaysInMonth((int)nud_nen.Value, (int)nud_tuki.Value);
		}

		private void youbi_hyouji()
		{
			// DayOfWeek counts from Sunday = 0, which matches the string's order: 2000/1/1 is
			// Saturday = 6, which gives "(土)".
			l_youbi.Text = "(" + "日月火水木金土".Substring((int)sentaku_hizuke().DayOfWeek, 1) + ")";
		}

		private DateTime sentaku_hizuke()
		{
			// Always a valid date, because hi_settei keeps the day no greater than DaysInMonth.
			return new DateTime((int)nud_nen.Value, (int)nud_tuki.Value, (int)nud_hi.Value);
		}

		private void nen_tuki_ValueChanged(object sender, System.EventArgs e)
		{
			hi_settei();
			youbi_hyouji();
		}

		private void hi_ValueChanged(object sender, System.EventArgs e)
		{
			youbi_hyouji();
		}

		private void b_ok_Click(object sender, System.EventArgs e)
		{
			CaptureForm.hizuke = sentaku_hizuke();
			CaptureForm.set_hizuke_sw = 1;
			Close();
		}

		private void b_clear_Click(object sender, System.EventArgs e)
		{
			// CaptureForm.hizuke is left unchanged; the caller tells a cleared date apart by
			// set_hizuke_sw being 2.
			CaptureForm.set_hizuke_sw = 2;
			Close();
		}

		private void b_esc_Click(object sender, System.EventArgs e)
		{
			CaptureForm.set_hizuke_sw = 0;
			Close();
		}
	}
}
