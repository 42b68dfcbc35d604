/*
 * Sends pairing data and mode commands to an SP6 HID device, and builds the full-screen preview
 * and auto-calibration forms. Pairing data in nRF_Retrieve_Buffer goes to the device in numbered
 * chunks, one output report per call with command byte 0x53, and the last chunk hands over to
 * nRF_SetCalibrationData. A separate sender issues command 0x54 with a mode byte. Before each
 * write, the first VID_List entry is selected and ListForHidDevice is called, so OpenHIDHandle and
 * OpenCapabilities describe the device being written. Go40x40 and Form_Execute draw on
 * nRF_PreviewWindow_Form, so nRF_PreviewWindow_Process must create it first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Management;


namespace SP3connector
{
    /// <summary>
    /// SP6 Driver
    /// </summary>
    /// List HID DEVICE
    // SP6 Driver version : 6.10.2
    //==============================

    public partial class SP6 : Form
    {
        /// <summary>
        /// Writes one chunk of nRF_Retrieve_Buffer to the device as a single output report; the
        /// caller steps index from the first chunk to the last. The chunk layout depends on the
        /// report length. With a 33-byte report, indexes 0 to 3 carry 30, 30, 30 and 22 bytes,
        /// which covers buffer bytes 0 to 111. With any other length, indexes 0 to 13 each carry 8
        /// bytes, which covers the same 112 bytes.
        /// </summary>
        private void nRF_Set_StorePairingData(int index)
        {
            try
            {
                // With an empty VID_List nothing is opened or sent, and the call returns silently.
                if (VID_List.Items.Count > 0)
                {
                    VID_List.SelectedIndex = 0;
                    // Opens the device that the selected entry refers to. OutputReportByteLength
                    // and OpenHIDHandle are read right after this, so the call must come first.
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);

                    uint BytesWritten = 0;
                    // The report is sized from the capabilities of the device just opened, so the
                    // buffer matches what WriteFile is told to send.
                    Byte[] OutputReportBuffer = new Byte[OpenCapabilities.OutputReportByteLength];
                    // A 33-byte report holds a 3-byte header plus up to 30 payload bytes at
                    // positions 3 to 32, so four reports are enough.
                    if ((OpenCapabilities.OutputReportByteLength) == 33)
                    {

                        if (index == 0)
                        {
                            // Chunk 0 copies buffer bytes 0 to 29 into report positions 3 to 32,
                            // which fills the report exactly.
                            for (int i = 0; i <= 29; i++)
                            {
                                OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 00];
                            }
                            // This log line prints the Store_index field, not the index argument,
                            // so it can differ from the chunk actually sent.
                            listBox2.Items.Insert(0, "Store_index data : " + Store_index.ToString());

                        }
                        if (index == 1)
                        {
                            for (int i = 0; i <= 29; i++)
                            {
                                OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 30];
                            }
                            listBox2.Items.Insert(0, "Store_index data : " + Store_index.ToString());

                        }
                        if (index == 2)
                        {
                            for (int i = 0; i <= 29; i++)
                            {
                                OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 60];
                            }
                            listBox2.Items.Insert(0, "Store_index data : " + Store_index.ToString());

                        }
                        if (index == 3)
                        {
                            // The last chunk copies only 22 bytes (90 to 111). Report positions 25
                            // to 32 stay zero from the array allocation.
                            for (int i = 0; i <= 21; i++)
                            {
                                OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 90];
                            }
                            listBox2.Items.Insert(0, "Store_index data : " + Store_index.ToString());
                        }
                        // Header bytes are written after the payload. Byte 0 is the report ID
                        // slot, left at zero, byte 1 is the command and byte 2 says which chunk
                        // this is.
                        OutputReportBuffer[0] = 0x00;
                        OutputReportBuffer[1] = 0x53;
                        // An index outside 0 to 3 still sends a header with an all-zero payload,
                        // because no copy branch matched.
                        OutputReportBuffer[2] = (byte)index;//Store Index
                        Win32Api.WriteFile(OpenHIDHandle,
                                OutputReportBuffer,
                               OpenCapabilities.OutputReportByteLength,
                               out BytesWritten,
                               IntPtr.Zero);

                        // Pauses the calling thread for half a second after each write, spacing
                        // consecutive chunks.
                        Thread.Sleep(500);
                        // The calibration follow-up here depends on the Store_index field, not on
                        // the index argument.
                        if (Store_index == 3)
                        {
                            Calibration_StoreIndex = 0; //Calibration
                            nRF_SetCalibrationData();
                        }
                    }
                    else
                    {
                        // divideRange is 7, so each case copies i = 0..7, eight bytes, into report
                        // positions 3 to 10. The report must therefore be at least 11 bytes long.
                        int divideRange = (10 - 3);

                        // The check-point timer is switched off before the chunk is prepared. Each
                        // case then restarts it with a fresh 3000 ms interval, so a delayed next
                        // chunk is caught about 3 s after the latest write.
                        Timer_Chk_Point.Enabled = false;
                        // The progress bar holds the raw chunk index. The label shows index times
                        // 5 as a percentage, so index 13 reads 65 %.
                        progressBar1.Value = index;
                        // Case n copies from buffer offset n times 8. For example, case 5 starts
                        // at 40 and takes bytes 40 to 47. Any index above 13 matches no case,
                        // leaves the timer off and sends a zero payload.
                        switch (index)
                        {
                            case 0:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 0];
                                }
                                // Timer_Chk_Point_Switch is loaded with AvgBufferSize whenever a
                                // chunk is queued, and it is cleared to 0 after the last chunk.
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + " %";
                                break;
                            case 1:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 8];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + " %";
                                break;
                            case 2:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 16];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 3:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 24];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 4:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 32];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 5:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 40];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 6:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 48];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 7:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 56];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 8:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 64];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 9:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 72];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 10:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 80];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 11:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 88];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 12:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 96];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                            case 13:
                                for (int i = 0; i <= divideRange; i++)
                                {
                                    OutputReportBuffer[i + 3] = nRF_Retrieve_Buffer[i + 104];
                                }
                                Timer_Chk_Point_Switch = AvgBufferSize;
                                Timer_Chk_Point.Interval = 3000;
                                Timer_Chk_Point.Enabled = true;

                                listBox2.Items.Insert(0, "Store_index data: " + index.ToString());
                                label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                                break;
                        }

                        // The header layout matches the 33-byte branch: a zero report ID byte,
                        // command 0x53, then the chunk number.
                        OutputReportBuffer[0] = 0x00;
                        OutputReportBuffer[1] = 0x53;
                        OutputReportBuffer[2] = (byte)index;//Store Index
                        Win32Api.WriteFile(OpenHIDHandle,
                                OutputReportBuffer,
                               OpenCapabilities.OutputReportByteLength,
                               out BytesWritten,
                               IntPtr.Zero);

                        // Gives the device half a second before the next chunk or the calibration
                        // step, blocking the calling thread.
                        Thread.Sleep(500);
                        // Index 13 is the final 8-byte chunk. The timer is stopped and its switch
                        // cleared so it stops watching for further chunks, and then calibration
                        // data is sent starting from store index 0.
                        if (index == 13)
                        {
                            Timer_Chk_Point_Switch = 0;
                            Timer_Chk_Point.Enabled = false;
                            Calibration_StoreIndex = 0; //Calibration
                            nRF_SetCalibrationData();
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Any failure is passed on to the caller unchanged in type.
                throw e;
            }
        }
        /// <summary>
        /// The button does nothing unless the wireless model flag is set. When it is set, the
        /// pairing code is read through ReadThePairingCode_Bin.
        /// </summary>
        private void bn_WriteStorePairingCode_Click(object sender, EventArgs e)
        {
            if (nRF_SP6_Wireless_Model_Is)
            {
                ReadThePairingCode_Bin();
            }
        }

        /// <summary>
        /// Toggles between showing the desktop and restoring windows, by calling ToggleDesktop on
        /// the Windows Shell.Application COM object through late-bound reflection.
        /// </summary>
        private void Desktop_Hide()
        {
            try
            {
                // CreateObject resolves the COM class by its ProgID at run time, so no interop
                // reference is needed.
                object shell = Microsoft.VisualBasic.Interaction.CreateObject("Shell.Application");
                shell.GetType().InvokeMember("ToggleDesktop", System.Reflection.BindingFlags.InvokeMethod, null, shell, null);
                // The short pause gives the shell time to redraw before the caller goes on.
                Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Sends a single output report whose command byte is 0x54, with the chosen mode value as
        /// the only payload byte. The remaining bytes stay zero.
        /// </summary>
        private void nRF_Switched_Mode(byte SW_Mode_Selected)
        {
            try
            {

                if (VID_List.Items.Count > 0)
                {
                    VID_List.SelectedIndex = 0;
                    // The device is reopened the same way as for pairing writes, so the handle and
                    // report length are current for this write.
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);
                    uint BytesWritten = 0;
                    Byte[] OutputReportBuffer = new Byte[OpenCapabilities.OutputReportByteLength];

                    OutputReportBuffer[0] = 0x00;
                    OutputReportBuffer[1] = 0x54;
                    OutputReportBuffer[2] = SW_Mode_Selected;//PC Sharp Switch
                    Win32Api.WriteFile(OpenHIDHandle,
                        OutputReportBuffer,
                       OpenCapabilities.OutputReportByteLength,
                       out BytesWritten,
                       IntPtr.Zero);
                    // Logs the mode value that was sent, without checking BytesWritten.
                    listBox2.Items.Insert(0, "Switched  0x54 : " + SW_Mode_Selected.ToString());

                }



            }
            catch (Exception e)
            {
                throw e;
            }

        }




        /// <summary>
        /// Builds a borderless black full-screen preview form and shows it with a countdown label
        /// and two message labels. It then hides the cursor and starts a 1-second timer whose ticks
        /// go to nRF_TimerEventProcessor. Pressing Escape in the form ends the preview.
        /// </summary>
        private void nRF_PreviewWindow_Process()
        {

            try
            {
                nRF_PreviewWindow_Form = new Form();
                // Sizes come from the primary screen, and the later label placement and drawing
                // all use these cached screenWidth and screenHeight values.
                screenWidth = Screen.PrimaryScreen.Bounds.Width;
                screenHeight = Screen.PrimaryScreen.Bounds.Height;
                nRF_PreviewWindow_Form.FormBorderStyle = FormBorderStyle.None;
                nRF_PreviewWindow_Form.BackColor = Color.FromArgb(0, 0, 0);

                // The countdown starts at 3 and is shown at once in Label_CountDown.
                // Label_CountDown sits at half the screen width and a quarter of its height, for
                // example (960, 270) on a 1920x1080 screen.
                int_PreWindow_AutoC_CountDown = 3;
                nRF_Timer = new System.Windows.Forms.Timer();
                nRF_Timer.Tick += new EventHandler(nRF_TimerEventProcessor);
                nRF_Timer.Interval = 1000;
                nRF_Timer_PreWindow_Is = true;

                Label_CountDown = new Label();
                Label_CountDown.AutoSize = true;
                Label_CountDown.Font = ChangeFontSize(Label_CountDown.Font, Label_CountDown.Font.Size * 2f);
                Label_CountDown.ForeColor = Color.FromArgb(196, 196, 196);
                Label_CountDown.Location = new Point((int)((screenWidth / 2F)), (int)((screenHeight / 4F)));
                Label_CountDown.Text = int_PreWindow_AutoC_CountDown.ToString();
                nRF_PreviewWindow_Form.Controls.Add(Label_CountDown);

                Label_PreviewWindow_CloseSlider = new Label();
                Label_PreviewWindow_CloseSlider.AutoSize = true;
                Label_PreviewWindow_CloseSlider.Font = ChangeFontSize(Label_PreviewWindow_CloseSlider.Font, Label_PreviewWindow_CloseSlider.Font.Size * 2f);
                Label_PreviewWindow_CloseSlider.Text = Msg_PreviewWindow_CloseSlider;
                Label_PreviewWindow_CloseSlider.ForeColor = Color.FromArgb(255, 0, 00);
                // The slider message sits 20 pixels left of the calibrationMargin fraction of the
                // width, 50 pixels below vertical centre. The start message uses the same x and
                // sits 25 pixels above centre, so the two stack near mid-screen.
                Label_PreviewWindow_CloseSlider.Location = new Point((int)((screenWidth * calibrationMargin) - 20), (int)((screenHeight / 2F) -
                    (Label_PreviewWindow_CloseSlider.Size.Height / 2) + 50));
                nRF_PreviewWindow_Form.Controls.Add(Label_PreviewWindow_CloseSlider);

                Label_PreviewWindow_Start = new Label();
                Label_PreviewWindow_Start.AutoSize = true;
                Label_PreviewWindow_Start.Font = ChangeFontSize(Label_PreviewWindow_Start.Font, Label_PreviewWindow_Start.Font.Size * 2f);
                Label_PreviewWindow_Start.Text = Msg_PreWindow_Start;
                Label_PreviewWindow_Start.ForeColor = Color.FromArgb(196, 196, 196);
                Label_PreviewWindow_Start.Location = new Point((int)((screenWidth * calibrationMargin) - 20), (int)((screenHeight / 2F) - (Label_PreviewWindow_Start.Size.Height / 2) - 25));
                nRF_PreviewWindow_Form.Controls.Add(Label_PreviewWindow_Start);
                // The Escape handler is attached before Show, so the form responds to keys as soon
                // as it appears.
                nRF_PreviewWindow_Form.KeyDown += new KeyEventHandler(nRF_PreviewWindow_Form_KeyDown);

                //指定したスクリーンの作業領域の Form の左上の座標
                Rectangle currentScreen = new Rectangle();
                // The form is first sized to the working area of its screen and then maximized, so
                // it covers the whole display even before the maximize takes effect.
                currentScreen = Screen.GetWorkingArea(nRF_PreviewWindow_Form);

                nRF_PreviewWindow_Form.Left = 0;
                nRF_PreviewWindow_Form.Top = 0;
                nRF_PreviewWindow_Form.Size = new Size(currentScreen.Width, currentScreen.Height);
                nRF_PreviewWindow_Form.Show();
                nRF_PreviewWindow_Form.Focus();
                nRF_PreviewWindow_Form.Activate();

                nRF_PreviewWindow_Form.FormBorderStyle = FormBorderStyle.None;
                nRF_PreviewWindow_Form.WindowState = FormWindowState.Maximized;
                // The cursor is moved to the bottom edge, one pixel past the screen height, and
                // then hidden. Hidden cursors must be balanced by Cursor.Show, which the Escape
                // handler does.
                Cursor.Position = new Point((int)screenWidth / 2, (int)(screenHeight) + 1);
                Cursor.Hide();
                // The timer starts last, so the first tick arrives only after the form and its
                // labels are visible.
                nRF_Timer.Start();
            }
            catch (Exception e)
            {
                throw e;
            }

        }


        /// <summary>
        /// Adds two markers to the preview form at opposite corners of the centred half-size
        /// rectangle. It then sends a calibration command byte chosen by Preview_Go_Status, so
        /// nRF_PreviewWindow_Form must already exist.
        /// </summary>
        private void nRF_PreviewWindow_Process_Go40x40()
        {
            try
            {
                // Both picture boxes show the same Bitmap instance.
                PictureBox Go_R1 = new PictureBox();
                PictureBox Go_R2 = new PictureBox();
                nRF_PreviewWindow_Form.BackColor = Color.Black;

                //btnPattern1
                Bitmap bmp = new Bitmap(Properties.Resources.white_spot40x40);
                Go_R1.Height = bmp.Size.Height;
                Go_R1.Width = bmp.Size.Width;
                Go_R1.Image = bmp;
                // The lower-left marker is at one quarter of the width and three quarters of the
                // height, shifted 20 pixels up and left. On 1920x1080 it lands at (460, 790),
                // which centres a 40-pixel-square image on (480, 810).
                Go_R1.Location = new Point((int)(screenWidth / 4F) - 20, (int)(screenHeight - (screenHeight / 4F)) - 20);

                //btnPattern4
                Go_R2.Height = bmp.Size.Height;
                Go_R2.Width = bmp.Size.Width;
                Go_R2.Image = bmp;
                // The upper-right marker is at three quarters of the width and one quarter of the
                // height, minus 20. On 1920x1080 that gives (1420, 250).
                Go_R2.Location = new Point((int)(screenWidth - (screenWidth / 4F)) - 20, (int)(screenHeight / 4F) - 20);

                nRF_PreviewWindow_Form.Controls.Add(Go_R1);
                nRF_PreviewWindow_Form.Controls.Add(Go_R2); // register picture in Form Window

                // Preview_Go_Status 0, 1 and 2 map to 0x55, 0x5A and 0xA5, and any other value
                // falls through to 0xAA.
                if (Preview_Go_Status == 0)
                {
                    nRF_Set_CalibrationData_PartII(0x55);
                }
                else if (Preview_Go_Status == 1)
                {
                    nRF_Set_CalibrationData_PartII(0x5A);
                }
                else if (Preview_Go_Status == 2)
                {
                    nRF_Set_CalibrationData_PartII(0xA5);
                }
                else
                {
                    nRF_Set_CalibrationData_PartII(0xAA);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Draws the calibrated quadrilateral over the preview form. Edges run C1 to C2, C2 to C4,
        /// C4 to C3 and back to C1, so C1 and C4 are diagonal, and so are C2 and C3. Drawing uses
        /// CreateGraphics, so the lines vanish at the form's next repaint and must be redrawn on
        /// each call.
        /// </summary>
        private void nRF_PreviewWindow_Form_Execute(float sptC1_x, float sptC1_y,
                                                 float sptC2_x, float sptC2_y,
                                                 float sptC3_x, float sptC3_y,
                                                 float sptC4_x, float sptC4_y)
        {
            try
            {
                Graphics g = nRF_PreviewWindow_Form.CreateGraphics();
                System.Drawing.Pen whiteOutsidePen = new Pen(Color.FromArgb(32, 32, 32), 5);
                System.Drawing.Pen redOutsidePen = new Pen(Color.FromArgb(96, 96, 0), 5);

                // Refresh repaints the form first, which wipes the previous outline before the new
                // one is drawn.
                nRF_PreviewWindow_Form.Refresh();
                // The dim reference rectangle starts at the quarter point and spans half the
                // screen each way. On 1920x1080 it is at (480, 270) and measures 960 by 540.
                g.DrawRectangle(whiteOutsidePen, screenWidth / 4F, screenHeight / 4F, (int)(screenWidth - (screenWidth / 2F)), (int)(screenHeight - (screenHeight / 2F)));
                g.DrawLine(redOutsidePen, sptC1_x, sptC1_y, sptC2_x, sptC2_y);
                g.DrawLine(redOutsidePen, sptC2_x, sptC2_y, sptC4_x, sptC4_y);
                g.DrawLine(redOutsidePen, sptC4_x, sptC4_y, sptC3_x, sptC3_y);
                g.DrawLine(redOutsidePen, sptC3_x, sptC3_y, sptC1_x, sptC1_y);
                // The Graphics object and both pens are released after every draw, since a new set
                // is created on each call.
                g.Dispose();
                whiteOutsidePen.Dispose();
                redOutsidePen.Dispose();
            }
            catch (Exception e)
            {


                throw e;
            }
        }



        /// <summary>
        /// Only Escape is handled. It stops the preview, clears the control-command flags, restores
        /// the cursor, resets the CG object to its default settings, and closes and disposes the
        /// form.
        /// </summary>
        private void nRF_PreviewWindow_Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyValue is compared with the Escape key code cast to a byte. Other keys fall
                // through with no effect.
                if (e.KeyValue == (byte)Keys.Escape)
                {
                    Run_Ctrl_XX_Is = false;
                    if (Ctrl_command_Is == true)
                    {
                        Ctrl_command_Is = false;
                    }

                    // The timer is stopped before the form is closed, so no tick runs against the
                    // disposed form.
                    nRF_Timer.Stop();
                    // The cursor reappears at 80 % of the width and height, for example (1536,
                    // 864) on 1920x1080. It is then shown to balance the Hide made when the
                    // preview opened.
                    Cursor.Position = new Point((int)(screenWidth - (screenWidth * 0.2)), (int)(screenHeight - (screenHeight * 0.2)));
                    Cursor.Show();
                    Thread.Sleep(50);
                    nRF_Set_CG_One_Object_Default_Setting();
                    nRF_PreviewWindow_Form.Close();
                    nRF_PreviewWindow_Form.Dispose();
                    // previewCount is reset so the next preview starts counting from zero.
                    previewCount = 0;
                    listBox2.Items.Insert(0, " Preview_Windows Process : Stop ");
                }
            }
            catch (Exception E)
            {
                throw E;
            }
        }


        /// <summary>
        /// Opens a black full-screen form for auto-calibration and resets the counters and flags
        /// the calibration run uses. It moves through calibration status 5, 6 and 3, then sets
        /// AutoCalibrationState to 1 and starts the shutter and destination steps.
        /// </summary>
        private void AutoCalibration_Process()
        {
            try
            {
                // State 0 marks setup in progress. It becomes 1 only after the status calls, just
                // before the shutter step.
                AutoCalibrationState = 0;

                nRF_AutoCalibration_Form = new Form();
                screenWidth = Screen.PrimaryScreen.Bounds.Width;
                screenHeight = Screen.PrimaryScreen.Bounds.Height;

                nRF_AutoCalibration_Form.BackColor = Color.Black;
                // The form gets its own Escape-style key handler, separate from the preview
                // form's.
                nRF_AutoCalibration_Form.KeyDown += new KeyEventHandler(nRF_AutoCalibration_Form_KeyDown);
                nRF_AutoCalibration_Form.Show();
                nRF_AutoCalibration_Form.Focus();
                nRF_AutoCalibration_Form.Activate();


                // As in the preview, the cursor is pushed just below the screen and hidden while
                // the calibration form is up.
                Cursor.Position = new Point((int)(screenWidth / 2), (int)(screenHeight) + 5);
                Cursor.Hide();

                Set_Calibration_Status(5);

                //Sharp-Command
                smoothingBufferIndex = 0;
                Label_CountDown = new Label();
                Label_CountDown.AutoSize = true;
                Label_CountDown.Font = ChangeFontSize(Label_CountDown.Font, Label_CountDown.Font.Size);
                Label_CountDown.ForeColor = Color.FromArgb(96, 96, 96);

                Label_CountDown.Text = " ";
                // The blank label is placed 100 pixels left of and 6 pixels above the screen
                // centre, ready for text written later.
                Label_CountDown.Location = new Point((int)((screenWidth / 2F)) - 100, (int)((screenHeight / 2F)) - 6);
                nRF_AutoCalibration_Form.Controls.Add(Label_CountDown);

                nRF_AutoCalibration_Form.FormBorderStyle = FormBorderStyle.None;
                nRF_AutoCalibration_Form.WindowState = FormWindowState.Maximized;
                nRF_AutoCalibration_Form.Refresh();

                // The time-up flag, attempt count and fail count are cleared here, so every run
                // starts from zero.
                AutoCalibration_TimeUp_Is = false;
                AC_count = 0;
                AutoC_Fail_Count = 0;
                AutoC_OneByOne_WhiteSpotTarger_Is = false;
                // CG parameters are applied before status 6 is set, and CMOS-area preview mode is
                // switched on with canvas mode off.
                nRF_Set_CG_parameter_Option1();
                Set_Calibration_Status(6);
                nRF_Preview_CmosArea_Mode_Is = true;
                nRF_Canvas_Mode_Is = false;

                Set_Calibration_Status(3);



                nRF_Canvas_Mode_Is = false;
                AutoCalibrationMode_PreDetect_Is = false;
                //Sharp-Command
                smoothingBufferIndex = 0;
                AutoCalibrationState = 1;

                // The half-second pause precedes the shutter command, and the destination data is
                // sent after the shutter step.
                Thread.Sleep(500);
                AutoCalibration_Shutter(1);
                AutoCalibration_DestinationData();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


    }
}
