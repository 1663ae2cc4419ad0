/*
 * UI tests of licence registration, the licence server check, the trial countdown and the menus
 * shown only to product installs, driving the kiosk's forms through the Kiosk and Ui helpers. Reg
 * and SetReg read and write registry items under CaptureForm.reg_name2, passing values through
 * TimeCardService's encode and decode as the program stores them. Each test starts with
 * Kiosk.Fresh. The class joins the "kiosk" collection, so it shares that collection's run order
 * with the other kiosk tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace timecard.Tests
{
    // J17: licence registration (F_licence), the licence server, the 30-day trial, and the
    // product-only menus tried behind the check.
    [Collection("kiosk")]
    public class LicenceTests
    {
        const string Pid = "ABCDEFGHJKLMNPQRSTUVWXYZ"; // 24 characters, as long as an ID; not a valid one

        static string Reg(string item)
        {
            string v = "", d = "";
            // A missing item gives null, which the check on item "007" relies on.
            if (!new TimeCardService().get_registory(CaptureForm.reg_name2, item, ref v)) return null;
            new TimeCardService().decode(v, ref d);
            return d;
        }

        static void SetReg(string item, string value)
        {
            string v = "";
            new TimeCardService().encode(value, ref v);
            new TimeCardService().set_registory(CaptureForm.reg_name2, item, v);
        }

        [Fact]
        public void Product_id_refused_by_the_local_check_and_by_the_licence_server()
        {
            Kiosk.Fresh();
            using (var server = new Kiosk.StubServer())
            {
                var main = Kiosk.Start();
                Ui.Start(() => ((MenuItem)Ui.Field(main, "m_ﾗｲｾﾝｽ登録")).PerformClick());
                var fl = Ui.WaitFor<F_licence>();
                Ui.Do(() => ((TextBox)Ui.Field(fl, "tb_pid")).Text = Pid);
                Ui.Start(() => Ui.Key(fl, Keys.F1));
                Assert.Equal("プロダクトIDが正しくありません。", Ui.MessageBoxText());
                Ui.Start(() => Ui.Key(fl, Keys.Escape));
                Assert.True(Ui.Until(() => !fl.Visible));
                Assert.Equal(1, CaptureForm.rtcode);
                Assert.Contains("体験版", Ui.Do(() => main.Text));
                // The ID the local check refused must never have been sent to the server.
                Assert.Equal("", server.Requests);

                // Behind that check: the server refuses, and the refusal is kept as status "2".
                string status = "0", type = "製品版";
                int ret = 0;
                // check_licence is called directly to reach the server step the local check
                // blocks. A refusal returns 3, sets status "2", resets the type to 体験版 and stores
                // "2" under item "006".
                Ui.Start(() => ret = new TimeCardService().check_licence(Pid, CaptureForm.unique_id, "tester", CaptureForm.version, ref status, ref type));
                Assert.Equal("当プロダクトＩＤは無効です。", Ui.MessageBoxText());
                Assert.True(Ui.Until(() => ret == 3));
                Assert.Equal(new[] { "2", "体験版" }, new[] { status, type });
                Assert.Equal("2", Reg("006"));
                Assert.Null(Reg("007"));
                Assert.Contains("\"product_id\": \"" + Pid + "\"", server.Requests);
            }
        }

        // A day is used on each new date only; at 0 the screens are locked and nothing is recorded.
        [Fact]
        public void Trial_counts_down_per_new_date_and_locks_at_zero()
        {
            Kiosk.Fresh();
            // Ten employees whose card IDs are their numbers in 16 hex digits; for example, 10
            // gives 000000000000000A. kinmu.txt starts with two records, and the lock checks below
            // count on it staying at two lines.
            Kiosk.Write("meibo.txt", Enumerable.Range(1, 10).Select(i => i + "\t姓" + i + "\t名\tA\t\t\t0\t有\t\t\t\t\t" + i.ToString("X16") + "\t").ToArray());
            Kiosk.Write("kinmu.txt", "1\t姓1\t名\t2026/12/01 09:00:00\t2026/12/01 18:00:00\t1\t09:00\t\t",
                "2\t姓2\t名\t2026/12/01 09:00:00\t2026/12/01 18:00:00\t1\t09:00\t\t");
            string yesterday = DateTime.Today.AddDays(-1).ToShortDateString();
            SetReg("010", yesterday);
            // Yesterday with 5 days left: starting on a new date uses one day, leaving 4, and
            // stores today's date.
            SetReg("011", "5");
            var main = Kiosk.Start();
            Assert.Contains("残りお試し日数は4日間", Ui.Do(() => main.Text));
            Assert.Equal(new[] { DateTime.Today.ToShortDateString(), "4" }, new[] { Reg("010"), Reg("011") });
            Ui.Do(() => main.Dispose());
            // A restart on the same date must not use another day.
            main = Kiosk.Start();
            Assert.Contains("残りお試し日数は4日間", Ui.Do(() => main.Text));
            Ui.Do(() => main.Dispose());

            SetReg("010", yesterday);
            // One day left and a new date bring the count to 0, which locks the screens.
            SetReg("011", "1");
            main = Kiosk.Start();
            Assert.Contains("お試し期間は終了しました", Ui.Do(() => main.Text));
            foreach (var m in new[] { "m_勤務表", "m_従業員登録", "m_カード登録", "m_ﾒｰﾙｱﾄﾞﾚｽ登録" })
                Assert.False(Ui.Do(() => ((MenuItem)Ui.Field(main, m)).Enabled), m);
            Ui.Key(main, Keys.F1);
            Ui.Key(main, Keys.D1);
            Ui.Key(main, Keys.D0);
            // These key presses must not add a record to kinmu.txt within the waiting time given
            // to Ui.Until.
            Assert.False(Ui.Until(() => Kiosk.Read("kinmu.txt").Length != 2, 3), "recorded while locked");

            // A dialog closed on the locked kiosk turns the card poll back on; a card still records nothing.
            Ui.Start(() => ((MenuItem)Ui.Field(main, "m_ﾗｲｾﾝｽ登録")).PerformClick());
            var fl = Ui.WaitFor<F_licence>();
            Ui.Start(() => Ui.Key(fl, Keys.Escape));
            Assert.True(Ui.Until(() => !fl.Visible));
            // Card 0000000000000001 belongs to employee 1, so a working poll would have recorded a
            // time.
            File.WriteAllText(Kiosk.CardFile, 1.ToString("X16"));
            Assert.False(Ui.Until(() => Kiosk.Read("kinmu.txt").Length != 2, 3), "recorded after a dialog");
            Assert.False(Ui.Do(() => ((MenuItem)Ui.Field(main, "m_勤務表")).Enabled));
        }

        // ﾗｲｾﾝｽ放棄 and プロダクトID are shown for 製品版 only; opened as their handlers open them.
        [Fact]
        public void Product_only_menus_behind_the_check()
        {
            Kiosk.Fresh();
            var main = Kiosk.Start();
            // On a fresh trial install both product-only menus are hidden.
            Assert.False(Ui.Do(() => ((MenuItem)Ui.Field(main, "m_ﾗｲｾﾝｽ放棄")).Visible));
            Assert.False(Ui.Do(() => ((MenuItem)Ui.Field(main, "m_プロダクトID")).Visible));

            // Hidden menus cannot be clicked, so their handlers are called by name through
            // Ui.Call.
            Ui.Start(() => Ui.Call(main, "menuItem1_Click_1", main, EventArgs.Empty));
            var fh = Ui.WaitFor<F_help_licence>();
            Assert.Equal(CaptureForm.unique_id, Ui.Do(() => ((Label)Ui.Field(fh, "l_unique_id")).Text));
            Assert.Equal("タイムカード★写真deチェック　体験版 1.12", Ui.Do(() => ((Label)Ui.Field(fh, "l_version")).Text));
            Ui.Click(fh, "b_close");

            Ui.Start(() => Ui.Call(main, "menuItem7_Click", main, EventArgs.Empty));
            // Abandoning the licence asks for confirmation first, and Ui.Yes answers it.
            Ui.Yes();
            var fl = Ui.WaitFor<F_licence>();
            Assert.Equal("ライセンス放棄", Ui.Do(() => fl.Text));
            Ui.Start(() => Ui.Key(fl, Keys.F1));
            // F1 abandons the licence: rtcode returns to 0 and the title goes back to a full
            // 30-day trial.
            Assert.True(Ui.Until(() => !fl.Visible && CaptureForm.rtcode == 0));
            Assert.True(Ui.Until(() => main.Text.Contains("体験版 1.12") && main.Text.Contains("残りお試し日数は30日間")));
            // Item "007" is read without the decode step and must be an empty string.
            Assert.Equal("", Ui.Do(() => { string v = ""; new TimeCardService().get_registory(CaptureForm.reg_name2, "007", ref v); return v; }));
        }
    }
}
