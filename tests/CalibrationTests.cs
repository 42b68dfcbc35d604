/*
 * Drives the shared program through manual and automatic calibration by choosing tray entries and
 * feeding pen reports. It then checks the register writes in the receiver log and the warp that
 * maps camera points onto screen targets. Every step takes a log mark first, so assertions only
 * see lines written afterwards. Each calibration also waits for the hello answer that follows its
 * write, so the next step starts from a settled receiver. Tests that change the receiver version
 * or the calibration put them back (version 85, camera points equal to the targets), so later
 * tests see the same state.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SP3connector;
using Xunit;

namespace SP6.Tests
{
    public class CalibrationTests
    {
        /// <summary>
        /// One program instance is shared by every test in the class, so state left by one test is
        /// what the next one sees.
        /// </summary>
        private readonly Sp6Program program = Sp6Program.Instance;

        /// <summary>
        /// Starts a manual calibration from the tray, taps the four targets, and waits for the
        /// receiver's answer to the hello that follows; returns the calibration written.
        /// </summary>
        private string Calibrate(params int[] points)
        {
            return Calibrate("Menu_Calibration", points);
        }

        /// <summary>
        /// points must hold at least eight values, x then y for each of the four targets; fewer
        /// throw an index error and extras are ignored.
        /// </summary>
        private string Calibrate(string menu, params int[] points)
        {
            // The mark is taken before the menu is chosen, so Written finds this calibration's
            // write and not an earlier one.
            int mark = program.Mark();
            program.Choose(menu);
            // Each target gets two reports at the same point, one prefixed +600 and one +15, in
            // the order the caller passes the points.
            for (int i = 0; i < 4; i++)
                program.Feed("+600 " + Sp6Program.Pen(points[2 * i], points[2 * i + 1]), "+15 " + Sp6Program.Pen(points[2 * i], points[2 * i + 1]));
            return Written(mark);
        }

        /// <summary>The calibration written after the mark, once the hello that follows it is answered.</summary>
        private string Written(int mark)
        {
            // Returns the first write 00 43 line after the mark, waiting up to 8000 for it.
            string written = program.WaitLog(mark, "write 00 43", 8000);
            // Then waits until a read 00 59 line appears after that write, so a caller never
            // continues while the follow-up hello is still in flight.
            Sp6Program.Wait(() => program.Log().Skip(mark).SkipWhile(l => !l.StartsWith("write 00 43")).Any(l => l.StartsWith("read 00 59")), "the hello after the calibration");
            return written;
        }

        private PointF Warp(float x, float y)
        {
            float outX = 0f, outY = 0f;
            // warp fills its two ref outputs inside program.Ui; only the two floats are used
            // afterwards.
            program.Ui(() => program.Get<Warper>("warper").warp(x, y, ref outX, ref outY));
            return new PointF(outX, outY);
        }

        [Fact]
        public void ManualCalibration_WritesTheCameraPoints_AndMapsThemOntoTheTargets()
        {
            int mark = program.Mark();
            // For taps at 400,200 / 1500,200 / 300,800 / 1600,800 the written calibration must
            // begin with exactly this byte prefix.
            Assert.StartsWith("write 00 43 90 01 C8 00 DC 05 C8 00 2C 01 20 03 40 06 20 03 05 00 00 00 05", Calibrate(400, 200, 1500, 200, 300, 800, 1600, 800));
            // A completed calibration posts message 1130 then 1131 to LightPenIII and no other
            // message, and sends exactly one write 00 52 00.
            Assert.Equal(new[] { "message LightPenIII 1130 0 0", "message LightPenIII 1131 0 0" }, program.LogSince(mark, "message"));
            Assert.Single(program.LogSince(mark, "write 00 52 00"));

            // Each camera point i must warp onto targets[i] to two decimals.
            PointF[] targets = { new PointF(192, 108), new PointF(1728, 108), new PointF(192, 972), new PointF(1728, 972) };
            PointF[] camera = { new PointF(400, 200), new PointF(1500, 200), new PointF(300, 800), new PointF(1600, 800) };
            for (int i = 0; i < 4; i++)
            {
                PointF screen = Warp(camera[i].X, camera[i].Y);
                Assert.Equal(targets[i].X, screen.X, 2);
                Assert.Equal(targets[i].Y, screen.Y, 2);
            }
            // 900,200 lies on the camera segment between the two top points, so it must land on
            // the top target row, y 108.
            Assert.Equal(108f, Warp(900, 200).Y, 2);
            // 950,500 is the mean of the four camera points; it must map to y 576, not the 540
            // halfway between the target rows, so the mapping is checked beyond a plain average of
            // the corners.
            Assert.Equal(576f, Warp(950, 500).Y, 2);

            // Camera points 5 px below the targets make a pen at camera y 0 land 5 px above the
            // top target row.
            Calibrate(192, 113, 1728, 113, 192, 977, 1728, 977);
            mark = program.Mark();
            // One +200 report and five +15 reports at 960,0 form the stroke; the wait expects five
            // pointer reports from these six lines.
            program.Feed(new[] { "+200 " + Sp6Program.Pen(960, 0) }.Concat(Enumerable.Repeat("+15 " + Sp6Program.Pen(960, 0), 5)).ToArray());
            Sp6Program.Wait(() => program.PointerReports(mark).Count == 5, "the stroke 5 px above the screen");
            // Every report of that stroke above the screen must carry 1E 00 at characters 6 to 10.
            Assert.All(program.PointerReports(mark), p => Assert.Equal("1E 00", p.Substring(6, 5)));

            // Calibrating with camera points equal to the targets leaves the centre 960,540 mapped
            // onto itself, the state the other tests rely on.
            Assert.StartsWith("write 00 43 C0 00 6C 00 C0 06 6C 00 C0 00 CC 03 C0 06 CC 03", Calibrate(192, 108, 1728, 108, 192, 972, 1728, 972));
            Assert.Equal(960f, Warp(960, 540).X, 2);
        }

        [Fact]
        public void Escape_StopsTheCalibration_WithoutWritingIt()
        {
            int mark = program.Mark();
            program.Choose("Menu_Calibration");
            program.Feed("+300 " + Sp6Program.Pen(400, 200), "+600 " + Sp6Program.Pen(1500, 200));
            // State 2 is reached after the two taps, so Escape arrives in the middle of the
            // calibration.
            Sp6Program.Wait(() => program.Get<int>("ManualCalibrationState") == 2, "two taps");
            program.Raise(program.Get<Form>("ManualCalibrationForm"), "OnKeyDown", new KeyEventArgs(Keys.Escape));
            Assert.Contains("--- Calibration Stop ---", program.Lines("listBox2"));
            // No calibration write may follow the mark; the last message is 1131, as after a
            // finished calibration, and the centre still maps to itself, so the earlier
            // calibration stays in force.
            Assert.Empty(program.LogSince(mark, "write 00 43"));
            Assert.Equal("message LightPenIII 1131 0 0", program.LogSince(mark, "message").Last());
            Assert.Equal(960f, Warp(960, 540).X, 2);
        }

        /// <summary>
        /// Re-detects the receiver with another version byte. The first Reload reads the version;
        /// the second unlocks the calibration entry that this version shows.
        /// </summary>
        private void Receiver_Version(string version)
        {
            Environment.SetEnvironmentVariable("SP6_DONGLE_VERSION", version);
            program.Click("bn_clear");
            program.Click("btn_reload");
            // version needs at least two characters; "96" must show as "Version. 9.6" in listBox2.
            Sp6Program.Wait(() => program.Lines("listBox2").Contains("SP6 USB Dongle, Version. " + version[0] + "." + version[1]), "the receiver's version");
            int mark = program.Mark();
            // Waiting for this reload's hello keeps the caller from choosing a menu entry before
            // the reload finishes.
            program.Click("btn_reload");
            program.WaitLog(mark, "read 00 59");
            program.Click("bn_clear");
        }

        [Fact]
        public void AutoCalibration_FindsTheSpots_AndWritesTheirCameraPoints()
        {
            Receiver_Version("96");
            int mark = program.Mark();
            program.Choose("Menu_Calibration_Auto");
            // Characters from 15 on are the register and value pair, e.g. "write 00 67 00 75 07"
            // gives "75 07"; auto calibration must write these nine in this order.
            Assert.Equal(new[] { "75 07", "76 07", "77 03", "AC 0F", "79 14", "74 2A", "84 44", "85 01", "93 01" },
                program.LogSince(mark, "write 00 67 00").Select(l => l.Substring(15, 5)));
            program.WaitLog(mark, "write 00 55 01 00");
            program.Click("bn_clear");
            // 45 reports at the first camera point move the state to 5, where the other three
            // targets are awaited.
            program.Feed(Enumerable.Repeat("+10 " + Sp6Program.Pen(400, 200), 45).ToArray());
            Sp6Program.Wait(() => program.Get<int>("AutoCalibrationState") == 5, "the three other targets");
            program.Click("bn_clear");
            // 25 raw reports whose bytes after 00 50 repeat the tail of the expected write prefix
            // finish the search, and the write must match the manual test's prefix.
            program.Feed(Enumerable.Repeat("+10 00 50 DC 05 C8 00 2C 01 20 03 40 06 20 03 FF FF FF FF", 25).ToArray());
            Assert.StartsWith("write 00 43 90 01 C8 00 DC 05 C8 00 2C 01 20 03 40 06 20 03 05", Written(mark));
            Assert.Single(program.LogSince(mark, "write 00 55 00 00"));
            // defaults collects the register pairs written after the calibration write; all nine
            // must arrive before they are compared.
            Func<string[]> defaults = () => program.Log().Skip(mark).SkipWhile(l => !l.StartsWith("write 00 43")).Where(l => l.StartsWith("write 00 67 00")).Select(l => l.Substring(15, 5)).ToArray();
            Sp6Program.Wait(() => defaults().Length == 9, "the default camera registers", 8000);
            // Characters 17 and 18 of the first read 00 67 01 79 line are the value read back for
            // register 79; the restored defaults must put that value back in place of the 14
            // written for the search.
            string noise = program.LogSince(mark, "read 00 67 01 79").First().Substring(17, 2);
            Assert.Equal(new[] { "75 07", "76 07", "77 03", "AC 0F", "79 " + noise, "74 2A", "84 44", "85 01", "93 01" }, defaults());

            // A manual recalibration and version 85 restore the state later tests expect, such as
            // the About dialog's 8.5.
            Calibrate("Menu_Calibration_Manual", 192, 108, 1728, 108, 192, 972, 1728, 972);
            Receiver_Version("85");
        }

        [Fact]
        public void AutoCalibration_StoppedWithEscape_ShowsTheToolbar_AndAManualOneStillCompletes()
        {
            Receiver_Version("96");
            int mark = program.Mark();
            program.Choose("Menu_Calibration_Auto");
            program.WaitLog(mark, "write 00 55 01 00");
            // Escape on the search form must end with message 1131, as a manual stop does.
            program.Raise(program.Get<Form>("nRF_AutoCalibration_Form"), "OnKeyDown", new KeyEventArgs(Keys.Escape));
            Assert.Equal("message LightPenIII 1131 0 0", program.LogSince(mark, "message").Last());

            // A manual calibration afterwards must still reach its write and hello, and the main
            // form must still be alive.
            Calibrate("Menu_Calibration_Manual", 192, 108, 1728, 108, 192, 972, 1728, 972);
            Receiver_Version("85");
            Assert.True(program.Ui(() => program.Form.IsHandleCreated && !program.Form.IsDisposed));
        }
    }
}
