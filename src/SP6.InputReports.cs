/*
 * Handles each input report from the receiver in one dispatcher on the form, with byte 1 choosing
 * among several jobs. These are hello replies for the main and extended screens, pen positions for
 * single-pointer mouse, multi-pen and dual-screen use, pairing read-back and store chains, camera
 * register replies, status codes and a few control requests. Nearly all state lives in form fields
 * shared with the timers and other members of SP6. The calibration corners srcX/srcY feed
 * LoadCalibrationData and the warpers, and Timer_Chk_Point, Timer_Temp, Timer_RightKey and
 * nRF_Timer do the deferred work chosen by the switch values set here. The handshake has to finish
 * before position reports map correctly, and the read-back and store chains advance one chunk per
 * reply by asking for the next. Results leave as output reports written with WriteFile on
 * OpenHIDHandle, as cursor calls on eMouse, or as multi-pen text messages.
 */
using System;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using System.Security.Principal;
using System.Data.Odbc;
using Microsoft.Win32;
using System.Threading;
using System.IO.Ports;
using System.Data.OleDb;

namespace SP3connector
{
    public partial class SP6 : Form
    {
        /// <summary>
        /// Dispatches one input report from the receiver. Byte 0 must be 0 for every branch, and
        /// byte 1 selects the branch. Most branches read fixed offsets up to byte 24 without
        /// checking the length, so the caller must pass a full-length report. bufferW is sized to
        /// the receiver's output report length, so every WriteFile below sends a whole report.
        /// </summary>
        public void ShowHIDData(Byte[] buffer)
        {
            // Built only in the multi-pen path when touch reports are not sent back to the
            // receiver. Every other path leaves it empty.
            string multiPenMessage = string.Empty;
            // Receives the byte count from each WriteFile call below. Nothing in this method reads
            // it afterwards.
            UInt32 bytesWritten;
            // A new array is made on every call, and the runtime fills it with zeros. Any byte a
            // branch does not set goes out as 0. For example, the mouse path writes only bytes
            // 0..6, so byte 7 onward is sent as 0.
            Byte[] bufferW = new Byte[OpenCapabilities.OutputReportByteLength];
            // warp writes its result into x2 and y2 through ref. The multi-pen code reuses the
            // same pair for every pen in turn, so each pen's result is copied into its
            // MultiPen_PenN fields before the next pen's warp overwrites it.
            float x2 = 0f;
            float y2 = 0f;
            // The first report of any kind starts the hello handshake once. The flag is set only
            // after nRF_Hello and the extension check succeed, so if either throws, the next
            // report tries again.
            if (Knock_Door_First_Time_Only_Is == false)
            {
                try
                {
                    // Requests step 0 of the main-screen hello. The receiver answers with a report
                    // whose byte 1 is 0x59 or 0x4E, which the next branch handles.
                    nRF_Hello(0);
                    // When a second screen is found, nRF_Timer is armed and the extended-hello
                    // flag is chosen over the plain-hello flag. Whatever nRF_Timer does on its
                    // tick reads these two flags, so they must stay mutually exclusive.
                    if (Extension_Screen_Detect() == true)
                    {
                        // The timer ticks once per second. Its handler reads the two flags set
                        // below to decide which hello to send.
                        nRF_Timer.Interval = 1000;
                        nRF_Timer.Start();
                        nRF_Timer_Start_Hello_Is = false;
                        nRF_Timer_Start_hello_Ext_Is = true;
                    }
                    Knock_Door_First_Time_Only_Is = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // Hello reply that the log reports as "said YES". The screen size is read from the
            // primary screen each time here, so the later scaling uses the size at handshake time.
            if ((buffer[0] == 0) && (buffer[1] == 0x59))
            {
                // Only the primary screen is measured, even when a second screen exists. Every
                // later scale factor in this method that uses screenWidth or screenHeight depends
                // on these two values.
                screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                // Cleared on every hello reply, whether the receiver said yes or no.
                Strong_Ambient_Light_Is = false;
                // A 33-byte output report means the receiver sends all four calibration corners,
                // the main-screen ID and the versions in a single report. Shorter reports spread
                // the same data over three hello steps, chosen by buffer[2].
                if (OpenCapabilities.OutputReportByteLength == 33)
                {
                    try
                    {
                        // Each coordinate is a little-endian 16-bit value, low byte first. For
                        // example, bytes 0x34 and 0x12 give 0x34 + 0x12*256 = 4660.
                        srcX[0] = buffer[2] + buffer[3] * 256;
                        srcY[0] = buffer[4] + buffer[5] * 256;
                        srcX[1] = buffer[6] + buffer[7] * 256;
                        srcY[1] = buffer[8] + buffer[9] * 256;
                        srcX[2] = buffer[10] + buffer[11] * 256;
                        srcY[2] = buffer[12] + buffer[13] * 256;
                        srcX[3] = buffer[14] + buffer[15] * 256;
                        srcY[3] = buffer[16] + buffer[17] * 256;
                        // Items.Insert(0, ...) puts each line at the top of the log, so the newest
                        // entry is first. The blank line inserted next ends up above the ID line
                        // and acts as a separator.
                        listBox2.Items.Insert(0, "ID_Main_Screen : " + buffer[18].ToString());
                        listBox2.Items.Insert(0, " ");
                        // Report 0x70 compares this ID with its byte 6 to decide whether a point
                        // belongs to the main screen.
                        DualScreen_ID_Main = buffer[18];
                        // In this layout byte 23 is 0 for the wireless model and any other value
                        // means wired. In the multi-step layout the same flag comes from buffer[8]
                        // (step 2) or buffer[3] (the NO reply).
                        if (buffer[23] == 0)
                        {
                            nRF_SP6_Wireless_Model_Is = true;
                        }
                        else
                        {
                            nRF_SP6_Wireless_Model_Is = false;
                        }
                        // The receiver version byte is recorded before the calibration is loaded.
                        nRF_USB_Dongle_Version(buffer[24]);
                        // Calibration data is loaded only after all four srcX/srcY corners and the
                        // ID are filled, so that LoadCalibrationData sees a complete set.
                        LoadCalibrationData();
                        // In this layout the extended hello is requested straight from the main
                        // hello reply. The 0x79 branch further down accepts replies only for 11-
                        // or 31-byte output reports, so it does not process a 0x79 reply while the
                        // output report length is 33.
                        if (Extension_Screen_Detect() == true)
                        {
                            nRF_hello_Extend(0x00);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                else
                {
                    try
                    {
                        // Three-step hello. Step 0 carries corners 0 and 1, step 1 carries corners
                        // 2 and 3, and step 2 carries the settings. Each step requests the next
                        // with nRF_Hello(n+1), so a lost reply stalls the sequence at that step.
                        switch (buffer[2])
                        {
                            // Step 0 opens the log for the handshake. The size printed is the
                            // primary-screen size just read above.
                            case 0:
                                listBox2.Items.Insert(0, " ");
                                listBox2.Items.Insert(0, ">>> Hello : Start  (Yes)");
                                listBox2.Items.Insert(0, "Hello : USB Dongle said  _YES_   " + screenWidth.ToString() + "x" + screenHeight.ToString());
                                listBox2.Items.Insert(0, "Hello : 0");
                                // Byte 2 holds the step number, so the coordinate pairs start at
                                // byte 3. For example, bytes 3 and 4 holding 0x00 and 0x02 give
                                // srcX[0] = 0 + 256*2 = 512.
                                srcX[0] = buffer[3] + 256 * buffer[4];
                                srcY[0] = buffer[5] + 256 * buffer[6];
                                srcX[1] = buffer[7] + 256 * buffer[8];
                                srcY[1] = buffer[9] + 256 * buffer[10];
                                listBox2.Items.Insert(0, "* src 0(X,Y) : " + srcX[0].ToString() + ", " + srcY[0].ToString() + "   * src 1(X,Y) : " + srcX[1].ToString() + ", " + srcY[1].ToString());
                                // Requesting step 1 only after storing corners 0 and 1 keeps the
                                // corner order fixed. The step 1 reply fills corners 2 and 3.
                                nRF_Hello(1);
                                break;
                            case 1:
                                listBox2.Items.Insert(0, "Hello : 1");
                                srcX[2] = buffer[3] + 256 * buffer[4];
                                srcY[2] = buffer[5] + 256 * buffer[6];
                                srcX[3] = buffer[7] + 256 * buffer[8];
                                srcY[3] = buffer[9] + 256 * buffer[10];
                                listBox2.Items.Insert(0, "* src 2(X,Y) : " + srcX[2].ToString() + ", " + srcY[2].ToString() + "   * src 3(X,Y) : " + srcX[3].ToString() + ", " + srcY[3].ToString());
                                nRF_Hello(2);
                                break;
                            case 2:
                                listBox2.Items.Insert(0, "Hello : 2");
                                // In step 2, byte 3 is the main-screen ID, not a coordinate.
                                DualScreen_ID_Main = buffer[3];
                                listBox2.Items.Insert(0, "*** 1. ID Main : " + DualScreen_ID_Main.ToString());
                                // buffer[4] is the raw noise-ratio setting. The up/down key text
                                // shows it in hex, so a value of 0x1F appears as "1F".
                                Get_CG3101_Noisy_Ratio_Data = buffer[4];
                                // ToString("X2") gives two uppercase hex digits, so a value of 10
                                // shows as "0A".
                                CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :  " + Get_CG3101_Noisy_Ratio_Data.ToString("X2");
                                listBox2.Items.Insert(0, "*** 2. Noise Ratio : (Bin) " + Get_CG3101_Noisy_Ratio_Data.ToString("X2"));
                                listBox2.Items.Insert(0, "*** 3. OP : 0x" + buffer[5].ToString("X2"));
                                // The flag starts false on every step-2 reply. Only the version
                                // ranges below can turn it on, so a receiver outside those ranges
                                // is never allowed to change the model.
                                Can_Set_Model_Parameter_Is = false;
                                // buffer[5] packs two fields into one byte. The high nibble is the
                                // model parameter and the low nibble is the mouse/touch mode. For
                                // example, 0x21 gives model 2 and mode 1 (touch).
                                Get_model_parameter = buffer[5] >> 4;
                                // Masking with 15 keeps the low nibble, so the mode is 0..15. Only
                                // 0 and 1 are treated specially further down.
                                Get_Mouse_Touch = buffer[5] & 15;

                                // Whether the model group can be changed depends on the receiver's
                                // version byte, buffer[9]. In the ranges 0x86..0x89 and 0x66..0x70
                                // only bit 0 of the model parameter is kept, so only 0 or 1
                                // remains. Versions at or above 0x96 keep the full nibble.
                                if ((buffer[9] >= 0x86) && (buffer[9] <= 0x89))
                                {
                                    // For example, version 0x87 with model nibble 3 sets the flag,
                                    // and 3 & 1 leaves model 1.
                                    Can_Set_Model_Parameter_Is = true;
                                    Get_model_parameter = Get_model_parameter & 0x01;
                                }
                                // The two ranges do not overlap, so at most one mask applies. For
                                // example, version 0x67 with model nibble 2 gives 2 & 1 = 0.
                                if ((buffer[9] >= 0x66) && (buffer[9] <= 0x70))
                                {
                                    Can_Set_Model_Parameter_Is = true;
                                    Get_model_parameter = Get_model_parameter & 0x01;
                                }
                                // This check runs after the range checks and only sets the flag.
                                // It never masks the parameter, so versions from 0x96 up keep all
                                // four bits.
                                if (buffer[9] >= 0x96) Can_Set_Model_Parameter_Is = true;

                                // When the flag is false, groupBox_Model.Enabled is not changed
                                // here, so the group keeps whatever state it had before.
                                if (Can_Set_Model_Parameter_Is == true)
                                {
                                    groupBox_Model.Enabled = true;
                                    // Values 6, 7 and 10..15 fall to the default branch, which
                                    // logs mode 0 but still sets the title.
                                    switch (Get_model_parameter)
                                    {
                                        // Cases 0 and 1 only log and leave str_Program_Name_Title
                                        // unchanged. Cases 2, 3, 8, 9 and the default set "SP6
                                        // Driver", and cases 4 and 5 set "SPDriver6".
                                        case 0:
                                            listBox2.Items.Insert(0, "*** 3.1 mode :  0");
                                            break;
                                        case 1:
                                            listBox2.Items.Insert(0, "*** 3.1 mode :  IK2");
                                            break;
                                        // Case 2 and case 3 differ only in the log text. Both give
                                        // the same title.
                                        case 2:
                                            listBox2.Items.Insert(0, "*** 3.1 mode :  A");
                                            str_Program_Name_Title = "SP6 Driver";
                                            break;
                                        case 3:
                                            listBox2.Items.Insert(0, "*** 3.1 mode :  IK2 / A");
                                            str_Program_Name_Title = "SP6 Driver";
                                            break;
                                        // Case 4 and case 5 are the only model values that choose
                                        // the "SPDriver6" title.
                                        case 4:
                                            listBox2.Items.Insert(0, "*** 3.1 mode :  P");
                                            str_Program_Name_Title = "SPDriver6";
                                            break;
                                        case 5:
                                            listBox2.Items.Insert(0, "*** 3.1 mode :  IK2 / P");
                                            str_Program_Name_Title = "SPDriver6";
                                            break;
                                        case 8:
                                            listBox2.Items.Insert(0, "*** 3.1 mode :  WA");
                                            str_Program_Name_Title = "SP6 Driver";
                                            break;
                                        case 9:
                                            listBox2.Items.Insert(0, "*** 3.1 mode :  IK2 / WA");
                                            str_Program_Name_Title = "SP6 Driver";
                                            break;
                                        // This also catches values 6 and 7, which only a receiver
                                        // version from 0x96 up can report, because the lower
                                        // ranges mask the parameter down to 0 or 1.
                                        default:
                                            listBox2.Items.Insert(0, "*** 3.1 mode :  0");
                                            str_Program_Name_Title = "SP6 Driver";
                                            break;
                                    }
                                }
                                else
                                {
                                    // When the receiver version does not allow model settings, the
                                    // model is forced to 0 and all four per-model values are
                                    // cleared. This keeps stale values from a previous receiver
                                    // from carrying over.
                                    Get_model_parameter = 0;
                                    // The chained assignment sets all four per-model values to 0
                                    // in one statement.
                                    int_model_IK2 = int_model_A = int_model_P = int_model_WA = 0;
                                }
                                // Any mode value other than 1 is treated as mouse mode, including
                                // values above 1.
                                if (Get_Mouse_Touch == 1)
                                {
                                    // Touch mode clears vMouse_xMultiPen_Is. A 0x50 report then
                                    // skips the single-pointer path, which needs that flag, and
                                    // goes to the multi-pen code.
                                    vMouse_xMultiPen_Is = false;
                                    vLightPen_Is = false;
                                    Menu_Setting_Mouse.Checked = false;
                                    Menu_Setting_Touch.Checked = true;
                                    listBox2.Items.Insert(0, "*** 3.2 Touch Mode");
                                }
                                else
                                {
                                    // Mouse mode sets vMouse_xMultiPen_Is. Together with the menu
                                    // check marks set here, this sends later 0x50 reports down the
                                    // single-pointer path.
                                    vMouse_xMultiPen_Is = true;
                                    vLightPen_Is = false;
                                    Menu_Setting_Mouse.Checked = true;
                                    Menu_Setting_Touch.Checked = false;
                                    listBox2.Items.Insert(0, "*** 3.2 Mouse Mode");
                                }
                                // The title is applied after the switch. If no case set
                                // str_Program_Name_Title, the previous value stays.
                                detectForm.Text = str_Program_Name_Title;
                                // On XP the receiver is always put into mouse mode, whatever the
                                // receiver reported. For brand "P" the settings menu stays
                                // visible, but touch is disabled.
                                if (Platform_WindowsXP_Is == true)
                                {
                                    // Argument 0 asks the receiver for mouse mode and 1 for touch
                                    // mode, as the calls in this method use it.
                                    nRF_Set_Mouse_or_Touch(0);
                                    listBox2.Items.Insert(0, "*** 3.2 Set : Mouse Mode");
                                    // The settings menu is hidden on XP. Only the brand "P" case
                                    // below shows it again.
                                    Menu_Setting.Visible = false;
                                    vMouse_xMultiPen_Is = true;

                                    // The brand check is an exact, case-sensitive comparison with
                                    // "P".
                                    if (str_brand == "P")
                                    {
                                        Menu_Setting.Visible = true;
                                        Menu_Setting_Mouse.Checked = true;
                                        Menu_Setting_Mouse.Enabled = true;
                                        Menu_Setting_Mouse.Visible = true;
                                        Menu_Setting_Touch.Checked = false;
                                        // The touch item stays visible but disabled, so on XP the
                                        // user cannot switch the receiver to touch.
                                        Menu_Setting_Touch.Enabled = false;
                                        Menu_Setting_Touch.Visible = true;
                                    }
                                }
                                else
                                {
                                    // On Windows 8 with brand "P", touch is forced and the mouse
                                    // item is disabled. Every other platform gets both items, and
                                    // the receiver is set to the mode it reported.
                                    if (Platform_Windows8_Is == true && str_brand == "P")
                                    {
                                        nRF_Set_Mouse_or_Touch(1);
                                        Menu_Setting.Visible = true;
                                        Menu_Setting_Mouse.Checked = false;
                                        Menu_Setting_Mouse.Enabled = false;
                                        Menu_Setting_Mouse.Visible = true;
                                        Menu_Setting_Touch.Checked = true;
                                        Menu_Setting_Touch.Enabled = true;
                                        Menu_Setting_Touch.Visible = true;
                                    }
                                    else
                                    {
                                        Menu_Setting.Visible = true;
                                        Menu_Setting_Mouse.Enabled = true;
                                        Menu_Setting_Mouse.Visible = true;
                                        Menu_Setting_Touch.Enabled = true;
                                        Menu_Setting_Touch.Visible = true;
                                        // The receiver's reported mode is sent back to it. A value
                                        // of 0 sends mouse, any other value sends touch, and the
                                        // check marks are set again to match what was sent.
                                        if (Get_Mouse_Touch == 0)
                                        {
                                            nRF_Set_Mouse_or_Touch(0);
                                            Menu_Setting_Mouse.Checked = true;
                                            Menu_Setting_Touch.Checked = false;
                                        }
                                        else
                                        {
                                            nRF_Set_Mouse_or_Touch(1);
                                            Menu_Setting_Mouse.Checked = false;
                                            Menu_Setting_Touch.Checked = true;
                                        }
                                    }
                                }
                                // The log text prepends "0x0", which reads as hex only while the
                                // value is a single decimal digit (0..9).
                                Run_Calibration_Or_AutoC_Data = buffer[6];
                                listBox2.Items.Insert(0, "*** 4. Calibration(0) / Auto Calibration(1) : 0x0" + Run_Calibration_Or_AutoC_Data.ToString());
                                // Pairing state byte. The two known values set the ready flag. Any
                                // other value is only logged and leaves
                                // Dongle_PairingData_Ready_Is unchanged.
                                if (buffer[7] == 0x59)
                                {
                                    Dongle_PairingData_Ready_Is = true;
                                    listBox2.Items.Insert(0, "*** 5. Pairing : ready");
                                }
                                else if (buffer[7] == 0x4E)
                                {
                                    Dongle_PairingData_Ready_Is = false;
                                    listBox2.Items.Insert(0, "*** 5. Pairing : not ready");
                                }
                                else
                                {
                                    listBox2.Items.Insert(0, "*** 5. Pairing : unknown --> " + buffer[7].ToString("X2"));
                                }
                                // An unknown wire/wireless byte leaves nRF_SP6_Wireless_Model_Is
                                // at its previous value.
                                if (buffer[8] == 0x00)
                                {
                                    nRF_SP6_Wireless_Model_Is = true;
                                    listBox2.Items.Insert(0, "*** 6. Wireless Mode ");
                                }
                                else if (buffer[8] == 0x01)
                                {
                                    nRF_SP6_Wireless_Model_Is = false;
                                    listBox2.Items.Insert(0, "*** 6. Wire Mode ");
                                }
                                else
                                {
                                    listBox2.Items.Insert(0, "*** 6. Wire/Wireless Mode : unknown --> " + buffer[8].ToString("X2"));
                                }
                                // The extended-screen hello starts only after the main screen's
                                // settings are complete, so both handshakes do not run at once.
                                if (Extension_Screen_Detect() == true)
                                {
                                    nRF_hello_Extend(0x00);
                                }
                                // The version byte is passed unchanged. It comes after the
                                // extended hello request and before the camera version.
                                nRF_USB_Dongle_Version(buffer[9]);
                                // The camera version byte is read only for the wireless model. For
                                // the wired model buffer[10] is ignored.
                                if (nRF_SP6_Wireless_Model_Is == true)
                                {
                                    nRF_CMOS_Version(buffer[10]);
                                }
                                listBox2.Items.Insert(0, "*** 7. Version :");
                                // Calibration is loaded last, after the mode, IDs and versions are
                                // set.
                                LoadCalibrationData();
                                // The blank line goes in after "Done", so it sits above it in the
                                // newest-first log.
                                listBox2.Items.Insert(0, ">>> Hello : Done");
                                listBox2.Items.Insert(0, " ");
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x4E))
            {
                try
                {
                    // A NO reply carries no calibration corners. Only the mode, version and
                    // pairing bytes are read, and no LoadCalibrationData call is made in this
                    // branch.
                    listBox2.Items.Insert(0, " ");
                    listBox2.Items.Insert(0, ">>> Hello : Start  (No)");
                    // The screen size is refreshed here as in the YES branch, so the size shown in
                    // the log line below is current.
                    screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                    screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                    listBox2.Items.Insert(0, "Hello : USB Dongle said  _NO_    " + screenWidth.ToString() + "x" + screenHeight.ToString());

                    // Cleared for a NO reply just as for a YES reply.
                    Strong_Ambient_Light_Is = false;
                    if (OpenCapabilities.OutputReportByteLength == 33)
                    {
                        // The return value is ignored here, so this call is made only for its side
                        // effects.
                        Extension_Screen_Detect();
                        // In the 33-byte NO layout, byte 3 is the wire/wireless flag: 0 means
                        // wireless and any other value means wired.
                        if (buffer[3] == 0x00)
                        {
                            nRF_SP6_Wireless_Model_Is = true;
                            listBox2.Items.Insert(0, "nRF_SP6_Wireless_Model_Is = true");
                        }
                        else
                        {
                            nRF_SP6_Wireless_Model_Is = false;
                            listBox2.Items.Insert(0, "nRF_SP6_Wireless_Model_Is = false");
                        }
                        // Both NO layouts call Menu_Status with the same fixed code 0x02.
                        Menu_Status(0x02);
                        nRF_USB_Dongle_Version(buffer[4]);
                        // nRF_Said_No runs after the version is recorded, so that it can use it.
                        nRF_Said_No();
                    }
                    else
                    {
                        // The shorter layout packs the settings at different offsets than hello
                        // step 2: pairing in [2], wire mode in [3], receiver version in [4],
                        // camera version in [5], noise ratio in [6] and the mode byte in [7].
                        if (buffer[2] == 0x59)
                        {
                            // In the short NO layout the pairing byte is byte 2. The YES reply's
                            // step 2 carries it in byte 7.
                            Dongle_PairingData_Ready_Is = true;
                            listBox2.Items.Insert(0, "*** 1. Pairing : ready");
                        }
                        else if (buffer[2] == 0x4E)
                        {
                            Dongle_PairingData_Ready_Is = false;
                            listBox2.Items.Insert(0, "*** 1. Pairing : not ready");
                        }
                        else
                        {
                            listBox2.Items.Insert(0, "*** 1. Pairing : unknown --> " + buffer[2].ToString("X2"));
                        }
                        if (buffer[3] == 0x00)
                        {
                            nRF_SP6_Wireless_Model_Is = true;
                            listBox2.Items.Insert(0, "*** 2. Wireless Mode ");
                        }
                        else if (buffer[3] == 0x01)
                        {
                            nRF_SP6_Wireless_Model_Is = false;
                            listBox2.Items.Insert(0, "*** 2. Wire Mode ");
                        }
                        else
                        {
                            listBox2.Items.Insert(0, "*** 2. Wire/Wireless Mode : unknown --> " + buffer[3].ToString("X2"));
                        }
                        Menu_Status(0x02);
                        listBox2.Items.Insert(0, "*** 3. Version :");
                        // The version byte in byte 4 drives both this call and the
                        // model-permission ranges below.
                        nRF_USB_Dongle_Version(buffer[4]);
                        // The key-hint text is cleared first. It is rebuilt below from buffer[6]
                        // whether or not a camera version is present.
                        CG_Bin_data = " ";
                        if (nRF_SP6_Wireless_Model_Is == true)
                        {
                            // As in the YES path, the camera version is read only for the wireless
                            // model, here from byte 5.
                            nRF_CMOS_Version(buffer[5]);
                        }
                        // The noise-ratio byte is in byte 6 in this layout, while step 2 of the
                        // YES reply carries it in byte 4.
                        Get_CG3101_Noisy_Ratio_Data = buffer[6];
                        CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :  " + Get_CG3101_Noisy_Ratio_Data.ToString("X2");
                        listBox2.Items.Insert(0, "*** 4. Noise Ratio : (Bin) " + Get_CG3101_Noisy_Ratio_Data.ToString("X2"));
                        listBox2.Items.Insert(0, "*** 5. OP : 0x" + buffer[7].ToString("X2"));
                        Can_Set_Model_Parameter_Is = false;
                        // Byte 7 is split the same way as byte 5 of the step-2 reply: high nibble
                        // for the model, low nibble for the mode.
                        Get_model_parameter = buffer[7] >> 4;

                        Get_Mouse_Touch = buffer[7] & 15;
                        // The same version gates as hello step 2 are applied to buffer[4]. The
                        // second range ends at 0x69 here rather than 0x70, so versions 0x6A..0x70
                        // are handled differently in the two layouts.
                        if ((buffer[4] >= 0x86) && (buffer[4] <= 0x89))
                        {
                            Can_Set_Model_Parameter_Is = true;
                            Get_model_parameter = Get_model_parameter & 0x01;
                        }
                        if ((buffer[4] >= 0x66) && (buffer[4] <= 0x69))
                        {
                            Can_Set_Model_Parameter_Is = true;
                            Get_model_parameter = Get_model_parameter & 0x01;
                        }
                        if (buffer[4] >= 0x96) Can_Set_Model_Parameter_Is = true;
                        // The permission flag works as in the YES path. While it is false, the
                        // model group keeps its earlier Enabled state.
                        if (Can_Set_Model_Parameter_Is == true)
                        {
                            groupBox_Model.Enabled = true;
                            // Unlike hello step 2, cases 0..5 here do not change the title. Only 8
                            // and 9 set it, so the title may stay at an earlier value.
                            switch (Get_model_parameter)
                            {
                                // Each case only logs the mode name. The title changes only for 8
                                // and 9.
                                case 0:
                                    listBox2.Items.Insert(0, "*** 5.1 mode :  0");
                                    break;
                                case 1:
                                    listBox2.Items.Insert(0, "*** 5.1 mode :  IK2");
                                    break;
                                case 2:
                                    listBox2.Items.Insert(0, "*** 5.1 mode :  A");
                                    break;
                                case 3:
                                    listBox2.Items.Insert(0, "*** 5.1 mode :  IK2 / A");
                                    break;
                                case 4:
                                    listBox2.Items.Insert(0, "*** 5.1 mode :  P");
                                    break;
                                case 5:
                                    listBox2.Items.Insert(0, "*** 5.1 mode :  IK2 / P");
                                    break;
                                case 8:
                                    listBox2.Items.Insert(0, "*** 5.1 mode :  WA");
                                    str_Program_Name_Title = "SP6 Driver";
                                    break;
                                case 9:
                                    listBox2.Items.Insert(0, "*** 5.1 mode :  IK2 / WA");
                                    str_Program_Name_Title = "SP6 Driver";
                                    break;
                                default:
                                    listBox2.Items.Insert(0, "*** 5.1 mode :  0");
                                    break;
                            }
                        }
                        else
                        {
                            // Forcing model 0 and clearing the per-model values matches the YES
                            // path.
                            Get_model_parameter = 0;

                            int_model_IK2 = int_model_A = int_model_P = int_model_WA = 0;
                        }
                        // The raw byte 7 is added to the log line, so both nibbles can be checked
                        // by eye.
                        if (Get_Mouse_Touch == 1)
                        {
                            vMouse_xMultiPen_Is = false;
                            vLightPen_Is = false;
                            Menu_Setting_Mouse.Checked = false;
                            Menu_Setting_Touch.Checked = true;
                            listBox2.Items.Insert(0, "*** 5.2 Touch Mode  " + buffer[7].ToString("X2"));
                        }
                        else
                        {
                            vMouse_xMultiPen_Is = true;
                            vLightPen_Is = false;
                            Menu_Setting_Mouse.Checked = true;
                            Menu_Setting_Touch.Checked = false;
                            listBox2.Items.Insert(0, "*** 5.2 Mouse Mode  " + buffer[7].ToString("X2"));
                        }
                        // The title shown is whatever str_Program_Name_Title holds now. Only cases
                        // 8 and 9 above may have changed it.
                        detectForm.Text = str_Program_Name_Title;
                        if (Platform_WindowsXP_Is == true)
                        {
                            // XP always gets mouse mode, as in the YES path.
                            nRF_Set_Mouse_or_Touch(0);
                            listBox2.Items.Insert(0, "*** 5.3 Set (OS = WinXP System): Mouse Mode");
                            Menu_Setting.Visible = false;
                            vMouse_xMultiPen_Is = true;
                            if (str_brand == "P")
                            {
                                Menu_Setting.Visible = true;
                                Menu_Setting_Mouse.Checked = true;
                                Menu_Setting_Mouse.Enabled = true;
                                Menu_Setting_Mouse.Visible = true;
                                Menu_Setting_Touch.Checked = false;
                                Menu_Setting_Touch.Enabled = false;
                                Menu_Setting_Touch.Visible = true;
                            }
                        }
                        else
                        {
                            // Unlike hello step 2, no mouse/touch command is sent to the receiver
                            // here on platforms other than XP or Windows 8 with brand "P". Only
                            // the menu check marks set above reflect the reported mode.
                            if (Platform_Windows8_Is == true && str_brand == "P")
                            {
                                // Windows 8 with brand "P" is the only non-XP case in the NO path
                                // that sends a mode command to the receiver.
                                nRF_Set_Mouse_or_Touch(1);
                                Menu_Setting.Visible = true;
                                Menu_Setting_Mouse.Checked = false;
                                Menu_Setting_Mouse.Enabled = false;
                                Menu_Setting_Mouse.Visible = true;
                                Menu_Setting_Touch.Checked = true;
                                Menu_Setting_Touch.Enabled = true;
                                Menu_Setting_Touch.Visible = true;
                            }
                        }
                        // "Done" is logged even though no calibration was loaded in this branch.
                        listBox2.Items.Insert(0, ">>> Hello : Done");
                        listBox2.Items.Insert(0, " ");
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // Hello replies for the extended (second) screen. These are accepted only for 11- or
            // 31-byte output reports. Steps 0 and 1 carry corners 0..3 into
            // srcX_Extend/srcY_Extend, and step 2 carries the extended-screen ID.
            if ((buffer[0] == 0) && (buffer[1] == 0x79))
            {
                try
                {
                    // The length gate comes before the step switch, so an extended reply with any
                    // other output length is dropped without logging.
                    if ((OpenCapabilities.OutputReportByteLength == 11) || (OpenCapabilities.OutputReportByteLength == 31))
                    {
                        switch (buffer[2])
                        {
                            // The main-screen size read during the main hello is printed again
                            // here. The extended screen's own size is not read in this branch.
                            case 0:
                                listBox2.Items.Insert(0, "Hello : USB Dongle said  _yES_   " + screenWidth.ToString() + "x" + screenHeight.ToString());
                                listBox2.Items.Insert(0, "");
                                // The layout is the same as the main-screen hello: little-endian
                                // pairs starting at buffer[3].
                                srcX_Extend[0] = buffer[3] + 256 * buffer[4];
                                srcY_Extend[0] = buffer[5] + 256 * buffer[6];
                                srcX_Extend[1] = buffer[7] + 256 * buffer[8];
                                srcY_Extend[1] = buffer[9] + 256 * buffer[10];
                                listBox2.Items.Insert(0, "hELLO : 0");
                                listBox2.Items.Insert(0, "* src_Extend 0(X,Y) : " + srcX_Extend[0].ToString() + ", " + srcY_Extend[0].ToString() + "   * src_Extend 1(X,Y) : " + srcX_Extend[1].ToString() + ", " + srcY_Extend[1].ToString());
                                // Each step requests the next one. The chain ends at step 2, which
                                // loads the extended calibration.
                                nRF_hello_Extend(0x01);
                                break;
                            case 1:
                                srcX_Extend[2] = buffer[3] + 256 * buffer[4];
                                srcY_Extend[2] = buffer[5] + 256 * buffer[6];
                                srcX_Extend[3] = buffer[7] + 256 * buffer[8];
                                srcY_Extend[3] = buffer[9] + 256 * buffer[10];
                                listBox2.Items.Insert(0, "hELLO : 1");
                                listBox2.Items.Insert(0, "* src_Extend 2(X,Y) : " + srcX_Extend[2].ToString() + ", " + srcY_Extend[2].ToString() + "   * src_Extend 3(X,Y) : " + srcX_Extend[3].ToString() + ", " + srcY_Extend[3].ToString());
                                nRF_hello_Extend(0x02);
                                break;
                            case 2:
                                // Step 2 sends no further request, so the extended chain stops
                                // here.
                                listBox2.Items.Insert(0, "hELLO : 2");
                                // The extended ID is what report 0x70 compares against buffer[6]
                                // to decide which screen a point belongs to.
                                DualScreen_ID_Extended = buffer[3];
                                listBox2.Items.Insert(0, "ID Extend : " + DualScreen_ID_Extended.ToString());
                                listBox2.Items.Insert(0, "");
                                // Extended calibration is loaded only after all four extended
                                // corners and the extended ID are stored.
                                LoadCalibrationData_Extend();
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x50) && (Switch_User_Process_Is == false))
            {
                // In camera-area preview, positions feed the preview or canvas drawing and never
                // move the cursor.
                if (nRF_Preview_CmosArea_Mode_Is == true)
                {
                    // Position reports are handled only while Switch_User_Process_Is is false.
                    // Otherwise a 0x50 report matches no branch of this chain and is ignored.
                    listBox2.Items.Insert(0, "nRF_Preview_CmosArea_Mode_Is == true");

                    if (nRF_Canvas_Mode_Is == true)
                    {
                        // warp maps the camera coordinates into screen coordinates using the
                        // current calibration.
                        warper.warp(buffer[2] + 256 * buffer[3], buffer[4] + 256 * buffer[5], ref x2, ref y2);
                        // The warped point is truncated to whole pixels for the canvas call. gX
                        // and gY are passed as they already stand and are not set in this method.
                        rX = (int)x2;
                        rY = (int)y2;

                        // A switch value of 9 with a 1 s interval is the preview/canvas timeout.
                        // Each new report re-arms it, so it fires only after reports stop.
                        Timer_Chk_Point_Switch = 9;
                        Timer_Chk_Point.Interval = 1000;
                        Timer_Chk_Point.Enabled = true;

                        // The first three positions of a stroke only record a start point. Drawing
                        // begins with the fourth report, which skips the first samples of each
                        // touch.
                        Pen1Count++;
                        if (Pen1Count < 4)
                        {
                            // During the first three reports, Src1X/Src1Y keep being overwritten,
                            // so they end up holding the third sample as the stroke's start point.
                            Src1X = (int)x2;
                            Src1Y = (int)y2;
                        }
                        else
                        {
                            // From the fourth report on, every report draws to the current rX/rY.
                            nRF_Drawing_Canvas(0x01, 0, rX, rY, gX, gY);
                        }
                    }
                    else
                    {
                        listBox2.Items.Insert(0, "nRF_Preview_CmosArea_Mode_Is == false");
                        // Timer_Temp is stopped first so that any pending tick from the previous
                        // report cannot fire while this one is handled.
                        Timer_Temp.Enabled = false;
                        // Preview scaling shrinks the camera range into a box of about 706x436.
                        // For example, previewX = 1410 gives 706, and previewY = 870 gives 436.
                        float previewX = buffer[2] + 256 * buffer[3];
                        float previewY = buffer[4] + 256 * buffer[5];
                        // For the stray-light notice the box is not centred. Coordinates stay
                        // relative to the box's corner, and the method returns before any
                        // calibration handling.
                        if (PreviewWindow_StrayLight_notification_Is == true)
                        {
                            // The (Int32) cast truncates. For example, camera X 1409 gives
                            // 1409*706/1410 = 705.49, stored as 705.
                            previewX = (Int32)(previewX * 706f / 1410f);
                            previewY = (Int32)(previewY * 436f / 870f);
                            previewDialog_CmosArea_Detect(previewX, previewY);
                            return;
                        }

                        // This centres the box on the primary screen. On a 1920-wide screen,
                        // camera 0 maps to 607 and camera 1410 maps to 1313.
                        previewX = (Int32)(previewX * 706f / 1410f + (screenWidth / 2f - 353f));
                        previewY = (Int32)(previewY * 436f / 870f + (screenHeight / 2f - 218f));

                        listBox2.Items.Insert(0, "AutoCalibrationMode_PreDetect_Is == true" + AutoCalibrationMode_PreDetect_Is);
                        if (AutoCalibrationMode_PreDetect_Is == true)
                        {
                            // Auto-calibration gets every preview point with no throttling, and
                            // Timer_Temp is not re-armed on this path.
                            nRF_AutoCalibration_CmosArea_Detect(previewX, previewY);
                        }
                        else
                        {
                            // Only every fifth report or so is forwarded to the preview detector.
                            // previewCount resets after each forwarded point, which limits how
                            // often the preview is redrawn.
                            if (previewCount > 4)
                            {
                                // This branch runs in preview mode only, so previewCount serves
                                // here as a throttle and, in the 0x67 handler, as a counter for
                                // other replies.
                                nRF_Preview_CmosArea_Detect(previewX, previewY);
                                previewCount = 0;
                            }
                            // After a forwarded point the counter is reset to 0 and then
                            // incremented to 1. The next reports raise it to 2, 3, 4 and 5, and
                            // the report that finds it at 5 is forwarded, so one report in five
                            // reaches the detector.
                            previewCount++;
                            // Timer_Temp restarts on every report. With Timer_Temp_Chk = 1 it
                            // fires only after 500 ms without preview data.
                            Timer_Temp_Chk = 1;
                            Timer_Temp.Interval = 500;
                            Timer_Temp.Start();
                            Timer_Temp.Enabled = true;
                        }
                    }
                }
                else
                {
                    // Outside preview, a new report cancels any pending lift or outside-edge timer
                    // before it is handled.
                    Timer_Chk_Point.Enabled = false;
                    // The log gets a line on every position report. Outside calibration the list
                    // is cleared again just below.
                    listBox2.Items.Insert(0, "CalibrationMode_Is == " + CalibrationMode_Is);
                    if (CalibrationMode_Is == true)
                    {
                        listBox2.Items.Insert(0, "AutoCalibrationState == " + AutoCalibrationState);
                        // In auto-calibration state 5 the receiver sends three spots at once, in
                        // slots 1..3. The fixed corner 0 comes from the earlier srcX[0]/srcY[0].
                        if (AutoCalibrationState == 5)
                        {

                            // These four lines dump bytes 2..17 in hex, four bytes per slot, so
                            // the three spots and slot 4 can be checked by eye.
                            listBox2.Items.Insert(0, "[1]: " + buffer[2].ToString("X2") + "    [2]: " + buffer[3].ToString("X2") + "    [3]: " + buffer[4].ToString("X2") + "    [4]: " + buffer[5].ToString("X2"));
                            listBox2.Items.Insert(0, "[5]: " + buffer[6].ToString("X2") + "    [6]: " + buffer[7].ToString("X2") + "    [7]: " + buffer[8].ToString("X2") + "    [8]: " + buffer[9].ToString("X2"));
                            listBox2.Items.Insert(0, "[9]: " + buffer[10].ToString("X2") + "    [10]: " + buffer[11].ToString("X2") + "    [11]: " + buffer[12].ToString("X2") + "    [12]: " + buffer[13].ToString("X2"));
                            listBox2.Items.Insert(0, "[13]: " + buffer[14].ToString("X2") + "    [14]: " + buffer[15].ToString("X2") + "    [15]: " + buffer[16].ToString("X2") + "    [16]: " + buffer[17].ToString("X2"));

                            // Corner 0 is the one fixed reference. The three new spots are sorted
                            // into corners 1..3 by how close they are to it.
                            x_in[0] = srcX[0];
                            y_in[0] = srcY[0];
                            // Spots 1..3 are read from slots 1..3 at bytes 2..13. Slot 4 is logged
                            // above but not used.
                            x_in[1] = buffer[2] + 256 * buffer[3];
                            y_in[1] = buffer[4] + 256 * buffer[5];
                            x_in[2] = buffer[6] + 256 * buffer[7];
                            y_in[2] = buffer[8] + 256 * buffer[9];
                            x_in[3] = buffer[10] + 256 * buffer[11];
                            y_in[3] = buffer[12] + 256 * buffer[13];

                            // Corner 1 is taken as the spot whose Y is closest to corner 0, so it
                            // is on the same horizontal edge. If two spots tie, no branch matches
                            // and srcX[1] keeps its old value.
                            if (Math.Abs(y_in[0] - y_in[1]) < Math.Abs(y_in[0] - y_in[2]) && Math.Abs(y_in[0] - y_in[1]) < Math.Abs(y_in[0] - y_in[3]))
                            {
                                srcX[1] = x_in[1];
                                srcY[1] = y_in[1];
                                // For example, with corner 0 at (100, 100) and spots at (900,
                                // 110), (120, 700) and (880, 690), spot 1 has the smallest Y gap
                                // (10) and becomes corner 1. Spot 2 has the smallest X gap (20)
                                // and becomes corner 2, and spot 3 is left over as corner 3.
                                x1_in_is = true;
                                // The xN_in_is flags record which spots are already assigned.
                                // Corner 3 is then the one spot left over.
                                x2_in_is = false;
                                x3_in_is = false;
                            }
                            else if (Math.Abs(y_in[0] - y_in[2]) < Math.Abs(y_in[0] - y_in[1]) && Math.Abs(y_in[0] - y_in[2]) < Math.Abs(y_in[0] - y_in[3]))
                            {
                                srcX[1] = x_in[2];
                                srcY[1] = y_in[2];
                                x1_in_is = false;
                                x2_in_is = true;
                                x3_in_is = false;
                            }
                            else if (Math.Abs(y_in[0] - y_in[3]) < Math.Abs(y_in[0] - y_in[1]) && Math.Abs(y_in[0] - y_in[3]) < Math.Abs(y_in[0] - y_in[2]))
                            {
                                srcX[1] = x_in[3];
                                srcY[1] = y_in[3];
                                x1_in_is = false;
                                x2_in_is = false;
                                x3_in_is = true;
                            }

                            // Corner 2 is the spot whose X is closest to corner 0, so it is on the
                            // same vertical edge. This sets one more flag without clearing the
                            // others.
                            if (Math.Abs(x_in[0] - x_in[1]) < Math.Abs(x_in[0] - x_in[2]) && Math.Abs(x_in[0] - x_in[1]) < Math.Abs(x_in[0] - x_in[3]))
                            {
                                srcX[2] = x_in[1];
                                srcY[2] = y_in[1];
                                x1_in_is = true;
                            }
                            else if (Math.Abs(x_in[0] - x_in[2]) < Math.Abs(x_in[0] - x_in[1]) && Math.Abs(x_in[0] - x_in[2]) < Math.Abs(x_in[0] - x_in[3]))
                            {
                                srcX[2] = x_in[2];
                                srcY[2] = y_in[2];
                                x2_in_is = true;
                            }
                            else if (Math.Abs(x_in[0] - x_in[3]) < Math.Abs(x_in[0] - x_in[1]) && Math.Abs(x_in[0] - x_in[3]) < Math.Abs(x_in[0] - x_in[2]))
                            {
                                srcX[2] = x_in[3];
                                srcY[2] = y_in[3];
                                x3_in_is = true;
                            }

                            // Exactly two flags are expected to be set. The remaining slot becomes
                            // corner 3. If the same spot won both tests, only one flag is set, no
                            // branch matches, and srcX[3] keeps its old value.
                            if (x1_in_is == true && x2_in_is == true)
                            {
                                // Flags 1 and 2 set means spots 1 and 2 are used, so spot 3
                                // becomes corner 3.
                                srcX[3] = x_in[3];
                                srcY[3] = y_in[3];
                            }
                            else if (x1_in_is == true && x3_in_is == true)
                            {
                                srcX[3] = x_in[2];
                                srcY[3] = y_in[2];
                            }
                            else if (x2_in_is == true && x3_in_is == true)
                            {
                                srcX[3] = x_in[1];
                                srcY[3] = y_in[1];
                            }
                        }
                        else
                        {
                            // In other calibration states only slot 1 is read, as the single
                            // touched target.
                            x = buffer[2] + 256 * buffer[3];
                            y = buffer[4] + 256 * buffer[5];
                        }
                        // When the mouse hook is in use, the point is warped with the extended
                        // screen's calibration. Otherwise the main screen's calibration is used.
                        if (Use_Mouse_Hook_Is == true)
                        {
                            // Extension_Screen runs right after the extended warp, before the
                            // calibration routine is chosen.
                            warper_extend.warp(x, y, ref x2, ref y2);
                            Extension_Screen();
                        }
                        else
                        {
                            warper.warp(x, y, ref x2, ref y2);
                        }

                        listBox2.Items.Insert(0, "AutoCalibrationMode_Is == " + AutoCalibrationMode_Is);
                        listBox2.Items.Insert(0, "ManualCalibrationMode_Is == " + ManualCalibrationMode_Is);
                        listBox2.Items.Insert(0, "ManualCalibrationMode_Extend_Is == " + ManualCalibrationMode_Extend_Is);

                        // Only one calibration routine handles each report, with auto first. If no
                        // mode is active the report is dropped.
                        if (AutoCalibrationMode_Is == true)
                        {
                            // The calibration routines take no arguments. The point reaches them
                            // only through the shared fields x, y, x2 and y2 set above.
                            AutoCalibration_SourceData();
                        }
                        else if (ManualCalibrationMode_Is == true)
                        {
                            ManualCalibration_SourceData();
                        }
                        else if (ManualCalibrationMode_Extend_Is == true)
                        {
                            // During extended manual calibration, byte 6 carries the screen ID,
                            // which is stored before the source data is taken.
                            DualScreen_ID_Extended = buffer[6];
                            ManualCalibration_Extend_SourceData();
                        }
                        else
                        {
                            // A report in calibration mode with no calibration routine active is
                            // dropped without any send or timer change.
                            return;
                        }
                    }
                    else
                    {
                        // The log is cleared on every normal position report, so only the current
                        // report's lines stay visible.
                        listBox2.Items.Clear();
                        // Single-pointer mouse path. It needs both the flag and the menu to be in
                        // mouse mode. Everything else goes to the multi-pen path.
                        if (vMouse_xMultiPen_Is == true && (Menu_Setting_Mouse.Checked == true && Menu_Setting_Touch.Checked == false))
                        {
                            // Only the single-pointer path logs this mode line. The multi-pen path
                            // logs its own "ID" or "NO ID" line instead.
                            listBox2.Items.Insert(0, "Primary_Screen Mode : 0x50");
                            // All 0xFF in slot 1 means no point, which the code marks as fingers
                            // off. The point in slot 2 is then used only if an earlier report in
                            // this stroke had a slot-1 point.
                            if (buffer[2] == 0xFF && buffer[3] == 0xFF && buffer[4] == 0xFF && buffer[5] == 0xFF)//have Fingers Off
                            {
                                // Coordinates_SwitchTo_2ndPoint_Is is only ever set in this
                                // method, never cleared, so once any stroke has had a slot-1 point
                                // the slot-2 fallback stays available.
                                if (Coordinates_SwitchTo_2ndPoint_Is == true)
                                {
                                    if (buffer[6] == 0xFF && buffer[7] == 0xFF && buffer[8] == 0xFF && buffer[9] == 0xFF)
                                    {
                                        listBox2.Items.Insert(0, "buffer[6]=" + buffer[6] + "   buffer[7]=" + buffer[7] + "   buffer[8]=" + buffer[8] + "   buffer[9]=" + buffer[9]);
                                        listBox2.Items.Insert(0, "buffer[2]=" + buffer[2] + "   buffer[3]=" + buffer[3] + "   buffer[4]=" + buffer[4] + "   buffer[5]=" + buffer[5]);
                                        // With no point in either slot, the 50 ms timer with
                                        // switch 0 is armed and nothing is sent. The lift is
                                        // handled when that timer fires.
                                        Timer_Chk_Point_Switch = 0;
                                        Timer_Chk_Point.Interval = 50;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    // Slot 2 uses bytes 6..9 in the same low-byte-first layout as
                                    // slot 1.
                                    x = buffer[6] + 256 * buffer[7];
                                    y = buffer[8] + 256 * buffer[9];

                                    // The slot-2 point uses the main-screen calibration even when
                                    // Use_Mouse_Hook_Is is set.
                                    warper.warp(x, y, ref x2, ref y2);
                                    listBox2.Items.Insert(0, "buffer[6]=" + buffer[6] + "   buffer[7]=" + buffer[7] + "   buffer[8]=" + buffer[8] + "   buffer[9]=" + buffer[9]);
                                    listBox2.Items.Insert(0, "  x : " + x2.ToString() + "      y : " + y2.ToString());
                                }
                                else
                                {
                                    // With slot 1 empty and no earlier slot-1 point, the report
                                    // only logs, arms the lift timer and returns.
                                    listBox2.Items.Insert(0, "buffer[2]=" + buffer[2] + "   buffer[3]=" + buffer[3] + "   buffer[4]=" + buffer[4] + "   buffer[5]=" + buffer[5]);
                                    Timer_Chk_Point_Switch = 0;
                                    Timer_Chk_Point.Interval = 50;
                                    Timer_Chk_Point.Enabled = true;
                                    return;
                                }
                            }
                            else
                            {
                                // Once slot 1 has held a point, later reports may fall back to
                                // slot 2 when slot 1 goes empty.
                                Coordinates_SwitchTo_2ndPoint_Is = true;
                                x = buffer[2] + 256 * buffer[3];
                                y = buffer[4] + 256 * buffer[5];

                                warper.warp(x, y, ref x2, ref y2);
                            }

                            // Distortion compensation runs after warp, so every later check and
                            // clamp works on the corrected position.
                            PointF compensated = Compensation_Distortion(x2, y2);
                            x2 = compensated.X;
                            y2 = compensated.Y;
                            // This flag means the previous point was outside the screen. The point
                            // is then tested for the edge zones, and only returns to normal
                            // tracking when it is back inside.
                            if (Point_Drawing_Outside_Is == true)
                            {
                                // Twelve zones around the screen: corners, the left and right
                                // halves of the top and bottom edges, and the upper and lower
                                // halves of the side edges. The zone number goes to
                                // PointOutside_status, and the 100 ms timer with switch 1 handles
                                // it.
                                if (ChinaMainland_Military_Use_12Area_Is == true)
                                {
                                    // If no zone test below matches, the status stays 0 and
                                    // control falls through to clear Point_Drawing_Outside_Is.
                                    PointOutside_status = 0;
                                    // Zone 1 is above and to the left of the top-left corner. Both
                                    // values must be strictly negative.
                                    if (x2 < 0 && y2 < 0)
                                    {
                                        PointOutside_status = 1;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    // The bounds use strict > and < against 0 and the half-way
                                    // lines. A point exactly on x2 = 0, or exactly at half width
                                    // or half height, matches no zone and falls through to normal
                                    // tracking.
                                    if (x2 > 0 && x2 < screenWidth / 2f && y2 <= 0)
                                    {
                                        PointOutside_status = 2;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    // A point with x2 exactly equal to screenWidth and y2 <= 0
                                    // matches zone 3 first, because zone 3 uses <= screenWidth and
                                    // is tested before zone 4. For example, on a 1920-wide screen
                                    // the point (1920, -5) is zone 3.
                                    if (x2 > screenWidth / 2f && x2 <= screenWidth && y2 <= 0)
                                    {
                                        PointOutside_status = 3;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    // Zone 4 therefore receives only points with x2 strictly
                                    // greater than screenWidth, since equal values were taken by
                                    // zone 3.
                                    if (x2 >= screenWidth && y2 <= 0)
                                    {
                                        PointOutside_status = 4;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    // Zone 5 includes y2 = 0 because it uses >= 0. Points on the
                                    // top edge past the right side go to zone 4 first, since zone
                                    // 4 accepts y2 <= 0.
                                    if (x2 >= screenWidth && y2 >= 0 && y2 < screenHeight / 2f)
                                    {
                                        PointOutside_status = 5;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (x2 >= screenWidth && y2 > screenHeight / 2f && y2 < screenHeight)
                                    {
                                        PointOutside_status = 6;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    // Zone 7 needs y2 strictly greater than screenHeight. A point
                                    // at exactly y2 = screenHeight with x2 past the right edge
                                    // matches neither zone 6 nor zone 7.
                                    if (x2 >= screenWidth && y2 > screenHeight)
                                    {
                                        PointOutside_status = 7;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (x2 > screenWidth / 2f && x2 <= screenWidth && y2 > screenHeight)
                                    {
                                        PointOutside_status = 8;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (x2 > 0 && x2 < screenWidth / 2f && y2 > screenHeight)
                                    {
                                        PointOutside_status = 9;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (x2 < 0 && y2 > screenHeight)
                                    {
                                        PointOutside_status = 10;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (x2 < 0 && y2 > screenHeight / 2f && y2 < screenHeight)
                                    {
                                        PointOutside_status = 11;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (x2 < 0 && y2 > 0 && y2 < screenHeight / 2f)
                                    {
                                        PointOutside_status = 12;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                }
                                else
                                {
                                    // Four-edge mode. A point more than 10 pixels past an edge is
                                    // clamped to that edge, and its side flag is set for the
                                    // timer. Edges are not checked when the mouse hook drives the
                                    // cursor.
                                    RightSideFlag = LeftSideFlag = TopSideFlag = BottomSideFlag = false;
                                    // The checks run right, left, bottom, top, and the first match
                                    // returns. A corner point is reported only by its horizontal
                                    // side.
                                    if (x2 >= screenWidth + 10 && Use_Mouse_Hook_Is == false)
                                    {
                                        // The clamp to the edge is stored, but the method returns
                                        // at once, so this clamped point is not sent from here.
                                        x2 = screenWidth;
                                        RightSideFlag = true;
                                        Point_Drawing_Outside_Is = true;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (x2 <= -10 && Use_Mouse_Hook_Is == false)
                                    {
                                        x2 = 0f;
                                        LeftSideFlag = true;
                                        Point_Drawing_Outside_Is = true;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (y2 >= screenHeight + 10 && Use_Mouse_Hook_Is == false)
                                    {
                                        y2 = screenHeight;
                                        BottomSideFlag = true;
                                        Point_Drawing_Outside_Is = true;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (y2 <= -10 && Use_Mouse_Hook_Is == false)
                                    {
                                        y2 = 0f;
                                        TopSideFlag = true;
                                        Point_Drawing_Outside_Is = true;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                }
                                // Reached only when no edge matched, which clears the outside
                                // state. Note that this point is not sent; the next report takes
                                // the normal path.
                                Point_Drawing_Outside_Is = false;
                            }
                            else
                            {
                                // Inside-screen handling clears the outside-ready flag and stops
                                // any pending lift or edge tick. The lift timer is armed again at
                                // the end of this path.
                                Point_Outside_GetReadyToSendMessage = false;
                                Timer_Chk_Point.Enabled = false;
                                // Points are clamped to 1 .. size-1 on every edge. Any edge clamp
                                // also moves the right-click reference to the screen centre, so
                                // holding at an edge does not start a right-click.
                                if (x2 <= 0)
                                {
                                    x2 = 1f;
                                    RightKeyCheck_A.X = (screenWidth / 2f);
                                }
                                if (x2 >= screenWidth)
                                {
                                    x2 = screenWidth - 1f;
                                    RightKeyCheck_A.X = (screenWidth / 2f);
                                }
                                if (y2 <= 0)
                                {
                                    y2 = 1f;
                                    RightKeyCheck_A.Y = (screenHeight / 2f);
                                }
                                if (y2 >= screenHeight)
                                {
                                    y2 = screenHeight - 1f;
                                    RightKeyCheck_A.Y = (screenHeight / 2f);
                                }
                                // A checked box turns smoothing off. When it is unchecked, each
                                // point goes into a 30-entry ring buffer, and the cursor uses the
                                // smoothed result.
                                if (checkBox_smooth.Checked == false)
                                {
                                    // The write position wraps every 30 points. For example, the
                                    // 31st point (index 30) overwrites slot 0, the oldest.
                                    smoothingBuffer[smoothingBufferIndex % 30].X = x2;
                                    smoothingBuffer[smoothingBufferIndex % 30].Y = y2;
                                    smoothingBufferIndex++;
                                    // The smoothed result replaces x2/y2, so the right-click check
                                    // and the send below both use the smoothed point.
                                    PointF pt = getSmoothedCursor(smoothingAmount);
                                    x2 = pt.X;
                                    y2 = pt.Y;
                                }
                                // A press-and-hold right-click check runs every 16 reports. If the
                                // point stayed within 2 pixels of the previous point, a 1 s timer
                                // starts, and Timer_RightKey sets RightKey_Pressed_Is. Any larger
                                // move resets the count and cancels the hold.
                                RightKey_Count++;
                                if (RightKey_Count == 16)
                                {
                                    // RightKeyCheck_A holds the previous report's point, because
                                    // it is overwritten at the end of every inside-screen report.
                                    // The test compares two consecutive points, not points 16
                                    // reports apart.
                                    if (Math.Abs(RightKeyCheck_A.X - x2) <= 2f && Math.Abs(RightKeyCheck_A.Y - y2) <= 2f)
                                    {
                                        Timer_RightKey.Interval = 1000;
                                        Timer_RightKey.Enabled = true;
                                        // RightKeyCheck_B remembers where the hold started. The
                                        // press is judged against it once the timer has fired.
                                        RightKeyCheck_B.X = x2;
                                        RightKeyCheck_B.Y = y2;
                                    }
                                    else
                                    {
                                        RightKey_Count = 0;
                                        // 65530 is far outside any screen, so no later point can
                                        // fall within 1 pixel of it while no hold is pending.
                                        RightKeyCheck_B.X = 65530f;
                                        RightKeyCheck_B.Y = 65530f;
                                        Timer_RightKey.Enabled = false;
                                        Timer_RightKey.Stop();
                                        RightKey_Pressed_Is = false;
                                    }
                                }
                                // With the hook, the cursor is moved directly and no output report
                                // is written. bufferW is still filled below but never sent on this
                                // path.
                                if (Use_Mouse_Hook_Is == true)
                                {
                                    eMouse.SetCursorPos((int)x2, (int)y2);
                                }
                                else
                                {
                                    // Byte 0 is the report ID and is always 0 for these sends.
                                    bufferW[0] = 0;
                                    // The first nine reports after start-up are sent with command
                                    // 0xDD, and after that with 0x4D. The counter is then pinned
                                    // at 100 so it never wraps back under 10.
                                    LightPen_DualMode_Count++;
                                    if (LightPen_DualMode_Count < 10)
                                    {
                                        bufferW[1] = 0xDD;
                                    }
                                    else
                                    {
                                        bufferW[1] = 0x4D;
                                        // Pinning at 100 keeps the count far above 10, so it
                                        // cannot climb into overflow.
                                        LightPen_DualMode_Count = 100;
                                    }
                                }
                                if (RightKey_Pressed_Is == true)
                                {
                                    RightKey_Count = 0;
                                    // After the hold timer fires, staying within 1 pixel of the
                                    // held point sends button code 2 (right). Moving away sends
                                    // code 1 (left) instead. Either way the pending hold is
                                    // consumed.
                                    if (Math.Abs(RightKeyCheck_B.X - x2) <= 1f && Math.Abs(RightKeyCheck_B.Y - y2) <= 1f)
                                    {
                                        // Code 2 in byte 6 is the right button. Byte 6 is the only
                                        // button byte this path writes.
                                        bufferW[6] = 0x02;
                                        if (Use_Mouse_Hook_Is == true)
                                        {
                                            // With the hook, the left button is released before
                                            // the right-click and the thread sleeps 100 ms. This
                                            // blocks the UI thread for that time.
                                            eMouse.LeftUp();
                                            // RightClick follows LeftUp, so the left press started
                                            // by this stroke is released before the right click.
                                            eMouse.RightClick();
                                            Thread.Sleep(100);
                                        }
                                    }
                                    else
                                    {
                                        // Moving more than a pixel after the hold fired turns it
                                        // into a normal left press.
                                        bufferW[6] = 0x01;
                                        // The left button goes down only once per stroke.
                                        // eMouse_LeftButton_enabled_Is must be cleared by whatever
                                        // handles the lift.
                                        if (Use_Mouse_Hook_Is == true && eMouse_LeftButton_enabled_Is == false)
                                        {
                                            eMouse_LeftButton_enabled_Is = true;
                                            eMouse.LeftDown();
                                        }
                                    }
                                    RightKey_Pressed_Is = false;
                                }
                                else
                                {
                                    bufferW[6] = 0x01;
                                    if (Use_Mouse_Hook_Is == true && eMouse_LeftButton_enabled_Is == false)
                                    {
                                        eMouse_LeftButton_enabled_Is = true;
                                        eMouse.LeftDown();
                                    }
                                }

                                // The current point becomes the reference for the next hold check.
                                RightKeyCheck_A.X = x2;
                                RightKeyCheck_A.Y = y2;

                                // Screen pixels are scaled to the receiver's 0..32768 absolute
                                // range and sent little-endian. For example, on a 1920-wide screen
                                // x2 = 960 gives 16384, sent as bytes 0x00, 0x40.
                                if (Use_Mouse_Hook_Is == false)
                                {//0~32768
                                    // Scaling uses float, and the (Int32) cast truncates. For
                                    // example, on a 1920-wide screen x2 = 1919 gives 32750.93,
                                    // sent as 32750 = 0x7FEE, low byte 0xEE then 0x7F. Since x2 is
                                    // kept below screenWidth, the value never reaches 32768.
                                    bufferW[2] = (Byte)((Int32)(x2 * (32768f / screenWidth)) & 0xFF);
                                    bufferW[3] = (Byte)(((Int32)(x2 * (32768f / screenWidth)) & 0xFF00) >> 8);
                                    bufferW[4] = (Byte)((Int32)(y2 * (32768f / screenHeight)) & 0xFF);
                                    bufferW[5] = (Byte)(((Int32)(y2 * (32768f / screenHeight)) & 0xFF00) >> 8);
                                    // The full output report length is written. Bytes 7 onward
                                    // stay 0 because bufferW was freshly allocated.
                                    Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                }
                            }
                            // Every sent point re-arms the 50 ms lift timer. If reports stop for
                            // 50 ms, the switch-0 handler treats the pen as lifted.
                            Timer_Chk_Point_Switch = 0;
                            Timer_Chk_Point.Interval = 50;
                            Timer_Chk_Point.Start();
                            Timer_Chk_Point.Enabled = true;
                        }
                        else
                        {
                            // Multi-pen path. Each pen gets a bit in PenIndex (pen 1 = 1, pen 2 =
                            // 2, pen 3 = 4, pen 4 = 8), and their sum picks one of the 16 send
                            // cases below. approachDistance is the 30-pixel distance within which two pens count
                            // as touching each other.
                            ushort multi_x1 = 0, multi_y1 = 0, multi_x2 = 0, multi_y2 = 0;
                            // Both coordinates must be within this distance for two pens to count
                            // as close. A 30-pixel gap in X alone is not enough.
                            int approachDistance = 30;
                            // In ID mode the receiver tags the four slots with pen IDs. The high
                            // and low nibbles of buffer[18] belong to slots 1 and 2, and those of
                            // buffer[19] belong to slots 3 and 4. A nibble of 0x0F marks an empty
                            // slot.
                            if (MultiPen_YoID_Is)
                            {
                                listBox2.Items.Insert(0, "=  YO   ID  =");
                                // The logged length is one less than the output report length,
                                // which leaves out the report ID byte.
                                listBox2.Items.Insert(0, "USB Dongle : Report Byte Length  ***   " + (OpenCapabilities.OutputReportByteLength - 1).ToString() + "   ***   ");

                                // Bits are cleared on each report, so a pen contributes to
                                // PenIndex only if this report has its point.
                                Pen1Index = 0;
                                Pen2Index = 0;
                                Pen3Index = 0;
                                Pen4Index = 0;

                                listBox2.Items.Insert(0, "[2]= " + buffer[2].ToString("X2") + "  [3]= " + buffer[3].ToString("X2") + "  [4]= " + buffer[4].ToString("X2") + "  [5]= " + buffer[5].ToString("X2"));
                                listBox2.Items.Insert(0, "[6]= " + buffer[6].ToString("X2") + "  [7]= " + buffer[7].ToString("X2") + "  [8]= " + buffer[8].ToString("X2") + "  [9]= " + buffer[9].ToString("X2"));
                                listBox2.Items.Insert(0, "[10]= " + buffer[10].ToString("X2") + "  [11]= " + buffer[11].ToString("X2") + "  [12]= " + buffer[12].ToString("X2") + "  [13]= " + buffer[13].ToString("X2"));
                                listBox2.Items.Insert(0, "[14]= " + buffer[14].ToString("X2") + "  [15]= " + buffer[15].ToString("X2") + "  [16]= " + buffer[16].ToString("X2") + "  [17]= " + buffer[17].ToString("X2"));

                                // For example, buffer[18] = 0x2F gives ID 2 for slot 1, and the
                                // low nibble 0x0F marks slot 2 as empty.
                                int tmp_bufferID1 = buffer[18] >> 4;
                                int tmp_bufferID2 = buffer[18] & 15;
                                listBox2.Items.Insert(0, "buffer[10] = " + buffer[18].ToString("X2") + "*** H_nibble_ID1= " + tmp_bufferID1.ToString() + "    L_nibble_ID2= " + tmp_bufferID2.ToString());
                                int tmp_bufferID3 = buffer[19] >> 4;
                                int tmp_bufferID4 = buffer[19] & 15;
                                listBox2.Items.Insert(0, "buffer[10] = " + buffer[19].ToString("X2") + "*** H_nibble_ID3= " + tmp_bufferID3.ToString() + "    L_nibble_ID4= " + tmp_bufferID4.ToString());
                                // The lift timer is stopped while the report is worked through and
                                // armed again once all four pens are done.
                                Timer_Chk_Point.Enabled = false;
                                // Pen 1 takes the first non-empty ID, checked in slot order, and
                                // keeps it until the flag is cleared elsewhere. Pens 2..4 then
                                // take the first ID not already held by a lower pen.
                                if (Multi_Pen1_ID_Chk_Is == false)
                                {
                                    if (tmp_bufferID1 != 0x0F)
                                    {
                                        Multi_Pen1_ID_Chk_Is = true;
                                        Multi_Pen1_ID = tmp_bufferID1;
                                    }
                                    else
                                    {
                                        if (tmp_bufferID2 != 0x0F)
                                        {
                                            Multi_Pen1_ID_Chk_Is = true;
                                            Multi_Pen1_ID = tmp_bufferID2;
                                        }
                                        else
                                        {
                                            if (tmp_bufferID3 != 0x0F)
                                            {
                                                Multi_Pen1_ID_Chk_Is = true;
                                                Multi_Pen1_ID = tmp_bufferID3;
                                            }
                                            else
                                            {
                                                if (tmp_bufferID4 != 0x0F)
                                                {
                                                    Multi_Pen1_ID_Chk_Is = true;
                                                    Multi_Pen1_ID = tmp_bufferID4;
                                                }
                                            }
                                        }
                                    }
                                }
                                if (Multi_Pen2_ID_Chk_Is == false)
                                {
                                    // The repeated Multi_Pen2_ID_Chk_Is test inside is always
                                    // false at this point, because the outer if already checked
                                    // it.
                                    if (tmp_bufferID1 != 0x0F && tmp_bufferID1 != Multi_Pen1_ID && Multi_Pen2_ID_Chk_Is == false)
                                    {
                                        Multi_Pen2_ID_Chk_Is = true;
                                        Multi_Pen2_ID = tmp_bufferID1;
                                    }
                                    else
                                    {
                                        if (tmp_bufferID2 != 0x0F && tmp_bufferID2 != Multi_Pen1_ID && Multi_Pen2_ID_Chk_Is == false)
                                        {
                                            Multi_Pen2_ID_Chk_Is = true;
                                            Multi_Pen2_ID = tmp_bufferID2;
                                        }
                                        else
                                        {

                                            if (tmp_bufferID3 != 0x0F && tmp_bufferID3 != Multi_Pen1_ID && Multi_Pen2_ID_Chk_Is == false)
                                            {
                                                Multi_Pen2_ID_Chk_Is = true;
                                                Multi_Pen2_ID = tmp_bufferID3;
                                            }
                                            else
                                            {
                                                if (tmp_bufferID4 != 0x0F && tmp_bufferID4 != Multi_Pen1_ID && Multi_Pen2_ID_Chk_Is == false)
                                                {
                                                    Multi_Pen2_ID_Chk_Is = true;
                                                    Multi_Pen2_ID = tmp_bufferID4;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (Multi_Pen3_ID_Chk_Is == false)
                                {
                                    // Until pen 2 has an ID, Multi_Pen2_ID holds whatever value it
                                    // had before. That value is still used to exclude IDs here.
                                    if (tmp_bufferID1 != 0x0F && tmp_bufferID1 != Multi_Pen1_ID && tmp_bufferID1 != Multi_Pen2_ID)
                                    {
                                        Multi_Pen3_ID_Chk_Is = true;
                                        Multi_Pen3_ID = tmp_bufferID1;
                                    }
                                    else
                                    {
                                        if (tmp_bufferID2 != 0x0F && tmp_bufferID2 != Multi_Pen1_ID && tmp_bufferID2 != Multi_Pen2_ID)
                                        {
                                            Multi_Pen3_ID_Chk_Is = true;
                                            Multi_Pen3_ID = tmp_bufferID2;
                                        }
                                        else
                                        {

                                            if (tmp_bufferID3 != 0x0F && tmp_bufferID3 != Multi_Pen1_ID && tmp_bufferID3 != Multi_Pen2_ID)
                                            {
                                                Multi_Pen3_ID_Chk_Is = true;
                                                Multi_Pen3_ID = tmp_bufferID3;
                                            }
                                            else
                                            {
                                                if (tmp_bufferID4 != 0x0F && tmp_bufferID4 != Multi_Pen1_ID && tmp_bufferID4 != Multi_Pen2_ID)
                                                {
                                                    Multi_Pen3_ID_Chk_Is = true;
                                                    Multi_Pen3_ID = tmp_bufferID4;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Pen 4 excludes the IDs held by pens 1..3. As for pen 3, an
                                // unassigned pen's ID field still holds its old value and is used
                                // in the exclusion.
                                if (Multi_Pen4_ID_Chk_Is == false)
                                {
                                    if (tmp_bufferID1 != 0x0F && tmp_bufferID1 != Multi_Pen1_ID && tmp_bufferID1 != Multi_Pen2_ID && tmp_bufferID1 != Multi_Pen3_ID)
                                    {
                                        Multi_Pen4_ID_Chk_Is = true;
                                        Multi_Pen4_ID = tmp_bufferID1;
                                    }
                                    else
                                    {
                                        if (tmp_bufferID2 != 0x0F && tmp_bufferID2 != Multi_Pen1_ID && tmp_bufferID2 != Multi_Pen2_ID && tmp_bufferID2 != Multi_Pen3_ID)
                                        {
                                            Multi_Pen4_ID_Chk_Is = true;
                                            Multi_Pen4_ID = tmp_bufferID2;
                                        }
                                        else
                                        {

                                            if (tmp_bufferID3 != 0x0F && tmp_bufferID3 != Multi_Pen1_ID && tmp_bufferID3 != Multi_Pen2_ID && tmp_bufferID3 != Multi_Pen3_ID)
                                            {
                                                Multi_Pen4_ID_Chk_Is = true;
                                                Multi_Pen4_ID = tmp_bufferID3;
                                            }
                                            else
                                            {
                                                if (tmp_bufferID4 != 0x0F && tmp_bufferID4 != Multi_Pen1_ID && tmp_bufferID4 != Multi_Pen2_ID && tmp_bufferID4 != Multi_Pen3_ID)
                                                {
                                                    Multi_Pen4_ID_Chk_Is = true;
                                                    Multi_Pen4_ID = tmp_bufferID4;
                                                }
                                            }
                                        }
                                    }
                                }
                                // The logged IDs include pens whose flags are not yet set, so an
                                // unassigned pen shows whatever its ID field last held.
                                listBox2.Items.Insert(0, "ID :     ID#1 = " + Multi_Pen1_ID + "    ID#2 = " + Multi_Pen2_ID + "    ID#3 = " + Multi_Pen3_ID + "    ID#4 = " + Multi_Pen4_ID);

                                if (Multi_Pen1_ID_Chk_Is == true)
                                {
                                    // Each pen's point is read from whichever slot carries its ID
                                    // in this report. If the ID is absent, or the slot is all
                                    // 0xFF, the pen is treated as lifted and its count resets.
                                    if (Multi_Pen1_ID == tmp_bufferID1)
                                    {
                                        if (buffer[2] == 0xFF && buffer[3] == 0xFF && buffer[4] == 0xFF && buffer[5] == 0xFF)
                                        {
                                            Pen1Index = 0;
                                            Pen1Count = 0;
                                        }
                                        else
                                        {
                                            Pen1Index = 1;
                                            // Two bytes give at most 65535, which fits ushort, so
                                            // the cast loses nothing.
                                            multi_x1 = (ushort)((buffer[2]) + 256 * (buffer[3]));
                                            multi_y1 = (ushort)((buffer[4]) + 256 * (buffer[5]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen1_ID == tmp_bufferID2)
                                    {
                                        if (buffer[6] == 0xFF && buffer[7] == 0xFF && buffer[8] == 0xFF && buffer[9] == 0xFF)
                                        {
                                            Pen1Index = 0;
                                            Pen1Count = 0;
                                        }
                                        else
                                        {
                                            Pen1Index = 1;
                                            multi_x1 = (ushort)((buffer[6]) + 256 * (buffer[7]));
                                            multi_y1 = (ushort)((buffer[8]) + 256 * (buffer[9]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen1_ID == tmp_bufferID3)
                                    {
                                        if (buffer[10] == 0xFF && buffer[11] == 0xFF && buffer[12] == 0xFF && buffer[13] == 0xFF)
                                        {
                                            Pen1Index = 0;
                                            Pen1Count = 0;
                                        }
                                        else
                                        {
                                            Pen1Index = 1;
                                            multi_x1 = (ushort)((buffer[10]) + 256 * (buffer[11]));
                                            multi_y1 = (ushort)((buffer[12]) + 256 * (buffer[13]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen1_ID == tmp_bufferID4)
                                    {
                                        if (buffer[14] == 0xFF && buffer[15] == 0xFF && buffer[16] == 0xFF && buffer[17] == 0xFF)
                                        {
                                            Pen1Index = 0;
                                            Pen1Count = 0;
                                        }
                                        else
                                        {
                                            Pen1Index = 1;
                                            multi_x1 = (ushort)((buffer[14]) + 256 * (buffer[15]));
                                            multi_y1 = (ushort)((buffer[16]) + 256 * (buffer[17]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else
                                    {
                                        // When pen 1's ID appears in none of the four slots, the
                                        // pen counts as lifted for this report.
                                        Pen1Index = 0;
                                        Pen1Count = 0;
                                    }

                                    listBox2.Items.Insert(0, "Pen1Index = " + Pen1Index);

                                    // Low coordinates are raised to 1, and only the low side is
                                    // clamped. The first six reports of a pen are held back by
                                    // clearing its bit, which hides the first samples of a touch.
                                    if (Pen1Index == 1)
                                    {
                                        Point_Outside_GetReadyToSendMessage = false;
                                        // For example, a warped x2 of -4 becomes 1. High values
                                        // are not limited here, so a point past the right or
                                        // bottom edge goes out unchanged.
                                        if (x2 <= 0) x2 = 1f;
                                        if (y2 <= 0) y2 = 1f;
                                        // Only pens 1 and 2 clear a finished-drawing flag here.
                                        // Pens 3 and 4 have no such flag in this path.
                                        Pen1_FinishedDrawing_Is = false;

                                        if (checkBox_smooth.Checked == false)
                                        {
                                            smoothingBuffer[smoothingBufferIndex % 30].X = x2;
                                            smoothingBuffer[smoothingBufferIndex % 30].Y = y2;
                                            smoothingBufferIndex++;
                                            PointF pt = getSmoothedCursor(smoothingAmount);
                                            x2 = pt.X;
                                            y2 = pt.Y;
                                        }

                                        MultiPen_Pen1X = (int)x2;
                                        MultiPen_Pen1Y = (int)y2;
                                        listBox2.Items.Insert(0, "1 smooth,(" + MultiPen_Pen1X + "," + MultiPen_Pen1Y + ")");
                                        // For example, counts 1..6 clear the bit, so the seventh
                                        // report of a touch is the first one sent.
                                        Pen1Count++;
                                        if (Pen1Count <= 6)
                                        {
                                            // Pen1Count is compared with <= 6 here, but with < 5
                                            // in the no-ID path. So ID mode waits two more reports
                                            // before sending.
                                            Pen1Index = 0;
                                        }
                                    }
                                    else
                                    {
                                        // On lift, the pen's smoothing restarts from empty. Its
                                        // stored position is set to a value that the proximity
                                        // test below never matches against other pens' parked
                                        // values: 0, 65535, 60000 and 70000 for pens 1..4.
                                        Pen1Index = 0;
                                        Pen1Count = 0;
                                        smoothingBufferIndex = 0;
                                        MultiPen_Pen1X = 0;
                                        MultiPen_Pen1Y = 0;
                                    }
                                }

                                if (Multi_Pen2_ID_Chk_Is == true)
                                {
                                    if (Multi_Pen2_ID == tmp_bufferID1)
                                    {
                                        if (buffer[2] == 0xFF && buffer[3] == 0xFF && buffer[4] == 0xFF && buffer[5] == 0xFF)
                                        {
                                            Pen2Index = 0;
                                            Pen2Count = 0;
                                        }
                                        else
                                        {
                                            // Pen 2 uses multi_x2/multi_y2, while pens 3 and 4
                                            // reuse multi_x1/multi_y1. Each pair is passed to warp
                                            // straight away, so later pens overwriting it does not
                                            // change earlier results.
                                            Pen2Index = 2;
                                            multi_x2 = (ushort)((buffer[2]) + 256 * (buffer[3]));
                                            multi_y2 = (ushort)((buffer[4]) + 256 * (buffer[5]));
                                            warper.warp(multi_x2, multi_y2, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen2_ID == tmp_bufferID2)
                                    {
                                        if (buffer[6] == 0xFF && buffer[7] == 0xFF && buffer[8] == 0xFF && buffer[9] == 0xFF)
                                        {
                                            Pen2Index = 0;
                                            Pen2Count = 0;
                                        }
                                        else
                                        {
                                            Pen2Index = 2;
                                            multi_x2 = (ushort)((buffer[6]) + 256 * (buffer[7]));
                                            multi_y2 = (ushort)((buffer[8]) + 256 * (buffer[9]));
                                            warper.warp(multi_x2, multi_y2, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen2_ID == tmp_bufferID3)
                                    {
                                        if (buffer[10] == 0xFF && buffer[11] == 0xFF && buffer[12] == 0xFF && buffer[13] == 0xFF)
                                        {
                                            Pen2Index = 0;
                                            Pen2Count = 0;
                                        }
                                        else
                                        {
                                            Pen2Index = 2;
                                            multi_x2 = (ushort)((buffer[10]) + 256 * (buffer[11]));
                                            multi_y2 = (ushort)((buffer[12]) + 256 * (buffer[13]));
                                            warper.warp(multi_x2, multi_y2, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen2_ID == tmp_bufferID4)
                                    {
                                        if (buffer[14] == 0xFF && buffer[15] == 0xFF && buffer[16] == 0xFF && buffer[17] == 0xFF)
                                        {
                                            Pen2Index = 0;
                                            Pen2Count = 0;
                                        }
                                        else
                                        {
                                            Pen2Index = 2;
                                            multi_x2 = (ushort)((buffer[14]) + 256 * (buffer[15]));
                                            multi_y2 = (ushort)((buffer[16]) + 256 * (buffer[17]));
                                            warper.warp(multi_x2, multi_y2, ref x2, ref y2);
                                        }
                                    }
                                    else
                                    {
                                        Pen2Index = 0;
                                        Pen2Count = 0;
                                    }
                                    listBox2.Items.Insert(0, "Pen2Index = " + Pen2Index);
                                    if (Pen2Index == 2)
                                    {
                                        Pen2_FinishedDrawing_Is = false;

                                        if (checkBox_smooth.Checked == false)
                                        {
                                            smoothingBufferB[smoothingBufferIndexB % 30].X = x2;
                                            smoothingBufferB[smoothingBufferIndexB % 30].Y = y2;
                                            smoothingBufferIndexB++;
                                            PointF pt = getSmoothedCursorB(smoothingAmount);
                                            x2 = pt.X;
                                            y2 = pt.Y;
                                        }

                                        MultiPen_Pen2X = (int)x2;
                                        MultiPen_Pen2Y = (int)y2;
                                        listBox2.Items.Insert(0, "2 smooth,(" + MultiPen_Pen2X + "," + MultiPen_Pen2Y + ")");
                                        Pen2Count++;
                                        if (Pen2Count <= 6)
                                        {
                                            Pen2Index = 0;
                                        }
                                    }
                                    else
                                    {
                                        Pen2Index = 0;
                                        Pen2Count = 0;
                                        smoothingBufferIndexB = 0;
                                        // Each pen parks at a different off-screen value, so two
                                        // lifted pens are never within approachDistance of each other and never
                                        // trigger a false "approached" reset.
                                        MultiPen_Pen2X = 65535;
                                        MultiPen_Pen2Y = 65535;
                                    }
                                }

                                if (Multi_Pen3_ID_Chk_Is == true)
                                {
                                    if (Multi_Pen3_ID == tmp_bufferID1)
                                    {
                                        if (buffer[2] == 0xFF && buffer[3] == 0xFF && buffer[4] == 0xFF && buffer[5] == 0xFF)
                                        {
                                            Pen3Index = 0;
                                            Pen3Count = 0;
                                        }
                                        else
                                        {
                                            Pen3Index = 4;
                                            // Bit value 4 marks pen 3, so pen 3 alone makes
                                            // PenIndex 4.
                                            multi_x1 = (ushort)((buffer[2]) + 256 * (buffer[3]));
                                            multi_y1 = (ushort)((buffer[4]) + 256 * (buffer[5]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen3_ID == tmp_bufferID2)
                                    {
                                        if (buffer[6] == 0xFF && buffer[7] == 0xFF && buffer[8] == 0xFF && buffer[9] == 0xFF)
                                        {
                                            Pen3Index = 0;
                                            Pen3Count = 0;
                                        }
                                        else
                                        {
                                            Pen3Index = 4;
                                            multi_x1 = (ushort)((buffer[6]) + 256 * (buffer[7]));
                                            multi_y1 = (ushort)((buffer[8]) + 256 * (buffer[9]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen3_ID == tmp_bufferID3)
                                    {
                                        if (buffer[10] == 0xFF && buffer[11] == 0xFF && buffer[12] == 0xFF && buffer[13] == 0xFF)
                                        {
                                            Pen3Index = 0;
                                            Pen3Count = 0;
                                        }
                                        else
                                        {
                                            Pen3Index = 4;
                                            multi_x1 = (ushort)((buffer[10]) + 256 * (buffer[11]));
                                            multi_y1 = (ushort)((buffer[12]) + 256 * (buffer[13]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen3_ID == tmp_bufferID4)
                                    {
                                        if (buffer[14] == 0xFF && buffer[15] == 0xFF && buffer[16] == 0xFF && buffer[17] == 0xFF)
                                        {
                                            Pen3Index = 0;
                                            Pen3Count = 0;
                                        }
                                        else
                                        {
                                            Pen3Index = 4;
                                            multi_x1 = (ushort)((buffer[14]) + 256 * (buffer[15]));
                                            multi_y1 = (ushort)((buffer[16]) + 256 * (buffer[17]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else
                                    {
                                        Pen3Index = 0;
                                        Pen3Count = 0;
                                    }
                                    listBox2.Items.Insert(0, "Pen3Index = " + Pen3Index);

                                    if (Pen3Index == 4)
                                    {
                                        if (checkBox_smooth.Checked == false)
                                        {
                                            smoothingBufferC[smoothingBufferIndexC % 30].X = x2;
                                            smoothingBufferC[smoothingBufferIndexC % 30].Y = y2;
                                            smoothingBufferIndexC++;
                                            PointF pt = getSmoothedCursorC(smoothingAmount);
                                            x2 = pt.X;
                                            y2 = pt.Y;
                                        }

                                        MultiPen_Pen3X = (int)x2;
                                        MultiPen_Pen3Y = (int)y2;
                                        listBox2.Items.Insert(0, "3 smooth,(" + MultiPen_Pen3X + "," + MultiPen_Pen3Y + ")");
                                        Pen3Count++;
                                        if (Pen3Count <= 6)
                                        {
                                            Pen3Index = 0;
                                        }
                                    }
                                    else
                                    {
                                        Pen3Index = 0;
                                        Pen3Count = 0;
                                        smoothingBufferIndexC = 0;
                                        // Pen 3 parks at 60000, which keeps it more than
                                        // approachDistance away from the other parked values 0,
                                        // 65535 and 70000.
                                        MultiPen_Pen3X = 60000;
                                        MultiPen_Pen3Y = 60000;
                                    }
                                }

                                if (Multi_Pen4_ID_Chk_Is == true)
                                {
                                    if (Multi_Pen4_ID == tmp_bufferID1)
                                    {
                                        if (buffer[2] == 0xFF && buffer[3] == 0xFF && buffer[4] == 0xFF && buffer[5] == 0xFF)
                                        {
                                            Pen4Index = 0;
                                            Pen4Count = 0;
                                        }
                                        else
                                        {
                                            Pen4Index = 8;
                                            multi_x1 = (ushort)((buffer[2]) + 256 * (buffer[3]));
                                            multi_y1 = (ushort)((buffer[4]) + 256 * (buffer[5]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen4_ID == tmp_bufferID2)
                                    {
                                        if (buffer[6] == 0xFF && buffer[7] == 0xFF && buffer[8] == 0xFF && buffer[9] == 0xFF)
                                        {
                                            Pen4Index = 0;
                                            Pen4Count = 0;
                                        }
                                        else
                                        {
                                            Pen4Index = 8;
                                            multi_x1 = (ushort)((buffer[6]) + 256 * (buffer[7]));
                                            multi_y1 = (ushort)((buffer[8]) + 256 * (buffer[9]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen4_ID == tmp_bufferID3)
                                    {
                                        if (buffer[10] == 0xFF && buffer[11] == 0xFF && buffer[12] == 0xFF && buffer[13] == 0xFF)
                                        {
                                            Pen4Index = 0;
                                            Pen4Count = 0;
                                        }
                                        else
                                        {
                                            Pen4Index = 8;
                                            multi_x1 = (ushort)((buffer[10]) + 256 * (buffer[11]));
                                            multi_y1 = (ushort)((buffer[12]) + 256 * (buffer[13]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else if (Multi_Pen4_ID == tmp_bufferID4)
                                    {
                                        if (buffer[14] == 0xFF && buffer[15] == 0xFF && buffer[16] == 0xFF && buffer[17] == 0xFF)
                                        {
                                            Pen4Index = 0;
                                            Pen4Count = 0;
                                        }
                                        else
                                        {
                                            Pen4Index = 8;
                                            multi_x1 = (ushort)((buffer[14]) + 256 * (buffer[15]));
                                            multi_y1 = (ushort)((buffer[16]) + 256 * (buffer[17]));
                                            warper.warp(multi_x1, multi_y1, ref x2, ref y2);
                                        }
                                    }
                                    else
                                    {
                                        Pen4Index = 0;
                                        Pen4Count = 0;
                                    }
                                    listBox2.Items.Insert(0, "Pen4Index = " + Pen4Index);

                                    if (Pen4Index == 8)
                                    {
                                        if (checkBox_smooth.Checked == false)
                                        {
                                            smoothingBufferD[smoothingBufferIndexD % 30].X = x2;
                                            smoothingBufferD[smoothingBufferIndexD % 30].Y = y2;
                                            smoothingBufferIndexD++;
                                            PointF pt = getSmoothedCursorD(smoothingAmount);
                                            x2 = pt.X;
                                            y2 = pt.Y;
                                        }

                                        MultiPen_Pen4X = (int)x2;
                                        MultiPen_Pen4Y = (int)y2;
                                        listBox2.Items.Insert(0, "4 smooth,(" + MultiPen_Pen4X + "," + MultiPen_Pen4Y + ")");
                                        Pen4Count++;
                                        if (Pen4Count <= 6)
                                        {
                                            Pen4Index = 0;
                                        }
                                    }
                                    else
                                    {
                                        Pen4Index = 0;
                                        Pen4Count = 0;
                                        smoothingBufferIndexD = 0;
                                        MultiPen_Pen4X = 70000;
                                        MultiPen_Pen4Y = 70000;
                                    }
                                }

                                // When two pens come within 30 pixels on both axes, both are
                                // dropped for this report and their counts and smoothing restart.
                                // Each chain resets at most one pair per first pen (1 with 2, 3 or
                                // 4, then 2 with 3 or 4, then 3 with 4).
                                if ((Math.Abs(MultiPen_Pen1X - MultiPen_Pen2X) <= approachDistance) && (Math.Abs(MultiPen_Pen1Y - MultiPen_Pen2Y) <= approachDistance))
                                {
                                    // For example, pen 1 at (100, 200) and pen 2 at (120, 215)
                                    // differ by 20 and 15, both within 30, so both pens are
                                    // cleared here. Their counts restart, and each is held back
                                    // again for six reports.
                                    listBox2.Items.Insert(0, "Pens are approached : 1 vs 2");
                                    Pen1Count = 0; Pen2Count = 0; Pen1Index = 0; Pen2Index = 0;
                                    smoothingBufferIndex = 0; smoothingBufferIndexB = 0;
                                }
                                else if ((Math.Abs(MultiPen_Pen1X - MultiPen_Pen3X) <= approachDistance) && (Math.Abs(MultiPen_Pen1Y - MultiPen_Pen3Y) <= approachDistance))
                                {
                                    listBox2.Items.Insert(0, "Pens are approached : 1 vs 3");
                                    Pen1Count = 0; Pen3Count = 0; Pen1Index = 0; Pen3Index = 0;
                                    smoothingBufferIndex = 0; smoothingBufferIndexC = 0;
                                }
                                else if ((Math.Abs(MultiPen_Pen1X - MultiPen_Pen4X) <= approachDistance) && (Math.Abs(MultiPen_Pen1Y - MultiPen_Pen4Y) <= approachDistance))
                                {
                                    listBox2.Items.Insert(0, "Pens are approached : 1 vs 4");
                                    Pen1Count = 0; Pen4Count = 0; Pen1Index = 0; Pen4Index = 0;
                                    smoothingBufferIndex = 0; smoothingBufferIndexD = 0;
                                }
                                // This test is a separate if, not an else-if of the pen 1 chain,
                                // so pen 2 can be reset here even after a 1-vs-2 reset in the same
                                // report.
                                if ((Math.Abs(MultiPen_Pen2X - MultiPen_Pen3X) <= approachDistance) && (Math.Abs(MultiPen_Pen2Y - MultiPen_Pen3Y) <= approachDistance))
                                {
                                    listBox2.Items.Insert(0, "Pens are approached : 2 vs 3");
                                    Pen2Count = 0; Pen3Count = 0; Pen2Index = 0; Pen3Index = 0;
                                    smoothingBufferIndexB = 0; smoothingBufferIndexC = 0;
                                }
                                else if ((Math.Abs(MultiPen_Pen2X - MultiPen_Pen4X) <= approachDistance) && (Math.Abs(MultiPen_Pen2Y - MultiPen_Pen4Y) <= approachDistance))
                                {
                                    listBox2.Items.Insert(0, "Pens are approached : 2 vs 4");
                                    Pen2Count = 0; Pen4Count = 0; Pen2Index = 0; Pen4Index = 0;
                                    smoothingBufferIndexB = 0; smoothingBufferIndexD = 0;
                                }
                                // Pens 3 and 4 are compared last and independently of the chains
                                // above.
                                if ((Math.Abs(MultiPen_Pen3X - MultiPen_Pen4X) <= approachDistance) && (Math.Abs(MultiPen_Pen3Y - MultiPen_Pen4Y) <= approachDistance))
                                {
                                    listBox2.Items.Insert(0, "Pens are approached : 3 vs 4");
                                    Pen3Count = 0; Pen4Count = 0; Pen3Index = 0; Pen4Index = 0;
                                    smoothingBufferIndexC = 0; smoothingBufferIndexD = 0;
                                }
                                // This re-arms the lift timer at 100 ms. The 50 ms arm at the end
                                // of the switch for case 0 may shorten it again.
                                Timer_Chk_Point_Switch = 0;
                                Timer_Chk_Point.Interval = 100;
                                Timer_Chk_Point.Start();
                                Timer_Chk_Point.Enabled = true;
                            }
                            else
                            {
                                // Without IDs, slots 1..4 map straight to pens 1..4.
                                listBox2.Items.Insert(0, "=  NO   ID  =");
                                // In no-ID mode, slot N simply belongs to pen N, so no ID
                                // assignment flags are consulted.
                                Timer_Chk_Point.Enabled = false;
                                //Pen1
                                if (buffer[2] == 0xFF && buffer[3] == 0xFF && buffer[4] == 0xFF && buffer[5] == 0xFF)
                                {
                                    Pen1Index = 0;
                                    Pen1Count = 0;
                                    // A lifted pen 1 restarts its smoothing from empty, so the
                                    // next touch does not blend with the old stroke.
                                    smoothingBufferIndex = 0;
                                    listBox2.Items.Insert(0, "Pen 1 : FF");
                                }
                                else
                                {
                                    Pen1_FinishedDrawing_Is = false;
                                    multi_x1 = (ushort)((buffer[2]) + 256 * (buffer[3]));
                                    multi_y1 = (ushort)((buffer[4]) + 256 * (buffer[5]));

                                    warper.warp(multi_x1, multi_y1, ref x2, ref y2);

                                    // The warped point before distortion compensation is kept, so
                                    // a jump can fall back to it.
                                    The_Original_PointX = (int)x2;
                                    The_Original_PointY = (int)y2;

                                    PointF compensated = Compensation_Distortion(x2, y2);
                                    x2 = compensated.X;
                                    y2 = compensated.Y;
                                    // The outside-edge handling is the same as in the mouse path,
                                    // but only pen 1 goes through it. Pens 2..4 skip it.
                                    if (Point_Drawing_Outside_Is == true)
                                    {
                                        // Any return inside this block leaves the whole method, so
                                        // pens 2..4 in the same report are neither processed nor
                                        // sent, and PenIndex is not recomputed.
                                        if (ChinaMainland_Military_Use_12Area_Is == true)
                                        {
                                            PointOutside_status = 0;
                                            if (x2 < 0 && y2 < 0)
                                            {
                                                PointOutside_status = 1;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 > 0 && x2 < screenWidth / 2f && y2 <= 0)
                                            {
                                                PointOutside_status = 2;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 > screenWidth / 2f && x2 <= screenWidth && y2 <= 0)
                                            {
                                                PointOutside_status = 3;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 >= screenWidth && y2 <= 0)
                                            {
                                                PointOutside_status = 4;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 >= screenWidth && y2 >= 0 && y2 < screenHeight / 2f)
                                            {
                                                PointOutside_status = 5;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 >= screenWidth && y2 > screenHeight / 2f && y2 < screenHeight)
                                            {
                                                PointOutside_status = 6;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 >= screenWidth && y2 > screenHeight)
                                            {
                                                PointOutside_status = 7;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 > screenWidth / 2f && x2 <= screenWidth && y2 > screenHeight)
                                            {
                                                PointOutside_status = 8;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 > 0 && x2 < screenWidth / 2f && y2 > screenHeight)
                                            {
                                                PointOutside_status = 9;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 < 0 && y2 > screenHeight)
                                            {
                                                PointOutside_status = 10;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 < 0 && y2 > screenHeight / 2f && y2 < screenHeight)
                                            {
                                                PointOutside_status = 11;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 < 0 && y2 > 0 && y2 < screenHeight / 2f)
                                            {
                                                PointOutside_status = 12;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            RightSideFlag = LeftSideFlag = TopSideFlag = BottomSideFlag = false;
                                            if (x2 >= screenWidth + 10 && Use_Mouse_Hook_Is == false)
                                            {
                                                x2 = screenWidth;
                                                RightSideFlag = true;
                                                Point_Drawing_Outside_Is = true;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (x2 <= -10 && Use_Mouse_Hook_Is == false)
                                            {
                                                x2 = 0f;
                                                LeftSideFlag = true;
                                                Point_Drawing_Outside_Is = true;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (y2 >= screenHeight + 10 && Use_Mouse_Hook_Is == false)
                                            {
                                                y2 = screenHeight;
                                                BottomSideFlag = true;
                                                Point_Drawing_Outside_Is = true;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                            if (y2 <= -10 && Use_Mouse_Hook_Is == false)
                                            {
                                                y2 = 0f;
                                                TopSideFlag = true;
                                                Point_Drawing_Outside_Is = true;
                                                Timer_Chk_Point_Switch = 1;
                                                Timer_Chk_Point.Interval = 100;
                                                Timer_Chk_Point.Enabled = true;
                                                return;
                                            }
                                        }
                                        // Reached only when no edge matched. Pen 1 then sets no
                                        // bit for this report, while pens 2..4 are still processed
                                        // below.
                                        Point_Drawing_Outside_Is = false;
                                    }
                                    else
                                    {
                                        // Only low values are raised to 1 for pen 1. A point past
                                        // the right or bottom edge is not limited here.
                                        Point_Outside_GetReadyToSendMessage = false;
                                        if (x2 <= 0) x2 = 1f;
                                        if (y2 <= 0) y2 = 1f;

                                        listBox2.Items.Insert(0, "Pen 1");

                                        if (checkBox_smooth.Checked == false)
                                        {
                                            smoothingBuffer[smoothingBufferIndex % 30].X = x2;
                                            smoothingBuffer[smoothingBufferIndex % 30].Y = y2;
                                            smoothingBufferIndex++;
                                            PointF pt = getSmoothedCursor(smoothingAmount);
                                            x2 = pt.X;
                                            y2 = pt.Y;
                                        }

                                        // The smoothed point is stored first. The jump test below
                                        // may replace it with the point before compensation.
                                        MultiPen_Pen1X = (int)x2;
                                        MultiPen_Pen1Y = (int)y2;

                                        // A jump of 30 pixels or more from the last point restarts
                                        // smoothing, so the ring buffer does not drag the cursor
                                        // across the gap. The unsmoothed, uncompensated point is
                                        // used for that report.
                                        if (Math.Abs(x2 - The_Last_PointX) >= 30f || Math.Abs(y2 - The_Last_PointY) >= 30f)
                                        {
                                            smoothingBufferIndex = 0;
                                            MultiPen_Pen1X = The_Original_PointX;
                                            MultiPen_Pen1Y = The_Original_PointY;
                                        }

                                        // The last point is always the smoothed value, even when
                                        // the stored position fell back to the original, so the
                                        // next jump test compares against the smoothed track.
                                        The_Last_PointX = (int)x2;
                                        The_Last_PointY = (int)y2;

                                        listBox2.Items.Insert(0, "Pen1 X/Y =" + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "");
                                        Pen1Count++;
                                        // The first four reports of each stroke are held back. The
                                        // bit is set from the fifth report on.
                                        if (Pen1Count < 5)
                                        {
                                            Pen1Index = 0;
                                        }
                                        else
                                        {
                                            Pen1Index = 1;
                                        }
                                        listBox2.Items.Insert(0, "Pen1Index = " + Pen1Index);
                                    }
                                }
                                //Pen2
                                if (buffer[6] == 0xFF && buffer[7] == 0xFF && buffer[8] == 0xFF && buffer[9] == 0xFF)
                                {
                                    Pen2Index = 0;
                                    Pen2Count = 0;
                                    smoothingBufferIndexB = 0;
                                }
                                else
                                {
                                    multi_x2 = (ushort)((buffer[6]) + 256 * (buffer[7]));
                                    multi_y2 = (ushort)((buffer[8]) + 256 * (buffer[9]));

                                    warper.warp(multi_x2, multi_y2, ref x2, ref y2);

                                    PointF compensated = Compensation_Distortion(x2, y2);
                                    x2 = compensated.X;
                                    y2 = compensated.Y;
                                    listBox2.Items.Insert(0, "Pen 2");
                                    if (checkBox_smooth.Checked == false)
                                    {
                                        smoothingBufferB[smoothingBufferIndexB % 30].X = x2;
                                        smoothingBufferB[smoothingBufferIndexB % 30].Y = y2;
                                        smoothingBufferIndexB++;
                                        PointF pt = getSmoothedCursorB(smoothingAmount);
                                        x2 = pt.X;
                                        y2 = pt.Y;
                                    }

                                    MultiPen_Pen2X = (int)x2;
                                    MultiPen_Pen2Y = (int)y2;
                                    listBox2.Items.Insert(0, "MultiPen_Pen2X / MultiPen_Pen2Y =" + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "");
                                    // For example, counts 1..4 give no bit and the fifth report
                                    // sets bit 2. A lift resets the count, so every new touch is
                                    // held back again.
                                    Pen2Count++;
                                    if (Pen2Count < 5)
                                    {
                                        Pen2Index = 0;
                                    }
                                    else
                                    {
                                        Pen2Index = 2;
                                    }
                                    listBox2.Items.Insert(0, "Pen2Index = " + Pen2Index);
                                    Point_Outside_GetReadyToSendMessage = false;
                                    // Pen 2 is clamped on all four sides. Any clamp also clears
                                    // its bit, so a pen at the screen edge is not sent. This is
                                    // stricter than pens 1, 3 and 4, which only raise low values
                                    // to 1.
                                    if (x2 <= 0) { x2 = 1f; Pen2Index = 0; }
                                    if (x2 >= screenWidth) { x2 = screenWidth - 1f; Pen2Index = 0; }
                                    if (y2 <= 0) { y2 = 1f; Pen2Index = 0; }
                                    if (y2 >= screenHeight) { y2 = screenHeight - 1f; Pen2Index = 0; }
                                    listBox2.Items.Insert(0, "Pen2Index = " + Pen2Index);
                                }
                                // Pen3
                                if (buffer[10] == 0xFF && buffer[11] == 0xFF && buffer[12] == 0xFF && buffer[13] == 0xFF)
                                {
                                    Pen3Index = 0;
                                    Pen3Count = 0;
                                    smoothingBufferIndexC = 0;
                                }
                                else
                                {
                                    // Pen 3 reuses multi_x1/multi_y1. Pen 1's raw values are no
                                    // longer needed, because its warped result is already stored.
                                    multi_x1 = (ushort)((buffer[10]) + 256 * (buffer[11]));
                                    multi_y1 = (ushort)((buffer[12]) + 256 * (buffer[13]));

                                    warper.warp(multi_x1, multi_y1, ref x2, ref y2);

                                    PointF compensated = Compensation_Distortion(x2, y2);
                                    x2 = compensated.X;
                                    y2 = compensated.Y;
                                    // Like pen 1, pens 3 and 4 raise only low values to 1 and have
                                    // no upper clamp.
                                    Point_Outside_GetReadyToSendMessage = false;
                                    if (x2 <= 0) x2 = 1f;
                                    if (y2 <= 0) y2 = 1f;
                                    if (checkBox_smooth.Checked == false)
                                    {
                                        smoothingBufferC[smoothingBufferIndexC % 30].X = x2;
                                        smoothingBufferC[smoothingBufferIndexC % 30].Y = y2;
                                        smoothingBufferIndexC++;
                                        PointF pt = getSmoothedCursorC(smoothingAmount);
                                        x2 = pt.X;
                                        y2 = pt.Y;
                                    }
                                    MultiPen_Pen3X = (int)x2;
                                    MultiPen_Pen3Y = (int)y2;
                                    listBox2.Items.Insert(0, "MultiPen_Pen3X / MultiPen_Pen3Y =" + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "");
                                    Pen3Count++;
                                    if (Pen3Count < 5)
                                    {
                                        Pen3Index = 0;
                                    }
                                    else
                                    {
                                        Pen3Index = 4;
                                    }
                                    listBox2.Items.Insert(0, "Pen3Index = " + Pen3Index);
                                }
                                //Pen4
                                if (buffer[14] == 0xFF && buffer[15] == 0xFF && buffer[16] == 0xFF && buffer[17] == 0xFF)
                                {
                                    Pen4Index = 0;
                                    Pen4Count = 0;
                                    smoothingBufferIndexD = 0;
                                }
                                else
                                {
                                    multi_x1 = (ushort)((buffer[14]) + 256 * (buffer[15]));
                                    multi_y1 = (ushort)((buffer[16]) + 256 * (buffer[17]));

                                    warper.warp(multi_x1, multi_y1, ref x2, ref y2);

                                    PointF compensated = Compensation_Distortion(x2, y2);
                                    x2 = compensated.X;
                                    y2 = compensated.Y;
                                    Point_Outside_GetReadyToSendMessage = false;
                                    if (x2 <= 0) x2 = 1f;
                                    if (y2 <= 0) y2 = 1f;
                                    if (checkBox_smooth.Checked == false)
                                    {
                                        smoothingBufferD[smoothingBufferIndexD % 30].X = x2;
                                        smoothingBufferD[smoothingBufferIndexD % 30].Y = y2;
                                        smoothingBufferIndexD++;
                                        PointF pt = getSmoothedCursorD(smoothingAmount);
                                        x2 = pt.X;
                                        y2 = pt.Y;
                                    }
                                    MultiPen_Pen4X = (int)x2;
                                    MultiPen_Pen4Y = (int)y2;
                                    listBox2.Items.Insert(0, "MultiPen_Pen4X / MultiPen_Pen4Y =" + MultiPen_Pen4X + "," + MultiPen_Pen4Y + "");
                                    Pen4Count++;
                                    if (Pen4Count < 5)
                                    {
                                        Pen4Index = 0;
                                    }
                                    else
                                    {
                                        Pen4Index = 8;
                                    }
                                    listBox2.Items.Insert(0, "Pen4Index = " + Pen4Index);
                                }
                                Timer_Chk_Point_Switch = 0;
                                Timer_Chk_Point.Interval = 50;
                                Timer_Chk_Point.Start();
                                Timer_Chk_Point.Enabled = true;

                            }
                            // Each pen contributes its own bit. For example, pens 1 and 3 give 1 +
                            // 4 = 5, which selects the "1, 3" case.
                            PenIndex = Pen1Index + Pen2Index + Pen3Index + Pen4Index;
                            // Nothing is sent during the first nine reports after start-up, and
                            // the counter is pinned at 100 afterwards. This counter is shared with
                            // the mouse path's 0xDD/0x4D choice.
                            LightPen_DualMode_Count++;
                            // While the shared count is below 10, PenIndex is forced to 0. Case 0
                            // then runs, which only re-arms the lift timer and sends nothing.
                            if (LightPen_DualMode_Count < 10)
                            {
                                PenIndex = 0;
                            }
                            else
                            {
                                LightPen_DualMode_Count = 100;
                            }

                            bufferW[0] = 0;
                            // Touch reports always use command 0x4D, unlike the mouse path, which
                            // uses 0xDD for its first nine reports.
                            bufferW[1] = 0x4D;

                            // Each case fills the four slots of the 0x4D report. Absent pens get
                            // 0xFF in all four bytes, which matches the empty-slot marker the
                            // receiver itself uses.
                            switch (PenIndex)
                            {
                                // Case 0 arms the lift timer at 50 ms, which replaces the 100 ms
                                // interval set at the end of the ID-mode block.
                                case 0:
                                    listBox2.Items.Insert(0, "pen1234 = 0");
                                    Timer_Chk_Point_Switch = 0;
                                    Timer_Chk_Point.Interval = 50;
                                    Timer_Chk_Point.Start();
                                    Timer_Chk_Point.Enabled = true;
                                    break;
                                case 1:
                                    listBox2.Items.Insert(0, "pen1234 = 1");
                                    // Touch reports go back to the receiver only when touch mode
                                    // is checked and the light-pen flag is off. Otherwise the
                                    // points go out as a comma-separated message whose first field
                                    // is the number of pens.
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        // Same scaling as the mouse path: pixels times 32768 over
                                        // the screen size, sent low byte first.
                                        bufferW[2] = (Byte)((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[3] = (Byte)(((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[4] = (Byte)((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[5] = (Byte)(((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        // Slots 2..4 are filled with 0xFF bytes. Bytes from 18
                                        // onward are not written and go out as 0.
                                        bufferW[6] = 0xFF;
                                        bufferW[7] = 0xFF;
                                        bufferW[8] = 0xFF;
                                        bufferW[9] = 0xFF;
                                        bufferW[10] = 0xFF;
                                        bufferW[11] = 0xFF;
                                        bufferW[12] = 0xFF;
                                        bufferW[13] = 0xFF;
                                        bufferW[14] = 0xFF;
                                        bufferW[15] = 0xFF;
                                        bufferW[16] = 0xFF;
                                        bufferW[17] = 0xFF;
                                        // The write always uses the full output report length,
                                        // whichever slots hold pens.
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        // In ID mode the message keeps all four positions, with
                                        // "FF,FF" in place of absent pens. Without IDs it lists
                                        // only the present pens' coordinates.
                                        if (MultiPen_YoID_Is)
                                        {
                                            // For example, pen 1 at (400, 300) in ID mode gives
                                            // "1,400,300,FF,FF,FF,FF,FF,FF", so each pen keeps a
                                            // fixed position in the message.
                                            multiPenMessage = "1," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + ",FF,FF,FF,FF,FF,FF";
                                        }
                                        else
                                        {
                                            // Without IDs the same pen gives just "1,400,300",
                                            // listing only the pens present.
                                            multiPenMessage = "1," + MultiPen_Pen1X + "," + MultiPen_Pen1Y;
                                        }
                                        // The text is handed to Send_Message_MultiPen as one
                                        // string and is also copied to the log below.
                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "1:" + MultiPen_Pen1X + "," + MultiPen_Pen1Y);
                                    break;
                                case 2:
                                    listBox2.Items.Insert(0, "pen1234 = 2");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        // Pen 2 alone goes out in slot 2 at bytes 6..9, and slot 1
                                        // is sent as empty.
                                        bufferW[2] = 0xFF;
                                        bufferW[3] = 0xFF;
                                        bufferW[4] = 0xFF;
                                        bufferW[5] = 0xFF;
                                        bufferW[6] = (Byte)((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[7] = (Byte)(((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[8] = (Byte)((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[9] = (Byte)(((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[10] = 0xFF;
                                        bufferW[11] = 0xFF;
                                        bufferW[12] = 0xFF;
                                        bufferW[13] = 0xFF;
                                        bufferW[14] = 0xFF;
                                        bufferW[15] = 0xFF;
                                        bufferW[16] = 0xFF;
                                        bufferW[17] = 0xFF;
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // For example, pen 2 at (640, 360) in ID mode gives
                                            // "1,FF,FF,640,360,FF,FF,FF,FF". The count is 1
                                            // because one pen is present, and its fields sit in
                                            // the second position.
                                            multiPenMessage = "1" + "," + "FF,FF" + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + ",FF,FF,FF,FF";
                                        }
                                        else
                                        {
                                            multiPenMessage = "1" + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "2:" + MultiPen_Pen2X + "," + MultiPen_Pen2Y);
                                    break;
                                case 3:
                                    // Value 3 is bits 1 + 2, so pens 1 and 2 both have points and
                                    // fill slots 1 and 2.
                                    listBox2.Items.Insert(0, "pen1234 = 1, 2");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = (Byte)((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[3] = (Byte)(((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[4] = (Byte)((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[5] = (Byte)(((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[6] = (Byte)((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[7] = (Byte)(((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[8] = (Byte)((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[9] = (Byte)(((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[10] = 0xFF;
                                        bufferW[11] = 0xFF;
                                        bufferW[12] = 0xFF;
                                        bufferW[13] = 0xFF;
                                        bufferW[14] = 0xFF;
                                        bufferW[15] = 0xFF;
                                        bufferW[16] = 0xFF;
                                        bufferW[17] = 0xFF;
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);

                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // For example, pens at (100, 200) and (300, 400) give
                                            // "2,100,200,300,400,FF,FF,FF,FF".
                                            multiPenMessage = "2" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + ",FF,FF,FF,FF";
                                        }
                                        else
                                        {
                                            multiPenMessage = "2" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "1:" + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "    2:" + MultiPen_Pen2X + "," + MultiPen_Pen2Y);
                                    break;
                                case 4:
                                    // Value 4 is pen 3 alone. The log label names the pen, not the
                                    // bit value.
                                    listBox2.Items.Insert(0, "pen1234 = 3");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = 0xFF;
                                        bufferW[3] = 0xFF;
                                        bufferW[4] = 0xFF;
                                        bufferW[5] = 0xFF;
                                        bufferW[6] = 0xFF;
                                        bufferW[7] = 0xFF;
                                        bufferW[8] = 0xFF;
                                        bufferW[9] = 0xFF;
                                        bufferW[10] = (Byte)((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[11] = (Byte)(((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[12] = (Byte)((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[13] = (Byte)(((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[14] = 0xFF;
                                        bufferW[15] = 0xFF;
                                        bufferW[16] = 0xFF;
                                        bufferW[17] = 0xFF;
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // Pen 3's pair comes after two "FF,FF" placeholders,
                                            // so it sits third in the fixed order.
                                            multiPenMessage = "1" + "," + "FF,FF,FF,FF" + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + ",FF,FF";
                                        }
                                        else
                                        {
                                            multiPenMessage = "1" + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "3:" + MultiPen_Pen3X + "," + MultiPen_Pen3Y);
                                    break;
                                case 5:
                                    // Value 5 is bits 1 + 4. Slot 2 is sent as 0xFF bytes between
                                    // the two pens.
                                    listBox2.Items.Insert(0, "pen1234 = 1, 3");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = (Byte)((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[3] = (Byte)(((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[4] = (Byte)((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[5] = (Byte)(((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[6] = 0xFF;
                                        bufferW[7] = 0xFF;
                                        bufferW[8] = 0xFF;
                                        bufferW[9] = 0xFF;
                                        bufferW[10] = (Byte)((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[11] = (Byte)(((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[12] = (Byte)((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[13] = (Byte)(((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[14] = 0xFF;
                                        bufferW[15] = 0xFF;
                                        bufferW[16] = 0xFF;
                                        bufferW[17] = 0xFF;
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // The one missing pen between pens 1 and 3 is marked
                                            // by a single "FF,FF" pair.
                                            multiPenMessage = "2" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + ",FF,FF," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + ",FF,FF";
                                        }
                                        else
                                        {
                                            multiPenMessage = "2" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "1:" + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "    3:" + MultiPen_Pen3X + "," + MultiPen_Pen3Y);
                                    break;
                                case 6:
                                    // Value 6 is bits 2 + 4, so slot 1 and slot 4 are empty.
                                    listBox2.Items.Insert(0, "pen1234 = 2, 3");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = 0xFF;
                                        bufferW[3] = 0xFF;
                                        bufferW[4] = 0xFF;
                                        bufferW[5] = 0xFF;
                                        bufferW[6] = (Byte)((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[7] = (Byte)(((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[8] = (Byte)((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[9] = (Byte)(((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[10] = (Byte)((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[11] = (Byte)(((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[12] = (Byte)((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[13] = (Byte)(((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[14] = 0xFF;
                                        bufferW[15] = 0xFF;
                                        bufferW[16] = 0xFF;
                                        bufferW[17] = 0xFF;
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // For example, pens 2 and 3 at (10, 20) and (30, 40)
                                            // give "2,FF,FF,10,20,30,40,FF,FF".
                                            multiPenMessage = "2,FF,FF," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + ",FF,FF";
                                        }
                                        else
                                        {
                                            multiPenMessage = "2" + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "2:" + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "    3:" + MultiPen_Pen3X + "," + MultiPen_Pen3Y);
                                    break;
                                case 7:
                                    // Value 7 means pens 1, 2 and 3 are present. Only slot 4 is
                                    // filled with 0xFF.
                                    listBox2.Items.Insert(0, "pen1234 = 1, 2, 3");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = (Byte)((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[3] = (Byte)(((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[4] = (Byte)((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[5] = (Byte)(((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[6] = (Byte)((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[7] = (Byte)(((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[8] = (Byte)((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[9] = (Byte)(((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[10] = (Byte)((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[11] = (Byte)(((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[12] = (Byte)((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[13] = (Byte)(((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[14] = 0xFF;
                                        bufferW[15] = 0xFF;
                                        bufferW[16] = 0xFF;
                                        bufferW[17] = 0xFF;
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // The count field is 3, and only pen 4's pair is a
                                            // placeholder.
                                            multiPenMessage = "3" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + ",FF,FF";
                                        }
                                        else
                                        {
                                            multiPenMessage = "3" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "1:" + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "    2:" + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "    3:" + MultiPen_Pen3X + "," + MultiPen_Pen3Y);
                                    break;
                                case 8:
                                    // Value 8 is pen 4 alone, carried in slot 4 at bytes 14..17.
                                    listBox2.Items.Insert(0, "pen1234 = 4");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = 0xFF;
                                        bufferW[3] = 0xFF;
                                        bufferW[4] = 0xFF;
                                        bufferW[5] = 0xFF;
                                        bufferW[6] = 0xFF;
                                        bufferW[7] = 0xFF;
                                        bufferW[8] = 0xFF;
                                        bufferW[9] = 0xFF;
                                        bufferW[10] = 0xFF;
                                        bufferW[11] = 0xFF;
                                        bufferW[12] = 0xFF;
                                        bufferW[13] = 0xFF;
                                        bufferW[14] = (Byte)((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[15] = (Byte)(((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[16] = (Byte)((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[17] = (Byte)(((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // Six "FF" fields stand in for pens 1..3 before pen
                                            // 4's pair.
                                            multiPenMessage = "1,FF,FF,FF,FF,FF,FF," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }
                                        else
                                        {
                                            multiPenMessage = "1," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "4:" + MultiPen_Pen4X + "," + MultiPen_Pen4Y);
                                    break;
                                case 9:
                                    // Value 9 is bits 1 + 8, so slots 2 and 3 are empty.
                                    listBox2.Items.Insert(0, "pen1234 = 1, 4");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = (Byte)((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[3] = (Byte)(((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[4] = (Byte)((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[5] = (Byte)(((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[6] = 0xFF;
                                        bufferW[7] = 0xFF;
                                        bufferW[8] = 0xFF;
                                        bufferW[9] = 0xFF;
                                        bufferW[10] = 0xFF;
                                        bufferW[11] = 0xFF;
                                        bufferW[12] = 0xFF;
                                        bufferW[13] = 0xFF;
                                        bufferW[14] = (Byte)((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[15] = (Byte)(((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[16] = (Byte)((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[17] = (Byte)(((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // Both middle pens are marked as missing with
                                            // "FF,FF,FF,FF" between pen 1 and pen 4.
                                            multiPenMessage = "2" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + ",FF,FF,FF,FF," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }
                                        else
                                        {
                                            multiPenMessage = "2" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "1:" + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "    4:" + MultiPen_Pen4X + "," + MultiPen_Pen4Y);
                                    break;
                                case 10:
                                    // Value 10 is bits 2 + 8. Slots 1 and 3 are sent as 0xFF
                                    // bytes.
                                    listBox2.Items.Insert(0, "pen1234 = 2, 4");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = 0xFF;
                                        bufferW[3] = 0xFF;
                                        bufferW[4] = 0xFF;
                                        bufferW[5] = 0xFF;
                                        bufferW[6] = (Byte)((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[7] = (Byte)(((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[8] = (Byte)((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[9] = (Byte)(((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[10] = 0xFF;
                                        bufferW[11] = 0xFF;
                                        bufferW[12] = 0xFF;
                                        bufferW[13] = 0xFF;
                                        bufferW[14] = (Byte)((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[15] = (Byte)(((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[16] = (Byte)((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[17] = (Byte)(((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // For example, pens 2 and 4 at (50, 60) and (70, 80)
                                            // give "2,FF,FF,50,60,FF,FF,70,80".
                                            multiPenMessage = "2,FF,FF," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + ",FF,FF," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }
                                        else
                                        {
                                            multiPenMessage = "2" + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "2:" + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "    4:" + MultiPen_Pen4X + "," + MultiPen_Pen4Y);
                                    break;
                                case 11:
                                    // Value 11 is bits 1 + 2 + 8, so only slot 3 is empty.
                                    listBox2.Items.Insert(0, "pen1234 = 1, 2, 4");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = (Byte)((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[3] = (Byte)(((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[4] = (Byte)((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[5] = (Byte)(((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[6] = (Byte)((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[7] = (Byte)(((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[8] = (Byte)((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[9] = (Byte)(((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[10] = 0xFF;
                                        bufferW[11] = 0xFF;
                                        bufferW[12] = 0xFF;
                                        bufferW[13] = 0xFF;
                                        bufferW[14] = (Byte)((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[15] = (Byte)(((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[16] = (Byte)((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[17] = (Byte)(((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // The count is 3, and pen 3's place is held by one
                                            // "FF,FF" pair.
                                            multiPenMessage = "3" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + ",FF,FF," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }
                                        else
                                        {
                                            multiPenMessage = "3" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "1:" + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "    2:" + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "    4:" + MultiPen_Pen4X + "," + MultiPen_Pen4Y);
                                    break;
                                case 12:
                                    // Value 12 is bits 4 + 8, so slots 1 and 2 are empty.
                                    listBox2.Items.Insert(0, "pen1234 = 3, 4");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = 0xFF;
                                        bufferW[3] = 0xFF;
                                        bufferW[4] = 0xFF;
                                        bufferW[5] = 0xFF;
                                        bufferW[6] = 0xFF;
                                        bufferW[7] = 0xFF;
                                        bufferW[8] = 0xFF;
                                        bufferW[9] = 0xFF;
                                        bufferW[10] = (Byte)((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[11] = (Byte)(((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[12] = (Byte)((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[13] = (Byte)(((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[14] = (Byte)((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[15] = (Byte)(((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[16] = (Byte)((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[17] = (Byte)(((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // Pens 3 and 4 follow four "FF" fields that stand for
                                            // pens 1 and 2.
                                            multiPenMessage = "2,FF,FF,FF,FF," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }
                                        else
                                        {
                                            multiPenMessage = "2" + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "3:" + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "    4:" + MultiPen_Pen4X + "," + MultiPen_Pen4Y);
                                    break;
                                case 13:
                                    // Value 13 is bits 1 + 4 + 8, so only slot 2 is empty.
                                    listBox2.Items.Insert(0, "pen1234 = 1, 3, 4");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = (Byte)((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[3] = (Byte)(((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[4] = (Byte)((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[5] = (Byte)(((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[6] = 0xFF;
                                        bufferW[7] = 0xFF;
                                        bufferW[8] = 0xFF;
                                        bufferW[9] = 0xFF;
                                        bufferW[10] = (Byte)((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[11] = (Byte)(((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[12] = (Byte)((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[13] = (Byte)(((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[14] = (Byte)((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[15] = (Byte)(((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[16] = (Byte)((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[17] = (Byte)(((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // Pen 2's place between pens 1 and 3 is held by
                                            // "FF,FF".
                                            multiPenMessage = "3" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + ",FF,FF," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }
                                        else
                                        {
                                            multiPenMessage = "3" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "1:" + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "    3:" + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "    4:" + MultiPen_Pen4X + "," + MultiPen_Pen4Y);
                                    break;
                                case 14:
                                    // Value 14 is bits 2 + 4 + 8, so only slot 1 is empty.
                                    listBox2.Items.Insert(0, "pen1234 = 2, 3, 4");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = 0xFF;
                                        bufferW[3] = 0xFF;
                                        bufferW[4] = 0xFF;
                                        bufferW[5] = 0xFF;
                                        bufferW[6] = (Byte)((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[7] = (Byte)(((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[8] = (Byte)((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[9] = (Byte)(((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[10] = (Byte)((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[11] = (Byte)(((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[12] = (Byte)((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[13] = (Byte)(((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[14] = (Byte)((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[15] = (Byte)(((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[16] = (Byte)((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[17] = (Byte)(((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // The message starts with a count of 3, then "FF,FF"
                                            // for pen 1, then the three pens present.
                                            multiPenMessage = "3,FF,FF," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }
                                        else
                                        {
                                            multiPenMessage = "3" + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "2:" + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "    3:" + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "    4:" + MultiPen_Pen4X + "," + MultiPen_Pen4Y);
                                    break;
                                case 15:
                                    // Value 15 means all four bits are set. Since each bit is
                                    // either 0 or its own value, PenIndex never exceeds 15, so no
                                    // default case is needed.
                                    listBox2.Items.Insert(0, "pen1234 = 1, 2, 3, 4");
                                    if ((vLightPen_Is == false && (Menu_Setting_Touch.Checked == true && Menu_Setting_Mouse.Checked == false)))
                                    {
                                        bufferW[2] = (Byte)((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[3] = (Byte)(((Int32)(MultiPen_Pen1X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[4] = (Byte)((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[5] = (Byte)(((Int32)(MultiPen_Pen1Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[6] = (Byte)((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[7] = (Byte)(((Int32)(MultiPen_Pen2X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[8] = (Byte)((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[9] = (Byte)(((Int32)(MultiPen_Pen2Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[10] = (Byte)((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[11] = (Byte)(((Int32)(MultiPen_Pen3X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[12] = (Byte)((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[13] = (Byte)(((Int32)(MultiPen_Pen3Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        bufferW[14] = (Byte)((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF);
                                        bufferW[15] = (Byte)(((Int32)(MultiPen_Pen4X * (32768f / screenWidth)) & 0xFF00) >> 8);
                                        bufferW[16] = (Byte)((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF);
                                        bufferW[17] = (Byte)(((Int32)(MultiPen_Pen4Y * (32768f / screenHeight)) & 0xFF00) >> 8);
                                        Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                    }
                                    else
                                    {
                                        if (MultiPen_YoID_Is)
                                        {
                                            // With all four pens present, the ID and no-ID
                                            // messages come out identical.
                                            multiPenMessage = "4" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }
                                        else
                                        {
                                            multiPenMessage = "4" + "," + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "," + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "," + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "," + MultiPen_Pen4X + "," + MultiPen_Pen4Y;
                                        }

                                        Send_Message_MultiPen(multiPenMessage);
                                        listBox2.Items.Insert(0, multiPenMessage);
                                    }
                                    listBox2.Items.Insert(0, "1:" + MultiPen_Pen1X + "," + MultiPen_Pen1Y + "    2:" + MultiPen_Pen2X + "," + MultiPen_Pen2Y + "    3:" + MultiPen_Pen3X + "," + MultiPen_Pen3Y + "    4:" + MultiPen_Pen4X + "," + MultiPen_Pen4Y);
                                    break;
                            }
                            // The bits are cleared after sending, so a pen that misses the next
                            // report is not sent again with its old position.
                            PenIndex = 0;
                            Pen1Index = 0;
                            Pen2Index = 0;
                            Pen3Index = 0;
                            Pen4Index = 0;
                        }
                    }
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x4F) && nRF_SP6_Wireless_Model_Is == true)
            {
                try
                {
                    // Report 0x4F only writes a log line, and only while the wireless flag is set.
                    listBox2.Items.Insert(0, "for Production Line pairing process  : " + buffer[1]);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x52) && nRF_SP6_Wireless_Model_Is == true)
            {
                // Pairing data is read back in chunks. The 33-byte layout sends 30 + 30 + 30 + 22
                // bytes, and the short layout sends 14 chunks of 8. Either way
                // nRF_Retrieve_Buffer[0..111] is filled, 112 bytes in all.
                if (OpenCapabilities.OutputReportByteLength == 33)
                {
                    // Both read-back layouts are accepted only while nRF_SP6_Wireless_Model_Is is
                    // true. A wired receiver's 0x52 reports are ignored.
                    try
                    {
                        // In the 33-byte layout the chunk order is tracked locally in
                        // RetrieveIndex rather than read from the report. RetrieveIndex must be
                        // reset to 0 before a new read-back, or chunks land at the wrong offset.
                        switch (RetrieveIndex)
                        {
                            // The first chunk sets the wireless flag again, although the branch
                            // condition already required it.
                            case 0:
                                nRF_SP6_Wireless_Model_Is = true;
                                // Each chunk copies buffer[3..32], 30 bytes, so the input report
                                // must be at least 33 bytes long.
                                for (int i = 0; i <= 29; i++)
                                {
                                    nRF_Retrieve_Buffer[i] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + RetrieveIndex.ToString());
                                RetrieveIndex++;
                                nRF_AskDongle_RetrievePairingData(RetrieveIndex);
                                break;
                            case 1:
                                for (int i = 0; i <= 29; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 30] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + RetrieveIndex.ToString());
                                RetrieveIndex++;
                                nRF_AskDongle_RetrievePairingData(RetrieveIndex);
                                break;
                            case 2:
                                for (int i = 0; i <= 29; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 60] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + RetrieveIndex.ToString());
                                RetrieveIndex++;
                                nRF_AskDongle_RetrievePairingData(RetrieveIndex);
                                break;
                            case 3:
                                // The last chunk has 22 bytes and fills positions 90..111.
                                for (int i = 0; i <= 21; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 90] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + RetrieveIndex.ToString());
                                RetrieveIndex++;
                                // After chunk 3, RetrieveIndex becomes 4 and a request for 4 is
                                // sent. Any later reply with RetrieveIndex at 4 or more matches no
                                // case.
                                nRF_AskDongle_RetrievePairingData(RetrieveIndex);
                                break;
                        }
                        // This completion test reads buffer[2] and is separate from RetrieveIndex.
                        // The data is written to file, and the plain hello restarts after 1 s.
                        if (buffer[2] < 20)
                        {
                            // The whole 112-byte buffer is written at completion, including any
                            // positions that no chunk filled.
                            WriteThePairingCode_bin(nRF_Retrieve_Buffer);
                            listBox2.Items.Insert(0, "Retrieve_index : finished " + RetrieveIndex.ToString());
                            nRF_Timer.Interval = 1000;
                            nRF_Timer.Start();
                            // These flags make the 1 s timer send the plain hello next, not the
                            // extended one.
                            nRF_Timer_Start_hello_Ext_Is = false;
                            nRF_Timer_Start_Hello_Is = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                else
                {
                    try
                    {
                        // In the short layout the chunk index comes from buffer[2], and each chunk
                        // goes to offset index*8. Chunk 13 fills bytes 104..111 and ends the
                        // read-back. Any index above 13 is ignored.
                        int Retrieve_index = buffer[2];
                        // The loops run from 0 to 7 inclusive, so each chunk copies 8 bytes from
                        // buffer[3..10].
                        int Retrieve_limit_7 = 7;
                        switch (Retrieve_index)
                        {
                            case 0:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                // Each chunk requests the next index taken from the report itself,
                                // so a repeated reply asks again for the same following chunk.
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 1:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 8] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 2:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 16] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 3:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 24] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 4:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 32] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 5:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 40] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 6:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 48] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 7:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 56] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 8:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 64] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 9:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 72] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 10:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 80] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 11:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 88] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 12:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 96] = buffer[i + 3];
                                }
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString());
                                nRF_AskDongle_RetrievePairingData(Retrieve_index + 1);
                                break;
                            case 13:
                                for (int i = 0; i <= Retrieve_limit_7; i++)
                                {
                                    nRF_Retrieve_Buffer[i + 104] = buffer[i + 3];
                                }
                                // Chunk 13 writes the file and starts the timer. No further chunk
                                // is requested.
                                WriteThePairingCode_bin(nRF_Retrieve_Buffer);
                                listBox2.Items.Insert(0, "Retrieve_index : " + Retrieve_index.ToString() + "  finished");
                                nRF_Timer.Interval = 1000;
                                nRF_Timer.Start();
                                // Completion restarts the same hello that was pending: extended if
                                // its flag is set, otherwise plain.
                                if (nRF_Timer_Start_hello_Ext_Is)
                                {
                                    // nRF_Timer_Start_hello_Ext_Is is left as it was, so the
                                    // extended hello stays pending.
                                    nRF_Timer_Start_Hello_Is = false;
                                }
                                else
                                {
                                    nRF_Timer_Start_Hello_Is = true;
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x53) && nRF_SP6_Wireless_Model_Is == true)
            {
                try
                {
                    // In the 33-byte store path, progress lives in Store_index. The reply's byte 2
                    // only has to equal 0x53.
                    if (OpenCapabilities.OutputReportByteLength == 33)
                    {
                        // Only an ack whose byte 2 equals 0x53 advances the 33-byte store. After
                        // chunk 3, Store_index stays at 3, and further acks do nothing until it is
                        // reset elsewhere.
                        if (buffer[2] == 0x53)
                        {
                            switch (Store_index)
                            {
                                case 0:
                                    Store_index = 1;
                                    listBox2.Items.Insert(0, "Store_index : " + Store_index.ToString());

                                    // Each acknowledged step asks the receiver to store the next
                                    // chunk, identified by the new Store_index.
                                    nRF_Set_StorePairingData(Store_index);
                                    break;
                                case 1:
                                    Store_index = 2;
                                    listBox2.Items.Insert(0, "Store_index : " + Store_index.ToString());
                                    nRF_Set_StorePairingData(Store_index);
                                    break;
                                case 2:
                                    Store_index = 3;
                                    listBox2.Items.Insert(0, "Store_index : " + Store_index.ToString());
                                    nRF_Set_StorePairingData(Store_index);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // In the short layout, the reply's own index drives the chain. Replies
                        // 0..12 request index + 1, and 13 or above match no case, which ends the
                        // chain.
                        int real_Store_index = buffer[2];
                        switch (real_Store_index)
                        {
                            case 0:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                // Each case requests the chunk after the one just acknowledged.
                                // For example, an ack for 5 requests 6.
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 1:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 2:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 3:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 4:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 5:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 6:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 7:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 8:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 9:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 10:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 11:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                            case 12:
                                listBox2.Items.Insert(0, "Store_index : " + real_Store_index.ToString());
                                nRF_Set_StorePairingData(real_Store_index + 1);
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // Report 0x56 switches the receiver's mode through nRF_Switched_Mode(0).
            if ((buffer[0] == 0) && (buffer[1] == 0x56))
            {
                // This if starts a new chain, so it is tested even after an earlier branch has
                // run. Byte 1 can match only one value, so at most one branch acts per report, and
                // a return in an earlier branch skips this chain entirely.
                try
                {
                    nRF_Switched_Mode(0);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x4C))
            {
                try
                {
                    // Each receiver status code maps to a message ID for
                    // Send_Message_nRF_CMD_Ready. The ID order does not follow the code order:
                    // codes 1..3 map to 1114, 1112, 1113. Unlisted codes send nothing.
                    switch (buffer[2])
                    {
                        case 0://Scenelink:1 User:1
                            Send_Message_nRF_CMD_Ready(1111);
                            break;
                        case 1://Scenelink:1 User:2
                            Send_Message_nRF_CMD_Ready(1114);
                            break;
                        case 2://Scenelink:1 User:3
                            Send_Message_nRF_CMD_Ready(1112);
                            break;
                        case 3://Scenelink:1 User:4
                            Send_Message_nRF_CMD_Ready(1113);
                            break;
                        case 4: //EP:1
                            Send_Message_nRF_CMD_Ready(1115);
                            break;
                        case 5: //EP:2
                            Send_Message_nRF_CMD_Ready(1116);
                            break;
                        case 6: //EP:3
                            Send_Message_nRF_CMD_Ready(1117);
                            break;
                        case 7://EP:4
                            Send_Message_nRF_CMD_Ready(1118);
                            break;
                        case 8://Scenelink:3
                            Send_Message_nRF_CMD_Ready(1119);
                            break;
                        case 9://Scenelink:4
                            Send_Message_nRF_CMD_Ready(1120);
                            break;
                        case 10: //EP:1+Scenelink:1  User:1
                            Send_Message_nRF_CMD_Ready(1121);
                            break;
                        case 11: //EP:1+Scenelink:1  User:2
                            Send_Message_nRF_CMD_Ready(1122);
                            break;
                        case 12: //EP:1+Scenelink:1  User:3
                            Send_Message_nRF_CMD_Ready(1123);
                            break;
                        case 13: //EP:1+Scenelink:1  User:4
                            Send_Message_nRF_CMD_Ready(1124);
                            break;
                        case 14: //EP:1+Scenelink:2
                            Send_Message_nRF_CMD_Ready(1125);
                            break;
                        case 15: //EP:1+Scenelink:3
                            Send_Message_nRF_CMD_Ready(1126);
                            break;
                        case 16: //EP:1+Scenelink:4
                            Send_Message_nRF_CMD_Ready(1127);
                            break;
                        case 17: //EP:2+Scenelink:1  One
                            Send_Message_nRF_CMD_Ready(1128);
                            break;
                        case 18: //EP:3+Scenelink:1  One
                            Send_Message_nRF_CMD_Ready(1129);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x67))
            {
                try
                {
                    // A pending noise-ratio read is satisfied by the first reply marked 0x79. The
                    // flag is cleared so later replies do not overwrite it.
                    if ((buffer[3] == CG_bin_addr) && (CG3101_Noisy_Ratio_Data_Is == true))
                    {
                        // The flag is cleared before the value is stored, so only the first
                        // matching reply while the flag is set updates the value through this
                        // test.
                        CG3101_Noisy_Ratio_Data_Is = false;
                        Get_CG3101_Noisy_Ratio_Data = buffer[4];
                    }
                    // The preview branch handles every 0x67 reply. The logging branch below runs
                    // only outside preview.
                    if (run_Preview_Position_Is == true)
                    {
                        // During preview, replies marked 0x79 update the noise-ratio label. Values
                        // 0x1C..0x20 are shown as steps 1..5. Any other reply asks the camera
                        // again with nRF_CG_ReadData.
                        if (buffer[3] == CG_bin_addr)
                        {
                            // Byte 2 selects the reply kind: 0x00 is handled as a write, 0x01 as a
                            // read, and anything else triggers a fresh read request.
                            if (buffer[2] == 0x00)
                            {
                                Get_CG3101_Noisy_Ratio_Data = buffer[4];
                                // After a write (buffer[2] = 0), a value outside 0x1C..0x20 keeps
                                // the previous label text. Timer_Temp with Timer_Temp_Chk = 5
                                // handles the step after 1.5 s.
                                if (Get_CG3101_Noisy_Ratio_Data == 0x1C)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   1 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                else if (Get_CG3101_Noisy_Ratio_Data == 0x1D)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   2 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                else if (Get_CG3101_Noisy_Ratio_Data == 0x1E)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   3 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                else if (Get_CG3101_Noisy_Ratio_Data == 0x1F)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   4 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                else if (Get_CG3101_Noisy_Ratio_Data == 0x20)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   5 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                // Timer_Temp_Chk 5 with 1500 ms is the timer's step for a
                                // completed write.
                                Timer_Temp_Chk = 5;
                                Timer_Temp.Interval = 1500;
                                Timer_Temp.Start();
                                Timer_Temp.Enabled = true;
                            }
                            else if (buffer[2] == 0x01)
                            {
                                // A read reply always stores the value, even outside 0x1C..0x20.
                                Get_CG3101_Noisy_Ratio_Data = buffer[4];
                                if (Get_CG3101_Noisy_Ratio_Data == 0x1C)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   1 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                else if (Get_CG3101_Noisy_Ratio_Data == 0x1D)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   2 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                else if (Get_CG3101_Noisy_Ratio_Data == 0x1E)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   3 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                else if (Get_CG3101_Noisy_Ratio_Data == 0x1F)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   4 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                else if (Get_CG3101_Noisy_Ratio_Data == 0x20)
                                {
                                    CG_Bin_data = "Use ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   5 (" + Get_CG3101_Noisy_Ratio_Data.ToString("X2") + ")";
                                }
                                else
                                {
                                    // A read value outside 0x1C..0x20 shows "err" and writes 0x1F,
                                    // the step-4 value, back to the same register.
                                    CG_Bin_data = "Use  ▲(arrow up)  and ▼(arrow dn) keys to adjust value  :   err";
                                    nRF_CG_WriteData(CG_bin_addr, 0x1F);
                                }
                                // The label is updated only for read replies. A write reply
                                // updates CG_Bin_data, but the label keeps its old text until a
                                // read arrives.
                                Label_bin.Text = CG_Bin_data;
                                // Resetting the preview index and sending an all-zero final result
                                // restarts the four-point preview after each read.
                                PrePosition_index = 0;
                                Get_Four_More_Points_Is = false;
                                nRF_Preview_final_Result(0, 0, 0, 0, 0, 0, 0, 0);
                            }
                            else { nRF_CG_ReadData(CG_bin_addr); }
                            // The label colour is reapplied on every marked reply: light grey
                            // (196, 196, 196) while Label_Bin_TextDisplay_Is is set, black
                            // otherwise.
                            if (Label_Bin_TextDisplay_Is)
                            {
                                Label_bin.ForeColor = Color.FromArgb(196, 196, 196);
                            }
                            else
                            {
                                Label_bin.ForeColor = Color.FromArgb(0, 0, 0);
                            }
                        }
                    }
                    else
                    {
                        // Outside preview, only every second register reply is shown, because
                        // previewCount resets when it passes 1. This counter is shared with the
                        // preview branches of 0x50 and 0x70.
                        previewCount++;
                        // For example, starting from 0, the first reply raises the counter to 1
                        // and is skipped, and the second raises it to 2, is shown, and resets it
                        // to 0.
                        if (previewCount > 1)
                        {
                            previewCount = 0;

                            switch (buffer[2])
                            {
                                case 0x00:
                                    // Inserting at positions 1..3 keeps the mode, address and
                                    // value lines together under the newest entry.
                                    listBox2.Items.Insert(1, " * Write Mode");
                                    break;
                                case 0x01:
                                    listBox2.Items.Insert(1, " * Read Mode");
                                    break;
                                default:
                                    listBox2.Items.Insert(1, " * ????? Mode");
                                    break;
                            }

                            // The numeric controls take raw bytes, so they must allow 0..255. An
                            // out-of-range value throws from Value.
                            num_Gain_Addr.Value = buffer[3];
                            num_Gain_Data.Value = buffer[4];
                            // The manual zero pad keeps hex at two digits. For example, 0x0A shows
                            // as "0x0a   (10)".
                            if (buffer[3] < 16)
                            {
                                // Convert.ToString with base 16 gives lowercase digits with no
                                // padding, so the manual "0" keeps single-digit values at two
                                // digits.
                                listBox2.Items.Insert(2, "Addr(Hex) : 0x0" + Convert.ToString(buffer[3], 16) + "   (" + Convert.ToString(buffer[3], 10) + ")");
                            }
                            else
                            {
                                listBox2.Items.Insert(2, "Addr(Hex) : 0x" + Convert.ToString(buffer[3], 16) + "   (" + Convert.ToString(buffer[3], 10) + ")");
                            }
                            if (buffer[4] < 16)
                            {
                                listBox2.Items.Insert(3, "Value(Hex) : 0x0" + Convert.ToString(buffer[4], 16) + "   (" + Convert.ToString(buffer[4], 10) + ")");
                            }
                            else
                            {
                                listBox2.Items.Insert(3, "Value(Hex) : 0x" + Convert.ToString(buffer[4], 16) + "   (" + Convert.ToString(buffer[4], 10) + ")");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x70))
            {
                // In preview mode, report 0x70 follows the same canvas and throttled-preview rules
                // as 0x50, and its byte 6 ID is not checked.
                if (nRF_Preview_CmosArea_Mode_Is == true)
                {
                    if (nRF_Canvas_Mode_Is == true)
                    {
                        try
                        {
                            // As in 0x50, the canvas uses the main-screen calibration even for a
                            // point tagged for the extended screen.
                            warper.warp(buffer[2] + 256 * buffer[3], buffer[4] + 256 * buffer[5], ref x2, ref y2);
                            rX = (int)x2;
                            rY = (int)y2;

                            Timer_Chk_Point_Switch = 9;
                            Timer_Chk_Point.Interval = 1000;
                            Timer_Chk_Point.Enabled = true;

                            Pen1Count++;
                            if (Pen1Count < 4)
                            {
                                Src1X = (int)x2;
                                Src1Y = (int)y2;
                            }
                            else
                            {
                                nRF_Drawing_Canvas(0x01, 0, rX, rY, gX, gY);
                            }
                        }
                        catch (Exception ex) { throw ex; }
                    }
                    else
                    {
                        try
                        {
                            // Timer_Temp is stopped before it is re-armed below, so it fires only
                            // after 500 ms without preview data.
                            Timer_Temp.Enabled = false;
                            float previewX = buffer[2] + 256 * buffer[3];
                            float previewY = buffer[4] + 256 * buffer[5];
                            // This uses the same centred 706x436 preview box as report 0x50, but
                            // it has no stray-light or auto-calibration branch.
                            previewX = (Int32)(previewX * 706f / 1410f + (screenWidth / 2f - 353f));
                            previewY = (Int32)(previewY * 436f / 870f + (screenHeight / 2f - 218f));

                            if (previewCount > 4)
                            {
                                nRF_Preview_CmosArea_Detect(previewX, previewY);
                                previewCount = 0;
                            }
                            previewCount++;
                            Timer_Temp_Chk = 1;
                            Timer_Temp.Interval = 500;
                            Timer_Temp.Start();
                            Timer_Temp.Enabled = true;
                        }
                        catch (Exception ex) { throw ex; }
                    }
                }
                else
                {
                    // Calibration-mode 0x70 points read only slot 1. The auto-calibration state 5
                    // three-spot layout of 0x50 is not used here.
                    if (CalibrationMode_Is == true)
                    {
                        // Unlike 0x50, auto-calibration here gets no warped point. The manual
                        // modes warp with their own screen's calibration before taking the source
                        // data.
                        x = buffer[2] + 256 * buffer[3];
                        y = buffer[4] + 256 * buffer[5];

                        // Auto-calibration receives the raw x and y, while x2/y2 keep whatever the
                        // last warp left in them.
                        if (AutoCalibrationMode_Is == true)
                        {
                            AutoCalibration_SourceData();
                        }
                        else if (ManualCalibrationMode_Is == true)
                        {
                            warper.warp(x, y, ref x2, ref y2);
                            // The main ID is taken from the point while manual calibration runs,
                            // so the screen being calibrated defines the main ID.
                            DualScreen_ID_Main = buffer[6];
                            ManualCalibration_SourceData();
                        }
                        else if (ManualCalibrationMode_Extend_Is == true)
                        {
                            // The extended manual path warps with the extended calibration and
                            // stores the extended ID from byte 6, mirroring the main path.
                            warper_extend.warp(x, y, ref x2, ref y2);
                            Extension_Screen();
                            DualScreen_ID_Extended = buffer[6];
                            ManualCalibration_Extend_SourceData();
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        // The lift timer is stopped at the start of every dual-screen position.
                        // Main-screen points re-arm it at the end, and extended points use
                        // Timer_Temp instead.
                        Timer_Chk_Point.Enabled = false;
                        listBox2.Items.Insert(0, "Dual_Screen Mode : 0x70");
                        listBox2.Items.Insert(0, "ID : " + buffer[6].ToString());
                        // Points whose ID matches neither screen are dropped.
                        if (DualScreen_ID_Main == buffer[6])
                        {
                            try
                            {
                                Timer_Temp.Enabled = false;
                                // Unlike 0x50, which keeps the size read during the hello, this
                                // path reads the primary-screen size on every report.
                                screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                x = buffer[2] + 256 * buffer[3];
                                y = buffer[4] + 256 * buffer[5];

                                // Main-screen points use warper. Extended points below use
                                // warper_extend.
                                warper.warp(x, y, ref x2, ref y2);
                                listBox2.Items.Insert(0, "ID_Main_Screen : " + DualScreen_ID_Main.ToString());
                                // Main-screen points are scaled to a fixed 1024x768 range before
                                // sending. For example, x2 = 960 on a 1920-wide screen gives 512.
                                // The edge checks below still compare against the real screen
                                // size.
                                x2 = (int)(x2 * 1024f / screenWidth);
                                y2 = (int)(y2 * 768f / screenHeight);
                                // In this path the edge test runs only while
                                // Point_Outside_GetReadyToSendMessage is set. The stop is exactly
                                // at the edge, with no 10-pixel margin.
                                if (Point_Outside_GetReadyToSendMessage == true)
                                {
                                    RightSideFlag = LeftSideFlag = TopSideFlag = BottomSideFlag = false;
                                    if (x2 >= screenWidth)
                                    {
                                        // The clamp is stored, but the method returns at once, so
                                        // the clamped value is not sent from here.
                                        x2 = screenWidth;
                                        RightSideFlag = true;
                                        Point_Outside_GetReadyToSendMessage = true;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (x2 <= 0)
                                    {
                                        x2 = 0f;
                                        LeftSideFlag = true;
                                        Point_Outside_GetReadyToSendMessage = true;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (y2 >= screenHeight)
                                    {
                                        y2 = screenHeight;
                                        BottomSideFlag = true;
                                        Point_Outside_GetReadyToSendMessage = true;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    if (y2 <= 0)
                                    {
                                        y2 = 0f;
                                        TopSideFlag = true;
                                        Point_Outside_GetReadyToSendMessage = true;
                                        Timer_Chk_Point_Switch = 1;
                                        Timer_Chk_Point.Interval = 100;
                                        Timer_Chk_Point.Enabled = true;
                                        return;
                                    }
                                    Point_Outside_GetReadyToSendMessage = false;
                                }
                                // These clamps compare the 1024x768-scaled values with the real
                                // screen size read above.
                                if (x2 <= 0) x2 = 1f;
                                if (x2 >= screenWidth) x2 = screenWidth - 1f;
                                if (y2 <= 0) y2 = 1f;
                                if (y2 >= screenHeight) y2 = screenHeight - 1f;

                                // Smoothing always runs here, whatever checkBox_smooth says.
                                smoothingBuffer[smoothingBufferIndex % 30].X = x2;
                                smoothingBuffer[smoothingBufferIndex % 30].Y = y2;
                                smoothingBufferIndex++;
                                PointF pt = getSmoothedCursor(smoothingAmount);
                                x2 = pt.X;
                                y2 = pt.Y;

                                // The hold check runs on every report, with a 1-pixel radius and
                                // an 800 ms timer, instead of every 16 reports as in 0x50.
                                if (Math.Abs(RightKeyCheck_A.X - x2) <= 1f && Math.Abs(RightKeyCheck_A.Y - y2) <= 1f)
                                {
                                    Timer_RightKey.Interval = 800;
                                    Timer_RightKey.Enabled = true;
                                    RightKeyCheck_B.X = x2;
                                    RightKeyCheck_B.Y = y2;
                                }
                                else
                                {
                                    Timer_RightKey.Enabled = false;
                                    RightKey_Pressed_Is = false;
                                }

                                // Dual-screen main sends always use 0x4D. No start-up count
                                // applies here.
                                bufferW[0] = 0x00;
                                bufferW[1] = 0x4D;
                                // A fired hold gives code 2 only if the point is still within a
                                // pixel of where the hold began. Otherwise the report carries a
                                // left press (1).
                                if (RightKey_Pressed_Is == true)
                                {
                                    if (Math.Abs(RightKeyCheck_B.X - x2) <= 1f && Math.Abs(RightKeyCheck_B.Y - y2) <= 1f)
                                    {
                                        bufferW[6] = 0x02;
                                        listBox2.Items.Insert(0, "bufferW[6] = " + bufferW[6].ToString());
                                    }
                                    else
                                    {
                                        bufferW[6] = 0x01;
                                    }
                                    RightKey_Pressed_Is = false;
                                }
                                else
                                {
                                    bufferW[6] = 0x01;
                                }
                                RightKeyCheck_A.X = x2;
                                RightKeyCheck_A.Y = y2;

                                // Unlike the 0x50 path, coordinates are sent as 1024x768 values
                                // without the 32768 scaling.
                                bufferW[2] = (Byte)((Int32)x2 & 0xFF);
                                bufferW[3] = (Byte)(((Int32)x2 & 0xFF00) >> 8);
                                bufferW[4] = (Byte)((Int32)y2 & 0xFF);
                                bufferW[5] = (Byte)(((Int32)y2 & 0xFF00) >> 8);
                                // Slots 2..4 are not filled with 0xFF here, so bytes 7 onward go
                                // out as 0.
                                Win32Api.WriteFile(OpenHIDHandle, bufferW, OpenCapabilities.OutputReportByteLength, out bytesWritten, IntPtr.Zero);
                                // Each main-screen point re-arms the 50 ms lift timer with switch
                                // 0, as in the 0x50 single-pointer path.
                                Timer_Chk_Point_Switch = 0;
                                Timer_Chk_Point.Interval = 50;
                                Timer_Chk_Point.Start();
                                Timer_Chk_Point.Enabled = true;
                            }
                            catch (Exception ex) { throw ex; }
                        }

                        else if (DualScreen_ID_Extended == buffer[6])
                        {
                            try
                            {
                                Timer_Temp.Enabled = false;
                                // An extended-screen point switches the cursor to the mouse hook.
                                // The flag stays set, so later 0x50 reports also use the hook and
                                // the extended calibration.
                                Use_Mouse_Hook_Is = true;
                                x = buffer[2] + 256 * buffer[3];
                                y = buffer[4] + 256 * buffer[5];

                                warper_extend.warp(x, y, ref x2, ref y2);
                                // Extension_Screen is called before the offsets are added, so
                                // screenExtend_X/Y are read only after that call.
                                Extension_Screen();
                                // The warped point is relative to the extended screen. Adding its
                                // offset places it in virtual-desktop coordinates for
                                // SetCursorPos.
                                x2 += screenExtend_X;
                                y2 += screenExtend_Y;
                                listBox2.Items.Insert(0, "ID_Extend_Screen : " + DualScreen_ID_Extended.ToString());

                                // Extended points use the same smoothingBuffer and index as the
                                // main-screen path.
                                smoothingBuffer[smoothingBufferIndex % 30].X = x2;
                                smoothingBuffer[smoothingBufferIndex % 30].Y = y2;
                                smoothingBufferIndex++;
                                PointF pt = getSmoothedCursor(smoothingAmount);
                                x2 = pt.X; y2 = pt.Y;
                                listBox2.Items.Insert(0, "smooth");

                                // The hold test uses a 1-pixel radius with a 1000 ms timer, while
                                // main-screen 0x70 points use 800 ms.
                                if (Math.Abs(RightKeyCheck_A.X - x2) <= 1f && Math.Abs(RightKeyCheck_A.Y - y2) <= 1f)
                                {
                                    Timer_RightKey.Interval = 1000;
                                    Timer_RightKey.Enabled = true;
                                    RightKeyCheck_B.X = x2;
                                    RightKeyCheck_B.Y = y2;
                                }
                                else
                                {
                                    Timer_RightKey.Enabled = false;
                                    RightKey_Pressed_Is = false;
                                }
                                // The cursor is moved before any button action, so presses and
                                // clicks happen at the new position.
                                eMouse.SetCursorPos((int)x2, (int)y2);

                                // No output report is written for extended-screen points. All
                                // button actions go through eMouse.
                                if (RightKey_Pressed_Is == true)
                                {
                                    if (Math.Abs(RightKeyCheck_B.X - x2) <= 1f && Math.Abs(RightKeyCheck_B.Y - y2) <= 1f)
                                    {
                                        // The right-click fires once per hold. Later matching
                                        // reports only release both buttons until
                                        // RightKey_OnlyOneTime_Is is cleared elsewhere.
                                        if (RightKey_OnlyOneTime_Is == false)
                                        {
                                            RightKey_OnlyOneTime_Is = true;

                                            eMouse.LeftUp();
                                            eMouse.RightClick();
                                            RightKey_Pressed_Is = false;
                                        }
                                        else
                                        {
                                            // With the right-click already sent, a still hold only
                                            // keeps releasing the left and right buttons on each
                                            // report.
                                            eMouse.LeftUp();
                                            eMouse.RightUp();
                                        }
                                    }
                                    else
                                    {
                                        // The left button goes down once per stroke. The flag must
                                        // be cleared when the stroke ends, or no further left
                                        // press is sent.
                                        if (eMouse_LeftButton_enabled_Is == false)
                                        {
                                            // The flag is set whether or not LeftDown ran, so
                                            // later reports in the stroke skip the press.
                                            eMouse.LeftDown();
                                        }
                                        eMouse_LeftButton_enabled_Is = true;
                                    }
                                }
                                else
                                {
                                    // Without a pending hold, the left button goes down on the
                                    // first report of a stroke only.
                                    if (eMouse_LeftButton_enabled_Is == false)
                                    {
                                        eMouse_LeftButton_enabled_Is = true;
                                        eMouse.LeftDown();
                                    }
                                }
                                // The smoothed point becomes the reference for the next report's
                                // 1-pixel hold test.
                                RightKeyCheck_A.X = x2;
                                RightKeyCheck_A.Y = y2;
                                // Timer_Temp with Timer_Temp_Chk = 0 at 50 ms is the lift detector
                                // for the extended screen. It restarts on each report.
                                Timer_Temp_Chk = 0;
                                Timer_Temp.Interval = 50;
                                Timer_Temp.Start();
                                Timer_Temp.Enabled = true;
                            }
                            catch (Exception ex) { throw ex; }
                        }
                    }
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x57) && (buffer[2] == 0x52))
            {
                // The platform query answers only the first request of this kind. Later ones are
                // ignored.
                if (Ask_Platform_OS_Only_OneTime_Is == false)
                {
                    Ask_Platform_OS_Only_OneTime_Is = true;
                    // Platform_OS runs at most once in the program's lifetime through this branch,
                    // because the flag is never cleared here.
                    Platform_OS();
                }
            }
            else if ((buffer[0] == 0) && (buffer[1] == 0x73))
            {
                // Report 0x73 opens the preview window in stray-light mode. The flags are set
                // before the click handler runs so that it finds preview mode active and canvas
                // mode off.
                Run_Ctrl_XX_Is = true;
                nRF_Preview_CmosArea_Mode_Is = true;
                nRF_Canvas_Mode_Is = false;
                PreviewWindow_StrayLight_notification_Is = true;
                // The click handler is called directly with a null sender and null event
                // arguments, so it must not depend on either.
                PreviewWindow_Click(null, null);
            }
        }

    }
}
