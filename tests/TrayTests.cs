/*
 * Checks the program's tray behaviour from start-up: the first hello and the online state, the
 * tray click and the About dialog. It also covers losing and regaining the receiver, and the
 * hotkeys that show the window, list the saved files and restore pairing data. The last test
 * checks how the resource language is chosen. Tests that remove the feed file or the bin file, or
 * set the wired flag, put things back and wait for a hello, so the next test finds the receiver
 * online.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using SP3connector;
using Xunit;

namespace SP6.Tests
{
    public class TrayTests
    {
        private readonly Sp6Program program = Sp6Program.Instance;

        [Fact]
        public void StartUp_FindsTheReceiver_LoadsItsCalibration_AndWaitsInTheTray()
        {
            // The very first write in the log must be the hello with its 26 trailing zero bytes.
            Assert.Equal("write 00 48 00 65 6C 6C 6F" + string.Concat(Enumerable.Repeat(" 00", 26)), program.Log().First(l => l.StartsWith("write")));
            Assert.True(program.Get<bool>("USB_Device_OnLine_Is"));
            Assert.Equal(5, program.Get<int>("DualScreen_ID_Main"));
            Assert.True(program.Ui(() => program.Get<NotifyIcon>("notifyIcon1").Visible));
            Assert.True(program.Ui(() => program.Get<ContextMenuStrip>("contextMenuStrip1").Items.Count) > 0);
        }

        [Fact]
        public void TrayClick_OpensTheMenuAndSaysHello()
        {
            int mark = program.Mark();
            // The click is raised directly on the icon; the menu must show, a hello go out and the
            // process list fill, and the menu is closed again for the other tests.
            program.Raise(program.Get<NotifyIcon>("notifyIcon1"), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            ContextMenuStrip menu = program.Get<ContextMenuStrip>("contextMenuStrip1");
            Assert.True(program.Ui(() => menu.Visible));
            program.WaitLog(mark, "write 00 48 00 65 6C 6C 6F");
            Assert.True(program.Ui(() => program.Get<ListView>("listView1").Items.Count) > 0);
            program.Ui(() => menu.Close());
        }

        [Fact]
        public void About_ShowsTheVersions_AndGivesTheMenuBack()
        {
            // While About is open the tray menu is disabled; it returns only after the dialog
            // closes, hence the wait.
            About_Dlg about = program.Open<About_Dlg>(() => program.Get<ToolStripMenuItem>("Menu_About").PerformClick());
            Assert.False(program.Ui(() => program.Get<ContextMenuStrip>("contextMenuStrip1").Enabled));
            List<string> lines = program.Ui(() => about.Controls.Cast<Control>().Select(c => c.Text).ToList());
            // Controls are read in order as title, program version and receiver version; 8.5
            // matches the receiver version other tests restore.
            Assert.Equal("SP6 Driver", lines[0]);
            Assert.StartsWith("Version. 6.10.2", lines[1]);
            Assert.Contains("SP6 USB Dongle, Version. 8.5", lines[2]);
            program.Ui(() => about.Close());
            Sp6Program.Wait(() => program.Ui(() => program.Get<ContextMenuStrip>("contextMenuStrip1").Enabled), "the menu back");
        }

        [Fact]
        public void NoReceiver_ShowsOffLine_AndLocksTheMenu_UntilReload()
        {
            program.Settle();
            // Without the feed file a reload finds no device: the list is empty, the flag drops
            // and calibration is locked.
            File.Delete(program.FeedFile);
            program.Click("btn_reload");
            Assert.Equal(0, program.Ui(() => program.Get<ComboBox>("VID_List").Items.Count));
            Assert.False(program.Get<bool>("USB_Device_OnLine_Is"));
            Assert.False(program.Ui(() => program.Get<ToolStripMenuItem>("Menu_Calibration").Enabled));

            // An empty feed file makes the receiver available again, and the hello confirms it.
            File.WriteAllText(program.FeedFile, "");
            int mark = program.Mark();
            program.Click("btn_reload");
            program.WaitLog(mark, "read 00 59");
            Assert.True(program.Get<bool>("USB_Device_OnLine_Is"));
            Assert.True(program.Ui(() => program.Get<ToolStripMenuItem>("Menu_Calibration").Enabled));
        }

        [Fact]
        public void HotKeys_ShowTheWindow_TheFileList_AndTheRestore()
        {
            program.Settle();
            Sp6Program.WriteBin();

            // ctrl+6 shows the window titled SP6, ctrl+F11 lists the bin files, and the exit
            // button hides the form again.
            Sp6Program.Key("ctrl+6");
            Sp6Program.Wait(() => program.Ui(() => program.Form.Visible && program.Form.Text == "SP6"), "the SP6 window");

            Sp6Program.Key("ctrl+F11");
            Sp6Program.Wait(() => program.Ui(() => program.Get<DataGridView>("dataGridView1").Rows.Count > 0), "the file list");
            Assert.Contains("SP6_Wireless", program.Ui(() => program.Get<DataGridView>("dataGridView1").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).ToList()));
            program.Click("bn_FileName_List_Exit");
            Assert.False(program.Ui(() => program.Form.Visible));

            int mark = program.Mark();
            // ctrl+F10 restores pairing data: the title shows the retrieving text, the calibration
            // is written and the window hides again.
            Sp6Program.Key("ctrl+F10");
            program.WaitLog(mark, "write 00 53 00");
            Assert.Contains("Retrieving Process", program.Ui(() => program.Form.Text));
            Assert.StartsWith("write 00 43 C0 00 6C 00 C0 06 6C 00 C0 00 CC 03 C0 06 CC 03 05", program.WaitLog(mark, "write 00 43", 8000));
            Sp6Program.Wait(() => program.Ui(() => !program.Form.Visible), "the window hidden again", 8000);
            foreach (StoreForm store in program.Ui(() => Application.OpenForms.OfType<StoreForm>().ToList()))
                program.Ui(() => store.Close());

            program.Settle();
            // With no bin file the same hotkey opens a failure notice, and calibration and
            // settings stay enabled.
            File.Delete(Sp6Program.BinFile);
            Sp6Program.Key("ctrl+F10");
            StoreForm failed = null;
            Sp6Program.Wait(() => (failed = program.Ui(() => Application.OpenForms.OfType<StoreForm>().FirstOrDefault())) != null, "the notice");
            Assert.Contains(Sp6Program.Text("Label_StorePairingData_Fail"), program.Ui(() => failed.Controls.Cast<Control>().Select(c => c.Text).ToList()));
            program.Ui(() => failed.Close());
            Assert.True(program.Ui(() => program.Get<ToolStripMenuItem>("Menu_Calibration").Enabled && program.Get<ToolStripMenuItem>("Menu_Setting").Enabled));

            // With the wired flag set, ctrl+F10 is only logged as hotkey 101 and the window stays
            // hidden; the flag is then cleared and the receiver reloaded.
            Environment.SetEnvironmentVariable("SP6_DONGLE_WIRED", "1");
            mark = program.Mark();
            program.Click("btn_reload");
            program.WaitLog(mark, "read 00 59");
            Sp6Program.Key("ctrl+F10");
            program.WaitLog(mark, "hotkey 101");
            Assert.False(program.Ui(() => program.Form.Visible));
            Environment.SetEnvironmentVariable("SP6_DONGLE_WIRED", null);
            mark = program.Mark();
            program.Click("btn_reload");
            program.WaitLog(mark, "read 00 59");
        }

        [Fact]
        public void Language_IsTheCulturesClass_ElseItsLanguage_ElseEnglish()
        {
            // LangStr_For is private and static, so it is called by reflection, and only the
            // resource base name is compared.
            Func<string, string> chosen = name => ((ResourceManager)typeof(SP3connector.SP6).GetMethod("LangStr_For", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { new CultureInfo(name) })).BaseName;
            // An exact culture match wins (pt-PT), else the neutral language (de for de-DE), else
            // en-US, as for es-ES.
            Assert.Equal("SP3connector.Res.LangStr.pt-PT", chosen("pt-PT"));
            Assert.Equal("SP3connector.Res.LangStr.de", chosen("de-DE"));
            Assert.Equal("SP3connector.Res.LangStr.en-US", chosen("es-ES"));
            Assert.Equal(Sp6Program.Text("Menu_About"), program.Ui(() => program.Get<ToolStripMenuItem>("Menu_About").Text));
        }
    }
}
