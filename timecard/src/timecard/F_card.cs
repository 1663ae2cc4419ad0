/*
 * Shows a month of time records as one person's sheet or as a list of all records, and exports,
 * prints, recomputes and mails them. F_card_Load imports meibo.txt into the staff list and
 * kinmu.txt into ds_kinmu and dw_kinmu_all, then lists the month files it finds. Choosing a person
 * runs hanten, which stores the id and names in static fields and then calls dw_kinmu_sakusei;
 * that method filters ds_kinmu on those fields and builds dw_kinmu row by row. dw_kinmu_all is
 * imported as it stands, and dw_kinmu_all_sakusei only adds its totals. The month combo, recompute
 * and the layout checkbox all change or save wk_file and then rebuild both views. Excel export
 * drives Excel through COM, and mail hands comma-separated lines to
 * TimeCardService.mail_file_sakusei.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Sybase.DataWindow;
using Excel;

namespace timecard
{
	/// <summary>
	/// Shows the staff list, one person's records (dw_kinmu) and all records (dw_kinmu_all) for the
	/// chosen month. It also drives recompute, printing, Excel export and mail. Much of its state
	/// is static, so every instance shares it.
	/// </summary>
	public class F_card : System.Windows.Forms.Form
	{
		/// <summary>
		/// The per-person sheet. It is never imported: dw_kinmu_sakusei fills it one row at a time
		/// from the filtered ds_kinmu, and the Excel and mail code read it only after hanten has
		/// rebuilt it.
		/// </summary>
		private Sybase.DataWindow.DataWindowControl dw_kinmu;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem5;
		/// <summary>
		/// "個人別" while the per-person tab is shown and "全件" on the all-records tab. Printing,
		/// recomputing and key handling branch on this value.
		/// </summary>
		public static string tab_kubun="個人別";
		private System.Windows.Forms.MenuItem menuItem4;
		/// <summary>
		/// Shared helper for messages, registry folders, duration checks and mail files. Several
		/// handlers replace it with a new instance before they use it.
		/// </summary>
		public static TimeCardService Utility;
		/// <summary>
		/// Holds "最新" followed by the months found on disk. Its text decides the heading and
		/// select_date, and changing the selection switches wk_file.
		/// </summary>
		private System.Windows.Forms.ComboBox cbx_file;
		private System.Windows.Forms.Label l_file;
		/// <summary>
		/// Staff list from meibo.txt. siborikomi filters it, and its row numbers are what hanten,
		/// the Excel sheet loop and the mail loop walk.
		/// </summary>
		private Sybase.DataWindow.DataWindowControl dw_meibo_list;
		/// <summary>
		/// Last row number the staff list reported through focus change or through re-sorting.
		/// Recompute redisplays this row, and the per-person mail reads the address from it.
		/// </summary>
		public static int row;

		/// <summary>
		/// The last header of the all-records view sorted by a click, kept so its marker can be
		/// hidden when another header is clicked.
		/// </summary>
		public static string mae_item="";
		// The staff list's own last sorted column (mae_item is the all-records view's).
		public static string mae_item_meibo="";
		/// <summary>
		/// Family and given name of the selected person, set by hanten. dw_kinmu_sakusei uses them
		/// in its filter and in the sheet heading.
		/// </summary>
		public static string sei="";
		public static string mei="";

		/// <summary>
		/// Month label of the loaded data, used in export and mail file names.
		/// </summary>
		public static string select_date="";

		/// <summary>
		/// Set to 1 while hanten runs.
		/// </summary>
		public static int yokusi=0;
		/// <summary>
		/// Typed filter key for the staff list. F_card_KeyDown appends letters to it and removes
		/// them, and it is hidden on the all-records tab.
		/// </summary>
		private System.Windows.Forms.Label l_siborikomi;
		private System.Windows.Forms.Button b_close;

		/// <summary>
		/// id of the selected person. It is part of the per-person filter and is used to find that
		/// person again after the staff list is re-sorted.
		/// </summary>
		public static decimal meibo_id=0;
		/// <summary>
		/// Holds every record of the current month. dw_kinmu_sakusei filters it to one person and
		/// clears the filter again before it returns.
		/// </summary>
		private Sybase.DataWindow.DataStore ds_kinmu;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Swaps both record views between the standard layouts and the 外出 layouts.
		/// </summary>
		private System.Windows.Forms.CheckBox cb_gaishutu;
		private System.Windows.Forms.TabPage tp1;
		private System.Windows.Forms.TabPage tp2;
		/// <summary>
		/// All records of the month, imported straight from wk_file. It stays loaded while hidden,
		/// so totals, export and recompute can use it from either tab.
		/// </summary>
		private Sybase.DataWindow.DataWindowControl dw_kinmu_all;
		/// <summary>
		/// Switching tabs sets tab_kubun and shows the controls that belong to that tab.
		/// </summary>
		private System.Windows.Forms.TabControl tbc;
		private System.Windows.Forms.Label l_key_midasi;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem m_管理者へエクセルファイルを送る;
		private System.Windows.Forms.MenuItem m_個別に勤務表を送る;

		/// <summary>
		/// Recipient list read from address.txt, used only by the 管理者 mail path.
		/// </summary>
		private Sybase.DataWindow.DataStore ds_address;
		// The file of the month shown: recompute saves to it and the 外出 layouts reload it.
		private string wk_file=CaptureForm.path_data+"\\kinmu.txt";
		// Set when that file is there but could not be read: recompute then does not save over it.
		private bool wk_file_ng=false;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Only builds the controls. Data is loaded later, in F_card_Load.
		/// </summary>
		public F_card()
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
			// disposing is false when the call comes from the finalizer, and managed components
			// are then left alone.
			if( disposing )
			{
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(F_card));
			this.dw_kinmu = new Sybase.DataWindow.DataWindowControl();
			this.b_close = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.m_管理者へエクセルファイルを送る = new System.Windows.Forms.MenuItem();
			this.m_個別に勤務表を送る = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.cbx_file = new System.Windows.Forms.ComboBox();
			this.l_file = new System.Windows.Forms.Label();
			this.dw_meibo_list = new Sybase.DataWindow.DataWindowControl();
			this.l_key_midasi = new System.Windows.Forms.Label();
			this.l_siborikomi = new System.Windows.Forms.Label();
			this.ds_kinmu = new Sybase.DataWindow.DataStore(this.components);
			this.button1 = new System.Windows.Forms.Button();
			this.cb_gaishutu = new System.Windows.Forms.CheckBox();
			this.tbc = new System.Windows.Forms.TabControl();
			this.tp1 = new System.Windows.Forms.TabPage();
			this.tp2 = new System.Windows.Forms.TabPage();
			this.dw_kinmu_all = new Sybase.DataWindow.DataWindowControl();
			this.ds_address = new Sybase.DataWindow.DataStore(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ds_kinmu)).BeginInit();
			this.tbc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ds_address)).BeginInit();
			this.SuspendLayout();
			// 
			// dw_kinmu
			// 
			this.dw_kinmu.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dw_kinmu.Anchor")));
			this.dw_kinmu.DataWindowObject = "d_card";
			this.dw_kinmu.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dw_kinmu.Dock")));
			this.dw_kinmu.Enabled = ((bool)(resources.GetObject("dw_kinmu.Enabled")));
			this.dw_kinmu.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dw_kinmu.ImeMode")));
			this.dw_kinmu.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
			this.dw_kinmu.Location = ((System.Drawing.Point)(resources.GetObject("dw_kinmu.Location")));
			this.dw_kinmu.Name = "dw_kinmu";
			this.dw_kinmu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dw_kinmu.RightToLeft")));
			this.dw_kinmu.ScrollBars = Sybase.DataWindow.DataWindowScrollBars.Both;
			this.dw_kinmu.Size = ((System.Drawing.Size)(resources.GetObject("dw_kinmu.Size")));
			this.dw_kinmu.TabIndex = ((int)(resources.GetObject("dw_kinmu.TabIndex")));
			this.dw_kinmu.Text = resources.GetString("dw_kinmu.Text");
			this.dw_kinmu.Visible = ((bool)(resources.GetObject("dw_kinmu.Visible")));
			this.dw_kinmu.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dw_kinmu_MouseDown);
			// 
			// b_close
			// 
			this.b_close.AccessibleDescription = resources.GetString("b_close.AccessibleDescription");
			this.b_close.AccessibleName = resources.GetString("b_close.AccessibleName");
			this.b_close.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("b_close.Anchor")));
			this.b_close.BackColor = System.Drawing.Color.OldLace;
			this.b_close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("b_close.BackgroundImage")));
			this.b_close.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("b_close.Dock")));
			this.b_close.Enabled = ((bool)(resources.GetObject("b_close.Enabled")));
			this.b_close.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("b_close.FlatStyle")));
			this.b_close.Font = ((System.Drawing.Font)(resources.GetObject("b_close.Font")));
			this.b_close.Image = ((System.Drawing.Image)(resources.GetObject("b_close.Image")));
			this.b_close.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("b_close.ImageAlign")));
			this.b_close.ImageIndex = ((int)(resources.GetObject("b_close.ImageIndex")));
			this.b_close.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("b_close.ImeMode")));
			this.b_close.Location = ((System.Drawing.Point)(resources.GetObject("b_close.Location")));
			this.b_close.Name = "b_close";
			this.b_close.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("b_close.RightToLeft")));
			this.b_close.Size = ((System.Drawing.Size)(resources.GetObject("b_close.Size")));
			this.b_close.TabIndex = ((int)(resources.GetObject("b_close.TabIndex")));
			this.b_close.Text = resources.GetString("b_close.Text");
			this.b_close.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("b_close.TextAlign")));
			this.b_close.Visible = ((bool)(resources.GetObject("b_close.Visible")));
			this.b_close.Click += new System.EventHandler(this.button1_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem2,
																					  this.menuItem3});
			this.mainMenu1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu1.RightToLeft")));
			// 
			// menuItem1
			// 
			this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
			this.menuItem1.Index = 0;
			this.menuItem1.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem1.Shortcut")));
			this.menuItem1.ShowShortcut = ((bool)(resources.GetObject("menuItem1.ShowShortcut")));
			this.menuItem1.Text = resources.GetString("menuItem1.Text");
			this.menuItem1.Visible = ((bool)(resources.GetObject("menuItem1.Visible")));
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Enabled = ((bool)(resources.GetObject("menuItem2.Enabled")));
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.m_管理者へエクセルファイルを送る,
																					  this.m_個別に勤務表を送る});
			this.menuItem2.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem2.Shortcut")));
			this.menuItem2.ShowShortcut = ((bool)(resources.GetObject("menuItem2.ShowShortcut")));
			this.menuItem2.Text = resources.GetString("menuItem2.Text");
			this.menuItem2.Visible = ((bool)(resources.GetObject("menuItem2.Visible")));
			// 
			// m_管理者へエクセルファイルを送る
			// 
			this.m_管理者へエクセルファイルを送る.Enabled = ((bool)(resources.GetObject("m_管理者へエクセルファイルを送る.Enabled")));
			this.m_管理者へエクセルファイルを送る.Index = 0;
			this.m_管理者へエクセルファイルを送る.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_管理者へエクセルファイルを送る.Shortcut")));
			this.m_管理者へエクセルファイルを送る.ShowShortcut = ((bool)(resources.GetObject("m_管理者へエクセルファイルを送る.ShowShortcut")));
			this.m_管理者へエクセルファイルを送る.Text = resources.GetString("m_管理者へエクセルファイルを送る.Text");
			this.m_管理者へエクセルファイルを送る.Visible = ((bool)(resources.GetObject("m_管理者へエクセルファイルを送る.Visible")));
			this.m_管理者へエクセルファイルを送る.Click += new System.EventHandler(this.m_管理者へエクセルファイルを送る_Click);
			// 
			// m_個別に勤務表を送る
			// 
			this.m_個別に勤務表を送る.Enabled = ((bool)(resources.GetObject("m_個別に勤務表を送る.Enabled")));
			this.m_個別に勤務表を送る.Index = 1;
			this.m_個別に勤務表を送る.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_個別に勤務表を送る.Shortcut")));
			this.m_個別に勤務表を送る.ShowShortcut = ((bool)(resources.GetObject("m_個別に勤務表を送る.ShowShortcut")));
			this.m_個別に勤務表を送る.Text = resources.GetString("m_個別に勤務表を送る.Text");
			this.m_個別に勤務表を送る.Visible = ((bool)(resources.GetObject("m_個別に勤務表を送る.Visible")));
			this.m_個別に勤務表を送る.Click += new System.EventHandler(this.m_個別に勤務表を送る_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Enabled = ((bool)(resources.GetObject("menuItem3.Enabled")));
			this.menuItem3.Index = 2;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem5,
																					  this.menuItem4});
			this.menuItem3.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem3.Shortcut")));
			this.menuItem3.ShowShortcut = ((bool)(resources.GetObject("menuItem3.ShowShortcut")));
			this.menuItem3.Text = resources.GetString("menuItem3.Text");
			this.menuItem3.Visible = ((bool)(resources.GetObject("menuItem3.Visible")));
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Enabled = ((bool)(resources.GetObject("menuItem5.Enabled")));
			this.menuItem5.Index = 0;
			this.menuItem5.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem5.Shortcut")));
			this.menuItem5.ShowShortcut = ((bool)(resources.GetObject("menuItem5.ShowShortcut")));
			this.menuItem5.Text = resources.GetString("menuItem5.Text");
			this.menuItem5.Visible = ((bool)(resources.GetObject("menuItem5.Visible")));
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Enabled = ((bool)(resources.GetObject("menuItem4.Enabled")));
			this.menuItem4.Index = 1;
			this.menuItem4.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem4.Shortcut")));
			this.menuItem4.ShowShortcut = ((bool)(resources.GetObject("menuItem4.ShowShortcut")));
			this.menuItem4.Text = resources.GetString("menuItem4.Text");
			this.menuItem4.Visible = ((bool)(resources.GetObject("menuItem4.Visible")));
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// cbx_file
			// 
			this.cbx_file.AccessibleDescription = resources.GetString("cbx_file.AccessibleDescription");
			this.cbx_file.AccessibleName = resources.GetString("cbx_file.AccessibleName");
			this.cbx_file.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbx_file.Anchor")));
			this.cbx_file.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbx_file.BackgroundImage")));
			this.cbx_file.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbx_file.Dock")));
			this.cbx_file.Enabled = ((bool)(resources.GetObject("cbx_file.Enabled")));
			this.cbx_file.Font = ((System.Drawing.Font)(resources.GetObject("cbx_file.Font")));
			this.cbx_file.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbx_file.ImeMode")));
			this.cbx_file.IntegralHeight = ((bool)(resources.GetObject("cbx_file.IntegralHeight")));
			this.cbx_file.ItemHeight = ((int)(resources.GetObject("cbx_file.ItemHeight")));
			this.cbx_file.Location = ((System.Drawing.Point)(resources.GetObject("cbx_file.Location")));
			this.cbx_file.MaxDropDownItems = ((int)(resources.GetObject("cbx_file.MaxDropDownItems")));
			this.cbx_file.MaxLength = ((int)(resources.GetObject("cbx_file.MaxLength")));
			this.cbx_file.Name = "cbx_file";
			this.cbx_file.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbx_file.RightToLeft")));
			this.cbx_file.Size = ((System.Drawing.Size)(resources.GetObject("cbx_file.Size")));
			this.cbx_file.TabIndex = ((int)(resources.GetObject("cbx_file.TabIndex")));
			this.cbx_file.Text = resources.GetString("cbx_file.Text");
			this.cbx_file.Visible = ((bool)(resources.GetObject("cbx_file.Visible")));
			this.cbx_file.SelectedIndexChanged += new System.EventHandler(this.cbx_file_SelectedIndexChanged);
			// 
			// l_file
			// 
			this.l_file.AccessibleDescription = resources.GetString("l_file.AccessibleDescription");
			this.l_file.AccessibleName = resources.GetString("l_file.AccessibleName");
			this.l_file.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("l_file.Anchor")));
			this.l_file.AutoSize = ((bool)(resources.GetObject("l_file.AutoSize")));
			this.l_file.BackColor = System.Drawing.Color.PapayaWhip;
			this.l_file.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("l_file.Dock")));
			this.l_file.Enabled = ((bool)(resources.GetObject("l_file.Enabled")));
			this.l_file.Font = ((System.Drawing.Font)(resources.GetObject("l_file.Font")));
			this.l_file.Image = ((System.Drawing.Image)(resources.GetObject("l_file.Image")));
			this.l_file.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("l_file.ImageAlign")));
			this.l_file.ImageIndex = ((int)(resources.GetObject("l_file.ImageIndex")));
			this.l_file.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("l_file.ImeMode")));
			this.l_file.Location = ((System.Drawing.Point)(resources.GetObject("l_file.Location")));
			this.l_file.Name = "l_file";
			this.l_file.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("l_file.RightToLeft")));
			this.l_file.Size = ((System.Drawing.Size)(resources.GetObject("l_file.Size")));
			this.l_file.TabIndex = ((int)(resources.GetObject("l_file.TabIndex")));
			this.l_file.Text = resources.GetString("l_file.Text");
			this.l_file.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("l_file.TextAlign")));
			this.l_file.Visible = ((bool)(resources.GetObject("l_file.Visible")));
			// 
			// dw_meibo_list
			// 
			this.dw_meibo_list.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dw_meibo_list.Anchor")));
			this.dw_meibo_list.DataWindowObject = "d_meibo_list";
			this.dw_meibo_list.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dw_meibo_list.Dock")));
			this.dw_meibo_list.Enabled = ((bool)(resources.GetObject("dw_meibo_list.Enabled")));
			this.dw_meibo_list.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dw_meibo_list.ImeMode")));
			this.dw_meibo_list.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
			this.dw_meibo_list.Location = ((System.Drawing.Point)(resources.GetObject("dw_meibo_list.Location")));
			this.dw_meibo_list.Name = "dw_meibo_list";
			this.dw_meibo_list.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dw_meibo_list.RightToLeft")));
			this.dw_meibo_list.Size = ((System.Drawing.Size)(resources.GetObject("dw_meibo_list.Size")));
			this.dw_meibo_list.TabIndex = ((int)(resources.GetObject("dw_meibo_list.TabIndex")));
			this.dw_meibo_list.Text = resources.GetString("dw_meibo_list.Text");
			this.dw_meibo_list.Visible = ((bool)(resources.GetObject("dw_meibo_list.Visible")));
			this.dw_meibo_list.RowFocusChanged += new Sybase.DataWindow.RowFocusChangedEventHandler(this.dw_meibo_list_RowFocusChanged);
			this.dw_meibo_list.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dw_meibo_list_MouseDown);
			// 
			// l_key_midasi
			// 
			this.l_key_midasi.AccessibleDescription = resources.GetString("l_key_midasi.AccessibleDescription");
			this.l_key_midasi.AccessibleName = resources.GetString("l_key_midasi.AccessibleName");
			this.l_key_midasi.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("l_key_midasi.Anchor")));
			this.l_key_midasi.AutoSize = ((bool)(resources.GetObject("l_key_midasi.AutoSize")));
			this.l_key_midasi.BackColor = System.Drawing.Color.PapayaWhip;
			this.l_key_midasi.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("l_key_midasi.Dock")));
			this.l_key_midasi.Enabled = ((bool)(resources.GetObject("l_key_midasi.Enabled")));
			this.l_key_midasi.Font = ((System.Drawing.Font)(resources.GetObject("l_key_midasi.Font")));
			this.l_key_midasi.Image = ((System.Drawing.Image)(resources.GetObject("l_key_midasi.Image")));
			this.l_key_midasi.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("l_key_midasi.ImageAlign")));
			this.l_key_midasi.ImageIndex = ((int)(resources.GetObject("l_key_midasi.ImageIndex")));
			this.l_key_midasi.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("l_key_midasi.ImeMode")));
			this.l_key_midasi.Location = ((System.Drawing.Point)(resources.GetObject("l_key_midasi.Location")));
			this.l_key_midasi.Name = "l_key_midasi";
			this.l_key_midasi.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("l_key_midasi.RightToLeft")));
			this.l_key_midasi.Size = ((System.Drawing.Size)(resources.GetObject("l_key_midasi.Size")));
			this.l_key_midasi.TabIndex = ((int)(resources.GetObject("l_key_midasi.TabIndex")));
			this.l_key_midasi.Text = resources.GetString("l_key_midasi.Text");
			this.l_key_midasi.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("l_key_midasi.TextAlign")));
			this.l_key_midasi.Visible = ((bool)(resources.GetObject("l_key_midasi.Visible")));
			// 
			// l_siborikomi
			// 
			this.l_siborikomi.AccessibleDescription = resources.GetString("l_siborikomi.AccessibleDescription");
			this.l_siborikomi.AccessibleName = resources.GetString("l_siborikomi.AccessibleName");
			this.l_siborikomi.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("l_siborikomi.Anchor")));
			this.l_siborikomi.AutoSize = ((bool)(resources.GetObject("l_siborikomi.AutoSize")));
			this.l_siborikomi.BackColor = System.Drawing.SystemColors.HighlightText;
			this.l_siborikomi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.l_siborikomi.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("l_siborikomi.Dock")));
			this.l_siborikomi.Enabled = ((bool)(resources.GetObject("l_siborikomi.Enabled")));
			this.l_siborikomi.Font = ((System.Drawing.Font)(resources.GetObject("l_siborikomi.Font")));
			this.l_siborikomi.Image = ((System.Drawing.Image)(resources.GetObject("l_siborikomi.Image")));
			this.l_siborikomi.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("l_siborikomi.ImageAlign")));
			this.l_siborikomi.ImageIndex = ((int)(resources.GetObject("l_siborikomi.ImageIndex")));
			this.l_siborikomi.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("l_siborikomi.ImeMode")));
			this.l_siborikomi.Location = ((System.Drawing.Point)(resources.GetObject("l_siborikomi.Location")));
			this.l_siborikomi.Name = "l_siborikomi";
			this.l_siborikomi.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("l_siborikomi.RightToLeft")));
			this.l_siborikomi.Size = ((System.Drawing.Size)(resources.GetObject("l_siborikomi.Size")));
			this.l_siborikomi.TabIndex = ((int)(resources.GetObject("l_siborikomi.TabIndex")));
			this.l_siborikomi.Text = resources.GetString("l_siborikomi.Text");
			this.l_siborikomi.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("l_siborikomi.TextAlign")));
			this.l_siborikomi.Visible = ((bool)(resources.GetObject("l_siborikomi.Visible")));
			// 
			// ds_kinmu
			// 
			this.ds_kinmu.DataWindowObject = "d_kinmu";
			this.ds_kinmu.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
			// 
			// button1
			// 
			this.button1.AccessibleDescription = resources.GetString("button1.AccessibleDescription");
			this.button1.AccessibleName = resources.GetString("button1.AccessibleName");
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("button1.Anchor")));
			this.button1.BackColor = System.Drawing.Color.OldLace;
			this.button1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button1.BackgroundImage")));
			this.button1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("button1.Dock")));
			this.button1.Enabled = ((bool)(resources.GetObject("button1.Enabled")));
			this.button1.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("button1.FlatStyle")));
			this.button1.Font = ((System.Drawing.Font)(resources.GetObject("button1.Font")));
			this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
			this.button1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("button1.ImageAlign")));
			this.button1.ImageIndex = ((int)(resources.GetObject("button1.ImageIndex")));
			this.button1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("button1.ImeMode")));
			this.button1.Location = ((System.Drawing.Point)(resources.GetObject("button1.Location")));
			this.button1.Name = "button1";
			this.button1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("button1.RightToLeft")));
			this.button1.Size = ((System.Drawing.Size)(resources.GetObject("button1.Size")));
			this.button1.TabIndex = ((int)(resources.GetObject("button1.TabIndex")));
			this.button1.Text = resources.GetString("button1.Text");
			this.button1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("button1.TextAlign")));
			this.button1.Visible = ((bool)(resources.GetObject("button1.Visible")));
			this.button1.Click += new System.EventHandler(this.button1_Click_1);
			// 
			// cb_gaishutu
			// 
			this.cb_gaishutu.AccessibleDescription = resources.GetString("cb_gaishutu.AccessibleDescription");
			this.cb_gaishutu.AccessibleName = resources.GetString("cb_gaishutu.AccessibleName");
			this.cb_gaishutu.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cb_gaishutu.Anchor")));
			this.cb_gaishutu.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cb_gaishutu.Appearance")));
			this.cb_gaishutu.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cb_gaishutu.BackgroundImage")));
			this.cb_gaishutu.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cb_gaishutu.CheckAlign")));
			this.cb_gaishutu.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cb_gaishutu.Dock")));
			this.cb_gaishutu.Enabled = ((bool)(resources.GetObject("cb_gaishutu.Enabled")));
			this.cb_gaishutu.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cb_gaishutu.FlatStyle")));
			this.cb_gaishutu.Font = ((System.Drawing.Font)(resources.GetObject("cb_gaishutu.Font")));
			this.cb_gaishutu.Image = ((System.Drawing.Image)(resources.GetObject("cb_gaishutu.Image")));
			this.cb_gaishutu.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cb_gaishutu.ImageAlign")));
			this.cb_gaishutu.ImageIndex = ((int)(resources.GetObject("cb_gaishutu.ImageIndex")));
			this.cb_gaishutu.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cb_gaishutu.ImeMode")));
			this.cb_gaishutu.Location = ((System.Drawing.Point)(resources.GetObject("cb_gaishutu.Location")));
			this.cb_gaishutu.Name = "cb_gaishutu";
			this.cb_gaishutu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cb_gaishutu.RightToLeft")));
			this.cb_gaishutu.Size = ((System.Drawing.Size)(resources.GetObject("cb_gaishutu.Size")));
			this.cb_gaishutu.TabIndex = ((int)(resources.GetObject("cb_gaishutu.TabIndex")));
			this.cb_gaishutu.Text = resources.GetString("cb_gaishutu.Text");
			this.cb_gaishutu.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cb_gaishutu.TextAlign")));
			this.cb_gaishutu.Visible = ((bool)(resources.GetObject("cb_gaishutu.Visible")));
			this.cb_gaishutu.CheckedChanged += new System.EventHandler(this.cb_gaishutu_CheckedChanged);
			// 
			// tbc
			// 
			this.tbc.AccessibleDescription = resources.GetString("tbc.AccessibleDescription");
			this.tbc.AccessibleName = resources.GetString("tbc.AccessibleName");
			this.tbc.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tbc.Alignment")));
			this.tbc.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbc.Anchor")));
			this.tbc.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tbc.Appearance")));
			this.tbc.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbc.BackgroundImage")));
			this.tbc.Controls.Add(this.tp1);
			this.tbc.Controls.Add(this.tp2);
			this.tbc.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbc.Dock")));
			this.tbc.Enabled = ((bool)(resources.GetObject("tbc.Enabled")));
			this.tbc.Font = ((System.Drawing.Font)(resources.GetObject("tbc.Font")));
			this.tbc.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbc.ImeMode")));
			this.tbc.ItemSize = ((System.Drawing.Size)(resources.GetObject("tbc.ItemSize")));
			this.tbc.Location = ((System.Drawing.Point)(resources.GetObject("tbc.Location")));
			this.tbc.Name = "tbc";
			this.tbc.Padding = ((System.Drawing.Point)(resources.GetObject("tbc.Padding")));
			this.tbc.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbc.RightToLeft")));
			this.tbc.SelectedIndex = 0;
			this.tbc.ShowToolTips = ((bool)(resources.GetObject("tbc.ShowToolTips")));
			this.tbc.Size = ((System.Drawing.Size)(resources.GetObject("tbc.Size")));
			this.tbc.TabIndex = ((int)(resources.GetObject("tbc.TabIndex")));
			this.tbc.Text = resources.GetString("tbc.Text");
			this.tbc.Visible = ((bool)(resources.GetObject("tbc.Visible")));
			this.tbc.SelectedIndexChanged += new System.EventHandler(this.tbc_SelectedIndexChanged);
			// 
			// tp1
			// 
			this.tp1.AccessibleDescription = resources.GetString("tp1.AccessibleDescription");
			this.tp1.AccessibleName = resources.GetString("tp1.AccessibleName");
			this.tp1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tp1.Anchor")));
			this.tp1.AutoScroll = ((bool)(resources.GetObject("tp1.AutoScroll")));
			this.tp1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tp1.AutoScrollMargin")));
			this.tp1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tp1.AutoScrollMinSize")));
			this.tp1.BackColor = System.Drawing.Color.LightSalmon;
			this.tp1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tp1.BackgroundImage")));
			this.tp1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tp1.Dock")));
			this.tp1.Enabled = ((bool)(resources.GetObject("tp1.Enabled")));
			this.tp1.Font = ((System.Drawing.Font)(resources.GetObject("tp1.Font")));
			this.tp1.ImageIndex = ((int)(resources.GetObject("tp1.ImageIndex")));
			this.tp1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tp1.ImeMode")));
			this.tp1.Location = ((System.Drawing.Point)(resources.GetObject("tp1.Location")));
			this.tp1.Name = "tp1";
			this.tp1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tp1.RightToLeft")));
			this.tp1.Size = ((System.Drawing.Size)(resources.GetObject("tp1.Size")));
			this.tp1.TabIndex = ((int)(resources.GetObject("tp1.TabIndex")));
			this.tp1.Text = resources.GetString("tp1.Text");
			this.tp1.ToolTipText = resources.GetString("tp1.ToolTipText");
			this.tp1.Visible = ((bool)(resources.GetObject("tp1.Visible")));
			// 
			// tp2
			// 
			this.tp2.AccessibleDescription = resources.GetString("tp2.AccessibleDescription");
			this.tp2.AccessibleName = resources.GetString("tp2.AccessibleName");
			this.tp2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tp2.Anchor")));
			this.tp2.AutoScroll = ((bool)(resources.GetObject("tp2.AutoScroll")));
			this.tp2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tp2.AutoScrollMargin")));
			this.tp2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tp2.AutoScrollMinSize")));
			this.tp2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tp2.BackgroundImage")));
			this.tp2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tp2.Dock")));
			this.tp2.Enabled = ((bool)(resources.GetObject("tp2.Enabled")));
			this.tp2.Font = ((System.Drawing.Font)(resources.GetObject("tp2.Font")));
			this.tp2.ImageIndex = ((int)(resources.GetObject("tp2.ImageIndex")));
			this.tp2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tp2.ImeMode")));
			this.tp2.Location = ((System.Drawing.Point)(resources.GetObject("tp2.Location")));
			this.tp2.Name = "tp2";
			this.tp2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tp2.RightToLeft")));
			this.tp2.Size = ((System.Drawing.Size)(resources.GetObject("tp2.Size")));
			this.tp2.TabIndex = ((int)(resources.GetObject("tp2.TabIndex")));
			this.tp2.Text = resources.GetString("tp2.Text");
			this.tp2.ToolTipText = resources.GetString("tp2.ToolTipText");
			this.tp2.Visible = ((bool)(resources.GetObject("tp2.Visible")));
			// 
			// dw_kinmu_all
			// 
			this.dw_kinmu_all.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dw_kinmu_all.Anchor")));
			this.dw_kinmu_all.DataWindowObject = "d_kinmu";
			this.dw_kinmu_all.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dw_kinmu_all.Dock")));
			this.dw_kinmu_all.Enabled = ((bool)(resources.GetObject("dw_kinmu_all.Enabled")));
			this.dw_kinmu_all.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dw_kinmu_all.ImeMode")));
			this.dw_kinmu_all.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
			this.dw_kinmu_all.Location = ((System.Drawing.Point)(resources.GetObject("dw_kinmu_all.Location")));
			this.dw_kinmu_all.Name = "dw_kinmu_all";
			this.dw_kinmu_all.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dw_kinmu_all.RightToLeft")));
			this.dw_kinmu_all.ScrollBars = Sybase.DataWindow.DataWindowScrollBars.Both;
			this.dw_kinmu_all.Size = ((System.Drawing.Size)(resources.GetObject("dw_kinmu_all.Size")));
			this.dw_kinmu_all.TabIndex = ((int)(resources.GetObject("dw_kinmu_all.TabIndex")));
			this.dw_kinmu_all.Text = resources.GetString("dw_kinmu_all.Text");
			this.dw_kinmu_all.Visible = ((bool)(resources.GetObject("dw_kinmu_all.Visible")));
			this.dw_kinmu_all.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dw_kinmu_all_MouseDown);
			// 
			// ds_address
			// 
			this.ds_address.DataWindowObject = "d_address";
			this.ds_address.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
			// 
			// F_card
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.tbc);
			this.Controls.Add(this.cb_gaishutu);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.l_siborikomi);
			this.Controls.Add(this.l_key_midasi);
			this.Controls.Add(this.dw_meibo_list);
			this.Controls.Add(this.l_file);
			this.Controls.Add(this.cbx_file);
			this.Controls.Add(this.b_close);
			this.Controls.Add(this.dw_kinmu);
			this.Controls.Add(this.dw_kinmu_all);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.KeyPreview = true;
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.Menu = this.mainMenu1;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "F_card";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.TopMost = true;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.F_card_KeyDown);
			this.Load += new System.EventHandler(this.F_card_Load);
			((System.ComponentModel.ISupportInitialize)(this.ds_kinmu)).EndInit();
			this.tbc.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ds_address)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Builds dw_kinmu for the person in meibo_id, sei and mei. It splits start and end into
		/// date and time, adds the weekday, and sums hours and time away into the footer labels. a
		/// records the last step reached, for the error message.
		/// </summary>
		private void dw_kinmu_sakusei()
		{
			int	a				= 0;
			string	work1		= "";
			string	work2		= "";
			// Running total of hours for the person. It starts at "00:00" so the footer shows zero
			// when no row has a duration.
			string	jikan		= "00:00";
			string	wk_jikan	= "";
			string	wk_jikan1	= "";
			string	wk_jikan2	= "";
			try {
				// Removes the previous person's rows. The loop below inserts new ones at positions
				// 1 to n, so row ix here matches row ix of the filtered store.
				dw_kinmu.Reset();
				// The previous person's filter is cleared before the new one is set, so the new
				// filter starts from every row.
				ds_kinmu.SetFilter("");
				ds_kinmu.Filter();
				// A row is picked only when the id and both name parts all match the selected
				// person.
				ds_kinmu.SetFilter("id="+meibo_id.ToString()+" and 姓='"+sei+"' and 名='"+mei+"'");
				ds_kinmu.Filter();
				work2	= cbx_file.Text;
				if (work2=="最新") {
					work2	= CaptureForm.saisin_file;
				}
				else {
					// A month entry "YYYY/MM" becomes "YYYY年MM月", and "最新" uses the name held in
					// CaptureForm.saisin_file. The result is kept in select_date for file names.
					work2	= work2.Replace("/","年")+"月";
				}
				select_date	= work2;
				// CaptureForm.mode chooses between work wording (勤務表, 勤務日数) and attendance wording
				// (出席簿, 出席日数) for the heading and the day-count label.
				if (CaptureForm.mode=="勤務") {
					work1	= sei+mei+"さんの"+work2+"の勤務表";
					dw_kinmu.Modify("t_nissuu_midasi.text='勤務日数'");
				}
				else {
					work1	= sei+mei+"さんの"+work2+"の出席簿";
					dw_kinmu.Modify("t_nissuu_midasi.text='出席日数'");
				}

				dw_kinmu.Modify("t_midasi.text='"+work1+"'");
				// With no matching rows the heading is still updated, and finally writes "00:00",
				// "" and 0 into the footer.
				if (ds_kinmu.RowCount==0) {
					return;
				}
				for(int ix=1;ix<=ds_kinmu.RowCount;ix++) {
					dw_kinmu.InsertRow(ix);
					// a is updated before each step, so the err2 message shows how far the current
					// row got.
					a	= 1;
					dw_kinmu.SetItemDecimal(ix,"id",ds_kinmu.GetItemDecimal(ix,"id"));
					a	= 2;
					dw_kinmu.SetItemString(ix,"姓",ds_kinmu.GetItemString(ix,"姓"));
					a	= 3;
					dw_kinmu.SetItemString(ix,"名",ds_kinmu.GetItemString(ix,"名"));
					a	= 4;
					if (!ds_kinmu.IsItemNull(ix,"開始日時")) {
						a	= 5;
						work2	= ds_kinmu.GetItemString(ix,"開始日時");
						// Only values longer than 15 characters are split. The first 10 characters
						// become the date, and the rest, including the separator before the time,
						// becomes the time. That leading separator is why the mail text trims 開始
						// and 終了.
						if (work2.Length>15) {
							a	= 6;
							// Example: a 16-character value in the form "YYYY/MM/DD hh:mm" gives
							// the date "YYYY/MM/DD" and the time " hh:mm". A value of 15
							// characters or fewer leaves both cells empty.
							dw_kinmu.SetItemString(ix,"日付",work2.Substring(0,10));
							a	= 7;
							dw_kinmu.SetItemString(ix,"開始",work2.Substring(10));
						}
					}
					a	= 8;
					if (!ds_kinmu.IsItemNull(ix,"終了日時")) {
						a	= 9;
						work2	= ds_kinmu.GetItemString(ix,"終了日時");
						a	= 10;
						if (work2.Length>15) {
							a	= 11;
							// The end value supplies the date only when the start value did not.
							if (dw_kinmu.IsItemNull(ix,"日付")) {
								dw_kinmu.SetItemString(ix,"日付",work2.Substring(0,10));
							}
							a	= 12;
							dw_kinmu.SetItemString(ix,"終了",work2.Substring(10));
						}
					}
					if (!dw_kinmu.IsItemNull(ix,"日付")) {
						// DayOfWeek formatted with "d" is its number, from 0 for Sunday to 6. It
						// indexes the seven weekday characters, which start with Sunday. A date
						// that DateTime.Parse cannot read throws and ends the build with the err2
						// message.
						int	youbi	= int.Parse(DateTime.Parse(dw_kinmu.GetItemString(ix,"日付")).DayOfWeek.ToString("d"));
						work2					= "日月火水木金土".Substring(youbi,1);
						dw_kinmu.SetItemString(ix,"曜日",work2);
					}
					a	= 13;
					// The duration is copied to 時間 and added to the total. Example: "00:00" plus
					// "08:00" gives "08:00", and adding "07:30" next gives "15:30".
					if (!ds_kinmu.IsItemNull(ix,"経過時間")) {
						wk_jikan	= ds_kinmu.GetItemString(ix,"経過時間");
						dw_kinmu.SetItemString(ix,"時間",wk_jikan);
						wk_jikan1	= jikan_keisan(jikan,"+",wk_jikan);
						jikan		= wk_jikan1;
					}
					a	= 14;
					// "1" shows as OK and any other value shows as NG. A null flag leaves 確認
					// empty.
					if (!ds_kinmu.IsItemNull(ix,"終了確認")) {
						if (ds_kinmu.GetItemString(ix,"終了確認")=="1") {
							dw_kinmu.SetItemString(ix,"確認","OK");
						}
						else {
							dw_kinmu.SetItemString(ix,"確認","NG");
						}
					}
					if (!ds_kinmu.IsItemNull(ix,"外出詳細")) {
						wk_jikan	= ds_kinmu.GetItemString(ix,"外出詳細");
						dw_kinmu.SetItemString(ix,"外出詳細",wk_jikan);
						// 外出 holds the time away for this row, summed from the pairs in 外出詳細.
						wk_jikan	= gaishutu_jikan_keisan(wk_jikan);
						dw_kinmu.SetItemString(ix,"外出",wk_jikan);
						// The away total starts as "", which jikan_keisan reads as zero. It stays
						// "" when no row has away details.
						wk_jikan2	= jikan_keisan(wk_jikan2,"+",wk_jikan);
					}
				}
				a	= 15;
				// The rows are sorted by date once all of them have been inserted, so the order of
				// the file does not matter.
				dw_kinmu.SetSort("日付");
				a	= 16;
				dw_kinmu.Sort();
			}
			catch {
				// Rows inserted before the failure stay in the sheet.
				MessageBox.Show("err2:"+a.ToString());
			}
			finally {
				// Totals are written in finally, so a person with no rows (the early return) shows
				// zero and a failed build still shows whatever was summed before the error.
				dw_kinmu.Modify("t_jikan_goukei.text='"+jikan+"'");
				dw_kinmu.Modify("t_gaishutu_goukei.text='"+wk_jikan2+"'");
				dw_kinmu.Modify("t_nissuu.text='"+dw_kinmu.RowCount.ToString()+"'");
				// Clearing the filter leaves ds_kinmu holding every person's rows again. The recompute
				// menu walks and saves the whole store.
				ds_kinmu.SetFilter("");
				ds_kinmu.Filter();
			}
		}
		/// <summary>
		/// Sums hours and time away over dw_kinmu_all as already imported, and sets the heading for
		/// the chosen month.
		/// </summary>
		private void dw_kinmu_all_sakusei()
		{
			int	a				= 0;
			string	work1		= "";
			string	work2		= "";
			string	jikan		= "00:00";
			string	wk_jikan	= "";
			string	wk_jikan1	= "";
			string	wk_jikan2	= "";
			// Unlike the per-person build, this neither resets nor inserts rows: it works on the
			// rows the import left in dw_kinmu_all.
			try {
				work2	= cbx_file.Text;
				if (work2=="最新") {
					work2	= CaptureForm.saisin_file;
				}
				else {
					work2	= work2.Replace("/","年")+"月";
				}
				select_date	= work2;
				if (CaptureForm.mode=="勤務") {
					work1	= work2+"の勤務表";
					dw_kinmu_all.Modify("t_nissuu_midasi.text='勤務日数合計'");
				}
				else {
					work1	= work2+"の出席簿";
					dw_kinmu_all.Modify("t_nissuu_midasi.text='出席日数合計'");
				}

				dw_kinmu_all.Modify("t_midasi.text='"+work1+"'");
				if (dw_kinmu_all.RowCount==0) {
					return;
				}
				// Unlike the per-person loop, this adds the duration column as it stands and does
				// not copy it into another column.
				for(int ix=1;ix<=dw_kinmu_all.RowCount;ix++) {
					a	= 1;
					if (!dw_kinmu_all.IsItemNull(ix,"経過時間")) {
						a		= 1;
						wk_jikan	= dw_kinmu_all.GetItemString(ix,"経過時間");
						a		= 2;
						wk_jikan1	= jikan_keisan(jikan,"+",wk_jikan);
						a		= 3;
						jikan		= wk_jikan1;
						a		= 4;
					}
					if (!dw_kinmu_all.IsItemNull(ix,"外出詳細")) {
						a		= 5;
						wk_jikan	= dw_kinmu_all.GetItemString(ix,"外出詳細");
						a		= 6;
						dw_kinmu_all.SetItemString(ix,"外出詳細",wk_jikan);
						a		= 7;
						// The 外出 column is written back per row, so the totals and the Excel
						// export read computed values rather than the file's own.
						wk_jikan	= gaishutu_jikan_keisan(wk_jikan);
						a		= 8;
						dw_kinmu_all.SetItemString(ix,"外出",wk_jikan);
						a		= 9;
						wk_jikan2	= jikan_keisan(wk_jikan2,"+",wk_jikan);
					}
				}
				a	= 15;
				// The view is re-sorted by start time on every rebuild, replacing any order set by
				// a header click.
				dw_kinmu_all.SetSort("開始日時");
				a	= 16;
				dw_kinmu_all.Sort();
			}
			catch {
				MessageBox.Show("err2:"+a.ToString());
			}
			finally {
				// Also run for a month with no rows (the early return).
				// wk_jikan1 holds the running total as of the last row that had a duration.
				dw_kinmu_all.Modify("t_jikan_goukei.text='"+wk_jikan1+"'");
				dw_kinmu_all.Modify("t_gaishutu_goukei.text='"+wk_jikan2+"'");
				dw_kinmu_all.Modify("t_nissuu.text='"+dw_kinmu_all.RowCount.ToString()+"'");
				// midasi_henkou runs here, so the start and end headings match the mode after
				// every load, month change or layout swap.
				midasi_henkou();
			}
		}
		/// <summary>
		/// Sums time away from a comma-separated list of "start-end" pairs. Example:
		/// "09:00-10:30,13:00-13:15" gives "01:30" + "00:15" = "01:45". A pair that does not have
		/// exactly one dash, or that has 8 characters or fewer, adds nothing. If no pair counts,
		/// the result is "".
		/// </summary>
		string gaishutu_jikan_keisan(string wk_gaishutu)
		{
			// An empty string splits into a single element with no dash, which falls to the else
			// branch and returns "".
			string[]	w1			= wk_gaishutu.Split(',');
			string		kkansan		= "";
			string[]	w2;
			// More than one element means at least one comma was found.
			if (w1.GetUpperBound(0)>0) {
				for (int ix1=0;ix1<=w1.GetUpperBound(0);ix1++) {
					// Each pair gives end minus start through jikan_keisan, and that difference is
					// added to the running result.
					w2			= w1[ix1].Split('-');
					if (w2.GetUpperBound(0)==1) {
						// Example: "09:00-10:30" has 11 characters and counts, while a short pair
						// such as "9:0-9:3" has 7 and is skipped.
						if (w1[ix1].Length>8) { 
							kkansan	= jikan_keisan(kkansan,"+",jikan_keisan(w2[1],"-",w2[0]));
						}
					}
				}
			}
			else {
				// With no comma the whole string is one pair. Example: "13:00-13:45" gives
				// "00:45".
				w2	= wk_gaishutu.Split('-');
				if (w2.GetUpperBound(0)==1) {
					// A lone pair also needs something after the dash.
					if (wk_gaishutu.Length>8 && wk_gaishutu.Length>wk_gaishutu.IndexOf("-")+1) { 
						kkansan	= jikan_keisan(w2[1],"-",w2[0]);
					}
				}
			}
			return kkansan;
		}
		
		/// <summary>
		/// Renames the start and end column headings on both views: 出勤 and 退勤 in 勤務 mode, 出席 and 帰宅
		/// otherwise.
		/// </summary>
		void midasi_henkou()		
		{
			if (CaptureForm.mode=="勤務") {
				dw_kinmu.Modify("開始_t.text='出勤'");
				dw_kinmu.Modify("終了_t.text='退勤'");
				dw_kinmu_all.Modify("開始日時_t.text='出勤'");
				dw_kinmu_all.Modify("終了日時_t.text='退勤'");
			}
			else {
				dw_kinmu.Modify("開始_t.text='出席'");
				dw_kinmu.Modify("終了_t.text='帰宅'");
				dw_kinmu_all.Modify("開始日時_t.text='出席'");
				dw_kinmu_all.Modify("終了日時_t.text='帰宅'");
			}
		}
		private void F_card_Load(object sender, System.EventArgs e)
		{
			// a records the last step reached, for the err1 message. The file list and the first
			// selection run after the try and are not counted in it.
			int	a	= 0;
			int	idx;
			int	ix;
			string	kinmu_month;
			string[]	kinmu_w	= new string[2];
			System.Collections.ArrayList	al= new System.Collections.ArrayList();
			// A new window opens on the per-person tab, whatever tab the last one was closed on.
			tab_kubun	= "個人別";
			try {
				a	= 1;
				try {
					// Each import has its own catch, so a missing file leaves that list empty and
					// loading goes on; a kinmu file that is there but unreadable sets wk_file_ng.
					dw_meibo_list.ImportFile(CaptureForm.path_data+"\\meibo.txt",FileSaveAsType.Text);
					dw_meibo_list.SetSort("id");
					dw_meibo_list.Sort();
				}
				catch {
				}
				a	= 2;
				try {
					ds_kinmu.ImportFile(CaptureForm.path_data+"\\kinmu.txt",FileSaveAsType.Text);
				}
				catch {
					wk_file_ng	= File.Exists(wk_file);
				}
				a		= 3;
				// dw_kinmu_all is shown while it is filled and summed, and hidden again at step 6
				// because the window opens on the per-person tab.
				dw_kinmu_all.Visible	= true;
				a		= 4;
				try {
					dw_kinmu_all.ImportFile(CaptureForm.path_data+"\\kinmu.txt",FileSaveAsType.Text);
				}
				catch {
					wk_file_ng	= File.Exists(wk_file);
				}
				a		= 5;
				dw_kinmu_all_sakusei();
				a		= 6;
				dw_kinmu_all.Visible	= false;

			}
			catch {
				MessageBox.Show("err1:"+a.ToString());
			}
			// "最新" is always the first entry, and it maps to kinmu.txt.
			cbx_file.Items.Add("最新");
			DirectoryInfo	di	= new DirectoryInfo(CaptureForm.path_data);
			foreach(FileInfo f in di.GetFiles()) {
				kinmu_month	= f.Name;
				// Only names that start with "kinmu" are listed. Example: "kinmuYYYYMM.txt"
				// becomes "YYYY/MM". kinmu.txt itself is left out because its base name is just
				// "kinmu".
				idx		= kinmu_month.IndexOf("kinmu");
				// idx is 0 only when the name starts with "kinmu". Names that merely contain it
				// further in are skipped.
				if (idx==0) {
					kinmu_month			= kinmu_month.Substring(idx);
					kinmu_w		= kinmu_month.Split('.');
					if (kinmu_w[0]!="kinmu" && kinmu_w[1]=="txt") {
						// Characters 5 to 8 of the base name are the year and the rest is the
						// month part. Example: "kinmuYYYYMM" becomes "YYYY/MM".
						al.Add(kinmu_w[0].Substring(5,4)+"/"+kinmu_w[0].Substring(9));
					}
				}
			}
			// The month chooser and its label are made visible only when at least one month file
			// was found.
			if (al.Count>0) {
				cbx_file.Visible	= true;
				l_file.Visible		= true;
				al.Sort();
				// The months are sorted ascending and added back to front, so the newest month
				// follows "最新" at the top.
				for (ix=al.Count;ix>0;ix--) {
					cbx_file.Items.Add(al[ix-1]);
				}
			}
			// Selecting the first person builds dw_kinmu and sets select_date, which the export
			// and mail file names need.
			if (dw_meibo_list.RowCount>0) {
				hanten(1);
			}
			Activate();
			// Attendance mode has no time away, so those columns and the checkbox are hidden and
			// the title is widened.
			if (CaptureForm.mode=="出席") {
				dw_kinmu.Modify("t_2.visible='0'");
				dw_kinmu.Modify("t_gaishutu_goukei.visible='0'");
				dw_kinmu.Modify("外出.visible='0'");
				dw_kinmu.Modify("t_midasi.width=1750");
				dw_kinmu_all.Modify("t_2.visible='0'");
				dw_kinmu_all.Modify("t_gaishutu_goukei.visible='0'");
				dw_kinmu_all.Modify("外出.visible='0'");
				dw_kinmu_all.Modify("t_midasi.width=2500");
				cb_gaishutu.Visible=false;
			}
		}
		/// <summary>
		/// Adds or subtracts two "H:MM" durations. A value with no colon after its first character
		/// counts as zero, so an empty running total works as a starting point. Only the first two
		/// colon parts are read, and a non-numeric part makes int.Parse throw.
		/// </summary>
		string jikan_keisan(string t1, string siki, string t2)
		{
			int	w1h1;
			int	w1m1;
			int	w1h2;
			int	w1m2;
			string[]	w_ww;
			// The colon must come after the first character. Example: ":30" and "" both count as 0
			// hours 0 minutes.
			if (t1.IndexOf(":")>0) {
				w_ww	= t1.Split(':');
				w1h1	= int.Parse(w_ww[0]);
				w1m1	= int.Parse(w_ww[1]);
			}
			else {
				w1h1	= 0;
				w1m1	= 0;
			}
			if (t2.IndexOf(":")>0) {
				w_ww	= t2.Split(':');
				w1h2	= int.Parse(w_ww[0]);
				w1m2	= int.Parse(w_ww[1]);
			}
			else {
				w1h2	= 0;
				w1m2	= 0;
			}
			// Any other operator string skips both branches, and the result is t1 reformatted.
			// Example: "7:5" gives "07:05".
			if (siki=="+") {
				w1h1	+= w1h2;
				w1m1	+= w1m2;
				// A single carry is enough only while each minute part is below 60. Example:
				// "07:45" + "01:30" gives 8 h 75 min, which carries to "09:15".
				if (w1m1>59) {
					w1h1++;
					w1m1	-= 60;
				} 
			}
			if (siki=="-") {
				w1h1	-= w1h2;
				w1m1	-= w1m2;
				// Example: "12:10" - "09:50" gives 3 h -40 min, which borrows to "02:20". If the
				// second value is larger, the hours go negative and are formatted with a minus
				// sign.
				if (w1m1<0) {
					w1h1--;
					w1m1	+= 60;
				} 
			}
			if (w1h1==0 && w1m1==0) {
				return "00:00";
			}
			// Hours above 99 keep every digit. Example: 123 hours and 5 minutes gives "123:05".
			return w1h1.ToString("00")+':'+w1m1.ToString("00");
		}

		/// <summary>
		/// Closes the window. Escape reaches this too, through b_close.PerformClick in
		/// F_card_KeyDown.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Exports every record of the month to a workbook that the user names, starting in the
		/// folder stored under "dir2".
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			Utility					= new TimeCardService();
			// The check runs before the dialog opens, so the user is not asked for a file name
			// when there is nothing to write.
			if (dw_kinmu_all.RowCount==0) {
				Utility.kakunin_msg_hyouji("処理対象のデータがありません。");
				return;
			}
			SaveFileDialog dlg	= new SaveFileDialog();
			dlg.Title			= "保存エクセルファイルの選択";
			string	wkpath		= "";
			// When a folder was stored earlier, the dialog opens in it.
			if (Utility.get_registory(CaptureForm.reg_name,"dir2",ref wkpath)) {
				dlg.InitialDirectory=wkpath;
			}
			dlg.Filter			= "エクセルファイル(*.xls)|*.xls";
			if (CaptureForm.mode=="勤務") {
				// The default name comes from select_date, which the last sheet build set.
				dlg.FileName	= select_date+"勤務表.xls";
			}
			else {
				dlg.FileName	= select_date+"出席簿.xls";
			}
			if (dlg.ShowDialog()==DialogResult.OK) {
				wkpath			= dlg.FileName;
				// Only the folder is remembered, under "dir2", for the next dialog.
				int	idx			= wkpath.LastIndexOf("\\");
				// Example: "C:\out.xls" has its last backslash at index 2, so "C:" is the folder
				// stored.
				if (idx>1) {
					wkpath	= wkpath.Substring(0,idx);
				}
				Utility.set_registory(CaptureForm.reg_name,"dir2",wkpath);
				// Failures show their own messages inside excel_all_sakusei, so only success is
				// reported here.
				if (excel_all_sakusei(dlg.FileName)) {
					MessageBox.Show("エクセルファイル書出し完了!!");
				}
			}
		}

		/// <summary>
		/// Opens F_keisan_jouken as a modal dialog and disposes of it once it closes.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			F_keisan_jouken		k_form	= new F_keisan_jouken();
			k_form.ShowDialog();
			k_form.Dispose();
		}
		/// <summary>
		/// Returns 1 when the filtered staff list is empty, and 0 otherwise.
		/// </summary>
		int	mail_data_sakusei(string wk_shori,string wk_file)
		{
			Utility					= new TimeCardService();
			string		w_text			= "";
			string		w_mail			= "";
			int			w_mail_que		= 0;
			int			seigo_sai	= 0;

			string		work			= "";
			// wk_shori "管理者" sends one mail with the workbook attached to every flagged address in
			// address.txt. Any other value sends each flagged person their own sheet as mail text.
			if (wk_shori=="管理者") {
				// The mail line is comma separated: subject, body, attachment path, then one field
				// per address. The attachment is the workbook that excel_all_sakusei wrote under
				// path_temp.
				w_mail		= wk_file+"送信,"+wk_file+"を送信します。,"+CaptureForm.path_temp+"\\"+wk_file;
				ds_address.Reset();
				// The store is reset first, so repeated sends do not add the address list twice.
				ds_address.ImportFile(CaptureForm.path_data+"\\address.txt",FileSaveAsType.Text);
				for(int ix=1;ix<=ds_address.RowCount;ix++) {
					if (!ds_address.IsItemNull(ix,"address") && !ds_address.IsItemNull(ix,"転送有")) {
						work	= ds_address.GetItemString(ix,"転送有");
						// A flag that sorts after "0", such as "1", marks the recipient. "0" does
						// not.
						if (work.CompareTo("0")>0) {
							w_mail_que	++;
							w_mail	+= ","+ds_address.GetItemString(ix,"address");
						}
					}
				}
				// All flagged addresses go on one line, so this path produces at most one mail
				// line.
				if (w_mail_que>0) {
					Utility.mail_file_sakusei(w_mail);
					Utility.kakunin_msg_hyouji("メール転送完了");
				}
				else {
					Utility.kakunin_msg_hyouji("転送対象の人がいません。");
				}
			}
			else {
				// Clearing the key removes the filter, so every person is visited.
				l_siborikomi.Text="";
				// The typed key is lost, and siborikomi then re-selects the first person.
				siborikomi();
				if (dw_meibo_list.RowCount==0) {
					Utility.kakunin_msg_hyouji("転送対象の人がいません。");
					return 1;
				}
				for(int ix1=1;ix1<=dw_meibo_list.RowCount;ix1++) {
					if (!dw_meibo_list.IsItemNull(ix1,"転送メールアドレス") && !dw_meibo_list.IsItemNull(ix1,"転送有")) {
						work	= dw_meibo_list.GetItemString(ix1,"転送有");
						if (work.CompareTo("0")>0) {
							w_mail_que	= 0;
							// hanten rebuilds dw_kinmu for this person, and the mail body is read
							// from it.
							hanten(ix1);
							// The heading is used both as the subject and as the first line of the
							// body, and each record then adds a block of lines.
							w_mail	= dw_kinmu.Describe("t_midasi.text")+","+dw_kinmu.Describe("t_midasi.text")+"\r\n";
							// Example block: "YYYY/MM/DD(曜)", then " 開始(hh:mm)", " 終了(hh:mm)" and
							// " 時間(hh:mm) 確認(OK)" on the lines after.
							for(int ix2=1;ix2<=dw_kinmu.RowCount;ix2++) {
								w_mail_que++;
								w_mail	+= "\r\n";
								if (!dw_kinmu.IsItemNull(ix2,"日付")) {
									w_text	= dw_kinmu.GetItemString(ix2,"日付");
								}
								else {
									w_text	= "";
								}
								w_mail	+= w_text;
								if (!dw_kinmu.IsItemNull(ix2,"曜日")) {
									w_text	= dw_kinmu.GetItemString(ix2,"曜日");
								}
								else {
									w_text	= "";
								}
								w_mail	+= "("+w_text+")"+"\r\n";
								if (!dw_kinmu.IsItemNull(ix2,"開始")) {
									w_text	= dw_kinmu.GetItemString(ix2,"開始");
								}
								else {
									w_text	= "";
								}
								w_mail	+= " 開始("+w_text.Trim()+")"+"\r\n";
								if (!dw_kinmu.IsItemNull(ix2,"終了")) {
									w_text	= dw_kinmu.GetItemString(ix2,"終了");
								}
								else {
									w_text	= "";
								}
								w_mail	+= " 終了("+w_text.Trim()+")"+"\r\n";
								if (!dw_kinmu.IsItemNull(ix2,"時間")) {
									w_text	= dw_kinmu.GetItemString(ix2,"時間");
								}
								else {
									w_text	= "";
								}
								w_mail	+= " 時間("+w_text+")";
								if (!dw_kinmu.IsItemNull(ix2,"確認")) {
									w_text	= dw_kinmu.GetItemString(ix2,"確認");
								}
								else {
									w_text	= "";
								}
								w_mail	+= " 確認("+w_text+")";
							}
							// A person with no records in the month gets no mail and is not
							// counted.
							if (w_mail_que>0) {
								seigo_sai	++;
								w_mail	+= "\r\n"+"\r\n"+dw_kinmu.Describe("t_nissuu_midasi.text")+":"+dw_kinmu.Describe("t_nissuu.text")+"\r\n";
								w_mail	+= "時間合計:"+dw_kinmu.Describe("t_jikan_goukei.text");
								// The empty field between the two commas is the attachment slot,
								// which stays blank for these mails.
								w_mail	+= ",,"+dw_meibo_list.GetItemString(row,"転送メールアドレス");
								// The timestamp is renewed before each message as a 17-digit
								// string that runs down to milliseconds.
								CaptureForm.nitiji	= DateTime.Now;
								CaptureForm.jikan_name	= CaptureForm.nitiji.Year.ToString()+CaptureForm.nitiji.Month.ToString("00")+CaptureForm.nitiji.Day.ToString("00")+CaptureForm.nitiji.Hour.ToString("00")+CaptureForm.nitiji.Minute.ToString("00")+CaptureForm.nitiji.Second.ToString("00")+CaptureForm.nitiji.Millisecond.ToString("000");
								// One mail line is written for each person who is sent a sheet.
								Utility.mail_file_sakusei(w_mail);
							}
						}
					}
				}
				// The first person is shown again after the loop.
				hanten(1);
				// seigo_sai counts the people sent a sheet. Zero shows the same message as an
				// empty list.
				if (seigo_sai==0) {
					Utility.kakunin_msg_hyouji("転送対象の人がいません。");
				}
				else {
					Utility.kakunin_msg_hyouji(seigo_sai.ToString()+"人に転送しました。");
				}
			}
			return 0;
		}

		/// <summary>
		/// Recomputes each record's duration and confirmation flag through
		/// TimeCardService.keika_jikan, saves them to wk_file and reloads both views.
		/// </summary>
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			Utility					= new TimeCardService();
			// A file that could not be read is not saved over with the rows that are missing.
			if (wk_file_ng) {
				Utility.kakunin_msg_hyouji(wk_file+"を読み込めませんでした。");
				return;
			}
			string	s, e2;
			string	result	= "";
			string wk_flag;
			int seigo_sai	= 0;
			// The per-person tab works on ds_kinmu and the all-records tab works on dw_kinmu_all.
			// Each branch saves its own store and then reloads the other from the file.
			if (tab_kubun=="個人別") {
				int	seigo	= 0;
				try {
					// ds_kinmu has no filter here, because dw_kinmu_sakusei clears it on the way
					// out, so every person's rows are recomputed.
					for(int ix=1;ix<=ds_kinmu.RowCount;ix++) {
						seigo	= 1;
						if (!ds_kinmu.IsItemNull(ix,"開始日時")) {
							s	= ds_kinmu.GetItemString(ix,"開始日時");
						}
						else {
							s	= "";
						}
						seigo	= 2;
						if (!ds_kinmu.IsItemNull(ix,"終了日時")) {
							e2	= ds_kinmu.GetItemString(ix,"終了日時");
						}
						else {
							e2	= "";
						}
						seigo	= 3;
						// A result of 0 from keika_jikan marks the record as confirmed, stored as
						// "1" and shown as OK. Any other result stores "0", shown as NG.
						seigo_sai	= Utility.keika_jikan(s,e2,ref result);
						seigo	= 4;
						if (seigo_sai==0) {
							wk_flag	= "1";
						}
						else {
							wk_flag	= "0";
						}
						ds_kinmu.SetItemString(ix,"終了確認",wk_flag);
						seigo	= 5;
						ds_kinmu.SetItemString(ix,"経過時間",result);
					}
				}
				catch {
					// After this message, the rows updated so far are still saved below.
					MessageBox.Show("err:"+seigo.ToString());
				}
				// The filter is cleared again before saving, so no rows are left out of the file.
				ds_kinmu.SetFilter("");
				ds_kinmu.Filter();
				// The file is saved without a header row, the same layout the import reads.
				ds_kinmu.SaveAs(wk_file,FileSaveAsType.Text,false);
				// Redisplays the current person with the new durations.
				hanten(row);
				// 全件 is reloaded from the saved file as well.
				dw_kinmu_all.Reset();
				try {
					dw_kinmu_all.ImportFile(wk_file,FileSaveAsType.Text);
				}
				catch {
				}
				dw_kinmu_all_sakusei();
			}
			else {
				// This branch has no try, so an error here ends the handler before the save.
				for(int ix=1;ix<=dw_kinmu_all.RowCount;ix++) {
					if (!dw_kinmu_all.IsItemNull(ix,"開始日時")) {
						s	= dw_kinmu_all.GetItemString(ix,"開始日時");
					}
					else {
						s	= "";
					}
					if (!dw_kinmu_all.IsItemNull(ix,"終了日時")) {
						e2	= dw_kinmu_all.GetItemString(ix,"終了日時");
					}
					else {
						e2	= "";
					}
					seigo_sai	= Utility.keika_jikan(s,e2,ref result);
					if (seigo_sai==0) {
						wk_flag	= "1";
					}
					else {
						wk_flag	= "0";
					}
					dw_kinmu_all.SetItemString(ix,"終了確認",wk_flag);
					dw_kinmu_all.SetItemString(ix,"経過時間",result);
				}
				// Totals are rebuilt before saving, so the labels match the new durations.
				dw_kinmu_all_sakusei();
				dw_kinmu_all.SaveAs(wk_file,FileSaveAsType.Text,false);
				// The per-person store is reloaded from the saved file as well.
				ds_kinmu.Reset();
				try {
					ds_kinmu.ImportFile(wk_file,FileSaveAsType.Text);
				}
				catch {
				}
				// The current person's sheet is rebuilt from the reloaded store with the same id
				// and names.
				dw_kinmu_sakusei();
			}
			Utility.kakunin_msg_hyouji("経過時間再計算完了");
		}

		/// <summary>
		/// Switches to another month's file and rebuilds both views from it.
		/// </summary>
		private void cbx_file_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A month entry "YYYY/MM" maps back to "kinmuYYYYMM.txt", and "最新" maps to kinmu.txt.
			string	wk_timecard	= cbx_file.SelectedItem.ToString();	
			if (wk_timecard=="最新") {
				wk_file	= CaptureForm.path_data+"\\kinmu.txt";
			}
			else {
				// Example: "YYYY/MM" becomes "YYYY" plus "MM", giving path_data\kinmuYYYYMM.txt.
				wk_file	= CaptureForm.path_data+"\\kinmu"+wk_timecard.Substring(0,4)+wk_timecard.Substring(5)+".txt";
			}
			// The flag is cleared for the new file, and any import below that fails sets it again.
			wk_file_ng	= false;
			if (tab_kubun=="個人別") {
				// As in F_card_Load, the hidden all-records view is shown while it is filled and
				// summed.
				dw_kinmu_all.Visible	= true;
				// ImportFile adds rows to those already present, so the control is reset first to
				// keep months from mixing.
				dw_kinmu_all.Reset();
				try {
					dw_kinmu_all.ImportFile(wk_file,FileSaveAsType.Text);
				}
				catch {
					wk_file_ng	= File.Exists(wk_file);
				}
				dw_kinmu_all_sakusei();
				dw_kinmu_all.Visible	= false;
			}
			else {
				dw_kinmu_all.Reset();
				try {
					dw_kinmu_all.ImportFile(wk_file,FileSaveAsType.Text);
				}
				catch {
					wk_file_ng	= File.Exists(wk_file);
				}
				dw_kinmu_all_sakusei();
			}

			// The per-person store is reset and reloaded the same way, and dw_kinmu is then
			// rebuilt from it.
			ds_kinmu.Reset();
			try {
				ds_kinmu.ImportFile(wk_file,FileSaveAsType.Text);
			}
			catch {
				wk_file_ng	= File.Exists(wk_file);
			}
			// The same person is kept, and the heading now names the new month.
			dw_kinmu_sakusei();
		}

		private void dw_kinmu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		/// <summary>
		/// Applies the typed key to the staff list and shows the first match.
		/// </summary>
		private void siborikomi()
		{
			// Example: typing "TA" keeps rows whose 絞込キー begins with "TA".
			if (l_siborikomi.Text.Length>0) {
				// The typed letters match as a prefix of 絞込キー, and an empty key removes the
				// filter. When nothing matches, the sheet is cleared.
				dw_meibo_list.SetFilter("絞込キー like '"+l_siborikomi.Text+"%'");
			}
			else {
				dw_meibo_list.SetFilter("");
			}
			dw_meibo_list.Filter();
			if (dw_meibo_list.RowCount>0) {
				hanten(1);
			}
			else {
				dw_kinmu.Reset();
			}
		}
		private void menuItem3_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// KeyPreview is set in InitializeComponent, so the form sees keys before the child
		/// controls do.
		/// </summary>
		private void F_card_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// On the all-records tab every key is ignored, Escape included.
			if (tab_kubun=="全件") {
				return;
			}
			string	key	= e.KeyCode.ToString();
			if (key=="Escape") {
				if (b_close.Visible) {
					b_close.PerformClick();
				}
			}
			// The filter label is hidden only on the all-records tab, so this stops key handling
			// there.
			if (l_siborikomi.Visible==false) {
				return;
			}
			// Up and Down move the selection within the filtered list and stop at its ends.
			if (key=="Down") {
				// CurrentRow is the staff list's focused row. Example: at row 3 of 3, Down does
				// nothing.
				int work_row	= dw_meibo_list.CurrentRow+1;
				if (work_row<=dw_meibo_list.RowCount) {
					hanten(work_row);
				}
				return;
			}
			if (key=="Up") {
				int work_row	= dw_meibo_list.CurrentRow-1;
				if (work_row>0) {
					hanten(work_row);
				}
				return;
			}
			// Example: a key "TAK" becomes "TA" and the list is filtered again.
			if (key=="Back") {
				if (l_siborikomi.Text.Length>0) {
					l_siborikomi.Text=l_siborikomi.Text.Substring(0,l_siborikomi.Text.Length-1);
					siborikomi();
				}
			}
			// Only single letters A to Z extend the key. KeyCode names such as "D1" or "F1" are
			// longer and are skipped.
			if (String.Compare(key,"A")>=0 && String.Compare(key,"Z")<=0 && key.Length==1) {
				l_siborikomi.Text+=key;
				siborikomi();
			}
		}

		private void dw_meibo_list_RowFocusChanged(object sender, Sybase.DataWindow.RowFocusChangedEventArgs e)
		{
			// Recorded even while yokusi is set, so row follows every focus change.
			row	= e.RowNumber;
			// While hanten is running, only the row number is recorded.
			if (yokusi==0) {
				hanten(row);
			}
		}
		/// <summary>
		/// Makes wk_row the only selected person, copies its id and names into the static fields,
		/// and rebuilds that person's sheet in dw_kinmu. A row past the end is ignored.
		/// </summary>
		void hanten(int wk_row)
		{
			if (wk_row>dw_meibo_list.RowCount) {
				return;
			}
			// The flag stops dw_meibo_list_RowFocusChanged from calling back into hanten while
			// this method selects and scrolls rows. row is still updated meanwhile.
			yokusi	= 1;
			// Every row is deselected first, so only wk_row stays highlighted.
			for(int ix=1;ix<=dw_meibo_list.RowCount;ix++) {
				dw_meibo_list.SelectRow(ix,false);
			}
			dw_meibo_list.SelectRow(wk_row,true);
			dw_meibo_list.ScrollToRow(wk_row);
			// The id and names must be set before dw_kinmu_sakusei, which filters on them.
			meibo_id	= dw_meibo_list.GetItemDecimal(wk_row,"id");
			sei			= dw_meibo_list.GetItemString(wk_row,"姓");
			mei			= dw_meibo_list.GetItemString(wk_row,"名");
			dw_kinmu_sakusei();
			// Cleared at the end, so later clicks in the list rebuild the sheet again.
			yokusi	= 0;
		}
		void yobidasi()
		{
		}

		/// <summary>
		/// Prints the view of the current tab after a yes or no confirmation.
		/// </summary>
		private void button1_Click_1(object sender, System.EventArgs e)
		{
			DialogResult	pos_sw	= MessageBox.Show("印刷の準備はよろしいですか?","確認",MessageBoxButtons.YesNo);
			if (pos_sw==DialogResult.No) {
				return;
			}
			// Both branches set the same margins and preview steps, each on its own view.
			if (tab_kubun=="個人別") {
				dw_kinmu.Modify("DataWindow.Print.Margin.Top=200");
				dw_kinmu.Modify("DataWindow.Print.Margin.Left=300");
				dw_kinmu.Modify("DataWindow.Print.Margin.Bottom=200");
				// Preview is turned on for the print and turned off again afterwards.
				dw_kinmu.Modify("DataWindow.Print.Preview=yes");
				dw_kinmu.Print(true);
				dw_kinmu.Modify("DataWindow.Print.Preview=no");
			}
			else {
				dw_kinmu_all.Modify("DataWindow.Print.Margin.Top=200");
				dw_kinmu_all.Modify("DataWindow.Print.Margin.Left=300");
				dw_kinmu_all.Modify("DataWindow.Print.Margin.Bottom=200");
				dw_kinmu_all.Modify("DataWindow.Print.Preview=yes");
				dw_kinmu_all.Print(true);
				dw_kinmu_all.Modify("DataWindow.Print.Preview=no");
			}
		}

		/// <summary>
		/// Swaps the layouts and refills both views from wk_file.
		/// </summary>
		private void cb_gaishutu_CheckedChanged(object sender, System.EventArgs e)
		{
			if (cb_gaishutu.Checked) {
				// The alternate layouts are used while the box is checked, and both controls are
				// then refilled.
				dw_kinmu.DataWindowObject="d_card2";
				dw_kinmu_all.DataWindowObject="d_kinmu2";
			}
			else {
				dw_kinmu.DataWindowObject="d_card";
				dw_kinmu_all.DataWindowObject="d_kinmu";
			}
			
			// On the per-person tab the all-records view is shown while it is filled, and dw_kinmu
			// is rebuilt from ds_kinmu, which is not reloaded.
			if (tab_kubun=="個人別") {
				dw_kinmu_all.Visible	= true;
				dw_kinmu_all.ImportFile(wk_file,FileSaveAsType.Text);
				dw_kinmu_all_sakusei();
				dw_kinmu_all.Visible	= false;
				dw_kinmu_sakusei();
			}
			else {
				// On the all-records tab the hidden per-person view is shown while it is rebuilt,
				// the same pattern used for the other view.
				dw_kinmu.Visible		= true;
				dw_kinmu_sakusei();
				dw_kinmu.Visible		= false;
				dw_kinmu_all.ImportFile(wk_file,FileSaveAsType.Text);
				dw_kinmu_all_sakusei();
			}
		}
		/// <summary>
		/// Writes the workbook: sheet 1 holds every record with a totals row, and excel_kobetu adds
		/// one sheet for each person in the staff list. Returns true after a save or after the text
		/// fallback.
		/// </summary>
		private bool excel_all_sakusei(string fname)
		{
			Utility					= new TimeCardService();
			if (dw_kinmu_all.RowCount==0) {
				return false;
			}

			int	seigo_sai		= 0;
			// The wait cursor is set back to the arrow before each return below.
			Cursor				= Cursors.WaitCursor;	
			// An existing file is deleted first. If it cannot be removed, the export stops and
			// returns false.
			if (System.IO.File.Exists(fname)) {
				try {
					System.IO.File.Delete(fname);
				}
				catch {
					Utility.kakunin_msg_hyouji(fname+"を上書きできませんでした。");
					Cursor		= Cursors.Arrow;	
					return false;
				}
			}
			Excel.Application		oXL			= null;
			try {
				seigo_sai			= 1;
				// Type.Missing stands for each optional COM argument.
				object				hyoujun = System.Type.Missing;

				// Excel is started hidden. Quit is called on every path below once it has started.
				oXL						= new Excel.ApplicationClass();
				oXL.Visible				= false;
				Excel._Workbook				oWB			= oXL.Workbooks.Add(hyoujun);
				int	worksheet_js	= dw_meibo_list.RowCount;
				seigo_sai			= 2;
				// With n staff this adds n-2 sheets, and excel_kobetu writes to sheets 2 through
				// n+1, so the new workbook must start with three sheets. Example: 5 staff add 3
				// sheets, for 6 in all.
				if (worksheet_js>2) {
					// ix runs from 2 to n-1, adding n-2 sheets.
					for(int ix=2;ix<dw_meibo_list.RowCount;ix++) {
						Excel.Worksheet oWS = (Excel.Worksheet)oWB.Worksheets.Add(hyoujun,hyoujun, hyoujun,hyoujun);
					}
				}
				seigo_sai			= 3;
				// Sheet 1 is the all-records sheet, named after the month and the mode.
				Excel.Worksheet	ows		= (Excel.Worksheet)oWB.Worksheets[1];
				if (CaptureForm.mode=="勤務") {
					ows.Name			= "全件"+select_date+"勤務表";
				}
				else {
					ows.Name			= "全件"+select_date+"出席簿";
				}
				ows.Cells[1,1]	= "id";
				ows.Cells[1,2]	= "姓";
				ows.Cells[1,3]	= "名";
				if (CaptureForm.mode=="勤務") {
					ows.Cells[1,4]	= "出勤";
					ows.Cells[1,5]	= "退勤";
				}
				else {
					ows.Cells[1,4]	= "出席";
					ows.Cells[1,5]	= "帰宅";
				}
				ows.Cells[1,6]	= "時間";
				ows.Cells[1,7]	= "確認";
				// The away columns, H and I, exist only in 勤務 mode.
				if (CaptureForm.mode=="勤務") {
					ows.Cells[1,8]	= "外出";
					ows.Cells[1,9]	= "外出詳細";
				}
				seigo_sai			= 4;
				for(int ix=1;ix<=dw_kinmu_all.RowCount;ix++) {
					// Row ix of the view goes to sheet row ix+1, below the header row.
					if (!dw_kinmu_all.IsItemNull(ix,"id")) {			ows.Cells[ix+1,1]	= dw_kinmu_all.GetItemString(ix,"id");}
					if (!dw_kinmu_all.IsItemNull(ix,"姓")) {			ows.Cells[ix+1,2]	= dw_kinmu_all.GetItemString(ix,"姓");}
					if (!dw_kinmu_all.IsItemNull(ix,"名")) {			ows.Cells[ix+1,3]	= dw_kinmu_all.GetItemString(ix,"名");}
					if (!dw_kinmu_all.IsItemNull(ix,"開始日時")) {		ows.Cells[ix+1,4]	= dw_kinmu_all.GetItemString(ix,"開始日時");}
					if (!dw_kinmu_all.IsItemNull(ix,"終了日時")) {		ows.Cells[ix+1,5]	= dw_kinmu_all.GetItemString(ix,"終了日時");}
					if (!dw_kinmu_all.IsItemNull(ix,"経過時間")) {		ows.Cells[ix+1,6]	= dw_kinmu_all.GetItemString(ix,"経過時間");}
					if (!dw_kinmu_all.IsItemNull(ix,"終了確認")) {		
						// The flag is written the same way as on the per-person sheet: "1" becomes
						// OK, and any other value becomes NG.
						if (dw_kinmu_all.GetItemString(ix,"終了確認")=="1") {ows.Cells[ix+1,7]	= "OK";}
						else {	ows.Cells[ix+1,7]	= "NG";}
					}
					if (CaptureForm.mode=="勤務") {
						if (!dw_kinmu_all.IsItemNull(ix,"外出")) {			ows.Cells[ix+1,8]	= dw_kinmu_all.GetItemString(ix,"外出");}
						if (!dw_kinmu_all.IsItemNull(ix,"外出詳細")) {		ows.Cells[ix+1,9]	= dw_kinmu_all.GetItemString(ix,"外出詳細");}
					}
				}
				// Data fills rows 2 to RowCount+1 under the header, and the totals go on the next
				// row. Example: 10 records fill rows 2 to 11, and row 12 holds "=SUM(F2:F11)".
				int	row_num_m	= dw_kinmu_all.RowCount+2;
				int	row_num		= dw_kinmu_all.RowCount+1;
				seigo_sai			= 5;
				if (row_num_m>2) {
					Excel.Range oRng;

					oRng				= ows.get_Range("F2",("F"+row_num_m.ToString()));
					// "[h]:mm" keeps hours past 24 in the total, so 30 hours shows as 30:00 rather
					// than 06:00.
					oRng.NumberFormatLocal	= "[h]:mm";
					ows.Cells[row_num_m,6]			= "=SUM(F2:F"+row_num.ToString()+")";
					if (CaptureForm.mode=="勤務") {
						oRng				= ows.get_Range("H2",("H"+row_num_m.ToString()));
						oRng.NumberFormatLocal	= "[h]:mm";
						ows.Cells[row_num_m,8]			= "=SUM(H2:H"+row_num.ToString()+")";
					}
					// The totals row repeats the view's day-count label and count in columns A and
					// B.
					ows.Cells[row_num_m,1]	= dw_kinmu_all.Describe("t_nissuu_midasi.text");
					ows.Cells[row_num_m,2]	= dw_kinmu_all.Describe("t_nissuu.text");
					ows.Cells[row_num_m,5]	= "時間合計";
					if (CaptureForm.mode=="勤務") {
						ows.Cells[row_num_m,7]	= "外出合計";
					}
					if (CaptureForm.mode=="勤務") {
						oRng				= ows.get_Range("A1",("H"+row_num_m.ToString()));
					}
					else {
						oRng				= ows.get_Range("A1",("G"+row_num_m.ToString()));
					}
					// Everything from the header to the totals row is centred.
					oRng.HorizontalAlignment	= Excel.Constants.xlCenter;
					if (CaptureForm.mode=="勤務") {
						oRng				= ows.get_Range("A1","I1");
					}
					else {
						oRng				= ows.get_Range("A1","G1");
					}
					oRng.Interior.ColorIndex	= 8;
					oRng				= ows.get_Range("A"+row_num_m.ToString(),("A"+row_num_m.ToString()));
					oRng.Interior.ColorIndex	= 8;
					oRng				= ows.get_Range("E"+row_num_m.ToString(),("E"+row_num_m.ToString()));
					oRng.Interior.ColorIndex	= 8;
					if (CaptureForm.mode=="勤務") {
						oRng				= ows.get_Range("G"+row_num_m.ToString(),("G"+row_num_m.ToString()));
						oRng.Interior.ColorIndex	= 8;
					}
					if (CaptureForm.mode=="勤務") {
						// Borders cover the header and the data rows. The totals row gets separate
						// bordered blocks below.
						oRng				= ows.get_Range("A1","I"+row_num.ToString());
					}
					else {
						oRng				= ows.get_Range("A1","G"+row_num.ToString());
					}
					oRng.Borders.LineStyle	= Excel.XlLineStyle.xlContinuous;
					oRng.Borders.Weight		= Excel.XlBorderWeight.xlThin;
					oRng.Borders.ColorIndex	= Excel.XlColorIndex.xlColorIndexAutomatic;
					oRng				= ows.get_Range("A"+row_num_m.ToString(),("B"+row_num_m.ToString()));
					oRng.Borders.LineStyle	= Excel.XlLineStyle.xlContinuous;
					oRng.Borders.Weight		= Excel.XlBorderWeight.xlThin;
					oRng.Borders.ColorIndex	= Excel.XlColorIndex.xlColorIndexAutomatic;
					if (CaptureForm.mode=="勤務") {
						oRng				= ows.get_Range("E"+row_num_m.ToString(),("H"+row_num_m.ToString()));
					}
					else {
						oRng				= ows.get_Range("E"+row_num_m.ToString(),("F"+row_num_m.ToString()));
					}
					oRng.Borders.LineStyle	= Excel.XlLineStyle.xlContinuous;
					oRng.Borders.Weight		= Excel.XlBorderWeight.xlThin;
					oRng.Borders.ColorIndex	= Excel.XlColorIndex.xlColorIndexAutomatic;

					oRng				= ows.get_Range("A1","A1");
					oRng.ColumnWidth		= 11;
					oRng				= ows.get_Range("D1","D1");
					oRng.ColumnWidth		= 16;
					oRng				= ows.get_Range("E1","E1");
					oRng.ColumnWidth		= 15;
					if (CaptureForm.mode=="勤務") {
						oRng				= ows.get_Range("I1","I1");
						oRng.ColumnWidth		= 73;
					}
				}
				
				seigo_sai			= 6;
				// A failed per-person sheet is not saved or mailed as a whole workbook.
				if (!excel_kobetu(ref oXL,ref oWB) && dw_meibo_list.RowCount>0) {
					oXL.Quit();
					Cursor		= Cursors.Arrow;	
					return false;
				}
							seigo_sai			= 7;
				try {
					// The workbook is saved in the xlWorkbookNormal format.
					oWB.SaveAs(fname,Excel.XlFileFormat.xlWorkbookNormal, 
						hyoujun, hyoujun, hyoujun, hyoujun,
						Excel.XlSaveAsAccessMode.xlNoChange, 
						hyoujun, hyoujun, hyoujun, hyoujun, hyoujun);
				}
				catch {
					// Excel is quit on a failed save as well.
					oXL.Quit();
					Cursor		= Cursors.Arrow;	
					Utility.kakunin_msg_hyouji(fname+"を上書きできませんでした。");
					return false;
				}
				oXL.Quit();
			}
			catch {
				if (oXL!=null) {
					oXL.Quit();
				}
				Cursor		= Cursors.Arrow;	
				// Step 1 failing means Excel could not be started or the workbook could not be
				// added. The records are then written as text with headers under the chosen name,
				// and true is returned.
				if (seigo_sai==1) {
					// The header flag true writes column names on the first line.
					dw_kinmu_all.SaveAs(fname,FileSaveAsType.Text,true);
					return true;
				}
				else {
					// Other steps show "err" with the step number and return false.
					MessageBox.Show("err"+seigo_sai.ToString());
				}
				return false;
			}
			Cursor		= Cursors.Arrow;	
			return true;
		}
		/// <summary>
		/// Fills sheets 2 to n+1 with one person each, taking the rows from dw_kinmu after hanten
		/// rebuilds it. Returns false for an empty list or any error.
		/// </summary>
		private bool excel_kobetu(ref Excel.Application oXL,ref Excel._Workbook oWB)
		{
			int	seigo_sai	= 0;
			if (dw_meibo_list.RowCount==0) {
				return false;
			}

			try {
				seigo_sai			= 2;
				for(int ix=1;ix<=dw_meibo_list.RowCount;ix++) {
					// Person ix goes on sheet ix+1, because sheet 1 holds all records.
					Excel.Worksheet	ows		= (Excel.Worksheet)oWB.Worksheets[ix+1];
					// The "(ix)" suffix keeps sheet names distinct when two people share a name,
					// since Excel rejects duplicate sheet names.
					ows.Name			= dw_meibo_list.GetItemString(ix,"姓")+dw_meibo_list.GetItemString(ix,"名")+"("+ix.ToString()+")";
					// hanten refills dw_kinmu with this person's rows before they are copied.
					hanten(ix);
					ows.Cells[1,1]	= "日付";
					ows.Cells[1,2]	= "曜日";
					if (CaptureForm.mode=="勤務") {
						ows.Cells[1,3]	= "出勤";
						ows.Cells[1,4]	= "退勤";
					}
					else {
						ows.Cells[1,3]	= "出席";
						ows.Cells[1,4]	= "帰宅";
					}
					ows.Cells[1,5]	= "時間";
					ows.Cells[1,6]	= "確認";
					if (CaptureForm.mode=="勤務") {
						ows.Cells[1,7]	= "外出";
						ows.Cells[1,8]	= "外出詳細";
					}
					// These are the per-person columns, with the date and time already split and
					// the weekday added by dw_kinmu_sakusei.
					for(int ix2=1;ix2<=dw_kinmu.RowCount;ix2++) {
						if (!dw_kinmu.IsItemNull(ix2,"日付")) {			ows.Cells[ix2+1,1]	= dw_kinmu.GetItemString(ix2,"日付");}
						if (!dw_kinmu.IsItemNull(ix2,"曜日")) {			ows.Cells[ix2+1,2]	= dw_kinmu.GetItemString(ix2,"曜日");}
						if (!dw_kinmu.IsItemNull(ix2,"開始")) {			ows.Cells[ix2+1,3]	= dw_kinmu.GetItemString(ix2,"開始");}
						if (!dw_kinmu.IsItemNull(ix2,"終了")) {			ows.Cells[ix2+1,4]	= dw_kinmu.GetItemString(ix2,"終了");}
						if (!dw_kinmu.IsItemNull(ix2,"時間")) {			ows.Cells[ix2+1,5]	= dw_kinmu.GetItemString(ix2,"時間");}
						if (!dw_kinmu.IsItemNull(ix2,"確認")) {			ows.Cells[ix2+1,6]	= dw_kinmu.GetItemString(ix2,"確認");}
						if (CaptureForm.mode=="勤務") {
							if (!dw_kinmu.IsItemNull(ix2,"外出")) {			ows.Cells[ix2+1,7]	= dw_kinmu.GetItemString(ix2,"外出");}
							if (!dw_kinmu.IsItemNull(ix2,"外出詳細")) {		ows.Cells[ix2+1,8]	= dw_kinmu.GetItemString(ix2,"外出詳細");}
						}
					}
					// Example: 20 records fill rows 2 to 21, and row 22 holds "=SUM(E2:E21)" and
					// "=SUM(G2:G21)".
					int	row_num_m	= dw_kinmu.RowCount+2;
					int	row_num		= dw_kinmu.RowCount+1;
					if (row_num_m>2) {
						Excel.Range	oRng;

						oRng				= ows.get_Range("E2",("E"+row_num_m.ToString()));
						oRng.NumberFormatLocal	= "[h]:mm";
						ows.Cells[row_num_m,5]			= "=SUM(E2:E"+row_num.ToString()+")";
						oRng				= ows.get_Range("G2",("G"+row_num_m.ToString()));
						oRng.NumberFormatLocal	= "[h]:mm";
						ows.Cells[row_num_m,7]			= "=SUM(G2:G"+row_num.ToString()+")";
						ows.Cells[row_num_m,1]	= dw_kinmu.Describe("t_nissuu_midasi.text");
						ows.Cells[row_num_m,2]	= dw_kinmu.Describe("t_nissuu.text");
						ows.Cells[row_num_m,4]	= "時間合計";
						if (CaptureForm.mode=="勤務") {
							ows.Cells[row_num_m,6]	= "外出合計";
						}
						oRng				= ows.get_Range("A1",("G"+row_num_m.ToString()));
						oRng.HorizontalAlignment	= Excel.Constants.xlCenter;
						oRng				= ows.get_Range("A1","H1");
						oRng.Interior.ColorIndex	= 8;
						oRng				= ows.get_Range("A"+row_num_m.ToString(),("A"+row_num_m.ToString()));
						oRng.Interior.ColorIndex	= 8;
						oRng				= ows.get_Range("D"+row_num_m.ToString(),("D"+row_num_m.ToString()));
						oRng.Interior.ColorIndex	= 8;
						oRng				= ows.get_Range("F"+row_num_m.ToString(),("F"+row_num_m.ToString()));
						oRng.Interior.ColorIndex	= 8;
						if (CaptureForm.mode=="勤務") {
							oRng				= ows.get_Range("A1",("H"+row_num.ToString()));
						}
						else {
							oRng				= ows.get_Range("A1",("G"+row_num.ToString()));
						}
						oRng.Borders.LineStyle	= Excel.XlLineStyle.xlContinuous;
						oRng.Borders.Weight		= Excel.XlBorderWeight.xlThin;
						oRng.Borders.ColorIndex	= Excel.XlColorIndex.xlColorIndexAutomatic;
						oRng				= ows.get_Range("A"+row_num_m.ToString(),("B"+row_num_m.ToString()));
						oRng.Borders.LineStyle	= Excel.XlLineStyle.xlContinuous;
						oRng.Borders.Weight		= Excel.XlBorderWeight.xlThin;
						oRng.Borders.ColorIndex	= Excel.XlColorIndex.xlColorIndexAutomatic;
						oRng				= ows.get_Range("D"+row_num_m.ToString(),("G"+row_num_m.ToString()));
						oRng.Borders.LineStyle	= Excel.XlLineStyle.xlContinuous;
						oRng.Borders.Weight		= Excel.XlBorderWeight.xlThin;
						oRng.Borders.ColorIndex	= Excel.XlColorIndex.xlColorIndexAutomatic;
						oRng				= ows.get_Range("A1","A1");
						oRng.ColumnWidth		= 11;
						if (CaptureForm.mode=="勤務") {
							oRng				= ows.get_Range("H1","H1");
							oRng.ColumnWidth		= 73;
						}
					}
				}
				// Puts the first person back on screen, because the loop left the last one
				// showing.
				hanten(1);

			}
			catch {
				// The message shows step 2, the last step set before the loop.
				MessageBox.Show("err"+seigo_sai.ToString());
				return false;
			}
			return true;
		}
		/// <summary>
		/// Writes a workbook with only per-person sheets, 1 to n, and reports success itself.
		/// </summary>
		private bool excel_sakusei(string fname)
		{
			if (dw_meibo_list.RowCount==0) {
				return false;
			}

			Excel.Application	oXL	= null;
			Excel._Workbook		oWB;
			Excel.Range			oRng;
			Excel.Worksheet		oWS;
			int	seigo_sai				= 0;
			if (System.IO.File.Exists(fname)) {
				try {
					System.IO.File.Delete(fname);
				}
				catch {
					Utility.kakunin_msg_hyouji(fname+"を上書きできませんでした。");
					return false;
				}
			}
			try {
				oXL					= new Excel.ApplicationClass();
				oXL.Visible			= false;
				object	hyoujun		= System.Type.Missing;
				oWB					= oXL.Workbooks.Add(hyoujun);
				int	worksheet_js	= dw_meibo_list.RowCount;
				seigo_sai			= 1;
				// Sheets 1 through n are used here, so n-3 are added to a workbook that must start
				// with three.
				if (worksheet_js>3) {
					// ix runs from 3 to n-1. Example: 5 staff add 2 sheets, for 5 in all.
					for(int ix=3;ix<dw_meibo_list.RowCount;ix++) {
						oWS = (Excel.Worksheet)oWB.Worksheets.Add(hyoujun,hyoujun,hyoujun,hyoujun);
					}
				}
				seigo_sai			= 2;
				for(int ix=1;ix<=dw_meibo_list.RowCount;ix++) {
					oWS					= (Excel.Worksheet)oWB.Worksheets[ix];
					oWS.Name			= dw_meibo_list.GetItemString(ix,"姓")+dw_meibo_list.GetItemString(ix,"名")+"("+ix.ToString()+")";
					hanten(ix);
					oWS.Cells[1,1]	= "日付";
					oWS.Cells[1,2]	= "曜日";
					// Here the start and end headings are 開始 and 終了 in both modes.
					oWS.Cells[1,3]	= "開始";
					oWS.Cells[1,4]	= "終了";
					oWS.Cells[1,5]	= "時間";
					oWS.Cells[1,6]	= "確認";
					if (CaptureForm.mode=="勤務") {
						oWS.Cells[1,7]	= "外出";
						oWS.Cells[1,8]	= "外出詳細";
					}
					for(int ix2=1;ix2<=dw_kinmu.RowCount;ix2++) {
						if (!dw_kinmu.IsItemNull(ix2,"日付")) {			oWS.Cells[ix2+1,1]	= dw_kinmu.GetItemString(ix2,"日付");}
						if (!dw_kinmu.IsItemNull(ix2,"曜日")) {			oWS.Cells[ix2+1,2]	= dw_kinmu.GetItemString(ix2,"曜日");}
						if (!dw_kinmu.IsItemNull(ix2,"開始")) {			oWS.Cells[ix2+1,3]	= dw_kinmu.GetItemString(ix2,"開始");}
						if (!dw_kinmu.IsItemNull(ix2,"終了")) {			oWS.Cells[ix2+1,4]	= dw_kinmu.GetItemString(ix2,"終了");}
						if (!dw_kinmu.IsItemNull(ix2,"時間")) {			oWS.Cells[ix2+1,5]	= dw_kinmu.GetItemString(ix2,"時間");}
						if (!dw_kinmu.IsItemNull(ix2,"確認")) {			oWS.Cells[ix2+1,6]	= dw_kinmu.GetItemString(ix2,"確認");}
						if (CaptureForm.mode=="勤務") {
							if (!dw_kinmu.IsItemNull(ix2,"外出")) {			oWS.Cells[ix2+1,7]	= dw_kinmu.GetItemString(ix2,"外出");}
							if (!dw_kinmu.IsItemNull(ix2,"外出詳細")) {		oWS.Cells[ix2+1,8]	= dw_kinmu.GetItemString(ix2,"外出詳細");}
						}
					}
					int	row_num_m	= dw_kinmu.RowCount+2;
					int	row_num		= dw_kinmu.RowCount+1;
					if (row_num_m>2) {
						oRng				= oWS.get_Range("E2",("E"+row_num_m.ToString()));
						oRng.NumberFormatLocal	= "[h]:mm";
						oWS.Cells[row_num_m,5]			= "=SUM(E2:E"+row_num.ToString()+")";
						oRng				= oWS.get_Range("G2",("G"+row_num_m.ToString()));
						oRng.NumberFormatLocal	= "[h]:mm";
						oWS.Cells[row_num_m,7]			= "=SUM(G2:G"+row_num.ToString()+")";
						oWS.Cells[row_num_m,1]	= dw_kinmu.Describe("t_nissuu_midasi.text");
						oWS.Cells[row_num_m,2]	= dw_kinmu.Describe("t_nissuu.text");
						oWS.Cells[row_num_m,4]	= "時間合計";
						if (CaptureForm.mode=="勤務") {
							oWS.Cells[row_num_m,6]	= "外出合計";
						}
						oRng				= oWS.get_Range("A1",("G"+row_num_m.ToString()));
						oRng.HorizontalAlignment	= Excel.Constants.xlCenter;
						oRng				= oWS.get_Range("A1","H1");
						oRng.Interior.ColorIndex	= 8;
						oRng				= oWS.get_Range("A"+row_num_m.ToString(),("A"+row_num_m.ToString()));
						oRng.Interior.ColorIndex	= 8;
						oRng				= oWS.get_Range("D"+row_num_m.ToString(),("D"+row_num_m.ToString()));
						oRng.Interior.ColorIndex	= 8;
						oRng				= oWS.get_Range("F"+row_num_m.ToString(),("F"+row_num_m.ToString()));
						oRng.Interior.ColorIndex	= 8;
						if (CaptureForm.mode=="勤務") {
							oRng				= oWS.get_Range("A1",("H"+row_num.ToString()));
						}
						else {
							oRng				= oWS.get_Range("A1",("G"+row_num.ToString()));
						}
						oRng.Borders.LineStyle	= Excel.XlLineStyle.xlContinuous;
						oRng.Borders.Weight		= Excel.XlBorderWeight.xlThin;
						oRng.Borders.ColorIndex	= Excel.XlColorIndex.xlColorIndexAutomatic;
						oRng				= oWS.get_Range("A"+row_num_m.ToString(),("B"+row_num_m.ToString()));
						oRng.Borders.LineStyle	= Excel.XlLineStyle.xlContinuous;
						oRng.Borders.Weight		= Excel.XlBorderWeight.xlThin;
						oRng.Borders.ColorIndex	= Excel.XlColorIndex.xlColorIndexAutomatic;
						oRng				= oWS.get_Range("D"+row_num_m.ToString(),("G"+row_num_m.ToString()));
						oRng.Borders.LineStyle	= Excel.XlLineStyle.xlContinuous;
						oRng.Borders.Weight		= Excel.XlBorderWeight.xlThin;
						oRng.Borders.ColorIndex	= Excel.XlColorIndex.xlColorIndexAutomatic;
						oRng				= oWS.get_Range("A1","A1");
						oRng.ColumnWidth		= 11;
						if (CaptureForm.mode=="勤務") {
							oRng				= oWS.get_Range("H1","H1");
							oRng.ColumnWidth		= 73;
						}
					}
				}
				seigo_sai			= 3;
				try {
					oWB.SaveAs(fname,Excel.XlFileFormat.xlWorkbookNormal, 
						hyoujun, hyoujun, hyoujun, hyoujun,
						Excel.XlSaveAsAccessMode.xlNoChange, 
						hyoujun, hyoujun, hyoujun, hyoujun, hyoujun);
				}
				catch {
					oXL.Quit();
					Utility.kakunin_msg_hyouji(fname+"を上書きできませんでした。");
					return false;
				}
				// The first person is shown again once the workbook is saved.
				hanten(1);
				oXL.Quit();
			}
			catch {
				if (oXL!=null) {
					oXL.Quit();
				}
				MessageBox.Show("err"+seigo_sai.ToString());
				return false;
			}
			Utility.kakunin_msg_hyouji("エクセルファイル書出し完了!!");
			return true;
		}

		/// <summary>
		/// Writes the per-person workbook to a fixed path on drive C.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			excel_sakusei("c:\\sample_user.xls");
		}

		private void tbc_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			TabControl	wk_tbc	= (TabControl)sender;
			// The tab is told apart by its Name, tp1 for the per-person tab.
			if (wk_tbc.SelectedTab.Name=="tp1") {
				tab_kubun	= "個人別";
				dw_meibo_list.Visible	= true;
				dw_kinmu.Visible	= true;
				dw_kinmu_all.Visible	= false;
				l_key_midasi.Visible	= true;
				l_siborikomi.Visible	= true;
			}
			else {
				tab_kubun	= "全件";
				dw_meibo_list.Visible	= false;
				dw_kinmu.Visible	= false;
				dw_kinmu_all.Visible	= true;
				l_key_midasi.Visible	= false;
				l_siborikomi.Visible	= false;
			}
		}

		/// <summary>
		/// Per-person export. Its folder is stored under "dir", apart from the "dir2" used by the
		/// all-records export.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Utility					= new TimeCardService();
			SaveFileDialog dlg	= new SaveFileDialog();
			dlg.Title			= "保存エクセルファイルの選択";
			string	wkpath		= "";
			if (Utility.get_registory(CaptureForm.reg_name,"dir",ref wkpath)) {
				dlg.InitialDirectory=wkpath;
			}
			dlg.Filter			= "エクセルファイル(*.xls)|*.xls";
			if (CaptureForm.mode=="勤務") {
				dlg.FileName	= "個人別"+select_date+"勤務表.xls";
			}
			else {
				dlg.FileName	= "個人別"+select_date+"出席簿.xls";
			}
			if (dlg.ShowDialog()==DialogResult.OK) {
				wkpath			= dlg.FileName;
				int	idx			= wkpath.LastIndexOf("\\");
				if (idx>1) {
					wkpath	= wkpath.Substring(0,idx);
				}
				Utility.set_registory(CaptureForm.reg_name,"dir",wkpath);
				excel_sakusei(dlg.FileName);
			}
		}

		/// <summary>
		/// Same flow as menuItem1_Click, but the default name starts with 全件. An empty view makes
		/// excel_all_sakusei return false with no message.
		/// </summary>
		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			Utility					= new TimeCardService();
			SaveFileDialog dlg	= new SaveFileDialog();
			dlg.Title			= "保存エクセルファイルの選択";
			string	wkpath		= "";
			if (Utility.get_registory(CaptureForm.reg_name,"dir2",ref wkpath)) {
				dlg.InitialDirectory=wkpath;
			}
			dlg.Filter			= "エクセルファイル(*.xls)|*.xls";
			if (CaptureForm.mode=="勤務") {
				dlg.FileName	= "全件"+select_date+"勤務表.xls";
			}
			else {
				dlg.FileName	= "全件"+select_date+"出席簿.xls";
			}
			if (dlg.ShowDialog()==DialogResult.OK) {
				wkpath			= dlg.FileName;
				int	idx			= wkpath.LastIndexOf("\\");
				if (idx>1) {
					wkpath	= wkpath.Substring(0,idx);
				}
				Utility.set_registory(CaptureForm.reg_name,"dir2",wkpath);
				if (excel_all_sakusei(dlg.FileName)) {
					MessageBox.Show("エクセルファイル書出し完了!!");
				}
			}
		}

		private void m_管理者へエクセルファイルを送る_Click(object sender, System.EventArgs e)
		{
			Utility					= new TimeCardService();
			// mail_sw at 0 means there is no one to send to, so nothing is built.
			if (CaptureForm.mail_sw==0) {
				Utility.kakunin_msg_hyouji("転送対象の人がいません。");
				return;
			}
			DialogResult	pos_sw	= MessageBox.Show("管理者へエクセルファイルを送っても良いですか？","確認",MessageBoxButtons.YesNo);
			if (pos_sw==DialogResult.No) {
				return;
			}
			string	wk_file;
			// The same name is used for the file in path_temp and for the attachment in the mail
			// line.
			if (CaptureForm.mode=="勤務") {
				wk_file	= select_date+"勤務表.xls";
			}
			else {
				wk_file	= select_date+"出席簿.xls";
			}
			// The workbook is written to path_temp under the same name that the mail line
			// attaches.
			if (excel_all_sakusei(CaptureForm.path_temp+"\\"+wk_file)) {
				// Mail is built only after the workbook was written.
				mail_data_sakusei("管理者",wk_file);
			}
		}

		private void m_個別に勤務表を送る_Click(object sender, System.EventArgs e)
		{
			// Sends each flagged person their sheet as mail text, after a yes or no confirmation.
			string	wk_file;
			string	work;
			if (CaptureForm.mode=="勤務") {
				work	= "勤務表";
			}
			else {
				work	= "出席簿";
			}
			DialogResult	pos_sw	= MessageBox.Show("個別に"+work+"を送っても良いですか？","確認",MessageBoxButtons.YesNo);
			if (pos_sw==DialogResult.No) {
				return;
			}
			wk_file	= select_date+work+".xls";
			mail_data_sakusei("個別",wk_file);
		}

		/// <summary>
		/// Sorts the all-records view by the header clicked, and toggles its direction on each
		/// repeat click.
		/// </summary>
		private void dw_kinmu_all_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (dw_kinmu_all.RowCount==0) {
				return;
			}
			int		wk_x	= e.X;
			int		wk_y	= e.Y;
			// Clicks are mapped by pixel position onto the header of the layout. y below 37 is the
			// top header row, and 37 to 50 is the 外出詳細 row. These bounds must follow any change to
			// the layout.
			bool	wk_soto	= wk_y>50 || wk_y<2 || wk_x<2 || wk_x>689;
			if (wk_soto) {
				return;
			}
			string	wk_item	= "";
			if (wk_y<37) {
				// Clicks in the gaps between ranges leave wk_item empty and do nothing. Example: x
				// = 46 falls between id and 姓.
				if (wk_x>1  && wk_x<45) { wk_item="id";}
				if (wk_x>48 && wk_x<122) { wk_item="姓";}
				if (wk_x>124 && wk_x<197) { wk_item="名";}
				if (wk_x>200 && wk_x<358) { wk_item="開始日時";}
				if (wk_x>361 && wk_x<519) { wk_item="終了日時";}
				if (wk_x>522 && wk_x<581) { wk_item="経過時間";}
				if (wk_x>584 && wk_x<626) { wk_item="終了確認";}
				if (wk_x>629 && wk_x<688) { wk_item="外出";}
			}
			else {
				if (wk_x>1 && wk_x<688) { wk_item="外出詳細";}
			}
			if (wk_item.CompareTo("")==0) {
				return;
			}
			string	wk_hoko	= "";
			// A hidden marker means this column is not the current sort, so sorting starts
			// ascending. A shown "▲" flips it to descending.
			if (dw_kinmu_all.Describe("t_"+wk_item+".visible")=="0") {
				wk_hoko	= "A";
			}
			else {
				if (dw_kinmu_all.Describe("t_"+wk_item+".text")=="▲") {
					wk_hoko	= "D";
				}
				else {
					wk_hoko	= "A";
				}
			}
			// Sorting by one part of the name uses the other part as a tiebreak, in the same
			// direction.
			if (wk_item=="姓") {
				dw_kinmu_all.SetSort("姓 "+wk_hoko+",名 "+wk_hoko);
			}
			else {
				if (wk_item=="名") {
					dw_kinmu_all.SetSort("名 "+wk_hoko+",姓 "+wk_hoko);
				}
				else {
					// Other columns sort on that column alone.
					dw_kinmu_all.SetSort(wk_item+" "+wk_hoko);
				}
			}
			dw_kinmu_all.Sort();
			if (wk_hoko=="A") {
				dw_kinmu_all.Modify("t_"+wk_item+".text='▲'");
			}
			else {
				dw_kinmu_all.Modify("t_"+wk_item+".text='▼'");
			}
			dw_kinmu_all.Modify("t_"+wk_item+".visible='1'");

			// The marker of the previously sorted column is hidden, so only one marker shows.
			if (mae_item.CompareTo("")>0 && mae_item!=wk_item) {
				dw_kinmu_all.Modify("t_"+mae_item+".visible='0'");
			}
			mae_item	= wk_item;
		}

		/// <summary>
		/// Sorts the staff list by id, 姓 or 名 from a header click, with the same marker handling as
		/// the all-records view.
		/// </summary>
		private void dw_meibo_list_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (dw_meibo_list.RowCount==0) {
				return;
			}
			int		wk_x	= e.X;
			int		wk_y	= e.Y;
			// Only clicks in the header band, with y from 1 to 12, sort the list.
			if (wk_y>12 || wk_y<1) {
				return;
			}
			string	wk_item	= "";
			// Only three columns sort. A click outside these ranges returns without change.
			if (wk_x>1  && wk_x<42) { wk_item="id";}
			if (wk_x>45 && wk_x<113) { wk_item="姓";}
			if (wk_x>116 && wk_x<184) { wk_item="名";}
			if (wk_item.CompareTo("")==0) {
				return;
			}
			string	wk_hoko	= "";
			if (dw_meibo_list.Describe("t_"+wk_item+".visible")=="0") {
				wk_hoko	= "A";
			}
			else {
				if (dw_meibo_list.Describe("t_"+wk_item+".text")=="▲") {
					wk_hoko	= "D";
				}
				else {
					wk_hoko	= "A";
				}
			}
			if (wk_item=="姓") {
				dw_meibo_list.SetSort("姓 "+wk_hoko+",名 "+wk_hoko);
			}
			if (wk_item=="名") {
				dw_meibo_list.SetSort("名 "+wk_hoko+",姓 "+wk_hoko);
			}
			// id sorts alone, with no tiebreak column.
			if (wk_item=="id") {
				dw_meibo_list.SetSort(wk_item+" "+wk_hoko);
			}
			dw_meibo_list.Sort();
			if (wk_hoko=="A") {
				dw_meibo_list.Modify("t_"+wk_item+".text='▲'");
			}
			else {
				dw_meibo_list.Modify("t_"+wk_item+".text='▼'");
			}
			dw_meibo_list.Modify("t_"+wk_item+".visible='1'");

			if (mae_item_meibo.CompareTo("")>0 && mae_item_meibo!=wk_item) {
				dw_meibo_list.Modify("t_"+mae_item_meibo+".visible='0'");
			}
			mae_item_meibo	= wk_item;
			// Keeps the selected person current and in view at the row the new order gave them.
			row	= dw_meibo_list.FindRow("id="+meibo_id.ToString(),1,dw_meibo_list.RowCount);
			dw_meibo_list.ScrollToRow(row);
		}
	}
}
