/*
 * Shows sensed points on a preview screen, runs a free-drawing test canvas, checks for attached
 * HID devices and performs the four-corner calibration on an extended screen. Preview drawing goes
 * through short-lived Graphics objects on nRF_PreviewPosition_Form, so each frame starts with
 * Refresh to wipe the last one. The corner points live in the shared Red_PointX/Red_PointY arrays:
 * nRF_Preview_CmosArea_Detect fills them at PrePosition_index, and nRF_Preview_final_Result
 * reorders them once that index reaches 4. The canvas form sends mouse moves into
 * nRF_Drawing_Canvas, which extends polylines from the Src fields. Extended calibration records
 * one destination corner per state 1 to 4, then computes the warp at state 5.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Media;
using System.Threading;
namespace SP3connector
{
    public partial class SP6 : Form
    {
        /// <summary>
        /// Draws one preview frame for a sensed point. In collection mode (Get_Four_More_Points_Is
        /// false) it marks the point in white and stores it in slot PrePosition_index. It does not
        /// advance that index, so the caller must step it. In four-point mode the point becomes the
        /// movable white point, shown over the lines joining the four stored corners.
        /// </summary>
        private void nRF_Preview_CmosArea_Detect(float cmosX, float cmosY)
        {
            try
            {
                // Drawing done through CreateGraphics is not kept by the form's own painting, so
                // the next Refresh erases it; that is why each frame redraws everything from
                // scratch.
                Graphics g = nRF_PreviewPosition_Form.CreateGraphics();
                Pen vPen = new System.Drawing.Pen(Color.FromArgb(64, 64, 64), 5);
                Pen vPen_01 = new System.Drawing.Pen(Color.FromArgb(64, 64, 64), 2);
                Pen _PenWhite = new System.Drawing.Pen(Color.FromArgb(255, 255, 255), 5);
                Pen _PenGreen = new System.Drawing.Pen(Color.FromArgb(0, 255, 0), 5);
                Pen _PenRed = new System.Drawing.Pen(Color.FromArgb(255, 0, 0), 5);
                Pen _PenB = new System.Drawing.Pen(Color.FromArgb(0, 0, 255), 5);
                Pen _PenY = new System.Drawing.Pen(Color.FromArgb(255, 255, 0), 5);
                // Nine identical dim pens follow, one for each segment drawn below; all are
                // disposed at the end of the call.
                Pen _Pen01 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen02 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen03 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen04 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen05 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen06 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen07 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen08 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen09 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);

                // Refresh repaints the form synchronously and clears the previous frame, so it
                // must come before the draws; placed after them it would erase the new frame.
                nRF_PreviewPosition_Form.Refresh();
                // A fixed 706 by 436 frame centred on the screen centre. With a 1920 by 1080
                // screen it spans x 607..1313 and y 322..758. The two lines below cross at (960,
                // 540) and are inset by 2 pixels, so they run x 609..1311 and y 324..756 inside
                // the frame's stroke.
                g.DrawRectangle(vPen, (int)(screenWidth / 2 - 353), (int)(screenHeight / 2 - 218), 706, 436);
                g.DrawLine(vPen_01, (int)(screenWidth / 2), (int)(screenHeight / 2 - 216), (int)(screenWidth / 2), (int)(screenHeight / 2 + 216));
                g.DrawLine(vPen_01, (int)(screenWidth / 2 - 351), (int)(screenHeight / 2), (int)(screenWidth / 2 + 351), (int)(screenHeight / 2));
                // The label is refreshed from CG_Bin_data on every frame, so it shows whatever
                // value was last stored in that field.
                Label_bin.Text = CG_Bin_data;
                if (Get_Four_More_Points_Is == true)
                {
                    // The latest point is kept in white_PointX/Y so that nRF_Preview_final_Result
                    // can later decide which corner it replaces. The int cast truncates, so for
                    // example 412.9 becomes 412.
                    white_PointX = (int)cmosX;
                    white_PointY = (int)cmosY;
                    // Each marker is a 2 by 2 rectangle stroked with a 5-pixel pen, which gives a
                    // small solid square: green for slot 0, red for 1, blue for 2 and yellow for
                    // 3.
                    g.DrawRectangle(_PenGreen, Red_PointX[0], Red_PointY[0], 2, 2);
                    g.DrawRectangle(_PenRed, Red_PointX[1], Red_PointY[1], 2, 2);
                    g.DrawRectangle(_PenB, Red_PointX[2], Red_PointY[2], 2, 2);
                    g.DrawRectangle(_PenY, Red_PointX[3], Red_PointY[3], 2, 2);
                    g.DrawRectangle(_PenWhite, white_PointX, white_PointY, 2, 2);
                    // These nine calls cover all six pairs of the four corners. The pairs 0-1, 0-2
                    // and 1-2 are each drawn twice, once in each direction.
                    g.DrawLine(_Pen01, Red_PointX[0], Red_PointY[0], Red_PointX[1], Red_PointY[1]);   // 0 to 1         
                    g.DrawLine(_Pen02, Red_PointX[0], Red_PointY[0], Red_PointX[2], Red_PointY[2]);   // 0 to 2           
                    g.DrawLine(_Pen03, Red_PointX[0], Red_PointY[0], Red_PointX[3], Red_PointY[3]);   // 0 to 3      
                    g.DrawLine(_Pen04, Red_PointX[1], Red_PointY[1], Red_PointX[0], Red_PointY[0]);   // 1 to 0            
                    g.DrawLine(_Pen05, Red_PointX[1], Red_PointY[1], Red_PointX[2], Red_PointY[2]);   // 1 to 2         
                    g.DrawLine(_Pen06, Red_PointX[1], Red_PointY[1], Red_PointX[3], Red_PointY[3]);   // 1 to 3          
                    g.DrawLine(_Pen07, Red_PointX[2], Red_PointY[2], Red_PointX[0], Red_PointY[0]);   // 2 to 0          
                    g.DrawLine(_Pen08, Red_PointX[2], Red_PointY[2], Red_PointX[1], Red_PointY[1]);   // 2 to 1        
                    g.DrawLine(_Pen09, Red_PointX[2], Red_PointY[2], Red_PointX[3], Red_PointY[3]);   // 2 to 3                  
                    // The markers are drawn again after the lines so they sit on top of the line
                    // strokes, which partly cover the first set.
                    g.DrawRectangle(_PenGreen, Red_PointX[0], Red_PointY[0], 2, 2);
                    g.DrawRectangle(_PenRed, Red_PointX[1], Red_PointY[1], 2, 2);
                    g.DrawRectangle(_PenB, Red_PointX[2], Red_PointY[2], 2, 2);
                    g.DrawRectangle(_PenY, Red_PointX[3], Red_PointY[3], 2, 2);
                    g.DrawRectangle(_PenWhite, white_PointX, white_PointY, 2, 2);
                }
                else
                {
                    g.DrawRectangle(_PenWhite, (int)cmosX, (int)cmosY, 2, 2);
                    // PrePosition_index picks which corner slot this point fills.
                    // nRF_Preview_final_Result reorders the slots only once that index equals 4.
                    Red_PointX[PrePosition_index] = (int)cmosX;
                    Red_PointY[PrePosition_index] = (int)cmosY;
                }
                // A new Graphics and new pens are made on every call, so all of them are released
                // here.
                g.Dispose();
                foreach (Pen pen in new[] { vPen, vPen_01, _PenWhite, _PenGreen, _PenRed, _PenB, _PenY, _Pen01, _Pen02, _Pen03, _Pen04, _Pen05, _Pen06, _Pen07, _Pen08, _Pen09 })
                    pen.Dispose();
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// Settles the four corners and redraws the preview. In four-point mode it first moves the
        /// current white point into at most one corner slot. When PrePosition_index is 4, it then
        /// rebuilds all four slots from the parameters in a fixed winding order. Outside four-point
        /// mode it only clears the view to the bare frame and cross.
        /// </summary>
        private void nRF_Preview_final_Result(int pointX0, int pointY0, int pointX1, int pointY1, int pointX2, int pointY2, int pointX3, int pointY3)
        {
            try
            {
                // vDistance01..04 hold |x - white x| for corners 0..3, and vDistance05..08 hold |y
                // - white y| for corners 0..3.
                int vDistance01, vDistance02, vDistance03, vDistance04, vDistance05, vDistance06, vDistance07, vDistance08;
                int[] vPointX = new int[4];
                int[] vPointY = new int[4];
                Graphics g = nRF_PreviewPosition_Form.CreateGraphics();
                Pen vPen = new System.Drawing.Pen(Color.FromArgb(64, 64, 64), 5);
                Pen vPen_01 = new System.Drawing.Pen(Color.FromArgb(64, 64, 64), 2);
                Pen _PenGreen = new System.Drawing.Pen(Color.FromArgb(0, 255, 0), 5);
                Pen _PenRed = new System.Drawing.Pen(Color.FromArgb(255, 0, 0), 5);
                Pen _PenB = new System.Drawing.Pen(Color.FromArgb(0, 0, 255), 5);
                Pen _PenY = new System.Drawing.Pen(Color.FromArgb(255, 255, 0), 5);
                Pen _Pen01 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen02 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen03 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen04 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen05 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen06 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen07 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen08 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Pen _Pen09 = new System.Drawing.Pen(Color.FromArgb(64, 64, 0), 2);
                Label_bin.Text = CG_Bin_data;
                if (Get_Four_More_Points_Is == true)
                {
                    // The distances are taken from the parameters, not from the Red_Point arrays,
                    // so the caller decides which corner positions are compared.
                    vDistance01 = Math.Abs(pointX0 - white_PointX);
                    vDistance02 = Math.Abs(pointX1 - white_PointX);
                    vDistance03 = Math.Abs(pointX2 - white_PointX);
                    vDistance04 = Math.Abs(pointX3 - white_PointX);
                    vDistance05 = Math.Abs(pointY0 - white_PointY);
                    vDistance06 = Math.Abs(pointY1 - white_PointY);
                    vDistance07 = Math.Abs(pointY2 - white_PointY);
                    vDistance08 = Math.Abs(pointY3 - white_PointY);
                    // Each test compares a corner's x distance with two other corners and its y
                    // distance with two others. The tests exclude one another: 0 needs dy0 < dy1
                    // while 1 needs dy1 < dy0, and 0 and 2 need opposite x orders, so at most one
                    // slot is overwritten. Example: corners (100,100), (100,400), (500,400),
                    // (500,100) and white point (120,90) give dx 20, 20, 380, 380 and dy 10, 310,
                    // 310, 10, so only slot 0 passes.
                    if (vDistance01 < vDistance03 && vDistance01 < vDistance04 &&
                        vDistance05 < vDistance06 && vDistance05 < vDistance07)  // 00
                    {
                        Red_PointX[0] = white_PointX;
                        Red_PointY[0] = white_PointY;
                    }
                    if (vDistance02 < vDistance03 && vDistance02 < vDistance04 &&
                       vDistance06 < vDistance05 && vDistance06 < vDistance08)  // 01
                    {
                        Red_PointX[1] = white_PointX;
                        Red_PointY[1] = white_PointY;
                    }
                    if (vDistance03 < vDistance01 && vDistance03 < vDistance02 &&
                        vDistance07 < vDistance05 && vDistance07 < vDistance08)  // 02
                    {
                        Red_PointX[2] = white_PointX;
                        Red_PointY[2] = white_PointY;
                    }
                    if (vDistance04 < vDistance01 && vDistance04 < vDistance02 &&
                        vDistance08 < vDistance06 && vDistance08 < vDistance07)  // 03
                    {
                        Red_PointX[3] = white_PointX;
                        Red_PointY[3] = white_PointY;
                    }
                    // Once four points have been collected, the slots are rebuilt from the
                    // parameters, which replaces whatever the white-point step above just wrote.
                    if (PrePosition_index == 4)
                    {
                        vPointX[0] = pointX0;
                        vPointX[1] = pointX1;
                        vPointX[2] = pointX2;
                        vPointX[3] = pointX3;
                        vPointY[0] = pointY0;
                        vPointY[1] = pointY1;
                        vPointY[2] = pointY2;
                        vPointY[3] = pointY3;
                        // Perform the bubble sort.
                        for (int vI = 0; vI <= 2; vI++)
                        {
                            // Bubble sort by x over the four points, carrying each y along with
                            // its x. The inner bound 3 - vI shrinks because each pass settles the
                            // largest remaining x at the end. Equal x values are never swapped, so
                            // they keep their input order.
                            for (int vJ = 1; vJ <= 3 - vI; vJ++)
                            {
                                if (vPointX[vJ] < vPointX[vJ - 1])
                                {
                                    // !! Swap numbers.
                                    int vXtemp = vPointX[vJ];
                                    int vYtemp = vPointY[vJ];
                                    vPointX[vJ] = vPointX[vJ - 1];
                                    vPointY[vJ] = vPointY[vJ - 1];
                                    vPointX[vJ - 1] = vXtemp;
                                    vPointY[vJ - 1] = vYtemp;
                                }
                            }
                        }
                        // After sorting, entries 0 and 1 are the two leftmost points and entries 2
                        // and 3 the two rightmost. The left pair is split by y: the smaller y goes
                        // to slot 0 and the larger to slot 1. On equal y, the second sorted point
                        // goes to slot 0.
                        if (vPointY[0] < vPointY[1])
                        {
                            Red_PointX[0] = vPointX[0];
                            Red_PointY[0] = vPointY[0];
                            Red_PointX[1] = vPointX[1];
                            Red_PointY[1] = vPointY[1];
                        }
                        else
                        {
                            Red_PointX[0] = vPointX[1];
                            Red_PointY[0] = vPointY[1];
                            Red_PointX[1] = vPointX[0];
                            Red_PointY[1] = vPointY[0];
                        }
                        // The right pair is split the other way: the larger y goes to slot 2 and
                        // the smaller to slot 3, and equal y keeps the sorted order. Since y grows
                        // downward, the slots run top-left, bottom-left, bottom-right, top-right.
                        // Example: (100,50), (400,60), (90,300), (410,310) sort to (90,300),
                        // (100,50), (400,60), (410,310), giving slot 0 (100,50), 1 (90,300), 2
                        // (410,310) and 3 (400,60).
                        if (vPointY[2] < vPointY[3])
                        {
                            Red_PointX[2] = vPointX[3];
                            Red_PointY[2] = vPointY[3];
                            Red_PointX[3] = vPointX[2];
                            Red_PointY[3] = vPointY[2];
                        }
                        else
                        {
                            Red_PointX[2] = vPointX[2];
                            Red_PointY[2] = vPointY[2];
                            Red_PointX[3] = vPointX[3];
                            Red_PointY[3] = vPointY[3];
                        }
                    }
                    // The same frame as nRF_Preview_CmosArea_Detect draws, now with the settled
                    // corners and no white marker.
                    nRF_PreviewPosition_Form.Refresh();
                    g.DrawRectangle(vPen, (int)(screenWidth / 2 - 353), (int)(screenHeight / 2 - 218), 706, 436);
                    g.DrawLine(vPen_01, (int)(screenWidth / 2), (int)(screenHeight / 2 - 216), (int)(screenWidth / 2), (int)(screenHeight / 2 + 216));
                    g.DrawLine(vPen_01, (int)(screenWidth / 2 - 351), (int)(screenHeight / 2), (int)(screenWidth / 2 + 351), (int)(screenHeight / 2));
                    g.DrawLine(_Pen01, Red_PointX[0], Red_PointY[0], Red_PointX[1], Red_PointY[1]);   // 0 to 1         
                    g.DrawLine(_Pen02, Red_PointX[0], Red_PointY[0], Red_PointX[2], Red_PointY[2]);   // 0 to 2           
                    g.DrawLine(_Pen03, Red_PointX[0], Red_PointY[0], Red_PointX[3], Red_PointY[3]);   // 0 to 3      
                    g.DrawLine(_Pen04, Red_PointX[1], Red_PointY[1], Red_PointX[0], Red_PointY[0]);   // 1 to 0            
                    g.DrawLine(_Pen05, Red_PointX[1], Red_PointY[1], Red_PointX[2], Red_PointY[2]);   // 1 to 2         
                    g.DrawLine(_Pen06, Red_PointX[1], Red_PointY[1], Red_PointX[3], Red_PointY[3]);   // 1 to 3          
                    g.DrawLine(_Pen07, Red_PointX[2], Red_PointY[2], Red_PointX[0], Red_PointY[0]);   // 2 to 0          
                    g.DrawLine(_Pen08, Red_PointX[2], Red_PointY[2], Red_PointX[1], Red_PointY[1]);   // 2 to 1        
                    g.DrawLine(_Pen09, Red_PointX[2], Red_PointY[2], Red_PointX[3], Red_PointY[3]);   // 2 to 3                  
                    g.DrawRectangle(_PenGreen, Red_PointX[0], Red_PointY[0], 2, 2);
                    g.DrawRectangle(_PenRed, Red_PointX[1], Red_PointY[1], 2, 2);
                    g.DrawRectangle(_PenB, Red_PointX[2], Red_PointY[2], 2, 2);
                    g.DrawRectangle(_PenY, Red_PointX[3], Red_PointY[3], 2, 2);
                }
                else
                {
                    // Outside four-point mode only the empty frame and cross are drawn. The Space
                    // key uses this to blank the view, passing all zeros, which this path does not
                    // read.
                    nRF_PreviewPosition_Form.Refresh();
                    g.DrawRectangle(vPen, (int)(screenWidth / 2 - 353), (int)(screenHeight / 2 - 218), 706, 436);
                    g.DrawLine(vPen_01, (int)(screenWidth / 2), (int)(screenHeight / 2 - 216), (int)(screenWidth / 2), (int)(screenHeight / 2 + 216));
                    g.DrawLine(vPen_01, (int)(screenWidth / 2 - 351), (int)(screenHeight / 2), (int)(screenWidth / 2 + 351), (int)(screenHeight / 2));
                }
                g.Dispose();
                foreach (Pen pen in new[] { vPen, vPen_01, _PenGreen, _PenRed, _PenB, _PenY, _Pen01, _Pen02, _Pen03, _Pen04, _Pen05, _Pen06, _Pen07, _Pen08, _Pen09 })
                    pen.Dispose();
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// Handles keys on the preview window. Escape ends the session and Space restarts corner
        /// collection. Up and Down step a device setting, but only while Label_Bin_TextDisplay_Is
        /// is set. The checks are separate ifs, but each key code matches only one of them.
        /// </summary>
        private void nRF_PreviewPosition_Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Run_Ctrl_XX_Is = false;
                    // Parks the cursor at 80% of the screen size, for example (1536, 864) on 1920
                    // by 1080, and makes it visible again.
                    Cursor.Position = new Point((int)(screenWidth - screenWidth * 0.2), (int)(screenHeight - screenHeight * 0.2));
                    Cursor.Show();
                    // Clearing all four corners and previewCount means a later session starts with
                    // no stored points.
                    for (int vI = 0; vI < 4; vI++)
                    {
                        Red_PointX[vI] = 0;
                        Red_PointY[vI] = 0;
                    }
                    previewCount = 0;
                    Menu_Status(3);
                    listBox2.Items.Insert(0, "--- Preview Position Stop ---");
                    nRF_Preview_CmosArea_Mode_Is = false;
                    run_Preview_Position_Is = false;
                    // After Dispose the field still refers to the disposed form, so running the
                    // preview again needs a new form instance.
                    nRF_PreviewPosition_Form.Close();
                    nRF_PreviewPosition_Form.Dispose();
                    run_Preview_Position_Is = false;
                    // The reload handler is called directly with a null sender and null args, so
                    // it must not depend on either.
                    btn_reload_Click(null, null);
                }
                if (e.KeyCode == Keys.Space)
                {
                    listBox2.Items.Insert(0, "--- Preview Position Re-start ---");
                    // With the index back at 0 and four-point mode off, the next sensed points
                    // refill the slots from 0; the call below clears the screen to the bare frame.
                    PrePosition_index = 0;
                    Get_Four_More_Points_Is = false;
                    nRF_Preview_final_Result(0, 0, 0, 0, 0, 0, 0, 0);
                }
                if (Label_Bin_TextDisplay_Is == true)
                {
                    if (e.KeyCode == Keys.Up)
                    {
                        // Up raises the value by one within 0x1C..0x20 (28..32). Past the top it
                        // wraps to 0x1C, and a value already below the range is lifted to 0x1C.
                        // For example, 0x1E writes 0x1F and 0x20 writes 0x1C. The value is read
                        // from Get_CG3101_Noisy_Ratio_Data, which this handler does not update
                        // itself.
                        int vTemp = Get_CG3101_Noisy_Ratio_Data;
                        vTemp = vTemp + 0x01;
                        if (vTemp > 0x20)
                            vTemp = 0x1C;
                        else if (vTemp < 0x1C)
                            vTemp = 0x1C;
                        nRF_CG_WriteData(CG_bin_addr, (byte)vTemp);
                    }
                    if (e.KeyCode == Keys.Down)
                    {
                        // Down mirrors Up: 0x1F writes 0x1E, 0x1C wraps to 0x20, and a value above
                        // the range is capped at 0x20. So the byte sent to CG_bin_addr is always
                        // 28..32.
                        int vTemp = Get_CG3101_Noisy_Ratio_Data;
                        vTemp = vTemp - 0x01;
                        if (vTemp < 0x1C)
                            vTemp = 0x20;
                        else if (vTemp > 0x20)
                            vTemp = 0x20;
                        nRF_CG_WriteData(CG_bin_addr, (byte)vTemp);
                    }
                }
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// Builds the borderless white drawing canvas, wires its key and mouse handlers and a
        /// 1-second timer, and adds red and green labels. It also sets screenWidth/screenHeight
        /// from the primary screen's full bounds; the preview frame and cursor parking elsewhere in
        /// this class use these. The timer is only created here; MouseMove is what starts it.
        /// </summary>
        private void nRF_DrawCanvas_Initial()
        {
            try
            {
                nRF_DrawCanvas_Form = new Form();
                screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                nRF_DrawCanvas_Form.FormBorderStyle = FormBorderStyle.None;
                nRF_DrawCanvas_Form.BackColor = Color.White;
                nRF_DrawCanvas_Form.KeyDown += new KeyEventHandler(nRF_DrawCanvas_Form_KeyDown);
                nRF_DrawCanvas_Form.MouseMove += new MouseEventHandler(nRF_DrawCanvas_Form_MouseMove);
                nRF_DrawCanvas_Form.MouseDown += new MouseEventHandler(nRF_DrawCanvas_Form_MouseDown);
                nRF_Timer = new System.Windows.Forms.Timer();
                nRF_Timer.Tick += new EventHandler(nRF_TimerEventProcessor);

                nRF_Timer.Interval = 1000;
                Rectangle rcWorkingArea;
                rcWorkingArea = new Rectangle();
                // The form is first sized to the working area of its screen, then shown and
                // maximized below, so its final size follows the maximized state.
                rcWorkingArea = Screen.GetWorkingArea(nRF_DrawCanvas_Form);

                nRF_DrawCanvas_Form.Left = 0;
                nRF_DrawCanvas_Form.Top = 0;
                nRF_DrawCanvas_Form.Size = new Size(rcWorkingArea.Width, rcWorkingArea.Height);
                nRF_DrawCanvas_Form.Show();
                nRF_DrawCanvas_Form.Focus();
                nRF_DrawCanvas_Form.Activate();
                //Add Label 
                nRF_DrawCanvas_Form.FormBorderStyle = FormBorderStyle.None;
                nRF_DrawCanvas_Form.WindowState = FormWindowState.Maximized;

                Label_info_R = new System.Windows.Forms.Label();
                Label_info_R.AutoSize = true;
                // Multiplying by 1.0 and casting to int keeps the default size but drops its
                // fraction, for example 8.25 becomes 8.
                Label_info_R.Font = ChangeFontSize(Label_info_R.Font, (int)(Label_info_R.Font.Size * 1.0));
                Label_info_R.ForeColor = System.Drawing.Color.FromArgb(255, 000, 000);
                // The red label sits at (100,100) and the green one 20 pixels below at (100,120).
                // The right-click handler rewrites both to "Rate : 0".
                Label_info_R.Location = new System.Drawing.Point(100, 100);
                Label_info_R.Text = "Red";
                nRF_DrawCanvas_Form.Controls.Add(Label_info_R);

                Label_info_G = new System.Windows.Forms.Label();
                Label_info_G.AutoSize = true;
                Label_info_G.Font = ChangeFontSize(Label_info_G.Font, (int)(Label_info_G.Font.Size * 1.0));
                Label_info_G.ForeColor = System.Drawing.Color.FromArgb(000, 255, 000);
                Label_info_G.Location = new System.Drawing.Point(100, 120);
                Label_info_G.Text = "Green";
                nRF_DrawCanvas_Form.Controls.Add(Label_info_G);

                // Only Pen1Count is reset here. Pen2Count, which gates green drawing in MouseMove,
                // keeps its earlier value until a right click clears it.
                Pen1Count = 0;
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// Extends the red and/or green polylines. Each segment runs from that pen's last point
        /// (Src1X/Y or Src2X/Y) to the new point, which then becomes the last point. The sum
        /// Pen1Index + Pen2Index picks the pens: 1 draws red only, 2 green only and 3 both. Any
        /// other sum, including 0, also draws both.
        /// </summary>
        private void nRF_Drawing_Canvas(int Pen1Index, int Pen2Index, int Pen1X, int Pen1Y, int Pen2X, int Pen2Y)
        {
            try
            {
                Graphics g = nRF_DrawCanvas_Form.CreateGraphics();
                Pen _RedPen = new System.Drawing.Pen(Color.FromArgb(255, 0, 0), 2);
                Pen _GreenPen = new System.Drawing.Pen(Color.FromArgb(0, 255, 0), 2);

                switch (Pen1Index + Pen2Index)
                {
                    case 1: // Red Pen1
                        g.DrawLine(_RedPen, Src1X, Src1Y, Pen1X, Pen1Y);
                        Src1X = Pen1X;
                        Src1Y = Pen1Y;
                        Pen1Index = 0;
                        break;
                    case 2: // Green Pen2
                        g.DrawLine(_GreenPen, Src2X, Src2Y, Pen2X, Pen2Y);
                        Src2X = Pen2X;
                        Src2Y = Pen2Y;
                        Pen2Index = 0;
                        break;
                    case 3: // Red and Green Pen
                        g.DrawLine(_RedPen, Src1X, Src1Y, Pen1X, Pen1Y);
                        g.DrawLine(_GreenPen, Src2X, Src2Y, Pen2X, Pen2Y);
                        Src1X = Pen1X;
                        Src1Y = Pen1Y;
                        Src2X = Pen2X;
                        Src2Y = Pen2Y;
                        Pen1Index = 0;
                        Pen2Index = 0;
                        break;
                    default:
                        g.DrawLine(_RedPen, Src1X, Src1Y, Pen1X, Pen1Y);
                        g.DrawLine(_GreenPen, Src2X, Src2Y, Pen2X, Pen2Y);
                        Src1X = Pen1X;
                        Src1Y = Pen1Y;
                        Src2X = Pen2X;
                        Src2Y = Pen2Y;
                        break;
                }
                // The Graphics and pens are made per call and released here. Segments drawn this
                // way exist only on screen, so any Refresh erases them.
                g.Dispose();
                _RedPen.Dispose();
                _GreenPen.Dispose();
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// Escape clears Ctrl_command_Is and the run flags, parks the cursor at 80% of the screen
        /// size as the preview window does, then closes and disposes the canvas form.
        /// </summary>
        private void nRF_DrawCanvas_Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    if (Ctrl_command_Is == true)
                    {
                        Ctrl_command_Is = false;
                    }
                    Run_Ctrl_XX_Is = false;
                    Cursor.Position = new Point((int)(screenWidth - screenWidth * 0.2), (int)(screenHeight - screenHeight * 0.2));
                    Cursor.Show();
                    nRF_Preview_CmosArea_Mode_Is = false;
                    nRF_DrawCanvas_Form.Close();
                    nRF_DrawCanvas_Form.Dispose();
                    listBox2.Items.Insert(0, " DrawCanvas : Stop ");
                }
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// A right click zeroes both counts, shows them in the labels and calls Refresh, which
        /// erases every drawn segment. Resetting Pen2Count also makes the next three mouse moves
        /// re-anchor the green line instead of drawing.
        /// </summary>
        private void nRF_DrawCanvas_Form_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    Pen1Count = 0;
                    Label_info_R.Text = "Rate : " + Pen1Count.ToString();
                    Pen2Count = 0;
                    Label_info_G.Text = "Rate : " + Pen2Count.ToString();
                    nRF_DrawCanvas_Form.Refresh();
                }
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// Each move stores the position in gX/gY, sets nRF_Timer_Gpen_Is and starts the 1-second
        /// timer before counting the move.
        /// </summary>
        private void nRF_DrawCanvas_Form_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                gX = e.X;
                gY = e.Y;
                nRF_Timer_Gpen_Is = true;
                // Sets the timer interval to 1 seconds.
                nRF_Timer.Interval = 1 * 1000; // Set to 1s
                // Start timer 
                nRF_Timer.Start();
                Pen2Count += 1;
                // After Pen2Count is cleared, the first three moves only set the green start
                // point, so the first segment begins near the cursor and not at a stale point. For
                // example, after a right click, moves 1 to 3 set Src2X/Y and move 4 draws a
                // segment from move 3's point.
                if (Pen2Count < 4)
                {
                    Src2X = gX;
                    Src2Y = gY;
                }
                else
                {
                    // The index pair (0, 2) sums to 2, so only the green branch runs; rX/rY are
                    // passed in but not drawn.
                    nRF_Drawing_Canvas(0, 2, rX, rY, gX, gY);
                }
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// Checks for HID devices and switches the app online or offline. The first
        /// ListForHidDevice call gets a zero VendorID and an empty type, and the branch below
        /// relies on it filling VID_List. If entries are found, it calls nRF_Hello(0) and arms
        /// Timer_Chk_Point for a 1-second tick with switch value 0x07. Otherwise it marks the
        /// device off, rescans against CompareDevice and the selected device type, and shows the
        /// offline tray icon.
        /// </summary>
        private void Does_nRF_Dongle_Exist()
        {

            try
            {

                VID_List.Items.Clear();
                VID_List.Text = string.Empty;
                Win32Api.HIDD_ATTRIBUTES AttributesTemp;
                AttributesTemp = new Win32Api.HIDD_ATTRIBUTES();
                AttributesTemp.VendorID = 0;
                ListForHidDevice(AttributesTemp, string.Empty, 0x0, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 0);


                if (VID_List.Items.Count > 0)
                {
                    nRF_Hello(0);
                    Strong_Ambient_Light_Is = true;
                    Timer_Chk_Point_Switch = 0x07;
                    Timer_Chk_Point.Interval = (1 * 1000); // time(sec.)
                    Timer_Chk_Point.Enabled = true;
                }
                else
                {
                    b_IsDeviceOn = false;
                    detectFlag = false;
                    listBox1.Items.Clear();
                    ListForHidDevice(CompareDevice, DeviceType_List.Text, 0x0, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, true, true, 0);
                    // The old tray icon is disposed before a new one is loaded from the embedded
                    // resource, so repeated offline checks do not pile up icon handles.
                    if (notifyIcon1.Icon != null)
                    {
                        notifyIcon1.Icon.Dispose();
                    }
                    notifyIcon1.Icon = new Icon(this.GetType(), "SP6_Off-Line.ico");
                    Menu_Status(1); // Device Click
                    USB_Device_OnLine_Is = false;
                    Detect_Extend_Display_Off_Is = true;
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Opens the calibration window on the extended screen and starts the four-corner sequence.
        /// It loads the target image from an embedded resource, centres it on the top-left
        /// destination point and places the instruction text at the same x, halfway down. It shows
        /// the form, moves it to screenExtend_X/Y and then maximizes it. It ends by setting state 1
        /// and calling ManualCalibration_Extend_DestinationData, which records the first corner.
        /// </summary>
        private void ManualCalibration_Extend_Process()
        {

            try
            {
                ManualCalibrationForm_Extend = new Form();
                target_Extend = new PictureBox();
                tween1 = new TweenLibrary();
                // Extension_Screen is called before the placement maths below, which reads
                // screenWidth, screenHeight, calibrationMargin and screenExtend_X/Y.
                Extension_Screen();

                Assembly myAssembly = Assembly.GetExecutingAssembly();
                Stream myStream = myAssembly.GetManifestResourceStream("SP3connector.Res.target.png");
                Bitmap bmpNew = new Bitmap(myStream);
                target_Extend.Height = bmpNew.Size.Height;
                target_Extend.Width = bmpNew.Size.Width;
                target_Extend.Image = bmpNew;
                // Subtracting half the image size centres the target on the margin point. With
                // screenWidth 1920, calibrationMargin 0.1 and a 64-pixel-wide image, the left edge
                // is 192 - 32 = 160.
                target_Extend.Location = new System.Drawing.Point((int)(screenWidth * calibrationMargin) - target_Extend.Width / 2,
                    (int)(screenHeight * calibrationMargin) - target_Extend.Height / 2);

                DisplayText_Extend = new Label();
                DisplayText_Extend.AutoSize = true;
                // The text uses twice the default font size. It is placed at the target's
                // left-edge x and centred vertically using its measured height.
                DisplayText_Extend.Font = ChangeFontSize(DisplayText_Extend.Font, DisplayText_Extend.Font.Size * 2);
                DisplayText_Extend.Text = Msg_Calibration;
                DisplayText_Extend.Width = DisplayText_Extend.Text.Length * DisplayText_Extend.Font.Height;
                DisplayText_Extend.Location = new Point((int)(screenWidth * calibrationMargin) - target_Extend.Width / 2,
                    (int)(screenHeight / 2 - DisplayText_Extend.Size.Height / 2));

                ManualCalibrationForm_Extend.Controls.Add(DisplayText_Extend);
                ManualCalibrationForm_Extend.Controls.Add(target_Extend);
                ManualCalibrationForm_Extend.KeyDown += new KeyEventHandler(ManualCalibrationForm_Extend_KeyDown);
                smoothingBufferIndex = 0;
                // Create the form and set its properties.
                ManualCalibrationForm_Extend.Icon = new Icon(this.GetType(), "SP6_On-Line.ico");
                ManualCalibrationForm_Extend.Show();
                ManualCalibrationForm_Extend.Focus();
                ManualCalibrationForm_Extend.Activate();
                Rectangle rcWorkingArea;
                rcWorkingArea = new Rectangle();
                rcWorkingArea = Screen.GetWorkingArea(ManualCalibrationForm_Extend);

                // The window is moved to the extended screen's origin before it is set to
                // Maximized, so the maximized window fills that screen and not the one it first
                // appeared on.
                ManualCalibrationForm_Extend.Left = screenExtend_X;
                ManualCalibrationForm_Extend.Top = screenExtend_Y;
                ManualCalibrationForm_Extend.FormBorderStyle = FormBorderStyle.None;
                ManualCalibrationForm_Extend.WindowState = FormWindowState.Maximized;
                // Parks the cursor centred horizontally and 5 pixels below the primary screen
                // height, for example at y = 1085 on a 1080-high screen.
                Cursor.Position = new Point((int)screenWidth / 2, (int)screenHeight + 5);
                smoothingBufferIndex = 0;
                Set_Calibration_Status(4);
                ManualCalibrationState_Extend = 0x01;
                ManualCalibration_Extend_DestinationData();
            }

            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Records the destination for the current calibration state, or finishes calibration.
        /// States 1 to 4 store the top-left, top-right, bottom-left and bottom-right targets at
        /// index state - 1, each inset from the screen edges by calibrationMargin. This method does
        /// not advance the state, so the caller must step it from 1 to 5, one call per state. State
        /// 5 computes the warp and restores the normal UI; any other state resets to 0. Nothing
        /// happens while the form is null.
        /// </summary>
        public void ManualCalibration_Extend_DestinationData()
        {
            try
            {

                if (ManualCalibrationForm_Extend != null)
                {
                    // Set destination calibration data
                    float vX = 0;
                    float vY = 0;
                    switch (ManualCalibrationState_Extend)
                    {
                        case 0x01:// select top-left point
                            // Example with a 1920 by 1080 screen and calibrationMargin 0.05:
                            // top-left is (96, 54), top-right (1824, 54), bottom-left (96, 1026)
                            // and bottom-right (1824, 1026). The int casts drop any fraction of
                            // the margin offset.
                            vX = (int)(screenWidth * calibrationMargin);
                            vY = (int)(screenHeight * calibrationMargin);
                            target_Extend_Click();
                            dstX_Extend[ManualCalibrationState_Extend - 1] = vX;
                            dstY_Extend[ManualCalibrationState_Extend - 1] = vY;
                            Set_Calibration_Status(4);
                            break;

                        case 0x02: // select top-right point
                            vX = screenWidth - screenWidth * calibrationMargin;
                            vY = (int)(screenHeight * calibrationMargin);
                            target_Extend_Click();
                            dstX_Extend[ManualCalibrationState_Extend - 1] = vX;
                            dstY_Extend[ManualCalibrationState_Extend - 1] = vY;
                            Set_Calibration_Status(4);
                            break;

                        case 0x03: // select bottom-left point
                            vX = (int)(screenWidth * calibrationMargin);
                            vY = screenHeight - (int)(screenHeight * calibrationMargin);
                            target_Extend_Click();
                            dstX_Extend[ManualCalibrationState_Extend - 1] = vX;
                            dstY_Extend[ManualCalibrationState_Extend - 1] = vY;
                            Set_Calibration_Status(4);
                            break;

                        case 0x04: // select bottom-right point
                            vX = screenWidth - (int)(screenWidth * calibrationMargin);
                            vY = screenHeight - (int)(screenHeight * calibrationMargin);
                            target_Extend_Click();
                            dstX_Extend[ManualCalibrationState_Extend - 1] = vX;
                            dstY_Extend[ManualCalibrationState_Extend - 1] = vY;
                            Set_Calibration_Status(4);
                            break;

                        case 0x05:  // all points are selected -> get the calibration
                            // Destination and source corners must be given in the same order
                            // (indices 0..3 for top-left, top-right, bottom-left, bottom-right) so
                            // each sensed point in srcX_Extend/srcY_Extend maps to the matching
                            // screen target.
                            warper_extend.setDestination(dstX_Extend[0], dstY_Extend[0], dstX_Extend[1], dstY_Extend[1],
                                dstX_Extend[2], dstY_Extend[2], dstX_Extend[3], dstY_Extend[3]);

                            warper_extend.setSource(srcX_Extend[0], srcY_Extend[0], srcX_Extend[1], srcY_Extend[1],
                                srcX_Extend[2], srcY_Extend[2], srcX_Extend[3], srcY_Extend[3]);

                            // The warp is computed only after both point sets are in place. The
                            // form is closed and disposed right after, so this state completes
                            // once per opened calibration window.
                            warper_extend.computeWarp();

                            ManualCalibrationForm_Extend.Close();
                            ManualCalibrationForm_Extend.Dispose();
                            Cursor.Position = new Point((int)(screenWidth - screenWidth * 0.2), (int)(screenHeight - screenHeight * 0.2));
                            // After the warp the bin file is reloaded, the menus are updated with
                            // status 3 then 2, the extended calibration data is sent, status 1 is
                            // set, the toolbar is shown and the tray menu is re-enabled. State 0
                            // then sends any later call to the default branch.
                            Read_File_Bin(true);
                            Menu_Status(3);
                            Menu_Status(2);
                            nRF_SetCalibrationData_Extend();
                            Set_Calibration_Status(1);
                            Send_Message_LightPenIII_ShowToolBar();
                            smoothingBufferIndex = 0;
                            ManualCalibrationState_Extend = 0x00;
                            notifyIcon1.ContextMenuStrip.Enabled = true;
                            // Only the wireless model goes on to request pairing data, starting
                            // from RetrieveIndex 0.
                            if (nRF_SP6_Wireless_Model_Is == true)
                            {
                                RetrieveIndex = 0x00;
                                nRF_AskDongle_RetrievePairingData(0x00);
                            }
                            break;
                        // An unexpected state, including 0, resets the sequence to 0 without
                        // touching the form.
                        default:
                            ManualCalibrationState_Extend = 0x00;
                            break;
                    }
                }

            }
            catch (Exception ex) { throw ex; }
        }
    }
}
