using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Xunit;

namespace timecard.Tests
{
    [Collection("kiosk")]
    public class UserTests
    {
        const string Taro = "1\t山田\t太郎\tYA\t\t\t0\t0\t\t\t\t\t\t";
        const string Jiro = "2\t佐藤\t次郎\tSA\t\tjiro@example.jp\t2\t0\t\t\t150-0002\t東京都渋谷区渋谷\t\t";
        const string Saburo = "4\t鈴木\t三郎\tSU\t\t\t1\t0\t\t\t\t\t\t";

        // J7 and issue 6: F7 opens ﾕｰｻﾞ登録; a postal code fills 住所 from the server, the birth date
        // comes from F_input_date, 確定 writes meibo.txt as Text and the name list shows both users.
        [Fact]
        public void F7_adds_a_user_that_the_name_list_shows_beside_the_first()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Taro);
            using (new Kiosk.StubServer())
            {
                var form = Kiosk.Start();
                var f = OpenShousai(form);
                var dw = (Control)Ui.Field(f, "dw_meibo_shousai");
                Type(dw, "姓", "佐藤");
                Type(dw, "名", "花子");
                Type(dw, "絞込キー", "SA");
                Type(dw, "郵便番号", "150-0002");
                var g = (DataGridView)Ui.Field(dw, "g");
                Ui.Start(() => g.CurrentCell = g["生年月日", 0]);
                var date = Ui.WaitFor<F_input_date>();
                Ui.Do(() => { Nud(date, "nud_nen").Value = 1990; Nud(date, "nud_tuki").Value = 4; Nud(date, "nud_hi").Value = 15; });
                Ui.Answer<F_input_date>("b_ok");
                string birth = new DateTime(1990, 4, 15).ToShortDateString();
                Assert.True(Ui.Until(() => g["生年月日", 0].Value as string == birth));
                Ui.Start(() => Ui.Click(f, "b_kakutei"));
                Assert.True(Ui.Until(() => f.IsDisposed || !f.Visible));
                Assert.Contains("2\t佐藤\t花子\tSA\t\t\t0\tなし\t" + birth + "\t\t150-0002\t東京都渋谷区渋谷\t\t", Kiosk.Read("meibo.txt"));
                Assert.True(Ui.Until(() => ((Button)Ui.Field(form, "b_2")).Visible));
                Assert.Equal(new[] { "(1) 山田太郎", "(2) 佐藤花子" }, Ui.Do(() => new[] { "b_1", "b_2" }.Select(b => ((Button)Ui.Field(form, b)).Text).ToArray()));
            }
        }

        // J7 rules: the new id is the smallest free one; an empty 姓 and a bad forwarding address are
        // refused with their messages and nothing is written.
        [Fact]
        public void F7_gives_the_smallest_free_id_and_refuses_an_empty_name_and_a_bad_address()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Taro, Saburo);
            var form = Kiosk.Start();
            var f = OpenShousai(form);
            var dw = (Sybase.DataWindow.DataWindowControl)Ui.Field(f, "dw_meibo_shousai");
            Assert.Equal(2m, Ui.Do(() => dw.GetItemDecimal(1, "id")));
            Type(dw, "名", "花子");
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.Equal("姓が未入力です。", Ui.MessageBoxText());
            Type(dw, "姓", "佐藤");
            Type(dw, "転送メールアドレス", "hanako.example.jp");
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.Equal("転送メールアドレスエラー", Ui.MessageBoxText());
            Assert.Equal(new[] { Taro, Saburo }, Kiosk.Read("meibo.txt"));
            Ui.Start(() => Ui.Click(f, "b_close"));
        }

        // J8: ﾕｰｻﾞ管理 → F_meibo. 確定 refuses an empty 姓 (focus on its row), then saves the edit;
        // 削除 then 取消 reloads the file; 追加 opens ﾕｰｻﾞ登録 and the grid shows the new user.
        [Fact]
        public void User_management_edits_deletes_reloads_and_adds()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Taro, Jiro);
            var f = OpenMeibo(Kiosk.Start());
            var dw = (Sybase.DataWindow.DataWindowControl)Ui.Field(f, "dw_meibo");
            Type(dw, "姓", "", 2);
            Ui.Do(() => dw.SetRow(1));
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.Equal("姓が未入力です。", Ui.MessageBoxText());
            Assert.True(Ui.Until(() => dw.CurrentRow == 2));
            Type(dw, "姓", "加藤", 2);
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.True(Ui.Until(() => Kiosk.Read("meibo.txt")[1].StartsWith("2\t加藤\t次郎\t")));
            Assert.True(Ui.Until(() => ((Button)Ui.Field(f, "b_sakujo")).Enabled));
            Ui.Click(f, "b_sakujo");
            Assert.Equal(1, Ui.Do(() => dw.RowCount));
            Ui.Click(f, "b_torikesi");
            Assert.Equal(2, Ui.Do(() => dw.RowCount));
            Ui.Start(() => Ui.Click(f, "b_tuika"));
            var add = Ui.WaitFor<F_meibo_shousai>();
            var dw2 = (Control)Ui.Field(add, "dw_meibo_shousai");
            Type(dw2, "姓", "伊藤");
            Type(dw2, "名", "四郎");
            Ui.Start(() => Ui.Click(add, "b_kakutei"));
            Assert.True(Ui.Until(() => dw.RowCount == 3 && dw.GetItemString(3, "姓") == "伊藤"));
        }

        // J8: a click on the 姓 heading sorts up, a second one down; 地図 hands the percent-escaped
        // address to the browser; ｴｸｾﾙ出力 writes the users with their 転送有 wording.
        [Fact]
        public void User_management_sorts_maps_and_exports()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Taro, Jiro, Saburo);
            string log = Browser(), xls = Path.Combine(Kiosk.Temp, "users.xls");
            var f = OpenMeibo(Kiosk.Start());
            var dw = (Sybase.DataWindow.DataWindowControl)Ui.Field(f, "dw_meibo");
            Func<string[]> names = () => Ui.Do(() => Enumerable.Range(1, dw.RowCount).Select(i => dw.GetItemString(i, "姓")).ToArray());
            Action heading = () => Ui.Do(() => typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(dw, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 80, 5, 0) }));
            heading();
            Assert.Equal(new[] { "佐藤", "山田", "鈴木" }, names());
            heading();
            Assert.Equal(new[] { "鈴木", "山田", "佐藤" }, names());
            Ui.Do(() => dw.SetRow(3));
            Ui.Click(f, "b_map");
            Assert.Equal("http://maps.google.co.jp/maps?q=" + Uri.EscapeDataString("東京都渋谷区渋谷") + "&iwloc=A&hl=ja", File.ReadAllText(log).Trim());
            Ui.Start(() => ((MenuItem)Ui.Field(f, "menuItem1")).PerformClick());
            Form save = null;
            Assert.True(Ui.Until(() => (save = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Text == "保存エクセルファイルの選択")) != null));
            Ui.Do(() =>
            {
                var all = save.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>()));
                all.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = xls;
                ((Button)save.AcceptButton).PerformClick();
            });
            Assert.True(Ui.Until(() => File.Exists(xls)));
            var sheet = new HSSFWorkbook(File.OpenRead(xls)).GetSheetAt(0);
            Assert.Equal(new[] { "4 鈴木 写真なし", "1 山田 なし", "2 佐藤 写真あり" },
                Enumerable.Range(1, 3).Select(i => sheet.GetRow(i)).Select(r => r.GetCell(0) + " " + r.GetCell(1) + " " + r.GetCell(4)));
        }

        // Review 10 and 15: after 削除 the row keeping the focus takes the birth date; 地図 escapes a
        // character missing from utf8.txt (籠) from its own UTF-8 bytes.
        [Fact]
        public void User_management_edits_the_focused_row_after_a_delete_and_maps_any_address()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Taro, Jiro, "4\t鈴木\t三郎\tSU\t\t\t1\t0\t\t\t360-0846\t埼玉県熊谷市籠原南\t\t");
            string log = Browser();
            var f = OpenMeibo(Kiosk.Start());
            var dw = (Sybase.DataWindow.DataWindowControl)Ui.Field(f, "dw_meibo");
            var g = (DataGridView)Ui.Field(dw, "g");
            Ui.Click(f, "b_sakujo");
            Ui.Start(() => g.CurrentCell = g["生年月日", 0]);
            var date = Ui.WaitFor<F_input_date>();
            Ui.Do(() => { Nud(date, "nud_nen").Value = 1990; Nud(date, "nud_tuki").Value = 4; Nud(date, "nud_hi").Value = 15; });
            Ui.Answer<F_input_date>("b_ok");
            Assert.True(Ui.Until(() => dw.GetItemString(1, "姓") == "佐藤" && dw.GetItemString(1, "生年月日") == new DateTime(1990, 4, 15).ToShortDateString()));
            Ui.Do(() => dw.SetRow(2));
            Ui.Click(f, "b_map");
            Assert.Equal("http://maps.google.co.jp/maps?q=" + Uri.EscapeDataString("埼玉県熊谷市") + "%e7%b1%a0" + Uri.EscapeDataString("原南") + "&iwloc=A&hl=ja", File.ReadAllText(log).Trim());
        }

        // Review 7: a member file that cannot be read is reported, and ﾕｰｻﾞ登録 closes without
        // overwriting it.
        [Fact]
        public void F7_refuses_a_member_file_it_cannot_read()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Taro, "x\t佐藤\t次郎");
            var form = Kiosk.Start();
            Ui.Key(form, Keys.F1);
            Ui.Start(() => Ui.Key(form, Keys.F7));
            Assert.Equal("名簿ファイル(meibo.txt)が読めません。", Ui.MessageBoxText());
            Assert.True(Ui.Until(() => !Application.OpenForms.OfType<F_meibo_shousai>().Any()));
            Assert.Equal(new[] { Taro, "x\t佐藤\t次郎" }, Kiosk.Read("meibo.txt"));
        }

        // The browser stand-in on PATH, recording to the returned log.
        static string Browser()
        {
            string log = Path.Combine(Kiosk.Temp, "iexplore.log");
            File.Delete(log);
            Environment.SetEnvironmentVariable("IEXPLORE_LOG", log);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Top, "stubs", "iexplore") + ":" + Environment.GetEnvironmentVariable("PATH"));
            return log;
        }

        static readonly string Top = Path.GetDirectoryName(Path.GetDirectoryName(Kiosk.Root));

        // F_meibo reads the shipped data/utf8.txt at load.
        static F_meibo OpenMeibo(CaptureForm form)
        {
            File.Copy(Path.Combine(Top, "timecard", "data", "utf8.txt"), Kiosk.Data("utf8.txt"));
            Ui.Start(() => ((MenuItem)Ui.Field(form, "m_従業員登録")).PerformClick());
            return Ui.WaitFor<F_meibo>();
        }

        static F_meibo_shousai OpenShousai(CaptureForm form)
        {
            Ui.Key(form, Keys.F1);
            Ui.Start(() => Ui.Key(form, Keys.F7));
            return Ui.WaitFor<F_meibo_shousai>();
        }

        static NumericUpDown Nud(Form f, string name) { return (NumericUpDown)Ui.Field(f, name); }

        // Types into a cell of a DataWindow's grid as a user does: the cell takes the focus, the
        // text is typed, the cell is left.
        internal static void Type(Control dw, string column, string text, int row = 1)
        {
            var g = (DataGridView)Ui.Field(dw, "g");
            Ui.Until(() => g.RowCount >= row);
            Ui.Do(() => g.CurrentCell = g[column, row - 1]);
            Ui.Do(() => { g.BeginEdit(true); g.EditingControl.Text = text; });
            Ui.Do(() => g.EndEdit());
        }
    }
}
