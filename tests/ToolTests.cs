/*
 * Exercises the main window's tool buttons against the simulated receiver. They read the pairing
 * data back into the bin file, restore a chosen file from the file list and show the stray-light
 * notice. Others set the gain register, run the object-mode buttons, clear the log, set the model
 * boxes, edit the start-with-Windows entry and launch LightPenIII. Each test marks the log before
 * acting and asserts on the lines written after it. Tests that change a setting set it back, so
 * the shared instance stays usable.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using SP3connector;
using Xunit;

namespace SP6.Tests
{
    public class ToolTests
    {
        private readonly Sp6Program program = Sp6Program.Instance;

        /// <summary>
        /// Drops the leading "read " and the three bytes after it, then parses up to count hex
        /// bytes; "read 00 52 00 AA BB" gives AA, BB, and fewer remaining bytes give a shorter
        /// array.
        /// </summary>
        private static byte[] Payload(string read, int count)
        {
            return read.Substring(5).Split(' ').Skip(3).Take(count).Select(b => Convert.ToByte(b, 16)).ToArray();
        }

        [Fact]
        public void RetrievePairing_SavesTheReceiversDataToTheBinFile()
        {
            // The bin file is first filled with 400 bytes of EE, so any byte the read-back does
            // not write would show.
            Directory.CreateDirectory(Path.GetDirectoryName(Sp6Program.BinFile));
            File.WriteAllBytes(Sp6Program.BinFile, Enumerable.Repeat((byte)0xEE, 400).ToArray());
            int mark = program.Mark();
            program.Click("bn_WriteRetrievePairingCode");
            program.WaitLog(mark, "write 00 52 04");
            Sp6Program.Wait(() => program.LogSince(mark, "read 00 59").Any(), "the hello after the read-back");
            // The first three read 00 52 answers give 30 payload bytes each and any later ones 22;
            // with four answers that is 3 × 30 + 22 = 112 bytes.
            byte[] expected = program.LogSince(mark, "read 00 52").Select((l, i) => Payload(l, i < 3 ? 30 : 22)).SelectMany(b => b).ToArray();
            Assert.Equal(expected, File.ReadAllBytes(Sp6Program.BinFile).Take(112).ToArray());
            // The file must now be 180 bytes long, not the 400 it held before.
            Assert.Equal(180, File.ReadAllBytes(Sp6Program.BinFile).Length);
        }

        [Fact]
        public void FileList_RestoresTheChosenFile_OrSaysItFailed()
        {
            program.Settle();
            byte[] bin = Sp6Program.WriteBin();
            DataGridView grid = program.Get<DataGridView>("dataGridView1");
            Sp6Program.Key("ctrl+F11");
            Sp6Program.Wait(() => program.Ui(() => grid.Rows.Count > 0), "the file list");
            // The row is found by its first cell, so the test does not depend on the list's order.
            int row = program.Ui(() => grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "SP6_Wireless").Index);

            int mark = program.Mark();
            program.Ui(() => grid.CurrentCell = grid.Rows[row].Cells[0]);
            program.Raise(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, row));
            // "write 00 53 00" is 14 characters and 30 bytes as " XX" add 90, so the comparison
            // covers exactly the first 30 bytes of the bin file.
            Assert.Equal("write 00 53 00 " + string.Join(" ", bin.Take(30).Select(b => b.ToString("X2"))), program.WaitLog(mark, "write 00 53 00").Substring(0, 14 + 90));
            // After the pairing write the same calibration as camera points equal to targets is
            // written and the window hides; every completion notice must carry the Done text.
            Assert.StartsWith("write 00 43 C0 00 6C 00 C0 06 6C 00 C0 00 CC 03 C0 06 CC 03 05", program.WaitLog(mark, "write 00 43", 8000));
            Sp6Program.Wait(() => program.Ui(() => !program.Form.Visible), "the list closed after the restore", 8000);
            foreach (StoreForm done in program.Ui(() => Application.OpenForms.OfType<StoreForm>().ToList()))
            {
                Assert.Contains(Sp6Program.Text("Label_StorePairingData_Done"), program.Ui(() => done.Controls.Cast<Control>().Select(c => c.Text).ToList()));
                program.Ui(() => done.Close());
            }

            File.Delete(Sp6Program.BinFile);
            // With the bin file gone, the failure notice must already be open when the
            // double-click returns, since First is taken without waiting.
            program.Raise(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, row));
            StoreForm failed = program.Ui(() => Application.OpenForms.OfType<StoreForm>().First());
            Assert.Contains(Sp6Program.Text("Label_StorePairingData_Fail"), program.Ui(() => failed.Controls.Cast<Control>().Select(c => c.Text).ToList()));
            program.Ui(() => failed.Close());
        }

        [Fact]
        public void StrayLight_OpensTheNotice_ShowsTheSpot_AndOkReconnects()
        {
            program.Feed("00 73");
            // Report 00 73 must open exactly one notice; Single fails if none or several are open.
            PreviewForm preview = program.Ui(() => Application.OpenForms.OfType<PreviewForm>().Single());
            program.Feed(Sp6Program.Pen(705, 435));
            // The image is copied on the UI thread; pixel 353,218, about half the fed point
            // 705,435, must be white while 300,300 stays black.
            Bitmap image = program.Ui(() => new Bitmap(preview.pictureBox1.Image));
            Assert.Equal(Color.White.ToArgb(), image.GetPixel(353, 218).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), image.GetPixel(300, 300).ToArgb());

            int mark = program.Mark();
            // Pressing OK must close the notice, enable the tray menu again, bring a hello and
            // re-enable calibration.
            program.Ui(() => preview.Msg_Detect.PerformClick());
            Assert.False(program.Ui(() => Application.OpenForms.OfType<PreviewForm>().Any()));
            Assert.True(program.Ui(() => program.Get<ContextMenuStrip>("contextMenuStrip1").Enabled));
            program.WaitLog(mark, "read 00 59");
            Assert.True(program.Ui(() => program.Get<ToolStripMenuItem>("Menu_Calibration").Enabled));
        }

        [Fact]
        public void GainRegister_IsWrittenAndReadBack()
        {
            program.Ui(() =>
            {
                program.Get<NumericUpDown>("num_Gain_Addr").Value = 0x79;
                program.Get<RadioButton>("radio_GainWrite").Checked = true;
                program.Get<NumericUpDown>("num_Gain_Data").Value = 0x1F;
            });
            int mark = program.Mark();
            program.Click("bn_Gain_Exe");
            // One press writes the value, then sends write 00 67 01 79 00; the first 20 characters
            // cover command, register and value.
            Assert.Equal(new[] { "write 00 67 00 79 1F", "write 00 67 01 79 00" }, program.LogSince(mark, "write 00 67").Select(l => l.Substring(0, 20)));
            Sp6Program.Wait(() => program.Lines("listBox2").Contains("Value(Hex) : 0x1f   (31)"), "the register shown");

            // After executing, the form switches back to read; writing 0x1E next leaves register
            // 79 at that value for later tests.
            Assert.True(program.Ui(() => program.Get<RadioButton>("radio_GainRead").Checked));
            program.Ui(() => program.Get<RadioButton>("radio_GainWrite").Checked = true);
            program.Ui(() => program.Get<NumericUpDown>("num_Gain_Data").Value = 0x1E);
            program.Click("bn_Gain_Exe");
            Sp6Program.Wait(() => program.Lines("listBox2").Contains("Value(Hex) : 0x1e   (30)"), "the register back");
        }

        [Fact]
        public void ObjectModeButtons_CloseTheShutter_AndListTheProcesses()
        {
            int mark = program.Mark();
            program.Click("bn_TwoObjectMode");
            // The first write 00 55 after the two-object button must carry 00 00.
            Assert.StartsWith("write 00 55 00 00", program.WaitLog(mark, "write 00 55"));
            // Clearing the list first means the process id must come from the list the one-object
            // button builds; column 1 holds process ids.
            program.Ui(() => program.Get<ListView>("listView1").Items.Clear());
            program.Click("bn_OneObjectMode");
            Assert.Contains(System.Diagnostics.Process.GetCurrentProcess().Id.ToString(), program.Ui(() => program.Get<ListView>("listView1").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList()));
        }

        [Fact]
        public void Clear_EmptiesTheLogAndTheProgress()
        {
            // Setting the bar first gives Clear something to reset; the label must then read "0
            // %".
            program.Ui(() => program.Get<ProgressBar>("progressBar1").Value = 10);
            program.Click("bn_clear");
            Assert.Empty(program.Lines("listBox2"));
            Assert.Equal("0 %", program.Ui(() => program.Get<Label>("label_ProgressBarData").Text));
        }

        [Fact]
        public void ModelBoxes_SetTheModelBits_TheTitleAndTheMenu()
        {
            int mark = program.Mark();
            program.Ui(() => program.Get<CheckBox>("checkBox_model_Lorvolin").Checked = true);
            // The byte after 57 57 follows the boxes: 40 with Lorvolin, 50 with IK2 added, 20 with
            // Jaltavel alone and 00 with none.
            Assert.StartsWith("write 00 57 57 40", program.LogSince(mark, "write 00 57 57").Last());
            Assert.Equal("SPdriver6", program.Ui(() => program.Get<NotifyIcon>("notifyIcon1").Text));
            program.Ui(() => program.Get<CheckBox>("checkBox_model_IK2").Checked = true);
            Assert.StartsWith("write 00 57 57 50", program.LogSince(mark, "write 00 57 57").Last());
            Assert.True(program.Ui(() => program.Get<ToolStripMenuItem>("Menu_PreviewPosition").Available));

            program.Ui(() => program.Get<CheckBox>("checkBox_model_IK2").Checked = false);
            program.Ui(() => program.Get<CheckBox>("checkBox_model_Jaltavel").Checked = true);
            // Checking Jaltavel unchecks Lorvolin and turns the tray text back to SP6 Driver.
            Assert.False(program.Ui(() => program.Get<CheckBox>("checkBox_model_Lorvolin").Checked));
            Assert.StartsWith("write 00 57 57 20", program.LogSince(mark, "write 00 57 57").Last());
            Assert.Equal("SP6 Driver", program.Ui(() => program.Get<NotifyIcon>("notifyIcon1").Text));
            program.Ui(() => program.Get<CheckBox>("checkBox_model_Jaltavel").Checked = false);
            Assert.StartsWith("write 00 57 57 00", program.LogSince(mark, "write 00 57 57").Last());
        }

        [Fact]
        public void StartWithWindows_AddsAndRemovesTheRunEntry()
        {
            const string Run = @"Software\Microsoft\Windows\CurrentVersion\Run";
            CheckBox startUp = program.Get<CheckBox>("StartUp");
            // Each raised click toggles the box; the first adds the Run value holding the
            // executable path, and the second removes it.
            program.Raise(startUp, "OnClick", EventArgs.Empty);
            Assert.True(program.Ui(() => startUp.Checked));
            Assert.Equal(Application.ExecutablePath, Registry.CurrentUser.OpenSubKey(Run).GetValue("SP6 Driver"));
            program.Raise(startUp, "OnClick", EventArgs.Empty);
            Assert.Null(Registry.CurrentUser.OpenSubKey(Run).GetValue("SP6 Driver"));
        }

        [Fact]
        public void LightPenIII_IsStartedFromTheWorkingFolder()
        {
            string exe = Path.Combine(Directory.GetCurrentDirectory(), "LightPenIII.exe");
            string started = Path.Combine(program.Folder, "lightpen-started");
            // A shell script named LightPenIII.exe in the current directory touches a marker file,
            // so the marker appearing shows that file was started.
            File.WriteAllText(exe, "#!/bin/sh\ntouch '" + started + "'\n");
            // The script must be executable before the click.
            System.Diagnostics.Process.Start("chmod", "+x '" + exe + "'").WaitForExit();
            program.Click("ExecuteLightPenIII");
            Sp6Program.Wait(() => File.Exists(started), "LightPenIII started");
            File.Delete(exe);
        }
    }
}
