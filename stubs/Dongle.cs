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
        private const byte CmosVersion = 0x21;

        // Settings, read again at each detection.
        public static bool Present;
        public static int ReportLength = 33;
        private static byte version = 0x85;
        private static bool wired;
        private static string feedPath, logPath;

        // What the receiver keeps across re-detection.
        private static ushort[] points; // X0,Y0,X1,Y1,X2,Y2,X3,Y3 in camera units
        private static byte screenId = 5, calibrationFlag, op;
        private static readonly byte[] registers = new byte[256];
        private static readonly byte[] pairing = new byte[112];
        private static bool helloAnswered;

        // Reads, events and the feed.
        private static readonly object sync = new object(), logSync = new object();
        private static readonly Queue<byte[]> queue = new Queue<byte[]>();
        private static byte[] pendingBuffer;
        private static int pendingCount, syncReaders;
        private static IntPtr pendingEvent;
        private static readonly Dictionary<IntPtr, ManualResetEvent> events = new Dictionary<IntPtr, ManualResetEvent>();
        private static int nextEvent = 0x7000, feedGeneration;
        private static bool opened;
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
            Present = dongle != "none";
            feedPath = string.IsNullOrEmpty(dongle) || dongle == "none" ? null : dongle;
            ReportLength = Environment.GetEnvironmentVariable("SP6_DONGLE_REPORT") == "11" ? 11 : 33;
            version = string.IsNullOrEmpty(v) ? (byte)0x85 : Convert.ToByte(v, 16);
            wired = Environment.GetEnvironmentVariable("SP6_DONGLE_WIRED") == "1";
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
                    int mx = (int)(w * 0.1), my = (int)(h * 0.1), rx = (int)(w - w * 0.1), by = (int)(h - h * 0.1);
                    points = new ushort[] { (ushort)mx, (ushort)my, (ushort)rx, (ushort)my, (ushort)mx, (ushort)by, (ushort)rx, (ushort)by };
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

        public static IntPtr CreateEvent(bool initialState)
        {
            lock (sync)
            {
                IntPtr key = new IntPtr(nextEvent++);
                events[key] = new ManualResetEvent(initialState);
                return key;
            }
        }

        public static ManualResetEvent Event(IntPtr key)
        {
            lock (sync)
            {
                return events[key];
            }
        }

        /// <summary>
        /// ReadFile. With an event: copies a queued report and returns true, or leaves the read
        /// pending and returns false. Without: waits for the next report.
        /// </summary>
        public static bool Read(byte[] buffer, int count, IntPtr ev)
        {
            lock (sync)
            {
                if (ev == IntPtr.Zero)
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
                if (queue.Count == 0)
                {
                    return false;
                }
                CompletePending();
                return true;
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
            if (pendingBuffer == null || queue.Count == 0 || syncReaders > 0)
            {
                return;
            }
            Copy(queue.Dequeue(), pendingBuffer, pendingCount);
            pendingBuffer = null;
            events[pendingEvent].Set();
        }

        private static void Copy(byte[] report, byte[] buffer, int count)
        {
            count = Math.Min(count, buffer.Length);
            for (int i = 0; i < count; i++)
            {
                buffer[i] = i < report.Length ? report[i] : (byte)0;
            }
            Log("read " + Hex(buffer, count));
        }

        private static void Reply(params byte[] payload)
        {
            byte[] report = new byte[ReportLength];
            Array.Copy(payload, 0, report, 1, Math.Min(payload.Length, ReportLength - 1));
            Deliver(report);
        }

        /// <summary>WriteFile: zero-pads the report, logs it and answers it.</summary>
        public static void Write(byte[] data, int count)
        {
            byte[] r = new byte[Math.Max(count, ReportLength)];
            Array.Copy(data, r, Math.Min(count, data.Length));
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
                            for (int i = 0; i < 8; i++) points[i] = U16(r, 2 + 2 * i);
                            screenId = r[18];
                        }
                        else if (r[2] < 2)
                        {
                            for (int i = 0; i < 4; i++) points[r[2] * 4 + i] = U16(r, 3 + 2 * i);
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
                        Pointer(r);
                        break;
                }
            }
        }

        private static void Hello(byte step, bool longLayout)
        {
            byte w = (byte)(wired ? 1 : 0);
            bool none = Array.TrueForAll(points, p => p == 0);
            if (longLayout)
            {
                if (none)
                {
                    Reply(0x4E, 0, w, version);
                }
                else
                {
                    byte[] p = new byte[24];
                    p[0] = 0x59;
                    PutPoints(p, 1, 0, 8);
                    p[17] = screenId;
                    p[22] = w;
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
                Reply(0x4E, 0x59, w, version, CmosVersion, registers[0x79], op);
            }
            else if (step < 2)
            {
                byte[] p = new byte[10];
                p[0] = 0x59;
                p[1] = step;
                PutPoints(p, 2, step * 4, 4);
                Reply(p);
            }
            else if (step == 2)
            {
                Reply(0x59, 2, screenId, registers[0x79], op, calibrationFlag, 0x59, w, version, CmosVersion);
            }
        }

        /// <summary>0x52 reads a pairing chunk, 0x53 stores one (wireless only).</summary>
        private static void Pairing(byte[] r, bool longLayout)
        {
            int idx = r[2];
            int size = longLayout ? (idx < 3 ? 30 : idx == 3 ? 22 : 0) : (idx <= 13 ? 8 : 0);
            int at = idx * (longLayout ? 30 : 8);
            if (wired || size == 0)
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
        private static void Pointer(byte[] r)
        {
            int x = U16(r, 2), y = U16(r, 4);
            if (x == 0xFFFF && y == 0xFFFF)
            {
                return;
            }
            x = (int)((long)x * Screen.PrimaryScreen.Bounds.Width / 32768);
            y = (int)((long)y * Screen.PrimaryScreen.Bounds.Height / 32768);
            X11.Warp(x, y);
            Log("pointer " + x + " " + y);
        }

        private static void PutPoints(byte[] p, int at, int first, int n)
        {
            for (int i = 0; i < n; i++)
            {
                p[at + 2 * i] = (byte)(points[first + i] & 0xFF);
                p[at + 2 * i + 1] = (byte)(points[first + i] >> 8);
            }
        }

        private static ushort U16(byte[] b, int i)
        {
            return (ushort)(b[i] + 256 * b[i + 1]);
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
        /// Follows a regular file like tail -f from its start; reads a FIFO and reopens it when
        /// a writer closes it. One report per line.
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
                        if (b < 0 && !fs.CanSeek)
                        {
                            FeedLine(line.ToString(), generation); // the writer closed the FIFO
                            line.Length = 0;
                            break;
                        }
                        if (b < 0)
                        {
                            Thread.Sleep(20);
                        }
                        else if (b != '\n')
                        {
                            line.Append((char)b);
                        }
                        else
                        {
                            FeedLine(line.ToString(), generation);
                            line.Length = 0;
                        }
                    }
                }
            }
        }

        private static void FeedLine(string text, int generation)
        {
            string[] words = text.Trim().Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            int first = words[0].StartsWith("+") ? 1 : 0;
            List<byte> report = new List<byte>();
            try
            {
                for (int i = first; i < words.Length; i++)
                {
                    report.Add(Convert.ToByte(words[i], 16));
                }
                Thread.Sleep(first == 1 ? int.Parse(words[0].Substring(1)) : 0);
            }
            catch (Exception)
            {
                return; // not a report line: skipped, so a typo does not end the feed
            }
            while (report.Count < ReportLength)
            {
                report.Add(0);
            }
            if (generation == feedGeneration)
            {
                Deliver(report.ToArray());
            }
        }

        private static string Hex(byte[] b, int count)
        {
            StringBuilder s = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                s.Append(i == 0 ? "" : " ").Append(b[i].ToString("X2"));
            }
            return s.ToString();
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
