using System.Linq;
using System.Windows.Forms;
using Sybase.DataWindow;
using Xunit;

namespace timecard.Tests
{
    [Collection("kiosk")]
    public class AddressTests
    {
        // J9: 管理者ﾒｰﾙｱﾄﾞﾚｽ登録 → F_address. An edit and a new row; 確定 refuses the bad address and
        // puts the focus on its row, saving nothing; 削除 then 確定 saves address.txt; on closing,
        // the main window's mail switches follow the file.
        [Fact]
        public void Manager_addresses_are_edited_added_checked_deleted_and_saved()
        {
            Kiosk.Fresh();
            Kiosk.Write("address.txt", "old@example.jp\t0");
            var form = Kiosk.Start();
            Assert.Equal(0, CaptureForm.mail_sw);
            Ui.Start(() => ((MenuItem)Ui.Field(form, "m_ﾒｰﾙｱﾄﾞﾚｽ登録")).PerformClick());
            var f = Ui.WaitFor<F_address>();
            var dw = (DataWindowControl)Ui.Field(f, "dw_address");
            UserTests.Type(dw, "address", "boss@example.jp");
            UserTests.Type(dw, "転送有", "2");
            Ui.Click(f, "button3");
            UserTests.Type(dw, "address", "boss.example.jp");
            UserTests.Type(dw, "転送有", "1");
            Ui.Do(() => dw.SetRow(2));
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.Equal("メールアドレスエラー", Ui.MessageBoxText());
            Assert.True(Ui.Until(() => dw.CurrentRow == 1));
            Assert.Equal(new[] { "old@example.jp\t0" }, Kiosk.Read("address.txt"));
            Ui.Click(f, "b_sakujo");
            Ui.Start(() => Ui.Click(f, "b_kakutei"));
            Assert.True(Ui.Until(() => Kiosk.Read("address.txt")[0] == "boss@example.jp\t2"));
            Assert.Single(Kiosk.Read("address.txt"));
            Assert.True(Ui.Until(() => !Application.OpenForms.OfType<Fwait>().Any()));
            Ui.Start(() => Ui.Click(f, "button1"));
            Assert.True(Ui.Until(() => CaptureForm.mail_sw == 1 && CaptureForm.pic_sw == 1));
        }
    }
}
