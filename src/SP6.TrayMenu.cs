/*
 * Handles the tray icon's context menu for the SP6 form and sends calibration, stop and pairing
 * commands to the HID device as output reports. Each command method selects the first VID_List
 * entry and calls ListForHidDevice. It then fills a zeroed buffer of
 * OpenCapabilities.OutputReportByteLength bytes and passes it to Win32Api.WriteFile on
 * OpenHIDHandle. Menu handlers mostly set shared mode flags such as Run_Ctrl_XX_Is,
 * vMain_xExtend_mode_Is and nRF_Preview_CmosArea_Mode_Is, call Menu_Status, and log to listBox2
 * with the newest line inserted at the top. Pairing data moves between nRF_Retrieve_Buffer and an
 * SP6_Wireless.bin file under a Documents subfolder that CreateAppDataFolder makes.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Linq;
using System.ComponentModel;
using System.Management;

namespace SP3connector
{
    public partial class SP6 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Packs the four source and four destination calibration corners of the extension screen
        /// into nRF_Retrieve_Buffer 0x90–0xB3. It sends them to the device in one report or three,
        /// depending on the report length, then feeds the same corners to warper_extend and sets
        /// calibration status 1. Nothing is sent or computed when VID_List is empty.
        /// </summary>
        private void nRF_SetCalibrationData_Extend()
        {
            try
            {
                int width = Screen.PrimaryScreen.Bounds.Width;
                int height = Screen.PrimaryScreen.Bounds.Height;

                Extension_Screen();

                if (VID_List.Items.Count > 0)
                {
                    VID_List.SelectedIndex = 0;
                    // ListForHidDevice runs before OpenCapabilities and OpenHIDHandle are read
                    // below, the same order every send in this file uses.
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);
               

                    uint byteCnt = 0;
                    // A new array is zero-filled, so any byte not set below goes out as 0. Its
                    // length matches the device's output report length, which WriteFile on a HID
                    // handle expects.
                    byte[] outputUSB = new byte[OpenCapabilities.OutputReportByteLength];

                    listBox2.Items.Insert(0, "Set Calibration Data_Extend");

                    // Each coordinate takes two bytes: LSB_Axis's result first, then the value
                    // divided by 256 and truncated by the byte cast, so 1000 puts 3 in the second
                    // byte. Sources fill 0x90–0x9F as X,Y pairs for corners 0 to 3, and
                    // destinations fill 0xA0–0xAF in the same order.
                    nRF_Retrieve_Buffer[0x90] = LSB_Axis(srcX_Extend[0]);
                    nRF_Retrieve_Buffer[0x91] = (byte)(srcX_Extend[0] / 256f);

                    nRF_Retrieve_Buffer[0x92] = LSB_Axis(srcY_Extend[0]);
                    nRF_Retrieve_Buffer[0x93] = (byte)(srcY_Extend[0] / 256f);

                    nRF_Retrieve_Buffer[0x94] = LSB_Axis(srcX_Extend[1]);
                    nRF_Retrieve_Buffer[0x95] = (byte)(srcX_Extend[1] / 256f);

                    nRF_Retrieve_Buffer[0x96] = LSB_Axis(srcY_Extend[1]);
                    nRF_Retrieve_Buffer[0x97] = (byte)(srcY_Extend[1] / 256f);

                    nRF_Retrieve_Buffer[0x98] = LSB_Axis(srcX_Extend[2]);
                    nRF_Retrieve_Buffer[0x99] = (byte)(srcX_Extend[2] / 256f);

                    nRF_Retrieve_Buffer[0x9A] = LSB_Axis(srcY_Extend[2]);
                    nRF_Retrieve_Buffer[0x9B] = (byte)(srcY_Extend[2] / 256f);

                    nRF_Retrieve_Buffer[0x9C] = LSB_Axis(srcX_Extend[3]);
                    nRF_Retrieve_Buffer[0x9D] = (byte)(srcX_Extend[3] / 256f);

                    nRF_Retrieve_Buffer[0x9E] = LSB_Axis(srcY_Extend[3]);
                    nRF_Retrieve_Buffer[0x9F] = (byte)(srcY_Extend[3] / 256f);

                    nRF_Retrieve_Buffer[0xA0] = LSB_Axis(dstX_Extend[0]);
                    nRF_Retrieve_Buffer[0xA1] = (byte)(dstX_Extend[0] / 256f);

                    nRF_Retrieve_Buffer[0xA2] = LSB_Axis(dstY_Extend[0]);
                    nRF_Retrieve_Buffer[0xA3] = (byte)(dstY_Extend[0] / 256f);

                    nRF_Retrieve_Buffer[0xA4] = LSB_Axis(dstX_Extend[1]);
                    nRF_Retrieve_Buffer[0xA5] = (byte)(dstX_Extend[1] / 256f);

                    nRF_Retrieve_Buffer[0xA6] = LSB_Axis(dstY_Extend[1]);
                    nRF_Retrieve_Buffer[0xA7] = (byte)(dstY_Extend[1] / 256f);

                    nRF_Retrieve_Buffer[0xA8] = LSB_Axis(dstX_Extend[2]);
                    nRF_Retrieve_Buffer[0xA9] = (byte)(dstX_Extend[2] / 256f);

                    nRF_Retrieve_Buffer[0xAA] = LSB_Axis(dstY_Extend[2]);
                    nRF_Retrieve_Buffer[0xAB] = (byte)(dstY_Extend[2] / 256f);

                    nRF_Retrieve_Buffer[0xAC] = LSB_Axis(dstX_Extend[3]);
                    nRF_Retrieve_Buffer[0xAD] = (byte)(dstX_Extend[3] / 256f);

                    nRF_Retrieve_Buffer[0xAE] = LSB_Axis(dstY_Extend[3]);
                    nRF_Retrieve_Buffer[0xAF] = (byte)(dstY_Extend[3] / 256f);

                    // The main screen ID is the other of 4 and 5. An extended ID of 5 gives main
                    // 4, and any other extended ID, including 4, gives main 5.
                    if (DualScreen_ID_Extended == 5)
                    {
                        DualScreen_ID_Main = 4;
                    }
                    else
                    {
                        DualScreen_ID_Main = 5;
                    }

                    // Bytes 0xA0–0xB3 stay only in nRF_Retrieve_Buffer; neither branch below
                    // copies them into a report.
                    nRF_Retrieve_Buffer[0xB0] = (byte)DualScreen_ID_Main;
                    nRF_Retrieve_Buffer[0xB1] = (byte)DualScreen_ID_Extended;

                    nRF_Retrieve_Buffer[0xB2] = 13;
                    nRF_Retrieve_Buffer[0xB3] = 13;


                    // A 33-byte report carries everything in one message: byte 0 is the report ID
                    // 0, byte 1 the command 0x63, bytes 2–17 the sixteen source bytes, and the
                    // extended screen ID sits in both byte 18 and byte 22. Destination corners are
                    // not sent in this branch.
                    if (OpenCapabilities.OutputReportByteLength == 33)
                    {

                        // j runs from 0 to 15 inclusive, copying buffer 0x90..0x9F into report
                        // bytes 2..17.
                        for (int j = 0; j <= 15; j++)
                        {
                            outputUSB[j + 2] = nRF_Retrieve_Buffer[j + 0x90];
                        }

                        outputUSB[0] = 0;
                        outputUSB[1] = 0x63;

                        outputUSB[18] = (byte)DualScreen_ID_Extended;
                        outputUSB[22] = (byte)DualScreen_ID_Extended;

                        Win32Api.WriteFile(OpenHIDHandle, outputUSB, OpenCapabilities.OutputReportByteLength, out byteCnt, IntPtr.Zero);
                        listBox2.Items.Insert(0, "Ext : c");

                    }
                    else
                    {

                        // Other report lengths split the data into three 0x63 reports, told apart
                        // by byte 2. Sub-index 0 carries source corners 0 and 1, sub-index 1
                        // carries corners 2 and 3, and sub-index 2 carries the extended screen ID.
                        // Each coordinate takes two bytes in bytes 3–10.
                        outputUSB[3] = LSB_Axis(srcX_Extend[0]);
                        outputUSB[4] = (byte)(srcX_Extend[0] / 256f);

                        outputUSB[5] = LSB_Axis(srcY_Extend[0]);
                        outputUSB[6] = (byte)(srcY_Extend[0] / 256f);

                        outputUSB[7] = LSB_Axis(srcX_Extend[1]);
                        outputUSB[8] = (byte)(srcX_Extend[1] / 256f);

                        outputUSB[9] = LSB_Axis(srcY_Extend[1]);
                        outputUSB[10] = (byte)(srcY_Extend[1] / 256f);

                        outputUSB[0] = 0;
                        outputUSB[1] = 0x63;
                        outputUSB[2] = 0x00;

                        Win32Api.WriteFile(OpenHIDHandle, outputUSB, OpenCapabilities.OutputReportByteLength, out byteCnt, IntPtr.Zero);
                        listBox2.Items.Insert(0, "Ext : c 0");


                        outputUSB[3] = LSB_Axis(srcX_Extend[2]);
                        outputUSB[4] = (byte)(srcX_Extend[2] / 256f);

                        outputUSB[5] = LSB_Axis(srcY_Extend[2]);
                        outputUSB[6] = (byte)(srcY_Extend[2] / 256f);

                        outputUSB[7] = LSB_Axis(srcX_Extend[3]);
                        outputUSB[8] = (byte)(srcX_Extend[3] / 256f);

                        outputUSB[9] = LSB_Axis(srcY_Extend[3]);
                        outputUSB[10] = (byte)(srcY_Extend[3] / 256f);

                        outputUSB[0] = 0;
                        outputUSB[1] = 0x63;
                        outputUSB[2] = 0x01;

                        Win32Api.WriteFile(OpenHIDHandle, outputUSB, OpenCapabilities.OutputReportByteLength, out byteCnt, IntPtr.Zero);
                        listBox2.Items.Insert(0, "Ext : c 1");


                        // The buffer is reused, so this third report still holds corners 2 and 3
                        // in bytes 4–10; only byte 3 is replaced, by the ID.
                        outputUSB[0] = 0;
                        outputUSB[1] = 0x63;
                        outputUSB[2] = 0x02;

                        outputUSB[3] = (byte)DualScreen_ID_Extended;
                   
                        Win32Api.WriteFile(OpenHIDHandle, outputUSB, OpenCapabilities.OutputReportByteLength, out byteCnt, IntPtr.Zero);
                        listBox2.Items.Insert(0, "Ext : c 2");
                    }


                    // Blocks the calling thread for 500 ms after the last write, before the local
                    // warp is rebuilt.
                    Thread.Sleep(500);

                    // The warp is set from the same arrays that were sent, destination before
                    // source, and computeWarp runs only after both corner sets are given.
                    warper_extend.setDestination
                        (dstX_Extend[0], dstY_Extend[0], dstX_Extend[1], dstY_Extend[1], dstX_Extend[2], dstY_Extend[2], dstX_Extend[3], dstY_Extend[3]);

                    warper_extend.setSource
                        (srcX_Extend[0], srcY_Extend[0], srcX_Extend[1], srcY_Extend[1], srcX_Extend[2], srcY_Extend[2], srcX_Extend[3], srcY_Extend[3]);
                 
                    warper_extend.computeWarp();
                    UpdateTrackingUtilization_Extend();

                    // Set_Calibration_Status(1) and a zero smoothingBufferIndex are also what
                    // Menu_Calibration_Extend_ESC_Click applies when extension calibration is
                    // left.
                    Set_Calibration_Status(1);

                    smoothingBufferIndex = 0;

                    // When an extension screen is detected, nRF_Timer restarts at a 1000 ms
                    // interval with the extension hello flag set and the main hello flag cleared.
                    if (Extension_Screen_Detect())
                    {
                        nRF_Timer_Start_hello_Ext_Is = true;
                        nRF_Timer_Start_Hello_Is = false;
                        nRF_Timer.Interval = 1000; //1SEC
                        nRF_Timer.Start();
                    }                                 
            
                }                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
                                         
        /// <summary>
        /// Sends one report with byte 1 set to 0x53 and every other payload byte zero.
        /// Menu_Exit_Click calls it before ending the process. Does nothing when VID_List is empty.
        /// </summary>
        private void nRF_Stop()
        {
            try
            {
                if (VID_List.Items.Count > 0)
                {
                    VID_List.SelectedIndex = 0;
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);

                    uint byteCnt = 0;
                    byte[] outputUSB = new byte[OpenCapabilities.OutputReportByteLength];

                    outputUSB[0] = 0;
                    outputUSB[1] = 0x53;

                    Win32Api.WriteFile(OpenHIDHandle, outputUSB, OpenCapabilities.OutputReportByteLength, out byteCnt, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        private void nRF_SetWindows()
        {
            
        }


        /// <summary>
        /// Reading calibration data goes through nRF_Hello(0), the same call
        /// contextMenuStrip_Opening makes before the menu appears.
        /// </summary>
        private void nRF_GetCalibrationData()
        {
            nRF_Hello(0);
        }


        private void nRF_SetCalculatedMousePoint()
        {

        }

        #region bn_for system control
        /// <summary>
        /// Resets the progress bar and the log. The label shows Value times 5 followed by " %", so
        /// 0 reads "0 %" and a bar value of 20 would read "100 %".
        /// </summary>
        private void bn_clear_Click(object sender, EventArgs e)
        {
            progressBar1.Value = 0;
            label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + " %";

            listBox2.Items.Clear();
        }
        #endregion bn for system control

        /// <summary>
        /// Opens the tray menu on any click by invoking the NotifyIcon's non-public ShowContextMenu
        /// through reflection. Where NotifyIcon has no such method (Mono), the menu is shown at the
        /// cursor.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                System.Reflection.MethodInfo method = typeof(System.Windows.Forms.NotifyIcon).GetMethod("ShowContextMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (method != null)
                    method.Invoke(this.notifyIcon1, null);
                else
                    this.notifyIcon1.ContextMenuStrip.Show(Cursor.Position);

                // Visible and Enabled are forced on after either branch. This matters after
                // Menu_About_Click, which disables the strip and does not re-enable it.
                this.notifyIcon1.ContextMenuStrip.Visible = true;
                this.notifyIcon1.ContextMenuStrip.Enabled = true;

                // Each click arms Timer_RightKey with a 4000 ms interval, so it fires four seconds
                // after the menu is shown.
                Timer_RightKey.Interval = 4000;
                Timer_RightKey.Enabled = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs before the tray menu appears. Its body runs unless all three of Run_Ctrl_F10_Is,
        /// Run_Ctrl_F11_Is and Run_Ctrl_XX_Is are true. So even while Run_Ctrl_XX_Is is set by a
        /// calibration handler, the menu is still refreshed if either Ctrl flag is false.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (!Run_Ctrl_F10_Is || !Run_Ctrl_F11_Is || !Run_Ctrl_XX_Is)
                {
                    iSystemProcess();
                    nRF_Hello(0); //auto calibration or manual calibration.

                    // Exactly one calibration entry is shown: Menu_Calibration_Mode when
                    // Run_Auto_Calibration_Correction_Is is set, otherwise the single
                    // Menu_Calibration item.
                    if (Run_Auto_Calibration_Correction_Is)
                    {
                        Menu_Calibration.Visible = false;
                        Menu_Calibration_Mode.Visible = true;
                    }
                    else
                    {
                        Menu_Calibration.Visible = true;
                        Menu_Calibration_Mode.Visible = false;
                    }

                    // On Windows 7 with brand "P", the device is switched to mouse mode and the
                    // Mouse item is checked only on the first opening in this run.
                    // run_win7_mouse_1stTime_Is stays true afterwards, so later openings leave the
                    // mode and the checks untouched.
                    if (Platform_Windows7_Is && str_brand == "P"  && run_win7_mouse_1stTime_Is == false)
                    {
                        run_win7_mouse_1stTime_Is = true;

                        nRF_Set_Mouse_or_Touch(0);
                        Menu_Setting.Visible = true;
                        Menu_Setting_Mouse.Checked = true;
                        Menu_Setting_Mouse.Enabled = true;
                        Menu_Setting_Mouse.Visible = true;
                        Menu_Setting_Touch.Checked = false;
                        Menu_Setting_Touch.Enabled = true;
                        Menu_Setting_Touch.Visible = true;
                    }
                    toolStripSeparator2.Visible = false;
                 
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region menu_selection_list
        #region menu_1
        /// <summary>
        /// Starts manual calibration of the main screen. It sets Run_Ctrl_XX_Is, turns off preview
        /// mode and the mouse hook, and selects main-screen mode. It then hides the desktop and the
        /// toolbar before ManualCalibration_Process runs.
        /// </summary>
        private void Menu_Calibration_Click(object sender, EventArgs e)
        {
            try
            {
                Run_Ctrl_XX_Is = true;
                Desktop_Hide();

                nRF_Preview_CmosArea_Mode_Is = false;
                Use_Mouse_Hook_Is = false;

                vMain_xExtend_mode_Is = true; //main screen  
                Menu_Status(1);
                listBox2.Items.Clear();
                listBox2.Items.Insert(0, "--- Calibration Start ---");

                Send_Message_LightPenIII_HideToolBar();
                ManualCalibration_Process();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_1

        #region menu_2
        /// <summary>
        /// Body is identical to Menu_Calibration_Click, step for step.
        /// </summary>
        private void Menu_Calibration_Manual_Click(object sender, EventArgs e)
        {
            try
            {
                Run_Ctrl_XX_Is = true;
                Desktop_Hide();

                nRF_Preview_CmosArea_Mode_Is = false;
                Use_Mouse_Hook_Is = false;

                vMain_xExtend_mode_Is = true; //main screen 
                Menu_Status(1);
                listBox2.Items.Clear();
                listBox2.Items.Insert(0, "--- Calibration Start ---");

                Send_Message_LightPenIII_HideToolBar();
                ManualCalibration_Process();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_2

        #region menu_3
        /// <summary>
        /// Starts auto calibration. Unlike the manual handlers it has no try block and leaves
        /// nRF_Preview_CmosArea_Mode_Is, Use_Mouse_Hook_Is and vMain_xExtend_mode_Is unchanged.
        /// nRF_CG_ReadData(121) is issued with AutoCalibrationMode_Is and
        /// CG3101_Noisy_Ratio_Data_Is already set, and before AutoCalibration_Process.
        /// </summary>
        private void Menu_Calibration_Auto_Click(object sender, EventArgs e)
        {
            Run_Ctrl_XX_Is = true;
            Menu_Status(1);

            Desktop_Hide();
            Send_Message_LightPenIII_HideToolBar();
            AutoCalibrationMode_Is = true;
            CG3101_Noisy_Ratio_Data_Is = true;
            nRF_CG_ReadData(121);
           
            listBox2.Items.Clear();
            AutoCalibration_Process();
        }
        #endregion menu_3

        #region menu_4
        private void Menu_Setting_Mouse_Click(object sender, EventArgs e)
        {
            listBox2.Items.Insert(0, "> Set : Mouse Mode");
            // Mouse and Touch pass 0 and 1 to nRF_Set_Mouse_or_Touch; 0 is also what the first
            // Windows 7 menu opening sends.
            nRF_Set_Mouse_or_Touch(0);
        }
        #endregion menu_4

        #region menu_5
        private void Menu_Setting_Touch_Click(object sender, EventArgs e)
        {
            listBox2.Items.Insert(0, "> Set : Touch Mode");
            nRF_Set_Mouse_or_Touch(1);
        }
        #endregion menu_5

        #region menu_6
        /// <summary>
        /// Enters main-screen preview. It hides and minimizes this form and reads CG data at
        /// CG_bin_addr. It then turns preview mode on and canvas mode off before
        /// nRF_Preview_CmosArea_Initial_Form builds the preview form.
        /// </summary>
        private void Menu_PreviewPosition_Click(object sender, EventArgs e)
        {
            try
            {
                this.Hide();
                WindowState = FormWindowState.Minimized;
                // Ctrl6_ShowForm_Is is cleared together with hiding the form, as
                // ReadThePairingCode_Bin also does when it shows StoreForm.
                Ctrl6_ShowForm_Is = false;

                listBox2.Items.Clear();
                listBox2.Items.Insert(0, "--- Preview Position Start ---");

                Label_Bin_TextDisplay_Is = false;
                run_Preview_Position_Is = true;

                nRF_CG_ReadData(CG_bin_addr);
                nRF_Preview_CmosArea_Mode_Is = true;
                nRF_Canvas_Mode_Is = false;

                Desktop_Hide();
                vMain_xExtend_mode_Is = true; //main screen 
                Menu_Status(1);
                nRF_Preview_CmosArea_Initial_Form();

                Get_Four_More_Points_Is = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_6

        #region menu_7
        /// <summary>
        /// Extension-screen manual calibration differs from the main-screen handlers in three ways:
        /// it turns the mouse hook on, clears vMain_xExtend_mode_Is, and does not set
        /// Run_Ctrl_XX_Is. Its ESC handler clears Run_Ctrl_XX_Is.
        /// </summary>
        private void Menu_Calibration_Extend_Click(object sender, EventArgs e)
        {
            try
            {
                Desktop_Hide();

                nRF_Preview_CmosArea_Mode_Is = false;
                Use_Mouse_Hook_Is = true;

                vMain_xExtend_mode_Is = false; //extend screen  
                Menu_Status(1);
                listBox2.Items.Clear();
                listBox2.Items.Insert(0, "--- Calibration (Extension Screen) Start ---");

                Send_Message_LightPenIII_HideToolBar();
                ManualCalibration_Extend_Process();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_7

        #region menu_8
        /// <summary>
        /// Leaves extension calibration. It closes and disposes ManualCalibrationForm_Extend, shows
        /// the cursor, restores the toolbar and resets ManualCalibrationState_Extend to 0. A
        /// disposed form cannot be shown again, so a later calibration needs a new form instance.
        /// </summary>
        private void Menu_Calibration_Extend_ESC_Click(object sender, EventArgs e)
        {
            try
            {
                Run_Ctrl_XX_Is = false;

                this.notifyIcon1.ContextMenuStrip.Enabled = true;
                ManualCalibrationForm_Extend.Close();
                ManualCalibrationForm_Extend.Dispose();
                this.notifyIcon1.ContextMenuStrip.Enabled = true;
                Cursor.Show();
                Menu_Status(3);
      
                Send_Message_LightPenIII_ShowToolBar();

                Set_Calibration_Status(1);
                smoothingBufferIndex = 0;

                ManualCalibrationState_Extend = 0;
                nRF_Preview_CmosArea_Mode_Is = false;

                listBox2.Items.Insert(0, " Preview_Position Process : Stop ");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_8

        #region menu_9
        private void Menu_PreviewPosition_Extend_Click(object sender, EventArgs e)
        {
            try
            {
                nRF_Preview_CmosArea_Mode_Is = true;
                nRF_Canvas_Mode_Is = false;

                Desktop_Hide();
                vMain_xExtend_mode_Is = false; //extend screen    
                Menu_Status(1);
                nRF_Preview_CmosArea_Initial_Form();
                Get_Four_More_Points_Is = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_9

        #region menu_10
        /// <summary>
        /// Leaves extension preview. The four Red_Point pairs and previewCount are reset to 0, and
        /// the preview form is closed and disposed, so the next preview needs a new instance.
        /// </summary>
        private void Menu_PreviewPosition_Extend_ESC_Click(object sender, EventArgs e)
        {
            try
            {
                Run_Ctrl_XX_Is = false;
                // Parks the cursor at 80% of the screen in each direction, truncated to int; a
                // 1920×1080 screen gives (1536, 864).
                Cursor.Position = new Point((int)(screenWidth - screenWidth * 0.20), (int)(screenHeight - screenHeight * 0.20));

                for (int i = 0; i < 4; i++)
                {
                    Red_PointX[i] = 0;
                    Red_PointY[i] = 0;
                }

                nRF_Preview_CmosArea_Mode_Is = false;
                nRF_PreviewPosition_Form.Close();
                nRF_PreviewPosition_Form.Dispose();

                previewCount = 0;
                Menu_Status(3);

                listBox2.Items.Insert(0, " Preview_Position(Extension) Process : Stop ");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_10

        #region menu_11
        /// <summary>
        /// Builds one "$"-separated string of title, version and build date, dongle version and
        /// CMOS version for About_Dlg. When the device is offline, the last two fields are filled
        /// with spaces.
        /// </summary>
        private void Menu_About_Click(object sender, EventArgs e)
        {
            try
            {
                string source = "";

                if (USB_Device_OnLine_Is)
                {
                    source = str_Program_Name_Title + "$" + str_Version_buildate_all
                                + "$" + dongle_version + "$"
                                + cmos_version;
                }
                else
                {
                    source = str_Program_Name_Title + "$" + str_Version_buildate_all + "  $" + "   $" + "  ";
                }


                #region about the "about" the diorg layout.
                listBox2.Items.Insert(0, "USB Dongle Version. " + dongle_version);
                listBox2.Items.Insert(0, "CMOS Main Board Version. " + cmos_version);

                About_Dlg about_Dlg = new About_Dlg(source);
                about_Dlg.Tag = this;
                #endregion about the "about" the diorg layout.


                // The tray menu is disabled before the modal ShowDialog and stays disabled after
                // it returns; notifyIcon1_MouseClick enables it on the next icon click.
                notifyIcon1.ContextMenuStrip.Enabled = false;
                about_Dlg.ShowDialog();
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_11

        #region menu_12
        private void Menu_PreWindow_Click(object sender, EventArgs e)
        {
            try
            {
                Desktop_Hide();
                nRF_PreviewWindow_Process();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_12

        #region menu_13
        /// <summary>
        /// Shuts down in this order: unregister hotkeys 101–103 on this window handle, hide the
        /// tray icon, send nRF_Stop, wait one second, then end the process with the current exit
        /// code.
        /// </summary>
        private void Menu_Exit_Click(object sender, EventArgs e)
        {
            try
            {
                HotKey.UnRegKey(this.Handle, 101);
                HotKey.UnRegKey(this.Handle, 102);
                HotKey.UnRegKey(this.Handle, 103);

                notifyIcon1.Visible = false;

                nRF_Stop();
                Thread.Sleep(1000);
                Environment.Exit(Environment.ExitCode);
                Application.Exit();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion menu_13
        #endregion menu_selection_list

        /// <summary>
        /// For the wireless model only, saves the given bytes as the pairing file. The path is
        /// built exactly as in ReadThePairingCode_Bin and Read_File_Bin, so those two read back
        /// what is written here.
        /// </summary>
        private void WriteThePairingCode_bin(params byte[] retrieve_buffer)
        {
            try
            {
                if (nRF_SP6_Wireless_Model_Is)
                {
                    string downloadFolderPath = "";

                    downloadFolderPath = CreateAppDataFolder(Environment.SpecialFolder.Personal, "SP6 Driver");
                                
                    // CreateAppDataFolder returns the folder without a trailing separator, so
                    // textBox1.Text is joined directly and decides whether the file lands inside
                    // the folder or beside it.
                    downloadFolderPath = downloadFolderPath + textBox1.Text + "SP6_Wireless.bin";

                    // Create replaces an existing file, so no bytes of a longer old file remain.
                    FileStream fileStream = File.Open(downloadFolderPath, FileMode.Create, FileAccess.ReadWrite);
                    BinaryWriter bw = new BinaryWriter(fileStream);

                    bw.Write(retrieve_buffer);
                 
                    // Closing the BinaryWriter also closes the underlying stream, so the next
                    // Close finds it already closed.
                    bw.Close();

                    fileStream.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Ensures a single folder exists under the given special folder and returns its full path.
        /// The name is trimmed. A name with backslashes must contain exactly one non-empty segment,
        /// so "\SP6 Driver\" becomes "SP6 Driver" while "a\b" throws. A name that is empty after
        /// trimming throws as well.
        /// </summary>
        public static string CreateAppDataFolder(Environment.SpecialFolder specialFolder, string folderName)
        {
            string strFolderRoot = "";
            string strFolderWithAppName = "";

            folderName = folderName.Trim();
            if (folderName != "")
            {
                #region Windows Forms Application - Create a folder on 'My Documents / Application Data '
                try
                {
                    strFolderRoot = Environment.GetFolderPath(specialFolder);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                if (folderName.Contains(@"\"))
                {
                    #region [Extract only the "root folder" name ...]
                    string[] arrFolderNames;
                    int intCount = 0;
                    int intWhichIndexToKeep = -1;
                    arrFolderNames = folderName.Split(Convert.ToChar(@"\"));

                    for (int i = 0; i < arrFolderNames.Length; i++)
                    {
                        if (arrFolderNames[i] != "")
                        {
                            if (intWhichIndexToKeep == -1)
                            {
                                intWhichIndexToKeep = i;
                            }
                            intCount += 1;
                        }
                    }

                    // A name made only of backslashes has zero non-empty segments and also fails
                    // here.
                    if (intCount != 1)
                    {
                        throw new Exception("Invalid folder name specified (this function only creates the root app data folder for the application).");
                    }
                    folderName = arrFolderNames[intWhichIndexToKeep];
                    #endregion [Extract only the "root folder" name ...]
                }
            }

            // Reached with an empty folderName only when the trimmed input was empty;
            // strFolderRoot is then never filled.
            if (folderName == "")
            {
                throw new Exception("Processed folder name resulted in an empty string.");
            }

            try
            {
                #region [Concate the folder paths together]
                strFolderWithAppName = Path.Combine(strFolderRoot, folderName);
                // CreateDirectory also succeeds on an existing folder, so repeated calls return
                // the same path either way.
                if (Directory.Exists(strFolderWithAppName) == false)
                {
                    Directory.CreateDirectory(strFolderWithAppName);
                }
                #endregion [Concate the folder paths together]
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion Windows Forms Application - Create a folder on 'My Documents / Application Data '

            return strFolderWithAppName;
        }

        /// <summary>
        /// Sends a report with byte 1 set to 0x52 and byte 2 set to index cast to a byte. The cast
        /// is unchecked, so 300 would go out as 44. Does nothing when VID_List is empty.
        /// </summary>
        private void nRF_AskDongle_RetrievePairingData(int index)
        {
            try
            {
                if (VID_List.Items.Count > 0)
                {
                    VID_List.SelectedIndex = 0;
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);

                    uint byteCnt = 0;
                    byte[] outputUSB = new byte[OpenCapabilities.OutputReportByteLength];

                    outputUSB[0] = 0x00;
                    outputUSB[1] = 0x52;
                    outputUSB[2] = (byte)index;
                   
                    Win32Api.WriteFile(OpenHIDHandle, outputUSB, OpenCapabilities.OutputReportByteLength, out byteCnt, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void bn_WriteRetrievePairingCode_Click(object sender, EventArgs e)
        {
            try
            {
                if (nRF_SP6_Wireless_Model_Is)
                {
                    // RetrieveIndex is reset before the request so that it matches the index 0
                    // being sent.
                    RetrieveIndex = 0;
                    nRF_AskDongle_RetrievePairingData(0);
                }
          
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// For the wireless model, loads the saved pairing file into nRF_Retrieve_Buffer and passes
        /// it on with nRF_Set_StorePairingData(0). When the file is absent, it instead shows
        /// StoreForm with StoreFormMessage set to 1 and hides and minimizes this form.
        /// </summary>
        private void ReadThePairingCode_Bin()
        {
            try
            {
                if (nRF_SP6_Wireless_Model_Is)
                {
                    string downloadFolderPath = "";

                    downloadFolderPath = CreateAppDataFolder(Environment.SpecialFolder.Personal, "SP6 Driver");

                    downloadFolderPath = downloadFolderPath + textBox1.Text + "SP6_Wireless.bin";

                    if (File.Exists(downloadFolderPath))
                    {
                        StoreFormMessage = 0;

                        // OpenOrCreate only opens here, because the file exists at this point.
                        FileStream fileStream = File.Open(downloadFolderPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                        BinaryReader br = new BinaryReader(fileStream);

                        int FileSize = Convert.ToInt16(fileStream.Length);

                        // ReadBytes returns a new array of the file's length, which replaces
                        // nRF_Retrieve_Buffer; Read_File_Bin's 150-byte path copies into the
                        // existing array instead.
                        nRF_Retrieve_Buffer = br.ReadBytes(FileSize);

                        br.Close();
                        fileStream.Close();
                        Store_index = 0;

                        nRF_Set_StorePairingData(0);
                    }
                    else
                    {
                        Show_Form_Layout(0);
                        Menu_Status(3);
                        // Menu_Status is called with 3 and then 2 before StoreForm is shown; the
                        // order of these calls is kept as written.
                        Menu_Status(2);
                        StoreFormMessage = 1;
                        StoreForm storeFormForm = new StoreForm();

                        storeFormForm.Show();

                        this.Hide();

                        WindowState = FormWindowState.Minimized;
                        Ctrl6_ShowForm_Is = false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads the pairing file into nRF_Retrieve_Buffer in one of two ways. When the file is
        /// exactly 150 bytes and FileSize150_Is is true, the bytes are copied into indexes 0–149 of
        /// the existing buffer, keeping its length and any later bytes. Otherwise the buffer is
        /// replaced by the file contents and takes their length. A missing file or a non-wireless
        /// model leaves the buffer unchanged.
        /// </summary>
        private void Read_File_Bin(bool FileSize150_Is)
        {
            try
            {
                byte[] Read_nRF_Retrieve_Buffer = new byte[150];

                if (nRF_SP6_Wireless_Model_Is)
                {
                    string downloadFolderPath = "";

                    downloadFolderPath = CreateAppDataFolder(Environment.SpecialFolder.Personal, "SP6 Driver");

                    downloadFolderPath = downloadFolderPath + textBox1.Text + "SP6_Wireless.bin";

                    if (File.Exists(downloadFolderPath))
                    {
                        StoreFormMessage = 0;

                        FileStream fileStream = File.Open(downloadFolderPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                        BinaryReader br = new BinaryReader(fileStream);

                        int FileSize = Convert.ToInt16(fileStream.Length);

                        if (FileSize == 150 && FileSize150_Is == true) //two build
                        {
                            Read_nRF_Retrieve_Buffer = br.ReadBytes(FileSize);
                            // The copy path requires the existing buffer to hold at least 150
                            // bytes, since it writes indexes 0 through 149.
                            for(int i=0;i<=149;i++)
                            {
                                nRF_Retrieve_Buffer[i] = Read_nRF_Retrieve_Buffer[i];
                            }
                    
                        }
                        else
                        {
                            nRF_Retrieve_Buffer = br.ReadBytes(FileSize);  
                        }

                        br.Close();
                        fileStream.Close();
                    
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
