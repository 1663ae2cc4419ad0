using System;
using System.IO;
using System.Net.Sockets;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace timecard.Tests
{
    // Runs the program's forms on one UI thread with a message loop, as the program does, and
    // lays the folders the program expects beside the test host's bin: data/, temp/, html/.
    public static class Ui
    {
        static Control pump;
        static readonly object gate = new object();
        public static Exception Failure;

        static Ui()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "timecard-tests-registry-" + System.Diagnostics.Process.GetCurrentProcess().Id));
        }

        // Started on first use, not in the static constructor: the UI thread reads this class's
        // fields, which would wait for a static constructor still running.
        static Control Pump()
        {
            lock (gate)
            {
                if (pump != null) return pump;
                var ready = new ManualResetEvent(false);
                Control made = null;
                var thread = new Thread(() =>
                {
                    made = new Control();
                    made.CreateControl();
                    var handle = made.Handle;
                    Application.ThreadException += (s, e) => Failure = e.Exception;
                    ready.Set();
                    while (true) Application.Run();
                });
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
                return pump = made;
            }
        }

        public static T Do<T>(Func<T> f) { return (T)Pump().Invoke(f); }
        public static void Do(Action a) { Pump().Invoke(a); }

        // Starts an action that may open a modal dialog; the dialog is answered with Answer.
        public static void Start(Action a) { Pump().BeginInvoke(a); }

        public static T WaitFor<T>(int seconds = 15) where T : Form
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                var f = Do(() => Application.OpenForms.OfType<T>().LastOrDefault(x => x.Visible));
                if (f != null) return f;
                Thread.Sleep(100);
            }
            throw new TimeoutException("no " + typeof(T).Name + " opened");
        }

        public static bool Until(Func<bool> done, int seconds = 15)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                if (Do(done)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        // A key pressed on a form: its KeyDown handlers run (the forms use KeyPreview).
        public static void Key(Form f, Keys k)
        {
            Do(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { new KeyEventArgs(k) }));
        }

        // Clicks a button of a form by its field name.
        public static void Click(Form f, string button)
        {
            Do(() => ((Button)Field(f, button)).PerformClick());
        }

        // Waits for a modal form T (e.g. F_msg) and clicks one of its buttons; returns the form.
        public static T Answer<T>(string button) where T : Form
        {
            var f = WaitFor<T>();
            Pump().BeginInvoke((Action)(() => ((Button)Field(f, button)).PerformClick()));
            return f;
        }

        static Form OpenMessageBox(int seconds)
        {
            Form f = null;
            if (!Until(() => (f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.GetType().Name == "MessageBoxForm")) != null, seconds))
                throw new TimeoutException("no MessageBox");
            return f;
        }

        // Waits for a MessageBox, closes it and returns its text.
        public static string MessageBoxText(int seconds = 15)
        {
            var f = OpenMessageBox(seconds);
            var text = Do(() => (string)Field(f, "msgbox_text"));
            Pump().BeginInvoke((Action)f.Close);
            return text;
        }

        // Waits for a MessageBox and answers its question with Yes (its first button).
        public static void Yes()
        {
            var f = OpenMessageBox(15);
            Start(() => ((Button[])Field(f, "buttons"))[0].PerformClick());
        }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }
    }
}

namespace timecard.Tests
{
    // The program as a user starts it: a fresh install (empty data/, temp/, no registry values),
    // then CaptureForm shown on the UI thread. The card reader's file starts without a card.
    public static class Kiosk
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        public static readonly string Root = Path.GetDirectoryName(Bin);
        public static readonly string CardFile = Path.Combine(Root, "card.txt");

        static Kiosk()
        {
            Environment.SetEnvironmentVariable("FELICA_CARD_FILE", CardFile);
        }

        public static string Data(string name) { return Path.Combine(Root, "data", name); }
        public static string Temp { get { return Path.Combine(Root, "temp"); } }

        public static void Fresh()
        {
            // Dialogs first, one at a time, so the handler that opened each one finishes (it may
            // restart the main window's timers); then the windows, with their timers.
            for (int i = 0; i < 20; i++)
            {
                var dialog = Ui.Do(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal));
                if (dialog == null) break;
                Ui.Do(() => dialog.Dispose());
                Thread.Sleep(100);
            }
            Ui.Do(() => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose(); });
            foreach (var d in new[] { "data", "temp", "html" })
            {
                var p = Path.Combine(Root, d);
                if (Directory.Exists(p)) Directory.Delete(p, true);
                Directory.CreateDirectory(p);
            }
            File.Delete(CardFile);
            foreach (var key in new[] { @"SOFTWARE\Drabelor", @"SOFTWARE\axy20080827" })
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(key, false);
        }

        public static void Write(string name, params string[] lines)
        {
            File.WriteAllLines(Data(name), lines, System.Text.Encoding.GetEncoding(932));
        }

        public static string[] Read(string name)
        {
            return File.ReadAllLines(Data(name), System.Text.Encoding.GetEncoding(932));
        }

        // The server stand-in, reached as the program reaches its server: through http_proxy.
        public sealed class StubServer : IDisposable
        {
            readonly Process p;
            readonly string proxy = Environment.GetEnvironmentVariable("http_proxy");
            public readonly string Log = Path.Combine(Kiosk.Temp, "server.log");

            public StubServer()
            {
                var l = new TcpListener(System.Net.IPAddress.Loopback, 0);
                l.Start();
                int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                var script = Path.Combine(Kiosk.Root, "..", "..", "stubs", "server", "server.py");
                p = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + port + " \"" + Log + "\"") { UseShellExecute = false });
                if (!Ui.Until(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } })) throw new TimeoutException("server.py did not start");
                Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            }

            public string Requests { get { return File.Exists(Log) ? File.ReadAllText(Log) : ""; } }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("http_proxy", proxy);
                p.Kill();
                p.WaitForExit();
            }
        }

        public static CaptureForm Start()
        {
            return Ui.Do(() => { var f = new CaptureForm(); f.Show(); return f; });
        }
    }
}
