/*
 * Runs a reception-desk time clock. A person is picked by a card read or from a paged name list
 * filtered by letters. Each start, end, outing or return goes into the in-memory work table, which
 * is saved back to kinmu.txt, and the entry rebuilds the presence list and queues mail request
 * files in the temp folder. Buttons, keys and the card timers lead to namae_sentaku. It either
 * records at once or starts a background frame grab, and timer5 later hands the frame to
 * input_shori, which calls kinmu_tuika or gaishutu_tuika. State is shared through static fields:
 * kubun is the action, row and id are the person, and set_nitiji must refresh nitiji and
 * jikan_name before a record or photo is made. Load runs in a fixed order (paths, files, registry
 * rules and trial, then names, addresses and work data, then the monthly split and presence list),
 * and end_shori closes the session and may queue a closing report.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Sybase.DataWindow;
using System.Threading;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Web;

#endregion

namespace timecard
{
    /// <summary>
    /// Main reception-desk form. It shows the live camera, the list of people present and the paged
    /// name list. It writes records to kinmu.txt and queues mail request files in the temp folder.
    /// </summary>
    public class CaptureForm : System.Windows.Forms.Form
    {
        #region Constants

        /// <summary>
        /// Scratch file name with no folder part. Dispose deletes this file on close whenever it
        /// exists, so a leftover copy from an earlier run does not stay behind.
        /// </summary>
        public const string DummyFileName = @"./tmp.avi";
        /// <summary>
        /// 0x8000 is WM_APP, so this is the first private application message. WndProc passes it to
        /// OnGraphNotify and does not hand it on to the default window procedure.
        /// </summary>
        public const int WM_GRAPHNOTIFY = 0x8000 + 1;

        #endregion

        #region Enumerations
        private enum GUIModes
        {
            All, StillRecord, MovieRecord, MoviePlay
        }

        #endregion

        #region Public Static変数
        /// <summary>
        /// Shared helper object. Most methods assign a new TimeCardService to it just before use,
        /// so each caller works on a fresh instance and does not rely on one made earlier.
        /// </summary>
        public static TimeCardService Utility;
        /// <summary>
        /// Only read in this class. end.txt is written only while it is true, and the
        /// timecard-table menu picks the online or offline icon from it after its dialog closes.
        /// </summary>
        public static bool setuzoku_ok = false;      
        /// <summary>
        /// Set to 0 by the constructor when no capture graph is active or no frame arrives in
        /// thirty waits. While it is 0, no photo is ever taken and filename stays empty for every
        /// entry.
        /// </summary>
        public static int camera_sw = 1;              // 1. カメラあり  0. カメラなし
        /// <summary>
        /// Recomputed by mail_umu_kakunin from the manager address list. end_shori exports the
        /// session to Excel and queues a closing report only while this is above 0.
        /// </summary>
        public static int mail_sw = 0;                // 1. メールアドレス設定 0. 設定なし
        public static int mail_sw2 = 0;               // 1. メールアドレス設定（個人設定）
        /// <summary>
        /// Both follow-up methods beep only at 1 and then set it back to 1, so setting it to 0
        /// silences exactly one following entry and no more.
        /// </summary>
        public static int bell_sw = 1;                // 1. ベル音あり 0. なし
        public static int card_stop_sw = 0;           // 1. card_proc() 停止
        public static int pic_sw = 0;                 // 1. メールアドレス写真付きで設定 0. 設定なし
        public static int pic_sw_kojin = 0;           // 1. メールアドレス写真付きで設定（個人設定） 0. 設定なし
        /// <summary>
        /// Set to 0 in Load when the reader returns code 1 or 2 at startup. gamen_hyouji then
        /// prompts for name selection only, and the card registration menu is disabled.
        /// </summary>
        public static int card_sw = 1;                // 1. カードリーダー有り　0. カードリーダーなし
        /// <summary>
        /// Toggled by the outing menu item. The out and return buttons show only while it is 1 and
        /// mode is 勤務, and with no action chosen KeyDown ignores F3 and F4 while it is 0.
        /// </summary>
        public static int gaishutu_sw = 1;            // 1. 外出入力あり 0. なし
        public static int msg_ctr = 0;                // タイムカード処理終了後のメッセージ表示カウンター
        public static int gamen_kubun = 0;            // 表示領域対応 1. 800×600以下 0. それ以上
        /// <summary>
        /// Only SaveStill changes it, so it keeps its last value through entries that take no
        /// photo. The mail builders read that value to choose between attaching filename and adding
        /// the failure note.
        /// </summary>
        public static int pic_err = 0;
        public static int setuzoku_sw = 0;            // インターネット切断時(1) 
        /// <summary>
        /// Result code left in this static by the child dialogs. As read here, 0 means saved or
        /// confirmed, and F_meibo leaves 9 to ask to be opened again.
        /// </summary>
        public static int rtcode = 0;
        public static int nokori = 0;                 // 試用期間の残り期間
        public static int kengen_sw = 1;              // 1. ローカルマシンにレジストリ変更権．アクセス権限がある
        public static object obj;

        /// <summary>
        /// Raised only while b_add_Click has the new-person form open, and cleared right after that
        /// form closes. No other method in this class sets it.
        /// </summary>
        public static int tuika_sw = 0;              // 名前追加時に1
        /// <summary>
        /// Answer from the F_msg dialog as this class reads it: 0 for yes, 1 for no and 2 for
        /// cancel. msgbox also returns this same value to its caller.
        /// </summary>
        public static int msg_rtcode = 0;
        public static int wait_sw = 1;               // 0.静止画が撮影できるよう制御

        public static int current_page = 0;           // 名簿一覧の現在ページ
        public static int total_page = 0;             // 名簿一覧の総ページ数
        /// <summary>
        /// Holds the row count of ds_meibo_list after page_kousin, and of ds_meibo after Load or
        /// user management. meibo_hyouji hides any name slot whose row number is above it.
        /// </summary>
        public static int meibo_ctr = 0;              // meibo の件数
        public static int kinmu_ctr = 0;              // kinmuの件数 
        public static int setuzoku_pos = 0;           // setuzokumsgの表示開始位置
        public static int setuzoku_ctr = 47;          // setuzoku_msgの文字数

        /// <summary>
        /// 1-based meibo row of the person being recorded. kinmu_tuika copies the name from it and
        /// the mail builders read forwarding settings from it, so it must point at the same person
        /// as id.
        /// </summary>
        public static int row = 0;                    // 選択中の名簿行 
        /// <summary>
        /// Row in the sorted and possibly filtered ds_meibo_list, not in ds_meibo.
        /// namae_click_shori reads the id at this row and then finds the matching meibo row.
        /// </summary>
        public static int row_list = 0;               // クリックされた名前の行番号
        /// <summary>
        /// Rounding unit in seconds for start and end times. keika_jikan divides by it whenever
        /// tanni_sw is "1", so it must be above 0 then. get_registory sets 1800 by default.
        /// </summary>
        public static int tanni = 0;                  // 単位（秒） 
   
        /// <summary>
        /// Held as decimal because meibo ids are read with GetItemDecimal. FindRow filters are
        /// built from its text form, as in "id=" followed by the value.
        /// </summary>
        public static decimal id = 0;                 // 選択中のid

        /// <summary>
        /// Refreshed every second by set_nitiji and again by mail_file_sakusei and
        /// kyousei_kakidasi. The still photo and each mail request file are named from it.
        /// </summary>
        public static string jikan_name = "";
        /// <summary>
        /// Name of the last mail request file written. mail_file_sakusei keeps rebuilding
        /// jikan_name until it differs from this, so two requests never share a name.
        /// </summary>
        public static string mae_jikan_name = "";
        public static string mail_pgm;
        /// <summary>
        /// Set by mail_umu_kakunin2 to the name of each present person it finds in meibo, so after
        /// the loop it holds the last one checked.
        /// </summary>
        public static string mail_name = "";
        /// <summary>
        /// Card ID from the latest reader call. The action buttons clear it, and card_touroku
        /// stores whatever it holds, so an empty value there removes the person's card.
        /// </summary>
        public static string felica_id;
        /// <summary>
        /// Work rule switches saved in the registry, each "1" for on: fixed start time, break
        /// deduction, rounding to tanni, and fixed end time.
        /// </summary>
        public static string kaisi_jikan_sw;
        public static string kyuukei_sw;
        public static string tanni_sw;
        public static string owari_jikan_sw;

        /// <summary>
        /// Licence details. licence_shori and title_hyouji put licence_type into the window title,
        /// and only "製品版" hides the registration menu and shows the release menu.
        /// </summary>
        public static string product_id;
        public static string unique_id;
        public static string licence_status;
        public static string licence_type;

        public static string setuzoku_msg = "ネット接続が切断されています。メール転送ができません。ネットへの再接続をしてください。・・・　";
        public static string user_name;
      
        /// <summary>
        /// Photo path of the current entry, built from jikan_name. input_shori clears it first, so
        /// an entry without a photo attaches nothing to its mail.
        /// </summary>
        public static string filename = "";
        /// <summary>
        /// Excel export of the session written by end_shori. end_mail_sakusei adds it to both
        /// closing requests when ds_kinmu has rows.
        /// </summary>
        public static string kinmu_file = "";         // 勤務表添付ファイルパス
        /// <summary>
        /// Display title for the current kubun, set by gamen_hyouji from kaisi_title or
        /// owari_title, or from kubun itself for outings and returns.
        /// </summary>
        public static string kubun_title = "";
        public static string version;                // プログラムバージョン
        /// <summary>
        /// Install folder. Load derives the data, temp and html folders from it by replacing its
        /// last three characters, so it must end in "bin".
        /// </summary>
        public static string path_bin;               // プログラムパス
        public static string path_data;               // data格納フォルダ
        public static string path_temp;
        public static string path_html;

        /// <summary>
        /// Text and button style handed to F_msg through these statics. msgbox sets both just
        /// before the dialog opens.
        /// </summary>
        public static string msg = "";
        public static string msg_type = "";

        public static string mae_time = "";           // 直前の入力時間
        /// <summary>
        /// ID of the card last handled. An equal read is ignored as the same tap. Esc, an empty
        /// reader and card registration change it.
        /// </summary>
        public static string mae_felica_id = "";      // 直前のカードid
        /// <summary>
        /// Action shown before the current screen. Esc, user registration, card registration and
        /// timer4 return to it when it is one of the four actions, and to start otherwise.
        /// </summary>
        public static string mae_kubun = "";          // 直前の入力区分
        public static string check_date = "";         // 年月日

        public static string kubun = "";              // 開始 終了 外出 戻り カード登録
        /// <summary>
        /// Holds カード登録 while an unknown card waits for a name. namae_click_shori then stores that
        /// card on the chosen person before recording the entry.
        /// </summary>
        public static string kubun2 = "";             // カード登録中フラグ

        public static string kaisi_title = "出勤";
        public static string owari_title = "退勤";

        public static string mail_path = "";          // メーラーパス

        public static string shori = "";
        /// <summary>
        /// Names which flow started the photo grab, so input_shori knows how to go on: card_proc,
        /// namae_sentaku or end_shori. It is empty when no grab is pending.
        /// </summary>
        public static string shori_kubun = "";        // カード前後の処理（カード処理・各名前選択

        /// <summary>
        /// Tells F_licence whether it is registering or releasing a licence. The two menu handlers
        /// set it just before opening the dialog.
        /// </summary>
        public static string shori_type = "";         // ライセンス登録or返却
        public static string last_date = "";          // 試用日設定日付
        /// <summary>
        /// Either 勤務 for office use or 出席 for classroom use. It selects button titles, mail wording
        /// and whether outings can be entered.
        /// </summary>
        public static string mode = "";               // 勤務 出席
        public static string input_mode = "";         // 自動 選択
        /// <summary>
        /// Saved with the work rules. set_registory turns it into Windows Time service settings and
        /// may overwrite it with the current service setting.
        /// </summary>
        public static string ntp_kubun = "";

        public static string kakunin_msg = "";

        public static string licence_key = "timecard";
        /// <summary>
        /// Settings key under HKEY_LOCAL_MACHINE for the work rules, ntp_kubun and the two mode
        /// values "001" and "002".
        /// </summary>
        public static string reg_name = @"SOFTWARE\Drabelor\timecard";
        /// <summary>
        /// Key holding the encoded trial values "010" and "011", and the licence values "006" and
        /// "007" that the release menu clears.
        /// </summary>
        public static string reg_name2 = @"SOFTWARE\axy20080827\check";
        public static string status = "";
        public static string shomei = "";
        public static string shomei_ok = "";
        /// <summary>
        /// Windows Time service keys. set_registory reads the current Type and SpecialPollInterval
        /// from them before writing new values.
        /// </summary>
        public static string reg_name3 = @"SYSTEM\CurrentControlSet\Services\W32Time\Parameters";
        public static string reg_name4 = @"SYSTEM\CurrentControlSet\Services\W32Time\TimeProviders\NtpClient";

        /// <summary>
        /// color1 is the idle action-button colour, color2 the highlighted one, and color3 the
        /// message bar background set in Load.
        /// </summary>
        public static Color color1 = System.Drawing.Color.FromArgb(220, 220, 200);
        public static Color color2 = System.Drawing.Color.FromArgb(255, 255, 200);
        public static Color color3 = Color.FromArgb(68, 64, 60);

        /// <summary>
        /// Work rules kept as DateTime values. Only the time part is used: set_registory stores
        /// TimeOfDay text, and set_jikan and keika_jikan take hours, minutes and seconds.
        /// </summary>
        public static DateTime kaisi_jikan;
        public static DateTime kyuukei_kaisi;
        public static DateTime kyuukei_owari;
        public static DateTime owari_jikan;
        public static DateTime nitiji;                // 現在日時
        public static DateTime kaisi_nitiji;          // 入力開始日時
        /// <summary>
        /// Reference point for the seconds-of-day sums in keika_jikan, kinmu_keisan and set_jikan.
        /// All three measure times from it, so they agree on what counts as midnight.
        /// </summary>
        public static DateTime DayStartTime;
        public static DateTime DayEndTime;

        public static DateTime hizuke = DateTime.Today;
        public static int set_hizuke_sw = 0;

        /// <summary>
        /// Break start, break end and work end in seconds since midnight. set_jikan fills them, and
        /// jikan_keisan, kinmu_keisan and keika_jikan read them.
        /// </summary>
        public static int kyuukei_kaisi_s;
        public static int kyuukei_owari_s;
        public static int owari_jikan_s;

        /// <summary>
        /// 86400 seconds. It stands for an end time of midnight and is the length of one whole day
        /// in the worked-time sums.
        /// </summary>
        public static int SecondsPerDay = 1 * 60 * 60 * 24;       // 24時間の時間（秒）
        /// <summary>
        /// proc_sw 1 makes shutdown close mail_proc's main window. proc_sw2 1 makes it write
        /// end.txt to the temp folder.
        /// </summary>
        public static int proc_sw = 0;
        public static int proc_sw2 = 0;
        /// <summary>
        /// Created empty in Load. Shutdown only calls CloseMainWindow on mail_proc, inside a catch,
        /// so a process that was never started causes no error.
        /// </summary>
        public static Process mail_proc;
        public static Process mail_proc2;

        /// <summary>
        /// Newest month in kinmu.txt as "yyyy年MM月", set by kinmu_file_kousin. It is cleared when
        /// kinmu.txt ends up empty.
        /// </summary>
        public static string saisin_file = "";
        /// <summary>
        /// Report text from kyousei_kakidasi. It is kept in a field so input_shori can still add it
        /// to the closing mail after the photo grab finishes.
        /// </summary>
        public static string kyousei_kakidasi_msg = "";
        #endregion


        #region Private Members

        /// <summary>
        /// One-second clock. Each tick runs set_nitiji, which also pulls the form to the front, so
        /// code that opens dialogs pauses this timer first.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Panel videoPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label l_date;
        private System.Windows.Forms.Label l_time;
        private System.Windows.Forms.Button b_kaisi;
        private System.Windows.Forms.Button b_owari;
        /// <summary>
        /// Card polling. The designer sets no Interval, so it runs at the Timer default of 100 ms,
        /// and each tick disables it before deciding whether to re-arm.
        /// </summary>
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Button b_add;
        private System.Windows.Forms.Button b_next;
        private System.Windows.Forms.Button b_9;
        private System.Windows.Forms.Button b_8;
        private System.Windows.Forms.Button b_7;
        private System.Windows.Forms.Button b_6;
        private System.Windows.Forms.Button b_back;
        private System.Windows.Forms.Button b_5;
        private System.Windows.Forms.Button b_4;
        private System.Windows.Forms.Button b_3;
        private System.Windows.Forms.Button b_2;
        private System.Windows.Forms.Button b_1;
        /// <summary>
        /// Full name list in file order, used for lookups by id and card ID. ds_meibo_list holds
        /// the same file sorted by id and filtered for the name buttons.
        /// </summary>
        public Sybase.DataWindow.DataStore ds_meibo;
        private System.Windows.Forms.PictureBox pictureBoxCapture;
        /// <summary>
        /// Work records loaded from kinmu.txt, newest first after kinmu_file_kousin sorts them.
        /// Every entry saves the whole table back to that file.
        /// </summary>
        private Sybase.DataWindow.DataStore ds_kinmu;
        public System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem m_ﾍﾙﾌﾟ;
        private System.Windows.Forms.MenuItem m_ファイル;
        private System.Windows.Forms.MenuItem m_従業員登録;
        private System.Windows.Forms.MenuItem m_ﾒｰﾙｱﾄﾞﾚｽ登録;
        private System.Windows.Forms.MenuItem m_終了;
        private System.Windows.Forms.MenuItem m_勤務表;
        private System.Windows.Forms.MenuItem m_勤務表表示;
        private System.Windows.Forms.MenuItem m_勤務条件;
        private System.Windows.Forms.MenuItem m_ﾗｲｾﾝｽ;
        private System.Windows.Forms.MenuItem m_ﾗｲｾﾝｽ登録;
        private System.Windows.Forms.MenuItem m_ﾗｲｾﾝｽ放棄;
        private System.Windows.Forms.Label l_msg;
        private System.Windows.Forms.Label l_camera_umu;
        /// <summary>
        /// Manager addresses from address.txt, each with a 転送有 flag: above "0" forwards, and "2"
        /// asks for a photo.
        /// </summary>
        private Sybase.DataWindow.DataStore ds_address;
        private System.Windows.Forms.Button b_modori;
        private System.Windows.Forms.Button b_gaishutu;
        /// <summary>
        /// Connection check every 60 seconds. The designer enables it, so it runs from startup.
        /// </summary>
        private System.Windows.Forms.Timer timer3;
        /// <summary>
        /// Card polling used only during card registration, at the default interval, one-shot like
        /// timer2.
        /// </summary>
        private System.Windows.Forms.Timer timer4;
        private System.Windows.Forms.Label l_youbi;
        /// <summary>
        /// Presence list shown on the left. Columns id, name, start time jikan and open-outing time
        /// gaishutu are rebuilt by zaiseki_sakusei.
        /// </summary>
        private Sybase.DataWindow.DataWindowControl dw_zaiseki;
        private System.Windows.Forms.MenuItem m_カード登録;
        private System.Windows.Forms.PictureBox pic_card_ng;
        private System.Windows.Forms.PictureBox pic_card_ok;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label l_siborikomi;
        private System.Windows.Forms.Label l_sibori;
        private Sybase.DataWindow.DataStore ds_meibo_list;
        private System.Windows.Forms.Button b_esc;
        /// <summary>
        /// Scratch table used to move rows into the monthly kinmuYYYYMM.txt files.
        /// </summary>
        private Sybase.DataWindow.DataStore ds_kinmu2;
        private System.Windows.Forms.MenuItem m_プロダクトID;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.Label l_mode;
        private System.Windows.Forms.MenuItem m_勤務管理ﾓｰﾄﾞ;
        private System.Windows.Forms.MenuItem m_教室管理ﾓｰﾄﾞ;
        /// <summary>
        /// Polls once a second for the capture worker's frame while a grab is pending.
        /// </summary>
        private System.Windows.Forms.Timer timer5;
        private System.Windows.Forms.MenuItem m_外出有無;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.Button b_10;
        private System.Windows.Forms.PictureBox pic_mail_ok;
        private System.Windows.Forms.PictureBox pic_mail_ng;
        private System.Windows.Forms.Label l_setuzoku_msg;
        /// <summary>
        /// Scrolls the offline warning every 300 ms while it is shown.
        /// </summary>
        private System.Windows.Forms.Timer timer6;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;


        #endregion
        /// <summary>
        /// Live capture graph drawing into videoPanel. Its isUpdated flag tells the constructor and
        /// the worker that the grabber has a new frame.
        /// </summary>
        private DSCapture dsCapture1;
        /// <summary>
        /// Player graph whose events OnGraphNotify reads. It becomes null once playback completes.
        /// </summary>
        private DSPlay dsPlay;

        /// <summary>
        /// Background worker that waits for one frame. CaptureStillImage replaces it, and Dispose
        /// and CaptureForm_Closed deal with a worker still running.
        /// </summary>
        private Thread timerThread;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.MenuItem menuItem7;
        private Label l_status;


        #region DLLインポート
        /// <summary>
        /// Sounds the entry beep through the Windows API. Entries here use 300 Hz for 70 ms.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool Beep(UInt32 dwFreq, UInt32 dwDuration);

        /// <summary>
        /// These three imports let this_activate join the foreground window's input thread for a
        /// moment.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetWindowThreadProcessId(System.IntPtr hWnd, System.IntPtr ProcessId);

        [DllImport("user32.dll")]
        static extern System.IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        static extern bool AttachThreadInput(int idAttach, int idAttachTo, bool fAttach);
        #endregion

        #region Constructor，Destructor

        /// <summary>
        /// If the grabber gives no frame after 30 Fwait dialogs, the app runs without a camera for
        /// the whole session.
        /// </summary>
        public CaptureForm()
        {
            obj = ds_kinmu;

            //設計個所です。
            InitializeComponent();
            timerThread = null;
            //動画表示モード
            dsCapture1 = new DSCapture(this, videoPanel, DSCapture.windowsform);

            // Without an active capture graph the form runs camera-less: camera_sw drops to 0 and
            // the placeholder label covers the video area for the whole session.
            if (dsCapture1.isActive == false)
            {
                camera_sw = 0;
                l_camera_umu.Visible = true;
            }
            else
            {
                int i = 0;
                // One Fwait instance is reused for every wait round below.
                Fwait f1 = new Fwait();
                // The grabber is armed once before the loop, which then only waits for it to
                // report a frame.
                dsCapture1.StartGrabber();
                // Each ShowDialog blocks until Fwait closes, so this loop paces the wait for the
                // first frame. It does not spin.
                while (dsCapture1.isUpdated == false && i < 30)
                {
                    f1.ShowDialog();
                    i++;
                }
                // Clear the flag so the next capture waits for a new frame rather than reusing
                // this one.
                dsCapture1.isUpdated = false;

                // i reaches 30 only when all thirty waits ended without a frame, which is treated
                // the same as having no camera.
                if (i == 30)
                {
                    camera_sw = 0;
                    l_camera_umu.Visible = true;
                }
            }

            // mode still holds its initial empty value here, so the out and return buttons stay
            // hidden until Load calls mode_kirikae.
            b_kaisi.Visible = true;
            b_owari.Visible = true;
            if (mode == "勤務")
            {
                b_gaishutu.Visible = true;
                b_modori.Visible = true;
            }
            else
            {
                b_gaishutu.Visible = false;
                b_modori.Visible = false;
            }
            pictureBoxCapture.Dispose();
            // Card polling is armed now. Its ticks only arrive once Application.Run pumps
            // messages.
            timer2.Enabled = true;
        }

        /// <summary>
        /// マニュアルで作成したリソースを破棄します
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Close the capture graph first, while the video panel it draws into still exists.
            if (dsCapture1 != null)
            {
                dsCapture1.CloseInterfaces();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // プライベートスレッドの破棄
            if (timerThread != null)
            {
                // A worker still polling isUpdated is stopped here. timerThread is set to null so
                // nothing tries to stop or join it again.
                timerThread.Abort();
                timerThread = null;
            }

            // DummyFileName is a relative path, so this checks the current working directory.
            if (File.Exists(DummyFileName))
            {
                File.Delete(DummyFileName);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// PictureBox1の画像オブジェクトを保持します
        /// </summary>
        public Image PictureBoxImage
        {
            get
            {
                return pictureBoxCapture.Image;
            }
            set
            {
                pictureBoxCapture.Image = value;
            }
        }

        #endregion

        #region Entry Point
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // The form is built before the try, so an error thrown during camera setup in the
            // constructor is not shown by the catch below.
            CaptureForm CF = new CaptureForm();
            try
            {
                if (CF != null)
                {
                    // Blocks until the form closes. An exception escaping the message loop is
                    // shown in a message box instead of ending the program silently.
                    Application.Run(CF);
                }
                else
                {
                    Application.ExitThread();
                    Application.Exit();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

        }
        #endregion


        #region 変数

        private object lockThis = new object();
        /// <summary>
        /// Trial text added to the title. title_hyouji adds it again each time it rebuilds the
        /// title, so the remaining days stay visible.
        /// </summary>
        private string kigen_msg = "";               // 試用期間の表示（タイトル）
        #endregion
        #region Button Events

        /// <summary>
        /// 開始ボタンが押されたときに起動されます
        /// </summary>
        private void buttonCaptureStill_Click(object sender, EventArgs e)
        {
            // The previous card ID is dropped, so only a new read sets it again.
            felica_id = "";
            kubun = "開始";
            // Redraws the highlight for 開始, stores it as mae_kubun and restarts card polling when
            // status allows.
            gamen_hyouji();
        }

        /// <summary>
        /// 静止画像を取得します
        /// </summary>
        private void CaptureStillImage()
        {

            // wait_sw stays 1 until the worker has a frame. timer5 polls it and only then
            // continues the entry on the UI thread.
            wait_sw = 1;

            // Only one capture worker may run at a time, so any earlier worker is stopped before a
            // new one starts.
            if (timerThread != null)
            {
                timerThread.Abort();
                timerThread = null;
            }

            // Each grab gets a new Thread object, because a thread that has been started cannot be
            // started again.
            timerThread = new Thread(new ThreadStart(CaptureStillWorker));
            // A background thread, so a worker still waiting for a frame does not keep the
            // program alive once its window has closed.
            timerThread.IsBackground = true;
            timerThread.Start();

        }

        /// <summary>
        /// ワーカースレッドがこちらです
        /// </summary>
        private void CaptureStillWorker()
        {
            wait_sw = 1;
            // Loops until one grab finishes. An exception restarts the grab instead of leaving
            // wait_sw at 1 forever.
            while (wait_sw == 1)
            {
                try
                {

                    //デバイスのウィンドウ書き換えフラグを有効化します
                    dsCapture1.StartGrabber();

                    // Busy-waits in 10 ms steps until the grabber reports a new frame. There is no
                    // timeout.
                    while (dsCapture1.isUpdated == false)
                    {
                        Thread.Sleep(10);
                    }
                    //デバイスのウィンドウ書き換えフラグを無効化しておきます（次の画像をキャプチャするまで再書き込みはしません）
                    dsCapture1.isUpdated = false;

                    // Setting this to 0 is the signal timer5_Tick waits for.
                    wait_sw = 0;
                }

                catch (Exception)
                {
                    pictureBoxCapture.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs on a timer5 tick after the still frame is ready. shori_kubun says which flow
        /// started the capture.
        /// </summary>
        private void input_shori()
        {
            // Cleared first so a photo path from an earlier entry is never attached to this one.
            filename = "";

            if (camera_sw > 0)
            {
                // The photo name is the millisecond timestamp from set_nitiji. Mail request lines
                // refer to the picture by this same filename.
                filename = path_temp + @"\" + jikan_name + ".jpg";
                // On success pic_err becomes 0, and on failure 1. The mail builders called later
                // read it.
                SaveStill();
            }

            // At most one of the three branches matches. timer5_Tick clears shori_kubun again
            // after this returns, so the same flow cannot run twice.
            if (shori_kubun == "card_proc")
            {
                card_proc_atoshori();
            }

            if (shori_kubun == "namae_sentaku")
            {
                namae_sentaku_atoshori();
            }

            // Shutdown path. It sends the end report, closes the mail process, writes end.txt,
            // then exits.
            if (shori_kubun == "end_shori")
            {
                // kyousei_kakidasi_msg was filled by end_shori before the grab started, so the
                // forced-close result still reaches the report.
                end_mail_sakusei(kyousei_kakidasi_msg);

                if (proc_sw == 1)
                {
                    try
                    {
                        // Any error from a process that was never started is swallowed, so
                        // shutdown goes on.
                        mail_proc.CloseMainWindow();
                    }
                    catch
                    {
                    };
                }

                // mail_file_sakusei writes end.txt only while setuzoku_ok is true.
                if (proc_sw2 == 1)
                {
                    mail_file_sakusei("end");
                }

                if (this.IsAccessible)
                {
                    this.Dispose();
                }

                // Runs even after Dispose and ends the message loop.
                Application.Exit();
            }
            shori_kubun = "";
        }

        /// <summary>
        /// 静止画像をJPEGで保存する
        /// </summary>
        private void SaveStill()
        {

            //画像をとっていない時のエラー
            if (pictureBoxCapture.Image == null)
            {
                // Reached when the picture box has no image. Nothing is saved and pic_err keeps
                // its old value.
                MessageBox.Show("現在キャプチャされている静止画はありません．");
                return;
            }

            try
            {
                // On failure pic_err is set to 1. The mail builders then add a photo-failed note
                // instead of attaching the file.
                // Saved through a FileStream: the path is written with backslashes, which the file
                // API maps on Mono (MONO_IOMAP) while GDI+'s own file save does not.
                using (FileStream wk_fs = new FileStream(filename, FileMode.Create))
                {
                    // FileMode.Create truncates an existing file, so a photo with the same name is
                    // overwritten.
                    pictureBoxCapture.Image.Save(wk_fs, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                pic_err = 0;
            }
            catch (Exception)
            {
                pic_err = 1;
            }
            finally
            {
                try
                {
                    pictureBoxCapture.Dispose();
                }
                catch
                {
                }
            }
        }
        #endregion


        #region フィルタグラフのホスト オーバーライド メソッド
        /// <summary>
        /// Graph notifications are handled here and not passed on. All other messages go to the
        /// form's normal handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_GRAPHNOTIFY)
            {
                OnGraphNotify();
                return;
            }
            base.WndProc(ref m);
        }

        public void OnGraphNotify()
        {
            DShowNET.DsEvCode evCode;
            int param1, param2;
            int hr = 0;
            // Drains every queued graph event. A negative HRESULT means the queue is empty.
            while (hr == 0)
            {
                // A timeout of 0 makes GetEvent return at once. It returns a negative HRESULT when
                // the queue is empty.
                hr = dsPlay.mediaEvent.GetEvent(out evCode, out param1, out param2, 0);

                if (hr < 0) return;

                // Each event taken with GetEvent must be released with FreeEventParams, whatever
                // its type.
                hr = dsPlay.mediaEvent.FreeEventParams(evCode, param1, param2);

                // Playback finished, so the player graph is released and dsPlay becomes null.
                if (evCode == DShowNET.DsEvCode.Complete)
                {
                    if (dsPlay != null)
                    {
                        dsPlay.CloseInterfaces();
                        dsPlay = null;
                    }

                    break;
                }
                else if (evCode == DShowNET.DsEvCode.UserAbort) return;
            }
        }
        #endregion

        #region 独自メソッド

        /// <summary>
        /// Sets the mail switches. mail_sw: some manager address has 転送有 above "0". pic_sw: some
        /// such address is "2", meaning with photo. mail_sw2: some person has forwarding on.
        /// </summary>
        public void mail_umu_kakunin()
        {
            string wk_str = "";

            // All three switches are reset first, so removing every address or flag turns
            // forwarding off.
            mail_sw = 0;
            mail_sw2 = 0;
            pic_sw = 0;
            // DataWindow rows are numbered from 1 to RowCount, so the loops here start at 1 and
            // include RowCount.
            for (int wk_row = 1; wk_row <= ds_address.RowCount; wk_row++)
            {
                // A manager row counts only when both the address and the flag are present.
                if (ds_address.IsItemNull(wk_row, "転送有") == false && ds_address.IsItemNull(wk_row, "address") == false)
                {
                    wk_str = ds_address.GetItemString(wk_row, "転送有");
                    // Ordinal compare, so any value that sorts after "0" counts as forwarding on.
                    if (wk_str.CompareTo("0") > 0)
                    {
                        if (wk_str.CompareTo("2") == 0)
                        {
                            pic_sw = 1;
                        }
                        mail_sw = 1;
                        // Any active manager row with "2" sets pic_sw, so the search stops only
                        // at one.
                        if (pic_sw == 1)
                        {
                            break;
                        }
                    }
                }
            }

            // People are checked separately. One row with an address and a flag above "0" is
            // enough to set mail_sw2.
            for (int wk_row = 1; wk_row <= ds_meibo.RowCount; wk_row++)
            {
                if (ds_meibo.IsItemNull(wk_row, "転送有") == false && ds_meibo.IsItemNull(wk_row, "転送メールアドレス") == false &&
                    ds_meibo.GetItemString(wk_row, "転送有").CompareTo("0") > 0)
                {
                    mail_sw2 = 1;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns 1 as soon as someone present has forwarding on. mail_name is left holding the
        /// last present person found in meibo.
        /// </summary>
        public int mail_umu_kakunin2()
        {
            decimal wk_id;

            // Walks the presence list and looks up each id in meibo. FindRow returns 0 when no row
            // matches, and that person is skipped.
            for (int i = 1; i <= dw_zaiseki.RowCount; i++)
            {
                wk_id = dw_zaiseki.GetItemDecimal(i, "id");
                int wk_row = ds_meibo.FindRow("id=" + wk_id.ToString(), 1, ds_meibo.RowCount);
                if (wk_row > 0)
                {
                    mail_name = dw_zaiseki.GetItemString(i, "name");
                    if (ds_meibo.IsItemNull(wk_row, "転送有") == false && ds_meibo.GetItemString(wk_row, "転送有").CompareTo("0") > 0)
                    {
                        return 1;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Doubles every backslash. Example: c:\a\b becomes c:\\a\\b.
        /// </summary>
        private string path_henkan(string wk_path)
        {
            string wk_path2 = "";

            for (int wk = 0; wk < wk_path.Length; wk++)
            {
                if (wk_path.Substring(wk, 1) == @"\")
                {
                    wk_path2 += @"\\";
                }
                else
                {
                    wk_path2 += wk_path.Substring(wk, 1);
                }
            }
            return wk_path2;
        }

        /// <summary>
        /// Switches between office mode (勤務) and classroom mode (出席). It sets the button titles,
        /// shows out/return buttons only in office mode, and saves the mode to registry value
        /// "001".
        /// </summary>
        private void mode_kirikae(string wk_kubun)
        {
            Utility = new TimeCardService();
            if (wk_kubun == "勤務")
            {
                kaisi_title = "出勤";
                owari_title = "退勤";
                mode = "勤務";

                // The menu item of the active mode is disabled, so only the other mode can be
                // picked next.
                m_勤務管理ﾓｰﾄﾞ.Enabled = false;
                m_教室管理ﾓｰﾄﾞ.Enabled = true;
                l_mode.Text = "勤務";
                b_gaishutu.Visible = true;
                b_modori.Visible = true;
            }
            else
            {
                kaisi_title = "出席";
                owari_title = "帰宅";
                mode = "出席";

                m_勤務管理ﾓｰﾄﾞ.Enabled = true;
                m_教室管理ﾓｰﾄﾞ.Enabled = false;
                l_mode.Text = "教室";
                b_gaishutu.Visible = false;
                b_modori.Visible = false;
            }
            b_kaisi.Text = kaisi_title + "(F1)";
            b_owari.Text = owari_title + "(F2)";

            // 状態一覧フィールドを再表示する

            dw_zaiseki.Modify("jikan_t.text='" + kaisi_title + "'");

            Utility.set_registory(reg_name, "001", mode);
            // gamen_hyouji sets out and return visibility again from mode and gaishutu_sw, so a
            // switched-off outing setting wins over the lines above.
            gamen_hyouji();
        }


        /// <summary>
        /// Saves the input mode to registry value "002". In 自動 mode an entry that contradicts the
        /// current state is switched to the other action without asking.
        /// </summary>
        private void input_mode_kirikae(string wk_kubun)
        {
            Utility = new TimeCardService();
            if (wk_kubun == "自動")
            {
                input_mode = "自動";
                // menuItem5 is 選択入力 and menuItem6 is 自動判定入力. The item for the mode now active is
                // disabled.
                menuItem5.Enabled = true;
                menuItem6.Enabled = false;
            }
            else
            {
                input_mode = "選択";
                menuItem5.Enabled = false;
                menuItem6.Enabled = true;
            }
            Utility.set_registory(reg_name, "002", input_mode);

            gamen_hyouji();
        }

        /// <summary>
        /// ファイル、フォルダの存在チェック
        /// </summary>
        private void file_kakunin()
        {
            //*****************************************************
            //  入力データがなければ作成する　meibo.txt , kinmu.txt 
            //*****************************************************
            if (!File.Exists(path_data + @"\meibo.txt"))
            {
                // CreateNew followed by Close leaves an empty file, so the ImportFile calls in
                // Load have a file to open.
                FileStream fs = new FileStream(path_data + @"\meibo.txt", FileMode.CreateNew, FileAccess.Write);
                fs.Close();
            }
            if (!File.Exists(path_data + @"\kinmu.txt"))
            {
                FileStream fs = new FileStream(path_data + @"\kinmu.txt", FileMode.CreateNew, FileAccess.Write);
                fs.Close();
            }

            //*****************************************************
            //  mail通知アドレスがなければ作成する                 
            //*****************************************************
            if (!File.Exists(path_data + @"\address.txt"))
            {
                FileStream fs = new FileStream(path_data + @"\address.txt", FileMode.CreateNew, FileAccess.Write);
                fs.Close();
            }
        }

        /// <summary>
        /// アプリケーションをアクティブ化する
        /// </summary>
        private void this_activate()
        {
            // Joining the foreground thread's input queue lets Activate bring this form to the
            // front. Windows otherwise refuses to give focus to a background process.
            int targetThreadID = GetWindowThreadProcessId(GetForegroundWindow(), System.IntPtr.Zero);
            // AppDomain.GetCurrentThreadId gives the native thread ID, which is what
            // AttachThreadInput expects.
            int appThreadId = AppDomain.GetCurrentThreadId();
            AttachThreadInput(appThreadId, targetThreadID, true);
            this.Activate();
            // Detach right away, so the two threads do not keep sharing input state.
            AttachThreadInput(appThreadId, targetThreadID, false);
        }

        private void setuzoku_kakunin()
        {
            Utility = new TimeCardService();

            // When online, the warning label and its scroll timer are turned off and the online
            // icon is shown.
            if (Utility.internet_ok())
            {
                pic_mail_ok.Visible = true;
                pic_mail_ng.Visible = false;
                this.timer6.Enabled = false;
                l_setuzoku_msg.Visible = false;
            }
            else
            {
                pic_mail_ok.Visible = false;
                pic_mail_ng.Visible = true;
                // The scrolling warning is shown only when some mail forwarding is set up.
                if (mail_sw == 1 || mail_sw2 == 1)
                {
                    this.timer6.Enabled = true;
                    l_setuzoku_msg.Visible = true;
                }
            }
        }


        #endregion


        #region イベント

        private void CaptureForm_Load(object sender, System.EventArgs e)
        {
            path_bin = Application.StartupPath;

            // 端末解像度の取得
            Rectangle rect = System.Windows.Forms.Screen.PrimaryScreen.Bounds;

            // gamen_kubun 1 marks screens of 800x600 or smaller. On those set_nitiji pins the form
            // to the top edge every second.
            if (rect.Height <= 600 && rect.Width <= 800)
            {
                gamen_kubun = 1;
            }
            else
            {
                gamen_kubun = 0;
            }

            // 画面中央に配置します
            if (rect.Height > 600)
            {
                // Vertical centring uses the working area, so the taskbar is left out. Screens 600
                // high or less keep Top unchanged.
                this.Top = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            }

            if (rect.Width >= 800)
            {
                // Horizontal centring is skipped on screens narrower than 800.
                this.Left = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;
            }

            int wk_ret;
            if (path_bin.IndexOf(@"vcs.net\timecard") > 0)
            {
                path_bin = @"c:\drabelor_timecard\bin";
            }

            // path_bin must end in "bin". Its last 3 characters are swapped for data, temp or
            // html. Example: c:\x\bin becomes c:\x\data.
            path_data = path_bin.Substring(0, path_bin.Length - 3) + "data";
            path_temp = path_bin.Substring(0, path_bin.Length - 3) + "temp";
            path_html = path_bin.Substring(0, path_bin.Length - 3) + "html";

            // The data files must exist before any ImportFile below.
            file_kakunin();

            l_msg.BackColor = color3;

            //************************
            // メール送信一時ファイル削除
            //************************
            file_sakujo();

            //*************************************************
            //  System.Diagnostics.Processのインスタンスを作成
            //************************************************
            mail_proc = new Process();
            // Both processes are created empty. Only mail_proc is used, at shutdown.
            mail_proc2 = new Process();

            //********************************************************************************
            //  メイラーパス設定 Windows 2000, XP, VISTA 
            //******************************************************************************
            OperatingSystem os = Environment.OSVersion;

            // Major version 5 means Windows 2000 or XP and uses msimn. Major 6 means Vista and
            // uses winmail. Any other version ends the program.
            if (os.Version.Major == 5 || os.Version.Major == 6)
            {
                // The mail program path is built under the Program Files folder, and mail_pgm
                // names the executable chosen for the Windows version.
                mail_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                if (os.Version.Major == 6)
                {
                    mail_pgm = "winmail";
                    mail_path = mail_path + @"\windows mail\winmail.exe";
                }
                else
                {
                    mail_pgm = "msimn";
                    mail_path = mail_path + @"\outlook express\msimn.exe";
                }
            }
            else
            {
                MessageBox.Show("OSはWindows2000,XP,VISTA以外は対応していません。", "*ERR*");
                this.Dispose();
                Application.Exit();
            }

            // The session start is set two days back. end_shori filters on it, so records from the
            // last two days count in the closing report.
            kaisi_nitiji = System.DateTime.Now.AddDays(-2);

            shori = "待機";

            //*********************
            // パソコンの割当カード
            //*********************


            wk_ret = Cget_card_id.get_card_id_all(ref felica_id);
            // Return codes 1 and 2 from the card reader at startup turn card input off for the
            // whole session.
            if (wk_ret == 1 || wk_ret == 2)
            {
                // With card_sw 0, prompts ask for name selection only, and card registration is
                // disabled for the session.
                card_sw = 0;
                l_msg.Visible = true;
                l_msg.Text = "カードは使用できません。";
                m_カード登録.Enabled = false;
                pic_card_ng.Visible = true;
            }
            else
            {
                // Any other return code leaves card input on and shows the card-ready icon.
                pic_card_ok.Visible = true;
            }

            // ボタンの文字を設定へんこう

            b_kaisi.Text = kaisi_title + "(F1)";
            b_owari.Text = owari_title + "(F2)";

            // パス読み込み

            Utility = new TimeCardService();
            // kaisi_shori runs before the two mode switches below, which take whatever mode and
            // input_mode hold at that point.
            Utility.kaisi_shori();

            // モード切替

            mode_kirikae(mode);
            // Both switches also write their mode back to the registry and redraw the screen.
            input_mode_kirikae(input_mode);

            //================================
            //   試用期限満了チェック　日付設定
            //================================
            check_date = System.DateTime.Today.ToShortDateString();

            // Must run before any worked-time calculation. It loads the rounding and break
            // settings, or writes defaults on first run.
            get_registory();
            // Sets the window title and the licence menu items from licence_type.
            licence_shori();

            // meibo_listヘデータロード
            try
            {
                // Display copy, sorted by id so the name pages follow id order. A failed import
                // leaves it empty without a message.
                ds_meibo_list.ImportFile(path_data + @"\meibo.txt", FileSaveAsType.Text);
                ds_meibo_list.SetSort("id");
                ds_meibo_list.Sort();
            }
            catch
            {
            }
            ;

            // page_kousin counts the display copy, so the first page totals come from
            // ds_meibo_list.
            page_kousin();

            // meiboへデータロード
            try
            {
                // Lookup copy in file order, used by FindRow on id and card ID throughout the
                // form.
                ds_meibo.ImportFile(path_data + @"\meibo.txt", FileSaveAsType.Text);
            }
            catch
            {
            }
            ;

            // The page values are set again from the meibo count. Both lists read the same file,
            // so the numbers agree unless one import failed.
            meibo_ctr = ds_meibo.RowCount;
            if (meibo_ctr > 0)
            {
                current_page = 1;
                // Ten names per page, rounded up. Example: 23 people gives 3 pages.
                total_page = (int)Math.Ceiling(meibo_ctr / 10.0);   // 切り上げ
            }
            else
            {
                current_page = 0;
                total_page = 0;
            }

            //===================
            //  試用期限チェック
            //===================
            status = "ok";
            // Only the trial licence runs the countdown. Any other licence leaves status as set
            // just above.
            if (licence_type == "体験版")
            {
                status = check_kigen();

                // An expired trial stops loading here, so address and kinmu data stay unloaded.
                if (status == "NG")
                {
                    return;
                }
            }

            // addressへデータロード
            try
            {
                // A failed import is ignored. The address list then stays empty and
                // mail_umu_kakunin finds no managers.
                ds_address.ImportFile(path_data + @"\address.txt", FileSaveAsType.Text);
            }
            catch
            {
            }

            // ====================================
            //  kinmu.txtの読込み
            // ====================================
            try
            {
                int wk_ctr;
                // data_yomikomi changes at most one row per call and reports it by returning a
                // value above 0. The loop repeats until nothing is left to change.
                do
                {
                    wk_ctr = data_yomikomi();
                }
                while (wk_ctr > 0);
            }
            catch (Exception ex)
            {
                // Going on with an empty ds_kinmu would overwrite kinmu.txt at the next entry.
                MessageBox.Show("kinmu.txtを読み込めません。終了します。" + System.Environment.NewLine + ex.Message, "*ERR*");
                this.Dispose();
                Application.Exit();
                return;
            }

            // Row count after the repairs, before kinmu_file_kousin moves older months out.
            kinmu_ctr = ds_kinmu.RowCount;


            // =================================
            //  kinmuファイルの更新
            // =================================
            kinmu_file_kousin();
            // The presence list is built after kinmu is reduced to the newest month, from the rows
            // left in ds_kinmu.
            zaiseki_sakusei();
            // The mail switches must be known before setuzoku_kakunin decides whether to show the
            // offline warning.
            mail_umu_kakunin();
            setuzoku_kakunin();

            // The clock starts only after all data is loaded, so its Activate and timestamps begin
            // with a ready form.
            timer1.Enabled = true;
            // Start is the default action on the first screen.
            kubun = "開始";
            gamen_hyouji();
            meibo_hyouji();
            dw_zaiseki.Modify("jikan_t.text='" + kaisi_title + "'");
            this.Activate();
        }

        private void b_end_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            this.Dispose();
            Application.Exit();
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            set_nitiji();
        }

        private void set_nitiji()
        {
            if (gamen_kubun == 1)
            {
                // Pins the form to the top edge on small screens, on every tick.
                this.Top = 0;
            }

            // nitiji is the moment used for the next record and for jikan_name.
            nitiji = System.DateTime.Now;

            l_date.Text = nitiji.ToShortDateString();
            // DayOfWeek "d" gives 0 for Sunday to 6 for Saturday. That number indexes the
            // seven-character weekday string.
            l_youbi.Text = "(" + "日月火水木金土".Substring(int.Parse(nitiji.DayOfWeek.ToString("d")), 1) + ")";
            // Sunday turns the weekday label red and Saturday turns it blue.
            if ("日月火水木金土".Substring(int.Parse(nitiji.DayOfWeek.ToString("d")), 1) == "日")
            {
                l_youbi.ForeColor = Color.Red;
            }
            if ("日月火水木金土".Substring(int.Parse(nitiji.DayOfWeek.ToString("d")), 1) == "土")
            {
                l_youbi.ForeColor = Color.Blue;
            }
            l_time.Text = nitiji.ToLongTimeString();

            // msg_ctr counts down the one-second ticks before the status label is hidden. A value
            // of 2 keeps it visible for about two ticks.
            if (msg_ctr > 0)
            {
                msg_ctr--;
                if (msg_ctr == 0)
                {
                    l_status.Text = "";
                    l_status.Visible = false;
                }
            }

            // 17-digit millisecond timestamp, yyyyMMddHHmmssfff. It is used as the base name of
            // photo and mail files.
            jikan_name = nitiji.Year.ToString() + nitiji.Month.ToString("00") + nitiji.Day.ToString("00") +
                nitiji.Hour.ToString("00") + nitiji.Minute.ToString("00") + nitiji.Second.ToString("00") + nitiji.Millisecond.ToString("000");
            // Called every second. The kiosk window keeps taking focus back from other programs.
            this_activate();
        }

        /// <summary>
        /// Card polling. It is a one-shot timer that re-arms itself, except when a card was read
        /// and the flow moved on.
        /// </summary>
        private void timer2_Tick(object sender, System.EventArgs e)
        {
            timer2.Enabled = false;
            // An expired trial stays locked, even when a dialog's handler has turned polling back on.
            if (status == "NG")
            {
                return;
            }

            // 0 means a registered card, 1 an unknown card, 2 no card read, 3 the same card as the
            // last read.
            int result = get_felica_id(ref row, ref felica_id);
            if (result == 0)
            {
                // row now points at the card owner in meibo, so namae_sentaku records without a
                // name click.
                namae_sentaku();
            }
            else if (result == 1)
            {
                // Arguments in order: name list on, action buttons off, video off, Esc on, menus
                // off, clock on, card polling off, registration polling off.
                gamen_kirikae(true, false, false, true, false, true, false, false);
                // kubun2 marks that the next name chosen gets this card as well as the entry.
                kubun2 = "カード登録";
                l_msg.Text = "カードが登録されていません。新規登録または一覧より選択してください。";
                b_esc.Visible = true;
            }
            else if (result == 2)
            {
                // No card was read, so the last ID is cleared. Presenting the same card again then
                // counts as a new entry.
                mae_felica_id = "";
                timer2.Enabled = true;
            }
            else
            {
                // The same card is still on the reader, so polling goes on without recording.
                timer2.Enabled = true;
            }
        }

        private int get_felica_id(ref int wk_row, ref string wk_felica_id)
        {
            // Return code 0 from the reader means a card ID was read into wk_felica_id.
            if (Cget_card_id.get_card_id_all(ref wk_felica_id) == 0)
            {
                // Compares the field felica_id, not the ref parameter. The two are the same only
                // when the field itself was passed in.
                if (mae_felica_id == felica_id)
                {
                    // The same card still on the reader is ignored, so one tap does not record
                    // twice.
                    return 3;
                }
                mae_felica_id = felica_id;
                l_msg.Visible = true;
                l_msg.Text = "カードが入力されました。";
                // FindRow returns the first meibo row with this card ID, or 0 when the card is
                // unknown.
                wk_row = ds_meibo.FindRow("カードid='" + wk_felica_id + "'", 1, ds_meibo.RowCount);

                if (wk_row == 0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 2;
            }
        }
        private void card_proc()
        {
            felica_id = "";
            int ret = Cget_card_id.get_card_id_all(ref felica_id);
            meibo_ctr = ds_meibo.RowCount;

            if (ret == 0)
            {
                if (mae_felica_id == felica_id)
                {
                    timer2.Enabled = true;
                    return;
                }
                mae_felica_id = felica_id;
                l_msg.Visible = true;
                l_msg.Text = "カードが入力されました。";
                ret = ds_meibo.FindRow("カードid='" + felica_id + "'", 1, meibo_ctr);

                if (ret == 0)
                {
                    l_msg.Text = "カードが登録されていません。新規登録または一覧より選択してください。";
                    b_esc.Visible = true;
                }
                else
                {
                    row = ret;
                    timer1.Enabled = false;

                    id = ds_meibo.GetItemDecimal(row, "id");

                    set_nitiji();
                    if (camera_sw == 1)
                    {
                        // A photo is taken only when some manager wants photos or this person's
                        // forwarding is "2". Otherwise the entry is written at once.
                        if (pic_sw == 1 || mail_kakunin(row) == 2)
                        {
                            videoPanel.Visible = false;
                            shori_kubun = "card_proc";
                            CaptureStillImage();
                            timer5.Enabled = true;
                        }
                        else
                        {
                            card_proc_atoshori();
                        }
                    }
                    else
                    {
                        card_proc_atoshori();
                    }
                }
            }
            else
            {
                timer2.Enabled = true;
            }

            this.Activate();
        }
        private void card_proc_atoshori()
        {
            // Outings and returns go to 外出詳細, and every other action is a start or an end.
            if (kubun == "外出" || kubun == "戻り")
            {
                gaishutu_tuika();
            }
            else
            {
                kinmu_tuika();
            }
            // Esc is hidden again, and the video comes back after a photo grab hid it.
            b_esc.Visible = false;
            videoPanel.Visible = true;

            if (bell_sw == 1)
            {
                Beep(300, 70);
            }
            // After an entry the beep is on again. b_esc and a name selection during card
            // registration set it to 0 to silence the next one.
            bell_sw = 1;
            // The clock restarts, which also brings back the once-a-second Activate.
            timer1.Enabled = true;
            this.Activate();
        }


        /// <summary>
        /// Page counts follow the filtered name list, not the full meibo.
        /// </summary>
        private void page_kousin()
        {
            meibo_ctr = ds_meibo_list.RowCount;
            if (meibo_ctr > 0)
            {
                // Any change to the list goes back to page 1.
                current_page = 1;
                // Example: 10 names gives 1 page, and 11 names gives 2.
                total_page = (int)Math.Ceiling(meibo_ctr / 10.0);
            }
            else
            {
                current_page = 0;
                total_page = 0;
            }
        }

        private void meibo_hyouji()
        {
            int wk_row;
            string wk_title = "", wk_msg = "";
            bool wk_bool = false;

            // Buttons 1 to 9 show "(n) " and the tenth shows "(0)", matching the number keys D1 to
            // D0 in KeyDown.
            for (int i = 1; i < 11; i++)
            {
                if (i == 10)
                {
                    wk_title = "(0)";
                }
                else
                {
                    wk_title = "(" + i.ToString() + ") ";
                }
                // Row in the sorted list for slot i. Example: page 3, slot 4 gives row 24.
                wk_row = ((current_page - 1) * 10) + i;

                // Slots past the end of the list, or with no list at all, are hidden.
                if (wk_row > meibo_ctr || current_page == 0)
                {
                    wk_msg = "";
                    wk_bool = false;
                }
                else
                {
                    // Surname and given name are joined with no space between them.
                    wk_msg = wk_title + ds_meibo_list.GetItemString(wk_row, "姓") + ds_meibo_list.GetItemString(wk_row, "名");
                    wk_bool = true;
                }
                if (i == 1)
                {
                    b_1.Text = wk_msg;
                    b_1.Visible = wk_bool;
                }
                if (i == 2)
                {
                    b_2.Text = wk_msg;
                    b_2.Visible = wk_bool;
                }
                if (i == 3)
                {
                    b_3.Text = wk_msg;
                    b_3.Visible = wk_bool;
                }
                if (i == 4)
                {
                    b_4.Text = wk_msg;
                    b_4.Visible = wk_bool;
                }
                if (i == 5)
                {
                    b_5.Text = wk_msg;
                    b_5.Visible = wk_bool;
                }
                if (i == 6)
                {
                    b_6.Text = wk_msg;
                    b_6.Visible = wk_bool;
                }
                if (i == 7)
                {
                    b_7.Text = wk_msg;
                    b_7.Visible = wk_bool;
                }
                if (i == 8)
                {
                    b_8.Text = wk_msg;
                    b_8.Visible = wk_bool;
                }
                if (i == 9)
                {
                    b_9.Text = wk_msg;
                    b_9.Visible = wk_bool;
                }
                if (i == 10)
                {
                    b_10.Text = wk_msg;
                    b_10.Visible = wk_bool;
                }
            }

            // Back shows from page 2 on, and Next while pages remain. Example: page 3 of 3 shows
            // Back only.
            if (current_page > 1)
            {
                b_back.Visible = true;
            }
            else
            {
                b_back.Visible = false;
            }

            if (total_page > current_page)
            {
                b_next.Visible = true;
            }
            else
            {
                b_next.Visible = false;
            }
        }

        /// <summary>
        /// Redraws the screen for the current kubun. It highlights the matching button and stores
        /// kubun as mae_kubun, so Esc and registration can return to it.
        /// </summary>
        private void gamen_hyouji()
        {
            // For any other kubun, such as カード登録, kubun_title keeps its previous value.
            if (kubun == "開始")
            {
                kubun_title = kaisi_title;
            }
            if (kubun == "終了")
            {
                kubun_title = owari_title;
            }
            if (kubun == "外出")
            {
                kubun_title = kubun;
            }
            if (kubun == "戻り")
            {
                kubun_title = kubun;
            }

            // During card registration the prompt set by the caller stays in l_msg and card
            // polling is not restarted.
            if (kubun != "カード登録")
            {
                // Card polling is restarted here only when status is exactly "OK". Load sets "ok"
                // in lower case, and only check_kigen returns "OK".
                if (status == "OK")
                {
                    timer2.Enabled = true;
                }
                if (card_sw == 1)
                {
                    l_msg.Text = kubun_title + "入力受付中です。　カード入力 または 名前選択を行ってください。";
                }
                else
                {
                    l_msg.Text = kubun_title + "入力です。　名前選択を行ってください。";
                }
            }

            // All four buttons go back to the idle colours before one is highlighted.
            b_kaisi.BackColor = color1;
            b_kaisi.ForeColor = System.Drawing.Color.Black;
            b_owari.BackColor = color1;
            b_owari.ForeColor = System.Drawing.Color.Black;
            b_modori.BackColor = color1;
            b_modori.ForeColor = System.Drawing.Color.Black;
            b_gaishutu.BackColor = color1;
            b_gaishutu.ForeColor = System.Drawing.Color.Black;

            switch (kubun)
            {
                case "開始":
                    b_kaisi.BackColor = color2;
                    b_kaisi.ForeColor = System.Drawing.Color.Red;
                    break;
                case "終了":
                    b_owari.BackColor = color2;
                    b_owari.ForeColor = System.Drawing.Color.Red;
                    break;
                case "外出":
                    b_gaishutu.BackColor = color2;
                    b_gaishutu.ForeColor = System.Drawing.Color.Red;
                    break;
                case "戻り":
                    b_modori.BackColor = color2;
                    b_modori.ForeColor = System.Drawing.Color.Red;
                    break;
            }

            mae_kubun = kubun;

            // Out and return appear only in office mode with the outing switch on.
            if (mode == "勤務" && gaishutu_sw == 1)
            {
                b_gaishutu.Visible = true;
                b_modori.Visible = true;
            }
            else
            {
                b_gaishutu.Visible = false;
                b_modori.Visible = false;
            }
            // Rebuilds the title for the input mode and, on a trial licence, the days left.
            title_hyouji();
            this.Activate();
        }

        /// <summary>
        /// Shows or hides the name list, the action buttons, Esc, the video and the menus, and sets
        /// timers 1, 2 and 4, all in one call.
        /// </summary>
        private void gamen_kirikae(bool name_sw, bool input_sw, bool gamen_sw, bool esc_sw, bool menu_sw, bool timer1_sw, bool timer2_sw, bool timer4_sw)
        {
            l_sibori.Visible = name_sw;
            l_siborikomi.Visible = name_sw;
            b_1.Visible = name_sw;
            b_2.Visible = name_sw;
            b_3.Visible = name_sw;
            b_4.Visible = name_sw;
            b_5.Visible = name_sw;
            b_6.Visible = name_sw;
            b_7.Visible = name_sw;
            b_8.Visible = name_sw;
            b_9.Visible = name_sw;
            b_10.Visible = name_sw;
            b_add.Visible = name_sw;

            // meibo_hyouji then hides slots past the end of the list and sets the paging buttons,
            // so the visibility set just above is corrected.
            if (name_sw)
            {
                meibo_hyouji();
            }
            else
            {
                b_next.Visible = false;
                b_back.Visible = false;
            }

            b_kaisi.Visible = input_sw;
            b_owari.Visible = input_sw;

            // Out and return follow input_sw only where outings are allowed. Otherwise they stay
            // hidden.
            if (mode == "勤務" && gaishutu_sw == 1)
            {
                b_gaishutu.Visible = input_sw;
                b_modori.Visible = input_sw;
            }
            else
            {
                b_gaishutu.Visible = false;
                b_modori.Visible = false;
            }
            b_esc.Visible = esc_sw;

            timer1.Enabled = timer1_sw;
            timer2.Enabled = timer2_sw;
            timer4.Enabled = timer4_sw;

            if (gamen_sw)
            {
                videoPanel.Visible = true;
            }
            else
            {
                videoPanel.Visible = false;
            }

            // File, timecard and licence menus follow menu_sw. The help menu stays available.
            m_ファイル.Enabled = menu_sw;
            m_勤務表.Enabled = menu_sw;
            m_ﾗｲｾﾝｽ.Enabled = menu_sw;
        }


        private void b_owari_Click(object sender, System.EventArgs e)
        {
            felica_id = "";
            // Marks the next entry as an end.
            kubun = "終了";
            gamen_hyouji();
        }


        /// <summary>
        /// Cleans the temp folder. A file named base.ext that is not .txt is kept only if its base
        /// contains the base of some .txt file. Example: 20240101120000123.jpg is kept while
        /// 20240101120000123.txt exists.
        /// </summary>
        private void file_sakujo()
        {
            // テンポラリディレクトリの掃除

            // txtファイルに対応しないファイルは削除する

            int j;
            string[] wk_list;
            string[] wk_list2;
            int wk_sw2;

            ArrayList AL1 = new ArrayList();      // meta data格納用ファイル一覧
            ArrayList AL2 = new ArrayList();      // temp格納ファイル一覧

            // ===========================
            //  metaファイルの一覧作成
            // ===========================

            // end.txt を削除

            File.Delete(path_temp + @"\end.txt");

            // ファイル格納テーブル作成 ( 一覧 )

            DirectoryInfo DI1 = new DirectoryInfo(path_temp);

            // First pass sorts the temp files: base names of .txt request files go into AL1, and
            // the names of all other files go into AL2.
            foreach (FileInfo File1 in DI1.GetFiles())
            {
                wk_list = File1.Name.Split('.');
                // Only names with exactly one dot are looked at. Names with more dots are never
                // deleted.
                if (wk_list.GetUpperBound(0) == 1)
                {
                    // The extension check ignores case, so .TXT and .txt are both treated as
                    // request files.
                    if (wk_list[1].ToUpper() == "TXT")
                    {
                        AL1.Add(wk_list[0]);
                    }
                    else
                    {
                        AL2.Add(File1.Name);
                    }
                }
            }

            // metaファイルにないファイルを削除する

            for (int i = 0; i < AL2.Count; i++)
            {
                wk_list2 = AL2[i].ToString().Split('.');
                if (wk_list2.GetUpperBound(0) == 1) // テキストファイルをミスって削除しないように
                {
                    wk_sw2 = 0;
                    for (j = 0; j < AL1.Count; j++)
                    {
                        // IndexOf matches anywhere in the base name, so a file is kept when any
                        // request name appears inside its own.
                        if (wk_list2[0].IndexOf(AL1[j].ToString()) >= 0)
                        {
                            wk_sw2 = 1;
                            break;
                        }
                    }
                    if (wk_sw2 == 0)    // meta_dataに存在しないものであれば削除する
                    {
                        // A file with no matching request is removed. Example: a photo whose
                        // request file is already gone.
                        File.Delete(path_temp + @"\" + AL2[i].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Trial countdown kept in registry values "010" (last date) and "011" (days left), both
        /// stored encoded. Each start on a new calendar date uses one day.
        /// </summary>
        private string check_kigen()
        {
            string wk_key = "";
            string wk_str1 = "";
            string wk_date;

            // OpenSubKey returns null when the key is missing. The GetValue call below then throws
            // and the catch starts a fresh count.
            Microsoft.Win32.RegistryKey wk_reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(reg_name2);
            Utility = new TimeCardService();

            // 試用終了日

            try
            {
                wk_key = wk_reg.GetValue("010").ToString();
                // Values are stored encoded. decode writes the plain text into its ref argument.
                Utility.decode(wk_key, ref last_date);

                wk_key = wk_reg.GetValue("011").ToString();
                Utility.decode(wk_key, ref wk_str1);
                // A value that is not a number also ends in the catch and a fresh count.
                nokori = int.Parse(wk_str1);

                // 日付が変わっていれば残り日数を減らす
                wk_date = System.DateTime.Today.ToShortDateString();
                wk_key = wk_date;
                // The text is compared, not the date. If the system short-date format changes, the
                // dates no longer match and a day is used up.
                if (wk_date != last_date)
                {
                    // Example: 5 days left and the last start was on an earlier date, so today
                    // leaves 4.
                    nokori--;
                }
                wk_reg.Close();
            }
            catch (Exception)
            {
                // Missing or unreadable registry values start a fresh 30-day count. No day is used
                // on that first run.
                nokori = 30;
                last_date = System.DateTime.Today.ToShortDateString();
            }

            // Today and the new count are written back on every call, so a second start on the
            // same day does not use another day.
            Utility.encode(System.DateTime.Today.ToShortDateString(), ref wk_key);
            // wk_key is reused as the encoded output for each value written.
            Utility.set_registory(reg_name2, "010", wk_key);
            Utility.encode(nokori.ToString(), ref wk_key);
            Utility.set_registory(reg_name2, "011", wk_key);

            if (nokori > 0)
            {
                kigen_msg = " （残りお試し日数は" + nokori.ToString() + "日間です。）";
                // The notice is added to the end of the current title text.
                this.Text = this.Text + kigen_msg;
            }
            else
            {
                kigen_msg = " （お試し期間は終了しました。ご使用ありがとうございました。）";
                this.Text = this.Text + kigen_msg;

                // An expired trial shows the screen but disables every name button, user and card
                // registration, and the timecard menu.
                meibo_hyouji();
                dw_zaiseki.Modify("jikan_t.text='" + kaisi_title + "'");
                gamen_kirikae(true, true, true, false, true, true, false, false);
                m_勤務表.Enabled = false;
                m_従業員登録.Enabled = false;
                m_カード登録.Enabled = false;
                m_ﾒｰﾙｱﾄﾞﾚｽ登録.Enabled = false;
                b_add.Enabled = false;
                b_1.Enabled = false;
                b_2.Enabled = false;
                b_3.Enabled = false;
                b_4.Enabled = false;
                b_5.Enabled = false;
                b_6.Enabled = false;
                b_7.Enabled = false;
                b_8.Enabled = false;
                b_9.Enabled = false;
                b_10.Enabled = false;
                // Card polling stops too, so no entry can be recorded.
                timer2.Enabled = false;
            }

            // Zero or fewer days left returns "NG". The caller then stops Load before the data is
            // read.
            if (nokori < 1)
            {
                return "NG";
            }
            else
            {
                return "OK";
            }
        }
        /// <summary>
        /// Reads the work rules from the registry. If any value is missing or bad, all rules go
        /// back to defaults (9:00–18:00, break 12:00–13:00, 30-minute unit) and are written back.
        /// </summary>
        private void get_registory()
        {
            // A missing settings key gives null, so the first GetValue throws and the defaults
            // below are used and saved.
            Microsoft.Win32.RegistryKey wk_reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(reg_name);

            try
            {
                // Times are stored as time-of-day text, and Parse puts them on today's date.
                kaisi_jikan = DateTime.Parse(wk_reg.GetValue("kaisi_jikan").ToString());
                owari_jikan = DateTime.Parse(wk_reg.GetValue("owari_jikan").ToString());
                kyuukei_kaisi = DateTime.Parse(wk_reg.GetValue("kyuukei_kaisi").ToString());
                kyuukei_owari = DateTime.Parse(wk_reg.GetValue("kyuukei_owari").ToString());
                tanni = int.Parse(wk_reg.GetValue("tanni").ToString());
                kaisi_jikan_sw = wk_reg.GetValue("kaisi_jikan_sw").ToString();
                owari_jikan_sw = wk_reg.GetValue("owari_jikan_sw").ToString();
                kyuukei_sw = wk_reg.GetValue("kyuukei_sw").ToString();
                tanni_sw = wk_reg.GetValue("tanni_sw").ToString();
                // ntp_kubun is read last, so a key written without it also falls back to every
                // default.
                ntp_kubun = wk_reg.GetValue("ntp_kubun").ToString();
                wk_reg.Close();
            }
            catch (Exception)
            {
                // 1800 seconds, the rounding unit.
                tanni = 30 * 60;
                kaisi_jikan_sw = "0";
                kaisi_jikan = System.DateTime.Parse("9:00:00");
                owari_jikan_sw = "0";
                owari_jikan = System.DateTime.Parse("18:00:00");
                kyuukei_kaisi = System.DateTime.Parse("12:00:00");
                kyuukei_owari = System.DateTime.Parse("13:00:00");
                kyuukei_sw = "0";
                tanni_sw = "1";
                ntp_kubun = "1";
                // Writes the defaults back, so the next start finds every value.
                set_registory();
            }
            // The seconds values for the break and work end are computed from the rules just
            // loaded.
            set_jikan();
        }

        /// <summary>
        /// Writes the work rules, then the Windows Time service settings. An ntp_kubun of "0" means
        /// no sync, "1" daily and "7" weekly.
        /// </summary>
        public static void set_registory()
        {
            string wk_ntp_kubun = "";
            // CreateSubKey opens the key, or creates it on the first run, so the writes below
            // succeed.
            Microsoft.Win32.RegistryKey wk_reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(reg_name);
            // TimeOfDay text such as 09:00:00 is what get_registory parses back.
            wk_reg.SetValue("kaisi_jikan", kaisi_jikan.TimeOfDay.ToString());
            wk_reg.SetValue("owari_jikan", owari_jikan.TimeOfDay.ToString());
            wk_reg.SetValue("kyuukei_kaisi", kyuukei_kaisi.TimeOfDay.ToString());
            wk_reg.SetValue("kyuukei_owari", kyuukei_owari.TimeOfDay.ToString());
            wk_reg.SetValue("tanni", tanni.ToString());
            wk_reg.SetValue("kaisi_jikan_sw", kaisi_jikan_sw);
            wk_reg.SetValue("owari_jikan_sw", owari_jikan_sw);
            wk_reg.SetValue("kyuukei_sw", kyuukei_sw);
            wk_reg.SetValue("tanni_sw", tanni_sw);

            try
            {
                Microsoft.Win32.RegistryKey wk_reg1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(reg_name3);
                Microsoft.Win32.RegistryKey wk_reg2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(reg_name4);

                // The current service setting is read first, so it can be put into ntp_kubun if
                // writing fails.
                if (wk_reg1.GetValue("Type").ToString() == "NoSync")
                {
                    wk_ntp_kubun = "0";
                }
                else
                {

                    // 86400 seconds is one day and 604800 is one week. Those are the only poll
                    // intervals that map back to ntp_kubun.
                    if (wk_reg2.GetValue("SpecialPollInterval").ToString() == "86400")
                    {
                        wk_ntp_kubun = "1";
                    }
                    if (wk_reg2.GetValue("SpecialPollInterval").ToString() == "604800")
                    {
                        wk_ntp_kubun = "7";
                    }
                }
                wk_reg1.Close();
                wk_reg2.Close();

                // Writing the time service keys under HKEY_LOCAL_MACHINE needs administrator
                // rights.
                Microsoft.Win32.RegistryKey wk_reg3 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(reg_name3);
                Microsoft.Win32.RegistryKey wk_reg4 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(reg_name4);

                if (ntp_kubun == "0")
                {
                    wk_reg3.SetValue("Type", "NoSync");
                }

                if (ntp_kubun == "1")
                {
                    wk_reg3.SetValue("Type", "NTP");
                    // SpecialPollInterval is in seconds, so 86400 polls once a day.
                    wk_reg4.SetValue("SpecialPollInterval", 86400);
                }

                if (ntp_kubun == "7")
                {
                    wk_reg3.SetValue("Type", "NTP");
                    wk_reg4.SetValue("SpecialPollInterval", 604800);
                }

                wk_reg3.Close();
                wk_reg4.Close();
            }
            catch
            {
                // Writing to the time service keys failed. ntp_kubun is reset to what the service
                // is set to now, so the stored value matches the system.
                kengen_sw = 0;
                ntp_kubun = wk_ntp_kubun;
            }

            // The value saved may have been corrected by the catch above.
            wk_reg.SetValue("ntp_kubun", ntp_kubun);
            wk_reg.Close();
        }

        #endregion

        private void b_esc_Click(object sender, System.EventArgs e)
        {
            // Return to the action that was selected before, or to start if there was none.
            if (mae_kubun == "開始" || mae_kubun == "終了" || mae_kubun == "外出" || mae_kubun == "戻り")
            {
                kubun = mae_kubun;
            }
            else
            {
                kubun = "開始";
            }
            // Drops a pending card assignment, so the next name click only records.
            kubun2 = "";
            // Normal screen: names, action buttons, video and menus on, clock and card polling on,
            // registration polling off.
            gamen_kirikae(true, true, true, false, true, true, true, false);
            bell_sw = 0;
            gamen_hyouji();
            // The card on the reader can be read again as a new tap.
            mae_felica_id = "";
            // Cleared after gamen_hyouji stored it, so a second Esc falls back to start.
            mae_kubun = "";
        }

        private void b_add_Click(object sender, System.EventArgs e)
        {
            // Both timers stop, so the clock's Activate and card reads do not interrupt the entry
            // form.
            timer1.Enabled = false;
            timer2.Enabled = false;

            F_meibo_shousai f = new F_meibo_shousai();

            tuika_sw = 1;
            f.ShowDialog();
            f.Dispose();
            tuika_sw = 0;

            // rtcode 0 means the entry form saved a new person. Both name DataStores are reloaded
            // from meibo.txt.
            if (rtcode == 0)
            {
                // meibo_listへデータロード
                if (ds_meibo_list.RowCount > 0)
                {
                    // The old rows are dropped first. ImportFile adds rows, so skipping this would
                    // list every person twice.
                    ds_meibo_list.RowsDiscard(1, ds_meibo_list.RowCount, DataBuffer.Primary);
                }
                try
                {
                    ds_meibo_list.ImportFile(path_data + @"\meibo.txt", FileSaveAsType.Text);
                    ds_meibo_list.SetSort("id");
                    ds_meibo_list.Sort();
                }
                catch
                {
                    MessageBox.Show("mibo import_list error");
                }
                ;
                // Page numbers restart for the reloaded list.
                page_kousin();

                // meiboへデータロード
                if (ds_meibo.RowCount > 0)
                {
                    ds_meibo.RowsDiscard(1, ds_meibo.RowCount, DataBuffer.Primary);
                }
                try
                {
                    ds_meibo.ImportFile(path_data + @"\meibo.txt", FileSaveAsType.Text);
                }
                catch
                {
                    MessageBox.Show("mibo import error");
                }
                ;

                // A beep confirms the save unless it was silenced.
                if (bell_sw == 1)
                {
                    Beep(300, 70);
                }

            }

            if (mae_kubun == "開始" || mae_kubun == "終了" || mae_kubun == "外出" || mae_kubun == "戻り")
            {
                kubun = mae_kubun;
            }
            else
            {
                kubun = "開始";
            }

            if (mae_kubun == "カード登録")
            {
                mae_kubun = kubun;
            }
            // A pending registration of an unknown card ends here, as with Esc.
            kubun2 = "";
            gamen_kirikae(true, true, true, false, true, true, true, false);
            gamen_hyouji();
            // meibo_hyouji runs after gamen_hyouji so the name buttons show the reloaded list.
            meibo_hyouji();
            // The presence list is rebuilt from ds_kinmu.
            zaiseki_sakusei();

        }

        private void b_2_Click(object sender, System.EventArgs e)
        {
            // Absolute list row for button 2 on the current page.
            row_list = ((current_page - 1) * 10) + 2;
            namae_click_shori();
        }

        private void b_3_Click(object sender, System.EventArgs e)
        {
            // Example: page 2 gives list row 13.
            row_list = ((current_page - 1) * 10) + 3;
            namae_click_shori();
        }

        /// <summary>
        /// timer1 is paused while the dialog is open. Its once-a-second Activate would otherwise
        /// pull the main form over the dialog.
        /// </summary>
        private int msgbox(string wk_msg, string wk_type)
        {
            bool wk_timer1 = timer1.Enabled;
            if (wk_timer1)
            {
                timer1.Enabled = false;
            }
            msg = wk_msg;
            msg_type = wk_type;
            // F_msg reads msg and msg_type and leaves its answer in msg_rtcode.
            F_msg msg_f = new F_msg();
            msg_f.ShowDialog();
            if (wk_timer1)
            {
                // The clock restarts only if it was running before.
                timer1.Enabled = true;
            }
            return msg_rtcode;
        }

        private void CaptureForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyCode names are compared as text, such as F1, D1, A or Back.
            string wk_keycode = e.KeyCode.ToString();
            // With no action chosen, only F1 to F4 work. F3 and F4 work only when outings are
            // enabled.
            if (kubun.CompareTo("") == 0)
            {
                if (wk_keycode == "F1")
                {
                    b_kaisi.PerformClick();
                }
                if (wk_keycode == "F2")
                {
                    b_owari.PerformClick();
                }
                if (gaishutu_sw == 1)
                {
                    if (wk_keycode == "F3")
                    {
                        b_gaishutu.PerformClick();
                    }
                    if (wk_keycode == "F4")
                    {
                        b_modori.PerformClick();
                    }

                }

                return;
            }
            // Esc works only while the Esc button is shown.
            if (wk_keycode == "Escape")
            {
                if (b_esc.Visible == true)
                {
                    b_esc.PerformClick();
                }
            }
            // Number, letter and paging keys only work while the name list is shown.
            if (l_siborikomi.Visible == false)
                return;

            if (wk_keycode == "F7")
            {
                b_add.PerformClick();
            }
            // Number keys 1 to 9 and 0 pick the ten name slots on the current page.
            if (wk_keycode == "D1")
            {
                b_1.PerformClick();
            }
            if (wk_keycode == "D2")
            {
                b_2.PerformClick();
            }
            if (wk_keycode == "D3")
            {
                b_3.PerformClick();
            }
            if (wk_keycode == "D4")
            {
                b_4.PerformClick();
            }
            if (wk_keycode == "D5")
            {
                b_5.PerformClick();
            }
            if (wk_keycode == "D6")
            {
                b_6.PerformClick();
            }
            if (wk_keycode == "D7")
            {
                b_7.PerformClick();
            }
            if (wk_keycode == "D8")
            {
                b_8.PerformClick();
            }
            if (wk_keycode == "D9")
            {
                b_9.PerformClick();
            }
            if (wk_keycode == "D0")
            {
                b_10.PerformClick();
            }

            // F5 and F6 page only when the matching button is shown.
            if (wk_keycode == "F5")
            {
                if (b_back.Visible == true)
                {
                    b_back.PerformClick();
                }
            }
            if (wk_keycode == "F6")
            {
                if (b_next.Visible == true)
                {
                    b_next.PerformClick();
                }
            }
            // With an action chosen and the list shown, F1 to F4 still switch the action.
            if (wk_keycode == "F1")
            {
                b_kaisi.PerformClick();
            }
            if (wk_keycode == "F2")
            {
                b_owari.PerformClick();
            }
            if (wk_keycode == "F3")
            {
                b_gaishutu.PerformClick();
            }
            if (wk_keycode == "F4")
            {
                b_modori.PerformClick();
            }
            // Backspace removes the last filter letter and filters again.
            if (wk_keycode == "Back")
            {
                if (l_siborikomi.Text.Length > 0)
                {
                    l_siborikomi.Text = l_siborikomi.Text.Substring(0, l_siborikomi.Text.Length - 1);
                    siborikomi();
                }
            }

            // A single letter key A to Z is added to the prefix filter on 絞込キー.
            if ((wk_keycode.CompareTo("A") >= 0 && wk_keycode.CompareTo("Z") <= 0) && wk_keycode.Length == 1)
            {
                l_siborikomi.Text = l_siborikomi.Text + wk_keycode;
                siborikomi();
            }
        }
        private void siborikomi()
        {
            if (l_siborikomi.Text.Length > 0)
            {
                // The typed text goes into the filter as a LIKE prefix. Only A to Z can reach it
                // from KeyDown.
                ds_meibo_list.SetFilter("絞込キー like '" + l_siborikomi.Text + "%'");
            }
            else
            {
                // An empty key clears the filter and shows every name.
                ds_meibo_list.SetFilter("");
            }
            // Filter applies the expression just set.
            ds_meibo_list.Filter();
            // The filtered row count sets the pages, starting again at page 1.
            page_kousin();
            meibo_hyouji();
        }

        private void b_next_Click(object sender, System.EventArgs e)
        {
            // Reachable only while b_next is shown, that is while pages remain.
            current_page++;
            meibo_hyouji();
        }

        private void b_back_Click(object sender, System.EventArgs e)
        {
            // Reachable only while b_back is shown, that is from page 2 on.
            current_page--;
            meibo_hyouji();        
        }
        /// <summary>
        /// Records an outing or a return in 外出詳細. Returns 1 when the user cancels and 0 otherwise.
        /// </summary>
        public int gaishutu_tuika()
        {
            int wk_sw = 0;
            int wk_wari = 0;
            int wk_x;
            decimal wk_id;
            int meibo_row, kinmu_row;
            string wk_msg;
            string wk_str = "";
            string wk_start = "";
            string wk_end = "";
            string wk_name;

            this.Cursor = Cursors.WaitCursor;

            // Card polling stops while the entry and any question are handled. gamen_hyouji may
            // turn it on again.
            timer2.Enabled = false;
            // id was set by namae_sentaku from the chosen meibo row.
            wk_id = id;

            // The name is used only in questions. An unknown id gives an empty name.
            meibo_row = ds_meibo.FindRow("id=" + wk_id, 1, ds_meibo.RowCount);
            if (meibo_row > 0)
            {
                wk_name = ds_meibo.GetItemString(meibo_row, "姓") + ds_meibo.GetItemString(meibo_row, "名");
            }
            else
            {
                wk_name = "";
            }
            // Only people in the presence list, meaning an open record from the last day, are
            // looked up in kinmu.
            kinmu_row = dw_zaiseki.FindRow("id=" + wk_id, 1, dw_zaiseki.RowCount);

            if (kinmu_row > 0)
            {
                // FindRow returns the first kinmu row for this id. New rows go in at row 1, so
                // this is usually the newest record.
                kinmu_row = ds_kinmu.FindRow("id=" + wk_id, 1, ds_kinmu.RowCount);
            }

            //  出勤日時を取る
            //  w-zaisekiから検索する
            if (kinmu_row > 0)
            {
                // Null columns are read as empty strings.
                if (ds_kinmu.IsItemNull(kinmu_row, "開始日時") == false)
                {
                    wk_start = ds_kinmu.GetItemString(kinmu_row, "開始日時");
                }

                if (ds_kinmu.IsItemNull(kinmu_row, "終了日時") == false)
                {
                    wk_end = ds_kinmu.GetItemString(kinmu_row, "終了日時");
                }

                // wk_sw 1 means the person is clocked in and not yet out. More than 5 characters
                // means a real timestamp.
                if (wk_start.Length > 5 && wk_end == "")
                {
                    wk_sw = 1;
                }
            }

            // Not clocked in. Auto mode records a start. Otherwise the user is asked whether to
            // change the entry to a start.
            if (wk_sw == 0)
            {
                if (input_mode == "自動")
                {
                    kubun = "開始";
                    kinmu_tuika();
                    this.Cursor = Cursors.Arrow;
                    return 0;
                }
                wk_msg = wk_name + "さんの" + kubun + "入力ですが、まだ" + kaisi_title + "していません。\r\n" + kaisi_title + "入力に変更しますか？";
                msgbox(wk_msg, "yescancel");
                if (msg_rtcode == 2)
                {
                    l_status.Visible = true;
                    msg_ctr = 2;
                    l_status.Text = "キャンセル完了";
                    gamen_hyouji();
                    this.Cursor = Cursors.Arrow;
                    return 1;
                }
                else if (msg_rtcode == 0)
                {
                    kubun = "開始";
                    kinmu_tuika();
                    this.Cursor = Cursors.Arrow;
                    return 0;
                }
                else
                {
                    // Any other answer ends the entry as cancelled, without the status message.
                    this.Cursor = Cursors.Arrow;
                    return 1;
                }
            }

            wk_wari = 0;
            if (ds_kinmu.IsItemNull(kinmu_row, "外出詳細") == false)
            {
                wk_str = ds_kinmu.GetItemString(kinmu_row, "外出詳細");
                // wk_x is the index of the last character.
                wk_x = wk_str.Length - 1;
                // A 外出詳細 longer than 78 characters is refused, about seven out/return pairs.
                if (wk_x > 77)
                {
                    MessageBox.Show("外出データがオーバーフローしました。入力できません。");
                    gamen_hyouji();
                    this.Cursor = Cursors.Arrow;
                    return 0;
                }
                // A trailing "-" means an outing is still open, so wk_wari is 1 for someone who is
                // out.
                if (wk_x > 0 && wk_str.Substring(wk_x, 1).CompareTo("-") == 0)
                {
                    wk_wari = 1;
                }
            }

            // 外出の場合
            if (kubun == "外出")
            {
                // Outing while already out: auto mode turns it into a return, and selection mode
                // asks.
                if (wk_wari == 1)
                {
                    if (input_mode == "自動")
                    {
                        kubun = "戻り";
                    }
                    else
                    {
                        // With yesnocancel, yes changes the entry to a return, no records another
                        // outing start, and cancel stops.
                        msgbox(wk_name + "さんの外出入力ですが、既に外出しています。\r\n戻り入力に変更しますか？", "yesnocancel");
                        if (msg_rtcode == 2)
                        {
                            l_status.Visible = true;
                            msg_ctr = 2;
                            l_status.Text = "キャンセル完了";
                            gamen_hyouji();
                            this.Cursor = Cursors.Arrow;
                            return 1;
                        }
                        else if (msg_rtcode == 0)
                        {
                            kubun = "戻り";
                        }
                    }
                }
            }
            else if (wk_wari == 0)
            {
                // A return while not out: auto mode records an end for someone clocked in.
                if (input_mode == "自動")
                {
                    if (wk_sw == 1)
                    {
                        kubun = "終了";
                    }
                    else
                    {
                        kubun = "開始";
                    }
                    kinmu_tuika();
                    return 0;
                }
                if (wk_sw == 1)
                {
                    msgbox(wk_name + "さんの戻り入力ですが、まだ外出していません。\r\n" + owari_title + "入力に変更しますか？", "yescancel");
                }
                else
                {
                    msgbox(wk_name + "さんの戻り入力ですが、まだ" + kaisi_title + "していません。\r\n" + kaisi_title + "入力に変更しますか？", "yescancel");
                }
                if (msg_rtcode == 2)
                {
                    l_status.Visible = true;
                    msg_ctr = 2;
                    l_status.Text = "キャンセル完了";
                    gamen_hyouji();
                    this.Cursor = Cursors.Arrow;
                    return 1;
                }
                else if (msg_rtcode == 0)
                {
                    if (wk_sw == 1)
                    {
                        kubun = "終了";
                    }
                    else
                    {
                        kubun = "開始";
                    }
                    kinmu_tuika();
                    return 0;
                }
            }

            // Pairs are comma-separated. Example: "10:00-11:00" becomes "10:00-11:00,13:00-" after
            // another outing.
            if (kubun == "外出" && wk_str.Length > 4 || kubun == "戻り" && wk_wari == 0)
            {
                wk_str = wk_str + ",";
            }
            // A "-" after the time marks an outing as open. A return time after the "-" closes it.
            wk_str = wk_str + nitiji.ToShortTimeString();
            if (kubun == "外出")
            {
                wk_str = wk_str + "-";
            }
            ds_kinmu.SetItemString(kinmu_row, "外出詳細", wk_str);
            l_msg.Text = "完了";
            // The whole table is written over kinmu.txt on every outing or return.
            ds_kinmu.SaveAs(path_data + @"\kinmu.txt", FileSaveAsType.Text, false);

            // The presence list is rebuilt first, so the mail lists who is out after this entry.
            zaiseki_sakusei();
            // No worked time applies to outings, so the mail gets an empty value.
            mail_data_sakusei("");

            l_status.Visible = true;
            msg_ctr = 2;
            l_status.Text = kubun + "入力完了";
            gamen_hyouji();
            this.Cursor = Cursors.Arrow;
            return 0;
        }

        /// <summary>
        /// Writes one mail request file in temp. "end" writes end.txt, and only when a connection
        /// was confirmed. Any other text goes to a new timestamp-named .txt file.
        /// </summary>
        private void mail_file_sakusei(string atai)
        {
            // This local hides the static photo path of the same name, so writing a request leaves
            // that path unchanged.
            string filename = "";

            if (atai == "end")
            {
                if (setuzoku_ok == false)
                {
                    return;
                }
                filename = path_temp + @"\end.txt";
            }
            else
            {
                // The connection icons are refreshed for every request except end.txt.
                setuzoku_kakunin();

                // Spins until the millisecond timestamp changes. Two requests in the same
                // millisecond would otherwise share a file name and overwrite each other.
                while (jikan_name == mae_jikan_name)
                {
                    nitiji = System.DateTime.Now;
                    jikan_name = nitiji.Year.ToString() + nitiji.Month.ToString("00") + nitiji.Day.ToString("00") +
                        nitiji.Hour.ToString("00") + nitiji.Minute.ToString("00") + nitiji.Second.ToString("00") + nitiji.Millisecond.ToString("000");
                }

                filename = path_temp + @"\" + jikan_name + ".txt";
                mae_jikan_name = jikan_name;
            }
            // Requests are written as Shift_JIS.
            StreamWriter wk_out = new StreamWriter(filename, false, Encoding.GetEncoding("Shift_JIS"));
            // The whole request is one line. For end.txt the line is just end.
            wk_out.WriteLine(atai);
            wk_out.Close();
        }

        /// <summary>
        /// Records a start or end for the current id. Returns 1 on cancel and 0 once the record is
        /// saved.
        /// </summary>
        public int kinmu_tuika()
        {
            string wk_start, wk_end;
            string wk_keika_jikan = "";
            string wk_flag = "";
            string wk_str = "";
            string wk_name = "";
            int wk_i;
            int wk_add_flag = 0;

            int row1;
            this.Cursor = Cursors.WaitCursor;

            // The name here is for questions only. The stored name comes from meibo row row.
            row1 = ds_meibo.FindRow("id=" + id, 1, ds_meibo.RowCount);
            if (row1 > 0)
            {
                wk_name = ds_meibo.GetItemString(row1, "姓") + ds_meibo.GetItemString(row1, "名");
            }

            // Someone not in the presence list always gets a new record, even if an older open one
            // is in kinmu.
            row1 = dw_zaiseki.FindRow("id=" + id, 1, dw_zaiseki.RowCount);
            if (row1 > 0)
            {
                // An open record is one whose 終了日時 is empty or null. It is looked up only for
                // people in the presence list.
                row1 = ds_kinmu.FindRow("id=" + id + " and (終了日時='' or isnull(終了日時))", 1, ds_kinmu.RowCount);
            }

            //================================
            //  勤務の終了か、それ以外か判定
            //  勤務の終了
            //================================
            if (kubun == "終了" && row1 == 0)
            {
                // An end while not clocked in: auto mode records a start instead.
                if (input_mode == "自動")
                {
                    kubun = "開始";
                }
                else
                {
                    // Yes switches to a start. No keeps the end and adds a record holding only an
                    // end time. Cancel stops.
                    msgbox(wk_name + "さんの" + owari_title + "入力ですが、既に" + owari_title + "しています。\r\n" + kaisi_title + "入力に変更しますか？", "yesnocancel");
                    if (msg_rtcode == 2)
                    {
                        l_status.Visible = true;
                        msg_ctr = 2;
                        l_status.Text = "キャンセル完了";
                        gamen_hyouji();
                        this.Cursor = Cursors.Arrow;
                        return 1;
                    }
                    else if (msg_rtcode == 0)
                    {
                        kubun = "開始";
                    }
                }
            }

            // Start chosen while already clocked in. Auto mode turns it into an end. Otherwise the
            // user is asked.
            if (kubun == "開始" && row1 > 0)
            {
                if (input_mode == "自動")
                {
                    kubun = "終了";
                }
                else
                {
                    msgbox(wk_name + "さんの" + kaisi_title + "入力ですが、既に" + kaisi_title + "しています。\r\n" + owari_title + "入力に変更しますか？", "yesnocancel");
                    if (msg_rtcode == 2)
                    {
                        l_status.Visible = true;
                        msg_ctr = 2;
                        l_status.Text = "キャンセル完了";
                        gamen_hyouji();
                        this.Cursor = Cursors.Arrow;
                        return 1;
                    }
                    else if (msg_rtcode == 0)
                    {
                        kubun = "終了";
                    }
                }
            }

            // なければ作成
            if (row1 == 0)
            {
                // kinmu_ctr counts rows added this session on top of the count from Load.
                kinmu_ctr++;
                // New records go in at row 1. kinmu.txt stays newest first until the next sort.
                ds_kinmu.InsertRow(1);
                wk_add_flag = 1;
                row1 = 1;
            }

            ds_kinmu.SetItemDecimal(row1, "id", id);
            // The name is copied from meibo row "row". That row must already point at the same id.
            ds_kinmu.SetItemString(row1, "姓", ds_meibo.GetItemString(row, "姓"));
            ds_kinmu.SetItemString(row1, "名", ds_meibo.GetItemString(row, "名"));
            if (wk_add_flag == 1)
            {
                // A new row starts with every text column empty rather than null.
                ds_kinmu.SetItemString(row1, "開始日時", "");
                ds_kinmu.SetItemString(row1, "終了日時", "");
                ds_kinmu.SetItemString(row1, "経過時間", "");
                ds_kinmu.SetItemString(row1, "外出詳細", "");
                ds_kinmu.SetItemString(row1, "外出", "");
            }

            if (kubun == "開始")
            {
                // Timestamps are always written as yyyy/MM/dd HH:mm:ss. The text sort, filters and
                // Substring calls depend on this.
                ds_kinmu.SetItemString(row1, "開始日時", nitiji.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
            {
                // An end writes 終了日時 on the open row found above.
                ds_kinmu.SetItemString(row1, "終了日時", nitiji.ToString("yyyy/MM/dd HH:mm:ss"));
                if (ds_kinmu.IsItemNull(row1, "外出詳細") == false)
                {
                    wk_str = ds_kinmu.GetItemString(row1, "外出詳細");
                }

                int x = wk_str.Length - 1;
                // x > 3 means at least five characters, enough for a time such as 9:00-.
                if (x > 3)
                {
                    // An outing still open at clock-out is closed with the end time. Example:
                    // "13:00-" becomes "13:00-18:05".
                    if (wk_str.Substring(x, 1) == "-")
                    {
                        ds_kinmu.SetItemString(row1, "外出詳細", wk_str + nitiji.Hour.ToString() + ":" + nitiji.Minute.ToString("00"));

                    }
                }
            }

            // Both timestamps are read back from the row after the update.
            if (ds_kinmu.IsItemNull(row1, "開始日時") == false)
            {
                wk_start = ds_kinmu.GetItemString(row1, "開始日時");
            }
            else
            {
                wk_start = "";
            }
            if (ds_kinmu.IsItemNull(row1, "終了日時") == false)
            {
                wk_end = ds_kinmu.GetItemString(row1, "終了日時");
            }
            else
            {
                wk_end = "";
            }

            // wk_i is 0 when worked time could be computed.
            wk_i = keika_jikan(wk_start, wk_end, ref wk_keika_jikan);

            if (wk_i == 0)
            {
                // 終了確認 is "1" when worked time could be worked out, and "0" when a timestamp was
                // missing or bad.
                wk_flag = "1";
            }
            else
            {
                wk_flag = "0";
            }

            ds_kinmu.SetItemString(row1, "終了確認", wk_flag);
            ds_kinmu.SetItemString(row1, "経過時間", wk_keika_jikan);

            l_msg.Text = "完了";
            // kinmu.txt is saved on every entry, so a crash loses at most the entry in progress.
            ds_kinmu.SaveAs(path_data + @"\kinmu.txt", FileSaveAsType.Text, false);
            // The presence list is rebuilt before the mail, which lists who is still present.
            zaiseki_sakusei();

            // An empty worked time leaves the time line out of the mail.
            mail_data_sakusei(wk_keika_jikan);

            l_status.Visible = true;
            msg_ctr = 2;
            if (kubun == "開始")
            {
                l_status.Text = kaisi_title + "入力完了";
            }
            else
            {
                l_status.Text = owari_title + "入力完了";
            }

            // The redraw also restarts card polling when status is OK.
            gamen_hyouji();
            this.Cursor = Cursors.Arrow;

            return 0;
        }

        //======================================
        //  強制出力処理
        //====================================== 
        private string kyousei_kakidasi()
        {
            int row1, wk_ctr = 0;
            decimal wk_id;
            System.TimeSpan wk_ts;
            string wk_start = "";
            string wk_end = "";
            string wk_msg = "";
            string wk_keika_jikan = "";
            string wk_gaishutu = "";
            string wk_msg2;
            // First pass counts rows with no end in the current view of ds_kinmu, and lists their
            // names.
            for (row1 = 1; row1 <= ds_kinmu.RowCount; row1++)
            {
                wk_end = "";
                if (ds_kinmu.IsItemNull(row1, "終了日時") == false)
                {
                    wk_end = ds_kinmu.GetItemString(row1, "終了日時");
                }
                if (wk_end == "")
                {
                    wk_ctr++;
                    wk_msg = wk_msg + System.Environment.NewLine + ds_kinmu.GetItemString(row1, "姓") + ds_kinmu.GetItemString(row1, "名") + "さん";
                }
            }

            // Yes force-closes. Any other answer leaves records open, and the report says the
            // times are missing.
            msgbox(owari_title + "時間が未入力のデータがあります。\r\n強制的に" + owari_title + "時間を入力しますか？", "yesno");
            if (msg_rtcode == 0)
            {
                int wk_ctr2;
                // Also sets mail_name. A result above 0 means some present person has forwarding
                // on.
                wk_ctr2 = mail_umu_kakunin2();
                if (mode == "出席" && wk_ctr2 > 0)
                {
                    msgbox("帰宅未入力者にメールを送りますか？", "yesno");
                    if (msg_rtcode == 0)
                    {
                        // The mail form opens once, before any record is closed.
                        F_mail f_mail = new F_mail();
                        user_name = "山田太郎";
                        f_mail.ShowDialog();
                        f_mail.Dispose();
                    }
                }


                wk_msg2 = owari_title + "時間を強制入力しました。" + System.Environment.NewLine;
                // Second pass closes rows in the same view.
                for (row1 = 1; row1 <= ds_kinmu.RowCount; row1++)
                {
                    wk_end = "";
                    if (ds_kinmu.IsItemNull(row1, "終了日時") == false)
                    {
                        wk_end = ds_kinmu.GetItemString(row1, "終了日時");
                    }
                    if (wk_end == "")
                    {
                        if (ds_kinmu.IsItemNull(row1, "開始日時") == false)
                        {
                            int i2;
                            int wk_sw = 0;
                            for (i2 = 1; i2 <= dw_zaiseki.RowCount; i2++)
                            {

                                // The record must match the presence row by id and by HH:mm start
                                // time, which is characters 11 to 15 of "yyyy/MM/dd HH:mm:ss".
                                if (dw_zaiseki.GetItemDecimal(i2, "id") == ds_kinmu.GetItemDecimal(row1, "id") && dw_zaiseki.GetItemString(i2, "jikan") == ds_kinmu.GetItemString(row1, "開始日時").Substring(11, 5))
                                {
                                    wk_sw = 1;
                                    break;
                                }
                            }
                            // A record that is not the one shown in the presence list stays open.
                            if (wk_sw == 0)
                            {
                                continue;
                            }

                            wk_start = ds_kinmu.GetItemString(row1, "開始日時");
                            wk_ts = DateTime.Now - DateTime.Parse(wk_start);
                            // Records open for a whole day or more are left open.
                            if (wk_ts.Days > 0)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            wk_start = "";
                        }
                        // 終了確認 "0" marks the end as forced.
                        ds_kinmu.SetItemString(row1, "終了確認", "0");
                        // The forced end time is the nitiji set by end_shori.
                        ds_kinmu.SetItemString(row1, "終了日時", nitiji.ToString("yyyy/MM/dd HH:mm:ss"));
                        wk_end = ds_kinmu.GetItemString(row1, "終了日時");
                        // The return value is ignored. A failed calculation leaves 経過時間 empty.
                        keika_jikan(wk_start, wk_end, ref wk_keika_jikan);
                        ds_kinmu.SetItemString(row1, "経過時間", wk_keika_jikan);

                        int x;
                        if (ds_kinmu.IsItemNull(row1, "外出詳細") == false)
                        {
                            wk_gaishutu = ds_kinmu.GetItemString(row1, "外出詳細");
                        }
                        else
                        {
                            wk_gaishutu = "";
                        }

                        x = wk_gaishutu.Length - 1;
                        if (x > 3)
                        {
                            if (wk_gaishutu.Substring(x, 1) == "-")
                            {
                                // An open outing is closed with the forced end time.
                                ds_kinmu.SetItemString(row1, "外出詳細", wk_gaishutu + nitiji.Hour.ToString("00") + ":" + nitiji.Minute.ToString("00"));
                            }
                        }

                        // In classroom mode, once the user has agreed, each closed person's own
                        // forwarding address gets a mail.
                        if (mode == "出席")
                        {
                            if (wk_ctr2 > 0)
                            {
                                // msg_rtcode holds the answer to the last question, which is the
                                // send-mail question when that was shown.
                                if (msg_rtcode == 0)
                                {
                                    wk_id = ds_kinmu.GetItemDecimal(row1, "id");
                                    row = ds_meibo.FindRow("id=" + wk_id.ToString(), 1, ds_meibo.RowCount);
                                    if (row > 0)
                                    {

                                        // A new timestamp per person, with an Fwait pause in
                                        // between, so the mail file names differ.
                                        nitiji = System.DateTime.Now;
                                        jikan_name = nitiji.Year.ToString() + nitiji.Month.ToString("00") + nitiji.Day.ToString("00") +
                                            nitiji.Hour.ToString("00") + nitiji.Minute.ToString("00") + nitiji.Second.ToString("00") + nitiji.Millisecond.ToString("000");
                                        Fwait f1 = new Fwait();
                                        f1.ShowDialog();
                                        user_name = ds_meibo.GetItemString(row, "姓") + ds_meibo.GetItemString(row, "名");
                                        mail_data_sakusei2();
                                    }
                                }
                            }
                        }

                    }
                }
                // filter解除
                ds_kinmu.SetFilter("");
                // An empty filter brings back every row, so the save below writes the whole table.
                ds_kinmu.Filter();
                ds_kinmu.SaveAs(path_data + @"\kinmu.txt", FileSaveAsType.Text, false);
            }
            else
            {
                wk_msg2 = owari_title + "時間が未入力です。" + System.Environment.NewLine;
            }
            // Example: two open records give 以下の2人の, then the result line and the names.
            wk_msg = Environment.NewLine + "以下の" + wk_ctr.ToString() + "人の" + wk_msg2 + wk_msg;
            return wk_msg;
        }
        /// <summary>
        /// Builds the closing report for managers. wk_send1 takes the photo for "2" addresses when
        /// a camera exists. wk_send2 is text only. Each is written only if it has a recipient.
        /// </summary>
        private int end_mail_sakusei(string msg)
        {
            string wk_msg, wk_send1, wk_send2, wk_flag;
            wk_msg = "";
            wk_send1 = "";
            wk_send2 = "";


            wk_msg = "勤務終了報告,";
            // kaisi_nitiji is the session start set in Load, two days back.
            wk_msg = wk_msg + kaisi_nitiji.ToString("yyyy/MM/dd HH:mm:ss") + " にタイムカード★写真deチェックを開始しました。" + System.Environment.NewLine;
            wk_msg = wk_msg + nitiji.ToString() + " にタイムカード★写真deチェックを終了しました。" + System.Environment.NewLine;
            wk_msg = wk_msg + msg;

            // Request format: body, then a comma, the attachment paths separated by spaces, then
            // each address after a comma.
            if (pic_err == 0)
            {
                // filename is the photo grabbed for the shutdown, or empty when none was taken.
                wk_send1 = wk_send1 + wk_msg + "," + filename;
            }
            else
            {
                // A failed photo adds a note instead and leaves the attachment field empty.
                wk_send1 = wk_send1 + wk_msg + "写真撮影に失敗しました。" + System.Environment.NewLine + ",";
            }

            wk_send2 = wk_send2 + wk_msg + ",";

            // kinmu_file is added only when the session view has rows.
            if (ds_kinmu.RowCount > 0)
            {
                wk_send1 = wk_send1 + " " + kinmu_file;
                wk_send2 = wk_send2 + " " + kinmu_file;
            }

            int wk_1 = 0;
            int wk_2 = 0;
            // Flag "2" with a camera goes to the photo request. Any other flag above "0", or "2"
            // without a camera, goes to the text request.
            for (int i = 1; i <= ds_address.RowCount; i++)
            {
                if ((ds_address.IsItemNull(i, "address") == false) && (ds_address.IsItemNull(i, "転送有") == false))
                {
                    wk_flag = ds_address.GetItemString(i, "転送有");
                    if (wk_flag.CompareTo("0") > 0)
                    {
                        if (wk_flag == "2" && camera_sw == 1)
                        {
                            wk_1++;
                            wk_send1 = wk_send1 + "," + ds_address.GetItemString(i, "address");
                        }
                        else
                        {
                            wk_2++;
                            wk_send2 = wk_send2 + "," + ds_address.GetItemString(i, "address");
                        }
                    }
                }
            }
            // Each request is written only when it has at least one address.
            if (wk_1 > 0)
            {
                mail_file_sakusei(wk_send1);
            }

            if (wk_2 > 0)
            {
                mail_file_sakusei(wk_send2);
            }

            return 0;
        }

        /// <summary>
        /// Builds the entry notice. It goes first to managers with the presence list, then to the
        /// person's own address with the entry line only.
        /// </summary>
        private int mail_data_sakusei(string wk_keika_jikan)
        {
            string wk_msg, wk_send1, wk_send2, wk_flag, wk_title;
            string wk_msg2 = "";
            string wk_gaishutu = "";
            string wk_msg_p;
            int wk_1 = 0;
            int wk_2 = 0;
            int wk_ctr2 = 0;
            wk_send1 = "";
            wk_send2 = "";

            // Classroom mode uses separate subjects for arrivals and departures.
            if (mode == "勤務")
            {
                wk_msg = "勤務状況報告,";
            }
            else
            {
                if (kubun == "開始")
                {
                    wk_msg = "出席状況報告,";
                }
                else
                {
                    wk_msg = "帰宅状況報告,";
                }
            }
            wk_title = kubun;
            if (kubun == "開始")
            {
                wk_title = kaisi_title;
            }
            if (kubun == "終了")
            {
                wk_title = owari_title;
            }

            // The name is read from meibo row row, which must be the person just recorded.
            wk_msg = wk_msg + ds_meibo.GetItemString(row, "姓") + ds_meibo.GetItemString(row, "名") + "さんが " + nitiji.ToString("yyyy/MM/dd HH:mm:ss") + " に" + wk_title + "しました。";

            // CompareTo("") above 0 is simply "not empty".
            if (kubun == "終了" && wk_keika_jikan.CompareTo("") > 0)
            {
                wk_msg = wk_msg + System.Environment.NewLine + "経過時間は " + wk_keika_jikan + " です。";
            }

            // The caller has already rebuilt the presence list, so it includes this entry.
            for (int i = 1; i <= dw_zaiseki.RowCount; i++)
            {
                wk_ctr2++;
                wk_msg2 = wk_msg2 + System.Environment.NewLine + dw_zaiseki.GetItemString(i, "name") + "さん";
                if (dw_zaiseki.IsItemNull(i, "gaishutu") == false)
                {
                    wk_gaishutu = dw_zaiseki.GetItemString(i, "gaishutu");
                    // More than 3 characters means an open-outing time was stored for that person.
                    if (wk_gaishutu.Length > 3)
                    {
                        wk_msg2 = wk_msg2 + "　外出中";
                    }
                }
            }

            // 在席者リストの作成

            if (wk_ctr2 > 0)
            {
                if (mode == "勤務")
                {
                    wk_msg_p = System.Environment.NewLine + System.Environment.NewLine + "以下の" + wk_ctr2.ToString() + "人が勤務中です。" + System.Environment.NewLine;
                }
                else
                {
                    if (kubun == "開始")
                    {
                        wk_msg_p = System.Environment.NewLine + System.Environment.NewLine + "以下の" + wk_ctr2.ToString() + "人が出席しています。" + System.Environment.NewLine;
                    }
                    else
                    {
                        wk_msg_p = System.Environment.NewLine + System.Environment.NewLine + "以下の" + wk_ctr2.ToString() + "人が帰宅していません。" + System.Environment.NewLine;
                    }
                }
            }
            else
            {
                // An empty presence list reports that everyone has left.
                if (mode == "勤務")
                {
                    wk_msg_p = System.Environment.NewLine + System.Environment.NewLine + "全員退社しました。" + System.Environment.NewLine;
                }
                else
                {
                    wk_msg_p = System.Environment.NewLine + System.Environment.NewLine + "生徒全員が帰宅しました。" + System.Environment.NewLine;
                }
            }

            if (pic_err == 0)
            {
                wk_send1 = wk_send1 + wk_msg + wk_msg_p + wk_msg2 + "," + filename;
            }
            else
            {
                wk_send1 = wk_send1 + wk_msg + System.Environment.NewLine + "写真撮影に失敗しました。" + wk_msg_p + wk_msg2 + ",";
            }

            wk_send2 = wk_send2 + wk_msg + wk_msg_p + wk_msg2 + ",";

            // Manager addresses are sorted into the photo and text requests by the same flag rule
            // as the closing report.
            for (int i = 1; i <= ds_address.RowCount; i++)
            {
                if ((ds_address.IsItemNull(i, "address") == false) && (ds_address.IsItemNull(i, "転送有") == false))
                {
                    wk_flag = ds_address.GetItemString(i, "転送有");
                    if (wk_flag.CompareTo("0") > 0)
                    {
                        if (wk_flag == "2" && camera_sw == 1)
                        {
                            wk_1++;
                            wk_send1 = wk_send1 + "," + ds_address.GetItemString(i, "address");
                        }
                        else
                        {
                            wk_2++;
                            wk_send2 = wk_send2 + "," + ds_address.GetItemString(i, "address");
                        }
                    }
                }
            }

            if (wk_1 > 0)
            {
                mail_file_sakusei(wk_send1);
            }
            if (wk_2 > 0)
            {
                mail_file_sakusei(wk_send2);
            }

            // Counters reset so the per-person mail is sent only when this person has forwarding
            // on.
            wk_1 = 0;
            wk_2 = 0;

            // The personal mail carries only the entry line, without the presence list.
            if (pic_err == 0)
            {
                wk_send1 = wk_msg + "," + filename;
            }
            else
            {
                wk_send1 = wk_msg + System.Environment.NewLine + "写真撮影に失敗しました。,";
            }

            wk_send2 = wk_msg + ",";

            // The person's own flag and forwarding address decide the personal mail.
            if ((ds_meibo.IsItemNull(row, "転送メールアドレス") == false) && (ds_meibo.IsItemNull(row, "転送有") == false))
            {
                wk_flag = ds_meibo.GetItemString(row, "転送有");
                if (wk_flag.CompareTo("0") > 0)
                {
                    if (wk_flag == "2" && camera_sw == 1)
                    {
                        wk_1++;
                        wk_send1 = wk_send1 + "," + ds_meibo.GetItemString(row, "転送メールアドレス");
                    }
                    else
                    {
                        wk_2++;
                        wk_send2 = wk_send2 + "," + ds_meibo.GetItemString(row, "転送メールアドレス");
                    }
                }
            }
            if (wk_1 > 0)
            {
                mail_file_sakusei(wk_send1);
            }
            if (wk_2 > 0)
            {
                mail_file_sakusei(wk_send2);
            }

            return 0;
        }
        private int mail_data_sakusei2()
        {
            string wk_msg, wk_send1;
            string wk_flag = "";
            int wk_1 = 0;

            Utility = new TimeCardService();
            wk_msg = "帰宅報告,";
            // The body text comes from TimeCardService.mail_data_read.
            wk_msg = wk_msg + Utility.mail_data_read();

            wk_send1 = wk_msg + ",";

            if ((ds_meibo.IsItemNull(row, "転送メールアドレス") == false) && (ds_meibo.IsItemNull(row, "転送有") == false))
            {
                wk_flag = ds_meibo.GetItemString(row, "転送有");
                // Any flag above "0" sends a mail, with no photo.
                if (wk_flag.CompareTo("0") > 0)
                {
                    wk_1++;
                    wk_send1 = wk_send1 + "," + ds_meibo.GetItemString(row, "転送メールアドレス");
                }
            }
            if (wk_1 > 0)
            {
                mail_file_sakusei(wk_send1);
            }

            return 0;
        }

        /// <summary>
        /// Works out worked time as "HH:mm" in wk_keika_jikan. Returns 0 when it succeeds. Returns
        /// 1 to 4 when the start or end is not "date time", and 5 when either is not a date.
        /// </summary>
        public int keika_jikan(string mae_jikan, string ato_jikan, ref string wk_keika_jikan)
        {
            Utility = new TimeCardService();
            wk_keika_jikan = "";

            if (Utility.isdate(mae_jikan) && Utility.isdate(ato_jikan))
            {
                string[] wk_time;
                int wk_i;
                DateTime kaisi_jikan_d, owari_jikan_d;
                DateTime shukkin_jikan2, taikin_jikan2;
                int shukkin_jikan2_s, kaisi_jikan_s;

                // 勤務開始を修正
                wk_time = mae_jikan.Split(' ');
                // Exactly one space must separate date and time.
                wk_i = wk_time.Length;
                if (wk_i != 2)
                {
                    return 1;
                }

                // The time part is checked on a fixed dummy date, so only the clock time is
                // validated.
                if (Utility.isdate(wk_time[0]) == false || Utility.isdate("2000/01/01 " + wk_time[1]) == false)
                {
                    return 2;
                }

                // Only the date part of the start is kept, for the day count.
                kaisi_jikan_d = DateTime.Parse(wk_time[0]);
                shukkin_jikan2 = DateTime.Parse("2000/01/01 " + wk_time[1]);
                // Example: 9:10:00 gives 33000 seconds.
                shukkin_jikan2_s = (shukkin_jikan2.Hour * 60 * 60) + (shukkin_jikan2.Minute * 60) + shukkin_jikan2.Second;
                kaisi_jikan_s = (kaisi_jikan.Hour * 60 * 60) + (kaisi_jikan.Minute * 60) + kaisi_jikan.Second;
                // With a fixed start time, clocking in early counts from that start time.
                if (kaisi_jikan_sw == "1" && kaisi_jikan_s > shukkin_jikan2_s)
                {
                    // The fixed start replaces the clock-in time. Only its time of day is used
                    // later.
                    shukkin_jikan2 = kaisi_jikan;
                }
                else if (tanni_sw == "1")
                {
                    int wk_sec;
                    wk_sec = Utility.secondsafter(DayStartTime, shukkin_jikan2);
                    // Otherwise the start is rounded up to the next unit. Example: unit 1800, 9:10
                    // is 33000 s, which becomes 34200 s, or 9:30.
                    if (wk_sec % tanni > 0)
                    {
                        wk_sec = (wk_sec / tanni + 1) * tanni;
                    }
                    else
                    {
                        wk_sec = (wk_sec / tanni) * tanni;
                    }
                    shukkin_jikan2 = Utility.relativetime(DayStartTime, wk_sec);
                }

                wk_time = ato_jikan.Split(' ');
                wk_i = wk_time.Length;
                if (wk_i != 2)
                {
                    return 3;
                }

                if (Utility.isdate(wk_time[0]) == false || Utility.isdate("2000/01/01 " + wk_time[1]) == false)
                {
                    return 4;
                }

                owari_jikan_d = DateTime.Parse(wk_time[0]);
                taikin_jikan2 = DateTime.Parse("2000/01/01 " + wk_time[1]);


                // With a fixed end time, clocking out late counts only to that end time.
                if (owari_jikan_sw == "1" && owari_jikan_s < Utility.secondsafter(DayStartTime, taikin_jikan2))
                {
                    // Example: with a fixed end of 18:00, a clock-out at 19:10 counts as 18:00.
                    taikin_jikan2 = owari_jikan;
                }
                else if (tanni_sw == "1")
                {
                    // Otherwise the end is rounded down. Example: unit 1800, 18:20 is 66000 s,
                    // which becomes 64800 s, or 18:00.
                    taikin_jikan2 = Utility.relativetime(DayStartTime, (Utility.secondsafter(DayStartTime, taikin_jikan2) / tanni * tanni));
                }
                int d;
                // d is the number of calendar days between start and end. kinmu_keisan splits the
                // time across midnight with it.
                d = Utility.daysafter(kaisi_jikan_d, owari_jikan_d);

                // kinmu_keisan returns worked seconds.
                wk_i = kinmu_keisan(d, shukkin_jikan2, taikin_jikan2);

                // Zero or negative seconds are shown as "0", not "00:00".
                if (wk_i < 1)
                {
                    wk_keika_jikan = "0";
                }
                else
                {
                    int wk_hour, wk_min;
                    wk_hour = wk_i / 3600;
                    // Example: 30600 s is 8 hours and 510 - 480 = 30 minutes, shown as "08:30".
                    wk_min = (wk_i / 60) - (wk_hour * 60);
                    wk_keika_jikan = wk_hour.ToString("00") + ":" + wk_min.ToString("00");
                }
                return 0;
            }
            return 5;
        }
        private int mail_tensou()
        {
            try
            {
                System.Windows.Forms.MessageBox.Show(nitiji.ToString("yyyy/MM/dd HH:mm:ss"));
                return 0;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Turns the break end and work end into seconds since midnight. A time equal to
        /// DayStartTime counts as 86400, so midnight means end of day.
        /// </summary>
        public static void set_jikan()
        {
            // *******************************************************
            // registlyデータを時分秒に分解して秒単位に統一
            // *******************************************************

            kyuukei_kaisi_s = (kyuukei_kaisi.Hour * 60 * 60) + (kyuukei_kaisi.Minute * 60) + kyuukei_kaisi.Second;

            // Example: a break end of 0:00 becomes 86400, so a 23:00 to 0:00 break runs from 82800
            // to 86400.
            if (kyuukei_owari.TimeOfDay == DayStartTime.TimeOfDay)
            {
                kyuukei_owari_s = SecondsPerDay;
            }
            else
            {
                kyuukei_owari_s = (kyuukei_owari.Hour * 60 * 60) + (kyuukei_owari.Minute * 60) + kyuukei_owari.Second;
            }

            if (owari_jikan.TimeOfDay == DayStartTime.TimeOfDay)
            {
                owari_jikan_s = SecondsPerDay;
            }
            else
            {
                owari_jikan_s = (owari_jikan.Hour * 60 * 60) + (owari_jikan.Minute * 60) + owari_jikan.Second;
            }
        }
        /// <summary>
        /// Seconds worked between s1 and s2 on one day, minus any overlap with the break. Example:
        /// 9:00–18:00 with break 12:00–13:00 gives 10800 + 18000 = 28800, or 8 hours.
        /// </summary>
        private int jikan_keisan(int s1, int s2)
        {
            int wk_kinmu = 0;

            if (kyuukei_sw == "1")          // 休休時間指定あり
            {
                // The break lies within one day, with its start before its end.
                if (kyuukei_kaisi_s < kyuukei_owari_s)
                {
                    // The span and the break overlap.
                    if (kyuukei_kaisi_s < s2 && kyuukei_owari_s > s1)
                    {
                        // A span wholly inside the break matches none of the three branches and
                        // counts 0.
                        if (kyuukei_kaisi_s > s1 && kyuukei_owari_s < s2)            // h≦s≦e (r≦hかつs≦e)
                        {
                            wk_kinmu = kyuukei_kaisi_s - s1;
                            wk_kinmu = wk_kinmu + s2 - kyuukei_owari_s;
                        }
                        else if (kyuukei_kaisi_s > s1 && kyuukei_owari_s >= s2)      // h≦s≦r
                        {
                            // The span ends inside the break, so only time before the break
                            // counts. Example: 9:00 to 12:30 gives 43200 - 32400 = 10800.
                            wk_kinmu = kyuukei_kaisi_s - s1;
                        }
                        else if (kyuukei_kaisi_s <= s1 && kyuukei_owari_s < s2)      // s≦h≦e
                        {
                            // The span starts inside the break, so only time after it counts.
                            // Example: 12:30 to 18:00 gives 64800 - 46800 = 18000.
                            wk_kinmu = s2 - kyuukei_owari_s;
                        }
                    }
                    else
                    {
                        // The span does not touch the break. A span that runs backward counts as
                        // 0.
                        if (s1 <= s2)
                        {
                            wk_kinmu = s2 - s1;
                        }
                    }
                }
                else            // 深夜休憩時間指定時
                {
                    // The break crosses midnight. Example: a 23:00 to 1:00 break over 0:00 to
                    // 24:00 gives 82800 - 3600 = 79200.
                    if (s1 < kyuukei_owari_s && kyuukei_kaisi_s < s2)            // h≦s≦e (r≦hかつs≦e)
                    {
                        wk_kinmu = kyuukei_kaisi_s - kyuukei_owari_s;
                    }
                    else if (s1 < kyuukei_owari_s && kyuukei_kaisi_s >= s2)      // h≦s≦r
                    {
                        // Example: 0:00 to 18:00 with the break ending at 1:00 gives 64800 - 3600
                        // = 61200.
                        wk_kinmu = s2 - kyuukei_owari_s;
                    }
                    else if (s1 >= kyuukei_owari_s && kyuukei_kaisi_s < s2)      // s≦h≦e
                    {
                        // Example: 9:00 to 24:00 with the break starting at 23:00 gives 82800 -
                        // 32400 = 50400.
                        wk_kinmu = kyuukei_kaisi_s - s1;
                    }
                    else
                    {
                        wk_kinmu = s2 - s1;
                    }
                }
            }
            else             // 休休時間指定なし
            {
                // Without a break setting the span is counted as it is.
                wk_kinmu = s2 - s1;
            }
            return wk_kinmu;
        }

        public void licence_shori()
        {
            this.Text = "タイムカード★写真deチェック 　" + licence_type + " " + version;
            // Product licence: the release and product ID menus show and registration is hidden.
            // Any other licence is the reverse.
            if (licence_type == "製品版")
            {
                m_ﾗｲｾﾝｽ登録.Visible = false;
                m_ﾗｲｾﾝｽ放棄.Visible = true;
                m_プロダクトID.Visible = true;
            }
            else
            {
                m_ﾗｲｾﾝｽ登録.Visible = true;
                m_ﾗｲｾﾝｽ放棄.Visible = false;
                m_プロダクトID.Visible = false;
            }
        }

        public void title_hyouji()
        {
            if (input_mode == "自動")
            {
                this.Text = "タイムカード★写真deチェック 　" + licence_type + " " + version + "　（ 自動判定入力モード ）";
            }
            else
            {
                this.Text = "タイムカード★写真deチェック 　" + licence_type + " " + version + "　（ 選択入力モード ）";
            }
            // The trial days left (check_kigen) stay in the title whatever the mode.
            if (licence_type == "体験版")
            {
                this.Text = this.Text + kigen_msg;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            MessageBox.Show(HttpUtility.UrlEncode("佐藤花子"));
        }

        private void b_1_Click(object sender, EventArgs e)
        {
            // Example: page 1 gives row 1, and page 4 gives row 31.
            row_list = ((current_page - 1) * 10) + 1;
            namae_click_shori();
        }
        /// <summary>
        /// Maps the clicked list row to meibo by id, because the list is sorted and may be filtered
        /// while meibo is not.
        /// </summary>
        private void namae_click_shori()
        {
            id = ds_meibo_list.GetItemDecimal(row_list, "id");

            row = ds_meibo.FindRow("id=" + id, 1, ds_meibo.RowCount);
            if (kubun == "カード登録")
            {
                // Menu-started card registration. It assigns the card and goes straight back to
                // the input screen without recording.
                card_touroku();
                gamen_kirikae(true, true, true, false, true, true, true, false);
                bell_sw = 0;
                gamen_hyouji();
                meibo_hyouji();
            }
            else
            {
                // An unknown card was shown, and choosing a name both assigns the card and records
                // the entry.
                if (kubun2 == "カード登録")
                {
                    card_touroku();
                }
                kubun2 = "";
                namae_sentaku();
            }
        }

        private void card_touroku()
        {
            // An empty felica_id clears the card and sets カード有無 to "なし".
            ds_meibo.SetItemString(row, "カードid", felica_id);
            if (felica_id.CompareTo("") > 0)
            {
                ds_meibo.SetItemString(row, "カード有無", "有");
            }
            else
            {
                ds_meibo.SetItemString(row, "カード有無", "なし");
            }
            // meibo.txt is rewritten at once, so the card stays assigned after a restart.
            ds_meibo.SaveAs(path_data + @"\meibo.txt", FileSaveAsType.Text, false);

            msg_ctr = 2;
            l_status.Text = "カード登録が完了しました。";
            l_status.Visible = true;
            this.Cursor = Cursors.Arrow;

            if (mae_kubun == "開始" || mae_kubun == "終了" || mae_kubun == "外出" || mae_kubun == "戻り")
            {
                kubun = mae_kubun;
            }
            else
            {
                kubun = "開始";
            }
        }
        /// <summary>
        /// Returns 1 for plain forwarding, 2 for forwarding with photo, and 0 for none or null.
        /// </summary>
        private int mail_kakunin(int wk_row)
        {
            int wk_sw = 0;
            if ((ds_meibo.IsItemNull(wk_row, "転送有") == false))
            {
                string wk_flag = ds_meibo.GetItemString(wk_row, "転送有");
                // Any other value counts as no forwarding.
                if (wk_flag == "1")
                {
                    wk_sw = 1;
                }
                if (wk_flag == "2")
                {
                    wk_sw = 2;
                }
            }
            return wk_sw;
        }
        /// <summary>
        /// Records an entry for meibo row "row". Menus and timers stay off until the capture and
        /// the write finish.
        /// </summary>
        private void namae_sentaku()
        {
            m_ファイル.Enabled = false;
            m_勤務表.Enabled = false;
            m_ﾗｲｾﾝｽ.Enabled = false;

            timer1.Enabled = false;
            timer2.Enabled = false;

            // id is taken from meibo row row, set by the card read or the name click.
            id = ds_meibo.GetItemDecimal(row, "id");

            // nitiji and jikan_name are fixed now, so the photo name and the record time match.
            set_nitiji();
            if (camera_sw == 1)
            {
                if (pic_sw == 1 || mail_kakunin(row) == 2)
                {
                    // The video is hidden during the grab. The normal-screen redraw that follows
                    // shows it again.
                    videoPanel.Visible = false;
                    shori_kubun = "namae_sentaku";
                    CaptureStillImage();
                    // timer5 hands the frame to input_shori, which goes on with
                    // namae_sentaku_atoshori.
                    timer5.Enabled = true;
                }
                else
                {
                    namae_sentaku_atoshori();
                }
            }
            else
            {
                namae_sentaku_atoshori();
            }


        }
        private void namae_sentaku_atoshori()
        {
            if (kubun == "外出" || kubun == "戻り")
            {
                gaishutu_tuika();
            }
            else
            {
                kinmu_tuika();
            }
            // Back to the normal screen, which turns the clock and card polling on again.
            gamen_kirikae(true, true, true, false, true, true, true, false);
            if (bell_sw == 1)
            {
                Beep(300, 70);
            }
            bell_sw = 1;

            this.Activate();
        }

        private void end_Click(object sender, EventArgs e)
        {


        }
        private void kinmu_jouken_Click(object sender, EventArgs e)
        {
            F_keisan_jouken fk = new F_keisan_jouken();
            fk.ShowDialog();
        }

        private void menuItem1_Click(object sender, EventArgs e)
        {
            // The clock and card polling pause while the address dialog is open.
            timer1.Enabled = false;
            timer2.Enabled = false;
            // The capture object's teisi and saikai calls bracket the dialog.
            dsCapture1.teisi();
            // The TopMost form is minimized for the dialog and restored afterwards.
            this.WindowState = FormWindowState.Minimized;

            F_address F_fa = new F_address();
            F_fa.ShowDialog();
            F_fa.Dispose();

            // addressへデータロード
            try
            {
                // Reset drops the old rows, because ImportFile adds to whatever is loaded.
                ds_address.Reset();
                ds_address.ImportFile(path_data + @"\address.txt", FileSaveAsType.Text);
            }
            catch
            {
            }

            // The forwarding switches are recomputed from the edited addresses.
            mail_umu_kakunin();

            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
            this.WindowState = FormWindowState.Normal;

        }
        /// <summary>
        /// Shutdown. Records from this session are filtered, open ones may be force-closed, the end
        /// report is queued, and the app exits.
        /// </summary>
        private void end_shori()
        {
            kyousei_kakidasi_msg = "";

            // nitiji becomes the end time used for forced closes.
            set_nitiji();
            timer1.Enabled = false;
            timer2.Enabled = false;

            string wk_jouken;

            // The filter compares text, which works because 開始日時 is always "yyyy/MM/dd HH:mm:ss".
            wk_jouken = "開始日時>'" + kaisi_nitiji.ToString("yyyy/MM/dd HH:mm:ss") + "'";
            ds_kinmu.SetFilter(wk_jouken);
            ds_kinmu.Filter();
            // Force-closing is offered only when someone is present.
            if (dw_zaiseki.RowCount > 0)
            {
                kyousei_kakidasi_msg = kyousei_kakidasi();
                // kyousei_kakidasi clears the filter to save kinmu.txt; the Excel holds the session only.
                ds_kinmu.SetFilter(wk_jouken);
                ds_kinmu.Filter();
            }

            //***********************************
            //  メール作成送信処理
            //***********************************

            set_nitiji();

            // Without manager forwarding, no report or Excel file is made.
            if (mail_sw > 0)
            {
                if (ds_kinmu.RowCount > 0)
                {
                    // The Excel file name uses the timestamp just refreshed by set_nitiji, so it
                    // does not collide with earlier exports.
                    kinmu_file = path_temp + @"\勤務情報" + jikan_name + ".xls";
                    // The session view is exported as an Excel file to the temp folder.
                    ds_kinmu.SaveAs(kinmu_file, FileSaveAsType.Excel);
                }
                // With a photo wanted, the exit continues in input_shori after the capture.
                // Without one it exits here.
                if (camera_sw == 1 && pic_sw == 1)
                {
                    // Exit now waits for the frame. input_shori then finishes the report and
                    // exits.
                    videoPanel.Visible = false;
                    shori_kubun = "end_shori";
                    CaptureStillImage();
                    timer5.Enabled = true;
                }
                else
                {
                    // The text-only path sends the report right away.
                    end_mail_sakusei(kyousei_kakidasi_msg);

                    if (proc_sw == 1)
                    {
                        try
                        {
                            mail_proc.CloseMainWindow();
                        }
                        catch
                        {
                        };
                    }

                    if (proc_sw2 == 1)
                    {
                        mail_file_sakusei("end");
                    }
                    if (this.IsAccessible)
                    {
                        this.Dispose();
                    }

                    Application.Exit();
                }
            }
            else
            {
                // No report: close the mail program and exit.
                if (proc_sw == 1)
                {
                    try
                    {
                        mail_proc.CloseMainWindow();
                    }
                    catch
                    {
                    };
                }

                if (proc_sw2 == 1)
                {
                    mail_file_sakusei("end");
                }
                if (this.IsAccessible)
                {
                    this.Dispose();
                }

                Application.Exit();
            }
        }
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            // Handler for the 終了 menu item.
            end_shori();
        }

        private void menuItem4_Click(object sender, EventArgs e)
        {
            // Calculation rule dialog. Capture and the timers are held while it is open.
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            F_keisan_jouken fk = new F_keisan_jouken();
            fk.ShowDialog();
            fk.Dispose();

            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
        }

        private void menuItem3_Click(object sender, EventArgs e)
        {
            // Timecard table dialog.
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            this.WindowState = FormWindowState.Minimized;

            F_card fs = new F_card();
            fs.ShowDialog();
            fs.Dispose();

            // The connection icons are redrawn from setuzoku_ok after the dialog.
            if (setuzoku_ok)
            {
                pic_mail_ok.Visible = true;
                pic_mail_ng.Visible = false;
                this.timer6.Enabled = false;
                l_setuzoku_msg.Visible = false;
            }
            else
            {
                pic_mail_ok.Visible = false;
                pic_mail_ng.Visible = true;
                if (mail_sw == 1 || mail_sw2 == 1)
                {
                    this.timer6.Enabled = true;
                    l_setuzoku_msg.Visible = true;
                }
            }
            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
            this.WindowState = FormWindowState.Normal;
        }
        private void menuItem5_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            this.WindowState = FormWindowState.Minimized;
            F_meibo F_m;
            // rtcode 9 starts the loop. Any other value left by the dialog stops it.
            rtcode = 9;
            id = 0;

            // F_meibo sets rtcode to 9 to be reopened, for example after an edit.
            while (rtcode == 9)
            {
                F_m = new F_meibo();
                F_m.ShowDialog();
                F_m.Dispose();
            }

            // meibo_listへデータロード
            if (ds_meibo_list.RowCount > 0)
            {
                // Old rows are dropped, because ImportFile adds rows.
                ds_meibo_list.RowsDiscard(1, ds_meibo_list.RowCount, DataBuffer.Primary);
            }
            try
            {
                ds_meibo_list.ImportFile(path_data + @"\meibo.txt", FileSaveAsType.Text);
                ds_meibo_list.SetSort("id");
                ds_meibo_list.Sort();
            }
            catch
            {
            }
            ;
            page_kousin();

            // meiboへデータロード
            if (ds_meibo.RowCount > 0)
            {
                ds_meibo.RowsDiscard(1, ds_meibo.RowCount, DataBuffer.Primary);
            }
            try
            {
                ds_meibo.ImportFile(path_data + @"\meibo.txt", FileSaveAsType.Text);
            }
            catch
            {
            }
            ;

            // The count comes from meibo here, replacing page_kousin's list count.
            meibo_ctr = ds_meibo.RowCount;
            mail_umu_kakunin();

            meibo_hyouji();
            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
            this.WindowState = FormWindowState.Normal;
            this.Activate();
        }

        //ライセンス放棄

        private void menuItem7_Click(object sender, EventArgs e)
        {

            // Only Yes goes on.
            if (MessageBox.Show("当プログラムを他のコンピュータに移動するためにはﾗｲｾﾝｽを一旦、放棄する必要があります。\rまたﾗｲｾﾝｽを放棄すると当プログラムは使用できなくなります。よろしいですか？", "確認", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            string wk_str = "";
            Utility = new TimeCardService();

            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            shori_type = "ﾗｲｾﾝｽ放棄";
            F_licence fl = new F_licence();
            fl.ShowDialog();
            fl.Dispose();
            // rtcode 0 means the release was confirmed. The product ID and licence status are
            // cleared, and the trial check runs again.
            if (rtcode == 0)
            {
                product_id = "";
                Utility.set_registory(reg_name2, "006", "");
                licence_status = "2";
                Utility.encode(licence_status, ref wk_str);
                Utility.set_registory(reg_name2, "007", "");

                // kaisi_shori runs again before the title and the trial countdown are redone.
                Utility.kaisi_shori();
                licence_shori();
                // An expired trial returns "NG" and locks the screen.
                status = check_kigen();

            }
            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();



        }

        //ライセンス登録

        private void menuItem6_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            shori_type = "ﾗｲｾﾝｽ登録";
            F_licence fl = new F_licence();
            fl.ShowDialog();
            fl.Dispose();
            // Only a confirmed registration changes the title and menus.
            if (rtcode == 0)
            {
                licence_shori();
                l_status.Text = "ﾗｲｾﾝｽ登録完了";
                msg_ctr = 2;
                l_status.Visible = true;
            }
            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();


        }

        // --- ヘルプ処理 ライセンス登録

        private void menuItem1_Click_1(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            // Opened from the product ID help menu.
            F_help_licence fh = new F_help_licence();
            fh.ShowDialog();
            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
            this.Activate();

        }

        private void CaptureForm_Closed(object sender, EventArgs e)
        {
            // Shutdown also runs here when the window is closed directly.
            end_shori();
            // Closed by the window's button, the form goes before timer5 ticks, so the still is
            // waited for here and the end report queued at once.
            if (shori_kubun == "end_shori")
            {
                timerThread.Join();
                timer5.Enabled = false;
                input_shori();
            }
        }

        /// <summary>
        /// Worked seconds for a shift that spans d midnights. For d greater than 1, each full
        /// middle day adds 86400 minus one break when the break is on. Example: break 12:00–13:00
        /// adds 82800 per middle day.
        /// </summary>
        public int kinmu_keisan(int d, System.DateTime t1, System.DateTime t2)
        {
            int wk_start;
            int wk_end;
            int wk_jikan = 0;

            // Start in seconds since midnight.
            wk_start = (t1.Hour * 60 * 60) + (t1.Minute * 60) + t1.Second;

            if (t2.ToLocalTime().Equals("00:00:00"))
            {
                wk_end = SecondsPerDay;
            }
            else
            {
                // The end is measured from DayStartTime, so on a same-day shift it stays on the
                // same scale as the start.
                wk_end = (t2.Hour * 60 * 60) + (t2.Minute * 60) + t2.Second - ((DayStartTime.Hour * 60 * 60) + (DayStartTime.Minute * 60) + DayStartTime.Second);
            }

            // Same day: a single span.
            if (d == 0)
            {
                wk_jikan = jikan_keisan(wk_start, wk_end);
            }
            else if (d > 0)
            {
                // First day runs from start to midnight, last day from midnight to end.
                wk_jikan = jikan_keisan(wk_start, SecondsPerDay);
                // Example: 22:00 to 6:00 the next day with no break gives 86400 - 79200 = 7200
                // plus 21600, so 28800.
                wk_jikan = wk_jikan + jikan_keisan(0, wk_end);
                int wk_kyuukei_jikan;
                if (d > 1)
                {
                    if (kyuukei_sw != "1")
                    {
                        // Without the break on, no break is taken off, as in jikan_keisan.
                        wk_kyuukei_jikan = 0;
                    }
                    else if (kyuukei_kaisi_s < kyuukei_owari_s)
                    {
                        wk_kyuukei_jikan = kyuukei_owari_s - kyuukei_kaisi_s;
                    }
                    else
                    {
                        // A break across midnight lasts from break start to 24:00 plus 0:00 to
                        // break end.
                        wk_kyuukei_jikan = SecondsPerDay - kyuukei_kaisi_s;
                        wk_kyuukei_jikan = wk_kyuukei_jikan + kyuukei_owari_s;
                    }
                    wk_jikan = wk_jikan + (SecondsPerDay - wk_kyuukei_jikan) * (d - 1);
                }
            }
            return wk_jikan;
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {


        }

        private void b_gaishutu_Click(object sender, EventArgs e)
        {
            felica_id = "";
            // Marks the next entry as an outing.
            kubun = "外出";
            gamen_hyouji();
        }

        private void b_modori_Click(object sender, EventArgs e)
        {
            felica_id = "";
            // Marks the next entry as a return.
            kubun = "戻り";
            gamen_hyouji();
        }

        private void menuItem2_Click_1(object sender, EventArgs e)
        {


            // kubun カード登録 makes a name click assign the card without recording.
            kubun = "カード登録";
            // Only Esc is shown. Registration polling is on, and card polling and the menus are
            // off.
            gamen_kirikae(false, false, false, true, false, true, false, true);
            l_msg.Text = "カード登録中・・・　カードを入力してください。";
            this.Activate();
        }

        /// <summary>
        /// Card polling during card registration. If the card already belongs to someone, the user
        /// can cancel, or take the card from that person and choose the new owner.
        /// </summary>
        private void timer4_Tick(object sender, EventArgs e)
        {
            // One-shot like timer2, and re-armed only while no card is read.
            timer4.Enabled = false;
            felica_id = "";
            int ret = Cget_card_id.get_card_id_all(ref felica_id);

            if (ret == 0)
            {
                // The card is remembered, so timer2 ignores it while it stays on the reader
                // afterwards.
                mae_felica_id = felica_id;
                l_msg.Visible = true;
                int wk_row1 = ds_meibo.FindRow("カードid='" + felica_id + "'", 1, ds_meibo.RowCount);
                if (wk_row1 > 0)
                {
                    string wk_name = "";
                    wk_name = ds_meibo.GetItemString(wk_row1, "姓") + ds_meibo.GetItemString(wk_row1, "名");
                    // msgbox returns 1 for No, which keeps the card with its owner.
                    if (msgbox("このカードはすでに" + wk_name + "さんに登録されています。\r\n別の人に再登録しますか？", "yesno") == 1)
                    {
                        if (mae_kubun == "開始" || mae_kubun == "終了" || mae_kubun == "外出" || mae_kubun == "戻り")
                        {
                            kubun = mae_kubun;
                        }
                        else
                        {
                            kubun = "開始";
                        }
                        l_msg.Text = "";
                        gamen_kirikae(true, true, true, false, true, true, true, false);
                        gamen_hyouji();
                        return;
                    }
                    // 元の人のカードＩＤを空白にする
                    ds_meibo.SetItemString(wk_row1, "カードid", "");
                    ds_meibo.SetItemString(wk_row1, "カード有無", "なし");
                }

                // Names and Esc are shown. No timer polls until a name is chosen.
                gamen_kirikae(true, false, false, true, false, true, false, false);
                l_msg.Text = "カードを登録するユーザを新規登録または一覧より選択してください。";
            }
            else
            {
                timer4.Enabled = true;
            }
        }



        private void b_4_Click(object sender, EventArgs e)
        {
            row_list = ((current_page - 1) * 10) + 4;
            namae_click_shori();
        }

        private void b_5_Click(object sender, EventArgs e)
        {
            row_list = ((current_page - 1) * 10) + 5;
            namae_click_shori();
        }

        private void b_6_Click(object sender, EventArgs e)
        {
            row_list = ((current_page - 1) * 10) + 6;
            namae_click_shori();
        }

        private void b_7_Click(object sender, EventArgs e)
        {
            row_list = ((current_page - 1) * 10) + 7;
            namae_click_shori();
        }

        private void b_8_Click(object sender, EventArgs e)
        {
            row_list = ((current_page - 1) * 10) + 8;
            namae_click_shori();
        }

        private void b_9_Click(object sender, EventArgs e)
        {
            row_list = ((current_page - 1) * 10) + 9;
            namae_click_shori();
        }

        private void b_10_Click(object sender, EventArgs e)
        {
            row_list = ((current_page - 1) * 10) + 10;
            namae_click_shori();
        }

        /// <summary>
        /// Takes HH:mm from the last part of a value. Example: "yyyy/MM/dd 09:05:00" gives "09:05".
        /// In 外出 mode "10:00-11:00,13:00-" gives "13:00".
        /// </summary>
        private string jikan_toridasi(string wk_date, string wk_kubun)
        {
            // 2008年11月10日 \n 時間 外出詳細から時間を取出して返却する。
            string[] wk_list1;
            string[] wk_list2;
            string wk_jikan = wk_date;

            // Outing text is split on commas to get the last pair. Other values are split on the
            // space between date and time.
            if (wk_kubun == "外出")
            {
                wk_list1 = wk_jikan.Split(',');
            }
            else
            {
                wk_list1 = wk_jikan.Split(' ');
            }
            // A value with no separator is used whole.
            if (wk_list1.GetUpperBound(0) > 0)
            {
                wk_jikan = wk_list1[wk_list1.GetUpperBound(0)];
            }

            wk_list2 = wk_jikan.Split(':');
            if (wk_list2.GetUpperBound(0) > 0)
            {
                // Example: 13:00- splits into 13 and 00-, giving 13:00-. The Replace below then
                // drops the dash.
                wk_jikan = wk_list2[0] + ":" + wk_list2[1];
            }
            wk_jikan = wk_jikan.Replace(",", "");
            wk_jikan = wk_jikan.Replace("-", "");
            return wk_jikan;
        }
        /// <summary>
        /// Rebuilds the presence list: one row per id that has an open record started less than a
        /// day ago. Rows follow kinmu order, so the first open record found for an id wins.
        /// </summary>
        private void zaiseki_sakusei()
        {

            int wk_ctr = 0;
            int wk_i;
            decimal wk_id, wk_id2;
            System.TimeSpan wk_ts;
            string wk_end = "";
            string wk_start = "";
            string wk_gaishutu = "";

            // Reset clears every row before the rebuild.
            dw_zaiseki.Reset();
            for (int i = 1; i <= ds_kinmu.RowCount; i++)
            {
                wk_start = "";
                if (ds_kinmu.IsItemNull(i, "開始日時") == false)
                {
                    wk_start = ds_kinmu.GetItemString(i, "開始日時");
                }
                wk_end = "";
                if (ds_kinmu.IsItemNull(i, "終了日時") == false)
                {
                    wk_end = ds_kinmu.GetItemString(i, "終了日時");
                }
                // A record is open when it has no end and a start long enough to be a timestamp.
                if ((wk_end == "") && (wk_start.Length > 5))
                {
                    wk_id = ds_kinmu.GetItemDecimal(i, "id");
                    // Ids already listed are skipped.
                    if (wk_ctr > 0)
                    {
                        wk_i = 0;
                        for (int j = 0; j < wk_ctr; j++)
                        {
                            wk_id2 = dw_zaiseki.GetItemDecimal(j + 1, "id");
                            if (wk_id == wk_id2)
                            {
                                wk_i = 1;
                                break;
                            }
                        }
                        if (wk_i == 1)
                        {
                            continue;
                        }
                    }

                    // Parse needs 開始日時 to be valid date text. A bad value throws out of this
                    // method.
                    wk_ts = System.DateTime.Now - DateTime.Parse(wk_start);
                    if (wk_ts.Days <= 0)                        // ts.*:日、時、分、秒、ミリ秒
                    {

                        wk_ctr++;
                        dw_zaiseki.InsertRow(wk_ctr);
                        dw_zaiseki.SetItemDecimal(wk_ctr, "id", wk_id);
                        dw_zaiseki.SetItemString(wk_ctr, "name", ds_kinmu.GetItemString(i, "姓") + ds_kinmu.GetItemString(i, "名"));
                        // jikan holds the start as HH:mm. kyousei_kakidasi compares it with
                        // characters 11 to 15 of 開始日時.
                        dw_zaiseki.SetItemString(wk_ctr, "jikan", jikan_toridasi(ds_kinmu.GetItemString(i, "開始日時"), ""));


                        if (ds_kinmu.IsItemNull(i, "外出詳細") == false)
                        {
                            wk_gaishutu = ds_kinmu.GetItemString(i, "外出詳細");
                            int x = wk_gaishutu.Length - 1;
                            if (x > 3)
                            {
                                if (wk_gaishutu.Substring(x, 1) == "-")
                                {
                                    // gaishutu holds the start of the open outing.
                                    // mail_data_sakusei marks that person as 外出中.
                                    dw_zaiseki.SetItemString(wk_ctr, "gaishutu", jikan_toridasi(wk_gaishutu, "外出"));
                                }
                            }
                        }
                    }
                }
            }
        }

        private void dw_zaiseki_Click(object sender, EventArgs e)
        {

        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            Beep(300, 70);
        }

        /// <summary>
        /// Fixes at most one bad kinmu row per call, so the caller loops until 0. A row with no
        /// start and no end is deleted (returns 1). A row with no start but an end is moved to its
        /// monthly file if that file exists (returns 2).
        /// </summary>
        private int data_yomikomi()
        {
            string wk_data_file;
            string wk_data_file2;
            int wk_data_read = 0;
            int wk_data_read2 = 0;

            // Each call resets and reloads, because the previous call may have deleted a row and
            // saved the file.
            ds_kinmu.Reset();
            wk_data_file = path_data + @"\kinmu.txt";
            ds_kinmu.ImportFile(wk_data_file, FileSaveAsType.Text);

            for (int i = 1; i <= ds_kinmu.RowCount; i++)
            {
                wk_data_read = 0;
                wk_data_read2 = 0;
                // A start under 7 characters cannot hold yyyy/MM, so it counts as missing.
                if (ds_kinmu.IsItemNull(i, "開始日時"))
                {
                    wk_data_read = 1;
                }
                else if (ds_kinmu.GetItemString(i, "開始日時").Length < 7)
                {
                    wk_data_read = 1;
                }
                if (wk_data_read == 1)
                {
                    if (ds_kinmu.IsItemNull(i, "終了日時"))
                    {
                        wk_data_read2 = 1;
                    }
                    else if (ds_kinmu.GetItemString(i, "終了日時").Length < 7)
                    {
                        wk_data_read2 = 1;
                    }
                    if (wk_data_read2 == 1)
                    {
                        // The row and the file are changed together, and the caller reads the file
                        // again.
                        ds_kinmu.DeleteRow(i);
                        ds_kinmu.SaveAs(wk_data_file, FileSaveAsType.Text, false);
                        return 1;
                    }
                    // Monthly file name from "yyyy/MM" with the slash removed. Example: "2024/05"
                    // becomes kinmu202405.txt.
                    wk_data_file2 = path_data + @"\kinmu" + ds_kinmu.GetItemString(i, "終了日時").Substring(0, 7).Replace("/", "") + ".txt";
                    // With no monthly file, the row stays and the scan goes on.
                    if (File.Exists(wk_data_file2))
                    {
                        ds_kinmu2.Reset();
                        ds_kinmu2.ImportFile(wk_data_file2, FileSaveAsType.Text);
                        // The moved row goes in at row 1 of the monthly file, keeping it newest
                        // first.
                        ds_kinmu2.InsertRow(1);
                        // No start is copied, because the row has none.
                        ds_kinmu2.SetItemDecimal(1, "id", ds_kinmu.GetItemDecimal(i, "id"));
                        ds_kinmu2.SetItemString(1, "姓", ds_kinmu.GetItemString(i, "姓"));
                        ds_kinmu2.SetItemString(1, "名", ds_kinmu.GetItemString(i, "名"));
                        ds_kinmu2.SetItemString(1, "終了日時", ds_kinmu.GetItemString(i, "終了日時"));
                        if (ds_kinmu.IsItemNull(i, "終了確認") == false)
                        {
                            ds_kinmu2.SetItemString(1, "終了確認", ds_kinmu.GetItemString(i, "終了確認"));
                        }
                        if (ds_kinmu.IsItemNull(i, "経過時間") == false)
                        {
                            ds_kinmu2.SetItemString(1, "経過時間", ds_kinmu.GetItemString(i, "経過時間"));
                        }
                        if (ds_kinmu.IsItemNull(i, "外出") == false)
                        {
                            ds_kinmu2.SetItemString(1, "外出", ds_kinmu.GetItemString(i, "外出"));
                        }
                        ds_kinmu2.SaveAs(wk_data_file2, FileSaveAsType.Text, false);
                        ds_kinmu2.Reset();
                        ds_kinmu.DeleteRow(i);
                        ds_kinmu.SaveAs(wk_data_file, FileSaveAsType.Text, false);
                        return 2;

                    }
                }

            }
            return 0;
        }
        /// <summary>
        /// Keeps only the newest month in kinmu.txt. Rows of each older month are saved to
        /// kinmuYYYYMM.txt and removed from kinmu.txt. Rows are grouped by the month of 開始日時, or of
        /// 終了日時 when there is no start.
        /// </summary>
        private void kinmu_file_kousin()
        {
            string wk_ym1 = "";
            string wk_ym2 = "";
            string wk_kinmu_file = "";

            int wk_ctr1 = 0;
            int wk_ctr2 = 0;
            int wk_row_ctr = 0;
            int wk_kaisi_row = 0;
            int wk_i;


            // kinmuを開始日時の降順に並び変える

            try
            {
                // The descending sort puts the newest month first. The month grouping below
                // depends on this order.
                ds_kinmu.SetSort("開始日時 d");
                ds_kinmu.Sort();
            }
            catch
            {
            }

            // Trace with months C, B and A, newest first. The C rows stay. At B the month count
            // reaches 2 and copying starts. At A it reaches 3, so the B rows are saved to B's file
            // and cleared. The A rows are saved after the loop, and then every row from the first
            // B row on is cut.
            for (int wk_row = 1; wk_row <= ds_kinmu.RowCount; wk_row++)
            {
                wk_i = 0;
                if (ds_kinmu.IsItemNull(wk_row, "開始日時"))
                {
                    wk_i = 1;
                }
                else if (ds_kinmu.GetItemString(wk_row, "開始日時").Length < 7)
                {
                    wk_i = 1;
                }

                if (wk_i == 1)
                {
                    if (ds_kinmu.IsItemNull(wk_row, "終了日時") || ds_kinmu.GetItemString(wk_row, "終了日時").Length < 7)
                    {
                        // Rows with neither date are skipped and never counted.
                        continue;
                    }
                    wk_ym2 = ds_kinmu.GetItemString(wk_row, "終了日時").Substring(0, 7);
                }
                else
                {
                    // The first 7 characters are yyyy/MM.
                    wk_ym2 = ds_kinmu.GetItemString(wk_row, "開始日時").Substring(0, 7);
                }

                wk_row_ctr++;
                // A new month begins. wk_ctr2 counts months, and month 1 stays in kinmu.txt.
                if (wk_row_ctr == 1 || wk_ym2 != wk_ym1)
                {
                    if (wk_row_ctr == 1)
                    {
                        // ds_kinmuの最新月日
                        saisin_file = wk_ym2.Replace("/", "年") + "月";
                    }
                    wk_ctr2++;
                    // From the third month on, reaching a new month means the previous month's
                    // rows are complete and can be saved.
                    if (wk_ctr2 > 2)
                    {
                        // Example: yyyy/MM becomes kinmuyyyyMM.txt.
                        wk_kinmu_file = path_data + @"\kinmu" + wk_ym1.Substring(0, 4) + wk_ym1.Substring(5, 2) + ".txt";
                        ds_kinmu2.SaveAs(wk_kinmu_file, FileSaveAsType.Text, false);
                        if (wk_ctr1 > 0)
                        {
                            ds_kinmu2.RowsDiscard(1, wk_ctr1, DataBuffer.Primary);
                        }
                        wk_ctr1 = 0;
                    }
                    wk_ym1 = wk_ym2;
                }

                // Rows from the second month on are copied out. wk_kaisi_row marks the first such
                // row, and everything from it is cut from kinmu.txt.
                if (wk_ctr2 > 1)
                {
                    if (wk_kaisi_row == 0)
                    {
                        wk_kaisi_row = wk_row;
                    }
                    wk_ctr1++;
                    // Rows are added at the end, which keeps the newest-first order.
                    ds_kinmu2.InsertRow(wk_ctr1);
                    ds_kinmu2.SetItemDecimal(wk_ctr1, "id", ds_kinmu.GetItemDecimal(wk_row, "id"));
                    ds_kinmu2.SetItemString(wk_ctr1, "姓", ds_kinmu.GetItemString(wk_row, "姓"));
                    ds_kinmu2.SetItemString(wk_ctr1, "名", ds_kinmu.GetItemString(wk_row, "名"));
                    if (ds_kinmu.IsItemNull(wk_row, "開始日時") == false)
                    {
                        ds_kinmu2.SetItemString(wk_ctr1, "開始日時", ds_kinmu.GetItemString(wk_row, "開始日時"));
                    }
                    if (ds_kinmu.IsItemNull(wk_row, "終了日時") == false)
                    {
                        ds_kinmu2.SetItemString(wk_ctr1, "終了日時", ds_kinmu.GetItemString(wk_row, "終了日時"));
                    }
                    if (ds_kinmu.IsItemNull(wk_row, "終了確認") == false)
                    {
                        ds_kinmu2.SetItemString(wk_ctr1, "終了確認", ds_kinmu.GetItemString(wk_row, "終了確認"));
                    }
                    if (ds_kinmu.IsItemNull(wk_row, "経過時間") == false)
                    {
                        ds_kinmu2.SetItemString(wk_ctr1, "経過時間", ds_kinmu.GetItemString(wk_row, "経過時間"));
                    }
                    if (ds_kinmu.IsItemNull(wk_row, "外出") == false)
                    {
                        ds_kinmu2.SetItemString(wk_ctr1, "外出", ds_kinmu.GetItemString(wk_row, "外出"));
                    }
                    if (ds_kinmu.IsItemNull(wk_row, "外出詳細") == false)
                    {
                        ds_kinmu2.SetItemString(wk_ctr1, "外出詳細", ds_kinmu.GetItemString(wk_row, "外出詳細"));
                    }
                }
            }

            // Saves the last, oldest month group still in ds_kinmu2.
            if (wk_ctr1 > 0)
            {
                wk_kinmu_file = path_data + @"\kinmu" + wk_ym1.Substring(0, 4) + wk_ym1.Substring(5, 2) + ".txt";
                ds_kinmu2.SaveAs(wk_kinmu_file, FileSaveAsType.Text, false);
                ds_kinmu2.RowsDiscard(1, wk_ctr1, DataBuffer.Primary);
            }

            if (wk_kaisi_row > 0)
            {
                if (ds_kinmu.RowCount > 0)
                {
                    // Everything from the first older row to the end is removed, leaving the
                    // newest month.
                    ds_kinmu.RowsDiscard(wk_kaisi_row, ds_kinmu.RowCount, DataBuffer.Primary);
                }

                // An empty kinmu.txt clears saisin_file, so no newest month is shown.
                if (ds_kinmu.RowCount == 0)
                {
                    saisin_file = "";
                }
                wk_kinmu_file = path_data + @"\kinmu.txt";
                // kinmu.txt is rewritten only when rows were moved out.
                ds_kinmu.SaveAs(wk_kinmu_file, FileSaveAsType.Text, false);
            }

        }
        private void button1_Click_2(object sender, EventArgs e)
        {
            int wk_row1, wk_ctr;
            DateTime wk_dt;
            string wk_file = "";

            wk_ctr = ds_kinmu.RowCount;
            for (int wk_kai = 1; wk_kai < 13; wk_kai++)
            {
                for (wk_row1 = 1; wk_row1 <= wk_ctr; wk_row1++)
                {
                    ds_kinmu.SetItemString(wk_row1, "id", ds_kinmu.GetItemString(wk_row1, "id"));
                    ds_kinmu.SetItemString(wk_row1, "姓", ds_kinmu.GetItemString(wk_row1, "姓"));
                    ds_kinmu.SetItemString(wk_row1, "名", ds_kinmu.GetItemString(wk_row1, "名"));
                    if (ds_kinmu.IsItemNull(wk_row1, "開始日時") == false)
                    {
                        wk_dt = DateTime.Parse(ds_kinmu.GetItemString(wk_row1, "開始日時"));
                        wk_dt = wk_dt.AddMonths(-1);
                        if (wk_row1 == 1)
                        {
                            wk_file = path_data + @"\kinmu" + wk_dt.Year + wk_dt.Month.ToString("00") + ".txt";
                        }
                        ds_kinmu.SetItemString(wk_row1, "開始日時", wk_dt.ToString());
                    }
                    if (ds_kinmu.IsItemNull(wk_row1, "終了日時") == false)
                    {
                        wk_dt = DateTime.Parse(ds_kinmu.GetItemString(wk_row1, "終了日時"));
                        wk_dt = wk_dt.AddMonths(-1);
                        ds_kinmu.SetItemString(wk_row1, "終了日時", wk_dt.ToString());
                    }
                    if (ds_kinmu.IsItemNull(wk_row1, "終了確認") == false)
                    {
                        ds_kinmu.SetItemString(wk_row1, "終了確認", ds_kinmu.GetItemString(wk_row1, "終了確認"));
                    }
                    if (ds_kinmu.IsItemNull(wk_row1, "経過時間") == false)
                    {
                        ds_kinmu.SetItemString(wk_row1, "経過時間", ds_kinmu.GetItemString(wk_row1, "経過時間"));
                    }
                    if (ds_kinmu.IsItemNull(wk_row1, "外出") == false)
                    {
                        ds_kinmu.SetItemString(wk_row1, "外出", ds_kinmu.GetItemString(wk_row1, "外出"));
                    }
                }
                ds_kinmu.SaveAs(wk_file, FileSaveAsType.Text, false);
            }
        }

        private void menuItem2_Click_2(object sender, EventArgs e)
        {

            // Handler for the 勤務管理ﾓｰﾄﾞ menu item.
            mode_kirikae("勤務");
        }

        private void menuItem3_Click_1(object sender, EventArgs e)
        {
            // Handler for the 教室管理ﾓｰﾄﾞ menu item.
            mode_kirikae("出席");
        }

        private void menuItem5_Click_1(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            this.WindowState = FormWindowState.Minimized;

            F_card fs = new F_card();
            fs.ShowDialog();
            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Polls every second for the capture worker. Once a frame is in, it runs input_shori one
        /// time and re-arms the wait flag. Until then shori_kubun is kept for input_shori.
        /// </summary>
        private void timer5_Tick(object sender, EventArgs e)
        {
            if (wait_sw == 0)
            {
                timer5.Enabled = false;
                input_shori();
                // Set back to 1 so the next grab starts out waiting.
                wait_sw = 1;
                shori_kubun = "";
            }
        }

        private void m_外出有無_Click(object sender, EventArgs e)
        {
            if (gaishutu_sw == 1)
            {
                gaishutu_sw = 0;
                // The menu text names what the next click will do.
                m_外出有無.Text = "外出入力有";
                // 78 is two rows of 38 plus the 2-pixel gap, so the start and end buttons fill the
                // space of the hidden out and return row.
                b_kaisi.Height = 78;
                b_owari.Height = 78;
                b_gaishutu.Visible = false;
                b_modori.Visible = false;

            }
            else
            {
                gaishutu_sw = 1;
                m_外出有無.Text = "外出入力なし";
                b_kaisi.Height = 38;
                b_owari.Height = 38;
                // Out and return come back only in office mode.
                b_gaishutu.Visible = mode == "勤務";
                b_modori.Visible = mode == "勤務";
            }

        }

        private void menuItem2_Click_3(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            this.WindowState = FormWindowState.Minimized;

            Process proc = new Process();

            // Help file from the install folder.
            proc.StartInfo.FileName = path_bin + @"\timecard.chm";
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
            proc.Start();
            // WaitForExit blocks the form until the help window closes.
            proc.WaitForExit();
            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
            this.WindowState = FormWindowState.Normal;
        }

        private void menuItem3_Click_2(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            this.WindowState = FormWindowState.Minimized;

            // Time sync settings dialog.
            NtpSettingsForm f_ntp = new NtpSettingsForm();
            f_ntp.ShowDialog();

            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
            this.WindowState = FormWindowState.Normal;
        }

        private void timer3_Tick(object sender, EventArgs e)
        {
            // Runs every 60 seconds from startup.
            setuzoku_kakunin();
        }

        /// <summary>
        /// Scrolls the offline warning 15 characters at a time, wrapping around. setuzoku_ctr must
        /// equal the length of setuzoku_msg. Example: at position 40 the label shows 7 characters
        /// from the end and 8 from the start.
        /// </summary>
        private void timer6_Tick(object sender, EventArgs e)
        {
            if (setuzoku_pos == setuzoku_ctr)
            {
                setuzoku_pos = 0;
            }
            // wk_ctr is the number of characters left from the current position.
            int wk_ctr = setuzoku_ctr - setuzoku_pos;
            if (wk_ctr > 14)
            {
                l_setuzoku_msg.Text = setuzoku_msg.Substring(setuzoku_pos, 15);
            }
            else
            {
                l_setuzoku_msg.Text = setuzoku_msg.Substring(setuzoku_pos, wk_ctr) + setuzoku_msg.Substring(0, 15 - wk_ctr);
            }
            setuzoku_pos++;
        }

        private void menuItem5_Click_2(object sender, EventArgs e)
        {
            // Handler for the 選択入力 menu item.
            input_mode_kirikae("選択");
        }

        private void menuItem6_Click_1(object sender, EventArgs e)
        {
            // Handler for the 自動判定入力 menu item.
            input_mode_kirikae("自動");
        }

        private void button1_Click_3(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            this.WindowState = FormWindowState.Minimized;
            F_mail f_mail = new F_mail();
            f_mail.ShowDialog();
            f_mail.Dispose();
            this.WindowState = FormWindowState.Normal;
            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
        }

        private void menuItem7_Click_1(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            dsCapture1.teisi();
            this.WindowState = FormWindowState.Minimized;
            // Mail signature dialog.
            F_shomei f_shomei = new F_shomei();
            f_shomei.ShowDialog();
            f_shomei.Dispose();
            this.WindowState = FormWindowState.Normal;
            timer1.Enabled = true;
            timer2.Enabled = true;
            dsCapture1.saikai();
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CaptureForm));
            this.b_kaisi = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.videoPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.l_date = new System.Windows.Forms.Label();
            this.l_time = new System.Windows.Forms.Label();
            this.b_owari = new System.Windows.Forms.Button();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.ds_meibo = new Sybase.DataWindow.DataStore(this.components);
            this.b_esc = new System.Windows.Forms.Button();
            this.b_add = new System.Windows.Forms.Button();
            this.b_next = new System.Windows.Forms.Button();
            this.b_9 = new System.Windows.Forms.Button();
            this.b_8 = new System.Windows.Forms.Button();
            this.b_7 = new System.Windows.Forms.Button();
            this.b_6 = new System.Windows.Forms.Button();
            this.b_back = new System.Windows.Forms.Button();
            this.b_5 = new System.Windows.Forms.Button();
            this.b_4 = new System.Windows.Forms.Button();
            this.b_3 = new System.Windows.Forms.Button();
            this.b_2 = new System.Windows.Forms.Button();
            this.b_1 = new System.Windows.Forms.Button();
            this.pictureBoxCapture = new System.Windows.Forms.PictureBox();
            this.ds_kinmu = new Sybase.DataWindow.DataStore(this.components);
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.m_ファイル = new System.Windows.Forms.MenuItem();
            this.m_カード登録 = new System.Windows.Forms.MenuItem();
            this.m_従業員登録 = new System.Windows.Forms.MenuItem();
            this.m_ﾒｰﾙｱﾄﾞﾚｽ登録 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.m_勤務管理ﾓｰﾄﾞ = new System.Windows.Forms.MenuItem();
            this.m_教室管理ﾓｰﾄﾞ = new System.Windows.Forms.MenuItem();
            this.m_外出有無 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.m_終了 = new System.Windows.Forms.MenuItem();
            this.m_勤務表 = new System.Windows.Forms.MenuItem();
            this.m_勤務表表示 = new System.Windows.Forms.MenuItem();
            this.m_勤務条件 = new System.Windows.Forms.MenuItem();
            this.m_ﾗｲｾﾝｽ = new System.Windows.Forms.MenuItem();
            this.m_ﾗｲｾﾝｽ登録 = new System.Windows.Forms.MenuItem();
            this.m_ﾗｲｾﾝｽ放棄 = new System.Windows.Forms.MenuItem();
            this.m_ﾍﾙﾌﾟ = new System.Windows.Forms.MenuItem();
            this.m_プロダクトID = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.l_msg = new System.Windows.Forms.Label();
            this.l_camera_umu = new System.Windows.Forms.Label();
            this.ds_address = new Sybase.DataWindow.DataStore(this.components);
            this.b_gaishutu = new System.Windows.Forms.Button();
            this.b_modori = new System.Windows.Forms.Button();
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.timer4 = new System.Windows.Forms.Timer(this.components);
            this.l_youbi = new System.Windows.Forms.Label();
            this.dw_zaiseki = new Sybase.DataWindow.DataWindowControl();
            this.pic_card_ng = new System.Windows.Forms.PictureBox();
            this.pic_card_ok = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.l_status = new System.Windows.Forms.Label();
            this.l_sibori = new System.Windows.Forms.Label();
            this.l_siborikomi = new System.Windows.Forms.Label();
            this.ds_meibo_list = new Sybase.DataWindow.DataStore(this.components);
            this.ds_kinmu2 = new Sybase.DataWindow.DataStore(this.components);
            this.l_mode = new System.Windows.Forms.Label();
            this.timer5 = new System.Windows.Forms.Timer(this.components);
            this.b_10 = new System.Windows.Forms.Button();
            this.pic_mail_ok = new System.Windows.Forms.PictureBox();
            this.pic_mail_ng = new System.Windows.Forms.PictureBox();
            this.l_setuzoku_msg = new System.Windows.Forms.Label();
            this.timer6 = new System.Windows.Forms.Timer(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.videoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ds_meibo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_kinmu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_address)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_meibo_list)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_kinmu2)).BeginInit();
            this.SuspendLayout();
            // 
            // b_kaisi
            // 
            this.b_kaisi.BackColor = System.Drawing.SystemColors.ControlLight;
            this.b_kaisi.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_kaisi.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b_kaisi.Location = new System.Drawing.Point(234, 318);
            this.b_kaisi.Name = "b_kaisi";
            this.b_kaisi.Size = new System.Drawing.Size(158, 38);
            this.b_kaisi.TabIndex = 7;
            this.b_kaisi.Text = "出社 (F1)";
            this.b_kaisi.Visible = false;
            this.b_kaisi.Click += new System.EventHandler(this.buttonCaptureStill_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // videoPanel
            // 
            this.videoPanel.BackColor = System.Drawing.Color.MistyRose;
            this.videoPanel.Controls.Add(this.label1);
            this.videoPanel.Location = new System.Drawing.Point(234, 76);
            this.videoPanel.Name = "videoPanel";
            this.videoPanel.Size = new System.Drawing.Size(320, 240);
            this.videoPanel.TabIndex = 16;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("ＭＳ ゴシック", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(112, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "撮影中";
            this.label1.Visible = false;
            // 
            // l_date
            // 
            this.l_date.BackColor = System.Drawing.Color.Teal;
            this.l_date.Font = new System.Drawing.Font("ＭＳ ゴシック", 28F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_date.ForeColor = System.Drawing.SystemColors.Info;
            this.l_date.Location = new System.Drawing.Point(274, 2);
            this.l_date.Name = "l_date";
            this.l_date.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.l_date.Size = new System.Drawing.Size(239, 34);
            this.l_date.TabIndex = 18;
            this.l_date.Text = "2008/11/11";
            this.l_date.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // l_time
            // 
            this.l_time.BackColor = System.Drawing.Color.Navy;
            this.l_time.Font = new System.Drawing.Font("ＭＳ ゴシック", 26F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_time.ForeColor = System.Drawing.Color.Yellow;
            this.l_time.Location = new System.Drawing.Point(274, 38);
            this.l_time.Name = "l_time";
            this.l_time.Size = new System.Drawing.Size(162, 36);
            this.l_time.TabIndex = 19;
            this.l_time.Text = "12:00:00";
            this.l_time.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // b_owari
            // 
            this.b_owari.BackColor = System.Drawing.SystemColors.ControlLight;
            this.b_owari.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_owari.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b_owari.Location = new System.Drawing.Point(396, 318);
            this.b_owari.Name = "b_owari";
            this.b_owari.Size = new System.Drawing.Size(158, 38);
            this.b_owari.TabIndex = 20;
            this.b_owari.Text = "退社 (F2)";
            this.b_owari.Visible = false;
            this.b_owari.Click += new System.EventHandler(this.b_owari_Click);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // ds_meibo
            // 
            this.ds_meibo.DataWindowObject = "d_meibo";
            this.ds_meibo.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
            // 
            // b_esc
            // 
            this.b_esc.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.b_esc.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_esc.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.b_esc.Location = new System.Drawing.Point(6, 336);
            this.b_esc.Name = "b_esc";
            this.b_esc.Size = new System.Drawing.Size(222, 30);
            this.b_esc.TabIndex = 64;
            this.b_esc.Text = "ｷｬﾝｾﾙ (Esc)";
            this.b_esc.Visible = false;
            this.b_esc.Click += new System.EventHandler(this.b_esc_Click);
            // 
            // b_add
            // 
            this.b_add.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.b_add.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_add.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.b_add.Location = new System.Drawing.Point(6, 366);
            this.b_add.Name = "b_add";
            this.b_add.Size = new System.Drawing.Size(222, 30);
            this.b_add.TabIndex = 63;
            this.b_add.Text = "ﾕｰｻﾞ登録 (F7)";
            this.b_add.Click += new System.EventHandler(this.b_add_Click);
            // 
            // b_next
            // 
            this.b_next.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.b_next.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_next.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.b_next.Location = new System.Drawing.Point(560, 366);
            this.b_next.Name = "b_next";
            this.b_next.Size = new System.Drawing.Size(222, 30);
            this.b_next.TabIndex = 62;
            this.b_next.Text = "次ページ (F6)";
            this.b_next.Visible = false;
            this.b_next.Click += new System.EventHandler(this.b_next_Click);
            // 
            // b_9
            // 
            this.b_9.BackColor = System.Drawing.Color.FloralWhite;
            this.b_9.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_9.Location = new System.Drawing.Point(560, 274);
            this.b_9.Name = "b_9";
            this.b_9.Size = new System.Drawing.Size(222, 30);
            this.b_9.TabIndex = 60;
            this.b_9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_9.Visible = false;
            this.b_9.Click += new System.EventHandler(this.b_9_Click);
            // 
            // b_8
            // 
            this.b_8.BackColor = System.Drawing.Color.FloralWhite;
            this.b_8.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_8.Location = new System.Drawing.Point(560, 243);
            this.b_8.Name = "b_8";
            this.b_8.Size = new System.Drawing.Size(222, 30);
            this.b_8.TabIndex = 59;
            this.b_8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_8.Visible = false;
            this.b_8.Click += new System.EventHandler(this.b_8_Click);
            // 
            // b_7
            // 
            this.b_7.BackColor = System.Drawing.Color.FloralWhite;
            this.b_7.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_7.Location = new System.Drawing.Point(560, 212);
            this.b_7.Name = "b_7";
            this.b_7.Size = new System.Drawing.Size(222, 30);
            this.b_7.TabIndex = 58;
            this.b_7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_7.Visible = false;
            this.b_7.Click += new System.EventHandler(this.b_7_Click);
            // 
            // b_6
            // 
            this.b_6.BackColor = System.Drawing.Color.FloralWhite;
            this.b_6.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_6.Location = new System.Drawing.Point(560, 181);
            this.b_6.Name = "b_6";
            this.b_6.Size = new System.Drawing.Size(222, 30);
            this.b_6.TabIndex = 57;
            this.b_6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_6.Visible = false;
            this.b_6.Click += new System.EventHandler(this.b_6_Click);
            // 
            // b_back
            // 
            this.b_back.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.b_back.Font = new System.Drawing.Font("MS UI Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_back.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.b_back.Location = new System.Drawing.Point(560, 336);
            this.b_back.Name = "b_back";
            this.b_back.Size = new System.Drawing.Size(222, 30);
            this.b_back.TabIndex = 56;
            this.b_back.Text = "前ページ (F5)";
            this.b_back.Visible = false;
            this.b_back.Click += new System.EventHandler(this.b_back_Click);
            // 
            // b_5
            // 
            this.b_5.BackColor = System.Drawing.Color.FloralWhite;
            this.b_5.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_5.Location = new System.Drawing.Point(560, 150);
            this.b_5.Name = "b_5";
            this.b_5.Size = new System.Drawing.Size(222, 30);
            this.b_5.TabIndex = 55;
            this.b_5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_5.Visible = false;
            this.b_5.Click += new System.EventHandler(this.b_5_Click);
            // 
            // b_4
            // 
            this.b_4.BackColor = System.Drawing.Color.FloralWhite;
            this.b_4.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_4.Location = new System.Drawing.Point(560, 119);
            this.b_4.Name = "b_4";
            this.b_4.Size = new System.Drawing.Size(222, 30);
            this.b_4.TabIndex = 54;
            this.b_4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_4.Visible = false;
            this.b_4.Click += new System.EventHandler(this.b_4_Click);
            // 
            // b_3
            // 
            this.b_3.BackColor = System.Drawing.Color.FloralWhite;
            this.b_3.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_3.Location = new System.Drawing.Point(560, 88);
            this.b_3.Name = "b_3";
            this.b_3.Size = new System.Drawing.Size(222, 30);
            this.b_3.TabIndex = 53;
            this.b_3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_3.Visible = false;
            this.b_3.Click += new System.EventHandler(this.b_3_Click);
            // 
            // b_2
            // 
            this.b_2.BackColor = System.Drawing.Color.FloralWhite;
            this.b_2.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_2.Location = new System.Drawing.Point(560, 57);
            this.b_2.Name = "b_2";
            this.b_2.Size = new System.Drawing.Size(222, 30);
            this.b_2.TabIndex = 52;
            this.b_2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_2.Visible = false;
            this.b_2.Click += new System.EventHandler(this.b_2_Click);
            // 
            // b_1
            // 
            this.b_1.BackColor = System.Drawing.Color.FloralWhite;
            this.b_1.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_1.Location = new System.Drawing.Point(560, 26);
            this.b_1.Name = "b_1";
            this.b_1.Size = new System.Drawing.Size(222, 30);
            this.b_1.TabIndex = 51;
            this.b_1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_1.Visible = false;
            this.b_1.Click += new System.EventHandler(this.b_1_Click);
            // 
            // pictureBoxCapture
            // 
            this.pictureBoxCapture.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.pictureBoxCapture.Location = new System.Drawing.Point(234, 78);
            this.pictureBoxCapture.Name = "pictureBoxCapture";
            this.pictureBoxCapture.Size = new System.Drawing.Size(320, 240);
            this.pictureBoxCapture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxCapture.TabIndex = 65;
            this.pictureBoxCapture.TabStop = false;
            // 
            // ds_kinmu
            // 
            this.ds_kinmu.DataWindowObject = "d_kinmu";
            this.ds_kinmu.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_ファイル,
            this.m_勤務表,
            this.m_ﾗｲｾﾝｽ,
            this.m_ﾍﾙﾌﾟ});
            // 
            // m_ファイル
            // 
            this.m_ファイル.Index = 0;
            this.m_ファイル.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_カード登録,
            this.m_従業員登録,
            this.m_ﾒｰﾙｱﾄﾞﾚｽ登録,
            this.menuItem4,
            this.menuItem1,
            this.menuItem7,
            this.menuItem3,
            this.m_終了});
            this.m_ファイル.Text = "ファイル";
            // 
            // m_カード登録
            // 
            this.m_カード登録.Index = 0;
            this.m_カード登録.Text = "ｶｰﾄﾞ登録";
            this.m_カード登録.Click += new System.EventHandler(this.menuItem2_Click_1);
            // 
            // m_従業員登録
            // 
            this.m_従業員登録.Index = 1;
            this.m_従業員登録.Text = "ﾕｰｻﾞ管理";
            this.m_従業員登録.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // m_ﾒｰﾙｱﾄﾞﾚｽ登録
            // 
            this.m_ﾒｰﾙｱﾄﾞﾚｽ登録.Index = 2;
            this.m_ﾒｰﾙｱﾄﾞﾚｽ登録.Text = "管理者ﾒｰﾙｱﾄﾞﾚｽ登録";
            this.m_ﾒｰﾙｱﾄﾞﾚｽ登録.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 3;
            this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem5,
            this.menuItem6});
            this.menuItem4.Text = "入力モード切替";
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 0;
            this.menuItem5.Text = "選択入力";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click_2);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 1;
            this.menuItem6.Text = "自動判定入力";
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click_1);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 4;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_勤務管理ﾓｰﾄﾞ,
            this.m_教室管理ﾓｰﾄﾞ,
            this.m_外出有無});
            this.menuItem1.Text = "管理モード切替";
            // 
            // m_勤務管理ﾓｰﾄﾞ
            // 
            this.m_勤務管理ﾓｰﾄﾞ.Index = 0;
            this.m_勤務管理ﾓｰﾄﾞ.Text = "勤務管理ﾓｰﾄﾞ";
            this.m_勤務管理ﾓｰﾄﾞ.Click += new System.EventHandler(this.menuItem2_Click_2);
            // 
            // m_教室管理ﾓｰﾄﾞ
            // 
            this.m_教室管理ﾓｰﾄﾞ.Index = 1;
            this.m_教室管理ﾓｰﾄﾞ.Text = "教室管理ﾓｰﾄﾞ";
            this.m_教室管理ﾓｰﾄﾞ.Click += new System.EventHandler(this.menuItem3_Click_1);
            // 
            // m_外出有無
            // 
            this.m_外出有無.Index = 2;
            this.m_外出有無.Text = "外出入力なし";
            this.m_外出有無.Click += new System.EventHandler(this.m_外出有無_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 5;
            this.menuItem7.Text = "メール署名設定";
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click_1);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 6;
            this.menuItem3.Text = "時間合わせ";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click_2);
            // 
            // m_終了
            // 
            this.m_終了.Index = 7;
            this.m_終了.Text = "終了";
            this.m_終了.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // m_勤務表
            // 
            this.m_勤務表.Index = 1;
            this.m_勤務表.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_勤務表表示,
            this.m_勤務条件});
            this.m_勤務表.Text = "ﾀｲﾑｶｰﾄﾞ表";
            // 
            // m_勤務表表示
            // 
            this.m_勤務表表示.Index = 0;
            this.m_勤務表表示.Text = "ﾀｲﾑｶｰﾄﾞ表";
            this.m_勤務表表示.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // m_勤務条件
            // 
            this.m_勤務条件.Index = 1;
            this.m_勤務条件.Text = "経過時間計算条件";
            this.m_勤務条件.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // m_ﾗｲｾﾝｽ
            // 
            this.m_ﾗｲｾﾝｽ.Index = 2;
            this.m_ﾗｲｾﾝｽ.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_ﾗｲｾﾝｽ登録,
            this.m_ﾗｲｾﾝｽ放棄});
            this.m_ﾗｲｾﾝｽ.Text = "ﾗｲｾﾝｽ";
            // 
            // m_ﾗｲｾﾝｽ登録
            // 
            this.m_ﾗｲｾﾝｽ登録.Index = 0;
            this.m_ﾗｲｾﾝｽ登録.Text = "ﾗｲｾﾝｽ登録";
            this.m_ﾗｲｾﾝｽ登録.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // m_ﾗｲｾﾝｽ放棄
            // 
            this.m_ﾗｲｾﾝｽ放棄.Index = 1;
            this.m_ﾗｲｾﾝｽ放棄.Text = "ﾗｲｾﾝｽ放棄";
            this.m_ﾗｲｾﾝｽ放棄.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // m_ﾍﾙﾌﾟ
            // 
            this.m_ﾍﾙﾌﾟ.Index = 3;
            this.m_ﾍﾙﾌﾟ.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_プロダクトID,
            this.menuItem2});
            this.m_ﾍﾙﾌﾟ.Text = "ﾍﾙﾌﾟ";
            // 
            // m_プロダクトID
            // 
            this.m_プロダクトID.Index = 0;
            this.m_プロダクトID.Text = "プロダクトID";
            this.m_プロダクトID.Click += new System.EventHandler(this.menuItem1_Click_1);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "ﾀｲﾑｶｰﾄﾞ★写真deﾁｪｯｸ ﾍﾙﾌﾟ";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click_3);
            // 
            // l_msg
            // 
            this.l_msg.BackColor = System.Drawing.Color.Maroon;
            this.l_msg.Font = new System.Drawing.Font("MS UI Gothic", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_msg.ForeColor = System.Drawing.Color.MistyRose;
            this.l_msg.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.l_msg.Location = new System.Drawing.Point(38, 400);
            this.l_msg.Name = "l_msg";
            this.l_msg.Size = new System.Drawing.Size(712, 22);
            this.l_msg.TabIndex = 67;
            this.l_msg.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // l_camera_umu
            // 
            this.l_camera_umu.BackColor = System.Drawing.Color.Khaki;
            this.l_camera_umu.Font = new System.Drawing.Font("MS UI Gothic", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_camera_umu.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.l_camera_umu.Location = new System.Drawing.Point(234, 76);
            this.l_camera_umu.Name = "l_camera_umu";
            this.l_camera_umu.Size = new System.Drawing.Size(320, 240);
            this.l_camera_umu.TabIndex = 69;
            this.l_camera_umu.Text = "カメラなしで実行中です。";
            this.l_camera_umu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.l_camera_umu.Visible = false;
            // 
            // ds_address
            // 
            this.ds_address.DataWindowObject = "d_address";
            this.ds_address.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
            // 
            // b_gaishutu
            // 
            this.b_gaishutu.BackColor = System.Drawing.SystemColors.ControlLight;
            this.b_gaishutu.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_gaishutu.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b_gaishutu.Location = new System.Drawing.Point(234, 358);
            this.b_gaishutu.Name = "b_gaishutu";
            this.b_gaishutu.Size = new System.Drawing.Size(158, 38);
            this.b_gaishutu.TabIndex = 70;
            this.b_gaishutu.Text = "外出 (F3)";
            this.b_gaishutu.Visible = false;
            this.b_gaishutu.Click += new System.EventHandler(this.b_gaishutu_Click);
            // 
            // b_modori
            // 
            this.b_modori.BackColor = System.Drawing.SystemColors.ControlLight;
            this.b_modori.Font = new System.Drawing.Font("MS UI Gothic", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_modori.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b_modori.Location = new System.Drawing.Point(396, 358);
            this.b_modori.Name = "b_modori";
            this.b_modori.Size = new System.Drawing.Size(158, 38);
            this.b_modori.TabIndex = 71;
            this.b_modori.Text = "戻り (F4)";
            this.b_modori.Visible = false;
            this.b_modori.Click += new System.EventHandler(this.b_modori_Click);
            // 
            // timer3
            // 
            this.timer3.Enabled = true;
            this.timer3.Interval = 60000;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // timer4
            // 
            this.timer4.Tick += new System.EventHandler(this.timer4_Tick);
            // 
            // l_youbi
            // 
            this.l_youbi.BackColor = System.Drawing.Color.AliceBlue;
            this.l_youbi.Font = new System.Drawing.Font("MS UI Gothic", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_youbi.Location = new System.Drawing.Point(454, 42);
            this.l_youbi.Name = "l_youbi";
            this.l_youbi.Size = new System.Drawing.Size(56, 28);
            this.l_youbi.TabIndex = 72;
            this.l_youbi.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dw_zaiseki
            // 
            this.dw_zaiseki.DataWindowObject = "d_zaiseki";
            this.dw_zaiseki.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
            this.dw_zaiseki.Location = new System.Drawing.Point(6, 2);
            this.dw_zaiseki.Name = "dw_zaiseki";
            this.dw_zaiseki.Size = new System.Drawing.Size(222, 362);
            this.dw_zaiseki.TabIndex = 73;
            this.dw_zaiseki.Click += new System.EventHandler(this.dw_zaiseki_Click);
            // 
            // pic_card_ng
            // 
            this.pic_card_ng.Image = ((System.Drawing.Image)(resources.GetObject("pic_card_ng.Image")));
            this.pic_card_ng.Location = new System.Drawing.Point(750, 400);
            this.pic_card_ng.Name = "pic_card_ng";
            this.pic_card_ng.Size = new System.Drawing.Size(32, 22);
            this.pic_card_ng.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pic_card_ng.TabIndex = 74;
            this.pic_card_ng.TabStop = false;
            this.pic_card_ng.Visible = false;
            // 
            // pic_card_ok
            // 
            this.pic_card_ok.Image = ((System.Drawing.Image)(resources.GetObject("pic_card_ok.Image")));
            this.pic_card_ok.Location = new System.Drawing.Point(750, 400);
            this.pic_card_ok.Name = "pic_card_ok";
            this.pic_card_ok.Size = new System.Drawing.Size(32, 22);
            this.pic_card_ok.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pic_card_ok.TabIndex = 75;
            this.pic_card_ok.TabStop = false;
            this.pic_card_ok.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(6, 396);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(776, 3);
            this.pictureBox1.TabIndex = 76;
            this.pictureBox1.TabStop = false;
            // 
            // l_status
            // 
            this.l_status.BackColor = System.Drawing.Color.Honeydew;
            this.l_status.Font = new System.Drawing.Font("ＭＳ Ｐ明朝", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_status.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.l_status.Location = new System.Drawing.Point(234, 288);
            this.l_status.Name = "l_status";
            this.l_status.Size = new System.Drawing.Size(320, 28);
            this.l_status.TabIndex = 77;
            this.l_status.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.l_status.Visible = false;
            // 
            // l_sibori
            // 
            this.l_sibori.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_sibori.Location = new System.Drawing.Point(560, 4);
            this.l_sibori.Name = "l_sibori";
            this.l_sibori.Size = new System.Drawing.Size(74, 18);
            this.l_sibori.TabIndex = 78;
            this.l_sibori.Text = "絞込キー";
            this.l_sibori.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // l_siborikomi
            // 
            this.l_siborikomi.BackColor = System.Drawing.Color.White;
            this.l_siborikomi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.l_siborikomi.Location = new System.Drawing.Point(620, 2);
            this.l_siborikomi.Name = "l_siborikomi";
            this.l_siborikomi.Size = new System.Drawing.Size(162, 21);
            this.l_siborikomi.TabIndex = 79;
            this.l_siborikomi.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ds_meibo_list
            // 
            this.ds_meibo_list.DataWindowObject = "d_meibo";
            this.ds_meibo_list.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
            // 
            // ds_kinmu2
            // 
            this.ds_kinmu2.DataWindowObject = "d_kinmu";
            this.ds_kinmu2.LibraryList = "C:\\pb10\\pgm\\drabelor_timecard\\bin\\mail_tensou.pbd";
            // 
            // l_mode
            // 
            this.l_mode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.l_mode.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_mode.Image = ((System.Drawing.Image)(resources.GetObject("l_mode.Image")));
            this.l_mode.Location = new System.Drawing.Point(6, 400);
            this.l_mode.Name = "l_mode";
            this.l_mode.Size = new System.Drawing.Size(32, 22);
            this.l_mode.TabIndex = 81;
            this.l_mode.Text = "勤務";
            this.l_mode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // timer5
            // 
            this.timer5.Interval = 1000;
            this.timer5.Tick += new System.EventHandler(this.timer5_Tick);
            // 
            // b_10
            // 
            this.b_10.BackColor = System.Drawing.Color.FloralWhite;
            this.b_10.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.b_10.Location = new System.Drawing.Point(560, 305);
            this.b_10.Name = "b_10";
            this.b_10.Size = new System.Drawing.Size(222, 30);
            this.b_10.TabIndex = 82;
            this.b_10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.b_10.Visible = false;
            this.b_10.Click += new System.EventHandler(this.b_10_Click);
            // 
            // pic_mail_ok
            // 
            this.pic_mail_ok.Image = ((System.Drawing.Image)(resources.GetObject("pic_mail_ok.Image")));
            this.pic_mail_ok.Location = new System.Drawing.Point(710, 400);
            this.pic_mail_ok.Name = "pic_mail_ok";
            this.pic_mail_ok.Size = new System.Drawing.Size(34, 22);
            this.pic_mail_ok.TabIndex = 83;
            this.pic_mail_ok.TabStop = false;
            // 
            // pic_mail_ng
            // 
            this.pic_mail_ng.Image = ((System.Drawing.Image)(resources.GetObject("pic_mail_ng.Image")));
            this.pic_mail_ng.Location = new System.Drawing.Point(710, 400);
            this.pic_mail_ng.Name = "pic_mail_ng";
            this.pic_mail_ng.Size = new System.Drawing.Size(32, 22);
            this.pic_mail_ng.TabIndex = 84;
            this.pic_mail_ng.TabStop = false;
            this.pic_mail_ng.Visible = false;
            // 
            // l_setuzoku_msg
            // 
            this.l_setuzoku_msg.BackColor = System.Drawing.Color.LightBlue;
            this.l_setuzoku_msg.Font = new System.Drawing.Font("ＭＳ ゴシック", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.l_setuzoku_msg.ForeColor = System.Drawing.Color.Red;
            this.l_setuzoku_msg.Location = new System.Drawing.Point(234, 290);
            this.l_setuzoku_msg.Name = "l_setuzoku_msg";
            this.l_setuzoku_msg.Size = new System.Drawing.Size(320, 28);
            this.l_setuzoku_msg.TabIndex = 85;
            this.l_setuzoku_msg.Text = "ネットへの接続が切断しています。";
            this.l_setuzoku_msg.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // timer6
            // 
            this.timer6.Interval = 300;
            this.timer6.Tick += new System.EventHandler(this.timer6_Tick);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(228, 44);
            this.button1.Name = "button1";
            this.button1.TabIndex = 86;
            this.button1.Text = "button1";
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_3);
            // 
            // CaptureForm
            // 
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 16);
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(788, 423);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.b_esc);
            this.Controls.Add(this.l_status);
            this.Controls.Add(this.l_setuzoku_msg);
            this.Controls.Add(this.b_10);
            this.Controls.Add(this.l_mode);
            this.Controls.Add(this.l_siborikomi);
            this.Controls.Add(this.l_sibori);
            this.Controls.Add(this.l_msg);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.l_youbi);
            this.Controls.Add(this.b_9);
            this.Controls.Add(this.b_8);
            this.Controls.Add(this.b_7);
            this.Controls.Add(this.b_6);
            this.Controls.Add(this.b_back);
            this.Controls.Add(this.b_5);
            this.Controls.Add(this.b_4);
            this.Controls.Add(this.b_3);
            this.Controls.Add(this.l_time);
            this.Controls.Add(this.l_date);
            this.Controls.Add(this.b_2);
            this.Controls.Add(this.b_1);
            this.Controls.Add(this.b_owari);
            this.Controls.Add(this.b_kaisi);
            this.Controls.Add(this.b_gaishutu);
            this.Controls.Add(this.b_modori);
            this.Controls.Add(this.pic_card_ng);
            this.Controls.Add(this.pic_card_ok);
            this.Controls.Add(this.b_next);
            this.Controls.Add(this.b_add);
            this.Controls.Add(this.l_camera_umu);
            this.Controls.Add(this.videoPanel);
            this.Controls.Add(this.pictureBoxCapture);
            this.Controls.Add(this.dw_zaiseki);
            this.Controls.Add(this.pic_mail_ng);
            this.Controls.Add(this.pic_mail_ok);
            this.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.Name = "CaptureForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "タイムカード★写真deチェック";
            this.TopMost = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CaptureForm_KeyDown);
            this.Load += new System.EventHandler(this.CaptureForm_Load);
            this.Closed += new System.EventHandler(this.CaptureForm_Closed);
            this.videoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ds_meibo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_kinmu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_address)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_meibo_list)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds_kinmu2)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
