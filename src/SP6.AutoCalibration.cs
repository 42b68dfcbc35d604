/*
 * Drives automatic screen calibration. A form shows white targets set in from the screen corners
 * by calibrationMargin. The position reported while each target is shown is sampled into
 * srcX/srcY, and the target's own screen point goes into dstX/dstY. The four pairs are then passed
 * to the warper. AutoCalibration_DestinationData draws the target for the current
 * AutoCalibrationState and arms nRF_Timer; AutoCalibration_SourceData is called step by step,
 * counts samples in AC_count and moves the state on; state 6 checks the points with
 * AutoCalibration_Coordinates_Unexpected_Location_Check. A bad check or an invalid first point
 * goes to AutoCalibration_Unexpected_Error, which retries with other parameter options and capture
 * modes up to three times before nRF_AutoCalibration_ProcessExit gives up, and an Escape key
 * handled by nRF_AutoCalibration_Form_KeyDown also exits. The last two methods turn version bytes
 * into display text and correction flags.
 */
namespace SP3connector
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO.Ports;
    using System.Management;
    using System.Media;
    using System.Threading;
    using System.Windows.Forms;

    public partial class SP6 : Form
    {
        /// <summary>
        /// Acts on AutoCalibrationState. States 1 to 4 each show one target and store its screen
        /// point in dstX/dstY slot state−1, state 5 shows targets 1 to 3 together, and state 6
        /// checks the captured points and, if they pass, builds the warp and ends calibration.
        /// Every target state arms nRF_Timer for 2 s, sets AutoCalibration_TimeUp_Is and zeroes
        /// AC_count, so AutoCalibration_SourceData counts samples from scratch for the new target.
        /// </summary>
        public void AutoCalibration_DestinationData()
        {
            try
            {
                // Without the calibration form nothing is drawn or recorded, and the state is left
                // as it is.
                if (this.nRF_AutoCalibration_Form == null)
                {
                    return;
                }
                this.listBox2.Items.Insert(0, " AutoC_Destination == " + this.AutoCalibrationState.ToString() );
                switch (this.AutoCalibrationState)
                {
                    case 1:
                        // Moves the cursor to half the width and 5 pixels past screenHeight, away
                        // from the targets, before capture starts; case 5 does the same.
                        Cursor.Position = new Point((int)this.screenWidth / 2, (int)this.screenHeight + 5);
                        Cursor.Show();
                        Cursor.Hide();
                        this.AutoCalibration_TimeUp_Is = true;
                        this.nRF_Timer.Interval = 2000; //2[s]
                        this.nRF_Timer.Enabled = true;
                        // Target 0 sits calibrationMargin in from the top-left. On a 1920×1080
                        // screen with a margin of 0.1 that is (192, 108), and the 80-pixel circle
                        // is drawn from (152, 68), so its centre lands on the target.
                        this.x = (int)(this.screenWidth * this.calibrationMargin);
                        this.y = (int)(this.screenHeight * this.calibrationMargin);
                        this.nRF_AutoCalibration_Form.Refresh();
                        this.AutoCalibration_Targer_Position((int)(this.screenWidth * this.calibrationMargin) - 40, (int)(this.screenHeight * this.calibrationMargin) - 40);
                        // this.x and this.y hold the target point here, and they are the same
                        // fields AutoCalibration_SourceData writes into AvgBuffer as samples, so
                        // they keep target values until something else writes them.
                        this.dstX[0] = this.x;
                        this.dstY[0] = this.y;
                        this.AC_count = 0;
                        break;

                    case 2:
                        this.AutoCalibration_TimeUp_Is = true;
                        this.nRF_Timer.Interval = 2000; //2[s]
                        this.nRF_Timer.Enabled = true;
                        // Top-right target: the width minus the margin across, the margin down.
                        // The circle's box starts 39 pixels left of the target and 38 above it,
                        // one and two pixels off the centred placement used for the other corners.
                        this.x = (this.screenWidth - (this.screenWidth * this.calibrationMargin));
                        this.y = (int)(this.screenHeight * this.calibrationMargin);
                        this.nRF_AutoCalibration_Form.Refresh();
                        this.AutoCalibration_Targer_Position((int)(this.screenWidth - (this.screenWidth * this.calibrationMargin + 40 - 1)), (int)(this.screenHeight * this.calibrationMargin) - 40 + 2);
                        this.dstX[1] = this.x;
                        this.dstY[1] = this.y;
                        this.AC_count = 0;
                        break;

                    case 3:
                        this.AutoCalibration_TimeUp_Is = true;
                        this.nRF_Timer.Interval = 2000; //2[s]
                        this.nRF_Timer.Enabled = true;
                        // Bottom-left target, the margin in from the left and up from the bottom;
                        // the circle box is about 40 pixels up and left of it, so the circle is
                        // centred.
                        this.x = (int)(this.screenWidth * this.calibrationMargin);
                        this.y = this.screenHeight - (int)(this.screenHeight * this.calibrationMargin);
                        this.nRF_AutoCalibration_Form.Refresh();
                        this.AutoCalibration_Targer_Position((int)(this.screenWidth * this.calibrationMargin - 40), (int)(this.screenHeight - (this.screenHeight * this.calibrationMargin + 40)));
                        this.dstX[2] = this.x;
                        this.dstY[2] = this.y;
                        this.AC_count = 0;
                        break;

                    case 4:
                        this.AutoCalibration_TimeUp_Is = true;
                        this.nRF_Timer.Interval = 2000; //2[s]
                        this.nRF_Timer.Enabled = true;
                        // Bottom-right target, the margin in from both the right and bottom edges,
                        // with the circle centred the same way.
                        this.x = this.screenWidth - (int)(this.screenWidth * this.calibrationMargin);
                        this.y = this.screenHeight - (int)(this.screenHeight * this.calibrationMargin);
                        this.nRF_AutoCalibration_Form.Refresh();
                        this.AutoCalibration_Targer_Position((int)(this.screenWidth - (this.screenWidth * this.calibrationMargin + 40)), (int)(this.screenHeight - (this.screenHeight * this.calibrationMargin + 40)));
                        this.dstX[3] = this.x;
                        this.dstY[3] = this.y;
                        this.AC_count = 0;
                        break;

                    case 5:
                        Cursor.Position = new Point((int)this.screenWidth / 2, (int)this.screenHeight + 5);
                        Cursor.Show();
                        Cursor.Hide();
                        this.AutoCalibration_TimeUp_Is = true;
                        this.nRF_Timer.Interval = 2000;// 2[s]
                        this.nRF_Timer.Enabled = true;

                        // All-at-once mode. Targets 1 to 3 are computed in turn through
                        // this.x/this.y and each is stored in dstX/dstY, while their circle
                        // corners are kept in xx1..yy3 for a single draw; after this case x and y
                        // are left at the bottom-right target.
                        this.x = (this.screenWidth - (this.screenWidth * this.calibrationMargin));
                        this.y = ((this.screenHeight * this.calibrationMargin));
                        // Circle corners are 40 pixels up and left of each target while the
                        // circles drawn are int_AutoC_Circle_radius×2 across, so they are centred
                        // on the targets when that radius is 40.
                        this.xx1 = (int)(this.screenWidth - (this.screenWidth * this.calibrationMargin + 40));
                        this.yy1 = ((int)(this.screenHeight * this.calibrationMargin)) - 40;
                        this.dstX[1] = this.x;
                        this.dstY[1] = this.y;
                        this.x = (int)(this.screenWidth * this.calibrationMargin);
                        this.y = this.screenHeight - (int)(this.screenHeight * this.calibrationMargin);
                        this.xx2 = (int)(this.screenWidth * this.calibrationMargin - 40);
                        this.yy2 = (int)(this.screenHeight - (this.screenHeight * this.calibrationMargin + 40));
                        this.dstX[2] = this.x;
                        this.dstY[2] = this.y;
                        this.x = this.screenWidth - (int)(this.screenWidth * this.calibrationMargin);
                        this.y = this.screenHeight - (int)(this.screenHeight * this.calibrationMargin);
                        this.xx3 = (int)(this.screenWidth - (this.screenWidth * this.calibrationMargin + 40));
                        this.yy3 = (int)(this.screenHeight - (this.screenHeight * this.calibrationMargin + 40));
                        this.nRF_AutoCalibration_Form.Refresh();
                        this.dstX[3] = this.x;
                        this.dstY[3] = this.y;
                        this.AutoCalibration_Targer_4Position(this.xx1, this.yy1, this.xx2, this.yy2, this.xx3, this.yy3);
                        this.AC_count = 0;
                        break;
                    case 6:
                        // Logs the four targets and the four measured points. Each insert goes to
                        // index 0, so the last line inserted, the separator, ends up on top with
                        // srcX just below it.
                        this.listBox2.Items.Insert(0, "=== screen : target position ======== ");
                        this.listBox2.Items.Insert(0, "dstY " + this.dstY[0].ToString() + " , " + this.dstY[1].ToString() + " , " + this.dstY[2].ToString() + " , " + this.dstY[3].ToString() );
                        this.listBox2.Items.Insert(0, "dstX " + this.dstX[0].ToString() + " , " + this.dstX[1].ToString() + " , " + this.dstX[2].ToString() + " , " + this.dstX[3].ToString() );

                        this.listBox2.Items.Insert(0, "=== cmos + light pen ======== ");
                        this.listBox2.Items.Insert(0, "srcY " + this.srcY[0].ToString() + " , " + this.srcY[1].ToString() + " , " + this.srcY[2].ToString() + " , " + this.srcY[3].ToString() );
                        this.listBox2.Items.Insert(0, "srcX " + this.srcX[0].ToString() + " , " + this.srcX[1].ToString() + " , " + this.srcX[2].ToString() + " , " + this.srcX[3].ToString() );
                        this.listBox2.Items.Insert(0, "=========== ");

                        // A true result means a point fell outside its expected region.
                        // AutoCalibration_Unexpected_Error has then already run inside the check,
                        // either restarting at state 1 or ending the process, so this case does
                        // nothing more.
                        if ( ! this.AutoCalibration_Coordinates_Unexpected_Location_Check())
                        {
                            this.nRF_Timer.Enabled = false;
                            this.Run_Calibration_Or_AutoC_Data = 1;

                            // A str_brand of "P" selects the P correction; "A" and any other
                            // value, null included, select the A correction. Either runs before
                            // srcX/srcY are handed to the warper.
                            if (this.str_brand == "A")
                            {
                                this.AutoCalibration_Lens_Distortion_Correction_A();
                            }
                            else
                            {
                                if (this.str_brand == "P")
                                {
                                    this.AutoCalibration_Lens_Distortion_Correction_P();
                                }
                                else
                                {
                                    this.AutoCalibration_Lens_Distortion_Correction_A();
                                }
                            }
                            // The warper gets the destination corners and then the source corners
                            // in the same 0..3 order, and computeWarp runs only after both are
                            // set.
                            this.warper.setDestination(this.dstX[0], this.dstY[0], this.dstX[1], this.dstY[1], this.dstX[2], this.dstY[2], this.dstX[3], this.dstY[3]);
                            this.warper.setSource(this.srcX[0], this.srcY[0], this.srcX[1], this.srcY[1], this.srcX[2], this.srcY[2], this.srcX[3], this.srcY[3]);
                            this.warper.computeWarp();

                            // The calibration form is closed and disposed here, so nothing later
                            // in this branch draws on it.
                            this.nRF_AutoCalibration_Form.Close();
                            this.nRF_AutoCalibration_Form.Dispose();
                            this.AC_count = 0;
                            // The cursor is placed at 80% of the width and height using the screen
                            // size held during calibration; the size is read again from the
                            // primary screen only afterwards.
                            Cursor.Position = new Point((int)(this.screenWidth - (this.screenWidth * 0.2)), (int)(this.screenHeight - (this.screenHeight * 0.2)));
                            Cursor.Show();
                            this.screenWidth = Screen.PrimaryScreen.Bounds.Width;
                            this.screenHeight = Screen.PrimaryScreen.Bounds.Height;

                            this.Run_Ctrl_XX_Is = false;
                            this.AutoCalibrationMode_Is = false;

                            this.AutoCalibration_Shutter(0);

                            if (this.nRF_SP6_Wireless_Model_Is)
                            {
                                this.Read_File_Bin(false);
                            }
                            // Calibration_StoreIndex is set to 2 and logged before
                            // nRF_SetCalibrationData runs.
                            this.Calibration_StoreIndex = 2;   
                            this.listBox2.Items.Insert(0,"Calibration_StoreIndex : " + this.Calibration_StoreIndex.ToString());
                            this.nRF_SetCalibrationData();

                            this.Menu_Status(3);
                            this.Set_Calibration_Status(1);
                            this.Send_Message_LightPenIII_ShowToolBar();
                            this.smoothingBufferIndex = 0;
                            this.ManualCalibrationState = 0;

                            this.notifyIcon1.ContextMenuStrip.Enabled = true;

                            // Wireless models, which also read the bin file again above, start
                            // pairing-data retrieval from index 0.
                            if (this.nRF_SP6_Wireless_Model_Is)
                            {
                                this.RetrieveIndex = 0;
                                this.nRF_AskDongle_RetrievePairingData(0);
                            }

                            this.nRF_Set_CG_One_Object_Default_Setting();
                            this.listBox2.Items.Insert(0," AutoCalibration == Done");
                        }
                        break;

                    default:
                        // Any state outside 1 to 6, 0 included, is set to 0 without drawing.
                        this.AutoCalibrationState = 0;
                        break;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Moves capture on by one step per call, with AC_count counting calls since the current
        /// target appeared. In states 1 to 4, calls inside a sampling window add this.x/this.y to
        /// the ring buffer AvgBuffer and overwrite srcX/srcY[state−1] with the running average, and
        /// calls just past the window do nothing. The first call after that stops nRF_Timer and
        /// goes to the next state through AutoCalibration_DestinationData. State 5 copies x_in/y_in
        /// instead of averaging, and state 6 waits.
        /// </summary>
        private void AutoCalibration_SourceData()
        {
            try
            {
                this.listBox2.Items.Insert(0, " AutoC_Source/AutoCalibrationState == " + this.AutoCalibrationState.ToString( ));
                PointF average0;
                PointF average1;
                PointF average2;
                PointF average3;
                switch (this.AutoCalibrationState)
                {
                    case 1:
                        this.AC_count++;
                        // Target 0 samples on counts 31 to int_AutoC_Circle_radius−1 and finishes
                        // at int_AutoC_Circle_radius+2. With a radius of 40 that is nine samples
                        // (31..39), no action at 40 and 41, and the finish at 42. A radius of 31
                        // or less gives no samples, so srcX[0] keeps whatever value it held.
                        if (this.AC_count > 30 && this.AC_count < (int_AutoC_Circle_radius ))
                        {
                            // AvgBufferIndex keeps growing across targets and the modulo wraps it
                            // into the buffer, so when AvgAmount is larger than the samples taken
                            // so far for this target, the average also takes in earlier samples.
                            this.AvgBuffer[this.AvgBufferIndex % AvgBufferSize].X = this.x;
                            this.AvgBuffer[this.AvgBufferIndex % AvgBufferSize].Y = this.y;
                            this.AvgBufferIndex++;
                            average0 = this.AutoC_Average(this.AvgAmount);
                            this.srcX[0] = average0.X;
                            this.srcY[0] = average0.Y;
                        }
                        else if (this.AC_count > (int_AutoC_Circle_radius +1))
                        {
                            // Stopping nRF_Timer and zeroing AC_count before
                            // AutoCalibration_DestinationData lets that call re-arm the timer and
                            // count afresh for the next target.
                            this.nRF_Timer.Enabled = false;
                            this.AC_count = 0;
                            this.AutoCalibration_TimeUp_Is = false;
                            this.listBox2.Items.Insert(0, "*src0= " + this.srcX[0].ToString() + "," + this.srcY[0].ToString() );
                            // One-by-one mode goes on to target 1 (state 2); otherwise state 5
                            // shows targets 1 to 3 together.
                            if (this.AutoC_OneByOne_WhiteSpotTarger_Is)
                            {
                                this.AutoCalibrationState = 2;
                            }
                            else
                            {
                                this.AutoCalibrationState = 5;
                            }
                            this.AutoCalibration_DestinationData();
                        }
                        break;

                    case 2:
                        this.AC_count++;
                        // Targets 1 to 3 sample on counts 21 to 29, nine samples, do nothing at 30
                        // and 31, and finish on count 32.
                        if (this.AC_count > 20 && this.AC_count < 30)
                        {
                            this.AvgBuffer[this.AvgBufferIndex % AvgBufferSize].X = this.x;
                            this.AvgBuffer[this.AvgBufferIndex % AvgBufferSize].Y = this.y;
                            this.AvgBufferIndex++;
                            average1 = this.AutoC_Average(this.AvgAmount);
                            this.srcX[1] = average1.X;
                            this.srcY[1] = average1.Y;
                        }
                        else if (this.AC_count > 31)
                        {
                            this.nRF_Timer.Enabled = false;
                            this.AC_count = 0;
                            this.AutoCalibration_TimeUp_Is = false;
                            this.listBox2.Items.Insert(0, "*src1= " + this.srcX[1].ToString() + "," + this.srcY[1].ToString());
                            if (this.AutoC_OneByOne_WhiteSpotTarger_Is)
                            {
                                this.AutoCalibrationState = 3;
                            }
                            else
                            {
                                this.AutoCalibrationState = 5;
                            }
                            this.AutoCalibration_DestinationData();
                        }
                        break;

                    case 3:
                        this.AC_count++;
                        if (this.AC_count > 20 && this.AC_count < 30)
                        {
                            this.AvgBuffer[this.AvgBufferIndex % AvgBufferSize].X = this.x;
                            this.AvgBuffer[this.AvgBufferIndex % AvgBufferSize].Y = this.y;
                            this.AvgBufferIndex++;
                            average2 = this.AutoC_Average(this.AvgAmount);
                            this.srcX[2] = average2.X;
                            this.srcY[2] = average2.Y;
                        }
                        else if (this.AC_count > 31)
                        {
                            this.nRF_Timer.Enabled = false;
                            this.AC_count = 0;
                            this.AutoCalibration_TimeUp_Is = false;
                            this.listBox2.Items.Insert(0, "*src2= " + this.srcX[2].ToString() + "," + this.srcY[2].ToString());
                            if (this.AutoC_OneByOne_WhiteSpotTarger_Is)
                            {
                                this.AutoCalibrationState = 4;
                            }
                            else
                            {
                                this.AutoCalibrationState = 5;
                            }
                            this.AutoCalibration_DestinationData();
                        }
                        break;

                    case 4:
                        this.AC_count++;
                        if (this.AC_count > 20 && this.AC_count < 30)
                        {
                            this.AvgBuffer[this.AvgBufferIndex % AvgBufferSize].X = this.x;
                            this.AvgBuffer[this.AvgBufferIndex % AvgBufferSize].Y = this.y;
                            this.AvgBufferIndex++;
                            average3 = this.AutoC_Average(this.AvgAmount);
                            this.srcX[3] = average3.X;
                            this.srcY[3] = average3.Y;
                        }
                        else if (this.AC_count > 31)
                        {
                            this.nRF_Timer.Enabled = false;
                            this.AC_count = 0;
                            this.AutoCalibration_TimeUp_Is = false;
                            this.listBox2.Items.Insert(0, "*src3= " + this.srcX[3].ToString() + "," + this.srcY[3].ToString());
                            // After the fourth target the points go straight to state 6, where
                            // AutoCalibration_DestinationData checks them and builds the warp.
                            this.AutoCalibrationState = 6;
                            this.AutoCalibration_DestinationData();
                        }
                        break;

                    case 5:
                        // Checked on every call in state 5, before counting. If either coordinate
                        // of source point 0 equals 65535, the run goes to
                        // AutoCalibration_Unexpected_Error instead of capturing points 1 to 3.
                        if ((this.srcX[0] == 65535f) || (this.srcY[0] == 65535f))
                        {
                            this.AutoCalibration_Unexpected_Error();
                        }
                        else
                        {
                            this.AC_count++;
                            // AC_count is zeroed when state 5's targets are drawn. Calls 1 to 19
                            // each copy the current x_in/y_in entries 1 to 3 into srcX/srcY,
                            // replacing the last copy, and call 20 ends capture; these three
                            // points are not averaged.
                            if (this.AC_count < 20)
                            {
                                this.srcX[1] = this.x_in[1];
                                this.srcY[1] = this.y_in[1];
                                this.srcX[2] = this.x_in[2];
                                this.srcY[2] = this.y_in[2];
                                this.srcX[3] = this.x_in[3];
                                this.srcY[3] = this.y_in[3];
                            }
                            else
                            {
                                this.nRF_Timer.Enabled = false;
                                this.AutoCalibration_TimeUp_Is = false;
                                this.listBox2.Items.Insert(0, "*src0= " + this.srcX[0] + "," + this.srcY[0] + " 1= " + this.srcX[1] + "," + this.srcY[1] + " 2= " + this.srcX[2] + "," + this.srcY[2]  + " 3= " + this.srcX[3] + "," + this.srcY[3] );
                                this.AC_count = 0;
                                this.AutoCalibrationState = 6;
                                this.AutoCalibration_DestinationData();
                            }
                        }
                        break;
                    case 6:
                        // State 6 is handled entirely by AutoCalibration_DestinationData, so calls
                        // arriving here do nothing.
                        break;

                    default:
                        this.AutoCalibrationState = 0;
                        break;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Counts failed attempts in AutoC_Fail_Count and retries up to three times, each time
        /// restarting at state 1 with another parameter option and capture mode: Option2 with
        /// all-at-once capture, then Option3 one-by-one, then Option4 all-at-once. The fourth
        /// failure zeroes the count, ends the process and shows the failure message. Each retry
        /// calls AutoCalibration_DestinationData directly, so it runs nested inside whichever call
        /// found the failure.
        /// </summary>
        private void AutoCalibration_Unexpected_Error()
        {
            this.AutoC_Fail_Count++;

            if (this.AutoC_Fail_Count == 1)
            {
                // After the dummy pattern, the single circle is drawn at screenWidth+80,
                // screenHeight+80, past the screen size used for targets, so the visible result is
                // a refreshed black form.
                this.AutoCalibration_DummyTarger_4Position();
                this.AutoCalibration_Targer_Position((int)this.screenWidth + 80, (int)this.screenHeight + 80);
                this.nRF_Set_CG_parameter_Option2();
                this.AutoC_OneByOne_WhiteSpotTarger_Is = false;
                this.AutoCalibrationState = 1;
                this.AutoCalibration_DestinationData();
                return;
            }
            if (this.AutoC_Fail_Count == 2)
            {
                this.AutoCalibration_DummyTarger_4Position();
                this.AutoCalibration_Targer_Position((int)this.screenWidth + 80, (int)this.screenHeight + 80);
                this.nRF_Set_CG_parameter_Option3();
                this.AutoC_OneByOne_WhiteSpotTarger_Is = true;
                this.AutoCalibrationState = 1;
                this.AutoCalibration_DestinationData();
                return;
            }
            if (this.AutoC_Fail_Count == 3)
            {
                this.AutoCalibration_DummyTarger_4Position();
                this.AutoCalibration_Targer_Position((int)this.screenWidth + 80, (int)this.screenHeight + 80);
                this.nRF_Set_CG_parameter_Option4();
                this.AutoC_OneByOne_WhiteSpotTarger_Is = false;
                this.AutoCalibrationState = 1;
                this.AutoCalibration_DestinationData();
                return;
            }

            // Zeroing AutoC_Fail_Count before exiting lets the next calibration start again at the
            // first retry option; nRF_AutoCalibration_ProcessExit zeroes it as well.
            this.AutoC_Fail_Count = 0;
            this.AutoCalibration_TimeUp_Is = false;
            this.nRF_AutoCalibration_ProcessExit();
            this.Message_AutoCalibration_Failure();
        }

        /// <summary>
        /// Draws one white 80×80 circle whose bounding box starts at (pos_X, pos_Y) on a black
        /// form. Refresh comes first because it repaints the form and wipes anything drawn earlier
        /// through CreateGraphics; a circle drawn before it would be erased. The drawing is not
        /// kept for later repaints, so any later Refresh clears this circle too.
        /// </summary>
        private void AutoCalibration_Targer_Position(int pos_X, int pos_Y)
        {
            try
            {
                this.nRF_AutoCalibration_Form.Refresh();
                this.nRF_AutoCalibration_Form.BackColor = Color.FromArgb(0, 0, 0);
                Graphics graphics = this.nRF_AutoCalibration_Form.CreateGraphics();
                SolidBrush brush = new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff));
                graphics.FillEllipse(brush, pos_X, pos_Y, 80, 80);
                graphics.Dispose();
                brush.Dispose();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Draws targets 1 to 3 at once, each a white circle int_AutoC_Circle_radius×2 across with
        /// its box starting at the given point. Unlike AutoCalibration_Targer_Position it leaves
        /// BackColor as it is.
        /// </summary>
        private void AutoCalibration_Targer_4Position(int pos_X2, int pos_Y2, int pos_X3, int pos_Y3, int pos_X4, int pos_Y4)
        {
            try
            {
                this.nRF_AutoCalibration_Form.Refresh();
                Graphics graphics = this.nRF_AutoCalibration_Form.CreateGraphics();
                SolidBrush brush = new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff));
                graphics.FillEllipse(brush, pos_X2, pos_Y2, int_AutoC_Circle_radius*2, int_AutoC_Circle_radius *2);
                graphics.FillEllipse(brush, pos_X3, pos_Y3, int_AutoC_Circle_radius *2, int_AutoC_Circle_radius *2);
                graphics.FillEllipse(brush, pos_X4, pos_Y4, int_AutoC_Circle_radius *2, int_AutoC_Circle_radius *2);
                graphics.Dispose();
                brush.Dispose();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Shows a white form with four black circles, each 2×int_AutoC_Circle_radius across and
        /// centred on a point: the screen centre and the top-right, bottom-left and bottom-right
        /// targets, but not the top-left one.
        /// </summary>
        private void AutoCalibration_DummyTarger_4Position()
        {
            try
            {
                int circleRadius = int_AutoC_Circle_radius;
                int circleDiameter =   circleRadius * 2;

                this.nRF_AutoCalibration_Form.BackColor = Color.FromArgb(0xff, 0xff, 0xff);
                this.nRF_AutoCalibration_Form.Refresh();
                Graphics graphics = this.nRF_AutoCalibration_Form.CreateGraphics();

                SolidBrush brush = new SolidBrush(Color.FromArgb(0, 0, 0));
                
                // On 1920×1080 with a radius of 40, the centre circle's box starts at (920, 500)
                // and is 80 across, so it is centred on (960, 540).
                graphics.FillEllipse(brush, ((int)this.screenWidth / 2) - circleRadius , ((int)this.screenHeight / 2) - circleRadius , circleDiameter, circleDiameter );
                graphics.FillEllipse(brush, (int)(this.screenWidth - (this.screenWidth * this.calibrationMargin + circleRadius)), ((int)(this.screenHeight * this.calibrationMargin)) - circleRadius , circleDiameter, circleDiameter );
                graphics.FillEllipse(brush, (int)(this.screenWidth * this.calibrationMargin - circleRadius ), (int)(this.screenHeight - (this.screenHeight * this.calibrationMargin + circleRadius)), circleDiameter, circleDiameter );
                graphics.FillEllipse(brush, (int)(this.screenWidth - (this.screenWidth * this.calibrationMargin + circleRadius)), (int)(this.screenHeight - (this.screenHeight * this.calibrationMargin + circleRadius)), circleDiameter, circleDiameter);
                graphics.Dispose();
                brush.Dispose();
                // Sleeping holds this thread, so the white pattern stays up for 800 ms and nothing
                // else on the thread runs meanwhile; BackColor goes back to black only afterwards.
                Thread.Sleep(800);
                this.nRF_AutoCalibration_Form.BackColor = Color.FromArgb(0, 0, 0);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Refreshes the form, then outlines in dark grey a 706×436 rectangle centred on the
        /// screen, since 0x2c2 and 0x1b4 are 706 and 436 and 353 and 218 are half of each. It then
        /// marks (cmosX, cmosY) with a 3×3 white square, both shapes using 5-pixel pens. The
        /// Graphics is created before Refresh but used after it, so the refresh does not wipe these
        /// shapes.
        /// </summary>
        private void nRF_AutoCalibration_CmosArea_Detect(float cmosX, float cmosY)
        {
            try
            {
                Graphics graphics = this.nRF_AutoCalibration_Form.CreateGraphics();
                Pen pen = new Pen(Color.FromArgb(0x40, 0x40, 0x40), 5f);
                Pen pen2 = new Pen(Color.FromArgb(0xff, 0xff, 0xff), 5f);
                this.nRF_AutoCalibration_Form.Refresh();
                graphics.DrawRectangle(pen, (int)((this.screenWidth / 2f) - 353f), (int)((this.screenHeight / 2f) - 218f), 0x2c2, 0x1b4);
                graphics.DrawRectangle(pen2, (int)cmosX, (int)cmosY, 3, 3);
                graphics.Dispose();
                pen.Dispose();
                pen2.Dispose();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        private void nRF_AutoCalibration_Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape cancels calibration.
                if (e.KeyCode == Keys.Escape)
                {
                    // nRF_AutoCalibration_ProcessExit closes and disposes the form raising this
                    // event, so it is the last step of the handler.
                    this.nRF_AutoCalibration_ProcessExit();
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Leaves calibration from any state. It clears the run flags, restores the default CG
        /// setting and the shutter, stops nRF_Timer, puts the cursor at 80% of the screen and sets
        /// AutoCalibrationState to 0. It then enables the calibration and setting menus again and
        /// closes and disposes the form. Unlike the success path in state 6, it stores no
        /// calibration data and does not touch the warper.
        /// </summary>
        private void nRF_AutoCalibration_ProcessExit()
        {
            try
            {
                this.Run_Ctrl_XX_Is = false;
                this.AutoCalibrationMode_Is = false;
                this.nRF_Set_CG_One_Object_Default_Setting();
                Cursor.Show();

                this.AutoCalibration_Shutter(0);
                // Stopping the timer and clearing the time-up flag keep later ticks (the timer is
                // started again by other jobs) from running the state machine after the form is
                // disposed.
                this.nRF_Timer.Stop();
                this.AutoCalibration_TimeUp_Is = false;
                // Uses the screen size held during calibration; on 1920×1080 the cursor goes to
                // (1536, 864).
                Cursor.Position = new Point((int)(this.screenWidth - (this.screenWidth * 0.2)), (int)(this.screenHeight - (this.screenHeight * 0.2)));
                Cursor.Show();
                this.AutoCalibrationState = 0;
                this.Set_Calibration_Status(1);

                this.Menu_Calibration_Mode.Enabled = true;
                this.Menu_Calibration_Manual.Enabled = true;
                this.Menu_Calibration_Auto.Enabled = true;
                this.Menu_Setting.Enabled = true;
                this.Menu_Setting_Mouse.Enabled = true;
                this.Menu_Setting_Touch.Enabled = true;

                this.nRF_AutoCalibration_Form.Close();
                this.nRF_AutoCalibration_Form.Dispose();
                this.listBox2.Items.Insert(0," Auto Calibration Process : Stop ");
                this.Send_Message_LightPenIII_ShowToolBar();
                // With AutoC_Fail_Count at 0, the next run starts over at the first retry option.
                this.AutoC_Fail_Count = 0;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Returns true when a source point lies outside the region its layout expects, and false
        /// when all four fit. The layout is chosen from the points themselves. If the top pair (0,
        /// 1) spans less width than the bottom pair (2, 3), points 0 and 1 are expected in the
        /// upper half, otherwise in the lower half, and comparing X within a pair sets which one
        /// goes left. The first point out of range is logged with its branch label, and
        /// AutoCalibration_Unexpected_Error runs before true is returned, so a failing call also
        /// restarts or ends the run.
        /// </summary>
        public bool AutoCalibration_Coordinates_Unexpected_Location_Check()
        {
            try
            {
                // Spreads are truncated to int before comparing, so spreads of 10.7 and 10.2 count
                // as equal, and equal spreads take the lower-half branches.
                int topPairSpread = (int)Math.Abs(this.srcX[0] - this.srcX[1]);
                int bottomPairSpread = (int)Math.Abs(this.srcX[2] - this.srcX[3]);
                bool failed = false;
                if (topPairSpread < bottomPairSpread)
                {
                    // Here point 0 must be upper-left, 1 upper-right, 2 lower-left and 3
                    // lower-right. On 1920×1080, points (300,200), (1500,220), (200,800) and
                    // (1600,850) give spreads 1200 < 1400 and 300 < 1500, every point sits in its
                    // band, and the result is false.
                    if (this.srcX[0] < this.srcX[1])
                    {
                        // Bounds are fractions of the screen size: the low band runs from 0.01 to
                        // 0.5 and the high band from 0.5 to 1.4, ends included, so a value exactly
                        // at half the screen passes either band. For 1920×1080 the X bands are
                        // 19.2–960 and 960–2688, and the Y bands 10.8–540 and 540–1512.
                        if ((((this.srcX[0] < (this.screenWidth * 0.01)) || (this.srcX[0] > (this.screenWidth * 0.5))) || (this.srcY[0] < (this.screenHeight * 0.01))) || (this.srcY[0] > (this.screenHeight * 0.5)))
                        {
                            this.listBox2.Items.Insert(0, "front 0");
                            this.AutoCalibration_Unexpected_Error();
                            failed = true;
                        }
                        else if ((((this.srcX[1] < (this.screenWidth * 0.5)) || (this.srcX[1] > (this.screenWidth * 1.4))) || (this.srcY[1] < (this.screenHeight * 0.01))) || (this.srcY[1] > (this.screenHeight * 0.5)))
                        {
                            this.listBox2.Items.Insert(0, "front 1");
                            this.AutoCalibration_Unexpected_Error();
                            failed = true;
                        }
                        else if ((((this.srcX[2] < (this.screenWidth * 0.01)) || (this.srcX[2] > (this.screenWidth * 0.5))) || (this.srcY[2] < (this.screenHeight * 0.5))) || (this.srcY[2] > (this.screenHeight * 1.4)))
                        {
                            this.listBox2.Items.Insert(0, "front 2");
                            this.AutoCalibration_Unexpected_Error();
                            failed = true;
                        }
                        else if ((((this.srcX[3] < (this.screenWidth * 0.5)) || (this.srcX[3] > (this.screenWidth * 1.4))) || (this.srcY[3] < (this.screenHeight * 0.5))) || (this.srcY[3] > (this.screenHeight * 1.4)))
                        {
                            this.listBox2.Items.Insert(0, "front 3");
                            this.AutoCalibration_Unexpected_Error();
                            failed = true;
                        }
                        else
                        {
                            failed = false;
                        }
                    }
                    else if ((((this.srcX[0] < (this.screenWidth * 0.5)) || (this.srcX[0] > (this.screenWidth * 1.4))) || (this.srcY[0] < (this.screenHeight * 0.01))) || (this.srcY[0] > (this.screenHeight * 0.5)))
                    {
                        // This branch is reached when point 0 is not left of point 1, and it
                        // expects point 0 upper-right, 1 upper-left, 2 lower-right and 3
                        // lower-left.
                        this.listBox2.Items.Insert(0, "rear 0");
                        this.AutoCalibration_Unexpected_Error();
                        failed = true;
                    }
                    else if ((((this.srcX[1] < (this.screenWidth * 0.01)) || (this.srcX[1] > (this.screenWidth * 0.5))) || (this.srcY[1] < (this.screenHeight * 0.01))) || (this.srcY[1] > (this.screenHeight * 0.5)))
                    {
                        this.listBox2.Items.Insert(0, "rear 1");
                        this.AutoCalibration_Unexpected_Error();
                        failed = true;
                    }
                    else if ((((this.srcX[2] < (this.screenWidth * 0.5)) || (this.srcX[2] > (this.screenWidth * 1.4))) || (this.srcY[2] < (this.screenHeight * 0.5))) || (this.srcY[2] > (this.screenHeight * 1.4)))
                    {
                        this.listBox2.Items.Insert(0, "rear 2");
                        this.AutoCalibration_Unexpected_Error();
                        failed = true;
                    }
                    else if ((((this.srcX[3] < (this.screenWidth * 0.01)) || (this.srcX[3] > (this.screenWidth * 0.5))) || (this.srcY[3] < (this.screenHeight * 0.5))) || (this.srcY[3] > (this.screenHeight * 1.4)))
                    {
                        this.listBox2.Items.Insert(0, "rear 3");
                        this.AutoCalibration_Unexpected_Error();
                        failed = true;
                    }
                    else
                    {
                        failed = false;
                    }
                }
                else if (this.srcX[2] < this.srcX[3])
                {
                    // With the top pair at least as wide as the bottom pair and point 2 left of
                    // point 3, points 0 and 1 are expected in the lower half (0 left, 1 right) and
                    // points 2 and 3 in the upper half (2 left, 3 right).
                    if ((((this.srcX[0] < (this.screenWidth * 0.01)) || (this.srcX[0] > (this.screenWidth * 0.5))) || (this.srcY[0] < (this.screenHeight * 0.5))) || (this.srcY[0] > (this.screenHeight * 1.4)))
                    {
                        this.listBox2.Items.Insert(0, "ceiling and rear 0");
                        this.AutoCalibration_Unexpected_Error();
                        failed = true;
                    }
                    else if ((((this.srcX[1] < (this.screenWidth * 0.5)) || (this.srcX[1] > (this.screenWidth * 1.4))) || (this.srcY[1] < (this.screenHeight * 0.5))) || (this.srcY[1] > (this.screenHeight * 1.4)))
                    {
                        this.listBox2.Items.Insert(0, "ceiling and rear 1");
                        this.AutoCalibration_Unexpected_Error();
                        failed = true;
                    }
                    else if ((((this.srcX[2] < (this.screenWidth * 0.01)) || (this.srcX[2] > (this.screenWidth * 0.5))) || (this.srcY[2] < (this.screenHeight * 0.01))) || (this.srcY[2] > (this.screenHeight * 0.5)))
                    {
                        this.listBox2.Items.Insert(0, "ceiling and rear 2");
                        this.AutoCalibration_Unexpected_Error();
                        failed = true;
                    }
                    else if ((((this.srcX[3] < (this.screenWidth * 0.5)) || (this.srcX[3] > (this.screenWidth * 1.4))) || (this.srcY[3] < (this.screenHeight * 0.01))) || (this.srcY[3] > (this.screenHeight * 0.5)))
                    {
                        this.listBox2.Items.Insert(0, "ceiling and rear 3");
                        this.AutoCalibration_Unexpected_Error();
                        failed = true;
                    }
                    else
                    {
                        failed = false;
                    }
                }
                else if ((((this.srcX[0] < (this.screenWidth * 0.5)) || (this.srcX[0] > (this.screenWidth * 1.4))) || (this.srcY[0] < (this.screenHeight * 0.5))) || (this.srcY[0] > (this.screenHeight * 1.4)))
                {
                    // Remaining case, point 2 not left of point 3: 0 lower-right, 1 lower-left, 2
                    // upper-right, 3 upper-left.
                    this.listBox2.Items.Insert(0, "front and ceiling 0");
                    this.AutoCalibration_Unexpected_Error();
                    failed = true;
                }
                else if ((((this.srcX[1] < (this.screenWidth * 0.01)) || (this.srcX[1] > (this.screenWidth * 0.5))) || (this.srcY[1] < (this.screenHeight * 0.5))) || (this.srcY[1] > (this.screenHeight * 1.4)))
                {
                    this.listBox2.Items.Insert(0, "front and ceiling 1");
                    this.AutoCalibration_Unexpected_Error();
                    failed = true;
                }
                else if ((((this.srcX[2] < (this.screenWidth * 0.5)) || (this.srcX[2] > (this.screenWidth * 1.4))) || (this.srcY[2] < (this.screenHeight * 0.01))) || (this.srcY[2] > (this.screenHeight * 0.5)))
                {
                    this.listBox2.Items.Insert(0, "front and ceiling 2");
                    this.AutoCalibration_Unexpected_Error();
                    failed = true;
                }
                else if ((((this.srcX[3] < (this.screenWidth * 0.01)) || (this.srcX[3] > (this.screenWidth * 0.5))) || (this.srcY[3] < (this.screenHeight * 0.01))) || (this.srcY[3] > (this.screenHeight * 0.5)))
                {
                    this.listBox2.Items.Insert(0, "front and ceiling 3");
                    this.AutoCalibration_Unexpected_Error();
                    failed = true;
                }
                else
                {
                    failed = false;
                }
                return failed;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Averages the last min(AvgAmount, AvgBufferIndex) samples written to the ring buffer,
        /// reading slots modulo AvgBufferSize. With AvgBufferIndex 12 and AvgAmount 5 it averages
        /// slots 7 to 11; with AvgBufferIndex 3, first is clamped to 0 and three samples are
        /// averaged. With nothing written yet, count is 0 and the float division yields NaN; the
        /// callers here always write a sample first.
        /// </summary>
        private PointF AutoC_Average(int AvgAmount)
        {
            try
            {
                PointF average = new PointF(0f, 0f);
                int first = this.AvgBufferIndex - AvgAmount;
                if (first < 0)
                {
                    first = 0;
                }
                int count = this.AvgBufferIndex - first;
                for (int i = first; i < this.AvgBufferIndex; i++)
                {
                    average.X += this.AvgBuffer[i % AvgBufferSize].X;
                    average.Y += this.AvgBuffer[i % AvgBufferSize].Y;
                }
                average.X /= count;
                average.Y /= count;
                return average;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Splits the byte into a high-nibble major and a low-nibble minor, so 0x92 gives 9.2. A
        /// major above 7 sets suitable_version_for_4pens_gain_Is, which this method only ever sets
        /// to true. A major of 9 or more turns on both auto-calibration and lens-distortion
        /// correction; below 9, auto correction is off and lens-distortion correction follows
        /// checkBox_model_WA, so 0x85 gives the flag set but auto correction off.
        /// </summary>
        public void nRF_USB_Dongle_Version(byte dongle_ver)
        {
            try
            {
                int major;
                int minor;
                major = dongle_ver >> 4;
                minor = dongle_ver & 15;
                this.dongle_version = "SP6 USB Dongle, Version. " + major.ToString() + "." + minor.ToString();
                if (major > 7)
                {
                    this.suitable_version_for_4pens_gain_Is = true;
                }
                // Non-wireless units show the same numbers as the main board version and blank
                // cmos_version.
                if (!this.nRF_SP6_Wireless_Model_Is)
                {
                    this.dongle_version = "SP6 Main Board, Version. " + major.ToString() + "." + minor.ToString();
                    this.cmos_version = " ";
                }
                if (major >= 9)
                {
                    this.Run_Auto_Calibration_Correction_Is = true;
                    this.Run_Lens_Distortion_Correction_Is = true;
                }
                else
                {
                    this.Run_Auto_Calibration_Correction_Is = false;
                    if (this.checkBox_model_WA.Checked)   
                    {
                        this.Run_Lens_Distortion_Correction_Is = true;
                        this.listBox2.Items.Insert(0," Run_Lens_Distortion_Correction_Is = ?? " + this.Run_Lens_Distortion_Correction_Is.ToString());
                    }
                    else
                    {
                        this.Run_Lens_Distortion_Correction_Is = false;
                    }
                }
                this.listBox2.Items.Insert(0, this.dongle_version);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Uses the same nibble split, so 0x23 gives 2.3, but blanks the text unless
        /// suitable_version_for_4pens_gain_Is, which nRF_USB_Dongle_Version sets for a major above
        /// 7, and Dongle_PairingData_Ready_Is are both set. The order of the two checks does not
        /// change the result.
        /// </summary>
        private void nRF_CMOS_Version(byte cmos_ver)
        {
            int major = cmos_ver >> 4;
            int minor = cmos_ver & 15;
            this.cmos_version = "SP6 Main Board, Version. " + major.ToString() + "." + minor.ToString();
            if (!this.suitable_version_for_4pens_gain_Is)
            {
                this.cmos_version = " ";
            }
            if (!this.Dongle_PairingData_Ready_Is)
            {
                this.cmos_version = " ";
            }
            this.listBox2.Items.Insert(0,"cmos ver : " + this.cmos_version);
        }
    }
}
