using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace timecard.Tests
{
    [Collection("kiosk")]
    public class EndTests
    {
        const string Yamada = "1\t山田\t太郎\tYA\t\t\t0\tなし\t\t\t\t\t\t";

        // 山田 clocked in half an hour ago and still present.
        static void Present()
        {
            Kiosk.Write("kinmu.txt", "1\t山田\t太郎\t" + DateTime.Now.AddMinutes(-30).ToString("yyyy/MM/dd HH:mm:ss") + "\t\t\t\t\t");
        }

        static string[] Files(string pattern)
        {
            return Directory.GetFiles(Kiosk.Temp, pattern).Select(Path.GetFileName).ToArray();
        }

        // The notice request files of temp/ (Shift_JIS text).
        static string[] Notices()
        {
            return Directory.GetFiles(Kiosk.Temp, "*.txt").Select(f => File.ReadAllText(f, System.Text.Encoding.GetEncoding(932))).ToArray();
        }

        // J19: 終了 with someone present: after "yes" the open record is closed with 終了確認 "0";
        // with a manager forwarding, the session's records go to temp/勤務情報*.xls and the
        // closing report naming it is queued; the window closes.
        [Fact]
        public void End_from_the_menu_force_closes_open_records_and_queues_the_report_and_the_excel_file()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Yamada);
            Kiosk.Write("address.txt", "boss@example.com\t1");
            var day = DateTime.Now.AddDays(-3).ToString("yyyy/MM/dd");
            var old = "1\t山田\t太郎\t" + day + " 09:00:00\t" + day + " 18:00:00\t1\t09:00\t\t";
            Kiosk.Write("kinmu.txt", old, "1\t山田\t太郎\t" + DateTime.Now.AddMinutes(-30).ToString("yyyy/MM/dd HH:mm:ss") + "\t\t\t\t\t");
            var form = Kiosk.Start();
            Ui.Start(() => ((MenuItem)Ui.Field(form, "m_終了")).PerformClick());
            Ui.Answer<F_msg>("b_ok");
            Assert.True(Ui.Until(() => form.IsDisposed));

            var record = Kiosk.Read("kinmu.txt").Single(l => l != old).Split('\t');
            Assert.NotEqual("", record[4]);
            Assert.Equal("0", record[5]);
            var xls = Files("勤務情報*.xls").Single();
            // The workbook holds the session's records only: a header and today's row.
            using (var fs = File.OpenRead(Path.Combine(Kiosk.Temp, xls)))
                Assert.Equal(1, new NPOI.HSSF.UserModel.HSSFWorkbook(fs).GetSheetAt(0).LastRowNum);
            var report = Notices().Single();
            Assert.StartsWith("勤務終了報告,", report);
            Assert.Contains("山田太郎さん", report);
            Assert.Contains(xls + ",boss@example.com", report);
        }

        // J19 by closing the window, no forwarding, "no" to the question: the record stays open,
        // nothing is queued, and the window closes all the same.
        [Fact]
        public void Closing_the_window_without_forwarding_and_answering_no_leaves_records_open()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Yamada);
            Present();
            var before = Kiosk.Read("kinmu.txt");
            var form = Kiosk.Start();
            Ui.Start(form.Close);
            Ui.Answer<F_msg>("b_ng");
            Assert.True(Ui.Until(() => form.IsDisposed));
            Assert.Equal(before, Kiosk.Read("kinmu.txt"));
            Assert.Empty(Directory.GetFiles(Kiosk.Temp));
        }

        // J20: a manager with 転送有 "2", also after one with "1": an entry takes a still into
        // temp/ and the photo manager's notice names it.
        [Fact]
        public void An_entry_with_a_photo_manager_saves_a_jpg_named_in_the_notice()
        {
            foreach (var address in new[] { new[] { "boss@example.com\t2" }, new[] { "first@example.com\t1", "boss@example.com\t2" } })
            {
                Kiosk.Fresh();
                Kiosk.Write("meibo.txt", Yamada);
                Kiosk.Write("address.txt", address);
                var form = Kiosk.Start();
                Ui.Key(form, Keys.F1);
                Ui.Key(form, Keys.D1);
                Assert.True(Ui.Until(() => Notices().Length == address.Length));
                var jpg = Files("*.jpg").Single();
                Assert.Single(Notices(), n => n.TrimEnd().EndsWith(jpg + ",boss@example.com"));
            }
        }

        // J20 with a frame slower than timer5's one-second tick (the camera taken away until then):
        // the entry is still recorded once the still is in.
        [Fact]
        public void A_frame_slower_than_a_tick_still_records_the_entry()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Yamada);
            Kiosk.Write("address.txt", "boss@example.com\t2");
            var form = Kiosk.Start();
            var field = typeof(CaptureForm).GetField("dsCapture1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var camera = field.GetValue(form);
            field.SetValue(form, null);
            Ui.Key(form, Keys.F1);
            Ui.Key(form, Keys.D1);
            Thread.Sleep(1500);
            field.SetValue(form, camera);
            Assert.True(Ui.Until(() => Notices().Length == 1));
            Assert.Single(Kiosk.Read("kinmu.txt"));
        }

        // J19 by closing the window with a photo manager and someone present without a 転送有:
        // after "yes" the record is closed, a still is taken and the closing report names it.
        [Fact]
        public void Closing_the_window_with_a_photo_manager_queues_the_report_with_the_still()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", "1\t山田\t太郎\tYA\t\t\t\tなし\t\t\t\t\t\t");
            Kiosk.Write("address.txt", "boss@example.com\t2");
            Present();
            var form = Kiosk.Start();
            Ui.Start(form.Close);
            Ui.Answer<F_msg>("b_ok");
            Assert.True(Ui.Until(() => form.IsDisposed));
            Assert.Equal("0", Kiosk.Read("kinmu.txt").Single().Split('\t')[5]);
            var jpg = Files("*.jpg").Single();
            Assert.True(Ui.Until(() => Notices().Length == 1));
            Assert.StartsWith("勤務終了報告,", Notices()[0]);
            Assert.Contains(jpg + " ", Notices()[0]);
        }

        // J20 by the person's own 転送有 "2" (the manager's is "1"): the still goes with the
        // person's notice only; someone without it gets no still.
        [Fact]
        public void A_persons_photo_flag_takes_a_still_for_that_person_only()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", "1\t山田\t太郎\tYA\t\ttaro@example.com\t2\tなし\t\t\t\t\t\t", "2\t佐藤\t花子\tSA\t\t\t0\tなし\t\t\t\t\t\t");
            Kiosk.Write("address.txt", "boss@example.com\t1");
            var form = Kiosk.Start();
            Ui.Key(form, Keys.F1);
            Ui.Key(form, Keys.D1);
            Assert.True(Ui.Until(() => Notices().Length == 2));
            var jpg = Files("*.jpg").Single();
            Assert.Single(Notices(), n => n.TrimEnd().EndsWith(jpg + ",taro@example.com"));
            Assert.Single(Notices(), n => n.TrimEnd().EndsWith(",,boss@example.com"));

            Ui.Key(form, Keys.D2);
            Assert.Equal(2, Kiosk.Read("kinmu.txt").Length);
            Assert.Single(Files("*.jpg"));
        }

        // J21: not connected (the wininet stand-in): the mail icon shows it; with forwarding
        // set the warning scrolls, without forwarding it stands still.
        [Fact]
        public void Without_a_connection_the_warning_scrolls_only_when_forwarding_is_set()
        {
            foreach (var forwarding in new[] { true, false })
            {
                Kiosk.Fresh();
                if (forwarding) Kiosk.Write("address.txt", "boss@example.com\t1");
                var form = Kiosk.Start();
                Func<string, Control> c = name => (Control)Ui.Field(form, name);
                Assert.True(Ui.Do(() => c("pic_mail_ng").Visible && !c("pic_mail_ok").Visible));
                var text = Ui.Do(() => c("l_setuzoku_msg").Text);
                Thread.Sleep(1000);
                Assert.Equal(forwarding, Ui.Do(() => c("l_setuzoku_msg").Text) != text);
            }
        }
    }
}
