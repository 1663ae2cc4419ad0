/*
 * Drives the kiosk form through its ファイル menu items and checks what each choice changes: the
 * window title, button texts, visibility and heights, and the values kept under the program's
 * registry key. Menu clicks and property reads go through Ui.Do, and controls are found by field
 * name through Ui.Field, so renaming a field in the form breaks these tests. Restart disposes the
 * form and starts a new one, which checks what is read back at start. xUnit does not run tests of
 * the same collection ("kiosk") in parallel, so these tests never overlap each other.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace timecard.Tests
{
    // J10–J12: the ファイル menu's 入力モード切替 and 管理モード切替.
    [Collection("kiosk")]
    public class ModeTests
    {
        // J10: 自動判定入力 and 選択入力 show in the title, grey out the chosen item and are kept in "002"
        // for the next start.
        [Fact]
        public void Input_mode_is_chosen_from_the_menu_and_kept()
        {
            Kiosk.Fresh();
            var form = Kiosk.Start();
            // A fresh start opens in 選択入力モード and has already written that choice to "002".
            Assert.Contains("（ 選択入力モード ）", Ui.Do(() => form.Text));
            Assert.Equal("選択", Reg("002"));

            Menu(form, "menuItem6");
            Assert.Contains("（ 自動判定入力モード ）", Ui.Do(() => form.Text));
            Assert.Equal("自動", Reg("002"));
            // The active mode's item is disabled, so it cannot be chosen twice.
            Assert.False(Ui.Do(() => Item(form, "menuItem6").Enabled));
            // The new form must take the mode from "002" alone, since the old form is gone.
            form = Restart(form);
            Assert.Contains("（ 自動判定入力モード ）", Ui.Do(() => form.Text));
            Assert.Contains("残りお試し日数は", Ui.Do(() => form.Text));

            Menu(form, "menuItem5");
            Assert.Contains("（ 選択入力モード ）", Ui.Do(() => form.Text));
            Assert.Equal("選択", Reg("002"));
            // Going back to 選択 enables the 自動 item again.
            Assert.True(Ui.Do(() => Item(form, "menuItem6").Enabled));
        }

        // J11: 教室管理ﾓｰﾄﾞ titles the buttons and the presence list 出席/帰宅, hides 外出/戻り, is kept in
        // "001" and names the entries 出席; 勤務管理ﾓｰﾄﾞ turns it back.
        [Fact]
        public void Management_mode_sets_the_titles_and_is_kept()
        {
            Kiosk.Fresh();
            // A one-line roster whose first field is 1, for the F1 then 1 entry further down.
            Kiosk.Write("meibo.txt", "1\t山田\t太郎\tYA\t\t\t0\t0\t\t\t\t\t\t");
            var form = Kiosk.Start();
            Assert.Equal("勤務", Reg("001"));
            Menu(form, "m_教室管理ﾓｰﾄﾞ");
            Assert.Equal("出席", Reg("001"));
            // Restarting shows that the titles are set at start from "001", not only by the menu
            // handler.
            form = Restart(form);
            Assert.Equal(new[] { "出席(F1)", "帰宅(F2)", "教室" }, Texts(form, "b_kaisi", "b_owari", "l_mode"));
            Assert.False(Ui.Do(() => ((Button)Ui.Field(form, "b_gaishutu")).Visible || ((Button)Ui.Field(form, "b_modori")).Visible));
            // Describe reads the header text of the presence DataWindow's column.
            Assert.Equal("出席", Ui.Do(() => ((Sybase.DataWindow.DataWindowControl)Ui.Field(form, "dw_zaiseki")).Describe("jikan_t.text")));
            Assert.False(Ui.Do(() => Item(form, "m_教室管理ﾓｰﾄﾞ").Enabled));
            Ui.Key(form, Keys.F1);
            Ui.Key(form, Keys.D1);
            Assert.Equal("出席入力完了", Ui.Do(() => ((Label)Ui.Field(form, "l_status")).Text));

            Menu(form, "m_勤務管理ﾓｰﾄﾞ");
            Assert.Equal("勤務", Reg("001"));
            Assert.Equal(new[] { "出勤(F1)", "退勤(F2)", "勤務" }, Texts(form, "b_kaisi", "b_owari", "l_mode"));
            Assert.True(Ui.Do(() => ((Button)Ui.Field(form, "b_gaishutu")).Visible && ((Button)Ui.Field(form, "b_modori")).Visible));
            Assert.Equal("出勤", Ui.Do(() => ((Sybase.DataWindow.DataWindowControl)Ui.Field(form, "dw_zaiseki")).Describe("jikan_t.text")));
        }

        // J12: 外出入力なし hides 外出/戻り (also after the next entry) so F3 does nothing; 外出入力有 brings
        // them back and F3 works again.
        [Fact]
        public void Outing_input_is_switched_off_and_on()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", "1\t山田\t太郎\tYA\t\t\t0\t0\t\t\t\t\t\t");
            var form = Kiosk.Start();
            Assert.True(Ui.Do(() => Item(form, "m_外出有無").Visible));
            // gaishutu_sw is static and outlives the form, so the finally puts it back to 1 even
            // when an assertion fails, keeping later tests in the same process unaffected.
            try
            {
                Menu(form, "m_外出有無");
                Assert.Equal("外出入力有", Ui.Do(() => Item(form, "m_外出有無").Text));
                // With 外出/戻り hidden, b_kaisi grows from 38 to 78 to fill their row.
                Assert.Equal(78, Ui.Do(() => ((Button)Ui.Field(form, "b_kaisi")).Height));   // over the freed row
                Ui.Key(form, Keys.F1);
                Ui.Key(form, Keys.D1);
                // The buttons stay hidden after an entry has been made.
                Assert.False(Ui.Do(() => ((Button)Ui.Field(form, "b_gaishutu")).Visible || ((Button)Ui.Field(form, "b_modori")).Visible));
                Ui.Key(form, Keys.F3);
                // F3 leaves the prompt showing 出勤入力, so no outing entry was started.
                Assert.Contains("出勤入力", Ui.Do(() => ((Label)Ui.Field(form, "l_msg")).Text));

                Menu(form, "m_外出有無");
                Assert.Equal("外出入力なし", Ui.Do(() => Item(form, "m_外出有無").Text));
                Assert.True(Ui.Do(() => ((Button)Ui.Field(form, "b_gaishutu")).Visible && ((Button)Ui.Field(form, "b_modori")).Visible));
                Assert.Equal(38, Ui.Do(() => ((Button)Ui.Field(form, "b_kaisi")).Height));
                Ui.Key(form, Keys.F3);
                Assert.Contains("外出入力", Ui.Do(() => ((Label)Ui.Field(form, "l_msg")).Text));
            }
            finally
            {
                CaptureForm.gaishutu_sw = 1;
            }
        }

        static void Menu(Form f, string item) { Ui.Do(() => Item(f, item).PerformClick()); }

        static MenuItem Item(Form f, string name) { return (MenuItem)Ui.Field(f, name); }

        static string[] Texts(Form f, params string[] fields)
        {
            return Ui.Do(() => fields.Select(n => ((Control)Ui.Field(f, n)).Text).ToArray());
        }

        /// <summary>
        /// Returns null when the value is missing; a missing key makes key null and the call
        /// throws.
        /// </summary>
        static string Reg(string name)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Drabelor\timecard"))
                return (string)key.GetValue(name);
        }

        // The program started again on the same registry and data.
        static CaptureForm Restart(CaptureForm form)
        {
            // The old form is disposed on the UI thread before the new one starts.
            Ui.Do(() => form.Dispose());
            return Kiosk.Start();
        }
    }
}
