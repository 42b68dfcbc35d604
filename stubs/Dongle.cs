// Stand-in for the USB receiver ("dongle") the program talks to through hid.dll and kernel32:
// a model that keeps what the program writes, answers its commands as input reports, plays
// further input reports from a file or FIFO (SP6_DONGLE) and logs every report (SP6_DONGLE_LOG).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace SP3connector
{
    /// <summary>
    /// The receiver: settings, stored state, replies, pending reads, input feed and log.
    /// </summary>
    internal static class Dongle
    {
        public const string DevicePath = @"\\?\hid#vid_1209&pid_0001#sp6";
        public static readonly IntPtr Handle = new IntPtr(0x5006);
        private const byte CmosVersion = 0x21, PairingReady = 0x59;

        // Settings, read again at each detection.
        public static bool Present;
        public static int ReportLength = 33;
        private static byte version, wired;
        private static string feedPath, logPath;

        // What the receiver keeps across re-detection. The points are X0,Y0..X3,Y3 as in the
        // reports: 16 bytes, little-endian.
        private static byte[] points;
        private static byte screenId = 5, calibrationFlag, op;
        private static readonly byte[] registers = new byte[256], pairing = new byte[112];
        private static bool helloAnswered, opened;

        // Reads and the feed.
        private static readonly object sync = new object(), logSync = new object();
        private static readonly Queue<byte[]> queue = new Queue<byte[]>();
        private static byte[] pendingBuffer;
        private static int pendingCount, syncReaders, feedGeneration;
        private static ManualResetEvent pendingEvent;
        private static string followed;

        static Dongle()
        {
            registers[0x79] = 0x1E;
            for (int i = 0; i < pairing.Length; i++)
            {
                pairing[i] = (byte)((i * 7 + 3) & 0xFF);
            }
            ReadSettings();
        }

        private static void ReadSettings()
        {
            string dongle = Environment.GetEnvironmentVariable("SP6_DONGLE");
            string v = Environment.GetEnvironmentVariable("SP6_DONGLE_VERSION");
            // A path is the receiver plugged in while it exists: create it to attach, delete it to remove.
            Present = dongle != "none" && (string.IsNullOrEmpty(dongle) || File.Exists(dongle));
            feedPath = string.IsNullOrEmpty(dongle) || !Present ? null : dongle;
            ReportLength = Environment.GetEnvironmentVariable("SP6_DONGLE_REPORT") == "11" ? 11 : 33;
            version = string.IsNullOrEmpty(v) ? (byte)0x85 : Convert.ToByte(v, 16);
            wired = (byte)(Environment.GetEnvironmentVariable("SP6_DONGLE_WIRED") == "1" ? 1 : 0);
            logPath = Environment.GetEnvironmentVariable("SP6_DONGLE_LOG");
        }

        /// <summary>A detection (SetupDiGetClassDevs): re-reads the settings, keeps the state.</summary>
        public static void Detect()
        {
            lock (sync)
            {
                bool wasPresent = Present;
                int oldLength = ReportLength;
                ReadSettings();
                if (!wasPresent || oldLength != ReportLength)
                {
                    helloAnswered = false;
                }
                if (points == null)
                {
                    // The margin rectangle of the primary screen: camera units = screen pixels.
                    int w = Screen.PrimaryScreen.Bounds.Width, h = Screen.PrimaryScreen.Bounds.Height;
                    int left = (int)(w * 0.1), top = (int)(h * 0.1), right = (int)(w - w * 0.1), bottom = (int)(h - h * 0.1);
                    int[] xy = { left, top, right, top, left, bottom, right, bottom };
                    points = new byte[16];
                    for (int i = 0; i < 8; i++)
                    {
                        points[2 * i] = (byte)(xy[i] & 0xFF);
                        points[2 * i + 1] = (byte)(xy[i] >> 8);
                    }
                }
                if (opened && feedPath != followed)
                {
                    Follow(feedPath);
                }
            }
        }

        /// <summary>CreateFile: true for the receiver's path; the first open starts the feed.</summary>
        public static bool Open(string path)
        {
            lock (sync)
            {
                if (!Present || !string.Equals(path, DevicePath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                if (!opened || feedPath != followed)
                {
                    Follow(feedPath);
                }
                opened = true;
                return true;
            }
        }

        /// <summary>
        /// ReadFile. With an event: copies a queued report and sets the event (true), or leaves
        /// the read pending (false). Without (null): waits for the next report.
        /// </summary>
        public static bool Read(byte[] buffer, int count, ManualResetEvent ev)
        {
            lock (sync)
            {
                if (ev == null)
                {
                    syncReaders++;
                    while (queue.Count == 0)
                    {
                        Monitor.Wait(sync);
                    }
                    syncReaders--;
                    Copy(queue.Dequeue(), buffer, count);
                    CompletePending();
                    return true;
                }
                pendingBuffer = buffer;
                pendingCount = count;
                pendingEvent = ev;
                CompletePending();
                return pendingBuffer == null;
            }
        }

        /// <summary>An input report for the program: to a waiting read, else to the queue.</summary>
        private static void Deliver(byte[] report)
        {
            lock (sync)
            {
                queue.Enqueue(report);
                Monitor.PulseAll(sync);
                CompletePending();
            }
        }

        private static void CompletePending()
        {
            if (pendingBuffer != null && queue.Count > 0 && syncReaders == 0)
            {
                Copy(queue.Dequeue(), pendingBuffer, pendingCount);
                pendingBuffer = null;
                pendingEvent.Set();
            }
        }

        private static void Copy(byte[] report, byte[] buffer, int count)
        {
            count = Math.Min(count, buffer.Length);
            Array.Clear(buffer, 0, count);
            Array.Copy(report, buffer, Math.Min(count, report.Length));
            Log("read " + Hex(buffer, count));
        }

        /// <summary>Queues the report 00 followed by the given bytes, zero-padded.</summary>
        private static void Reply(params byte[] payload)
        {
            byte[] report = new byte[ReportLength];
            Array.Copy(payload, 0, report, 1, Math.Min(payload.Length, ReportLength - 1));
            Deliver(report);
        }

        /// <summary>WriteFile: logs the report and answers it.</summary>
        public static void Write(byte[] data, int count)
        {
            byte[] r = new byte[Math.Max(count, ReportLength)];
            Array.Copy(data, r, count);
            Log("write " + Hex(r, count));
            bool longLayout = ReportLength == 33;
            lock (sync)
            {
                switch (r[1])
                {
                    case 0x48:
                        Hello(r[2], longLayout);
                        break;
                    case 0x43:
                        if (longLayout)
                        {
                            Array.Copy(r, 2, points, 0, 16);
                            screenId = r[18];
                        }
                        else if (r[2] < 2)
                        {
                            Array.Copy(r, 3, points, r[2] * 8, 8);
                        }
                        else if (r[2] == 2)
                        {
                            screenId = r[3];
                            calibrationFlag = r[4];
                        }
                        break;
                    case 0x57:
                        if (r[2] == 0x57) op = r[3];
                        else if (r[2] == 0x52) Reply(0x57, 0x52, op);
                        break;
                    case 0x67:
                        if (r[2] == 0) registers[r[3]] = r[4];
                        if (r[2] <= 1) Reply(0x67, r[2], r[3], registers[r[3]]);
                        break;
                    case 0x52:
                    case 0x53:
                        Pairing(r, longLayout);
                        break;
                    case 0x4D:
                    case 0xDD:
                        Pointer(r[2] + 256 * r[3], r[4] + 256 * r[5]);
                        break;
                }
            }
        }

        /// <summary>0x48: YES with the stored points, or NO when all are zero.</summary>
        private static void Hello(byte step, bool longLayout)
        {
            bool none = Array.TrueForAll(points, b => b == 0);
            byte[] p = new byte[24];
            if (longLayout)
            {
                if (none)
                {
                    Reply(0x4E, 0, wired, version);
                }
                else
                {
                    p[0] = 0x59;
                    Array.Copy(points, 0, p, 1, 16);
                    p[17] = screenId;
                    p[22] = wired;
                    p[23] = version;
                    Reply(p);
                }
                if (!helloAnswered)
                {
                    helloAnswered = true;
                    Reply(0x57, 0x52, op);
                }
            }
            else if (none)
            {
                Reply(0x4E, PairingReady, wired, version, CmosVersion, registers[0x79], op);
            }
            else if (step < 2)
            {
                p[0] = 0x59;
                p[1] = step;
                Array.Copy(points, step * 8, p, 2, 8);
                Reply(p);
            }
            else if (step == 2)
            {
                Reply(0x59, 2, screenId, registers[0x79], op, calibrationFlag, PairingReady, wired, version, CmosVersion);
            }
        }

        /// <summary>0x52 reads a pairing chunk, 0x53 stores one (wireless only).</summary>
        private static void Pairing(byte[] r, bool longLayout)
        {
            int idx = r[2];
            int size = longLayout ? (idx < 3 ? 30 : idx == 3 ? 22 : 0) : (idx <= 13 ? 8 : 0);
            int at = idx * (longLayout ? 30 : 8);
            if (wired == 1 || size == 0)
            {
                return;
            }
            if (r[1] == 0x52)
            {
                byte[] p = new byte[2 + size];
                p[0] = 0x52;
                p[1] = (byte)idx;
                Array.Copy(pairing, at, p, 2, size);
                Reply(p);
            }
            else
            {
                Array.Copy(r, 3, pairing, at, size);
                Reply(0x53, longLayout ? (byte)0x53 : (byte)idx);
            }
        }

        /// <summary>0x4D/0xDD: the receiver moves the host's pointer (0..32768 scale).</summary>
        private static void Pointer(int x, int y)
        {
            if (x != 0xFFFF || y != 0xFFFF)
            {
                x = (int)((long)x * Screen.PrimaryScreen.Bounds.Width / 32768);
                y = (int)((long)y * Screen.PrimaryScreen.Bounds.Height / 32768);
                X11.Warp(x, y);
                Log("pointer " + x + " " + y);
            }
        }

        /// <summary>Stops following the old feed and follows path (null = none).</summary>
        private static void Follow(string path)
        {
            int generation = ++feedGeneration;
            followed = path;
            if (path != null)
            {
                new Thread(() => Feed(path, generation)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Follows a regular file like tail -f from its start (waiting for it to exist); reads a
        /// FIFO and reopens it when a writer closes it. One report per line.
        /// </summary>
        private static void Feed(string path, int generation)
        {
            StringBuilder line = new StringBuilder();
            while (generation == feedGeneration)
            {
                if (!File.Exists(path))
                {
                    Thread.Sleep(20);
                    continue;
                }
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    while (generation == feedGeneration)
                    {
                        int b = fs.ReadByte();
                        if (b < 0 && fs.CanSeek)
                        {
                            Thread.Sleep(20);
                            continue;
                        }
                        if (b >= 0 && b != '\n')
                        {
                            line.Append((char)b);
                            continue;
                        }
                        FeedLine(line.ToString(), generation); // end of a line, or a FIFO's writer closed it
                        line.Length = 0;
                        if (b < 0)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>"[+pause_ms] XX XX ..."; '#' lines, blank lines and bad lines are skipped.</summary>
        private static void FeedLine(string text, int generation)
        {
            string[] words = text.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            int first = words[0].StartsWith("+") ? 1 : 0;
            byte[] report = new byte[Math.Max(words.Length - first, ReportLength)];
            try
            {
                for (int i = first; i < words.Length; i++)
                {
                    report[i - first] = Convert.ToByte(words[i], 16);
                }
                Thread.Sleep(first == 1 ? int.Parse(words[0].Substring(1)) : 0);
            }
            catch (Exception)
            {
                return;
            }
            if (generation == feedGeneration)
            {
                Deliver(report);
            }
        }

        private static string Hex(byte[] b, int count)
        {
            return BitConverter.ToString(b, 0, count).Replace('-', ' ');
        }

        /// <summary>One line to SP6_DONGLE_LOG (appended), or to standard output.</summary>
        public static void Log(string line)
        {
            lock (logSync)
            {
                if (string.IsNullOrEmpty(logPath))
                {
                    Console.Out.WriteLine(line);
                    Console.Out.Flush();
                }
                else
                {
                    File.AppendAllText(logPath, line + "\n");
                }
            }
        }
    }
}
