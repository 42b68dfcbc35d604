/*
 * Drives a device's preview window and calibration upload over a HID handle, as part of the SP6
 * form. Preview handlers open a PreviewForm, and a timer then repeatedly reads 80 reports into an
 * 80×60 grayscale frame that replaces the picture box image. Small command senders and the
 * calibration routine each build zero-padded output reports of
 * OpenCapabilities.OutputReportByteLength bytes and write them to OpenHIDHandle. Shared state
 * includes previewDialog, OpenHIDHandle, OpenCapabilities, nRF_Retrieve_Buffer and
 * Calibration_StoreIndex. Every handler catches and rethrows, so exceptions still reach the caller
 * or the Windows Forms event dispatcher.
 */
using System;
using System.Windows.Forms;
using System.Management;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using Microsoft.Win32;

namespace SP3connector
{ 
    public partial class SP6:Form
    {
        /// <summary>
        /// Returns a bold copy of the font at the requested size, or the argument itself when it is
        /// null or already that size.
        /// </summary>
        public static System.Drawing.Font ChangeFontSize(Font font, float fontSize)
        {
            try
            {
                if (font != null)
                {
                    float size = font.Size;
                    if (size != fontSize)
                    {
                        // The style is always set to Bold, whatever the original style was; name,
                        // unit, charset and vertical flag are carried over. The original font is
                        // not disposed here, so the caller may end up holding both objects.
                        font = new Font(font.Name, fontSize, FontStyle.Bold, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
                    }
                }
                // Callers cannot assume a new instance: for a 12pt font and fontSize 12 the same
                // object comes back, and it may keep a non-bold style.
                return font;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Opens a new non-modal preview window and wires its buttons and close event back to
        /// handlers in this form; the previewDialog field is replaced on each click.
        /// </summary>
        private void PreviewWindow_Click(object sender, EventArgs e)
        {
            try
            {
                Menu_Status(1);
                // The tray menu stays disabled while the preview is open. It is turned back on by
                // previewDialog_FormClosed, the Exit button handler or btn_OK_Click.
                notifyIcon1.ContextMenuStrip.Enabled = false;
                previewDialog = new PreviewForm();
                previewDialog.richTextBox_Warrning.Visible = true;
                // The dialog's Msg_Detect control acts as its OK button here; all three
                // subscriptions go to the new instance only.
                previewDialog.Msg_Detect.Click += new System.EventHandler(this.previewform_btn_OK_Click);
                previewDialog.btn_Exit.Click += new System.EventHandler(this.previewform_btn_Exit_Click);
                previewDialog.FormClosed += new FormClosedEventHandler(this.previewDialog_FormClosed);
                // Show returns at once, so this handler ends while the preview stays open.
                previewDialog.Show();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Leaves preview mode by clearing the three preview flags, closing and disposing the
        /// dialog, and then running the reload handler.
        /// </summary>
        private void previewform_btn_OK_Click(object sender, EventArgs e)
        {
            try
            {
                previewDialog.pictureBox1.Refresh();
                // The flags are cleared before Close, so any code that checks them during the
                // close sees preview mode already off.
                nRF_Preview_CmosArea_Mode_Is = false;
                nRF_Canvas_Mode_Is = false;
                PreviewWindow_StrayLight_notification_Is = false;
                System.Threading.Thread.Sleep(50);
                // Close raises FormClosed, which runs previewDialog_FormClosed. That handler stops
                // imagetimer and re-enables the tray menu before Dispose and the reload run.
                previewDialog.Close();
                previewDialog.Dispose();
                // Called with null sender and args, so btn_reload_Click must not depend on either.
                btn_reload_Click(null, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// On each tick, re-runs device listing, switches the device with nRF_Switched_Mode(3),
        /// then reads and shows one frame.
        /// </summary>
        private void imagetimer_Tick(object sender, EventArgs e)
        {
            try
            {
                ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);
                nRF_Switched_Mode(3);
                // LoadShrunkImage keeps reading until it has a full frame or a read fails, so each
                // tick lasts at least that long.
                LoadShrunkImage();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs whenever the preview closes, by either button or otherwise, and undoes what
        /// PreviewWindow_Click set up.
        /// </summary>
        private void previewDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                notifyIcon1.ContextMenuStrip.Enabled = true;
                previewDialog.Close();
                // Stopping the timer here prevents a later tick from calling LoadShrunkImage
                // against the closed dialog's picture box.
                imagetimer.Enabled = false;
                imagetimer.Stop();
                notifyIcon1.ContextMenuStrip.Enabled = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same teardown as the OK handler, except that the tray menu is re-enabled directly and
        /// the application exit handler runs instead of a reload.
        /// </summary>
        private void previewform_btn_Exit_Click(object sender, EventArgs e)
        {
            try
            {
                previewDialog.pictureBox1.Refresh();
                System.Threading.Thread.Sleep(50);
                nRF_Preview_CmosArea_Mode_Is = false;
                nRF_Canvas_Mode_Is = false;
                PreviewWindow_StrayLight_notification_Is = false;
                notifyIcon1.ContextMenuStrip.Enabled = true;
                previewDialog.Close();
                previewDialog.Dispose();
                // Called with null arguments, so Menu_Exit_Click must not use them.
                Menu_Exit_Click(null, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Only re-enables the tray menu; it is internal so other forms in the assembly can
        /// subscribe it.
        /// </summary>
        internal void btn_OK_Click(object sender, EventArgs e)
        {
            notifyIcon1.ContextMenuStrip.Enabled = true;
        }
        /// <summary>
        /// Draws a 710×440 frame with a marker at the given point and swaps it into the preview's
        /// picture box.
        /// </summary>
        public void previewDialog_CmosArea_Detect(float cmosX, float cmosY)
        {
            try
            {
                Bitmap frontendBitmap1 = new Bitmap(710, 440, PixelFormat.Format32bppArgb);

                Graphics frontendGraphics = Graphics.FromImage(frontendBitmap1);

                Pen p1 = new Pen(System.Drawing.Color.FromArgb(64, 64, 64), 5);
                SolidBrush sb = new SolidBrush(Color.Black);
                Pen p2 = new Pen(Color.FromArgb(255, 255, 255), 5);
                // The black fill covers 706×436 starting at (1,1), which sits just inside the gray
                // border drawn next.
                frontendGraphics.FillRectangle(sb, 1, 1, 710 - 4, 440 - 4);
                frontendGraphics.DrawRectangle(p1, 1, 1, 710 - 3, 440 - 3);
                // The coordinates are truncated toward zero (120.8 becomes 120). A 3×3 rectangle
                // drawn with a 5-pixel pen shows as a white square about 8 pixels across. Points
                // outside the bitmap are clipped.
                frontendGraphics.DrawRectangle(p2, (int)cmosX, (int)cmosY, 3, 3);
                frontendGraphics.Dispose();
                p1.Dispose();
                p2.Dispose();
                sb.Dispose();

                // The old image is disposed only after the picture box holds the new one, so the
                // control never paints a disposed bitmap.
                Image oldImage = previewDialog.pictureBox1.Image;
                previewDialog.pictureBox1.Image = frontendBitmap1;
                previewDialog.pictureBox1.Refresh();
                if (oldImage != null) oldImage.Dispose();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds one 80×60 grayscale frame from 64-byte input reports, then replaces the preview
        /// image. On a failed read it returns without touching the picture box.
        /// </summary>
        private void LoadShrunkImage()
        {

            int bytesRead = 0;
            byte[] inputReport = new byte[64];


            int m = 0;
            int n = 0;

            int pixelX;
            int pixelY;
            pixelX = 0;
            // Rows are filled from y=59 upward; the flip at the end brings the first received row
            // to the top.
            pixelY = 59;

            const int WIDTH = 80, HEIGHT = 60;
            // One extra column and one extra row leave room for the 2×2 block written at x=79 or
            // y=59.
            Bitmap shrunkImage = new Bitmap(WIDTH + 1, HEIGHT + 1, PixelFormat.Format32bppArgb);

            Win32Api.OVERLAPPED overlap = default(Win32Api.OVERLAPPED);
            overlap.Offset = 0;
            overlap.OffsetHigh = 0;

            // m advances only on reports that carry pixel data, so the loop ends after exactly 80
            // such reports; 80 reports × 60 pixels = 4800 = 80×60.
            for (m = 0; m < WIDTH; )
            {
                // A synchronous ReadFile of one 64-byte input report into inputReport. Stale bytes
                // stay in the buffer if fewer bytes are read; a failed read ends the frame.
                if (!Win32Api.ReadFile(OpenHIDHandle, inputReport, 64, out bytesRead, ref overlap))
                {
                    shrunkImage.Dispose();
                    return;
                }

                // Reports whose first byte is not 4 are skipped without being counted, and reading
                // continues.
                if (inputReport[0] == 4)
                {
                    m++;
                    // Bytes 1 to 60 are intensities; each is used for red, green and blue, giving
                    // gray at full alpha.
                    for (n = 1; n <= 60; n++)
                    {
                        Color pixelColor = Color.FromArgb(255, inputReport[n], inputReport[n], inputReport[n]);
                        // Later writes overwrite most of each 2×2 block. Within a row, column c
                        // ends up holding pixel c, and column 80 repeats column 79. Because lower
                        // rows are written later, bitmap row k ends up with the data written at
                        // pixelY k−1: row 60 holds the pixelY-59 data, and rows 0 and 1 both hold
                        // the pixelY-0 data.
                        shrunkImage.SetPixel(pixelX, pixelY, pixelColor);
                        shrunkImage.SetPixel(pixelX + 1, pixelY, pixelColor);
                        shrunkImage.SetPixel(pixelX, pixelY + 1, pixelColor);
                        shrunkImage.SetPixel(pixelX + 1, pixelY + 1, pixelColor);
                        pixelX++;
                        // Every 80 pixels the row is complete, so x wraps to 0 and y moves up one
                        // row. Sixty pixels per report means a row spans one and a third reports.
                        if (pixelX == WIDTH)
                        {

                            pixelX = 0;
                            pixelY--;

                        }

                    }
                }

            }
            // Rotating 180° and flipping on X together amount to a vertical flip.
            shrunkImage.RotateFlip(RotateFlipType.Rotate180FlipX);
            Image oldImage = previewDialog.pictureBox1.Image;
            previewDialog.pictureBox1.Image = shrunkImage;
            previewDialog.pictureBox1.Refresh();
            if (oldImage != null) oldImage.Dispose();
        }
        /// <summary>
        /// Adds the WS_EX_NOACTIVATE extended style and the CP_NOCLOSE_BUTTON class style to this
        /// form's window. These apply when the handle is created, so they cannot be changed later
        /// through this property alone.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_NOACTIVATE;
                cp.ClassStyle = cp.ClassStyle | CP_NOCLOSE_BUTTON;
                return cp;
            }
        }
        /// <summary>
        /// Stops the device, waits one second, then runs the normal exit handler.
        /// </summary>
        private void bn_nRF_Quit_Click(object sender, EventArgs e)
        {
            try
            {
                nRF_Stop();
                // The one-second pause separates nRF_Stop from the exit path.
                System.Threading.Thread.Sleep(1000);
                Menu_Exit_Click(null, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the low byte of a coordinate, and callers pair it with (Byte)(value / 256) for
        /// the high byte. For 700, 700 % 256 = 188, and (Byte)(700 / 256) truncates 2.73 to 2, so
        /// 188 + 2×256 = 700. Fractions are dropped: 300.7 gives 44.
        /// </summary>
        private Byte LSB_Axis(Single LSB_value)
        {
            try
            {
                // A single % already brings the value below 256, so the loop body runs at most
                // once for non-negative input.
                while (LSB_value >= 256)
                {
                    LSB_value %= 256;
                }
                return (Byte)LSB_value;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends a fixed seven-byte command with the caller's index in byte 2. Nothing is sent when
        /// VID_List is empty.
        /// </summary>
        private void nRF_Hello(byte Hello_Index)
        {
            try
            {
                if (VID_List.Items.Count > 0)
                {
                    this.VID_List.SelectedIndex = 0;
                    // Each sender selects the first VID entry and calls ListForHidDevice before it
                    // uses OpenHIDHandle and OpenCapabilities.
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);
                    UInt32 byteswritten = 0;
                    byte[] HID_Data = { 0, 0x48, 0x00, 0x65, 0x6c, 0x6c, 0x6f };
                    // Byte 2 of the fixed pattern is replaced by the caller's index. The array is
                    // padded with zeros to the device's report length, the length written.
                    HID_Data[2] = Hello_Index;
                    Array.Resize(ref HID_Data, OpenCapabilities.OutputReportByteLength);
                    Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends a report that is all zeros except byte 1. Nothing is sent when VID_List is empty.
        /// </summary>
        private void nRF_Said_No()
        {
            try
            {

                if (VID_List.Items.Count > 0)
                {
                    this.VID_List.SelectedIndex = 0;
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);

                    UInt32 byteswritten = 0;
                    // The new array is already zero-filled. The loop below writes up to index 15,
                    // so the report length must be at least 16 or the loop throws.
                    byte[] HID_Data = new byte[OpenCapabilities.OutputReportByteLength];

                    for (int n = 2; n <= 15; n++)
                        HID_Data[n] = 0;
                    HID_Data[0] = 0;
                    HID_Data[1] = 0x43;
                    Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends a fixed pattern padded with zeros. Nothing is sent when VID_List is empty.
        /// </summary>
        private void nRF_K()
        {
            try
            {
                if (VID_List.Items.Count > 0)
                {
                    this.VID_List.SelectedIndex = 0;
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);
                    UInt32 byteswritten = 0;
                    // The 7-byte pattern is padded with zeros to OutputReportByteLength, the
                    // length written.
                    byte[] HID_Data = { 0, 0x4b, 0x4b, 0x4b, 0x4b, 0x4b, 0x4b };
                    Array.Resize(ref HID_Data, OpenCapabilities.OutputReportByteLength);
                    Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same shape as nRF_Hello but with a different fixed pattern; the index still goes in byte
        /// 2.
        /// </summary>
        private void nRF_hello_Extend(byte Hello_Ext_Index)
        {
            try
            {
                if (VID_List.Items.Count > 0)
                {
                    this.VID_List.SelectedIndex = 0;
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);
                    UInt32 byteswritten = 0;
                    byte[] HID_Data = { 0, 0x68, 0x00, 0x45, 0x4c, 0x4c, 0x4f };
                    HID_Data[2] = Hello_Ext_Index;
                    Array.Resize(ref HID_Data, OpenCapabilities.OutputReportByteLength);
                    Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Uploads calibration corners from nRF_Retrieve_Buffer to the device and builds the warp
        /// mappings, stepping through Calibration_StoreIndex 0, 1 and 2. The checks are separate
        /// ifs rather than else-ifs, so a call entered at 0 runs all three stages in one pass.
        /// </summary>
        private void nRF_SetCalibrationData()
        {
            try
            {
                // The modal notice appears only when the method is entered with the index already
                // at 2, which is never the case in the same pass that reached 2.
                if (Calibration_StoreIndex == 2)
                {
                    DetectInterfereForm warning;
                    warning = new DetectInterfereForm();
                    warning.Text = "Calibration...";
                    warning.timer1.Interval = 500;
                    warning.Width = 200;
                    warning.Label_Warning.Text = Msg_CalibrationFinish;
                    warning.Label_Warning.Location = new Point((warning.Width - warning.Label_Warning.Width) / 2, warning.Height / 3);
                    warning.ShowDialog();
                    warning.Dispose();
                }
                // Extension_Screen runs before the device is listed, whenever an extension screen
                // is detected.
                if (Extension_Screen_Detect() == true)
                {
                    Extension_Screen();
                }
                if (VID_List.Items.Count > 0)
                {
                    this.VID_List.SelectedIndex = 0;
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);
                    UInt32 byteswritten = 0;
                    // One zero-filled buffer is reused for every report below, so bytes that a
                    // later report does not set keep the earlier report's values.
                    byte[] HID_Data = new byte[OpenCapabilities.OutputReportByteLength];
                    // Stage 0 loads the corners from the retrieve buffer and, when an extension
                    // screen exists, also sends that screen's data.
                    if (Calibration_StoreIndex == 0)
                    {

                        progressBar1.Value = 14;
                        // The label shows five times the bar value, so 14 reads "70%" and 20 reads
                        // "100%".
                        label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                        listBox2.Items.Insert(0, "Calibration_StoreIndex : " + Calibration_StoreIndex.ToString());

                        // Each coordinate is a little-endian 16-bit pair: bytes 0x20 and 0x03 give
                        // 32 + 3×256 = 800. Bytes 112–127 hold the four source corners and bytes
                        // 128–143 the four destination corners.
                        srcX[0] = nRF_Retrieve_Buffer[112 + 0] + nRF_Retrieve_Buffer[113 + 0] * 256;
                        srcY[0] = nRF_Retrieve_Buffer[114 + 0] + nRF_Retrieve_Buffer[115 + 0] * 256;

                        srcX[1] = nRF_Retrieve_Buffer[116 + 0] + nRF_Retrieve_Buffer[117 + 0] * 256;
                        srcY[1] = nRF_Retrieve_Buffer[118 + 0] + nRF_Retrieve_Buffer[119 + 0] * 256;

                        srcX[2] = nRF_Retrieve_Buffer[120 + 0] + nRF_Retrieve_Buffer[121 + 0] * 256;
                        srcY[2] = nRF_Retrieve_Buffer[122 + 0] + nRF_Retrieve_Buffer[123 + 0] * 256;

                        srcX[3] = nRF_Retrieve_Buffer[124 + 0] + nRF_Retrieve_Buffer[125 + 0] * 256;
                        srcY[3] = nRF_Retrieve_Buffer[126 + 0] + nRF_Retrieve_Buffer[127 + 0] * 256;


                        dstX[0] = nRF_Retrieve_Buffer[128 + 0] + nRF_Retrieve_Buffer[129 + 0] * 256;
                        dstY[0] = nRF_Retrieve_Buffer[130 + 0] + nRF_Retrieve_Buffer[131 + 0] * 256;

                        dstX[1] = nRF_Retrieve_Buffer[132 + 0] + nRF_Retrieve_Buffer[133 + 0] * 256;
                        dstY[1] = nRF_Retrieve_Buffer[134 + 0] + nRF_Retrieve_Buffer[135 + 0] * 256;

                        dstX[2] = nRF_Retrieve_Buffer[136 + 0] + nRF_Retrieve_Buffer[137 + 0] * 256;
                        dstY[2] = nRF_Retrieve_Buffer[138 + 0] + nRF_Retrieve_Buffer[139 + 0] * 256;

                        dstX[3] = nRF_Retrieve_Buffer[140 + 0] + nRF_Retrieve_Buffer[141 + 0] * 256;
                        dstY[3] = nRF_Retrieve_Buffer[142 + 0] + nRF_Retrieve_Buffer[143 + 0] * 256;

                        // Byte 176 holds the main screen ID. Stage 2 uses it to choose the
                        // extended ID.
                        DualScreen_ID_Main = nRF_Retrieve_Buffer[176];


                        // The extension corners come from bytes 144–175 in the same layout, and
                        // the IDs from bytes 176 and 177.
                        if (Extension_Screen_Detect() == true)
                        {
                            srcX_Extend[0] = nRF_Retrieve_Buffer[144 + 0] + nRF_Retrieve_Buffer[145 + 0] * 256;
                            srcY_Extend[0] = nRF_Retrieve_Buffer[146 + 0] + nRF_Retrieve_Buffer[147 + 0] * 256;

                            srcX_Extend[1] = nRF_Retrieve_Buffer[148 + 0] + nRF_Retrieve_Buffer[149 + 0] * 256;
                            srcY_Extend[1] = nRF_Retrieve_Buffer[150 + 0] + nRF_Retrieve_Buffer[151 + 0] * 256;

                            srcX_Extend[2] = nRF_Retrieve_Buffer[152 + 0] + nRF_Retrieve_Buffer[153 + 0] * 256;
                            srcY_Extend[2] = nRF_Retrieve_Buffer[154 + 0] + nRF_Retrieve_Buffer[155 + 0] * 256;

                            srcX_Extend[3] = nRF_Retrieve_Buffer[156 + 0] + nRF_Retrieve_Buffer[157 + 0] * 256;
                            srcY_Extend[3] = nRF_Retrieve_Buffer[158 + 0] + nRF_Retrieve_Buffer[159 + 0] * 256;


                            dstX_Extend[0] = nRF_Retrieve_Buffer[160 + 0] + nRF_Retrieve_Buffer[161 + 0] * 256;
                            dstY_Extend[0] = nRF_Retrieve_Buffer[162 + 0] + nRF_Retrieve_Buffer[163 + 0] * 256;

                            dstX_Extend[1] = nRF_Retrieve_Buffer[164 + 0] + nRF_Retrieve_Buffer[165 + 0] * 256;
                            dstY_Extend[1] = nRF_Retrieve_Buffer[166 + 0] + nRF_Retrieve_Buffer[167 + 0] * 256;

                            dstX_Extend[2] = nRF_Retrieve_Buffer[168 + 0] + nRF_Retrieve_Buffer[169 + 0] * 256;
                            dstY_Extend[2] = nRF_Retrieve_Buffer[170 + 0] + nRF_Retrieve_Buffer[171 + 0] * 256;

                            dstX_Extend[3] = nRF_Retrieve_Buffer[172 + 0] + nRF_Retrieve_Buffer[173 + 0] * 256;
                            dstY_Extend[3] = nRF_Retrieve_Buffer[174 + 0] + nRF_Retrieve_Buffer[175 + 0] * 256;

                            DualScreen_ID_Main = nRF_Retrieve_Buffer[176];
                            DualScreen_ID_Extended = nRF_Retrieve_Buffer[177];

                            // A 33-byte report carries all four source corners at once; any other
                            // length uses three reports with a sub-index in byte 2.
                            if (OpenCapabilities.OutputReportByteLength == 33)
                            {
                                for (int n = 0; n <= 15; n++)
                                    HID_Data[n + 2] = nRF_Retrieve_Buffer[144 + n];
                                HID_Data[0] = 0;
                                HID_Data[1] = 0x63;
                                HID_Data[18] = (Byte)DualScreen_ID_Extended;
                                HID_Data[22] = (Byte)DualScreen_ID_Extended;
                                Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                            }
                            else
                            {
                                // The first report carries corners 0 and 1 as low/high pairs at
                                // bytes 3–10 and sub-index 0.
                                HID_Data[0 + 3] = LSB_Axis(srcX_Extend[0]);
                                HID_Data[1 + 3] = (Byte)(srcX_Extend[0] / 256);
                                HID_Data[2 + 3] = LSB_Axis(srcY_Extend[0]);
                                HID_Data[3 + 3] = (Byte)(srcY_Extend[0] / 256);

                                HID_Data[4 + 3] = LSB_Axis(srcX_Extend[1]);
                                HID_Data[5 + 3] = (Byte)(srcX_Extend[1] / 256);
                                HID_Data[6 + 3] = LSB_Axis(srcY_Extend[1]);
                                HID_Data[7 + 3] = (Byte)(srcY_Extend[1] / 256);

                                HID_Data[0] = 0;
                                HID_Data[1] = 0x63;
                                HID_Data[2] = 0;
                                Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                                listBox2.Items.Insert(0, "Main : c 0");

                                HID_Data[0 + 3] = LSB_Axis(srcX_Extend[2]);
                                HID_Data[1 + 3] = (Byte)(srcX_Extend[2] / 256);
                                HID_Data[2 + 3] = LSB_Axis(srcY_Extend[2]);
                                HID_Data[3 + 3] = (Byte)(srcY_Extend[2] / 256);

                                HID_Data[4 + 3] = LSB_Axis(srcX_Extend[3]);
                                HID_Data[5 + 3] = (Byte)(srcX_Extend[3] / 256);
                                HID_Data[6 + 3] = LSB_Axis(srcY_Extend[3]);
                                HID_Data[7 + 3] = (Byte)(srcY_Extend[3] / 256);

                                HID_Data[0] = 0;
                                HID_Data[1] = 0x63;
                                // The second report carries corners 2 and 3 under sub-index 1.
                                HID_Data[2] = 1;
                                Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                                listBox2.Items.Insert(0, "Main : c 1");

                                HID_Data[0] = 0;
                                HID_Data[1] = 0x63;
                                HID_Data[2] = 2;
                                // The third report, sub-index 2, carries the extended screen ID at
                                // byte 3. Bytes 4–10 still hold the second report's values.
                                HID_Data[3] = (Byte)DualScreen_ID_Extended;
                                Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                                listBox2.Items.Insert(0, "Main : c 2");
                            }

                            // warper_extend gets the extension's destination and source corners
                            // before computeWarp, which runs only after both are set.
                            warper_extend.setDestination(
                            dstX_Extend[0], dstY_Extend[0],
                            dstX_Extend[1], dstY_Extend[1],
                            dstX_Extend[2], dstY_Extend[2],
                            dstX_Extend[3], dstY_Extend[3]);

                            warper_extend.setSource(
                                srcX_Extend[0], srcY_Extend[0],
                                srcX_Extend[1], srcY_Extend[1],
                                srcX_Extend[2], srcY_Extend[2],
                                srcX_Extend[3], srcY_Extend[3]);

                            warper_extend.computeWarp();
                            this.UpdateTrackingUtilization_Extend();
                            System.Threading.Thread.Sleep(1000);
                        }
                        // Setting 1 here lets the next if run stage 1 in the same call.
                        Calibration_StoreIndex = 1;
                        listBox2.Items.Insert(0, "Calibration_StoreIndex : Main " + Calibration_StoreIndex.ToString());
                    }
                    // Stage 1 marks the calibration status, resets smoothingBufferIndex and shows
                    // StoreForm without waiting for it.
                    if (Calibration_StoreIndex == 1)
                    {
                        progressBar1.Value = 15;
                        label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                        this.Set_Calibration_Status(1);
                        smoothingBufferIndex = 0;
                        StoreForm store = new StoreForm();
                        store.Show();
                        Calibration_StoreIndex = 2;
                        listBox2.Items.Insert(0, "Calibration_StoreIndex : Main " + Calibration_StoreIndex.ToString());

                    }
                    // Stage 2 sends the main screen's source corners, writes the corners back into
                    // the retrieve buffer and rebuilds the main warp.
                    if (Calibration_StoreIndex == 2)
                    {
                        progressBar1.Value = 16;
                        label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";

                        // The extended ID is always the other value of the pair 4 and 5: a main ID
                        // of 5 gives 4, and any other main ID gives 5.
                        if (DualScreen_ID_Main == 5)
                        {
                            DualScreen_ID_Extended = 4;
                        }
                        else
                        {
                            DualScreen_ID_Extended = 5;
                        }

                        // The layout matches the extension's 33-byte report, but each byte is
                        // encoded here from srcX/srcY instead of copied.
                        if (OpenCapabilities.OutputReportByteLength == 33)
                        {
                            HID_Data[0 + 2] = LSB_Axis(srcX[0]);
                            HID_Data[1 + 2] = (Byte)(srcX[0] / 256);
                            HID_Data[2 + 2] = LSB_Axis(srcY[0]);
                            HID_Data[3 + 2] = (Byte)(srcY[0] / 256);

                            HID_Data[4 + 2] = LSB_Axis(srcX[1]);
                            HID_Data[5 + 2] = (Byte)(srcX[1] / 256);
                            HID_Data[6 + 2] = LSB_Axis(srcY[1]);
                            HID_Data[7 + 2] = (Byte)(srcY[1] / 256);

                            HID_Data[8 + 2] = LSB_Axis(srcX[2]);
                            HID_Data[9 + 2] = (Byte)(srcX[2] / 256);
                            HID_Data[10 + 2] = LSB_Axis(srcY[2]);
                            HID_Data[11 + 2] = (Byte)(srcY[2] / 256);

                            HID_Data[12 + 2] = LSB_Axis(srcX[3]);
                            HID_Data[13 + 2] = (Byte)(srcX[3] / 256);
                            HID_Data[14 + 2] = LSB_Axis(srcY[3]);
                            HID_Data[15 + 2] = (Byte)(srcY[3] / 256);


                            // The main ID goes to byte 18 and byte 22, the same two positions the
                            // extension report uses.
                            HID_Data[0 + 16 + 2] = (Byte)DualScreen_ID_Main; // screen id
                            HID_Data[4 + 16 + 2] = (Byte)DualScreen_ID_Main; // screen id
                            HID_Data[0] = 0;
                            HID_Data[1] = 0x43;
                            Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                            listBox2.Items.Insert(0, "Main : C");
                        }
                        else
                        {
                            // The three-report form matches the extension upload: corners 0–1,
                            // then corners 2–3, then the ID report, with the progress bar
                            // advancing after each write.
                            HID_Data[0 + 3] = LSB_Axis(srcX[0]);
                            HID_Data[1 + 3] = (Byte)(srcX[0] / 256);
                            HID_Data[2 + 3] = LSB_Axis(srcY[0]);
                            HID_Data[3 + 3] = (Byte)(srcY[0] / 256);

                            HID_Data[4 + 3] = LSB_Axis(srcX[1]);
                            HID_Data[5 + 3] = (Byte)(srcX[1] / 256);
                            HID_Data[6 + 3] = LSB_Axis(srcY[1]);
                            HID_Data[7 + 3] = (Byte)(srcY[1] / 256);

                            HID_Data[0] = 0;
                            HID_Data[1] = 0x43;
                            HID_Data[2] = 0;
                            Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                            listBox2.Items.Insert(0, "Main : C 0");
                            progressBar1.Value = 17;
                            label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";

                            HID_Data[0 + 3] = LSB_Axis(srcX[2]);
                            HID_Data[1 + 3] = (Byte)(srcX[2] / 256);
                            HID_Data[2 + 3] = LSB_Axis(srcY[2]);
                            HID_Data[3 + 3] = (Byte)(srcY[2] / 256);

                            HID_Data[4 + 3] = LSB_Axis(srcX[3]);
                            HID_Data[5 + 3] = (Byte)(srcX[3] / 256);
                            HID_Data[6 + 3] = LSB_Axis(srcY[3]);
                            HID_Data[7 + 3] = (Byte)(srcY[3] / 256);

                            HID_Data[0] = 0;
                            HID_Data[1] = 0x43;
                            HID_Data[2] = 1;
                            Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                            listBox2.Items.Insert(0, "Main : C 1");
                            progressBar1.Value = 18;
                            label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";

                            HID_Data[0] = 0;
                            HID_Data[1] = 0x43;
                            HID_Data[2] = 2;
                            HID_Data[3] = (Byte)DualScreen_ID_Main;
                            // The ID report also carries Run_Calibration_Or_AutoC_Data at byte 4.
                            HID_Data[4] = Run_Calibration_Or_AutoC_Data;
                            Win32Api.WriteFile(OpenHIDHandle, HID_Data, OpenCapabilities.OutputReportByteLength, out byteswritten, IntPtr.Zero);
                            listBox2.Items.Insert(0, "Main : C 2");
                            progressBar1.Value = 19;
                            label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                        }

                        // The corners are written back in the same little-endian layout they were
                        // read from, so a later stage 0 decodes the same values. This holds only
                        // when the values fit in 16 bits.
                        nRF_Retrieve_Buffer[112 + 0] = LSB_Axis(srcX[0]);
                        nRF_Retrieve_Buffer[113 + 0] = (Byte)(srcX[0] / 256);
                        nRF_Retrieve_Buffer[114 + 0] = LSB_Axis(srcY[0]);
                        nRF_Retrieve_Buffer[115 + 0] = (Byte)(srcY[0] / 256);

                        nRF_Retrieve_Buffer[116 + 0] = LSB_Axis(srcX[1]);
                        nRF_Retrieve_Buffer[117 + 0] = (Byte)(srcX[1] / 256);
                        nRF_Retrieve_Buffer[118 + 0] = LSB_Axis(srcY[1]);
                        nRF_Retrieve_Buffer[119 + 0] = (Byte)(srcY[1] / 256);

                        nRF_Retrieve_Buffer[120 + 0] = LSB_Axis(srcX[2]);
                        nRF_Retrieve_Buffer[121 + 0] = (Byte)(srcX[2] / 256);
                        nRF_Retrieve_Buffer[122 + 0] = LSB_Axis(srcY[2]);
                        nRF_Retrieve_Buffer[123 + 0] = (Byte)(srcY[2] / 256);

                        nRF_Retrieve_Buffer[124 + 0] = LSB_Axis(srcX[3]);
                        nRF_Retrieve_Buffer[125 + 0] = (Byte)(srcX[3] / 256);
                        nRF_Retrieve_Buffer[126 + 0] = LSB_Axis(srcY[3]);
                        nRF_Retrieve_Buffer[127 + 0] = (Byte)(srcY[3] / 256);

                        nRF_Retrieve_Buffer[128 + 0] = LSB_Axis(dstX[0]);
                        nRF_Retrieve_Buffer[129 + 0] = (Byte)(dstX[0] / 256);
                        nRF_Retrieve_Buffer[130 + 0] = LSB_Axis(dstY[0]);
                        nRF_Retrieve_Buffer[131 + 0] = (Byte)(dstY[0] / 256);

                        nRF_Retrieve_Buffer[132 + 0] = LSB_Axis(dstX[1]);
                        nRF_Retrieve_Buffer[133 + 0] = (Byte)(dstX[1] / 256);
                        nRF_Retrieve_Buffer[134 + 0] = LSB_Axis(dstY[1]);
                        nRF_Retrieve_Buffer[135 + 0] = (Byte)(dstY[1] / 256);

                        nRF_Retrieve_Buffer[136 + 0] = LSB_Axis(dstX[2]);
                        nRF_Retrieve_Buffer[137 + 0] = (Byte)(dstX[2] / 256);
                        nRF_Retrieve_Buffer[138 + 0] = LSB_Axis(dstY[2]);
                        nRF_Retrieve_Buffer[139 + 0] = (Byte)(dstY[2] / 256);

                        nRF_Retrieve_Buffer[140 + 0] = LSB_Axis(dstX[3]);
                        nRF_Retrieve_Buffer[141 + 0] = (Byte)(dstX[3] / 256);
                        nRF_Retrieve_Buffer[142 + 0] = LSB_Axis(dstY[3]);
                        nRF_Retrieve_Buffer[143 + 0] = (Byte)(dstY[3] / 256);

                        // The IDs return to bytes 176 and 177, and bytes 178 and 179 are given
                        // fixed values.
                        nRF_Retrieve_Buffer[176] = (Byte)DualScreen_ID_Main;
                        nRF_Retrieve_Buffer[177] = (Byte)DualScreen_ID_Extended;
                        nRF_Retrieve_Buffer[178] = 0x0d;
                        nRF_Retrieve_Buffer[179] = 0x0d;


                        listBox2.Items.Insert(0, "Calibration_StoreIndex : Main " + Calibration_StoreIndex.ToString() + "  finished");
                        listBox2.Items.Insert(0, "Ctrl F10 : Stop ");

                        // The warper gets its destination corners, then its source corners, and
                        // computeWarp runs only after both are set.
                        warper.setDestination(
                            dstX[0], dstY[0],
                            dstX[1], dstY[1],
                            dstX[2], dstY[2],
                            dstX[3], dstY[3]);

                        warper.setSource(
                            srcX[0], srcY[0],
                            srcX[1], srcY[1],
                            srcX[2], srcY[2],
                            srcX[3], srcY[3]);

                        warper.computeWarp();
                        this.UpdateTrackingUtilization();
                        System.Threading.Thread.Sleep(500);
                        dataGridView1.Enabled = true;
                        // Reaching 20 shows "100%" and re-enables the controls and the cursor for
                        // the finished calibration.
                        progressBar1.Value = 20;
                        label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
                        bn_FileName_List_Exit.Enabled = true;
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        System.Windows.Forms.Cursor.Show();
                        Menu_Status(3);
                        // When either run flag is set, the method waits one second, sends
                        // nRF_Hello(0), and closes the file list automatically.
                        if (Run_Ctrl_F10_Is == true || Run_Ctrl_F11_Is == true)
                        {
                            System.Threading.Thread.Sleep(1000);
                            nRF_Hello(0);
                            this.bn_FileName_List_Exit_Click(null, null);
                        }
                        listBox2.Items.Insert(0, " ");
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
