using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace timecard.Tests
{
    // J2 and J3 on the main window: F1–F4 choose the action, a number key chooses the name.
    [Collection("kiosk")]
    public class ClockTests
    {
        const string Yamada = "1\t山田\t太郎\tYA\t\t\t0\t0\t\t\t\t\t\t";
        const string Sato = "2\t佐藤\t花子\tSA\t\tsato@example.com\t1\t0\t\t\t\t\t\t";

        // J2: 佐藤 (open record since 00:00 in kinmu.txt) is on the presence list at start; 山田 clocks in
        // (F1, 1), 佐藤 clocks out (F2, 2) with her worked time; the manager with 転送有 "1" gets a notice
        // of each, the one with "0" none, and 佐藤 (転送有 "1") one of her own.
        [Fact]
        public void Clock_in_and_out_by_name()
        {
            Kiosk.Fresh();
            var today = DateTime.Today.ToString("yyyy/MM/dd");
            Kiosk.Write("meibo.txt", Yamada, Sato);
            Kiosk.Write("kinmu.txt", "2\t佐藤\t花子\t" + today + " 00:00:00\t\t\t\t\t");
            Kiosk.Write("address.txt", "boss@example.com\t1", "off@example.com\t0");
            var form = Kiosk.Start();
            Assert.Equal(new[] { "佐藤花子" }, Present(form));

            Ui.Key(form, Keys.F1);
            Ui.Key(form, Keys.D1);
            Assert.Equal("出勤入力完了", Status(form));
            var yamada = Kinmu().Single(r => r[0] == "1");
            Assert.StartsWith(today + " ", yamada[3]);
            Assert.Equal("", yamada[4]);
            Assert.Equal(new[] { "佐藤花子", "山田太郎" }, Present(form).OrderBy(n => n == "山田太郎").ToArray());
            var notice = Requests().Single();
            Assert.StartsWith("勤務状況報告,山田太郎さんが " + yamada[3] + " に出勤しました。", notice);
            Assert.Contains("以下の2人が勤務中です。", notice);
            Assert.EndsWith(",,boss@example.com", notice);

            Ui.Key(form, Keys.F2);
            Ui.Key(form, Keys.D2);
            Assert.Equal("退勤入力完了", Status(form));
            var sato = Kinmu().Single(r => r[0] == "2");
            var end = DateTime.Parse(sato[4]);
            Assert.Equal(today, end.ToString("yyyy/MM/dd"));
            // Default rules: 30-minute unit, start rounded up (00:00 stays), end rounded down, no break.
            int minutes = (int)end.TimeOfDay.TotalMinutes / 30 * 30;
            Assert.Equal(minutes < 1 ? "0" : (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00"), sato[6]);
            Assert.Equal("1", sato[5]);
            Assert.Equal(new[] { "山田太郎" }, Present(form));
            var notices = Requests();
            Assert.Equal(3, notices.Length);
            Assert.Single(notices, n => n.Contains("佐藤花子さんが " + sato[4] + " に退勤しました。") && n.Contains("以下の1人が勤務中です。") && n.EndsWith(",,boss@example.com"));
            Assert.Single(notices, n => n.Contains("佐藤花子さんが") && n.EndsWith(",,sato@example.com") && !n.Contains("勤務中"));
            Assert.DoesNotContain(notices, n => n.Contains("off@example.com"));
        }

        // J2 選択入力: a choice against the state asks (F_msg); cancel changes nothing, yes switches the
        // action, no keeps it. 自動判定入力 switches by itself without asking.
        [Fact]
        public void Contradicting_choice_asks_in_select_mode_and_switches_in_auto_mode()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Yamada);
            var form = Kiosk.Start();
            Ui.Key(form, Keys.F1);
            Ui.Key(form, Keys.D1);
            var before = Kiosk.Read("kinmu.txt");

            Ui.Key(form, Keys.F1);
            Press(form, Keys.D1);
            var msg = Ui.Answer<F_msg>("b_esc");
            Assert.Contains("山田太郎さんの出勤入力ですが、既に出勤しています。", Ui.Do(() => ((Label)Ui.Field(msg, "l_msg")).Text));
            Assert.True(Ui.Until(() => Status(form) == "キャンセル完了"));
            Assert.Equal(before, Kiosk.Read("kinmu.txt"));
            Assert.Equal(new[] { "山田太郎" }, Present(form));

            Press(form, Keys.D1);                      // still 出勤: yes turns it into 退勤
            Ui.Answer<F_msg>("b_ok");
            Assert.True(Ui.Until(() => Kinmu().Single()[4] != ""));
            Assert.Empty(Present(form));

            Ui.Key(form, Keys.F2);                     // 退勤 again: no keeps 退勤, a record with an end only
            Press(form, Keys.D1);
            Ui.Answer<F_msg>("b_ng");
            Assert.True(Ui.Until(() => Kinmu().Length == 2));
            Assert.Equal("", Kinmu()[0][3]);
            Assert.Empty(Present(form));

            Ui.Do(() => ((MenuItem)Ui.Field(form, "menuItem6")).PerformClick());   // 自動判定入力
            Press(form, Keys.D1);                      // 退勤 while out: becomes 出勤
            Assert.True(Ui.Until(() => Kinmu().Length == 3));
            Assert.Equal(new[] { "山田太郎" }, Present(form));
            Press(form, Keys.D1);
            Assert.True(Ui.Until(() => Kinmu()[0][4] != ""));
            Assert.False(Ui.Do(() => Application.OpenForms.OfType<F_msg>().Any()));
        }

        // J3: an outing by someone not clocked in asks to clock in first; a return before any outing
        // asks to clock out (cancelled); F3 then writes "HH:mm-" and F4 closes it "HH:mm-HH:mm".
        [Fact]
        public void Outing_and_return_by_name()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Yamada);
            var form = Kiosk.Start();
            Ui.Key(form, Keys.F3);
            Press(form, Keys.D1);
            var msg = Ui.Answer<F_msg>("b_ok");
            Assert.Contains("山田太郎さんの外出入力ですが、まだ出勤していません。", Ui.Do(() => ((Label)Ui.Field(msg, "l_msg")).Text));
            Assert.True(Ui.Until(() => File.ReadAllText(Kiosk.Data("kinmu.txt")).Length > 0));
            Assert.Equal(new[] { "山田太郎" }, Present(form));

            Ui.Key(form, Keys.F4);
            Press(form, Keys.D1);
            msg = Ui.Answer<F_msg>("b_esc");
            Assert.Contains("まだ外出していません。\r\n退勤入力に変更しますか？", Ui.Do(() => ((Label)Ui.Field(msg, "l_msg")).Text));
            Assert.True(Ui.Until(() => Status(form) == "キャンセル完了"));
            Assert.Equal("", Kinmu().Single()[4]);

            Ui.Key(form, Keys.F3);
            Ui.Key(form, Keys.D1);
            Assert.Matches(@"^\d?\d:\d\d-$", Kinmu().Single()[8]);
            var outing = Ui.Do(() => ((Sybase.DataWindow.DataWindowControl)Ui.Field(form, "dw_zaiseki")).GetItemString(1, "gaishutu"));
            Assert.Equal(Kinmu().Single()[8].TrimEnd('-'), outing);
            Ui.Key(form, Keys.F4);
            Ui.Key(form, Keys.D1);
            Assert.Equal("戻り入力完了", Status(form));
            Assert.Matches(@"^(\d?\d:\d\d)-\d?\d:\d\d$", Kinmu().Single()[8]);
            Assert.Equal("", Kinmu().Single()[4]);
        }

        // Issue 6: with the break 12:00–13:00 and the 30-minute unit on (as F_keisan_jouken saves them),
        // 09:10–18:20 counts 09:30–18:00 less the break; a fixed end of 0:00 (the day's end) cuts
        // nothing off it. With the break off, two midnights take no break off the middle day.
        [Fact]
        public void Worked_time_rounds_to_the_unit_and_leaves_out_the_break()
        {
            foreach (var c in new[] { "owari_jikan=18:00:00,owari_jikan_sw=0,kyuukei_sw=1|2026/12/14 09:10:00|2026/12/14 18:20:00|07:30",
                "owari_jikan=00:00:00,owari_jikan_sw=1,kyuukei_sw=1|2026/12/14 09:10:00|2026/12/14 18:20:00|07:30",
                "owari_jikan=18:00:00,owari_jikan_sw=0,kyuukei_sw=0|2026/12/14 09:00:00|2026/12/16 09:00:00|48:00" })
            {
                var f = c.Split('|');
                Kiosk.Fresh();
                var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Drabelor\timecard");
                foreach (var v in new[] { "kaisi_jikan=09:00:00", "kyuukei_kaisi=12:00:00", "kyuukei_owari=13:00:00",
                    "tanni=1800", "kaisi_jikan_sw=0", "tanni_sw=1", "ntp_kubun=1" }.Concat(f[0].Split(',')))
                    key.SetValue(v.Split('=')[0], v.Split('=')[1]);
                key.Close();
                var form = Kiosk.Start();
                // F_card's recompute sums through TimeCardService's copy: both give the same.
                var worked = Ui.Do(() => { string s = "", t = ""; form.keika_jikan(f[1], f[2], ref s); new TimeCardService().keika_jikan(f[1], f[2], ref t); return s + " " + t; });
                Assert.Equal(f[3] + " " + f[3], worked);
            }
        }

        // A key pressed without waiting: what it starts may open a modal dialog.
        static void Press(Form f, Keys k) { Ui.Start(() => Ui.Key(f, k)); }

        // The status line; the clock's second tick (within two seconds) clears it.
        static string Status(Form f) { return Ui.Do(() => ((Label)Ui.Field(f, "l_status")).Text); }

        static string[][] Kinmu() { return Kiosk.Read("kinmu.txt").Select(l => l.Split('\t')).ToArray(); }

        static string[] Present(CaptureForm form)
        {
            var dw = (Sybase.DataWindow.DataWindowControl)Ui.Field(form, "dw_zaiseki");
            return Ui.Do(() => Enumerable.Range(1, dw.RowCount).Select(i => dw.GetItemString(i, "name")).ToArray());
        }

        static string[] Requests()
        {
            return Directory.GetFiles(Kiosk.Temp, "*.txt").OrderBy(p => p)
                .Select(p => File.ReadAllText(p, Encoding.GetEncoding(932)).TrimEnd('\r', '\n')).ToArray();
        }
    }
}
