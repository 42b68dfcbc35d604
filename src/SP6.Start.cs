/*
 * Start-up part of the tray form that drives a USB HID receiver. On load it fills the menu and
 * message texts from a culture-matched resource class, registers three global hot keys and looks
 * for the receiver, then hides the window. WndProc turns those hot keys into form layouts.
 * ListForHidDevice first enumerates HID interfaces and records matching device paths in VID_List.
 * A later call with Mode 2 opens the selected path and starts the background read thread, so
 * enumeration must run first. The rest averages recent pen points from ring buffers and posts
 * commands or pen coordinates to the target window, which is found by its title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SP3connector.Res.LangStr;

namespace SP3connector
{
    public partial class SP6 : System.Windows.Forms.Form
    {
        #region Fields
        /// <summary>
        /// The receiver's USB vendor and product id; ListForHidDevice keeps only this device.
        /// </summary>
        private const ushort SP6_Dongle_VendorID = 0x1209;
        private const ushort SP6_Dongle_ProductID = 0x0001;

        // Window messages to LightPenIII that have no number elsewhere in the code; they follow
        // the receiver's 1111..1129.
        private const uint WM_LightPen3_HideToolBar = 1130;
        private const uint WM_LightPen3_ShowToolBar = 1131;
        private const uint WM_LightPen3_Multi_Pen_DrawingFinished = 1132;
        private const uint WM_LightPen3_12Area = 1133;

        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int CP_NOCLOSE_BUTTON = 0x200;

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWow64Process(IntPtr hProcess, [MarshalAs(UnmanagedType.Bool)] out bool wow64Process);

        private delegate void ShowDataHandler(byte[] buffer);
        /// <summary>
        /// Bound once in the constructor to ShowHIDData, so it is never null once the form exists.
        /// </summary>
        private ShowDataHandler ShowData;
        /// <summary>
        /// Created and started at most once, by ListForHidDevice with Mode 2; a non-null value
        /// means the read loop already owns OpenHIDHandle.
        /// </summary>
        private Thread readThread;

        private Form nRF_PreviewWindow_Form;
        private Form nRF_AutoCalibration_Form;
        private Form nRF_PreviewPosition_Form;
        private Form nRF_DrawCanvas_Form;
        private Form ManualCalibrationForm;
        private Form ManualCalibrationForm_Extend;
        private Form detectForm;
        private PictureBox target;
        private PictureBox target_Extend;
        private Label DisplayText;
        private Label DisplayText_Extend;
        private Label Label_CountDown;
        private Label Label_PreviewWindow_CloseSlider;
        private Label Label_PreviewWindow_Start;
        private Label Label_info_R;
        private Label Label_info_G;
        private Label Label_cmos_info1;
        private Label Label_cmos_info2;
        private Label Label_bin;
        private TweenLibrary tween1 = new TweenLibrary();
        private PreviewForm previewDialog;

        private float[] srcY = new float[4];
        private float[] srcX_Extend = new float[4];
        private float[] srcY_Extend = new float[4];
        private float[] dstX_Extend = new float[4];
        private float[] dstY_Extend = new float[4];
        private float x;
        private float y;
        private int xx1;
        private int yy1;
        private int xx2;
        private int yy2;
        private int xx3;
        private int yy3;
        private float[] x_in = new float[4];
        private float[] y_in = new float[4];
        private bool x1_in_is;
        private bool x2_in_is;
        private bool x3_in_is;
        private float calibrationMargin = 0.1f;
        private int screenExtend_X;
        private int screenExtend_Y;
        private int DualScreen_ID_Main;
        private int DualScreen_ID_Extended;
        private bool vMain_xExtend_mode_Is;
        private Warper warper = new Warper();
        private Warper warper_extend = new Warper();
        private byte[] nRF_Retrieve_Buffer = new byte[180];
        private int Store_index;
        private int Calibration_StoreIndex;
        private int RetrieveIndex;
        private byte Run_Calibration_Or_AutoC_Data;
        private bool nRF_SP6_Wireless_Model_Is;
        private bool Dongle_PairingData_Ready_Is;
        private bool suitable_version_for_4pens_gain_Is;
        private string dongle_version = "";
        private string cmos_version = "";
        private int Get_model_parameter;
        private bool Can_Set_Model_Parameter_Is;
        private byte Get_CG3101_Noisy_Ratio_Data;
        private bool CG3101_Noisy_Ratio_Data_Is;
        private byte CG_bin_addr = 0x79;
        private string CG_Bin_data;
        private bool Strong_Ambient_Light_Is;
        private bool USB_Device_OnLine_Is;
        private bool b_IsDeviceOn;
        private bool detectFlag;
        private bool Knock_Door_First_Time_Only_Is;
        private bool Ask_Platform_OS_Only_OneTime_Is;
        private bool Switch_User_Process_Is;
        private ArrayList MyFiles = new ArrayList();
        /// <summary>
        /// Static, so one value is shared by every instance of the form.
        /// </summary>
        internal static int StoreFormMessage;
        private int Timer_Chk_Point_Switch;
        private int Timer_Temp_Chk;
        private bool nRF_Timer_Start_Hello_Is;
        private bool nRF_Timer_Start_hello_Ext_Is;
        private bool nRF_Timer_PreWindow_Is;
        private bool nRF_Timer_Gpen_Is;
        private bool nRF_Timer_AutoCalibration_Dummy_Is;
        private int int_PreWindow_AutoC_CountDown;
        /// <summary>
        /// One 30-point ring per pen letter, each with its own index below. Smoothed_Point reads
        /// them modulo 30, so an index may keep counting past 30.
        /// </summary>
        private PointF[] smoothingBuffer = new PointF[30];
        private PointF[] smoothingBufferB = new PointF[30];
        private PointF[] smoothingBufferC = new PointF[30];
        private PointF[] smoothingBufferD = new PointF[30];
        private int smoothingBufferIndex;
        private int smoothingBufferIndexB;
        private int smoothingBufferIndexC;
        private int smoothingBufferIndexD;
        /// <summary>
        /// Should stay at or below 30, the ring length; a larger amount makes Smoothed_Point wrap
        /// and count some entries twice.
        /// </summary>
        private int smoothingAmount = 5;
        private const int AvgBufferSize = 10;
        private PointF[] AvgBuffer = new PointF[AvgBufferSize];
        private int AvgBufferIndex;
        private int AvgAmount = 8;
        private int AutoCalibrationState;
        private int AC_count;
        private int AutoC_Fail_Count;
        private int int_AutoC_Circle_radius = 40;
        private bool AutoCalibration_TimeUp_Is;
        private bool AutoC_OneByOne_WhiteSpotTarger_Is;
        private bool AutoCalibrationMode_Is;
        private bool AutoCalibrationMode_PreDetect_Is;
        private int ManualCalibrationState;
        private int ManualCalibrationState_Extend;
        private bool CalibrationMode_Is;
        private bool ManualCalibrationMode_Is;
        private bool ManualCalibrationMode_Extend_Is;
        private bool Go_Next_Calibration_Position_Is;
        private int pointcount;
        private int pointcountrow;
        private int pointcountcol;
        private int pointcount_Extend;
        private int pointcountrow_Extend;
        private int pointcountcol_Extend;
        private bool nRF_Preview_CmosArea_Mode_Is;
        private bool nRF_Canvas_Mode_Is;
        private bool PreviewWindow_StrayLight_notification_Is;
        private bool run_Preview_Position_Is;
        private bool Label_Bin_TextDisplay_Is;
        private bool Get_Four_More_Points_Is;
        private int PrePosition_index;
        private int[] Red_PointX = new int[4];
        private int[] Red_PointY = new int[4];
        private int white_PointX;
        private int white_PointY;
        private int previewCount;
        private int Preview_Go_Status;
        private int Src1X;
        private int Src1Y;
        private int Src2X;
        private int Src2Y;
        private int gX;
        private int gY;
        private int rX;
        private int rY;
        private int Pen1Count;
        private int Pen2Count;
        private int Pen3Count;
        private int Pen4Count;
        private int Pen1Index;
        private int Pen2Index;
        private int Pen3Index;
        private int Pen4Index;
        private int PenIndex;
        private bool MultiPen_YoID_Is;
        private int Multi_Pen1_ID;
        private int Multi_Pen2_ID;
        private int Multi_Pen3_ID;
        private int Multi_Pen4_ID;
        private bool Multi_Pen1_ID_Chk_Is;
        private bool Multi_Pen2_ID_Chk_Is;
        private bool Multi_Pen3_ID_Chk_Is;
        private bool Multi_Pen4_ID_Chk_Is;
        private int MultiPen_Pen1X;
        private int MultiPen_Pen1Y;
        private int MultiPen_Pen2X = 65535;
        private int MultiPen_Pen2Y = 65535;
        private int MultiPen_Pen3X = 60000;
        private int MultiPen_Pen3Y = 60000;
        private int MultiPen_Pen4X = 70000;
        private int MultiPen_Pen4Y = 70000;
        private int The_Original_PointX;
        private int The_Original_PointY;
        private int The_Last_PointX;
        private int The_Last_PointY;
        private int LightPen_DualMode_Count;
        private bool Coordinates_SwitchTo_2ndPoint_Is;
        private int RightKey_Count;
        private bool RightKey_Pressed_Is;
        private bool RightKey_OnlyOneTime_Is;
        private PointF RightKeyCheck_A;
        private PointF RightKeyCheck_B = new PointF(65530f, 65530f);
        private bool eMouse_LeftButton_enabled_Is;
        private bool Pen1_FinishedDrawing_Is;
        private bool Pen2_FinishedDrawing_Is;
        private bool Use_Mouse_Hook_Is;
        private int PointOutside_status;
        private bool RightSideFlag;
        private bool LeftSideFlag;
        private bool TopSideFlag;
        private bool BottomSideFlag;
        private bool Point_Drawing_Outside_Is;
        private bool Point_Outside_GetReadyToSendMessage;
        private bool Check_Point_Outside_Is;
        private bool Run_Ctrl_F10_Is;
        private bool Run_Ctrl_F11_Is;
        private bool Ctrl_command_Is;
        private bool Ctrl6_ShowForm_Is;
        private bool Platform_WindowsXP_Is;
        private bool Platform_Windows7_Is;
        private bool vMouse_xMultiPen_Is;
        private bool vLightPen_Is;
        private bool run_win7_mouse_1stTime_Is;
        private bool Detect_Extend_Display_Off_Is;
        private string Msg_Calibration;
        private string Msg_CalibrationFinish;
        private string Msg_AutoCalibration_Fail;
        private string Msg_PreWindow_Start;
        private string Msg_PreviewWindow_CloseSlider;
        /// <summary>
        /// The only message text with a built-in default; the other Msg_ strings stay null until
        /// SP6_Load fills them from LangStr.
        /// </summary>
        private string Msg_filename_list_NoFile = "No *.bin file found.";
        #endregion

        public SP6()
        {
            InitializeComponent();
            // Binds ShowData here, before any read thread can exist.
            ShowData = new ShowDataHandler(ShowHIDData);
        }

        /// <summary>
        /// Start-up: texts, first menu state, hot keys and the receiver; the program then waits
        /// in the tray with this window hidden.
        /// </summary>
        private void SP6_Load(object sender, EventArgs e)
        {
            // detectForm refers to this main form itself, not to a separate window.
            detectForm = this;
            Set_Language_Strings(contextMenuStrip1.Items);
            Msg_Calibration = LangStr.GetString("Msg_Calibration");
            Msg_CalibrationFinish = LangStr.GetString("Msg_CalibrationFinish");
            Msg_AutoCalibration_Fail = LangStr.GetString("Msg_AutoCalibration_Fail");
            Msg_PreWindow_Start = LangStr.GetString("Msg_PreWindow_Start");
            Msg_PreviewWindow_CloseSlider = LangStr.GetString("Msg_PreviewWindow_CloseSlider");
            // State 0 is the first menu state; ListForHidDevice later moves the menu through
            // states 3 and 2 if a receiver is found.
            Menu_Status(0);
            str_Program_Name_Title = "SP6 Driver";
            str_Version_buildate = "Version. 6.10.2";
            Setting_Model_Parameter();

            // The ids 101, 102 and 103 must match the cases in WndProc; with MOD_CONTROL the keys
            // are Ctrl+F10, Ctrl+F11 and Ctrl+6.
            HotKey.RegKey(this.Handle, 101, Win32Api.MOD_CONTROL, Keys.F10);
            HotKey.RegKey(this.Handle, 102, Win32Api.MOD_CONTROL, Keys.F11);
            HotKey.RegKey(this.Handle, 103, Win32Api.MOD_CONTROL, Keys.D6);

            // Runs after the hot keys are registered and before the tray icon is shown.
            Does_nRF_Dongle_Exist();

            notifyIcon1.Visible = true;
            // Hide is queued rather than called, so it runs after the form has finished showing; a
            // Hide inside Load would be undone when the form becomes visible.
            BeginInvoke(new MethodInvoker(Hide));
        }

        #region Language
        private static ResourceManager langStr;

        /// <summary>
        /// The strings of the language class for the current UI culture.
        /// </summary>
        internal static ResourceManager LangStr
        {
            get
            {
                // Resolved on first use and cached for the whole process, so a UI culture change
                // after that has no effect on the texts.
                if (langStr == null)
                {
                    langStr = LangStr_For(CultureInfo.CurrentUICulture);
                }
                return langStr;
            }
        }

        /// <summary>
        /// The class of the exact culture, else of its neutral language, else English (US).
        /// </summary>
        private static ResourceManager LangStr_For(CultureInfo culture)
        {
            // Keys compare without regard to case. Some cultures have both a neutral entry and a
            // region entry, so an exact region match wins over the neutral language.
            Dictionary<string, ResourceManager> classes = new Dictionary<string, ResourceManager>(StringComparer.OrdinalIgnoreCase)
            {
                { "en-US", EnglishUsStrings.ResourceManager }, { "de", GermanStrings.ResourceManager },
                { "fr", fr.ResourceManager }, { "fr-FR", fr_FR.ResourceManager },
                { "it", it.ResourceManager }, { "it-IT", it_IT.ResourceManager },
                { "ja", ja.ResourceManager }, { "ja-JP", JapaneseJapanStrings.ResourceManager },
                { "ko", KoreanGenericStrings.ResourceManager }, { "ko-KR", KoreanKoreaStrings.ResourceManager },
                { "nl", nl.ResourceManager }, { "nl-NL", nl_NL.ResourceManager },
                { "pl", pl.ResourceManager }, { "pl-PL", pl_PL.ResourceManager },
                { "pt", PortugueseStrings.ResourceManager }, { "pt-PT", pt_PT.ResourceManager },
                { "ru", RussianStrings.ResourceManager }, { "ru-RU", RussianRussiaStrings.ResourceManager },
                { "sv", SwedishStrings.ResourceManager }, { "sv-SE", SwedishSwedenStrings.ResourceManager },
                { "th", th.ResourceManager }, { "th-TH", th_TH.ResourceManager },
                { "uk", uk.ResourceManager }, { "uk-UA", uk_UA.ResourceManager },
                { "vi", vi.ResourceManager }
            };
            ResourceManager manager;
            // The full name is tried first, then the two-letter language. For example, fr-CA finds
            // no entry for itself but finds fr, and vi-VN finds vi. es-ES finds neither and falls
            // through.
            if (classes.TryGetValue(culture.Name, out manager) || classes.TryGetValue(culture.TwoLetterISOLanguageName, out manager))
            {
                return manager;
            }
            // English (US) is the fallback for any culture not in the table.
            return classes["en-US"];
        }

        /// <summary>
        /// Each menu item's key is its name.
        /// </summary>
        private void Set_Language_Strings(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                // Separators and other non-menu items are skipped, and so are their children.
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    menuItem.Text = LangStr.GetString(menuItem.Name);
                    // Recurses into submenus, so nested items of any depth are translated.
                    Set_Language_Strings(menuItem.DropDownItems);
                }
            }
        }
        #endregion

        /// <summary>
        /// Hot keys 101 Ctrl+F10 (restore SP6_Wireless.bin), 102 Ctrl+F11 (the .bin file list)
        /// and 103 Ctrl+6 (this window).
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Only hot key messages are handled here; every message, hot keys included, still
            // reaches base.WndProc below.
            if (m.Msg == (int)Win32Api.WM_HOTKEY)
            {
                switch (m.WParam.ToInt32())
                {
                    case 101:
                        // Ctrl+F10 does nothing unless the wireless model flag is set.
                        if (!nRF_SP6_Wireless_Model_Is)
                        {
                            break;
                        }
                        Show_Form_Layout(1);
                        Show_This_Form();
                        // Calls the button handler directly with null sender and args, as if the
                        // button had been clicked.
                        bn_WriteStorePairingCode_Click(null, null);
                        break;
                    case 102:
                        // The list box text is set to the folder from CreateAppDataFolder under
                        // the Personal folder before the file list is built.
                        textBox_Filename_List.Text = CreateAppDataFolder(Environment.SpecialFolder.Personal, "SP6 Driver");
                        Show_Form_Layout(2);
                        Show_This_Form();
                        build_Filename_List();
                        break;
                    case 103:
                        // Sets a flag that only Ctrl+6 sets; the other two hot keys show the form
                        // without it.
                        Ctrl6_ShowForm_Is = true;
                        Show_Form_Layout(0);
                        Show_This_Form();
                        break;
                }
            }
            base.WndProc(ref m);
        }

        private void Show_This_Form()
        {
            // Restores a minimized window before showing it, so the form does not stay minimized
            // after Show.
            WindowState = FormWindowState.Normal;
            Show();
        }

        private void btn_reload_Click(object sender, EventArgs e)
        {
            // Runs the same receiver search as start-up.
            Does_nRF_Dongle_Exist();
        }

        #region Receiver
        /// <summary>
        /// Mode 0 lists the receivers into VID_List, or with both flags every HID device into
        /// listBox1. Mode 2 opens the selected receiver for read and write, once: the read thread
        /// keeps the handle.
        /// </summary>
        private void ListForHidDevice(Win32Api.HIDD_ATTRIBUTES Attributes, string DeviceType, uint DesiredAccess, uint ShareMode, bool ListAll, bool ShowAll, int Mode)
        {
            // Any Mode other than 2 takes the enumeration path below.
            if (Mode == 2)
            {
                // Opens the selected VID_List path only while the handle is still invalid, so
                // repeated calls reuse the handle that is already open.
                if (OpenHIDHandle == Win32Api.INVALID_HANDLE_VALUE)
                {
                    // Opened for overlapped I/O, unlike the short probes below, which open each
                    // device without that flag.
                    OpenHIDHandle = Win32Api.CreateFile(VID_List.Text, DesiredAccess, ShareMode, IntPtr.Zero, Win32Api.OPEN_EXISTING, Win32Api.FILE_FLAG_OVERLAPPED, IntPtr.Zero);
                    IntPtr PreparsedData = IntPtr.Zero;
                    // The preparsed data is needed only long enough to fill OpenCapabilities and
                    // is freed right after.
                    Win32Api.HidD_GetPreparsedData(OpenHIDHandle, ref PreparsedData);
                    Win32Api.HidP_GetCaps(PreparsedData, ref OpenCapabilities);
                    Win32Api.HidD_FreePreparsedData(PreparsedData);
                }
                // The background flag lets the process exit without waiting for the read loop.
                if (readThread == null)
                {
                    readThread = new Thread(ReadDataThread);
                    readThread.IsBackground = true;
                    readThread.Start();
                }
                return;
            }

            // Lists every present HID interface through SetupAPI. Each device is opened briefly to
            // read its vendor and product id, then closed.
            Guid HidGuid = Guid.Empty;
            Win32Api.HidD_GetHidGuid(ref HidGuid);
            IntPtr DeviceInfoSet = Win32Api.SetupDiGetClassDevs(ref HidGuid, null, IntPtr.Zero, Win32Api.DIGCF_PRESENT | Win32Api.DIGCF_DEVICEINTERFACE);
            Win32Api.SP_DEVICE_INTERFACE_DATA InterfaceData = new Win32Api.SP_DEVICE_INTERFACE_DATA();
            InterfaceData.cbSize = Marshal.SizeOf(InterfaceData);
            // The loop ends when SetupDiEnumDeviceInterfaces reports no interface at MemberIndex.
            for (int MemberIndex = 0; Win32Api.SetupDiEnumDeviceInterfaces(DeviceInfoSet, IntPtr.Zero, ref HidGuid, MemberIndex, ref InterfaceData); MemberIndex++)
            {
                Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA DetailData = new Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA();
                // The header size that SetupDiGetDeviceInterfaceDetail expects differs between
                // 64-bit and 32-bit processes. The whole marshalled size of the struct is passed
                // separately as the buffer size.
                DetailData.cbSize = (IntPtr.Size == 8) ? 8 : 5;
                int RequiredSize;
                Win32Api.SetupDiGetDeviceInterfaceDetail(DeviceInfoSet, ref InterfaceData, ref DetailData, Marshal.SizeOf(DetailData), out RequiredSize, IntPtr.Zero);
                // If the open fails, HidD_GetAttributes gets an invalid handle, and
                // DeviceAttributes keeps the zero ids it was created with, so the device never
                // matches the receiver.
                IntPtr DeviceHandle = Win32Api.CreateFile(DetailData.DevicePath, DesiredAccess, ShareMode, IntPtr.Zero, Win32Api.OPEN_EXISTING, 0, IntPtr.Zero);
                Win32Api.HIDD_ATTRIBUTES DeviceAttributes = new Win32Api.HIDD_ATTRIBUTES();
                DeviceAttributes.Size = Marshal.SizeOf(DeviceAttributes);
                Win32Api.HidD_GetAttributes(DeviceHandle, ref DeviceAttributes);
                // Each probe handle is closed at once; only Mode 2 keeps a handle open.
                Win32Api.CloseHandle(DeviceHandle);

                // With both flags set, every device is listed for display only, and the receiver
                // test in the else branch is never reached.
                if (ListAll && ShowAll)
                {
                    listBox1.Items.Add("VID_" + DeviceAttributes.VendorID.ToString("X4") + " PID_" + DeviceAttributes.ProductID.ToString("X4") + "  " + DetailData.DevicePath);
                }
                else if (DeviceAttributes.VendorID == SP6_Dongle_VendorID && DeviceAttributes.ProductID == SP6_Dongle_ProductID)
                {
                    // Each match adds its path, so VID_List can hold more than one receiver; Mode
                    // 2 opens whichever path is in VID_List.Text.
                    VID_List.Items.Add(DetailData.DevicePath);
                    b_IsDeviceOn = true;
                    detectFlag = true;
                    USB_Device_OnLine_Is = true;
                    // The old tray icon is disposed before it is replaced, so its handle is not
                    // kept.
                    if (notifyIcon1.Icon != null)
                    {
                        notifyIcon1.Icon.Dispose();
                    }
                    // The online icon is loaded from a resource embedded next to this form's type.
                    notifyIcon1.Icon = new Icon(this.GetType(), "SP6_On-Line.ico");
                    // Order matters: state 3 is applied first, then state 2.
                    Menu_Status(3);
                    Menu_Status(2);
                }
            }
            // The device info set is released only after the loop has finished.
            Win32Api.SetupDiDestroyDeviceInfoList(DeviceInfoSet);
        }
        #endregion

        #region Smoothing
        private PointF getSmoothedCursor(int amount)
        {
            return Smoothed_Point(smoothingBuffer, smoothingBufferIndex, amount);
        }

        private PointF getSmoothedCursorB(int amount)
        {
            return Smoothed_Point(smoothingBufferB, smoothingBufferIndexB, amount);
        }

        private PointF getSmoothedCursorC(int amount)
        {
            return Smoothed_Point(smoothingBufferC, smoothingBufferIndexC, amount);
        }

        private PointF getSmoothedCursorD(int amount)
        {
            return Smoothed_Point(smoothingBufferD, smoothingBufferIndexD, amount);
        }

        /// <summary>
        /// The mean of the last amount points written to the ring (all of them while fewer
        /// exist), as AutoC_Average averages its buffer.
        /// </summary>
        private static PointF Smoothed_Point(PointF[] buffer, int index, int amount)
        {
            // Sums the entries from max(index - amount, 0) up to index - 1, then divides by that
            // count.
            PointF tf = new PointF(0f, 0f);
            // For example, with index 12 and amount 5, start is 7, entries 7 to 11 are averaged
            // and the divisor is 5. With index 3 and amount 5, start is 0 and the three stored
            // points are averaged.
            int start = Math.Max(index - amount, 0);
            for (int i = start; i < index; i++)
            {
                // With index 35 and amount 5, i runs from 30 to 34, which wraps to slots 0 to 4 of
                // a 30-point ring.
                tf.X += buffer[i % buffer.Length].X;
                tf.Y += buffer[i % buffer.Length].Y;
            }
            // The divisor is index - start. Since start is never above index, the divisor is never
            // negative, and it is zero only when index is 0.
            tf.X /= index - start;
            tf.Y /= index - start;
            return tf;
        }
        #endregion

        #region Messages to LightPenIII
        private void Send_Message_nRF_CMD_Ready(uint msg)
        {
            // FindWindow looks the window up by title on every call. SendMessage is synchronous,
            // so this waits until the window has handled the message, with both parameters zero.
            Win32Api.SendMessage(Win32Api.FindWindow(null, "LightPenIII"), msg, IntPtr.Zero, IntPtr.Zero);
        }

        private void Send_Message_LightPenIII_HideToolBar()
        {
            Send_Message_nRF_CMD_Ready(WM_LightPen3_HideToolBar);
        }

        private void Send_Message_LightPenIII_ShowToolBar()
        {
            Send_Message_nRF_CMD_Ready(WM_LightPen3_ShowToolBar);
        }

        private void Send_Message_Multi_Pen_DrawingFinished()
        {
            Send_Message_nRF_CMD_Ready(WM_LightPen3_Multi_Pen_DrawingFinished);
        }

        /// <summary>
        /// The zone 1..12 goes in wParam.
        /// </summary>
        private void Send_Message_Mainland_Malitary_Use_12Area(int area)
        {
            // Unlike the other commands, this one carries its value, the zone number, in wParam.
            Win32Api.SendMessage(Win32Api.FindWindow(null, "LightPenIII"), WM_LightPen3_12Area, new IntPtr(area), IntPtr.Zero);
        }

        /// <summary>
        /// Sends "n,x1,y1,..." as WM_COPYDATA, the text in UTF-16.
        /// </summary>
        private void Send_Message_MultiPen(string text)
        {
            Win32Api.COPYDATASTRUCT data = new Win32Api.COPYDATASTRUCT();
            // cbData counts bytes of UTF-16 without the terminator. For example, "2,10,20,30,40"
            // has 13 characters, so cbData is 26.
            data.cbData = text.Length * 2;
            // Both blocks are allocated on the unmanaged heap here and freed below, after
            // SendMessage returns.
            data.lpData = Marshal.StringToHGlobalUni(text);
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, lParam, false);
            // wParam carries this form's handle as the sender of the WM_COPYDATA message. The data
            // is valid only while the receiver is handling the message, because it is freed as
            // soon as SendMessage returns.
            Win32Api.SendMessage(Win32Api.FindWindow(null, "LightPenIII"), Win32Api.WM_COPYDATA, this.Handle, lParam);
            // The struct block is freed before the string it points to; neither is read again
            // after SendMessage.
            Marshal.FreeHGlobal(lParam);
            Marshal.FreeHGlobal(data.lpData);
        }
        #endregion
    }
}
