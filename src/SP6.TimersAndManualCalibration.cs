/*
 * Handles the timer ticks, the HID read loop, the start-up and launch menu items, and the
 * four-corner manual calibration of the form. Timer ticks branch on a shared selector field
 * (Timer_Chk_Point_Switch or Timer_Temp_Chk) that the caller sets before enabling the timer.
 * Manual calibration runs as a state machine in ManualCalibrationState (1 to 5).
 * ManualCalibration_DestinationData records where each target is shown on screen, and
 * ManualCalibration_SourceData records the sensor point the pen reports for it. At state 5 the
 * four pairs feed the warper, and the result is stored and sent on.
 */
#region NameSpace
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.IO.Ports;
using System.Diagnostics;
using System.Management;
using System.Data;
using Microsoft.Win32;
#endregion
namespace SP3connector
{
    public partial class SP6 : Form
    {
        #region Timer_Chk_Point_Tick(object sender, EventArgs e)
        /// <summary>
        /// Shared tick handler for several one-shot jobs, chosen by Timer_Chk_Point_Switch. The
        /// checks are separate ifs run in order, so a branch that resets the switch to 0 is
        /// followed by the remaining checks against that new value. Most branches disable the
        /// timer, so each arming gives one tick.
        /// </summary>
        private void Timer_Chk_Point_Tick(object sender, EventArgs e)
        {
            try
            {
                // Switch 0 ends a stroke: it clears the right-key count, marks the point as
                // outside the drawing area and resets the pen counters and smoothing indexes, so
                // the next stroke starts with empty buffers.
                if (Timer_Chk_Point_Switch == 0)
                {
                    RightKey_Count = 0;
                    Point_Drawing_Outside_Is = true;
                    Coordinates_SwitchTo_2ndPoint_Is = false;

                    // In mouse mode only pen 1 is tracked, so only its buffers are cleared and the
                    // left button is released through the hook. Otherwise all four pens are reset
                    // and one drawing-finished message is sent.
                    if (vMouse_xMultiPen_Is && Menu_Setting_Mouse.Checked == true)
                    {
                        // Releasing the button here keeps the emulated mouse from staying pressed
                        // after the pen leaves the area.
                        if (Use_Mouse_Hook_Is) eMouse.LeftUp();

                        Pen1Count = 0;
                        smoothingBufferIndex = 0;

                        eMouse_LeftButton_enabled_Is = false;
                        Point_Outside_GetReadyToSendMessage = true;
                        Pen1_FinishedDrawing_Is = true;
                        Timer_Chk_Point.Enabled = false;
                        Timer_Chk_Point.Stop();
                        listBox2.Items.Insert(0, "Mouse-Pen Finished Drawing");
                    }
                    else
                    {
                        eMouse_LeftButton_enabled_Is = false;
                        Point_Outside_GetReadyToSendMessage = true;
                        Pen1_FinishedDrawing_Is = true;
                        Timer_Chk_Point.Enabled = false;
                        Timer_Chk_Point.Stop();
                        Pen1Count = 0;
                        smoothingBufferIndex = 0;
                        listBox2.Items.Insert(0, "Pen1 Finished Drawing");

                        Pen2Count = 0;
                        smoothingBufferIndexB = 0;
                        listBox2.Items.Insert(0, "Pen2 Finished Drawing");

                        Pen3Count = 0;
                        smoothingBufferIndexC = 0;
                        listBox2.Items.Insert(0, "Pen3 Finished Drawing");

                        Pen4Count = 0;
                        smoothingBufferIndexD = 0;
                        listBox2.Items.Insert(0, "Pen4 Finished Drawing");

                        Send_Message_Multi_Pen_DrawingFinished();
                    }
                }
                #region
                // Switch 2 sends the drawing-finished message only while Pen2_FinishedDrawing_Is
                // is true, which Timer_Temp_Tick case 2 sets. The timer is stopped either way.
                if (Timer_Chk_Point_Switch == 2)    //  UpMessage_Vibration_Timer_Tick
                {
                    if (Pen2_FinishedDrawing_Is == true)
                    {
                        Pen1Count = 0;
                        smoothingBufferIndex = 0;
                        Pen2Count = 0;
                        smoothingBufferIndexB = 0;
                        Send_Message_Multi_Pen_DrawingFinished();
                        listBox2.Items.Insert(0, "Pen Finished Drawing --");
                    }
                    if (Pen2_FinishedDrawing_Is == true)
                    {
                        Pen1Count = 0;
                        smoothingBufferIndex = 0;
                        Pen2Count = 0;
                        smoothingBufferIndexB = 0;
                        Send_Message_Multi_Pen_DrawingFinished();
                        listBox2.Items.Insert(0, "Pen Finished Drawing --");
                    }

                    Timer_Chk_Point.Enabled = false;
                    Timer_Chk_Point.Stop();
                }
                #endregion
                #region
                // Switch 1 reports where the point went outside. The switch is cleared first, so
                // this report runs once per arming.
                if (Timer_Chk_Point_Switch == 1)
                {
                    Timer_Chk_Point.Enabled = false;
                    Timer_Chk_Point_Switch = 0;
                    Point_Drawing_Outside_Is = true;
                    //---------------------------------
                    // ChinaMainland Malitary use  
                    //---------------------------------
                    if (ChinaMainland_Military_Use_12Area_Is)
                    {
                        // Statuses 1 to 12 are sent and then reset to 0. Status 0 is only logged
                        // and nothing is sent. A value outside 0 to 12 matches no case, so nothing
                        // is logged or sent and the status is kept.
                        switch (PointOutside_status)
                        {
                            case 0:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                break;
                            case 1:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 2:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 3:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 4:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 5:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 6:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 7:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 8:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 9:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 10:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 11:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                            case 12:
                                listBox2.Items.Insert(0, "Send Message(12-Area) : " + PointOutside_status.ToString());
                                Send_Message_Mainland_Malitary_Use_12Area(PointOutside_status);
                                PointOutside_status = 0;
                                break;
                        }
                    }
                    else
                    {
                        // The side flags are tested in the order right, bottom, left, top, and
                        // only the first true flag sends its code. When no flag is set, nothing is
                        // sent.
                        if (RightSideFlag)
                        {
                            nRF_GetReadyToSendMessage(1111u);
                            listBox2.Items.Insert(0, "Send Message To LightPen : Right Side(1111)");
                        }
                        else if (BottomSideFlag)
                        {
                            nRF_GetReadyToSendMessage(1114u);
                            listBox2.Items.Insert(0, "Send Message To LightPen : Bottom Side(1114)");
                        }
                        else if (LeftSideFlag)
                        {
                            nRF_GetReadyToSendMessage(1112u);
                            listBox2.Items.Insert(0, "Send Message To LightPen : Left Side(1112)");
                        }
                        else if (TopSideFlag)
                        {
                            nRF_GetReadyToSendMessage(1113u);
                            listBox2.Items.Insert(0, "Send Message To LightPen : Top Side(1113)");
                        }
                    }

                }
                #endregion
                #region
                // Switch 3 is the 300 ms delay armed by ManualCalibration_SourceData for corners 2
                // to 4. Setting Go_Next_Calibration_Position_Is lets the next pen sample advance
                // to the next target.
                if (Timer_Chk_Point_Switch == 3)    //  Vib_Timer_Tick
                {
                    Timer_Chk_Point.Enabled = false;
                    // Clearing the smoothing index keeps samples taken before the delay from being
                    // averaged into the next corner.
                    smoothingBufferIndex = 0;
                    Go_Next_Calibration_Position_Is = true;
                    Timer_Chk_Point_Switch = 0;
                }
                #endregion
                #region
                // Switch 7 only shows a warning when Strong_Ambient_Light_Is was set while the
                // timer ran.
                if (Timer_Chk_Point_Switch == 7)    //  UpMessage_nRF_Vibration_Timer_Tick
                {
                    Timer_Chk_Point_Switch = 0;
                    Timer_Chk_Point.Enabled = false;

                    if (Strong_Ambient_Light_Is == true)
                    {
                        MessageBox.Show("  SP6_USB Dongle : Probably Strong Ambient Light Interference.");
                    }
                }
                #endregion
                // Switch 9 shows how many pen-1 points arrived during the timer interval. Counts
                // under 30 are shown as 0: 25 points shows "Rate : 0" and 45 points shows "Rate :
                // 45". The count is then cleared for the next measurement.
                if (Timer_Chk_Point_Switch == 9)    // line-mode
                {
                    Timer_Chk_Point_Switch = 0;
                    if (Pen1Count < 30)
                    {
                        Pen1Count = 0;
                    }
                    Label_info_R.Text = "Rate : " + Pen1Count.ToString();
                    Pen1Count = 0;
                    Timer_Chk_Point.Enabled = false;
                }
                // A switch value equal to AvgBufferSize ends the pairing-data retrieval as failed.
                // It clears both Ctrl-F10/F11 modes, restores the cursor and menus, reports the
                // failure and reloads through btn_reload_Click with null arguments.
                if (Timer_Chk_Point_Switch == AvgBufferSize)
                {
                    Run_Ctrl_F10_Is = false;    // pen-mode
                    Run_Ctrl_F11_Is = false;    // line-mode
                    Cursor.Current = Cursors.Default;
                    Cursor.Show();
                    Menu_Calibration.Enabled = true;
                    Menu_Calibration.Visible = false;
                    Menu_Calibration_Mode.Enabled = true;
                    Menu_Calibration_Auto.Enabled = true;
                    Menu_Setting.Enabled = true;
                    Menu_About.Enabled = true;
                    Menu_Exit.Enabled = true;
                    Timer_Chk_Point_Switch = 0;
                    Timer_Chk_Point.Enabled = false;
                    MessageBox.Show(" Retrieved Pairing Data  :  FAIL ");
                    btn_reload_Click(null, null);
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion
        #region Timer_RightKey_Tick(object sender, EventArgs e)
        /// <summary>
        /// One-shot tick that ends the right-key wait. It clears the key count, marks the key as
        /// pressed and clears the one-time flag so the next press can be handled again.
        /// </summary>
        private void Timer_RightKey_Tick(object sender, EventArgs e)
        {
            try
            {
                RightKey_Count = 0;
                RightKey_Pressed_Is = true;
                RightKey_OnlyOneTime_Is = false;
                Timer_RightKey.Enabled = false;
                Timer_RightKey.Stop();

                listBox2.Items.Insert(0, "***  Timer_RightKey_Tick  ");

                listBox2.Items.Insert(0, "***  Timer_RightKey_Tick  ");
            }
            catch (Exception Ex)
            {
                throw Ex;
            }


        }
        #endregion
        #region Timer_Temp_Tick(object sender, EventArgs e)
        /// <summary>
        /// Shared tick handler for Timer_Temp, chosen by Timer_Temp_Chk. Each value has its own try
        /// block, and the blocks run in order on the current value.
        /// </summary>
        private void Timer_Temp_Tick(object sender, EventArgs e)
        {
            try
            {
                // Case 0 releases the emulated left button unconditionally and readies the
                // outside-point message, then stops the timer.
                if (Timer_Temp_Chk == 0)
                {
                    eMouse.LeftUp();
                    eMouse_LeftButton_enabled_Is = false;
                    smoothingBufferIndex = 0;
                    Point_Outside_GetReadyToSendMessage = true;
                    Timer_Temp.Enabled = false;
                    Timer_Temp.Stop();
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }

            try
            {
                if (Timer_Temp_Chk == 1)
                {

                    // PrePosition_index counts preview ticks. From 4 on it asks for four more
                    // points, and past 6 it drops back to 5. For example 6 becomes 7 and then 5,
                    // so after the first pass the index alternates between 5 and 6.
                    PrePosition_index++;
                    if (PrePosition_index > 3)
                    {
                        Get_Four_More_Points_Is = true;
                        if (PrePosition_index > 6) PrePosition_index = 5;
                    }
                    // The preview always uses the first four red points, in the order point 0 to
                    // point 3.
                    nRF_Preview_final_Result(Red_PointX[0], Red_PointY[0], Red_PointX[1], Red_PointY[1], Red_PointX[2], Red_PointY[2], Red_PointX[3], Red_PointY[3]);
                    
                    Timer_Temp.Enabled = false;
                    Timer_Temp.Stop();
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }

            try
            {
                #region
                // Case 2 marks pen 2 as finished. Only when pen 1 has also finished are the
                // buffers of pens 1, 3 and 4 cleared and the finished messages sent, so the
                // messages wait for both pens.
                if (Timer_Temp_Chk == 2)    // Timer_Temp6
                {
                    Pen2Count = 0;
                    smoothingBufferIndexB = 0;
                    Timer_Temp.Enabled = false;
                    Timer_Temp.Stop();

                    Pen2_FinishedDrawing_Is = true;
                    listBox2.Items.Insert(0, "Pen2 Finished Drawing");
                    if (Pen1_FinishedDrawing_Is == true)
                    {
                        smoothingBufferIndex = 0;
                        Pen1Count = 0;
                        Send_Message_Multi_Pen_DrawingFinished();
                        listBox2.Items.Insert(0, "Pen1 Finished Drawing");

                        smoothingBufferIndexC = 0;
                        Send_Message_Multi_Pen_DrawingFinished();
                        listBox2.Items.Insert(0, "Pen3 Finished Drawing");

                        smoothingBufferIndexD = 0;
                        Send_Message_Multi_Pen_DrawingFinished();
                        listBox2.Items.Insert(0, "Pen4 Finished Drawing");
                    }
                }
                #endregion
            }
            catch (Exception Ex)
            {
                throw Ex;
            }


            try
            {
                // Same step as switch 3 of Timer_Chk_Point. The check value moves to 8, which
                // matches none of these blocks, so a later tick with that value does nothing.
                if (Timer_Temp_Chk == 3)    // Vib_Timer_Tick
                {
                    Timer_Temp.Enabled = false;
                    smoothingBufferIndex = 0;
                    Go_Next_Calibration_Position_Is = true;
                    Timer_Temp_Chk = 8;
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }

            #region
            try
            {
                // Case 5 stops the timer before reading, so the read at CG_bin_addr runs once per
                // arming.
                if (Timer_Temp_Chk == 5)
                {
                    Timer_Temp.Enabled = false;
                    Timer_Temp.Stop();

                    nRF_CG_ReadData(CG_bin_addr);
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            #endregion

        }
        #endregion
        #region ReadDataThread
        /// <summary>
        /// Background read loop for the HID device. It issues an overlapped ReadFile into one
        /// report-sized buffer and waits up to 1000 ms on a manual-reset event. When the wait
        /// returns 0 (signalled), it passes the buffer to the ShowData delegate on the UI thread.
        /// The loop has no break.
        /// </summary>
        private void ReadDataThread()
        {
            int result;
            int BytesRead;
            Win32Api.OVERLAPPED HIDOverlapped = new Win32Api.OVERLAPPED();
            // The event is created manual-reset and unsignalled, so it stays set after a completed
            // read until ResetEvent clears it at the end of each pass.
            IntPtr eventObject = Win32Api.CreateEvent(IntPtr.Zero, true, false, string.Empty);
            //' Set the members of the overlapped structure.
            HIDOverlapped.EventHandle = eventObject;
            HIDOverlapped.Offset = 0;
            HIDOverlapped.OffsetHigh = 0;
            // The buffer length comes from the opened device's input report length, so
            // OpenCapabilities must be filled before this thread starts.
            byte[] inputReport = new byte[OpenCapabilities.InputReportByteLength];
            while (true)
            {
                // Start an overlapped read.
                //' Retrieve an input report. Returns immediately. 
                Win32Api.ReadFile(OpenHIDHandle, inputReport, OpenCapabilities.InputReportByteLength, out BytesRead, ref HIDOverlapped);
                //' Wait for a transfer to complete, timeout, or I/O error.
                result = Win32Api.WaitForSingleObject(eventObject, 1000);
                // A result of 0 means the event was signalled. A timeout or an unset ShowData
                // skips the hand-off, and the loop reads again.
                if (result == 0 && ShowData != null)
                {
                    try
                    {
                        // Invoke blocks until the UI handler returns. The same buffer is reused
                        // for the next read only after the handler has run.
                        this.Invoke(ShowData, new Object[] { inputReport });
                    }
                    catch
                    {
                    }
                }
                // Without this reset the manual-reset event would stay signalled, and the next
                // wait would return at once with stale data.
                Win32Api.ResetEvent(eventObject);
            }
        }//'----------------------------------end------------------------------------------
        #endregion
        #region StartUp_Click(object sender, EventArgs e)
        /// <summary>
        /// Adds or removes the per-user Windows Run entry, depending on the StartUp check state.
        /// </summary>
        private void StartUp_Click(object sender, EventArgs e)
        {
            try
            {
                // The check looks for the executable in the current working directory. The
                // registry value itself is written from Application.ExecutablePath.
                string Pathvalue = Directory.GetCurrentDirectory();
                Pathvalue = Pathvalue + "\\" + str_Program_Name_Title + ".exe";

                if (File.Exists(Pathvalue) == false)
                {
                    MessageBox.Show("Could Not Find " + str_Program_Name_Title);
                    return;

                }
                RegistryKey rk = Registry.CurrentUser;
                if (StartUp.Checked == true)
                {
                    // CreateSubKey opens the key for writing, and creates it if it is missing.
                    using (RegistryKey rk1 = rk.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run"))
                    {
                        // The value is written under "SP6 Driver", the name removed below.
                        if (rk1.GetValue("SP6 Driver") == null)
                        {
                            // ExpandString lets Windows expand environment variables in the stored
                            // path when it reads the value.
                            rk1.SetValue("SP6 Driver", Application.ExecutablePath, RegistryValueKind.ExpandString);
                            StartUp.Checked = true;
                        }
                        else
                        {
                           MessageBox.Show("The entry is already exists");
                        }
                    }

                }
                else
                {
                    // The Run key is opened writable here because DeleteValue needs write access.
                    RegistryKey rk1 = rk.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                    if (rk1.GetValue("SP6 Driver") != null)
                    {
                       rk1.DeleteValue("SP6 Driver");
                    }
                    rk1.Close();
                    StartUp.Checked = false;
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion     
        #region ExecuteLightPenIII_Click(object sender, EventArgs e)
        /// <summary>
        /// Starts LightPenIII.exe from the current working directory, with that directory as the
        /// working directory. It shows a message when the file is not there.
        /// </summary>
        private void ExecuteLightPenIII_Click(object sender, EventArgs e)
        {
            try
            {
                string Pathvalue;
                Pathvalue = Directory.GetCurrentDirectory();
                Pathvalue += "\\LightPenIII.exe";

                if (File.Exists(Pathvalue) == true)
                {
                    ProcessStartInfo hStartInfo = new ProcessStartInfo();
                    hStartInfo.WorkingDirectory = Directory.GetCurrentDirectory();
                    hStartInfo.FileName = "LightPenIII.exe";
                    Process.Start(hStartInfo);
                }
                else
                {
                    MessageBox.Show("Could Not Find LightPenIII ");
                    return;
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion 
        #region ManualCalibration_Process
        // ---------- ManualCalibration Process ------------------------------------------------------

        private void ManualCalibration_Process()
        {
            try
            {


                ManualCalibrationForm = new Form();
                // The target picture, tween helper and form are created again on every calibration
                // run. Later steps use these fields.
                target = new PictureBox();
                tween1 = new TweenLibrary();

                screenWidth = Screen.PrimaryScreen.Bounds.Width;
                screenHeight = Screen.PrimaryScreen.Bounds.Height;

                // Outside extend mode, Extension_Screen runs before the target is placed, and the
                // form is later moved to screenExtend_X/Y.
                if (vMain_xExtend_mode_Is == false) Extension_Screen();

                Assembly currentAsm = Assembly.GetExecutingAssembly();
                // The target image is read from the embedded resource named here, so renaming that
                // resource breaks calibration.
                System.IO.Stream pngStream = currentAsm.GetManifestResourceStream("SP3connector.Res.target.png");
                Bitmap origBitmap = new System.Drawing.Bitmap(pngStream);

                target.Height = origBitmap.Size.Height;
                target.Width = origBitmap.Size.Width;

                target.Image = origBitmap;
                // The target is centred on the top-left calibration point. With a 1920-wide
                // screen, a margin of 0.1 and a 64-pixel target, x = 192 - 32 = 160.
                target.Location = new Point((int)(screenWidth * calibrationMargin) - target.Width / 2, (int)(screenHeight * calibrationMargin) - target.Height / 2);

                DisplayText = new Label();
                DisplayText.AutoSize = true;
                DisplayText.Font = ChangeFontSize(DisplayText.Font, DisplayText.Font.Size * 2);
                DisplayText.Text = Msg_Calibration;
                DisplayText.Width = DisplayText.Text.Length * DisplayText.Font.Height;
                // The label shares the target's x and is centred vertically on the screen.
                DisplayText.Location = new Point((int)(screenWidth * calibrationMargin) - target.Width / 2, (int)(screenHeight / 2 - DisplayText.Size.Height /2));

                ManualCalibrationForm.Controls.Add(DisplayText);
                ManualCalibrationForm.Controls.Add(target);


                // Escape on this form cancels calibration through ManualCalibrationForm_KeyDown.
                ManualCalibrationForm.KeyDown += new KeyEventHandler(ManualCalibrationForm_KeyDown);

                smoothingBufferIndex = 0;


                ManualCalibrationForm.Icon = new Icon(this.GetType(), "SP6_On-Line.ico");
             
                ManualCalibrationForm.Show();
                ManualCalibrationForm.Focus();
                ManualCalibrationForm.Activate();

                Screen.GetWorkingArea(ManualCalibrationForm);

                ManualCalibrationForm.Left = 0;
                ManualCalibrationForm.Top = 0;
                if (vMain_xExtend_mode_Is == false)
                {
                    ManualCalibrationForm.Left = screenExtend_X;
                    ManualCalibrationForm.Top = screenExtend_Y;
                }

                ManualCalibrationForm.FormBorderStyle = FormBorderStyle.None;
                ManualCalibrationForm.WindowState = FormWindowState.Maximized;
                // The cursor is parked one pixel below the screen and hidden, so it does not cover
                // the targets.
                Cursor.Position = new Point((int)screenWidth / 2, (int)screenHeight + 1);
                Cursor.Hide();
                smoothingBufferIndex = 0;

                if (vMain_xExtend_mode_Is == true)
                    Set_Calibration_Status(2);
                else 
                    Set_Calibration_Status(4);
                
                // State 1 is set before the first call to ManualCalibration_DestinationData, which
                // records the first on-screen target.
                ManualCalibrationState = 1;
                Menu_Calibration_Extend.Enabled = false;
                Menu_Calibration_Extend.Visible = false;
                Menu_PreviewPosition_Extend.Enabled = false;
                Menu_PreviewPosition_Extend.Visible = false;
                toolStripSeparator2.Visible = false;
                ManualCalibration_DestinationData();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Records the on-screen point for the current state in dst[state-1] and moves the target
        /// there. At state 5 it builds the warp and ends calibration. Each step advances only when
        /// ManualCalibration_SourceData raises the state.
        /// </summary>
        public void ManualCalibration_DestinationData()
        {
            try
            {
                if (ManualCalibrationForm == null)
                {
                    return;
                }

                float pointx = 0;
                float pointy = 0;
                switch (ManualCalibrationState)
                {
                    // Corners run in the order top-left, top-right, bottom-left, bottom-right. On
                    // a 1920x1080 screen with a margin of 0.1 they are (192,108), (1728,108),
                    // (192,972) and (1728,972).
                    case 1:
                        // lost cursor so that we force it to there
                        Cursor.Position = new Point((int)screenWidth / 2, ((int)screenHeight + 5));
                        // The show-then-hide pair after moving the cursor off screen leaves it
                        // hidden at the parked position.
                        Cursor.Show();
                        Cursor.Hide();

                        pointx = (int)(screenWidth * calibrationMargin);
                        pointy = (int)(screenHeight * calibrationMargin);
                        // For state 1, target_Click has no matching case, so the target stays
                        // where ManualCalibration_Process placed it.
                        target_Click();
                        dstX[ManualCalibrationState - 1] = pointx;
                        dstY[ManualCalibrationState - 1] = pointy;
                        Set_Calibration_Status(2);
                        break;
                    case 2:
                        pointx = screenWidth - (screenWidth * calibrationMargin);
                        pointy = (int)(screenHeight * calibrationMargin);
                        target_Click();
                        dstX[ManualCalibrationState - 1] = pointx;
                        dstY[ManualCalibrationState - 1] = pointy;
                        Set_Calibration_Status(2);
                        break;
                    case 3:
                        pointx = (int)(screenWidth * calibrationMargin);
                        pointy = screenHeight - (int)(screenHeight * calibrationMargin);
                        target_Click();
                        dstX[ManualCalibrationState - 1] = pointx;
                        dstY[ManualCalibrationState - 1] = pointy;
                        Set_Calibration_Status(2);
                        break;
                    case 4:
                        pointx = screenWidth - (int)(screenWidth * calibrationMargin);
                        pointy = screenHeight - (int)(screenHeight * calibrationMargin);
                        target_Click();
                        dstX[ManualCalibrationState - 1] = pointx;
                        dstY[ManualCalibrationState - 1] = pointy;
                        Set_Calibration_Status(2);
                        break;
                    case 5:
                        // Setting this to 0 keeps LoadCalibrationData from running the A or P
                        // auto-correction routines on these manual values.
                        Run_Calibration_Or_AutoC_Data = 0;

                        // Destination and source must both be set before computeWarp, in the same
                        // corner order, or the mapping pairs the wrong points.
                        warper.setDestination(dstX[0], dstY[0], dstX[1], dstY[1], dstX[2], dstY[2], dstX[3], dstY[3]);
                        warper.setSource(srcX[0], srcY[0], srcX[1], srcY[1], srcX[2], srcY[2], srcX[3], srcY[3]);

                        listBox2.Items.Insert(0, "=== screen : target position ======== ");
                        listBox2.Items.Insert(0, "dstY " + dstY[0] + " , " + dstY[1] + " , " + dstY[2] + " , " + dstY[3]);
                        listBox2.Items.Insert(0, "dstX " + dstX[0] + " , " + dstX[1] + " , " + dstX[2] + " , " + dstX[3]);
                        listBox2.Items.Insert(0, "=== cmos + light pen ======== ");
                        listBox2.Items.Insert(0, "srcY " + srcY[0] + " , " +  srcY[1] + " , " +  srcY[2] + " , " +  srcY[3]);
                        listBox2.Items.Insert(0, "srcX " + srcX[0] + " , " +  srcX[1] + " , " + srcX[2] + " , " +   srcX[3]);
                        listBox2.Items.Insert(0, "=========== ");

                        warper.computeWarp();

                        ManualCalibrationForm.Close();
                        ManualCalibrationForm.Dispose();
                        Cursor.Position = new Point((int)(screenWidth - (screenWidth * 0.2)), (int)(screenHeight - (screenHeight * 0.2)));
                        Cursor.Show();
                        // Screen size is read again from the primary screen after the form closes.
                        screenWidth = Screen.PrimaryScreen.Bounds.Width;
                        screenHeight = Screen.PrimaryScreen.Bounds.Height;

                        Read_File_Bin(false);

                        // Calibration_StoreIndex 2 is set before nRF_SetCalibrationData sends the
                        // data.
                        Calibration_StoreIndex = 2;
                        listBox2.Items.Insert(0, "Calibration_StoreIndex : " + Calibration_StoreIndex.ToString());

                        nRF_SetCalibrationData();

                        Menu_Status(3);
                        Set_Calibration_Status(1);
                        Send_Message_LightPenIII_ShowToolBar();
                        smoothingBufferIndex = 0;
                        ManualCalibrationState = 0;
                        notifyIcon1.ContextMenuStrip.Enabled = true;

                        // Only the wireless model then asks the dongle for pairing data, starting
                        // at index 0.
                        if (nRF_SP6_Wireless_Model_Is == true)
                        {
                            RetrieveIndex = 0;
                            nRF_AskDongle_RetrievePairingData(RetrieveIndex);
                        }
                        Run_Ctrl_XX_Is = false;

                        break;
                    default:
                        // Any state other than 1 to 5 resets the machine to idle.
                        ManualCalibrationState = 0;
                        break;
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        
        /// <summary>
        /// Stores the current pen point (fields x and y) as the source for the active corner. The
        /// first corner advances at once. Corners 2 to 4 arm the 300 ms Timer_Chk_Point switch 3,
        /// and later samples overwrite the stored point until that tick sets
        /// Go_Next_Calibration_Position_Is. The first sample after the tick is kept, and the state
        /// advances.
        /// </summary>
        private void ManualCalibration_SourceData()
        {
            try
            {
                switch (ManualCalibrationState)
                {
                    case 1:
                        srcX[ManualCalibrationState - 1] = x;
                        srcY[ManualCalibrationState - 1] = y;
                        // The flag is set just before its check, so the first corner never waits
                        // for the timer.
                        Go_Next_Calibration_Position_Is = true;
                        if (Go_Next_Calibration_Position_Is)
                        {
                            Go_Next_Calibration_Position_Is = false;
                            ManualCalibrationState = 2;
                            ManualCalibration_DestinationData();
                        }
                        break;
                    case 2:
                        // Each sample re-arms the timer with switch 3, so the switch and interval
                        // are set again before the flag is checked.
                        Timer_Chk_Point_Switch = 3;    // Vib_Timer_Tick
                        Timer_Chk_Point.Interval = 300;
                        Timer_Chk_Point.Enabled = true;
                        srcX[ManualCalibrationState - 1] = x;
                        srcY[ManualCalibrationState - 1] = y;
                        if (Go_Next_Calibration_Position_Is)
                        {
                            Go_Next_Calibration_Position_Is = false;
                            ManualCalibrationState = 3;
                            ManualCalibration_DestinationData();
                        }
                        break;
                    case 3:
                        Timer_Chk_Point_Switch = 3;    // Vib_Timer_Tick
                        Timer_Chk_Point.Interval = 300;
                        Timer_Chk_Point.Enabled = true;
                        srcX[ManualCalibrationState - 1] = x;
                        srcY[ManualCalibrationState - 1] = y;
                        if (Go_Next_Calibration_Position_Is)
                        {
                            Go_Next_Calibration_Position_Is = false;
                            ManualCalibrationState = 4;
                            ManualCalibration_DestinationData();
                        }
                        break;
                    case 4:
                        Timer_Chk_Point_Switch = 3;    // Vib_Timer_Tick
                        Timer_Chk_Point.Interval = 300;
                        Timer_Chk_Point.Enabled = true;
                        srcX[ManualCalibrationState - 1] = x;
                        srcY[ManualCalibrationState - 1] = y;
                        if (Go_Next_Calibration_Position_Is)
                        {
                            Go_Next_Calibration_Position_Is = false;
                            ManualCalibrationState = 5;
                            ManualCalibration_DestinationData();
                        }
                        break;
                    default:
                        ManualCalibrationState = 0;
                        break;
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
       
        /// <summary>
        /// Rebuilds the destination corners from the current screen size and margin, optionally
        /// corrects the sources, computes the warp and then applies lens correction.
        /// Lens_Distortion_Correction runs after computeWarp, so it works on the computed warp.
        /// </summary>
        public void LoadCalibrationData()
        {
            try
            {
                //final
                // controller - top right to LCD top right
                dstX[0] = (screenWidth * calibrationMargin);
                dstY[0] = (screenHeight * calibrationMargin);
                // controller - top left to LCD top left
                dstX[1] = (int)(screenWidth - (screenWidth * calibrationMargin));
                // The cast applies only to screenHeight, so this product is not truncated, unlike
                // dstX[1].
                dstY[1] = (int)screenHeight * calibrationMargin;
                // controller - bottom right to LCD bottom left
                dstX[2] = (int)(screenWidth * calibrationMargin);
                dstY[2] = screenHeight - (int)(screenHeight * calibrationMargin);
                // controller - bottom left to LCD bottom right
                dstX[3] = (screenWidth) * (1 - (calibrationMargin));
                dstY[3] = (screenHeight) * (1 - (calibrationMargin));

                if (Run_Auto_Calibration_Correction_Is)
                {
                    // Auto-correction runs only when it is enabled, the data came from auto
                    // calibration (value 1) and str_brand is "A" or "P". Any other brand leaves
                    // the sources as stored.
                    if (Run_Calibration_Or_AutoC_Data == 1 && str_brand =="A") 
                    {
                        AutoCalibration_Lens_Distortion_Correction_A();
                    }
                    else if (Run_Calibration_Or_AutoC_Data == 1 && str_brand == "P")
                    {
                        AutoCalibration_Lens_Distortion_Correction_P();
                    }
                }

                warper.setDestination(dstX[0], dstY[0], dstX[1], dstY[1], dstX[2], dstY[2], dstX[3], dstY[3]);
                warper.setSource(srcX[0], srcY[0], srcX[1], srcY[1], srcX[2], srcY[2], srcX[3], srcY[3]);

                warper.computeWarp();

                Lens_Distortion_Correction();
                
                // The utilization percentage returned here is not kept.
                UpdateTrackingUtilization();

                listBox2.Items.Insert(0, "Load Calibration Data : Main");
                
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        /// <summary>
        /// Same as LoadCalibrationData for the extension display: destinations from the margin,
        /// sources from srcX_Extend/srcY_Extend, and no auto-correction or lens step.
        /// </summary>
        public void LoadCalibrationData_Extend()
        {
            try
            {
                //final
                warper_extend.setDestination((screenWidth * calibrationMargin), (screenHeight * calibrationMargin),
                                             (screenWidth) * (1 - (calibrationMargin)), (screenHeight * calibrationMargin), 
                                             (screenWidth * calibrationMargin), (screenHeight) * (1 - (calibrationMargin)),
                                             (screenWidth) * (1 - (calibrationMargin)), (screenHeight) * (1 - (calibrationMargin)) );

                warper_extend.setSource(srcX_Extend[0], srcY_Extend[0], srcX_Extend[1], srcY_Extend[1], srcX_Extend[2], srcY_Extend[2], srcX_Extend[3], srcY_Extend[3]);

                warper_extend.computeWarp();

                UpdateTrackingUtilization_Extend();
                listBox2.Items.Insert(0, "Load Calibration Data : Extension");

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        /// <summary>
        /// Returns the source quadrilateral's area as a percentage of a fixed 2593 by 1953 box
        /// shrunk by the margin on each side. The area is half the absolute cross product of the
        /// diagonals 0-3 and 1-2, which holds when the four points form a convex shape in corner
        /// order.
        /// </summary>
        private float UpdateTrackingUtilization()
        {
            try
            {
                float vgamebox;
                float vregion;

                // With a margin of 0.1 this is 0.8 x 2593 x 0.8 x 1953, about 3,241,043.
                vgamebox = (1 - 2 * calibrationMargin) * 2593f * (1 - 2 * calibrationMargin) * 1953f;
                // Example: sources (200,150), (2400,150), (200,1800), (2400,1800) give 0.5 x |2200
                // x -1650 - (-2200 x -1650)| = 3,630,000. With a margin of 0.1 the result is about
                // 112.
                vregion = 0.5f * Math.Abs((srcX[1] - srcX[2]) * (srcY[0] - srcY[3]) - (srcX[0] - srcX[3]) * (srcY[1] - srcY[2]));
                return (vregion / vgamebox) * 100;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        /// <summary>
        /// Same area ratio as UpdateTrackingUtilization, computed from the extension-display source
        /// points.
        /// </summary>
        private float UpdateTrackingUtilization_Extend()
        {
            try
            {
                float vgamebox;
                float vregion;

                vgamebox = (1 - 2 * calibrationMargin) * 2593f * (1 - 2 * calibrationMargin) * 1953f;
                vregion = 0.5f * Math.Abs((srcX_Extend[1] - srcX_Extend[2]) * (srcY_Extend[0] - srcY_Extend[3]) - (srcX_Extend[0] - srcX_Extend[3]) * (srcY_Extend[1] - srcY_Extend[2]));
                return (vregion / vgamebox) * 100;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        /// <summary>
        /// Escape cancels calibration. It closes the form, restores the cursor, menus and toolbar,
        /// and resets the state without computing a warp or storing data. The dst/src values
        /// gathered so far stay in the arrays.
        /// </summary>
        private void ManualCalibrationForm_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Run_Ctrl_XX_Is = false;
                    notifyIcon1.ContextMenuStrip.Enabled = true;
                    ManualCalibrationForm.Close();
                    ManualCalibrationForm.Dispose();

                    notifyIcon1.ContextMenuStrip.Enabled = true;
                    Cursor.Show();
                    Detect_Extend_Display_Off_Is = false;
                    Menu_Status(3);
                    Set_Calibration_Status(1);
                    Send_Message_LightPenIII_ShowToolBar();
                    smoothingBufferIndex = 0;
                    ManualCalibrationState = 0;

                    // Preview mode is cleared too, so a cancelled run does not keep showing the
                    // sensor area.
                    nRF_Preview_CmosArea_Mode_Is = false;
                    listBox2.Items.Insert(0, "--- Calibration Stop ---");
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        /// <summary>
        /// Moves the target image to the corner for the current state (2 to 4) with an ease-out
        /// tween, so its centre lands on the point recorded in dst. It does nothing once pointcount
        /// reaches 4.
        /// </summary>
        private void target_Click()
        {
            try
            {
                if (pointcount < 4)
                {
                    switch (ManualCalibrationState)
                    {
                        case 2:
                            tween1.startTweenEvent(target,
                                (int)(screenWidth - (screenWidth * calibrationMargin + target.Width / 2)),
                                (int)(screenHeight * calibrationMargin) - target.Height / 2, "easeoutexpo", 60);
                            break;
                        case 3:
                            tween1.startTweenEvent(target,
                                (int)(screenWidth * calibrationMargin - target.Width / 2),
                                (int)(screenHeight - (screenHeight * calibrationMargin + target.Height / 2))
                                , "easeoutexpo", 60);
                            break;
                        case 4:
                            tween1.startTweenEvent(target,
                                (int)(screenWidth - (screenWidth * calibrationMargin + target.Width / 2)),
                                (int)(screenHeight - (screenHeight * calibrationMargin + target.Height / 2)),
                                "easeoutexpo", 60);
                            break;
                    }

                    // When pointcountrow reaches 2 it resets to 0 and pointcountcol moves on,
                    // stepping a two-per-row grid count.
                    if (pointcountrow == 2) { pointcountrow = 0; pointcountcol++; }
                }

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        #endregion

    }
}
