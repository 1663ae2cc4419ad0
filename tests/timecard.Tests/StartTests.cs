using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace timecard.Tests
{
    [Collection("kiosk")]
    public class StartTests
    {
        // J1: a first start on an empty install makes the data files and a 30-day trial.
        [Fact]
        public void First_start_makes_the_data_files_and_a_30_day_trial()
        {
            Kiosk.Fresh();
            var form = Kiosk.Start();
            foreach (var f in new[] { "meibo.txt", "kinmu.txt", "address.txt" })
                Assert.True(File.Exists(Kiosk.Data(f)), f);
            var title = Ui.Do(() => form.Text);
            Assert.Contains("体験版", title);
            Assert.Contains("残りお試し日数は30日間", title);
        }

        // J1: at start, months older than the newest one move out of kinmu.txt into kinmuYYYYMM.txt,
        // each record whole (outing details too).
        [Fact]
        public void Start_moves_older_months_out_of_kinmu_txt()
        {
            Kiosk.Fresh();
            Kiosk.Write("kinmu.txt",
                "1\t山田\t太郎\t2026/12/01 09:00:00\t2026/12/01 18:00:00\t1\t08:00\t\t",
                "1\t山田\t太郎\t2026/11/30 09:00:00\t2026/11/30 18:00:00\t1\t08:00\t1\t10:00-11:00",
                "1\t山田\t太郎\t2026/10/01 09:00:00\t2026/10/01 18:00:00\t1\t08:00\t\t");
            Kiosk.Start();
            Assert.Equal(new[] { "1\t山田\t太郎\t2026/12/01 09:00:00\t2026/12/01 18:00:00\t1\t08:00\t\t" }, Kiosk.Read("kinmu.txt"));
            Assert.Equal(new[] { "1\t山田\t太郎\t2026/11/30 09:00:00\t2026/11/30 18:00:00\t1\t08:00\t1\t10:00-11:00" }, Kiosk.Read("kinmu202611.txt"));
            Assert.Single(Kiosk.Read("kinmu202610.txt"));
        }

        // J1: a kinmu.txt that cannot be read (here a line without a number for id) is reported
        // and the program ends, so no entry can overwrite the file.
        [Fact]
        public void An_unreadable_kinmu_txt_is_reported_and_left_as_it_is()
        {
            Kiosk.Fresh();
            Kiosk.Write("kinmu.txt", "1\t山田\t太郎\t2026/12/01 09:00:00\t\t\t\t\t", "x\t佐藤\t花子\t2026/12/01 09:00:00\t\t\t\t\t");
            var before = Kiosk.Read("kinmu.txt");
            Ui.Start(() => Kiosk.Start());
            Assert.StartsWith("kinmu.txtを読み込めません。", Ui.MessageBoxText());
            Assert.True(Ui.Until(() => !Application.OpenForms.OfType<CaptureForm>().Any()));
            Assert.Equal(before, Kiosk.Read("kinmu.txt"));
        }
    }
}
