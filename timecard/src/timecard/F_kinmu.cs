/*
 * Shows work-time rows read from text files in a DataWindow grid, lets the user switch between the
 * current file and monthly files, sort by clicking the header, and export the grid to Excel. The
 * load handler imports kinmu.txt and fills the file combo box, and the combo handler turns a
 * chosen label back into a file name, so the two must agree on the label format. Folder, mode and
 * the requested action are shared through static members of CaptureForm. The static fields
 * mae_item and kinmu_id carry sort and selection state between header clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using Sybase.DataWindow;

namespace timecard
{
	public class F_kinmu : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private Sybase.DataWindow.DataWindowControl dw_meibo_list;
		private Sybase.DataWindow.DataWindowControl dataWindowControl1;
		private System.Windows.Forms.CheckBox cb_gaishutu;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label l_siborikomi;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button b_close;
		private System.Windows.Forms.ComboBox cmb_file;
		private System.Windows.Forms.Label l_file;
		private System.Windows.Forms.TabControl tbc;
		private System.Windows.Forms.TabPage tp1;
		public System.Windows.Forms.TabPage tp2;
		/// <summary>
		/// Name of the column last sorted by a header click. The mouse handler hides that column's
		/// marker when another column is sorted. It is empty until the first sort.
		/// </summary>
		public  static string mae_item = "" ;
		
		/// <summary>
		/// Id of the row to select again after each sort. A value of 0 or less turns that off.
		/// </summary>
		public static decimal kinmu_id = 0;
		/// <summary>
		/// Created anew by the Excel export handler and used only for its completion message.
		/// </summary>
		public static  TimeCardService Utility ;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Grid on the second tab that holds the imported rows. The import, sort, selection and
		/// export code all work on it.
		/// </summary>
		private Sybase.DataWindow.DataWindowControl dw_kinmu;
		public F_kinmu()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(F_kinmu));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.tbc = new System.Windows.Forms.TabControl();
			this.tp1 = new System.Windows.Forms.TabPage();
			this.tp2 = new System.Windows.Forms.TabPage();
			this.dw_meibo_list = new Sybase.DataWindow.DataWindowControl();
			this.dataWindowControl1 = new Sybase.DataWindow.DataWindowControl();
			this.cb_gaishutu = new System.Windows.Forms.CheckBox();
			this.button2 = new System.Windows.Forms.Button();
			this.l_siborikomi = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.l_file = new System.Windows.Forms.Label();
			this.cmb_file = new System.Windows.Forms.ComboBox();
			this.b_close = new System.Windows.Forms.Button();
			this.dw_kinmu = new Sybase.DataWindow.DataWindowControl();
			this.tbc.SuspendLayout();
			this.tp1.SuspendLayout();
			this.tp2.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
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
			// menuItem3
			// 
			this.menuItem3.Enabled = ((bool)(resources.GetObject("menuItem3.Enabled")));
			this.menuItem3.Index = 1;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem4,
																					  this.menuItem5});
			this.menuItem3.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem3.Shortcut")));
			this.menuItem3.ShowShortcut = ((bool)(resources.GetObject("menuItem3.ShowShortcut")));
			this.menuItem3.Text = resources.GetString("menuItem3.Text");
			this.menuItem3.Visible = ((bool)(resources.GetObject("menuItem3.Visible")));
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Enabled = ((bool)(resources.GetObject("menuItem4.Enabled")));
			this.menuItem4.Index = 0;
			this.menuItem4.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem4.Shortcut")));
			this.menuItem4.ShowShortcut = ((bool)(resources.GetObject("menuItem4.ShowShortcut")));
			this.menuItem4.Text = resources.GetString("menuItem4.Text");
			this.menuItem4.Visible = ((bool)(resources.GetObject("menuItem4.Visible")));
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Enabled = ((bool)(resources.GetObject("menuItem5.Enabled")));
			this.menuItem5.Index = 1;
			this.menuItem5.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem5.Shortcut")));
			this.menuItem5.ShowShortcut = ((bool)(resources.GetObject("menuItem5.ShowShortcut")));
			this.menuItem5.Text = resources.GetString("menuItem5.Text");
			this.menuItem5.Visible = ((bool)(resources.GetObject("menuItem5.Visible")));
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// tbc
			// 
			this.tbc.AccessibleDescription = resources.GetString("tbc.AccessibleDescription");
			this.tbc.AccessibleName = resources.GetString("tbc.AccessibleName");
			this.tbc.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tbc.Alignment")));
			this.tbc.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbc.Anchor")));
			this.tbc.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tbc.Appearance")));
			this.tbc.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbc.BackgroundImage")));
			this.tbc.Controls.AddRange(new System.Windows.Forms.Control[] {
																			  this.tp1,
																			  this.tp2});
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
			this.tbc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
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
			this.tp1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tp1.BackgroundImage")));
			this.tp1.Controls.AddRange(new System.Windows.Forms.Control[] {
																			  this.dw_meibo_list,
																			  this.dataWindowControl1});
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
			this.tp2.Controls.AddRange(new System.Windows.Forms.Control[] {
																			  this.dw_kinmu});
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
			this.tp2.LocationChanged += new System.EventHandler(this.tp2_LocationChanged);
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
			// 
			// dataWindowControl1
			// 
			this.dataWindowControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dataWindowControl1.Anchor")));
			this.dataWindowControl1.DataWindowObject = "d_card";
			this.dataWindowControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dataWindowControl1.Dock")));
			this.dataWindowControl1.Enabled = ((bool)(resources.GetObject("dataWindowControl1.Enabled")));
			this.dataWindowControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dataWindowControl1.ImeMode")));
			this.dataWindowControl1.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
			this.dataWindowControl1.Location = ((System.Drawing.Point)(resources.GetObject("dataWindowControl1.Location")));
			this.dataWindowControl1.Name = "dataWindowControl1";
			this.dataWindowControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dataWindowControl1.RightToLeft")));
			this.dataWindowControl1.ScrollBars = Sybase.DataWindow.DataWindowScrollBars.Horizontal;
			this.dataWindowControl1.Size = ((System.Drawing.Size)(resources.GetObject("dataWindowControl1.Size")));
			this.dataWindowControl1.TabIndex = ((int)(resources.GetObject("dataWindowControl1.TabIndex")));
			this.dataWindowControl1.Text = resources.GetString("dataWindowControl1.Text");
			this.dataWindowControl1.Visible = ((bool)(resources.GetObject("dataWindowControl1.Visible")));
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
			// 
			// button2
			// 
			this.button2.AccessibleDescription = resources.GetString("button2.AccessibleDescription");
			this.button2.AccessibleName = resources.GetString("button2.AccessibleName");
			this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("button2.Anchor")));
			this.button2.BackColor = System.Drawing.Color.OldLace;
			this.button2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button2.BackgroundImage")));
			this.button2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("button2.Dock")));
			this.button2.Enabled = ((bool)(resources.GetObject("button2.Enabled")));
			this.button2.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("button2.FlatStyle")));
			this.button2.Font = ((System.Drawing.Font)(resources.GetObject("button2.Font")));
			this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
			this.button2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("button2.ImageAlign")));
			this.button2.ImageIndex = ((int)(resources.GetObject("button2.ImageIndex")));
			this.button2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("button2.ImeMode")));
			this.button2.Location = ((System.Drawing.Point)(resources.GetObject("button2.Location")));
			this.button2.Name = "button2";
			this.button2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("button2.RightToLeft")));
			this.button2.Size = ((System.Drawing.Size)(resources.GetObject("button2.Size")));
			this.button2.TabIndex = ((int)(resources.GetObject("button2.TabIndex")));
			this.button2.Text = resources.GetString("button2.Text");
			this.button2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("button2.TextAlign")));
			this.button2.Visible = ((bool)(resources.GetObject("button2.Visible")));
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
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.BackColor = System.Drawing.Color.PapayaWhip;
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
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
			// cmb_file
			// 
			this.cmb_file.AccessibleDescription = resources.GetString("cmb_file.AccessibleDescription");
			this.cmb_file.AccessibleName = resources.GetString("cmb_file.AccessibleName");
			this.cmb_file.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmb_file.Anchor")));
			this.cmb_file.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmb_file.BackgroundImage")));
			this.cmb_file.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmb_file.Dock")));
			this.cmb_file.Enabled = ((bool)(resources.GetObject("cmb_file.Enabled")));
			this.cmb_file.Font = ((System.Drawing.Font)(resources.GetObject("cmb_file.Font")));
			this.cmb_file.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmb_file.ImeMode")));
			this.cmb_file.IntegralHeight = ((bool)(resources.GetObject("cmb_file.IntegralHeight")));
			this.cmb_file.ItemHeight = ((int)(resources.GetObject("cmb_file.ItemHeight")));
			this.cmb_file.Location = ((System.Drawing.Point)(resources.GetObject("cmb_file.Location")));
			this.cmb_file.MaxDropDownItems = ((int)(resources.GetObject("cmb_file.MaxDropDownItems")));
			this.cmb_file.MaxLength = ((int)(resources.GetObject("cmb_file.MaxLength")));
			this.cmb_file.Name = "cmb_file";
			this.cmb_file.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmb_file.RightToLeft")));
			this.cmb_file.Size = ((System.Drawing.Size)(resources.GetObject("cmb_file.Size")));
			this.cmb_file.TabIndex = ((int)(resources.GetObject("cmb_file.TabIndex")));
			this.cmb_file.Text = resources.GetString("cmb_file.Text");
			this.cmb_file.Visible = ((bool)(resources.GetObject("cmb_file.Visible")));
			this.cmb_file.SelectedIndexChanged += new System.EventHandler(this.cmb_file_SelectedIndexChanged);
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
			this.b_close.Click += new System.EventHandler(this.b_close_Click);
			// 
			// dw_kinmu
			// 
			this.dw_kinmu.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dw_kinmu.Anchor")));
			this.dw_kinmu.DataWindowObject = "d_kinmu";
			this.dw_kinmu.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dw_kinmu.Dock")));
			this.dw_kinmu.Enabled = ((bool)(resources.GetObject("dw_kinmu.Enabled")));
			this.dw_kinmu.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dw_kinmu.ImeMode")));
			this.dw_kinmu.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
			this.dw_kinmu.Location = ((System.Drawing.Point)(resources.GetObject("dw_kinmu.Location")));
			this.dw_kinmu.Name = "dw_kinmu";
			this.dw_kinmu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dw_kinmu.RightToLeft")));
			this.dw_kinmu.ScrollBars = Sybase.DataWindow.DataWindowScrollBars.Horizontal;
			this.dw_kinmu.Size = ((System.Drawing.Size)(resources.GetObject("dw_kinmu.Size")));
			this.dw_kinmu.TabIndex = ((int)(resources.GetObject("dw_kinmu.TabIndex")));
			this.dw_kinmu.Text = resources.GetString("dw_kinmu.Text");
			this.dw_kinmu.Visible = ((bool)(resources.GetObject("dw_kinmu.Visible")));
			this.dw_kinmu.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dw_kinmu_MouseDown);
			// 
			// F_kinmu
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
			this.Controls.Add(this.l_siborikomi);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.l_file);
			this.Controls.Add(this.cmb_file);
			this.Controls.Add(this.b_close);
			this.Controls.Add(this.cb_gaishutu);
			this.Controls.Add(this.button2);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.Menu = this.mainMenu1;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "F_kinmu";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.TopMost = true;
			this.Load += new System.EventHandler(this.F_kinmu_Load);
			this.tbc.ResumeLayout(false);
			this.tp1.ResumeLayout(false);
			this.tp2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	
		private void F_kinmu_Load(object sender, System.EventArgs e)
		{
			
			string wk_file;
			int wk_pos;			
			string[] wk_strs = new string[2];
			
			ArrayList list = new ArrayList();

			MessageBox.Show("start","ok");
			try{
				// If the import fails, the message is shown and the form still opens with whatever
				// rows the grid holds.
				dw_kinmu.ImportFile(CaptureForm.path_data+@"\kinmu.txt",FileSaveAsType.Text);
			}catch{
				MessageBox.Show("import eror ");			
			}			
		
			// This entry comes first and stands for kinmu.txt itself. The combo handler maps it
			// back by its text, not by its index.
			cmb_file.Items.Add("最新");
			System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(CaptureForm.path_data);
		
			foreach(System.IO.FileInfo fi in dir.GetFiles()){
				wk_file = fi.Name;
				wk_pos = wk_file.IndexOf("kinmu");
			
				// Only names that start with "kinmu" are taken. Substring(0) below leaves the name
				// unchanged.
				if(wk_pos == 0){
					wk_file = wk_file.Substring(wk_pos);
					// Example: "kinmu123456.txt" splits into "kinmu123456" and "txt", and the
					// label becomes "1234" + "/" + "56". Only the part after the first dot is
					// compared with "txt", so "kinmu123456.bak.txt" is skipped.
					wk_strs = wk_file.Split(new Char[] {'.'});
					
					if(wk_strs[0] != "kinmu" && wk_strs[1] == "txt"){					
						// Names are expected as "kinmu" + four characters + the rest + ".txt";
						// "kinmuYYYYMM.txt" is listed as "YYYY/MM". Plain "kinmu.txt" is skipped
						// because it is already the "最新" entry.
						list.Add(wk_strs[0].Substring(5,4) + "/" + wk_strs[0].Substring(9));
					}
				}
			}
			
			// The combo box and its label are made visible only when at least one monthly file was
			// found. Otherwise they keep their designer visibility.
			if(list.Count > 0){
				cmb_file.Visible = true;
				l_file.Visible = true;
				// The labels are sorted as strings, which gives month order while the digits are
				// fixed width.
				list.Sort();
			
				// Added in reverse so the newest month comes right after "最新".
				for(int i = list.Count;i>0;i--){
					cmb_file.Items.Add(list[i-1]);
				}								
			}

			MessageBox.Show(CaptureForm.mode,"ok");
			// In this mode, the text object t_2 in the grid on the first tab is hidden.
			if(CaptureForm.mode == "出席"){
				MessageBox.Show("ok","ok");
				 dataWindowControl1.Modify("t_2.visible='0'");
			}
			
		}
		/// <summary>
		/// Rows are 1-based. Every row is deselected first so that only wk_row stays highlighted.
		/// </summary>
		private void hanten(int wk_row){
			for(int i=1;i<=dw_kinmu.RowCount;i++){
				dw_kinmu.SelectRow(i,false);
			}
			dw_kinmu.SelectRow(wk_row,true);
			// After a sort, the selected row may be off screen, so the grid scrolls to it.
			dw_kinmu.ScrollToRow(wk_row);					
		}
		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{ 
			ArrayList list = new ArrayList();
			Utility = new TimeCardService();
			string wk_str;
			
			SaveFileDialog sfd = new SaveFileDialog();
			
			sfd.Title = "保存エクセルファイルの選択";
            
			sfd.Filter = "エクセルファイル(*.xls)|*.xls";
            
			if(sfd.ShowDialog() == DialogResult.OK){
				try{
					// The values are changed in the grid itself because SaveAs writes what the
					// grid holds.
					for(int i=1;i<=dw_kinmu.RowCount;i++){
						wk_str = "";
						// For the export, "1" becomes OK and any other non-empty value becomes NG.
						// The original values are kept in list in row order, so list[i-1] belongs
						// to row i.
						if(!dw_kinmu.IsItemNull(i,"終了確認") && dw_kinmu.GetItemString(i,"終了確認").CompareTo("") > 0){							
							wk_str = dw_kinmu.GetItemString(i,"終了確認");
							if(wk_str == "1"){
								dw_kinmu.SetItemString(i,"終了確認","OK");
							}else{
								dw_kinmu.SetItemString(i,"終了確認","NG");
							}
						}
						list.Add(wk_str);
					}
					try{
						dw_kinmu.SaveAs(sfd.FileName,FileSaveAsType.Excel);
					}finally{
						// Puts the original values back after saving, also when the save fails. A null
						// value comes back as "".
						for(int i=1;i<=dw_kinmu.RowCount;i++){
							dw_kinmu.SetItemString(i,"終了確認",list[i-1].ToString());
						}
					}
					
					// Reached only when SaveAs succeeded. If SaveAs throws, the finally block
					// restores the rows first and then the outer catch shows the error.
					Utility.kakunin_msg_hyouji("エクセルファイル書出し完了!!");
				}catch{
					MessageBox.Show("エクセルファイル書出しでエラーが発生しました!!","*ERR*");
				}			
			}
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			// Opened modally, so this form waits until that dialog closes.
			F_keisan_jouken f = new F_keisan_jouken();
			f.ShowDialog();
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			// Set before closing so the caller can see which action was requested.
			CaptureForm.shori_kubun = "経過時間再計算";
			this.Close();
		}

		private void cbx_file_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		 	
		}

		private void dw_kinmu_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			
			// With no rows there is nothing to sort, so header clicks are ignored.
			if(dw_kinmu.RowCount == 0){
				return;
			}
			
			int wk_x;
			int wk_y;
			string wk_item;
			string wk_sort;
			
			wk_x = e.X;
			wk_y = e.Y;
		
							
			// Pixel coordinates of the header band. The first header line uses y 1 to 11 and the
			// second line (外出) uses y 16 to 27. Clicks in the gap between lines or below the
			// header do nothing.
			if(wk_y > 27 ||  wk_y == 0 || ( wk_y > 11 && wk_y <16)){
				return;
			}
			
			wk_item = "";
			// Rows with y from 12 to 15 have already returned, so this branch covers only y from 1
			// to 11.
			if(wk_y < 15){
				// The x ranges match the column widths of the header layout, and clicks in the few
				// pixels between columns are ignored. These ranges must be changed if the layout
				// changes.
				if(wk_x > 1 && wk_x <47){
					wk_item = "id";
				}
				if(wk_x > 48 && wk_x <130){
					wk_item = "姓";
				}
				if(wk_x > 132 && wk_x <215){
					wk_item = "名";
				}
				if(wk_x > 217 && wk_x <376){
					wk_item = "開始日時";
				}
				if(wk_x > 378 && wk_x <536){
					wk_item = "終了日時";
				}
				if(wk_x > 538 && wk_x <599){
					wk_item = "終了確認";
				}

				if(wk_x > 601 && wk_x <621){
					wk_item = "経過時間";
				}
				
			}else{
				if(wk_x > 1 && wk_x <621){
					wk_item = "外出";
				}
			}

			
			// A click between column ranges leaves wk_item empty, and nothing changes.
			if(wk_item.CompareTo("") == 0){
				return;
			}
			
			//sort
			
			if(dw_kinmu.Describe("t_" + wk_item + ".visible") == "0"){
				wk_sort = "A";
			}else{
				if(dw_kinmu.Describe("t_" + wk_item + ".text") == "▲"){
					wk_sort = "D";
				}else{
					wk_sort = "A";
				}
			}
			
			// The sort string has the form column name plus direction, for example "姓 A".
			dw_kinmu.SetSort(wk_item + " " + wk_sort);
			dw_kinmu.Sort();
			if(wk_sort == "A"){
				dw_kinmu.Modify("t_" + wk_item + ".text='▲'");
			}else{
				dw_kinmu.Modify("t_" + wk_item + ".text='▼'");			
			}
			dw_kinmu.Modify("t_" + wk_item + ".visible='1'");
			// Only one marker stays visible. mae_item is static, so it is shared by every instance
			// of this form.
			if(mae_item.CompareTo("") > 0 && mae_item != wk_item){
				dw_kinmu.Modify("t_" + mae_item + ".visible='0'");							
			}
			mae_item = wk_item;
			
			// Sorting moves rows, so the row for kinmu_id is found and selected again.
			if(kinmu_id > 0){
				// FindRow searches rows 1 through RowCount. Checking for a value above 0 skips
				// both "not found" and error results.
				int wk_row = dw_kinmu.FindRow("id=" + kinmu_id,1,dw_kinmu.RowCount);
				if(wk_row > 0){
					hanten(wk_row);
				}
			}
			
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
		
		}

		private void button1_Click_1(object sender, System.EventArgs e)
		{
			this.Close();	
		}

		private void button1_Click_2(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void b_close_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void tabControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			
		}

		private void cmb_file_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
			// SelectedItem is either "最新" or a "YYYY/MM" label built by the load handler.
			string wk_data = cmb_file.SelectedItem.ToString();
			string wk_file;
			

			if(wk_data == "最新"){
				wk_file = CaptureForm.path_data + @"\kinmu.txt";
			}else{
				// Rebuilds the file name from the label made in the load handler: "YYYY/MM"
				// becomes "kinmuYYYYMM.txt", with Substring(5) skipping the slash. Both places
				// must change together.
				wk_file = CaptureForm.path_data + @"\kinmu" + wk_data.Substring(0,4) + wk_data.Substring(5) + ".txt";
			}
				
			if(dw_kinmu.RowCount > 0){
				// Clears the rows first so the import does not add to the previous month's rows.
				dw_kinmu.RowsDiscard(1,dw_kinmu.RowCount,DataBuffer.Primary);
			}
			try{
				// The old rows were already discarded, so a failed import leaves the grid empty.
				dw_kinmu.ImportFile(wk_file,FileSaveAsType.Text);
			}catch{
				MessageBox.Show("import error");
			}			
			
		}

		private void tbc_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
		}

		private void tp2_LocationChanged(object sender, System.EventArgs e)
		{
			
		}
	}

}
