using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace timecard.Tests
{
    // J16: the calculation rules (menu 経過時間計算条件 → F_keisan_jouken) and the worked time.
    [Collection("kiosk")]
    public class RulesTests
    {
        static F_keisan_jouken Open(CaptureForm main)
        {
            Ui.Start(() => ((MenuItem)Ui.Field(main, "m_勤務条件")).PerformClick());
            return Ui.WaitFor<F_keisan_jouken>();
        }

        static void Set(F_keisan_jouken f, string box, object value)
        {
            Ui.Do(() =>
            {
                var c = Ui.Field(f, box);
                if (c is CheckBox) ((CheckBox)c).Checked = (bool)value;
                else if (c is ComboBox) ((ComboBox)c).SelectedItem = value;
                else ((TextBox)c).Text = (string)value;
            });
        }

        static string Worked(CaptureForm main, string start, string end)
        {
            return Ui.Do(() => { string r = ""; main.keika_jikan(start, end, ref r); return r; });
        }

        static string Reg(string name) { return Registry.LocalMachine.OpenSubKey(CaptureForm.reg_name).GetValue(name).ToString(); }

        [Fact]
        public void Rules_are_saved_and_the_next_worked_time_follows_them()
        {
            Kiosk.Fresh();
            var main = Kiosk.Start();
            var f = Open(main);
            Set(f, "cb_kaisi", true);
            Set(f, "cb_owari", true);
            Set(f, "tb_owari", "17:00");
            Set(f, "cb_kyuukei", true);
            Set(f, "cbx_tanni", "15");
            Ui.Start(() => Ui.Key(f, Keys.F1));
            Assert.True(Ui.Until(() => !f.Visible && CaptureForm.kakunin_msg == "確定完了"));
            Assert.Equal(new[] { "1", "17:00:00", "1", "900" }, new[] { "kaisi_jikan_sw", "owari_jikan", "kyuukei_sw", "tanni" }.Select(Reg).ToArray());

            // Clocked in before the start and out after the end: 9:00-17:00 less the break.
            Assert.Equal("07:00", Worked(main, "2026/12/01 08:30:00", "2026/12/01 18:20:00"));
            // Otherwise in 15-minute steps, start up and end down: 9:15-16:45 less the break.
            Assert.Equal("06:30", Worked(main, "2026/12/01 09:10:00", "2026/12/01 16:50:00"));

            // The next start reads the rules back.
            Ui.Do(() => main.Dispose());
            f = Open(Kiosk.Start());
            Assert.True(Ui.Do(() => ((CheckBox)Ui.Field(f, "cb_owari")).Checked));
            Assert.Equal("17:00", Ui.Do(() => ((TextBox)Ui.Field(f, "tb_owari")).Text));
            Assert.Equal("15", Ui.Do(() => (string)((ComboBox)Ui.Field(f, "cbx_tanni")).SelectedItem));
            Ui.Key(f, Keys.Escape);
        }

        // A time that is not h:mm and a break that ends before it starts are refused; nothing is saved.
        [Fact]
        public void Bad_times_are_refused()
        {
            Kiosk.Fresh();
            var main = Kiosk.Start();
            var f = Open(main);
            Set(f, "tb_kaisi", "9時");
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.Equal("時刻は 9:00 のように入力してください。", Ui.MessageBoxText());
            Set(f, "tb_kaisi", "8:00");
            Set(f, "cb_kyuukei", true);
            Set(f, "tb_kyuukei_owari", "11:00");
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.Equal("休憩の終了時刻は開始時刻より後にしてください。", Ui.MessageBoxText());
            Ui.Start(() => Ui.Key(f, Keys.Escape));
            Assert.True(Ui.Until(() => !f.Visible));
            Assert.Equal(new[] { "09:00:00", "0" }, new[] { Reg("kaisi_jikan"), Reg("kyuukei_sw") });
        }

        // With the break on (12:00-13:00) and no unit: a night shift, a shift over two midnights
        // (a whole day less its break in between), and an end before the start.
        [Fact]
        public void Worked_time_across_midnights()
        {
            Kiosk.Fresh();
            var main = Kiosk.Start();
            CaptureForm.kyuukei_sw = "1";
            CaptureForm.tanni_sw = "0";
            Assert.Equal("08:00", Worked(main, "2026/12/01 22:00:00", "2026/12/02 06:00:00"));
            Assert.Equal("46:00", Worked(main, "2026/12/01 09:00:00", "2026/12/03 09:00:00"));
            Assert.Equal("0", Worked(main, "2026/12/01 18:00:00", "2026/12/01 09:00:00"));
            // A shift ending at midnight: 00:00 is the start of its date (not 24:00), in both copies of the sum.
            string t = "";
            new TimeCardService().keika_jikan("2026/12/01 22:00:00", "2026/12/02 00:00:00", ref t);
            Assert.Equal(new[] { "02:00", "02:00" }, new[] { Worked(main, "2026/12/01 22:00:00", "2026/12/02 00:00:00"), t });
            Assert.Equal("", Worked(main, "2026/12/01 09:00:00", ""));
        }
    }
}
