/*
 * Edits a list of addresses stored in address.txt under CaptureForm.path_data, using a Sybase
 * DataWindow grid. Load imports the file; rows can be added at the top or deleted, and any edit or
 * deletion enables 確定. 確定 checks the non-empty addresses with TimeCardService.mail_check, stopping
 * at the first failure, and otherwise writes the whole grid back to the same file. The static row
 * field links row-focus changes to deletion by remembering which row is highlighted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime;
using System .IO  ;

namespace timecard
{
	/// <summary>
	/// F_address の概要の説明です。
	/// </summary>
	public class F_address : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button b_kakutei;
		private System.Windows.Forms.Button button3;
		private System.ComponentModel.Container components = null;
		private Sybase.DataWindow.DataWindowControl dw_address;
		public TimeCardService Utility; 
		private System.Windows.Forms.Button b_sakujo;
		private System.Windows.Forms.LinkLabel linkLabel1;
		/// <summary>
		/// Holds the currently highlighted row, with 0 meaning none. Because it is static, its
		/// value is shared by every instance of this form and carries over between openings.
		/// </summary>
		public static int row = 0;
//-----------コンストラクタ--------------------
		public F_address()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();		
		}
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
			this.dw_address = new Sybase.DataWindow.DataWindowControl();
			this.button1 = new System.Windows.Forms.Button();
			this.b_kakutei = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.b_sakujo = new System.Windows.Forms.Button();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// dw_address
			// 
			this.dw_address.DataWindowObject = "d_address";
			this.dw_address.LibraryList = @"C:\pb10\pgm\drabelor_timecard\bin\mail_tensou.pbd";
			this.dw_address.Location = new System.Drawing.Point(8, 40);
			this.dw_address.Name = "dw_address";
			this.dw_address.ScrollBars = Sybase.DataWindow.DataWindowScrollBars.Both;
			this.dw_address.Size = new System.Drawing.Size(432, 296);
			this.dw_address.TabIndex = 0;
			this.dw_address.RowFocusChanged += new Sybase.DataWindow.RowFocusChangedEventHandler(this.dw_address_RowFocusChanged);
			this.dw_address.EditChanged += new Sybase.DataWindow.EditChangedEventHandler(this.dw_address_EditChanged);
			this.dw_address.ItemChanged += new Sybase.DataWindow.ItemChangedEventHandler(this.dw_address_ItemChanged);
			this.dw_address.ButtonClicked += new Sybase.DataWindow.ButtonClickedEventHandler(this.dw_address_ButtonClicked);
			this.dw_address.Click += new System.EventHandler(this.dw_address_Click);
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.SystemColors.Control;
			this.button1.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.button1.Location = new System.Drawing.Point(364, 8);
			this.button1.Name = "button1";
			this.button1.TabIndex = 1;
			this.button1.Text = "閉じる";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// b_kakutei
			// 
			this.b_kakutei.BackColor = System.Drawing.SystemColors.Control;
			this.b_kakutei.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.b_kakutei.Location = new System.Drawing.Point(188, 8);
			this.b_kakutei.Name = "b_kakutei";
			this.b_kakutei.TabIndex = 2;
			this.b_kakutei.Text = "確定";
			this.b_kakutei.Click += new System.EventHandler(this.b_kakutei_Click);
			// 
			// button3
			// 
			this.button3.BackColor = System.Drawing.SystemColors.Control;
			this.button3.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.button3.Location = new System.Drawing.Point(12, 8);
			this.button3.Name = "button3";
			this.button3.TabIndex = 3;
			this.button3.Text = "追加";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// b_sakujo
			// 
			this.b_sakujo.BackColor = System.Drawing.SystemColors.Control;
			this.b_sakujo.Enabled = false;
			this.b_sakujo.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.b_sakujo.Location = new System.Drawing.Point(100, 8);
			this.b_sakujo.Name = "b_sakujo";
			this.b_sakujo.TabIndex = 4;
			this.b_sakujo.Text = "削除";
			this.b_sakujo.Click += new System.EventHandler(this.b_sakujo_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
			this.linkLabel1.Location = new System.Drawing.Point(280, 12);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(68, 16);
			this.linkLabel1.TabIndex = 5;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "注意事項";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// F_address
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.ClientSize = new System.Drawing.Size(448, 350);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.b_sakujo);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.b_kakutei);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.dw_address);
			this.Name = "F_address";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "管理者メールアドレス登録";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.F_address_Load);
			this.ResumeLayout(false);

		}
		#endregion
//-----------ウインドウロード--------------------
		private void F_address_Load(object sender, System.EventArgs e)
		{
			// 確定 stays disabled until an edit, an item change or a deletion enables it.
			this.b_kakutei.Enabled = false;
		    try 
		    {
			// If the file is missing, the list stays empty and the window still opens. A file
			// that is there but cannot be read (e.g. locked) closes the window, so 確定 cannot
			// save an empty list over it.
			dw_address.ImportFile(CaptureForm.path_data + "\\address.txt",
				Sybase.DataWindow.FileSaveAsType.CustomSeparated) ;
		    }
		    catch
		    {
			if (System.IO.File.Exists(CaptureForm.path_data + "\\address.txt"))
			{
				MessageBox.Show(CaptureForm.path_data + "\\address.txtを読み込めませんでした。" ,"*ERR*" );
				this.Close();
			}
		    }
		}
//----------extra clicked　閉じるボタン-----------------
		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close() ;
		}
//----------extra clicked　追加ボタン-----------------
		private void button3_Click(object sender, System.EventArgs e)
		{
			// Inserting before row 1 puts the new blank row at the top. The cursor is then placed
			// in its first column, ready for typing.
			this.dw_address.InsertRow(1);
			this.dw_address.Focus();
			this.dw_address.SetRow(1);
			this.dw_address.SetColumn(1);
		}
//----------extra clicked　確定ボタン-----------------
		private void b_kakutei_Click(object sender, System.EventArgs e)
		{
			// Commits the value still being typed in the active cell, so that value is checked and
			// saved too.
			this.dw_address.AcceptText();
			//	チェック処理
			string w_mail;
			int fg=0;
			this.Utility = new TimeCardService() ;
			for(int i=1;i<=this.dw_address.RowCount;i++ )
			{
				w_mail = dw_address.GetItemString(i,"address");
				// Null or empty cells are skipped by the check and are still written out by
				// SaveAs.
				if(w_mail != null && w_mail.CompareTo("")>0)
				{
					// A return value of 0 from mail_check is treated as an invalid address.
					if(Utility.mail_check(w_mail) ==0)
					{
						fg =1;
					}
				}
				// On the first bad row the focus moves to that row and the method returns before
				// saving, so the file is left unchanged.
				if (fg>0)
				{
					MessageBox.Show("メールアドレスエラー" ,"*ERR*" );
					this.dw_address.Focus();
					this.dw_address.SetRow(i);
					return;
				}
			}
		    // Overwrites address.txt with every row in the grid, in the same separated format that
		    // Load imports.
		    this.dw_address.SaveAs(CaptureForm.path_data + "\\address.txt",
				Sybase.DataWindow.FileSaveAsType.CustomSeparated,false) ;
			this.b_kakutei.Enabled = false;
			this.b_sakujo.Enabled = false;
			this.Utility.kakunin_msg_hyouji("確定完了");			
		}

		private void dw_address_ButtonClicked(object sender, Sybase.DataWindow.ButtonClickedEventArgs e)
		{
		}

		private void dw_address_Click(object sender, System.EventArgs e)
		{
		
		}
//----------行変更イベント-----------------
		private void dw_address_RowFocusChanged(object sender, Sybase.DataWindow.RowFocusChangedEventArgs e)
		{
			// Clears the highlight on the previous row before highlighting the newly focused one.
			if(row >0)
			{
				this.dw_address.SelectRow(row,false);
			}
			row = e.RowNumber;
			this.dw_address.SelectRow(row,true);
			this.b_sakujo.Enabled = true;
		}

		private void b_sakujo_Click(object sender, System.EventArgs e)
		{
			// Deletes the last focused row. Resetting row to 0 keeps the next focus change from
			// unselecting a row number that no longer refers to the same row.
			this.dw_address.DeleteRow(row);
			F_address.row =0;
			this.b_kakutei.Enabled = true;
			this.b_sakujo.Enabled = false;
		}

		private void dw_address_EditChanged(object sender, Sybase.DataWindow.EditChangedEventArgs e)
		{
			this.b_kakutei.Enabled = true;
		}

		private void dw_address_ItemChanged(object sender, Sybase.DataWindow.ItemChangedEventArgs e)
		{
			this.b_kakutei.Enabled = true;
		}
//------------------注意事項----------------
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The window is TopMost, so it is minimized to keep it from covering the help page.
			// WaitForExit blocks this form until the viewer closes; when the page goes to a
			// browser already running, Start gives no process and there is nothing to wait for.
			this.WindowState = FormWindowState.Minimized;
		    System.Diagnostics.Process p = new System.Diagnostics.Process();
		    p.StartInfo.FileName = CaptureForm.path_html + "\\メール必須条件.html";
			p.StartInfo.WindowStyle =	System.Diagnostics.ProcessWindowStyle.Maximized;
		    if (p.Start())
		    {
			p.WaitForExit( );
		    }
		    p.Dispose();
			this.WindowState = FormWindowState.Normal;
		}


	}
}
