/*
 * Writes device registers and requests their values over a HID device, and builds the full-screen
 * preview used to check the sensor area. One shared Windows Forms timer, nRF_Timer, serves several
 * jobs: its Tick handler checks boolean flags and runs whichever jobs are flagged, and most
 * branches stop the timer afterwards. Register access goes through two senders, each of which
 * builds one output report and writes it to OpenHIDHandle. The default and per-option profiles
 * call the write sender once per address, with 50 ms pauses between writes. Menu and button
 * handlers choose a profile, set mode flags and open the preview or calibration windows.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Management;
using System.Drawing.Drawing2D;
using SP3connector.Properties;

namespace SP3connector
{
    public partial class SP6 : Form
    {
        /// <summary>
        /// Tick handler for nRF_Timer. Several jobs can be flagged at once; all of them run in the
        /// same tick, and stopping the timer in one branch does not skip the checks after it in the
        /// same call. Both try blocks rethrow, so an exception in the first block skips the
        /// auto-calibration checks for that tick.
        /// </summary>
        private void nRF_TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            #region nRF_Timer_DONGLE Detect
            try
            {
                // The extend-hello check comes before the plain hello check, so when the hello
                // branch below sets this flag, the extend call waits for the next tick, 1000 ms
                // later.
                if (nRF_Timer_Start_hello_Ext_Is == true)
                {
                    // Both hello flags are cleared so that neither hello branch repeats on a later
                    // tick.
                    nRF_Timer.Stop();
                    nRF_Timer.Enabled = false;
                    nRF_Timer_Start_hello_Ext_Is = false;
                    nRF_Timer_Start_Hello_Is = false;
                    nRF_hello_Extend(0);
                }
                if (nRF_Timer_Start_Hello_Is == true)
                {
                    nRF_Hello(0);
                    // Extension_Screen_Detect also hides the extend menu items. On false the timer
                    // stops here; otherwise the timer is rearmed at 1000 ms with the extend flag
                    // set, which hands over to the branch above.
                    if (Extension_Screen_Detect() == false)
                    {
                        nRF_Timer.Stop();
                        nRF_Timer.Enabled = false;
                        nRF_Timer_Start_Hello_Is = false;
                    }
                    else
                    {
                        nRF_Timer.Interval = 1000;
                        nRF_Timer.Start();
                        nRF_Timer_Start_hello_Ext_Is = true;
                        nRF_Timer_Start_Hello_Is = false;
                    }
                }
                #endregion

                #region PreviewWindow_AutoCalibration Dummy

                if (nRF_Timer_PreWindow_Is == true)
                {
                    nRF_PreviewWindow_Form.BackColor = Color.Black;

                    // Each tick shows the current countdown value, and the preview step starts
                    // only when the value read here is 0.
                    Label_CountDown.Text = int_PreWindow_AutoC_CountDown.ToString();

                    if (int_PreWindow_AutoC_CountDown == 0)
                    {
                        // At zero the timer and the flag are cleared first, so the 40x40 preview
                        // step runs only once.
                        nRF_Timer.Stop();
                        nRF_Timer.Enabled = false;
                        nRF_Timer_PreWindow_Is = false;
                        Label_CountDown.Text = "";
                        Label_PreviewWindow_Start.Text = "";
                        Label_PreviewWindow_Start.ForeColor = Color.FromArgb(0x00, 0x00, 0x00);
                        Label_PreviewWindow_CloseSlider.Text = Msg_PreviewWindow_CloseSlider;
                        Label_PreviewWindow_CloseSlider.ForeColor = Color.FromArgb(0x20, 0x20, 0x20);
                        // Example: with screenHeight 1080 and a label 20 px high, the label top is
                        // 1080 - 20 - 25 = 1035. The x position is the calibration-margin share of
                        // the width, less 20.
                        Label_PreviewWindow_CloseSlider.Location = new Point((int)(screenWidth * calibrationMargin) - 20,
                          (int)(screenHeight - Label_PreviewWindow_CloseSlider.Size.Height) - 25);
                        nRF_PreviewWindow_Process_Go40x40();
                    }
                }
                #endregion

                #region nRF_Timer_Calibration_Detect

                if (nRF_Timer_Gpen_Is == true)
                {
                    nRF_Timer_Gpen_Is = false;

                    // Counts below 30 are shown as 0. For example, 25 gives "Rate : 0" and 42
                    // gives "Rate : 42".
                    if (Pen2Count < 30)
                    {
                        Pen2Count = 0;
                    }
                    Label_info_G.Text = "Rate : " + Pen2Count.ToString();

                    // The counter is reset after it is displayed, so the next measurement starts
                    // from zero.
                    Pen2Count = 0;
                    nRF_Timer.Stop();
                    nRF_Timer.Enabled = false;
                }

                #endregion
            }
            catch (Exception err)
            {
                throw err;
            }

            #region nRF_Timer_AutoCalibration_Dummy

            try
            {
                // Ends an auto-calibration run. It stops the timer, restores the default register
                // values, brings the cursor back, clears every calibration flag and closes the
                // calibration form.
                if (nRF_Timer_AutoCalibration_Dummy_Is == true)
                {
                    listBox2.Items.Insert(0, "nRF_Timer_AutoCalibration_Dummy_Is == true ");

                    nRF_Timer.Stop();
                    nRF_Timer.Enabled = false;
                    nRF_Timer_AutoCalibration_Dummy_Is = false;
                    AutoCalibrationMode_Is = false;
                    // Nine register writes with 50 ms pauses run here on the UI thread, because a
                    // Windows Forms timer ticks on that thread. The window therefore stalls for at
                    // least about 450 ms.
                    nRF_Set_CG_One_Object_Default_Setting();
                    // When Ctrl_command_Is is set, it is cleared and the cursor is shown here. The
                    // cursor is shown again below either way.
                    if (Ctrl_command_Is == true)
                    {
                        Ctrl_command_Is = false;
                        Cursor.Show();
                    }
                    nRF_Timer.Stop();
                    // Parks the cursor at 80% of the width and height. At 1920x1080 that is (1536,
                    // 864).
                    Cursor.Position = new Point((int)(screenWidth - (screenWidth * 0.2)), (int)(screenHeight - (screenHeight * 0.2)));
                    Cursor.Show();
                    AutoCalibrationState = 0x00;

                    // Status 1 clears every calibration mode flag, and the method then refreshes
                    // the menu.
                    Set_Calibration_Status(1);

                    // A disposed form cannot be shown again, so a later run needs a new
                    // nRF_AutoCalibration_Form instance.
                    nRF_AutoCalibration_Form.Close();
                    nRF_AutoCalibration_Form.Dispose();

                    listBox2.Items.Insert(0, " Auto Calibration Process : Stop ");
                }

                if (AutoCalibration_TimeUp_Is == true)
                {
                    // The flag is cleared before the error handler runs, so one timeout is handled
                    // only once.
                    AutoCalibration_TimeUp_Is = false;

                    nRF_Timer.Enabled = false;
                    nRF_Timer.Stop();
                    AutoCalibration_Unexpected_Error();
                }
            }
            catch (Exception err)
            {
                throw err;
            }
            #endregion
        }

        #region AutoCalibration 실패시 사용자 매뉴얼 안내 윈도우

        /// <summary>
        /// Shows a modal warning with the failure message. ShowDialog blocks until the window
        /// closes, and a form shown modally is not disposed when it closes, so it is disposed
        /// explicitly afterwards.
        /// </summary>
        private void Message_AutoCalibration_Failure()
        {
            DetectInterfereForm warning = new DetectInterfereForm();
            warning.Text = "Auto Calibration...";
            warning.timer1.Interval = 3000;
            warning.Width = 400;
            warning.Label_Warning.Text = Msg_AutoCalibration_Fail;
            // Centers the label horizontally and places it a third of the way down. With width 400
            // and a 200 px label, x is (400 - 200) / 2 = 100.
            warning.Label_Warning.Location = new Point((warning.Width - warning.Label_Warning.Width) / 2,
                                                                     warning.Height / 3);
            warning.ShowDialog();
            warning.Dispose();
        }

        #endregion

        #region 캘리브레이션 상태

        /// <summary>
        /// Maps a status code to a set of calibration mode flags: 1 clears all of them, 2 is
        /// manual, 3 is auto, 4 is extended manual, 5 sets only CalibrationMode_Is, and 6 is auto
        /// pre-detect. Any other code leaves the flags unchanged but still calls Menu_Status(2).
        /// </summary>
        private void Set_Calibration_Status(int int_Calibrate_Status)
        {
            switch (int_Calibrate_Status)
            {
                case 1: //OFF
                    CalibrationMode_Is = false;
                    AutoCalibrationMode_Is = false;
                    AutoCalibrationMode_PreDetect_Is = false;
                    ManualCalibrationMode_Is = false;
                    ManualCalibrationMode_Extend_Is = false;
                    break;
                case 2:
                    CalibrationMode_Is = true;
                    AutoCalibrationMode_Is = false;
                    AutoCalibrationMode_PreDetect_Is = false;
                    ManualCalibrationMode_Is = true;
                    ManualCalibrationMode_Extend_Is = false;
                    break;
                case 3:
                    // Only code 3 also changes nRF_Preview_CmosArea_Mode_Is; it turns CMOS area
                    // preview mode off when auto calibration starts.
                    nRF_Preview_CmosArea_Mode_Is = false;
                    CalibrationMode_Is = true;
                    AutoCalibrationMode_Is = true;
                    AutoCalibrationMode_PreDetect_Is = false;
                    ManualCalibrationMode_Is = false;
                    ManualCalibrationMode_Extend_Is = false;
                    break;
                case 4: //Extend
                    CalibrationMode_Is = true;
                    AutoCalibrationMode_Is = false;
                    AutoCalibrationMode_PreDetect_Is = false;
                    ManualCalibrationMode_Is = false;
                    ManualCalibrationMode_Extend_Is = true;
                    break;
                case 5:
                    CalibrationMode_Is = true;
                    AutoCalibrationMode_Is = false;
                    AutoCalibrationMode_PreDetect_Is = false;
                    ManualCalibrationMode_Is = false;
                    ManualCalibrationMode_Extend_Is = false;
                    break;
                case 6:
                    CalibrationMode_Is = true;
                    AutoCalibrationMode_Is = false;
                    AutoCalibrationMode_PreDetect_Is = true;
                    ManualCalibrationMode_Is = false;
                    ManualCalibrationMode_Extend_Is = false;
                    break;
            }
            Menu_Status(2);
        }

        #endregion

        #region Preview Window Menu Checked Index

        /// <summary>
        /// Marks the checked preview option by swapping menu icons. 85 (0x55) checks option 1, 90
        /// (0x5A) checks option 2 and 0xA5 checks option 3; 0xAA and every other value uncheck all
        /// three.
        /// </summary>
        private void Set_PreWindow_IndexStatus(byte Option_IndexStatus)
        {
            try
            {
                switch (Option_IndexStatus)
                {
                    case 0xAA:
                        Menu_Preview_Option3.Image = Resources.ico_PreWindow_chk_off;
                        Menu_Preview_Option2.Image = Resources.ico_PreWindow_chk_off;
                        Menu_Preview_Option1.Image = Resources.ico_PreWindow_chk_off;
                        break;
                    case 85:
                        Menu_Preview_Option3.Image = Resources.ico_PreWindow_chk_off;
                        Menu_Preview_Option2.Image = Resources.ico_PreWindow_chk_off;
                        Menu_Preview_Option1.Image = Resources.ico_PreWindow_chk_on;
                        break;
                    case 90:
                        Menu_Preview_Option3.Image = Resources.ico_PreWindow_chk_off;
                        Menu_Preview_Option2.Image = Resources.ico_PreWindow_chk_on;
                        Menu_Preview_Option1.Image = Resources.ico_PreWindow_chk_off;
                        break;
                    case 0xA5:
                        Menu_Preview_Option3.Image = Resources.ico_PreWindow_chk_on;
                        Menu_Preview_Option2.Image = Resources.ico_PreWindow_chk_off;
                        Menu_Preview_Option1.Image = Resources.ico_PreWindow_chk_off;
                        break;
                    default:
                        Menu_Preview_Option3.Image = Resources.ico_PreWindow_chk_off;
                        Menu_Preview_Option2.Image = Resources.ico_PreWindow_chk_off;
                        Menu_Preview_Option1.Image = Resources.ico_PreWindow_chk_off;
                        break;
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        #endregion

        /// <summary>
        /// Sends a read request for one register address. The report is byte 0 = 0x00 (the HID
        /// report ID position), byte 1 = 0x67, byte 2 = 0x01 and byte 3 = the address. Only the
        /// request is written; no reply is read in this method. Nothing is sent when VID_List is
        /// empty.
        /// </summary>
        private void nRF_CG_ReadData(byte CG_addr)
        {
            try
            {
                if (VID_List.Items.Count > 0)
                {
                    // Checking the read radio changes the gain panel's mode as a side effect, so a
                    // read made right after a write leaves the panel in read mode.
                    radio_GainRead.Checked = true;
                    VID_List.SelectedIndex = 0;
                    // Called before every report with the first VID_List entry selected. The write
                    // below uses OpenHIDHandle and OpenCapabilities.
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE,
                                      false, false, 0x02);
                    uint Report_ByteWritten = 0;
                    // The buffer length comes from the device's output report length. It must be
                    // at least 4 here, and at least 5 for writes, or the index assignments throw.
                    byte[] OutputReportBuffer = new byte[OpenCapabilities.OutputReportByteLength];
                    OutputReportBuffer[0] = 0x00;
                    OutputReportBuffer[1] = 0x67;
                    OutputReportBuffer[2] = 0x01;
                    OutputReportBuffer[3] = CG_addr;
                    Win32Api.WriteFile(OpenHIDHandle, OutputReportBuffer, OpenCapabilities.OutputReportByteLength, out Report_ByteWritten,
                                                       IntPtr.Zero);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Writes one register value. The layout matches reads except that byte 2 is 0x00 and byte
        /// 4 holds the data. For example, address 0x75 with data 0x07 goes out as 00 67 00 75 07,
        /// followed by zeros up to the report length.
        /// </summary>
        private void nRF_CG_WriteData(byte CG_addr, byte CG_data)
        {
            try
            {
                if (VID_List.Items.Count > 0)
                {
                    // If radio_GainWrite_CheckedChanged is wired to this radio, checking it here
                    // also enables num_Gain_Data.
                    radio_GainWrite.Checked = true;
                    VID_List.SelectedIndex = 0;

                    ListForHidDevice(CompareDevice, DeviceType_List.Text,
                                      Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 0x02);

                    uint Report_ByteWritten = 0;

                    // A new byte array is zero-filled, so every byte after index 4 is sent as
                    // 0x00.
                    byte[] OutputReportBuffer = new byte[OpenCapabilities.OutputReportByteLength];
                    OutputReportBuffer[0] = 0x00;

                    OutputReportBuffer[1] = 0x67;
                    OutputReportBuffer[2] = 0x00;
                    OutputReportBuffer[3] = CG_addr;
                    OutputReportBuffer[4] = CG_data;

                    Win32Api.WriteFile(OpenHIDHandle, OutputReportBuffer, OpenCapabilities.OutputReportByteLength, out Report_ByteWritten,
                                                       IntPtr.Zero);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        #region 일반 사용자 모드에서 사용

        /// <summary>
        /// Restores the default register set used outside calibration. It uses the same nine
        /// addresses as the option profiles, but the fifth value, for address 0x79, comes from
        /// Get_CG3101_Noisy_Ratio_Data instead of a constant.
        /// </summary>
        private void nRF_Set_CG_One_Object_Default_Setting()
        {
            try
            {
                byte CG3101_Noisy_Data = this.Get_CG3101_Noisy_Ratio_Data;
                byte[] ByteAssign = { 0x75, 0x76, 0x77, 0xAC, 0x79, 0x74, 0x84, 0x85, 0x93 };
                byte[] ByteAssigned = { 0x07, 0x07, 0x03, 0x0F, CG3101_Noisy_Data, 0x2A, 0x44, 0x01, 0x01 };
                int ByteIndex;
                // The bound of 9 is hard-coded and must match the length of both arrays. Each pair
                // is written in array order, with 50 ms between writes.
                for (ByteIndex = 0; ByteIndex < 9; ByteIndex++)
                {
                    nRF_CG_WriteData(ByteAssign[ByteIndex], ByteAssigned[ByteIndex]);
                    Thread.Sleep(50);
                }
                // An extra write sets CG_bin_addr to 0x1E whenever the value lies outside
                // 0x1C..0x20. For example, 0x1D adds no write, while 0x1B or 0x22 triggers it.
                if (Get_CG3101_Noisy_Ratio_Data <= 0x1B || Get_CG3101_Noisy_Ratio_Data >= 0x21)
                {
                    nRF_CG_WriteData(CG_bin_addr, 0x1E);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        #endregion

        #region 각 옵션별 Parameter 설정

        /// <summary>
        /// Profile for preview option 3. It differs from option 1 only at 0x77 (0x07), 0x84 (0xCC)
        /// and 0x85 (0x03). Like every profile here, it blocks for at least about 450 ms.
        /// </summary>
        private void nRF_Set_CG_parameter_Option3()
        {
            try
            {
                byte[] ByteAssign = { 0x75, 0x76, 0x77, 0xAC, 0x79, 0x74, 0x84, 0x85, 0x93 };
                byte[] ByteAssigned = { 0x07, 0x07, 0x07, 0x0F, 0x14, 0x2A, 0xCC, 0x03, 0x01 };
                for (int ByteIndex = 0; ByteIndex < 9; ByteIndex++)
                {
                    nRF_CG_WriteData(ByteAssign[ByteIndex], ByteAssigned[ByteIndex]);
                    Thread.Sleep(50);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Profile for preview option 1. It has the same values as the default setting, except that
        /// 0x79 is fixed at 0x14 and there is no CG_bin_addr write.
        /// </summary>
        private void nRF_Set_CG_parameter_Option1()
        {
            try
            {
                byte[] ByteAssign = { 0x75, 0x76, 0x77, 0xAC, 0x79, 0x74, 0x84, 0x85, 0x93 };
                byte[] ByteAssigned = { 0x07, 0x07, 0x03, 0x0F, 0x14, 0x2A, 0x44, 0x01, 0x01 };
                for (int ByteIndex = 0; ByteIndex < 9; ByteIndex++)
                {
                    nRF_CG_WriteData(ByteAssign[ByteIndex], ByteAssigned[ByteIndex]);
                    Thread.Sleep(50);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Profile for preview option 2. It differs from option 1 at 0x77 (0x00), 0x79 (0x0A), 0x74
        /// (0x00), 0x84 (0x54) and 0x85 (0x06).
        /// </summary>
        private void nRF_Set_CG_parameter_Option2()
        {
            try
            {
                byte[] ByteAssign = { 0x75, 0x76, 0x77, 0xAC, 0x79, 0x74, 0x84, 0x85, 0x93 };
                byte[] ByteAssigned = { 0x07, 0x07, 0x00, 0x0F, 0x0A, 0x00, 0x54, 0x06, 0x01 };
                for (int ByteIndex = 0; ByteIndex < 9; ByteIndex++)
                {
                    nRF_CG_WriteData(ByteAssign[ByteIndex], ByteAssigned[ByteIndex]);
                    Thread.Sleep(50);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Differs from option 1 at 0x76 (0x06), 0x77 (0x00), 0x74 (0x1A), 0x84 (0xFF) and 0x85
        /// (0x04).
        /// </summary>
        private void nRF_Set_CG_parameter_Option4()
        {
            try
            {
                byte[] ByteAssign = { 0x75, 0x76, 0x77, 0xAC, 0x79, 0x74, 0x84, 0x85, 0x93 };
                byte[] ByteAssigned = { 0x07, 0x06, 0x00, 0x0F, 0x14, 0x1A, 0xff, 0x04, 0x01 };
                for (int ByteIndex = 0; ByteIndex < 9; ByteIndex++)
                {
                    nRF_CG_WriteData(ByteAssign[ByteIndex], ByteAssigned[ByteIndex]);
                    Thread.Sleep(50);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Differs from option 1 at 0x77 (0x07), 0xAC (0x1F), 0x84 (0xFF) and 0x85 (0x07). All of
        /// the profiles write 0x07 to 0x75 and 0x01 to 0x93.
        /// </summary>
        private void nRF_Set_CG_parameter_Option5()
        {
            try
            {
                byte[] ByteAssign = { 0x75, 0x76, 0x77, 0xAC, 0x79, 0x74, 0x84, 0x85, 0x93 };
                byte[] ByteAssigned = { 0x07, 0x07, 0x07, 0x1F, 0x14, 0x2A, 0xff, 0x07, 0x01 };
                for (int ByteIndex = 0; ByteIndex < 9; ByteIndex++)
                {
                    nRF_CG_WriteData(ByteAssign[ByteIndex], ByteAssigned[ByteIndex]);
                    Thread.Sleep(50);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        #endregion

        #region 일종의 Event Process
        /// <summary>
        /// Switches to the single-screen layout. It selects mode 3, puts the origin at (0, 0),
        /// takes the primary screen's size and hides the extend menu items and their separator.
        /// </summary>
        private void Extension_Screen()
        {
            try
            {
                nRF_Switched_Mode(3);
                screenExtend_X = 0x00;
                screenExtend_Y = 0x00;
                screenWidth = Screen.PrimaryScreen.Bounds.Width;
                screenHeight = Screen.PrimaryScreen.Bounds.Height;
                Menu_Calibration_Extend.Enabled = false;
                Menu_Calibration_Extend.Visible = false;
                Menu_PreviewPosition_Extend.Enabled = false;
                Menu_PreviewPosition_Extend.Visible = false;
                toolStripSeparator2.Visible = false;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Hides the extend menu entries and returns false. The timer handler uses the result to
        /// choose between stopping the timer and arming the extend hello.
        /// </summary>
        private bool Extension_Screen_Detect()
        {
            try
            {
                Menu_Calibration_Extend.Enabled = false;
                Menu_Calibration_Extend.Visible = false;
                Menu_PreviewPosition_Extend.Enabled = false;
                Menu_PreviewPosition_Extend.Visible = false;
                toolStripSeparator2.Visible = false;
                return false;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        #endregion
        #region 커서 전송
        public static void CursorMove_LeftDown(int warpedX, int warpedY)
        {
        }
        #endregion

        #region CMOS Area Preview

        /// <summary>
        /// Builds a borderless black window that fills the screen for the CMOS area preview, then
        /// adds the markers in nRF_Preview_CmosArea_Initial_Markers.
        /// </summary>
        private void nRF_Preview_CmosArea_Initial_Form()
        {
            try
            {
                // A new preview form is created on every call.
                nRF_PreviewPosition_Form = new Form();
                screenWidth = Screen.PrimaryScreen.Bounds.Width;
                screenHeight = Screen.PrimaryScreen.Bounds.Height;
                nRF_PreviewPosition_Form.FormBorderStyle = FormBorderStyle.None;
                nRF_PreviewPosition_Form.BackColor = Color.FromArgb(0x00, 0x00, 0x00);
                nRF_PreviewPosition_Form.KeyDown += new KeyEventHandler(nRF_PreviewPosition_Form_KeyDown);

                // A new timer object replaces nRF_Timer and is wired to the shared tick handler at
                // 1000 ms. It is not started here, so no flagged job runs until other code starts
                // it.
                nRF_Timer = new System.Windows.Forms.Timer();
                nRF_Timer.Tick += new EventHandler(nRF_TimerEventProcessor);
                nRF_Timer.Interval = 1000;
                Rectangle workingArea;
                workingArea = new Rectangle();
                // The working area is the part of the form's screen that excludes the taskbar, and
                // it sets the form's initial size.
                workingArea = System.Windows.Forms.Screen.GetWorkingArea(nRF_PreviewPosition_Form);

                // When the flag is false, Extension_Screen resets the screen size and origin to
                // the primary screen, and the form is placed at that origin.
                if (vMain_xExtend_mode_Is == false)
                {
                    Extension_Screen();
                    nRF_PreviewPosition_Form.Left = this.screenExtend_X;
                    nRF_PreviewPosition_Form.Top = this.screenExtend_Y;
                }
                // Icon(Type, string) loads an embedded resource scoped to this type's namespace. A
                // missing resource throws, and the catch rethrows it.
                nRF_PreviewPosition_Form.Icon = new System.Drawing.Icon(this.GetType(), "SP6_On-Line.ico");
                nRF_PreviewPosition_Form.Size = new Size(workingArea.Width, workingArea.Height);
                nRF_PreviewPosition_Form.Show();
                nRF_PreviewPosition_Form.Focus();
                nRF_PreviewPosition_Form.Activate();
                nRF_PreviewPosition_Form.FormBorderStyle = FormBorderStyle.None;
                // The border style is set to None again just before maximizing, so the maximized
                // window shows no frame over the black background.
                nRF_PreviewPosition_Form.WindowState = FormWindowState.Maximized;
                nRF_Preview_CmosArea_Initial_Markers();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Adds four corner spots, two grey version labels and an empty bin label to the preview
        /// form. It then resets the point-collection state and starts detection at the screen
        /// center.
        /// </summary>
        private void nRF_Preview_CmosArea_Initial_Markers()
        {
            try
            {
                PictureBox PictureBox1 = new PictureBox();
                PictureBox PictureBox2 = new PictureBox();
                PictureBox PictureBox3 = new PictureBox();
                PictureBox PictureBox4 = new PictureBox();
                nRF_PreviewPosition_Form.BackColor = Color.Black;
                // One bitmap is shared by all four picture boxes, and each box takes its size from
                // that bitmap.
                Bitmap new_white_spot = new Bitmap(Resources.white_spot40x40);
                PictureBox1.Height = new_white_spot.Size.Height;
                PictureBox1.Width = new_white_spot.Size.Width;
                PictureBox1.Image = new_white_spot;
                PictureBox1.Location = new Point(0, 0);
                PictureBox2.Height = new_white_spot.Size.Height;
                PictureBox2.Width = new_white_spot.Size.Width;
                PictureBox2.Image = new_white_spot;
                // The right and bottom spots are placed 30 px in from the edge. At 1920x1080 they
                // sit at (1890, 0), (0, 1050) and (1890, 1050).
                PictureBox2.Location = new Point((int)(screenWidth - 30f), 0);
                PictureBox3.Height = new_white_spot.Size.Height;
                PictureBox3.Width = new_white_spot.Size.Width;
                PictureBox3.Image = new_white_spot;
                PictureBox3.Location = new Point(0, (int)(screenHeight - 30f));
                PictureBox4.Height = new_white_spot.Size.Height;
                PictureBox4.Width = new_white_spot.Size.Width;
                PictureBox4.Image = new_white_spot;
                PictureBox4.Location = new Point((int)(screenWidth - 30f), (int)(screenHeight - 30f));

                nRF_PreviewPosition_Form.Controls.Add(PictureBox1);
                nRF_PreviewPosition_Form.Controls.Add(PictureBox2);
                nRF_PreviewPosition_Form.Controls.Add(PictureBox3);
                nRF_PreviewPosition_Form.Controls.Add(PictureBox4);

                Label_cmos_info1 = new Label();
                Label_cmos_info1.AutoSize = true;
                Label_cmos_info1.Font = new Font("Calibri", 12, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0x00);
                Label_cmos_info1.ForeColor = Color.FromArgb(0x80, 0x80, 0x80);
                Label_cmos_info1.Location = new Point(80, 60);
                Label_cmos_info1.Text = this.cmos_version;
                nRF_PreviewPosition_Form.Controls.Add(Label_cmos_info1);

                Label_cmos_info2 = new Label();
                Label_cmos_info2.AutoSize = true;
                Label_cmos_info2.Font = new Font("Calibri", 12, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0x00);
                Label_cmos_info2.ForeColor = Color.FromArgb(0x80, 0x80, 0x80);
                Label_cmos_info2.Location = new Point(80, 80);
                Label_cmos_info2.Text = this.dongle_version;
                nRF_PreviewPosition_Form.Controls.Add(Label_cmos_info2);

                // The bin label is drawn in a lighter grey than the version labels, at (100, 100),
                // and starts empty.
                Label_bin = new Label();
                Label_bin.AutoSize = true;
                Label_bin.Font = new Font("Calibri", 12, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0x00);
                Label_bin.ForeColor = Color.FromArgb(0xC4, 0xC4, 0xC4);
                Label_bin.Location = new Point(100, 100);
                nRF_PreviewPosition_Form.Controls.Add(Label_bin);
                Label_bin.Text = "";

                // Both values are cleared before detection starts, so point collection begins from
                // its first point.
                Get_Four_More_Points_Is = false;
                PrePosition_index = 0x00;

                // Detection starts 2 px up and left of the center. At 1920x1080 that is (958,
                // 538).
                nRF_Preview_CmosArea_Detect(screenWidth / 2f - 2f, screenHeight / 2f - 2f);

            }
            catch (Exception err)
            {
                throw err;
            }
        }

        #endregion

        #region GAIN CONTROLLER
        /// <summary>
        /// Selects the whole number when the box gains focus, so typing replaces it. For example, a
        /// value of 123 selects 3 characters. A sender that is not a NumericUpDown is ignored.
        /// </summary>
        private void numericUpDown_Enter(object sender, EventArgs e)
        {
            try
            {
                NumericUpDown Target = sender as NumericUpDown;
                if (Target != null)
                {
                    Target.Select(0, Target.Value.ToString().Length);
                }
            }
            catch (Exception err)
            {
                throw (err);
            }
        }

        /// <summary>
        /// Runs one register access from the gain panel. It logs the address and data first, then
        /// either writes and sends a read-back request, or only sends a read request.
        /// </summary>
        private void bn_Gain_Exe_Click(object sender, EventArgs e)
        {
            try
            {
                listBox2.Items.Clear();
                byte CG_Addr;
                byte CG_Data;
                // Convert.ToString(int, 16) gives lowercase hex without padding, so 10 becomes
                // "a". The write-mode lines below add a leading 0 for values under 16, giving
                // "0x0a".
                string Convert_CG_Addr = Convert.ToString((int)num_Gain_Addr.Value, 16);
                string Convert_CG_Data = Convert.ToString((int)num_Gain_Data.Value, 16);
                listBox2.Items.Insert(0, "addr : 0x" + Convert_CG_Addr + "(" + num_Gain_Addr.Value.ToString() + ")" + "    data : 0x" +
                                          Convert_CG_Data + "(" + num_Gain_Data.Value.ToString() + ")");
                if (radio_GainWrite.Checked == true)
                {
                    num_Gain_Data.Enabled = true;
                    // The (byte) casts from decimal throw OverflowException outside 0..255, so
                    // both controls must stay within a byte's range. The read request that follows
                    // leaves radio_GainRead checked.
                    nRF_CG_WriteData((byte)num_Gain_Addr.Value, (byte)num_Gain_Data.Value);
                    nRF_CG_ReadData((byte)num_Gain_Addr.Value);

                    CG_Addr = (byte)num_Gain_Addr.Value;
                    CG_Data = (byte)num_Gain_Data.Value;

                    // Inserting at 0, 1 and 2 puts Write Mode, Addr and Value at the top of the
                    // list, which pushes the summary line to index 3.
                    listBox2.Items.Insert(0x00, " * Write Mode");

                    if (num_Gain_Addr.Value < 16)
                        listBox2.Items.Insert(0x01, "Addr : 0x0" + Convert.ToString(CG_Addr, 16) + "   (" + Convert.ToString(CG_Addr, 10) + ")");
                    else
                        listBox2.Items.Insert(0x01, "Addr : 0x" + Convert.ToString(CG_Addr, 16) + "   (" + Convert.ToString(CG_Addr, 10) + ")");

                    if (num_Gain_Data.Value < 16)
                        listBox2.Items.Insert(0x02, "Value : 0x0" + Convert.ToString(CG_Data, 16) + "   (" + Convert.ToString(CG_Data, 10) + ")");
                    else
                        listBox2.Items.Insert(0x02, "Value : 0x" + Convert.ToString(CG_Data, 16) + "   (" + Convert.ToString(CG_Data, 10) + ")");
                }
                else if (radio_GainRead.Checked == true)
                {
                    // A read only sends the request, so the data box is disabled.
                    num_Gain_Data.Enabled = false;
                    nRF_CG_ReadData((byte)num_Gain_Addr.Value);
                }
                else
                {
                    // When neither radio is checked, the click behaves like a read.
                    num_Gain_Data.Enabled = false;
                    nRF_CG_ReadData((byte)num_Gain_Addr.Value);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        private void num_Gain_Addr_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Logs each data change at the top of listBox2; nothing is sent to the device.
        /// </summary>
        private void num_Gain_Data_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                string Convert_CG_Addr = Convert.ToString((int)num_Gain_Addr.Value, 16);
                string Convert_CG_Data = Convert.ToString((int)num_Gain_Data.Value, 16);
                listBox2.Items.Insert(0, "addr : 0x" + Convert_CG_Addr + "(" + num_Gain_Addr.Value.ToString() + ")" + "    data : 0x" +
                                          Convert_CG_Data + "(" + num_Gain_Data.Value.ToString() + ")");
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        private void radio_GainRead_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// CheckedChanged fires on both checking and unchecking, so the data box is enabled either
        /// way. The read paths in bn_Gain_Exe_Click disable it again.
        /// </summary>
        private void radio_GainWrite_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                num_Gain_Data.Enabled = true;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        #endregion

        #region GAIN CONTROLLER SUB_MENU
        private void bn_OneObjectMode_Click(object sender, EventArgs e)
        {
            iSystemProcess();
        }

        private void bn_TwoObjectMode_Click(object sender, EventArgs e)
        {
            AutoCalibration_Shutter(0);
        }
        #endregion

        #region PROGRAM & CALIBRATION MENU

        /// <summary>
        /// Selects mode 1, hides the desktop, writes the option 1 profile, pauses 50 ms, records
        /// status 0 and opens the preview window.
        /// </summary>
        private void Menu_Preview_Option1_Click(object sender, EventArgs e)
        {
            try
            {
                nRF_Switched_Mode(1);
                Desktop_Hide();
                nRF_Set_CG_parameter_Option1();
                Thread.Sleep(50);
                Preview_Go_Status = 0;
                nRF_PreviewWindow_Process();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Same sequence as option 1, but with the option 2 profile and status 1.
        /// </summary>
        private void Menu_Preview_Option2_Click(object sender, EventArgs e)
        {
            try
            {
                nRF_Switched_Mode(1);
                Desktop_Hide();
                nRF_Set_CG_parameter_Option2();
                Thread.Sleep(50);
                Preview_Go_Status = 1;
                nRF_PreviewWindow_Process();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Unlike options 1 and 2, this pauses before the register writes. It then only records
        /// status 2, without hiding the desktop or opening the preview window.
        /// </summary>
        private void Menu_Preview_Option3_Click(object sender, EventArgs e)
        {
            try
            {
                nRF_Switched_Mode(1);
                Thread.Sleep(50);
                nRF_Set_CG_parameter_Option3();
                Preview_Go_Status = 2;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        #endregion
        #region CMOS 영역 미리보기
        private void bn_Pre_Window_Click(object sender, EventArgs e)
        {
            try
            {
                // Hides the main window and sets the flags for CMOS area preview: bin label text
                // on, canvas mode off, and pre-detect and the stray-light notice off.
                this.Hide();
                Label_Bin_TextDisplay_Is = true;
                nRF_Preview_CmosArea_Mode_Is = true;
                nRF_Canvas_Mode_Is = false;
                AutoCalibrationMode_PreDetect_Is = false;
                PreviewWindow_StrayLight_notification_Is = false;

                Desktop_Hide();

                // Must be set before the form setup runs, because it decides whether Extension_Screen is
                // applied.
                vMain_xExtend_mode_Is = true;
                Menu_Status(1);
                run_Preview_Position_Is = true;
                nRF_Preview_CmosArea_Initial_Form();

                // Cleared again after the form setup returns, since the marker setup runs inside it.
                Get_Four_More_Points_Is = false;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        #endregion

        private void nRF_Set_CalibrationData_PartII(byte Option_Index)
        {
        }
    }
}
