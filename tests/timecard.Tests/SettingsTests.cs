using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace timecard.Tests
{
    [Collection("kiosk")]
    public class SettingsTests
    {
        // J13: メール署名設定 → F_shomei; 確定 saves the signature and its switch to the registry.
        [Fact]
        public void Signature_is_saved_to_the_registry()
        {
            Kiosk.Fresh();
            var form = Kiosk.Start();
            Ui.Start(() => ((MenuItem)Ui.Field(form, "menuItem7")).PerformClick());
            var f = Ui.WaitFor<F_shomei>();
            Ui.Do(() => { ((TextBox)Ui.Field(f, "tb_shomei")).Text = "ドラベロール塾\r\n03-1234-5678"; ((CheckBox)Ui.Field(f, "cb_shomei_ok")).Checked = true; });
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.True(Ui.Until(() => f.IsDisposed || !f.Visible));
            var key = Registry.LocalMachine.OpenSubKey(CaptureForm.reg_name);
            Assert.Equal("ドラベロール塾\r\n03-1234-5678", key.GetValue("shomei"));
            Assert.Equal("1", key.GetValue("shomei_ok"));
        }

        // J14: 時間合わせ → NtpSettingsForm; each choice writes the Windows Time service's values
        // (Type, SpecialPollInterval) and ntp_kubun. The first start set "1", daily.
        [Fact]
        public void Each_time_sync_choice_writes_the_W32Time_values()
        {
            Kiosk.Fresh();
            // The keys Windows has; a start without them (an earlier test's) left kengen_sw at 0.
            Registry.LocalMachine.CreateSubKey(CaptureForm.reg_name3).SetValue("Type", "NTP");
            Registry.LocalMachine.CreateSubKey(CaptureForm.reg_name4).SetValue("SpecialPollInterval", 604800);
            CaptureForm.kengen_sw = 1;
            var form = Kiosk.Start();
            Ui.Start(() => ((MenuItem)Ui.Field(form, "menuItem3")).PerformClick());
            var f = Ui.WaitFor<NtpSettingsForm>();
            Func<string> values = () => Registry.LocalMachine.OpenSubKey(CaptureForm.reg_name3).GetValue("Type") + " "
                + Registry.LocalMachine.OpenSubKey(CaptureForm.reg_name4).GetValue("SpecialPollInterval") + " "
                + Registry.LocalMachine.OpenSubKey(CaptureForm.reg_name).GetValue("ntp_kubun");
            Assert.True(Ui.Do(() => ((RadioButton)Ui.Field(f, "rb_1")).Checked));
            Assert.Equal("NTP 86400 1", values());
            Ui.Do(() => ((RadioButton)Ui.Field(f, "rb_7")).PerformClick());
            Assert.Equal("NTP 604800 7", values());
            Ui.Do(() => ((RadioButton)Ui.Field(f, "rb_ng")).PerformClick());
            Assert.Equal("NoSync 604800 0", values());
            Ui.Do(() => ((RadioButton)Ui.Field(f, "rb_1")).PerformClick());
            Assert.Equal("NTP 86400 1", values());
            Ui.Click(f, "button1");
        }

        // J22 in J19: in 出席 mode 終了 force-closes the open arrival; asked to mail those not home,
        // the user sets the 帰宅報告 layout in F_mail (registry "maillayout1") and the report built
        // from it is queued for the pupil's forwarding address.
        [Fact]
        public void Forced_close_in_classroom_mode_queues_the_homecoming_report_from_the_layout()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", "2\t佐藤\t次郎\tSA\t\tjiro@example.jp\t1\t0\t\t\t\t\t\t");
            var form = Kiosk.Start();
            Ui.Do(() => ((MenuItem)Ui.Field(form, "m_教室管理ﾓｰﾄﾞ")).PerformClick());
            Ui.Key(form, Keys.F1);
            Ui.Key(form, Keys.D1);
            Ui.Start(() => ((MenuItem)Ui.Field(form, "m_終了")).PerformClick());
            Ui.Answer<F_msg>("b_ok");
            Assert.True(Ui.Until(() => Application.OpenForms.OfType<F_msg>().Any(m => m.Visible && ((Label)Ui.Field(m, "l_msg")).Text.Contains("メールを送りますか"))));
            Ui.Answer<F_msg>("b_ok");
            var f = Ui.WaitFor<F_mail>();
            Ui.Do(() => ((TextBox)Ui.Field(f, "tb_layout")).Text = "@uさんは@M月@D日@h時@m分に帰宅しました。");
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Func<string> report = () => Directory.GetFiles(Kiosk.Temp, "*.txt").Select(p => File.ReadAllText(p, Encoding.GetEncoding(932)))
                .FirstOrDefault(t => t.StartsWith("帰宅報告,"));
            Assert.True(Ui.Until(() => report() != null));
            Assert.Equal("@uさんは@M月@D日@h時@m分に帰宅しました。", Registry.LocalMachine.OpenSubKey(CaptureForm.reg_name).GetValue("maillayout1"));
            var now = DateTime.Now;
            Assert.Matches("^帰宅報告,佐藤次郎さんは" + now.Month + "月" + now.Day + @"日\d+時\d+分に帰宅しました。,,jiro@example.jp\s*$", report());
        }
    }
}
