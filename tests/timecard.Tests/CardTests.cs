using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Sybase.DataWindow;
using Xunit;

namespace timecard.Tests
{
    [Collection("kiosk")]
    public class CardTests
    {
        const string Yamada = "1\t山田\t太郎\tYA\t\t\t0\t有\t\t\t\t\t0123456789ABCDEF\t";
        const string Sato = "2\t佐藤\t花子\tSA\t\t\t0\tなし\t\t\t\t\t\t";

        // Puts a card on the reader stand-in, or takes it away (null).
        static void Card(string idm)
        {
            if (idm == null) File.Delete(Kiosk.CardFile);
            else File.WriteAllText(Kiosk.CardFile, idm);
        }

        // The kiosk once its reader has been polled without a card (a card left from an
        // earlier test in this process would otherwise count as still lying there).
        static CaptureForm Start()
        {
            var form = Kiosk.Start();
            Ui.Until(() => CaptureForm.mae_felica_id == "");
            return form;
        }

        // The meibo.txt row of a person: its fields.
        static string[] Person(string id)
        {
            return Kiosk.Read("meibo.txt").Select(l => l.Split('\t')).Single(f => f[0] == id);
        }

        static bool Recorded(string start)
        {
            return Kiosk.Read("kinmu.txt").Any(l => l.StartsWith(start));
        }

        // J4: a registered card records at once and once only while it stays on the reader; an
        // unknown card shows the name list, and the name chosen gets the card and the record.
        [Fact]
        public void A_registered_card_records_once_and_an_unknown_card_is_registered_while_recording()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Yamada, Sato);
            var form = Start();
            Card("0123456789ABCDEF");
            Assert.True(Ui.Until(() => Recorded("1\t山田\t太郎\t")));
            Thread.Sleep(1000);
            Assert.Single(Kiosk.Read("kinmu.txt"));

            Card("1111222233334444");
            Assert.True(Ui.Until(() => CaptureForm.kubun2 == "カード登録"));
            Ui.Key(form, Keys.D2);
            Assert.True(Recorded("2\t佐藤\t花子\t"));
            var sato = Person("2");
            Assert.Equal("1111222233334444", sato[12]);
            Assert.Equal("有", sato[7]);
        }

        // J4 with a new user (F7) for an unknown card: the new row gets the card; the name
        // chosen next records without taking that person's own card.
        [Fact]
        public void An_unknown_card_given_to_a_new_user_leaves_the_next_persons_card_alone()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Yamada);
            var form = Start();
            Card("5555666677778888");
            Assert.True(Ui.Until(() => CaptureForm.kubun2 == "カード登録"));
            Ui.Start(() => Ui.Key(form, Keys.F7));
            var f = Ui.WaitFor<F_meibo_shousai>();
            Ui.Do(() =>
            {
                var dw = (DataWindowControl)Ui.Field(f, "dw_meibo_shousai");
                dw.SetItemString(1, "姓", "加藤");
                dw.SetItemString(1, "名", "次郎");
                ((Button)Ui.Field(f, "b_kakutei")).Enabled = true;
            });
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.True(Ui.Until(() => !f.Visible, 20));
            Assert.Equal("5555666677778888", Person("2")[12]);

            Card(null);
            Ui.Key(form, Keys.F1);
            Ui.Key(form, Keys.D1);
            Assert.True(Recorded("1\t山田\t太郎\t"));
            Assert.Equal("0123456789ABCDEF", Person("1")[12]);
        }

        // J5: ｶｰﾄﾞ登録, a card that has an owner: "no" keeps it with the owner, "yes" and a name
        // move it (meibo.txt) without recording; the card then records for its new owner.
        [Fact]
        public void Card_registration_from_the_menu_takes_the_card_from_its_owner_when_confirmed()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", Yamada, Sato);
            var form = Start();
            var menu = Ui.Do(() => (MenuItem)Ui.Field(form, "m_カード登録"));
            Ui.Do(() => menu.PerformClick());
            Card("0123456789ABCDEF");
            Ui.Answer<F_msg>("b_ng");
            Assert.True(Ui.Until(() => CaptureForm.kubun == "開始"));

            Ui.Do(() => menu.PerformClick());
            Ui.Answer<F_msg>("b_ok");
            Assert.True(Ui.Until(() => ((Label)Ui.Field(form, "l_siborikomi")).Visible));
            Ui.Key(form, Keys.D2);
            Assert.Equal(new[] { "", "なし" }, new[] { Person("1")[12], Person("1")[7] });
            Assert.Equal(new[] { "0123456789ABCDEF", "有" }, new[] { Person("2")[12], Person("2")[7] });
            Thread.Sleep(500);
            Assert.Empty(Kiosk.Read("kinmu.txt"));

            Card(null);
            Thread.Sleep(500);
            Card("0123456789ABCDEF");
            Assert.True(Ui.Until(() => Recorded("2\t佐藤\t花子\t")));
        }
    }
}
