/*
 * Partial code of the SP6 form that ties model checkboxes, the tray menu and a HID device
 * together. Each model checkbox handler sets brand and mode flags, then calls
 * Setting_Model_Parameter to rebuild the version text and correction strengths, Menu_Status to
 * show or hide menu items, and nRF_Set_Mouse_or_Touch with a choice taken from Get_Mouse_Touch.
 * Compensation_Distortion uses those correction strengths with three reference points to push
 * touch coordinates near screen corners outward. AutoCalibration_Shutter sends a four-byte command
 * padded to the device's output report length. iSystemProcess lists running processes and ends any
 * named SPdriver or SPdriver5.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

namespace SP3connector
{
    public partial class SP6 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read by each model handler: 0 passes 0 to nRF_Set_Mouse_or_Touch, and any other value
        /// passes 1.
        /// </summary>
        private int Get_Mouse_Touch = 0;

        private ComboBox VID_List;
        private ComboBox DeviceType_List;
        /// <summary>
        /// Its OutputReportByteLength sets the size of the buffer AutoCalibration_Shutter writes,
        /// and the byte count it passes to WriteFile.
        /// </summary>
        private Win32Api.HidCaps OpenCapabilities = new Win32Api.HidCaps();
        private Win32Api.HIDD_ATTRIBUTES CompareDevice = new Win32Api.HIDD_ATTRIBUTES();
        /// <summary>
        /// Starts as INVALID_HANDLE_VALUE. AutoCalibration_Shutter writes through whatever handle
        /// this holds once ListForHidDevice has run.
        /// </summary>
        private IntPtr OpenHIDHandle = Win32Api.INVALID_HANDLE_VALUE;
        #region Device and menu
        /// <summary>
        /// Sends one shutter command to the HID device and logs it to listBox2. If VID_List is
        /// empty, nothing is sent and nothing is logged.
        /// </summary>
        private void AutoCalibration_Shutter(byte Sutter_Index)
        {
            try
            {
                if (VID_List.Items.Count > 0)
                {
                    this.VID_List.SelectedIndex = 0;
                    // Runs before the write, with the device type text, read and write access, and
                    // shared read and write. The write then uses OpenHIDHandle and
                    // OpenCapabilities as they stand after this call.
                    this.ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);

                    uint BytesWritten = 0;
                    // The leading 0x00 is the report ID byte that a HID WriteFile takes first.
                    // Sutter_Index is sent unchanged as the third byte.
                    byte[] WriteBuffer_S ={ 0x00, 0x55, Sutter_Index, 0x00 };
                    // Padded with zeros to the device's report length, the length written below.
                    Array.Resize(ref WriteBuffer_S, OpenCapabilities.OutputReportByteLength);

                    // Success is judged only by the call's result. BytesWritten is not compared
                    // with the report length.
                    if (!Win32Api.WriteFile(this.OpenHIDHandle, WriteBuffer_S, OpenCapabilities.OutputReportByteLength, out BytesWritten, IntPtr.Zero))
                    {
                        return;
                    }

                    // A failed write is not logged. Only 0 is logged as off; any other index is
                    // logged as on, in two hex digits, e.g. 1 as "01".
                    if (Sutter_Index == 0)
                    {
                        listBox2.Items.Insert(0, "> Set : Auto Calibration : Shutter Off---  " + Sutter_Index.ToString("X2"));
                    }
                    else
                    {
                        listBox2.Items.Insert(0, "> Set : Auto Calibration : Shutter On---  " + Sutter_Index.ToString("X2"));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets menu state for phases 0 to 3. Cases 0, 2 and 3 each end by forcing touch over mouse
        /// for brand P on Windows 8. Case 1 does not, and only case 3 re-enables Menu_Exit.
        /// </summary>
        private void Menu_Status(int sys_status)
        {
            try
            {
                // Any value other than 0 to 3 leaves every menu item unchanged.
                switch (sys_status)
                {
                    //reset menu
                    case 0:
                        // Menu_Calibration_Mode is enabled here but hidden further down, so it
                        // stays unseen until case 2 or 3 shows it.
                        Menu_Calibration.Enabled = true;
                        Menu_Calibration_Mode.Enabled = true;
                        Menu_Setting.Enabled = true;
                        Menu_About.Enabled = true;
                        Menu_PreviewPosition.Enabled = false;
                        Menu_Calibration_Extend.Enabled = false;
                        Menu_Calibration_Extend_ESC.Enabled = false;
                        Menu_PreviewPosition_Extend.Enabled = false;
                        Menu_PreviewPosition_Extend_ESC.Enabled = false;
                        Menu_PreWindow.Enabled = false;

                        //visible
                        Menu_Calibration.Visible = true;
                        Menu_Calibration_Mode.Visible = false;
                        Menu_Setting.Visible = true;
                        this.toolStripSeparator1.Visible = true;
                        Menu_PreviewPosition.Visible = false;
                        Menu_Calibration_Extend.Visible = false;
                        Menu_Calibration_Extend_ESC.Visible = false;
                        Menu_PreviewPosition_Extend.Visible = false;
                        Menu_PreviewPosition_Extend_ESC.Visible = false;
                        Menu_PreWindow.Visible = false;
                        this.toolStripSeparator2.Visible = true;
                        this.toolStripSeparator3.Visible = true;

                        // Touch is checked and mouse is unchecked and disabled, so on this brand
                        // and platform the mouse item cannot be picked from the menu.
                        if (Platform_Windows8_Is && str_brand == "P")
                        {
                            Menu_Setting.Visible = true;

                            Menu_Setting_Mouse.Checked = false;
                            Menu_Setting_Mouse.Enabled = false;
                            Menu_Setting_Mouse.Visible = true;
                            Menu_Setting_Touch.Checked = true;
                            Menu_Setting_Touch.Enabled = true;
                            Menu_Setting_Touch.Visible = true;

                        }



                        break;

                    // Sets Run_Ctrl_XX_Is and blocks calibration and settings. About and Exit keep
                    // their previous state; case 3 undoes this.
                    case 1:
                        Run_Ctrl_XX_Is = true;
                        Menu_Calibration.Enabled = false;
                        Menu_Calibration.Visible = true;
                        Menu_Calibration_Mode.Enabled = false;
                        Menu_Calibration_Mode.Visible = false;
                        Menu_Setting.Enabled = false;
                        Menu_PreviewPosition.Enabled = false;
                        this.toolStripSeparator1.Visible = true;
                        break;

                    case 2://ir
                        // Hidden and disabled first, so it ends up shown only when IK2 mode is on.
                        Menu_PreviewPosition.Visible = false;
                        Menu_PreviewPosition.Enabled = false;
                        if (IK2_Module_Mode_Is)
                        {
                            Menu_PreviewPosition.Visible = true;
                            Menu_PreviewPosition.Enabled = true;
                        }
                        // The two calibration items are exclusive: auto correction shows
                        // Calibration_Mode, otherwise Calibration is shown and enabled.
                        if (Run_Auto_Calibration_Correction_Is)
                        {
                            Menu_Calibration.Visible = false;

                            Menu_Calibration_Mode.Enabled = true;
                            Menu_Calibration_Mode.Visible = true;
                        }
                        else
                        {
                            Menu_Calibration.Visible = true;
                            Menu_Calibration.Enabled = true;
                            Menu_Calibration_Mode.Visible = false;
                        }

                        if (Platform_Windows8_Is && str_brand == "P")
                        {
                            Menu_Setting.Visible = true;

                            Menu_Setting_Mouse.Checked = false;
                            Menu_Setting_Mouse.Enabled = false;
                            Menu_Setting_Mouse.Visible = true;
                            Menu_Setting_Touch.Checked = true;
                            Menu_Setting_Touch.Enabled = true;
                            Menu_Setting_Touch.Visible = true;

                        }

                        break;

                    case 3:
                        // Counterpart of case 1. It clears Run_Ctrl_XX_Is and re-enables settings,
                        // About and Exit.
                        Run_Ctrl_XX_Is = false;
                        // Same calibration item choice as in case 2.
                        if (Run_Auto_Calibration_Correction_Is)
                        {
                            Menu_Calibration.Visible = false;

                            Menu_Calibration_Mode.Enabled = true;
                            Menu_Calibration_Mode.Visible = true;
                        }
                        else
                        {
                            Menu_Calibration.Visible = true;
                            Menu_Calibration.Enabled = true;
                            Menu_Calibration_Mode.Visible = false;
                        }
                        Menu_Setting.Enabled = true;
                        this.toolStripSeparator1.Visible = true;

                        Menu_About.Enabled = true;
                        Menu_Exit.Enabled = true;

                        if (Platform_Windows8_Is && str_brand == "P")
                        {
                            Menu_Setting.Visible = true;

                            Menu_Setting_Mouse.Checked = false;
                            Menu_Setting_Mouse.Enabled = false;
                            Menu_Setting_Mouse.Visible = true;
                            Menu_Setting_Touch.Checked = true;
                            Menu_Setting_Touch.Enabled = true;
                            Menu_Setting_Touch.Visible = true;

                        }

                        break;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Compensation iCalMode

        private float screenWidth;
        private float screenHeight;

        /// <summary>
        /// Four x values compared in pairs by AutoCalibration_Lens_Distortion_Correction_P. dstX
        /// and dstY are the four points it nudges.
        /// </summary>
        private float[] srcX = new float[4];
        private float[] dstX = new float[4];
        private float[] dstY = new float[4];

        /// <summary>
        /// Three reference points for Compensation_Distortion. Each marks where its corner region
        /// starts, and where the correction there is zero.
        /// </summary>
        private int compensation_UpperLeft_position_X = 0;
        private int compensation_UpperLeft_position_Y = 0;
        private int compensation_UpperRright_position_X = 0;
        private int compensation_UpperRright_position_Y = 0;
        private int compensation_LowerRight_position_X = 0;
        private int compensation_LowerRight_position_Y = 0;
        /// <summary>
        /// One strength per reference point, in pixels. Indexes 0, 1 and 2 belong to UpperLeft,
        /// UpperRright and LowerRight. Setting_Model_Parameter replaces the array.
        /// </summary>
        private int[] correction_parameter = new int[3];
        /// <summary>
        /// Selects which of the four region layouts Compensation_Distortion uses. Values outside 1
        /// to 4 give no correction.
        /// </summary>
        private int compensation_first_position = 0;
        #endregion

        #region  Mark
        /// <summary>
        /// Each holds its own single bit when its box is checked and 0 otherwise, so no two of the
        /// four overlap.
        /// </summary>
        private int int_model_IK2 = 0;//0x10;
        private int int_model_A = 0;//0x20;
        private int int_model_P = 0;//0x40;
        private int int_model_WA = 0;//0x80;
        /// <summary>
        /// Reset to false on every call of Setting_Model_Parameter.
        /// </summary>
        private bool ChinaMainland_Military_Use_12Area_Is = false;
        private string str_brand;
        /// <summary>
        /// Rebuilt by Setting_Model_Parameter from str_Version_buildate plus brand and IK2
        /// suffixes.
        /// </summary>
        string str_Version_buildate_all = "";
        string str_Version_buildate = "";

        /// <summary>
        /// Menu_Status(2) runs before Setting_Model_Parameter, so the preview item follows the new
        /// IK2 flag. The title is set only on check; unchecking keeps the previous title.
        /// </summary>
        private void checkBox_model_IK2_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_model_IK2.Checked == true)
            {
                IK2_Module_Mode_Is = true;
                int_model_IK2 = 0x10;
                str_Program_Name_Title = "SP6 Driver";
            }
            else
            {
                IK2_Module_Mode_Is = false;
                int_model_IK2 = 0x00;
            }

            Menu_Status(2);
            Setting_Model_Parameter();
            if (Get_Mouse_Touch == 0)
            {
                nRF_Set_Mouse_or_Touch(0);
            }
            else
            {
                nRF_Set_Mouse_or_Touch(1);
            }
        }

        /// <summary>
        /// Brand A checkbox. It clears the version text, unchecks Lorvolin, and turns lens
        /// correction on or off with the box.
        /// </summary>
        private void checkBox_model_Jaltavel_CheckedChanged(object sender, EventArgs e)
        {
            str_Version_buildate_all = "";
            if (checkBox_model_Jaltavel.Checked == true)
            {
                // Unchecking Lorvolin runs its handler straight away, and that handler clears
                // str_brand and the lens flag. This line must therefore stay before str_brand =
                // "A", or the new brand would be wiped.
                checkBox_model_Lorvolin.Checked = false;
                str_brand = "A";
                int_model_A = 0x20;
                Run_Lens_Distortion_Correction_Is = true;
                str_Program_Name_Title = "SP6 Driver";
            }
            else
            {
                str_brand = "";
                int_model_A = 0x00;
                Run_Lens_Distortion_Correction_Is = false;
            }

            // Unlike the IK2 handler, the parameters are rebuilt first and then the menu is
            // refreshed with case 3.
            Setting_Model_Parameter();
            Menu_Status(3);

            if (Get_Mouse_Touch == 0)
            {
                nRF_Set_Mouse_or_Touch(0);
            }
            else
            {
                nRF_Set_Mouse_or_Touch(1);
            }
        }

        /// <summary>
        /// Brand P checkbox. It behaves like the Jaltavel handler but sets a different program
        /// title, and it is the brand that the Windows 8 touch menu rule in Menu_Status checks.
        /// </summary>
        private void checkBox_model_Lorvolin_CheckedChanged(object sender, EventArgs e)
        {
            str_Version_buildate_all = "";
            if (checkBox_model_Lorvolin.Checked == true)
            {
                // Same order as in the Jaltavel handler: the nested handler clears str_brand, so
                // the uncheck must come before str_brand = "P".
                checkBox_model_Jaltavel.Checked = false;
                str_brand = "P";
                int_model_P = 0x40;
                Run_Lens_Distortion_Correction_Is = true;
                str_Program_Name_Title = "SPDriver6";
            }
            else
            {
                int_model_P = 0x00;
                str_brand = "";
                Run_Lens_Distortion_Correction_Is = false;
            }

            Setting_Model_Parameter();
            Menu_Status(3);

            if (Get_Mouse_Touch == 0)
            {
                nRF_Set_Mouse_or_Touch(0);
            }
            else
            {
                nRF_Set_Mouse_or_Touch(1);
            }
        }

        /// <summary>
        /// Brand WA checkbox. It does not uncheck Jaltavel or Lorvolin. Its checked state also
        /// picks the correction strengths in Setting_Model_Parameter.
        /// </summary>
        private void checkBox_model_WA_CheckedChanged(object sender, EventArgs e)
        {
            str_Version_buildate_all = "";
            if (checkBox_model_WA.Checked == true)
            {
                str_brand = "WA";
                int_model_WA = 0x80;
                Run_Lens_Distortion_Correction_Is = true;
                str_Program_Name_Title = "SP6 Driver";
            }
            else
            {
                int_model_WA = 0x00;
                str_brand = "";
                Run_Lens_Distortion_Correction_Is = false;
            }
            Setting_Model_Parameter();
            Menu_Status(3);

            if (Get_Mouse_Touch == 0)
            {
                nRF_Set_Mouse_or_Touch(0);
            }
            else
            {
                nRF_Set_Mouse_or_Touch(1);
            }
        }

        /// <summary>
        /// Derives model-dependent values from the checkboxes and flags. Every brand and IK2
        /// handler calls it, so it must read the boxes' current state rather than their previous
        /// one.
        /// </summary>
        private void Setting_Model_Parameter()
        {
            str_Version_buildate_all = "";
            // With WA checked, the UpperRright strength is 15 rather than 5. The other two stay at
            // 5 and 15.
            if (checkBox_model_WA.Checked == true)
            {
                correction_parameter = new int[] { 5, 15, 15 };
            }
            else
            {
                correction_parameter = new int[] { 5, 5, 15 };
            }

            // The brand is added only when lens correction is on, not just when a brand box is
            // checked. Example: with str_Version_buildate "B", brand "P" and IK2 checked, the
            // result is "BP IK2". With neither lens correction nor IK2, two spaces are appended.
            if ((Run_Lens_Distortion_Correction_Is == true) && (checkBox_model_IK2.Checked == true))
            {
                str_Version_buildate_all = str_Version_buildate + str_brand + " IK2";
            }
            else if ((Run_Lens_Distortion_Correction_Is == true) && (checkBox_model_IK2.Checked != true))
            {
                str_Version_buildate_all = str_Version_buildate + str_brand;
            }
            else if ((Run_Lens_Distortion_Correction_Is != true) && (checkBox_model_IK2.Checked == true))
            {
                str_Version_buildate_all = str_Version_buildate + " IK2";
            }
            else
            {
                str_Version_buildate_all = str_Version_buildate + "  ";
            }

            ChinaMainland_Military_Use_12Area_Is = false;

            // Tray tooltip: "SPdriver6" for brand P, "SP6 Driver" for any other brand, including
            // the empty one.
            if (str_brand == "P")
            {
                this.notifyIcon1.Text = "SPdriver6";
            }
            else
            {
                this.notifyIcon1.Text = "SP6 Driver";
            }

        }

        /// <summary>
        /// Moves a point outward inside corner regions beyond three reference points. Along each
        /// axis, the fraction of the way from the reference point to the screen edge is computed.
        /// The two fractions are multiplied and scaled by that point's correction_parameter, and
        /// the input comes back unchanged outside all regions.
        /// </summary>
        private PointF Compensation_Distortion(float inX, float inY)
        {
            PointF outXY = new PointF();
            float distX, distY;

            float x = inX;
            float y = inY;
            float delta = 0;

            // Layout 1: the UpperLeft, UpperRright and LowerRight regions lie toward the top-left,
            // top-right and bottom-right screen corners. Example: UpperLeft (100,100), strength 5,
            // input (50,20): distX = 50/100 = 0.5, distY = 80/100 = 0.8, delta = 2, output
            // (48,18).
            if (compensation_first_position == 1)
            {
                if ((inX < compensation_UpperLeft_position_X) && (inY < compensation_UpperLeft_position_Y))
                {
                    distX = Math.Abs(compensation_UpperLeft_position_X - inX) / compensation_UpperLeft_position_X;
                    distY = Math.Abs(compensation_UpperLeft_position_Y - inY) / compensation_UpperLeft_position_Y;
                    delta = distX * distY * correction_parameter[0];
                    x = inX - delta;
                    y = inY - delta;
                }

                // Each block starts again from inX and inY. If regions overlap, the last matching
                // block decides the output.
                if ((inX > compensation_UpperRright_position_X) && (inY < compensation_UpperRright_position_Y))
                {
                    distX = Math.Abs(compensation_UpperRright_position_X - inX) / Math.Abs(screenWidth - compensation_UpperRright_position_X);
                    distY = Math.Abs(compensation_UpperRright_position_Y - inY) / compensation_UpperRright_position_Y;

                    delta = distX * distY * correction_parameter[1];
                    x = inX + delta;
                    y = inY - delta;
                }

                // The LowerRight correction shifts only x; y is kept as given.
                if ((inX > compensation_LowerRight_position_X) && (inY > compensation_LowerRight_position_Y))
                {
                    distX = Math.Abs(compensation_LowerRight_position_X - inX) / Math.Abs(screenWidth - compensation_LowerRight_position_X);
                    distY = Math.Abs(compensation_LowerRight_position_Y - inY) / Math.Abs(screenHeight - compensation_LowerRight_position_Y);
                    delta = distX * distY * correction_parameter[2];
                    x = inX + delta;
                    y = inY;
                }

            }
            else if (compensation_first_position == 2)
            {
                // Layout 2 mirrors layout 1 horizontally: UpperLeft is tested toward the
                // top-right, UpperRright toward the top-left, and LowerRight toward the
                // bottom-left.
                if ((inX > compensation_UpperLeft_position_X) && (inY < compensation_UpperLeft_position_Y))
                {
                    distX = Math.Abs(compensation_UpperLeft_position_X - inX) / Math.Abs(screenWidth - compensation_UpperLeft_position_X);
                    distY = Math.Abs(compensation_UpperLeft_position_Y - inY) / compensation_UpperLeft_position_Y;

                    delta = distX * distY * correction_parameter[0];
                    x = inX + delta;
                    y = inY - delta;
                }

                if ((inX < compensation_UpperRright_position_X) && (inY < compensation_UpperRright_position_Y))
                {
                    distX = Math.Abs(compensation_UpperRright_position_X - inX) / compensation_UpperRright_position_X;
                    distY = Math.Abs(compensation_UpperRright_position_Y - inY) / compensation_UpperRright_position_Y;
                    delta = distX * distY * correction_parameter[1];
                    x = inX - delta;
                    y = inY - delta;
                }

                if ((inX < compensation_LowerRight_position_X) && (inY > compensation_LowerRight_position_Y))
                {
                    distX = Math.Abs(compensation_LowerRight_position_X - inX) / compensation_LowerRight_position_X;
                    distY = Math.Abs(compensation_LowerRight_position_Y - inY) / compensation_LowerRight_position_Y;
                    delta = distX * distY * correction_parameter[2];
                    x = inX - delta;
                    y = inY;
                }

            }
            else if (compensation_first_position == 3)
            {
                // Layout 3 mirrors layout 1 vertically: UpperLeft lies toward the bottom-left,
                // UpperRright toward the bottom-right, and LowerRight toward the top-right.
                if ((inX < compensation_UpperLeft_position_X) && (inY > compensation_UpperLeft_position_Y))
                {
                    distX = Math.Abs(compensation_UpperLeft_position_X - inX) / compensation_UpperLeft_position_X;
                    distY = Math.Abs(compensation_UpperLeft_position_Y - inY) / Math.Abs(screenHeight - compensation_UpperLeft_position_Y);

                    delta = distX * distY * correction_parameter[0];
                    x = inX - delta;
                    y = inY + delta;
                }

                if ((inX > compensation_UpperRright_position_X) && (inY > compensation_UpperRright_position_Y))
                {
                    distX = Math.Abs(compensation_UpperRright_position_X - inX) / Math.Abs(screenWidth - compensation_UpperRright_position_X);
                    distY = Math.Abs(compensation_UpperRright_position_Y - inY) / Math.Abs(screenHeight - compensation_UpperRright_position_Y);

                    delta = distX * distY * correction_parameter[1];
                    x = inX + delta;
                    y = inY + delta;
                }

                if ((inX > compensation_LowerRight_position_X) && (inY < compensation_LowerRight_position_Y))
                {
                    distX = Math.Abs(compensation_LowerRight_position_X - inX) / Math.Abs(screenWidth - compensation_LowerRight_position_X);
                    distY = Math.Abs(compensation_LowerRight_position_Y - inY) / compensation_LowerRight_position_Y;

                    delta = distX * distY * correction_parameter[2];
                    x = inX + delta;
                    y = inY;
                }
            }
            else if (compensation_first_position == 4)
            {
                // Layout 4 is layout 1 turned half way round: UpperLeft lies toward the
                // bottom-right, UpperRright toward the bottom-left, and LowerRight toward the
                // top-left.
                if ((inX > compensation_UpperLeft_position_X) && (inY > compensation_UpperLeft_position_Y))
                {
                    distX = Math.Abs(compensation_UpperLeft_position_X - inX) / Math.Abs(screenWidth - compensation_UpperLeft_position_X);
                    distY = Math.Abs(compensation_UpperLeft_position_Y - inY) / Math.Abs(screenHeight - compensation_UpperLeft_position_Y);

                    delta = distX * distY * correction_parameter[0];
                    x = inX + delta;
                    y = inY + delta;
                }

                if ((inX < compensation_UpperRright_position_X) && (inY > compensation_UpperRright_position_Y))
                {
                    distX = Math.Abs(compensation_UpperRright_position_X - inX) / compensation_UpperRright_position_X;
                    distY = Math.Abs(compensation_UpperRright_position_Y - inY) / Math.Abs(screenHeight - compensation_UpperRright_position_Y);

                    delta = distX * distY * correction_parameter[1];
                    x = inX - delta;
                    y = inY + delta;
                }

                if ((inX < compensation_LowerRight_position_X) && (inY < compensation_LowerRight_position_Y))
                {
                    // Logs on every point that falls in this region, so listBox2 grows with each
                    // such input.
                    listBox2.Items.Insert(0, " compensation_first_position 4th : " + compensation_first_position.ToString());
                    distX = Math.Abs(compensation_LowerRight_position_X - inX) / compensation_LowerRight_position_X;
                    distY = Math.Abs(compensation_LowerRight_position_Y - inY) / compensation_LowerRight_position_Y;
                    delta = distX * distY * correction_parameter[2];
                    x = inX - delta;
                    y = inY;
                }
            }
            else
            {
                // Logs the unexpected value, and the point goes out uncorrected.
                listBox2.Items.Insert(0, " compensation_first_position = ?? " + compensation_first_position.ToString());
            }

            outXY.X = x;
            outXY.Y = y;
            return outXY;
        }
        #endregion

        #region Process
        /// <summary>
        /// Refills listView1 with the name and id of every running process it can still read. Any
        /// process named exactly SPdriver or SPdriver5 is ended and logged, using a case-sensitive
        /// name match.
        /// </summary>
        private void iSystemProcess()
        {
            this.listView1.Items.Clear();

            Process[] pro = Process.GetProcesses();

            foreach (Process p in pro)
            {
                ListViewItem item = new ListViewItem();
                try
                {
                    item.Text = p.ProcessName;
                }
                catch (InvalidOperationException)
                {
                    // The process exited after the listing: it is skipped.
                    continue;
                }
                item.SubItems.Add(p.Id.ToString());

                this.listView1.Items.Add(item);

                if (item.Text == "SPdriver")
                {
                    //杀死进程  
                    // The process is looked up again by id. A process that exited before its
                    // name was read is skipped above; if it exits between that read and this
                    // lookup, GetProcessById throws ArgumentException, and Kill can throw too.
                    Process ps = Process.GetProcessById(p.Id);
                    ps.Kill();
                    // Waits at most 1000 ms; if the process is still alive, the loop goes on
                    // anyway. Close releases only this Process object's handle.
                    ps.WaitForExit(1000);
                    ps.Close();
                    listBox2.Items.Insert(0, "release  :  " + item.Text);
                }

                if (item.Text == "SPdriver5")
                {

                    Process ps = Process.GetProcessById(p.Id);
                    ps.Kill();                    
                    ps.WaitForExit(1000);
                    ps.Close();
                    listBox2.Items.Insert(0, "release  :  " + item.Text);
                }
            }
        }
        #endregion
        #region  unmark
        private bool Platform_Windows8_Is = false;
        private bool Run_Ctrl_XX_Is = false;
        private bool IK2_Module_Mode_Is = false;
        private bool Run_Lens_Distortion_Correction_Is = false;
        private bool Run_Auto_Calibration_Correction_Is = false;

        string str_Program_Name_Title;
        #endregion

        #region Auto calibration
        /// <summary>
        /// Applies fixed pixel offsets to dstX and dstY only when auto correction is on. The
        /// offsets add to the current values, so each extra call moves the points again.
        /// </summary>
        public void AutoCalibration_Lens_Distortion_Correction_P()
        {
            try
            {
                if (Run_Auto_Calibration_Correction_Is == true)
                {
                    #region
                    // Spans are truncated to int before the comparison. Example: srcX {100, 300,
                    // 80, 320} gives 200 and 240, so the first branch runs.
                    int x0 = (int)Math.Abs(srcX[0] - srcX[1]);
                    int x1 = (int)Math.Abs(srcX[2] - srcX[3]);

                    // The narrower pair gets both x and y offsets and the other pair gets x only.
                    // Equal spans take the else branch.
                    if (x0 < x1)
                    {
                        // Offsets are chosen by which point of the narrower pair has the smaller
                        // x. Example above: 100 < 300, so dstX[0] += 9, dstY[0] += 10, dstX[1] -=
                        // 12, dstY[1] += 12, dstX[2] += 4 and dstX[3] -= 8.
                        if (srcX[0] < srcX[1])
                        {
                            dstX[0] = dstX[0] + 9;
                            dstY[0] = dstY[0] + 10;
                            dstX[1] = dstX[1] - 12;
                            dstY[1] = dstY[1] + 12;

                            dstX[2] = dstX[2] + 4;
                            dstX[3] = dstX[3] - 8;
                        }
                        else
                        {
                            dstX[0] = dstX[0] + 12;
                            dstY[0] = dstY[0] + 12;
                            dstX[1] = dstX[1] - 8;
                            dstY[1] = dstY[1] + 10;

                            dstX[2] = dstX[2] + 6;
                            dstX[3] = dstX[3] - 4;
                        }
                    }
                    else
                    {
                        if (srcX[2] < srcX[3])
                        {
                            dstX[0] = dstX[0] + 4;
                            dstX[1] = dstX[1] - 8;
                            dstX[2] = dstX[2] + 5;
                            dstY[2] = dstY[2] - 9;
                            dstX[3] = dstX[3] - 12;
                            dstY[3] = dstY[3] - 12;
                        }
                        else
                        {
                            dstX[0] = dstX[0] + 7;
                            dstX[1] = dstX[1] - 5;
                            dstX[2] = dstX[2] + 10;
                            dstY[2] = dstY[2] - 11;
                            dstX[3] = dstX[3] - 8;
                            dstY[3] = dstY[3] - 10;
                        }
                    }
                    #endregion
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer container only for an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Holds designer-created components such as notifyIcon1; null when none were added, which
        /// Dispose checks.
        /// </summary>
        private IContainer components;
        private NotifyIcon notifyIcon1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem Menu_Exit;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem Menu_About;
        private ListBox listBox2;
        private ToolStripMenuItem Menu_PreWindow;
        private ToolStripMenuItem Menu_PreviewPosition;
        private CheckBox checkBox_model_Jaltavel;
        private ToolStripMenuItem Menu_Calibration_Extend;
        private ToolStripMenuItem Menu_PreviewPosition_Extend;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem Menu_Calibration_Extend_ESC;
        private ToolStripMenuItem Menu_PreviewPosition_Extend_ESC;
        private ToolStripMenuItem Menu_Setting;
        private ToolStripMenuItem Menu_Setting_Mouse;
        private ToolStripMenuItem Menu_Setting_Touch;
        private CheckBox checkBox_model_IK2;
        private CheckBox checkBox_model_Lorvolin;
        private ToolStripMenuItem Menu_Calibration_Mode;
        private ToolStripMenuItem Menu_Calibration;
        private ListView listView1;
        private CheckBox checkBox_model_WA;

    }
}
