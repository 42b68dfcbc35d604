using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SP3connector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SP6.Tests
{
    /// <summary>
    /// The program as a user starts it (as Program.Main does, on a UI thread of its own), with the
    /// stand-in receiver fed through SP6_DONGLE and watched through SP6_DONGLE_LOG.
    /// </summary>
    public sealed class Sp6Program
    {
        private static Sp6Program instance;

        /// <summary>Started on first use, outside a type initializer: the UI thread runs this class's code.</summary>
        public static Sp6Program Instance
        {
            get
            {
                lock (typeof(Sp6Program))
                {
                    return instance ?? (instance = new Sp6Program());
                }
            }
        }

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "sp6-tests-" + Process.GetCurrentProcess().Id);
        public readonly string FeedFile;
        public readonly string LogFile;
        public readonly SP3connector.SP6 Form;

        private Sp6Program()
        {
            Directory.CreateDirectory(Folder);
            FeedFile = Path.Combine(Folder, "pen");
            LogFile = Path.Combine(Folder, "log");
            File.WriteAllText(FeedFile, "");
            File.WriteAllText(LogFile, "");
            Environment.SetEnvironmentVariable("SP6_DONGLE", FeedFile);
            Environment.SetEnvironmentVariable("SP6_DONGLE_LOG", LogFile);
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(SP3connector.SP6).Assembly.Location)); // its own folder, as README starts it
            SP3connector.SP6 form = null;
            Thread ui = new Thread(() =>
            {
                form = new SP3connector.SP6();
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Wait(() => form != null && form.IsHandleCreated, "the SP6 form");
            Form = form;
            Wait(() => Ui(() => Get<ListBox>("listBox2").Items.Contains("Load Calibration Data : Main")), "the receiver's calibration");
        }

        public static void Wait(Func<bool> done, string what, int ms = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < ms, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        private readonly List<string> logLines = new List<string>();
        private long logRead;
        private string logPart = "";

        /// <summary>The receiver's log so far, read on from where the last call stopped.</summary>
        public List<string> Log()
        {
            lock (logLines)
            {
                using (FileStream stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader reader = new StreamReader(stream))
                {
                    stream.Seek(logRead, SeekOrigin.Begin);
                    string text = logPart + reader.ReadToEnd();
                    logRead = stream.Position;
                    int end = text.LastIndexOf('\n') + 1;
                    logLines.AddRange(text.Substring(0, end).Split('\n').Where(l => l.Length > 0));
                    logPart = text.Substring(end);
                }
                return new List<string>(logLines);
            }
        }

        public int Mark()
        {
            return Log().Count;
        }

        /// <summary>The log lines after the mark that start with the prefix.</summary>
        public List<string> LogSince(int mark, string prefix)
        {
            return Log().Skip(mark).Where(l => l.StartsWith(prefix)).ToList();
        }

        /// <summary>The pointer reports after the mark (0xDD for the first nine, then 0x4D).</summary>
        public List<string> PointerReports(int mark)
        {
            return Log().Skip(mark).Where(l => l.StartsWith("write 00 DD") || l.StartsWith("write 00 4D")).Select(l => l.Substring(12, 14)).ToList();
        }

        public string WaitLog(int mark, string prefix, int ms = 5000)
        {
            Wait(() => LogSince(mark, prefix).Count > 0, "log line " + prefix, ms);
            return LogSince(mark, prefix)[0];
        }

        /// <summary>Presses keys on the X display.</summary>
        public static void Key(string keys)
        {
            Process.Start("xdotool", "key " + keys).WaitForExit();
        }

        /// <summary>The text of a key in the program's language.</summary>
        public static string Text(string key)
        {
            return ((System.Resources.ResourceManager)typeof(SP3connector.SP6).GetProperty("LangStr", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).GetString(key);
        }

        public List<string> Lines(string listBox)
        {
            return Ui(() => Get<ListBox>(listBox).Items.Cast<object>().Select(o => o.ToString()).ToList());
        }

        /// <summary>Waits until the receiver has been quiet for 1.5 s (replies to earlier commands done).</summary>
        public void Settle()
        {
            int count = -1;
            Wait(() =>
            {
                int now = Log().Count;
                bool quiet = now == count;
                count = now;
                Thread.Sleep(1500);
                return quiet && Log().Count == now;
            }, "a quiet receiver", 20000);
        }

        /// <summary>Sends the reports through the receiver and waits until it has delivered them.</summary>
        public void Feed(params string[] reports)
        {
            int mark = Mark();
            File.AppendAllText(FeedFile, string.Join("\n", reports) + "\n");
            string[] read = reports.Select(r => "read " + (r.StartsWith("+") ? r.Substring(r.IndexOf(' ') + 1) : r)).ToArray();
            Wait(() => Log().Skip(mark).Count(l => read.Any(l.StartsWith)) >= reports.Length, "the reports delivered", 10000);
        }

        public static readonly string BinFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SP6 Driver", "SP6_Wireless.bin");

        /// <summary>
        /// Writes SP6_Wireless.bin: pairing bytes i*3, the camera points of the four corners at
        /// 112, main screen 5 at 176; the points are the screen targets, so the mapping is 1:1.
        /// </summary>
        public static byte[] WriteBin()
        {
            byte[] bin = new byte[180];
            for (int i = 0; i < 112; i++)
                bin[i] = (byte)(i * 3);
            int[] points = { 192, 108, 1728, 108, 192, 972, 1728, 972 };
            for (int i = 0; i < 8; i++)
            {
                bin[112 + 2 * i] = (byte)(points[i] & 0xFF);
                bin[113 + 2 * i] = (byte)(points[i] >> 8);
            }
            bin[176] = 5;
            Directory.CreateDirectory(Path.GetDirectoryName(BinFile));
            File.WriteAllBytes(BinFile, bin);
            return bin;
        }

        /// <summary>A 0x50 report with the pen in slot 1.</summary>
        public static string Pen(int x, int y)
        {
            return string.Format("00 50 {0:X2} {1:X2} {2:X2} {3:X2} FF FF FF FF FF FF FF FF FF FF FF FF", x & 0xFF, x >> 8, y & 0xFF, y >> 8);
        }

        /// <summary>Runs the work on the UI thread; fails where the program no longer answers.</summary>
        public T Ui<T>(Func<T> work)
        {
            if (!Form.InvokeRequired)
                return work();
            Task<object> call = Task.Run(() => Form.Invoke(work));
            Assert.True(call.Wait(20000), "the program answers");
            return (T)call.Result;
        }

        public void Ui(Action work)
        {
            Ui<object>(() => { work(); return null; });
        }

        public T Get<T>(string name)
        {
            return Ui(() => (T)typeof(SP3connector.SP6).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form));
        }

        public void Set(string name, object value)
        {
            Ui(() => typeof(SP3connector.SP6).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(Form, value));
        }

        public object Call(string name, params object[] args)
        {
            return Ui(() => typeof(SP3connector.SP6).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).Invoke(Form, args));
        }

        /// <summary>Clicks a menu item or a button through its wiring.</summary>
        public void Click(string name)
        {
            object item = Get<object>(name);
            if (item is ToolStripItem)
                Ui(() => ((ToolStripItem)item).PerformClick());
            else
                Raise(item, "OnClick", EventArgs.Empty);
        }

        /// <summary>Opens the tray menu with a click on the icon, as a user does, and clicks the item.</summary>
        public void Choose(string item)
        {
            Raise(Get<NotifyIcon>("notifyIcon1"), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Click(item);
            Ui(() => Get<ContextMenuStrip>("contextMenuStrip1").Close());
        }

        /// <summary>Raises an event of a control as Windows Forms does, through its On... method.</summary>
        public void Raise(object target, string onEvent, EventArgs e)
        {
            Ui(() => target.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, new object[] { e }));
        }

        /// <summary>Runs a handler that opens a modal dialog, and waits for the dialog.</summary>
        public TForm Open<TForm>(Action start) where TForm : System.Windows.Forms.Form
        {
            Form.BeginInvoke(start);
            Wait(() => Ui(() => Application.OpenForms.OfType<TForm>().Any()), typeof(TForm).Name);
            return Ui(() => Application.OpenForms.OfType<TForm>().First());
        }
    }
}
