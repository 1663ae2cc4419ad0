using System.IO;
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
    }
}
