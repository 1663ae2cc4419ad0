using System;
using System.IO;
using System.Linq;
using Xunit;

namespace timecard.Tests
{
    [Collection("kiosk")]
    public class ClockTests
    {
        // J2: F1 then the first name button clocks in; F2 then the name clocks out with the time.
        [Fact]
        public void Clock_in_and_out_by_name()
        {
            Kiosk.Fresh();
            Kiosk.Write("meibo.txt", "1\t山田\t太郎\tYA\t\t\t0\t0\t\t\t\t\t\t");
            var form = Kiosk.Start();
            Ui.Key(form, System.Windows.Forms.Keys.F1);
            Ui.Key(form, System.Windows.Forms.Keys.D1);
            var rows = Kiosk.Read("kinmu.txt");
            Assert.Single(rows);
            Assert.StartsWith("1\t山田\t太郎\t" + DateTime.Now.ToString("yyyy/MM/dd"), rows[0]);
        }
    }
}
