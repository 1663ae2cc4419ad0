using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace timecard.Tests
{
    [Collection("kiosk")]
    public class ListTests
    {
        static readonly string[] People = { "山田\t太郎\tYA", "佐藤\t花子\tSA", "鈴木\t一郎\tSU", "高橋\t二郎\tTA",
            "田中\t三郎\tTN", "伊藤\t四郎\tIT", "渡辺\t五郎\tWA", "山本\t六郎\tYM", "中村\t七子\tNA", "小林\t八子\tKO",
            "加藤\t九子\tKA", "吉田\t十子\tYO" };

        // The visible name buttons' texts, in order.
        static string Names(Form form)
        {
            return Ui.Do(() => string.Join(",", Enumerable.Range(1, 10).Select(i => (Button)Ui.Field(form, "b_" + i))
                .Where(b => b.Visible).Select(b => b.Text)));
        }

        // J6: twelve people on two pages (F6 next, F5 back, neither past the ends); letter keys
        // filter on 絞込キー from page 1, Backspace widens it again, and a number key picks the
        // person shown at that place of the filtered list.
        [Fact]
        public void Name_list_pages_with_F5_F6_and_filters_by_key_letters()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", People.Select((p, i) => (i + 1) + "\t" + p + "\t\t\t0\tなし\t\t\t\t\t\t").ToArray());
            var form = Kiosk.Start();
            Ui.Key(form, Keys.F5);
            Assert.Equal(10, Names(form).Split(',').Length);
            Assert.StartsWith("(1) 山田太郎,(2) 佐藤花子,", Names(form));
            Ui.Key(form, Keys.F6);
            Ui.Key(form, Keys.F6);
            Assert.Equal("(1) 加藤九子,(2) 吉田十子", Names(form));
            Ui.Key(form, Keys.F5);
            Assert.StartsWith("(1) 山田太郎,", Names(form));

            Ui.Key(form, Keys.F6);
            Ui.Key(form, Keys.Y);
            Assert.Equal("(1) 山田太郎,(2) 山本六郎,(3) 吉田十子", Names(form));
            Ui.Key(form, Keys.O);
            Assert.Equal("(1) 吉田十子", Names(form));
            Assert.Equal("YO", Ui.Do(() => ((Label)Ui.Field(form, "l_siborikomi")).Text));
            Ui.Key(form, Keys.Back);
            Assert.Equal("(1) 山田太郎,(2) 山本六郎,(3) 吉田十子", Names(form));

            Ui.Key(form, Keys.D2);
            Assert.StartsWith("8\t山本\t六郎\t", Kiosk.Read("kinmu.txt").Single());
        }
    }
}
