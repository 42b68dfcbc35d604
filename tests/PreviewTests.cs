/*
 * Opens the position preview and feeds a pen stroke at each of four camera corners, then checks
 * the red points recorded. It then checks that the Up key writes register 79 once, within range,
 * and that Escape hides the preview and brings back the hello.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SP6.Tests
{
    public class PreviewTests
    {
        private readonly Sp6Program program = Sp6Program.Instance;

        [Fact]
        public void PreviewPosition_MarksTheFourCorners_TheArrowsSetTheNoise_AndEscapeReconnects()
        {
            program.Click("bn_Pre_Window");
            Form preview = program.Get<Form>("nRF_PreviewPosition_Form");
            Assert.True(program.Ui(() => preview.Visible));
            // Each corner gets one +700 report, then seven +15 reports at the same point.
            foreach (int[] corner in new[] { new[] { 0, 0 }, new[] { 1410, 0 }, new[] { 0, 870 }, new[] { 1410, 870 } })
                program.Feed(new[] { "+700 " + Sp6Program.Pen(corner[0], corner[1]) }.Concat(Enumerable.Repeat("+15 " + Sp6Program.Pen(corner[0], corner[1]), 7)).ToArray());
            Sp6Program.Wait(() => program.Get<int>("PrePosition_index") >= 4, "the four corners", 3000);
            int[] x = program.Get<int[]>("Red_PointX"), y = program.Get<int[]>("Red_PointY");
            // Sorting the "x,y" strings compares the four points as a set, whatever order the
            // corners were stored in.
            Assert.Equal(new[] { "1313,322", "1313,758", "607,322", "607,758" }, Enumerable.Range(0, 4).Select(i => x[i] + "," + y[i]).OrderBy(p => p));

            int mark = program.Mark();
            program.Raise(preview, "OnKeyDown", new KeyEventArgs(Keys.Up));
            // Characters 18 and 19 are the value byte of "write 00 67 00 79 XX"; it must lie
            // between 0x1C and 0x20.
            string noise = program.WaitLog(mark, "write 00 67 00 79").Substring(18, 2);
            Assert.InRange(Convert.ToInt32(noise, 16), 0x1C, 0x20);
            // Once the follow-up write 00 67 01 79 is seen, exactly one value write must have been
            // sent for the key press.
            program.WaitLog(mark, "write 00 67 01 79");
            Assert.Single(program.LogSince(mark, "write 00 67 00 79"));

            mark = program.Mark();
            program.Raise(preview, "OnKeyDown", new KeyEventArgs(Keys.Escape));
            Assert.False(program.Ui(() => preview.Visible));
            program.WaitLog(mark, "read 00 59");
            program.Call("Menu_Status", 3);
        }
    }
}
