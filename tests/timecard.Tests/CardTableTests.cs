using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Sybase.DataWindow;
using Xunit;

namespace timecard.Tests
{
    // J15: the timecard table (menu ﾀｲﾑｶｰﾄﾞ表 → F_card).
    [Collection("kiosk")]
    public class CardTableTests
    {
        static CaptureForm Seed(params string[] address)
        {
            Kiosk.Fresh();
            CaptureForm.kakunin_msg = "";
            Kiosk.Write("address.txt", address);
            Kiosk.Write("meibo.txt",
                "1\t山田\t太郎\tYA\t\ttaro@mail.example\t1\t0\t\t\t\t\t\t",
                "2\t佐藤\t花子\tSA\t\t\t0\t0\t\t\t\t\t\t",
                "3\t鈴木\t一郎\tSU\t\tichiro@mail.example\t1\t0\t\t\t\t\t\t");
            Kiosk.Write("kinmu.txt",
                "1\t山田\t太郎\t2026/12/01 08:50:00\t2026/12/01 18:10:00\t1\t99:00\t\t",
                "1\t山田\t太郎\t2026/12/02 09:10:00\t2026/12/02 17:40:00\t1\t08:00\t\t13:00-13:30,15:00-15:15",
                "3\t鈴木\t一郎\t2026/12/01 10:00:00\t2026/12/01 15:00:00\t1\t05:00\t\t");
            Kiosk.Write("kinmu202611.txt",
                "1\t山田\t太郎\t2026/11/20 09:00:00\t2026/11/20 18:00:00\t1\t99:00\t\t",
                "2\t佐藤\t花子\t2026/11/21 09:00:00\t\t\t\t\t");
            return Kiosk.Start();
        }

        static void Menu(Form f, string item) { Ui.Start(() => ((MenuItem)Ui.Field(f, item)).PerformClick()); }

        static F_card Open(CaptureForm main)
        {
            Menu(main, "m_勤務表表示");
            return Ui.WaitFor<F_card>();
        }

        static DataWindowControl Dw(F_card c, string name) { return (DataWindowControl)Ui.Field(c, name); }
        static string Text(DataWindowControl dw, string obj) { return Ui.Do(() => dw.Describe(obj + ".text")); }
        static string Item(DataWindowControl dw, int row, string col) { return Ui.Do(() => dw.GetItemString(row, col)); }

        // Waits until the 1-second confirmation (Fwait) of msg has come and gone.
        static void Done(string msg)
        {
            Assert.True(Ui.Until(() => CaptureForm.kakunin_msg == msg && !Application.OpenForms.OfType<Fwait>().Any()), CaptureForm.kakunin_msg);
        }

        [Fact]
        public void Per_person_and_all_records_with_totals_filter_keys_and_month_choice()
        {
            var main = Seed();
            var card = Open(main);
            var kinmu = Dw(card, "dw_kinmu");
            var all = Dw(card, "dw_kinmu_all");
            var list = Dw(card, "dw_meibo_list");
            Assert.Equal("山田太郎さんの2026年12月の勤務表", Text(kinmu, "t_midasi"));
            Assert.Equal(2, Ui.Do(() => kinmu.RowCount));
            Assert.Equal("水", Item(kinmu, 2, "曜日"));
            Assert.Equal("OK", Item(kinmu, 2, "確認"));
            Assert.Equal("00:45", Item(kinmu, 2, "外出"));
            Assert.Equal("107:00", Text(kinmu, "t_jikan_goukei"));
            Assert.Equal("00:45", Text(kinmu, "t_gaishutu_goukei"));
            Assert.Equal("2", Text(kinmu, "t_nissuu"));

            // Letter keys filter the list by 絞込キー; Down moves to the next person.
            Ui.Key(card, Keys.S);
            Assert.Equal(2, Ui.Do(() => list.RowCount));
            Ui.Key(card, Keys.Down);
            Assert.Equal("鈴木一郎さんの2026年12月の勤務表", Text(kinmu, "t_midasi"));
            Ui.Key(card, Keys.Back);
            Assert.Equal(3, Ui.Do(() => list.RowCount));

            // 外出詳細を表示 switches both sheets to the layouts with the outing details.
            Ui.Do(() => ((CheckBox)Ui.Field(card, "cb_gaishutu")).Checked = true);
            Assert.Equal("d_card2", Ui.Do(() => kinmu.DataWindowObject));
            Assert.Equal("外出詳細", Text(all, "外出詳細_t"));

            // The archived month: both sheets show it, with its totals.
            var month = (ComboBox)Ui.Field(card, "cbx_file");
            Assert.Equal(new[] { "最新", "2026/11" }, Ui.Do(() => month.Items.Cast<string>().ToArray()));
            Ui.Do(() => month.SelectedItem = "2026/11");
            Assert.Equal("2026年11月の勤務表", Text(all, "t_midasi"));
            Assert.Equal(2, Ui.Do(() => all.RowCount));
            Assert.Equal("99:00", Text(all, "t_jikan_goukei"));
            Assert.Equal("山田太郎さんの2026年11月の勤務表", Text(kinmu, "t_midasi"));
            Assert.Equal(1, Ui.Do(() => kinmu.RowCount));

            // The 全件 tab: keys are ignored there, and a new window opens on the per-person tab again.
            Ui.Do(() => ((TabControl)Ui.Field(card, "tbc")).SelectedIndex = 1);
            Assert.Equal("全件", F_card.tab_kubun);
            // A click on the 姓 heading (where the layout has it) sorts by name, a second one descending.
            for (int i = 0; i < 2; i++)
                Ui.Do(() => Ui.Call(card, "dw_kinmu_all_MouseDown", all, new MouseEventArgs(MouseButtons.Left, 1, 85, 28, 0)));
            Assert.Equal("山田", Item(all, 1, "姓"));
            Assert.Equal("▼", Text(all, "t_姓"));
            Ui.Do(() => Ui.Call(card, "dw_kinmu_all_MouseDown", all, new MouseEventArgs(MouseButtons.Left, 1, 85, 28, 0)));
            Assert.Equal("佐藤", Item(all, 1, "姓"));
            // Clicks on the headings and on a row leave the 外出 box as it is.
            var soto = (CheckBox)Ui.Field(card, "cb_gaishutu");
            Assert.True(Ui.Do(() => soto.Checked));
            Ui.Do(() => soto.Checked = false);
            Ui.Do(() => Ui.Call(card, "dw_kinmu_all_MouseDown", all, new MouseEventArgs(MouseButtons.Left, 1, 85, 100, 0)));
            Assert.False(Ui.Do(() => soto.Checked));
            Assert.Equal(2, Ui.Do(() => all.RowCount)); // the 外出 box reloaded the month chosen
            Ui.Key(card, Keys.Escape);
            Assert.True(Ui.Do(() => card.Visible));
            Ui.Click(card, "b_close");
            Assert.True(Ui.Until(() => !card.Visible));
            var again = Open(main);
            Assert.Equal("個人別", F_card.tab_kubun);
            Ui.Key(again, Keys.Escape);
            Assert.True(Ui.Until(() => !again.Visible));
        }

        // 経過時間再計算 rewrites the file of the month shown, every person's rows, with the rules
        // (30-minute unit: start rounded up, end down); a record without an end is marked NG.
        [Fact]
        public void Recompute_rewrites_the_shown_months_file()
        {
            var card = Open(Seed());
            Menu(card, "menuItem5");
            Done("経過時間再計算完了");
            var rows = Kiosk.Read("kinmu.txt");
            Assert.Equal(3, rows.Length);
            Assert.Equal(new[] { "09:00", "08:00", "05:00" }, rows.Select(r => r.Split('\t')[6]).ToArray());
            Assert.Equal("09:00", Item(Dw(card, "dw_kinmu"), 1, "時間"));
            Assert.Equal("22:00", Text(Dw(card, "dw_kinmu_all"), "t_jikan_goukei"));

            Ui.Do(() => ((ComboBox)Ui.Field(card, "cbx_file")).SelectedItem = "2026/11");
            Ui.Do(() => ((TabControl)Ui.Field(card, "tbc")).SelectedIndex = 1);
            CaptureForm.kakunin_msg = "";
            Menu(card, "menuItem5");
            Done("経過時間再計算完了");
            Assert.Equal(3, Kiosk.Read("kinmu.txt").Length);
            var nov = Kiosk.Read("kinmu202611.txt").Select(r => r.Split('\t')).OrderBy(f => f[0]).ToArray();
            Assert.Equal(new[] { "1", "09:00" }, new[] { nov[0][5], nov[0][6] });
            Assert.Equal(new[] { "0", "" }, new[] { nov[1][5], nov[1][6] });
            Assert.Equal("09:00", Text(Dw(card, "dw_kinmu_all"), "t_jikan_goukei"));
            Assert.Equal("09:00", Item(Dw(card, "dw_kinmu"), 1, "時間"));
        }

        // On the per-person tab: a person with no rows this month shows zero totals and does not
        // stop the recompute of the others; a month file that cannot be read is not saved over.
        [Fact]
        public void Recompute_from_a_person_without_rows_and_not_over_an_unreadable_month()
        {
            var card = Open(Seed());
            Ui.Key(card, Keys.Down);
            Assert.Equal("00:00", Text(Dw(card, "dw_kinmu"), "t_jikan_goukei"));
            Menu(card, "menuItem5");
            Done("経過時間再計算完了");
            Assert.Equal("09:00", Kiosk.Read("kinmu.txt")[0].Split('\t')[6]);

            File.AppendAllText(Kiosk.Data("kinmu202611.txt"), "x\t\t\t\t\t\t\t\t\r\n");
            var nov = Kiosk.Read("kinmu202611.txt");
            Ui.Do(() => ((ComboBox)Ui.Field(card, "cbx_file")).SelectedItem = "2026/11");
            CaptureForm.kakunin_msg = "";
            Menu(card, "menuItem5");
            Done(CaptureForm.path_data + "\\kinmu202611.txtを読み込めませんでした。");
            Assert.Equal(nov, Kiosk.Read("kinmu202611.txt"));
        }

        // 印刷 on each tab prints its sheet through the printer stand-in.
        [Fact]
        public void Print_each_tab()
        {
            var print = Path.Combine(Kiosk.Temp, "print.txt");
            Environment.SetEnvironmentVariable("DW_PRINT_FILE", print);
            var card = Open(Seed());
            Ui.Start(() => Ui.Click(card, "button1"));
            Ui.Yes();
            Assert.True(Ui.Until(() => File.Exists(print)));
            Ui.Do(() => ((TabControl)Ui.Field(card, "tbc")).SelectedIndex = 1);
            Ui.Start(() => Ui.Click(card, "button1"));
            Ui.Yes();
            Assert.True(Ui.Until(() => File.ReadAllText(print).Contains("d_kinmu\r\n")));
            var text = File.ReadAllText(print);
            Assert.StartsWith("d_card\r\n山田太郎さんの2026年12月の勤務表", text);
            Assert.Contains("3\t鈴木\t一郎\t2026/12/01 10:00:00", text);
        }

        // メール送信: the Excel workbook (all records, then a sheet per person) goes to the managers;
        // each person with forwarding gets their own table. Without managers nothing is built.
        [Fact]
        public void Excel_to_managers_and_tables_to_each_person()
        {
            F_card.Utility = null; // as in a program just started
            Ui.Failure = null;
            var card = Open(Seed());
            Menu(card, "m_管理者へエクセルファイルを送る");
            Done("転送対象の人がいません。");
            Assert.Null(Ui.Failure);

            card = Open(Seed("boss@mail.example\t1"));
            Menu(card, "m_管理者へエクセルファイルを送る");
            Ui.Yes();
            Done("メール転送完了");
            var xls = Path.Combine(Kiosk.Temp, "2026年12月勤務表.xls");
            HSSFWorkbook wb;
            using (var fs = File.OpenRead(xls)) wb = new HSSFWorkbook(fs);
            Assert.Equal(new[] { "全件2026年12月勤務表", "山田太郎(1)", "佐藤花子(2)", "鈴木一郎(3)" },
                Enumerable.Range(0, wb.NumberOfSheets).Select(i => wb.GetSheetName(i)).ToArray());
            Assert.Equal("鈴木", wb.GetSheetAt(0).GetRow(2).GetCell(1).StringCellValue);
            Assert.Equal("SUM(F2:F4)", wb.GetSheetAt(0).GetRow(4).GetCell(5).CellFormula);
            Assert.Equal("2026/12/02", wb.GetSheetAt(1).GetRow(2).GetCell(0).StringCellValue);
            var queued = Directory.GetFiles(Kiosk.Temp, "*.txt").Select(f => File.ReadAllText(f, System.Text.Encoding.GetEncoding(932))).ToList();
            Assert.Contains(queued, q => q.StartsWith("2026年12月勤務表.xls送信,") && q.Contains("2026年12月勤務表.xls,boss@mail.example"));

            Menu(card, "m_個別に勤務表を送る");
            Ui.Yes();
            Done("2人に転送しました。");
            queued = Directory.GetFiles(Kiosk.Temp, "*.txt").Select(f => File.ReadAllText(f, System.Text.Encoding.GetEncoding(932))).ToList();
            Assert.Contains(queued, q => q.StartsWith("山田太郎さんの2026年12月の勤務表,") && q.Contains("時間合計:107:00,,taro@mail.example"));
            Assert.Contains(queued, q => q.StartsWith("鈴木一郎さんの2026年12月の勤務表,") && q.Contains(",,ichiro@mail.example"));
        }
    }
}
