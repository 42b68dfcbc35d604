namespace SP3connector
{
    partial class SP6
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Menu_Calibration = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Calibration_Mode = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Calibration_Manual = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Calibration_Auto = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Calibration_Extend = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Calibration_Extend_ESC = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_PreviewPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_PreviewPosition_Extend = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_PreviewPosition_Extend_ESC = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_PreWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Preview_Option1 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Preview_Option2 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Preview_Option3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Setting = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Setting_Mouse = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Setting_Touch = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_About = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.Timer_Chk_Point = new System.Windows.Forms.Timer(this.components);
            this.Timer_RightKey = new System.Windows.Forms.Timer(this.components);
            this.Timer_Temp = new System.Windows.Forms.Timer(this.components);
            this.imagetimer = new System.Windows.Forms.Timer(this.components);
            this.nRF_Timer = new System.Windows.Forms.Timer(this.components);
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.bn_FileName_List_Exit = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label_ProgressBarData = new System.Windows.Forms.Label();
            this.groupBox_Model = new System.Windows.Forms.GroupBox();
            this.checkBox_model_IK2 = new System.Windows.Forms.CheckBox();
            this.checkBox_model_Jaltavel = new System.Windows.Forms.CheckBox();
            this.checkBox_model_Lorvolin = new System.Windows.Forms.CheckBox();
            this.checkBox_model_WA = new System.Windows.Forms.CheckBox();
            this.groupBox_Gain = new System.Windows.Forms.GroupBox();
            this.num_Gain_Addr = new System.Windows.Forms.NumericUpDown();
            this.num_Gain_Data = new System.Windows.Forms.NumericUpDown();
            this.radio_GainRead = new System.Windows.Forms.RadioButton();
            this.radio_GainWrite = new System.Windows.Forms.RadioButton();
            this.bn_Gain_Exe = new System.Windows.Forms.Button();
            this.bn_OneObjectMode = new System.Windows.Forms.Button();
            this.bn_TwoObjectMode = new System.Windows.Forms.Button();
            this.bn_Pre_Window = new System.Windows.Forms.Button();
            this.checkBox_smooth = new System.Windows.Forms.CheckBox();
            this.bn_clear = new System.Windows.Forms.Button();
            this.bn_nRF_Quit = new System.Windows.Forms.Button();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.VID_List = new System.Windows.Forms.ComboBox();
            this.DeviceType_List = new System.Windows.Forms.ComboBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox_Filename_List = new System.Windows.Forms.TextBox();
            this.bn_WriteStorePairingCode = new System.Windows.Forms.Button();
            this.bn_WriteRetrievePairingCode = new System.Windows.Forms.Button();
            this.StartUp = new System.Windows.Forms.CheckBox();
            this.ExecuteLightPenIII = new System.Windows.Forms.Button();
            this.btn_reload = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Gain_Addr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Gain_Data)).BeginInit();
            this.groupBox_Model.SuspendLayout();
            this.groupBox_Gain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Text = "SP6 Driver";
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Calibration,
            this.Menu_Calibration_Mode,
            this.Menu_Calibration_Extend,
            this.Menu_Calibration_Extend_ESC,
            this.toolStripSeparator1,
            this.Menu_PreviewPosition,
            this.Menu_PreviewPosition_Extend,
            this.Menu_PreviewPosition_Extend_ESC,
            this.Menu_PreWindow,
            this.toolStripSeparator2,
            this.Menu_Setting,
            this.toolStripSeparator3,
            this.Menu_About,
            this.Menu_Exit});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // Menu_Calibration
            // 
            this.Menu_Calibration.Name = "Menu_Calibration";
            this.Menu_Calibration.Text = "Calibration";
            this.Menu_Calibration.Click += new System.EventHandler(this.Menu_Calibration_Click);
            // 
            // Menu_Calibration_Mode
            // 
            this.Menu_Calibration_Mode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Calibration_Manual,
            this.Menu_Calibration_Auto});
            this.Menu_Calibration_Mode.Name = "Menu_Calibration_Mode";
            this.Menu_Calibration_Mode.Text = "Calibration Mode";
            // 
            // Menu_Calibration_Extend
            // 
            this.Menu_Calibration_Extend.Name = "Menu_Calibration_Extend";
            this.Menu_Calibration_Extend.Text = "Calibration (Extended Screen)";
            this.Menu_Calibration_Extend.Click += new System.EventHandler(this.Menu_Calibration_Extend_Click);
            // 
            // Menu_Calibration_Extend_ESC
            // 
            this.Menu_Calibration_Extend_ESC.Name = "Menu_Calibration_Extend_ESC";
            this.Menu_Calibration_Extend_ESC.Text = "Stop Calibration (Extended Screen)";
            this.Menu_Calibration_Extend_ESC.Click += new System.EventHandler(this.Menu_Calibration_Extend_ESC_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // Menu_PreviewPosition
            // 
            this.Menu_PreviewPosition.Name = "Menu_PreviewPosition";
            this.Menu_PreviewPosition.Text = "Preview Position";
            this.Menu_PreviewPosition.Click += new System.EventHandler(this.Menu_PreviewPosition_Click);
            // 
            // Menu_PreviewPosition_Extend
            // 
            this.Menu_PreviewPosition_Extend.Name = "Menu_PreviewPosition_Extend";
            this.Menu_PreviewPosition_Extend.Text = "Preview Position (Extended Screen)";
            this.Menu_PreviewPosition_Extend.Click += new System.EventHandler(this.Menu_PreviewPosition_Extend_Click);
            // 
            // Menu_PreviewPosition_Extend_ESC
            // 
            this.Menu_PreviewPosition_Extend_ESC.Name = "Menu_PreviewPosition_Extend_ESC";
            this.Menu_PreviewPosition_Extend_ESC.Text = "Stop Preview Position (Extended Screen)";
            this.Menu_PreviewPosition_Extend_ESC.Click += new System.EventHandler(this.Menu_PreviewPosition_Extend_ESC_Click);
            // 
            // Menu_PreWindow
            // 
            this.Menu_PreWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Preview_Option1,
            this.Menu_Preview_Option2,
            this.Menu_Preview_Option3});
            this.Menu_PreWindow.Name = "Menu_PreWindow";
            this.Menu_PreWindow.Text = "Preview Window";
            this.Menu_PreWindow.Click += new System.EventHandler(this.Menu_PreWindow_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // Menu_Setting
            // 
            this.Menu_Setting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Setting_Mouse,
            this.Menu_Setting_Touch});
            this.Menu_Setting.Name = "Menu_Setting";
            this.Menu_Setting.Text = "Setting";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // Menu_About
            // 
            this.Menu_About.Name = "Menu_About";
            this.Menu_About.Text = "About";
            this.Menu_About.Click += new System.EventHandler(this.Menu_About_Click);
            // 
            // Menu_Exit
            // 
            this.Menu_Exit.Name = "Menu_Exit";
            this.Menu_Exit.Text = "Exit";
            this.Menu_Exit.Click += new System.EventHandler(this.Menu_Exit_Click);
            // 
            // Menu_Calibration_Manual
            // 
            this.Menu_Calibration_Manual.Name = "Menu_Calibration_Manual";
            this.Menu_Calibration_Manual.Text = "Manual";
            this.Menu_Calibration_Manual.Click += new System.EventHandler(this.Menu_Calibration_Manual_Click);
            // 
            // Menu_Calibration_Auto
            // 
            this.Menu_Calibration_Auto.Name = "Menu_Calibration_Auto";
            this.Menu_Calibration_Auto.Text = "Auto";
            this.Menu_Calibration_Auto.Click += new System.EventHandler(this.Menu_Calibration_Auto_Click);
            // 
            // Menu_Preview_Option1
            // 
            this.Menu_Preview_Option1.Name = "Menu_Preview_Option1";
            this.Menu_Preview_Option1.Text = "Option 1";
            this.Menu_Preview_Option1.Click += new System.EventHandler(this.Menu_Preview_Option1_Click);
            // 
            // Menu_Preview_Option2
            // 
            this.Menu_Preview_Option2.Name = "Menu_Preview_Option2";
            this.Menu_Preview_Option2.Text = "Option 2";
            this.Menu_Preview_Option2.Click += new System.EventHandler(this.Menu_Preview_Option2_Click);
            // 
            // Menu_Preview_Option3
            // 
            this.Menu_Preview_Option3.Name = "Menu_Preview_Option3";
            this.Menu_Preview_Option3.Text = "Option 3";
            this.Menu_Preview_Option3.Click += new System.EventHandler(this.Menu_Preview_Option3_Click);
            // 
            // Menu_Setting_Mouse
            // 
            this.Menu_Setting_Mouse.Name = "Menu_Setting_Mouse";
            this.Menu_Setting_Mouse.Text = "Mouse";
            this.Menu_Setting_Mouse.Click += new System.EventHandler(this.Menu_Setting_Mouse_Click);
            // 
            // Menu_Setting_Touch
            // 
            this.Menu_Setting_Touch.Name = "Menu_Setting_Touch";
            this.Menu_Setting_Touch.Text = "Touch";
            this.Menu_Setting_Touch.Click += new System.EventHandler(this.Menu_Setting_Touch_Click);
            // 
            // Timer_Chk_Point
            // 
            this.Timer_Chk_Point.Tick += new System.EventHandler(this.Timer_Chk_Point_Tick);
            // 
            // Timer_RightKey
            // 
            this.Timer_RightKey.Tick += new System.EventHandler(this.Timer_RightKey_Tick);
            // 
            // Timer_Temp
            // 
            this.Timer_Temp.Tick += new System.EventHandler(this.Timer_Temp_Tick);
            // 
            // imagetimer
            // 
            this.imagetimer.Tick += new System.EventHandler(this.imagetimer_Tick);
            // 
            // nRF_Timer
            // 
            this.nRF_Timer.Tick += new System.EventHandler(this.nRF_TimerEventProcessor);
            // 
            // dataGridView1
            // 
            this.dataGridView1.Location = new System.Drawing.Point(729, 4);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(219, 515);
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            // 
            // bn_FileName_List_Exit
            // 
            this.bn_FileName_List_Exit.Location = new System.Drawing.Point(834, 540);
            this.bn_FileName_List_Exit.Name = "bn_FileName_List_Exit";
            this.bn_FileName_List_Exit.Size = new System.Drawing.Size(110, 23);
            this.bn_FileName_List_Exit.Text = "Exit";
            this.bn_FileName_List_Exit.Click += new System.EventHandler(this.bn_FileName_List_Exit_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(6, 411);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(344, 15);
            this.progressBar1.Maximum = 20;
            // 
            // label_ProgressBarData
            // 
            this.label_ProgressBarData.Location = new System.Drawing.Point(371, 322);
            this.label_ProgressBarData.Name = "label_ProgressBarData";
            this.label_ProgressBarData.Size = new System.Drawing.Size(40, 13);
            this.label_ProgressBarData.AutoSize = true;
            this.label_ProgressBarData.Visible = false;
            this.label_ProgressBarData.Text = "0 %";
            // 
            // groupBox_Model
            // 
            this.groupBox_Model.Controls.Add(this.checkBox_model_IK2);
            this.groupBox_Model.Controls.Add(this.checkBox_model_Jaltavel);
            this.groupBox_Model.Controls.Add(this.checkBox_model_Lorvolin);
            this.groupBox_Model.Controls.Add(this.checkBox_model_WA);
            this.groupBox_Model.Location = new System.Drawing.Point(6, 4);
            this.groupBox_Model.Name = "groupBox_Model";
            this.groupBox_Model.Size = new System.Drawing.Size(170, 100);
            this.groupBox_Model.Enabled = false;
            this.groupBox_Model.Text = "Model";
            // 
            // checkBox_model_IK2
            // 
            this.checkBox_model_IK2.Location = new System.Drawing.Point(10, 18);
            this.checkBox_model_IK2.Name = "checkBox_model_IK2";
            this.checkBox_model_IK2.Size = new System.Drawing.Size(150, 18);
            this.checkBox_model_IK2.Text = "IK2";
            this.checkBox_model_IK2.CheckedChanged += new System.EventHandler(this.checkBox_model_IK2_CheckedChanged);
            // 
            // checkBox_model_Jaltavel
            // 
            this.checkBox_model_Jaltavel.Location = new System.Drawing.Point(10, 38);
            this.checkBox_model_Jaltavel.Name = "checkBox_model_Jaltavel";
            this.checkBox_model_Jaltavel.Size = new System.Drawing.Size(150, 18);
            this.checkBox_model_Jaltavel.Text = "Jaltavel";
            this.checkBox_model_Jaltavel.CheckedChanged += new System.EventHandler(this.checkBox_model_Jaltavel_CheckedChanged);
            // 
            // checkBox_model_Lorvolin
            // 
            this.checkBox_model_Lorvolin.Location = new System.Drawing.Point(10, 58);
            this.checkBox_model_Lorvolin.Name = "checkBox_model_Lorvolin";
            this.checkBox_model_Lorvolin.Size = new System.Drawing.Size(150, 18);
            this.checkBox_model_Lorvolin.Text = "Lorvolin";
            this.checkBox_model_Lorvolin.CheckedChanged += new System.EventHandler(this.checkBox_model_Lorvolin_CheckedChanged);
            // 
            // checkBox_model_WA
            // 
            this.checkBox_model_WA.Location = new System.Drawing.Point(10, 78);
            this.checkBox_model_WA.Name = "checkBox_model_WA";
            this.checkBox_model_WA.Size = new System.Drawing.Size(150, 18);
            this.checkBox_model_WA.Text = "WA";
            this.checkBox_model_WA.CheckedChanged += new System.EventHandler(this.checkBox_model_WA_CheckedChanged);
            // 
            // groupBox_Gain
            // 
            this.groupBox_Gain.Controls.Add(this.num_Gain_Addr);
            this.groupBox_Gain.Controls.Add(this.num_Gain_Data);
            this.groupBox_Gain.Controls.Add(this.radio_GainRead);
            this.groupBox_Gain.Controls.Add(this.radio_GainWrite);
            this.groupBox_Gain.Controls.Add(this.bn_Gain_Exe);
            this.groupBox_Gain.Location = new System.Drawing.Point(182, 4);
            this.groupBox_Gain.Name = "groupBox_Gain";
            this.groupBox_Gain.Size = new System.Drawing.Size(168, 100);
            this.groupBox_Gain.Text = "Gain";
            // 
            // num_Gain_Addr
            // 
            this.num_Gain_Addr.Location = new System.Drawing.Point(8, 18);
            this.num_Gain_Addr.Name = "num_Gain_Addr";
            this.num_Gain_Addr.Size = new System.Drawing.Size(72, 20);
            this.num_Gain_Addr.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.num_Gain_Addr.Enter += new System.EventHandler(this.numericUpDown_Enter);
            this.num_Gain_Addr.ValueChanged += new System.EventHandler(this.num_Gain_Addr_ValueChanged);
            // 
            // num_Gain_Data
            // 
            this.num_Gain_Data.Location = new System.Drawing.Point(88, 18);
            this.num_Gain_Data.Name = "num_Gain_Data";
            this.num_Gain_Data.Size = new System.Drawing.Size(72, 20);
            this.num_Gain_Data.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.num_Gain_Data.Enabled = false;
            this.num_Gain_Data.Enter += new System.EventHandler(this.numericUpDown_Enter);
            this.num_Gain_Data.ValueChanged += new System.EventHandler(this.num_Gain_Data_ValueChanged);
            // 
            // radio_GainRead
            // 
            this.radio_GainRead.Location = new System.Drawing.Point(8, 44);
            this.radio_GainRead.Name = "radio_GainRead";
            this.radio_GainRead.Size = new System.Drawing.Size(72, 18);
            this.radio_GainRead.Checked = true;
            this.radio_GainRead.Text = "Read";
            this.radio_GainRead.CheckedChanged += new System.EventHandler(this.radio_GainRead_CheckedChanged);
            // 
            // radio_GainWrite
            // 
            this.radio_GainWrite.Location = new System.Drawing.Point(88, 44);
            this.radio_GainWrite.Name = "radio_GainWrite";
            this.radio_GainWrite.Size = new System.Drawing.Size(72, 18);
            this.radio_GainWrite.Text = "Write";
            this.radio_GainWrite.CheckedChanged += new System.EventHandler(this.radio_GainWrite_CheckedChanged);
            // 
            // bn_Gain_Exe
            // 
            this.bn_Gain_Exe.Location = new System.Drawing.Point(8, 68);
            this.bn_Gain_Exe.Name = "bn_Gain_Exe";
            this.bn_Gain_Exe.Size = new System.Drawing.Size(152, 23);
            this.bn_Gain_Exe.Text = "Execute";
            this.bn_Gain_Exe.Click += new System.EventHandler(this.bn_Gain_Exe_Click);
            // 
            // bn_OneObjectMode
            // 
            this.bn_OneObjectMode.Location = new System.Drawing.Point(6, 110);
            this.bn_OneObjectMode.Name = "bn_OneObjectMode";
            this.bn_OneObjectMode.Size = new System.Drawing.Size(112, 23);
            this.bn_OneObjectMode.Text = "One object mode";
            this.bn_OneObjectMode.Click += new System.EventHandler(this.bn_OneObjectMode_Click);
            // 
            // bn_TwoObjectMode
            // 
            this.bn_TwoObjectMode.Location = new System.Drawing.Point(122, 110);
            this.bn_TwoObjectMode.Name = "bn_TwoObjectMode";
            this.bn_TwoObjectMode.Size = new System.Drawing.Size(112, 23);
            this.bn_TwoObjectMode.Text = "Two object mode";
            this.bn_TwoObjectMode.Click += new System.EventHandler(this.bn_TwoObjectMode_Click);
            // 
            // bn_Pre_Window
            // 
            this.bn_Pre_Window.Location = new System.Drawing.Point(238, 110);
            this.bn_Pre_Window.Name = "bn_Pre_Window";
            this.bn_Pre_Window.Size = new System.Drawing.Size(112, 23);
            this.bn_Pre_Window.Text = "Preview";
            this.bn_Pre_Window.Click += new System.EventHandler(this.bn_Pre_Window_Click);
            // 
            // checkBox_smooth
            // 
            this.checkBox_smooth.Location = new System.Drawing.Point(6, 140);
            this.checkBox_smooth.Name = "checkBox_smooth";
            this.checkBox_smooth.Size = new System.Drawing.Size(112, 18);
            this.checkBox_smooth.Text = "Smooth off";
            // 
            // bn_clear
            // 
            this.bn_clear.Location = new System.Drawing.Point(122, 137);
            this.bn_clear.Name = "bn_clear";
            this.bn_clear.Size = new System.Drawing.Size(112, 23);
            this.bn_clear.Text = "Clear";
            this.bn_clear.Click += new System.EventHandler(this.bn_clear_Click);
            // 
            // bn_nRF_Quit
            // 
            this.bn_nRF_Quit.Location = new System.Drawing.Point(238, 137);
            this.bn_nRF_Quit.Name = "bn_nRF_Quit";
            this.bn_nRF_Quit.Size = new System.Drawing.Size(112, 23);
            this.bn_nRF_Quit.Text = "Quit";
            this.bn_nRF_Quit.Click += new System.EventHandler(this.bn_nRF_Quit_Click);
            // 
            // listBox2
            // 
            this.listBox2.Location = new System.Drawing.Point(6, 166);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(344, 121);
            this.listBox2.Visible = false;
            // 
            // listView1
            // 
            this.listView1.Location = new System.Drawing.Point(6, 290);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(344, 115);
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.Columns.Add("Process", 240);
            this.listView1.Columns.Add("Id", 80);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.VID_List);
            this.panel1.Controls.Add(this.DeviceType_List);
            this.panel1.Controls.Add(this.listBox1);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.textBox_Filename_List);
            this.panel1.Controls.Add(this.bn_WriteStorePairingCode);
            this.panel1.Controls.Add(this.bn_WriteRetrievePairingCode);
            this.panel1.Controls.Add(this.StartUp);
            this.panel1.Controls.Add(this.ExecuteLightPenIII);
            this.panel1.Controls.Add(this.btn_reload);
            this.panel1.Location = new System.Drawing.Point(6, 432);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(344, 100);
            // 
            // VID_List
            // 
            this.VID_List.Location = new System.Drawing.Point(0, 0);
            this.VID_List.Name = "VID_List";
            this.VID_List.Size = new System.Drawing.Size(168, 21);
            this.VID_List.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // DeviceType_List
            // 
            this.DeviceType_List.Location = new System.Drawing.Point(172, 0);
            this.DeviceType_List.Name = "DeviceType_List";
            this.DeviceType_List.Size = new System.Drawing.Size(172, 21);
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(0, 26);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(168, 43);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(172, 26);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(40, 20);
            this.textBox1.Text = "\\";
            // 
            // textBox_Filename_List
            // 
            this.textBox_Filename_List.Location = new System.Drawing.Point(216, 26);
            this.textBox_Filename_List.Name = "textBox_Filename_List";
            this.textBox_Filename_List.Size = new System.Drawing.Size(128, 20);
            this.textBox_Filename_List.TextChanged += new System.EventHandler(this.textBox_Filename_List_TextChanged);
            // 
            // bn_WriteStorePairingCode
            // 
            this.bn_WriteStorePairingCode.Location = new System.Drawing.Point(172, 50);
            this.bn_WriteStorePairingCode.Name = "bn_WriteStorePairingCode";
            this.bn_WriteStorePairingCode.Size = new System.Drawing.Size(84, 23);
            this.bn_WriteStorePairingCode.Text = "Store";
            this.bn_WriteStorePairingCode.Click += new System.EventHandler(this.bn_WriteStorePairingCode_Click);
            // 
            // bn_WriteRetrievePairingCode
            // 
            this.bn_WriteRetrievePairingCode.Location = new System.Drawing.Point(260, 50);
            this.bn_WriteRetrievePairingCode.Name = "bn_WriteRetrievePairingCode";
            this.bn_WriteRetrievePairingCode.Size = new System.Drawing.Size(84, 23);
            this.bn_WriteRetrievePairingCode.Text = "Retrieve";
            this.bn_WriteRetrievePairingCode.Click += new System.EventHandler(this.bn_WriteRetrievePairingCode_Click);
            // 
            // StartUp
            // 
            this.StartUp.Location = new System.Drawing.Point(0, 76);
            this.StartUp.Name = "StartUp";
            this.StartUp.Size = new System.Drawing.Size(168, 18);
            this.StartUp.Text = "Start with Windows";
            this.StartUp.Click += new System.EventHandler(this.StartUp_Click);
            // 
            // ExecuteLightPenIII
            // 
            this.ExecuteLightPenIII.Location = new System.Drawing.Point(172, 74);
            this.ExecuteLightPenIII.Name = "ExecuteLightPenIII";
            this.ExecuteLightPenIII.Size = new System.Drawing.Size(84, 23);
            this.ExecuteLightPenIII.Text = "LightPenIII";
            this.ExecuteLightPenIII.Click += new System.EventHandler(this.ExecuteLightPenIII_Click);
            // 
            // btn_reload
            // 
            this.btn_reload.Location = new System.Drawing.Point(260, 74);
            this.btn_reload.Name = "btn_reload";
            this.btn_reload.Size = new System.Drawing.Size(84, 23);
            this.btn_reload.Text = "Reload";
            this.btn_reload.Click += new System.EventHandler(this.btn_reload_Click);
            // 
            // SP6
            // 
            this.ClientSize = new System.Drawing.Size(359, 536);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.bn_FileName_List_Exit);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label_ProgressBarData);
            this.Controls.Add(this.groupBox_Model);
            this.Controls.Add(this.groupBox_Gain);
            this.Controls.Add(this.bn_OneObjectMode);
            this.Controls.Add(this.bn_TwoObjectMode);
            this.Controls.Add(this.bn_Pre_Window);
            this.Controls.Add(this.checkBox_smooth);
            this.Controls.Add(this.bn_clear);
            this.Controls.Add(this.bn_nRF_Quit);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.Name = "SP6";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SP6";
            this.Load += new System.EventHandler(this.SP6_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Gain_Addr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num_Gain_Data)).EndInit();
            this.groupBox_Model.ResumeLayout(false);
            this.groupBox_Gain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem Menu_Calibration_Manual;
        private System.Windows.Forms.ToolStripMenuItem Menu_Calibration_Auto;
        private System.Windows.Forms.ToolStripMenuItem Menu_Preview_Option1;
        private System.Windows.Forms.ToolStripMenuItem Menu_Preview_Option2;
        private System.Windows.Forms.ToolStripMenuItem Menu_Preview_Option3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Timer Timer_Chk_Point;
        private System.Windows.Forms.Timer Timer_RightKey;
        private System.Windows.Forms.Timer Timer_Temp;
        private System.Windows.Forms.Timer imagetimer;
        private System.Windows.Forms.Timer nRF_Timer;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button bn_FileName_List_Exit;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label_ProgressBarData;
        private System.Windows.Forms.GroupBox groupBox_Model;
        private System.Windows.Forms.GroupBox groupBox_Gain;
        private System.Windows.Forms.NumericUpDown num_Gain_Addr;
        private System.Windows.Forms.NumericUpDown num_Gain_Data;
        private System.Windows.Forms.RadioButton radio_GainRead;
        private System.Windows.Forms.RadioButton radio_GainWrite;
        private System.Windows.Forms.Button bn_Gain_Exe;
        private System.Windows.Forms.Button bn_OneObjectMode;
        private System.Windows.Forms.Button bn_TwoObjectMode;
        private System.Windows.Forms.Button bn_Pre_Window;
        private System.Windows.Forms.CheckBox checkBox_smooth;
        private System.Windows.Forms.Button bn_clear;
        private System.Windows.Forms.Button bn_nRF_Quit;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox_Filename_List;
        private System.Windows.Forms.Button bn_WriteStorePairingCode;
        private System.Windows.Forms.Button bn_WriteRetrievePairingCode;
        private System.Windows.Forms.CheckBox StartUp;
        private System.Windows.Forms.Button ExecuteLightPenIII;
        private System.Windows.Forms.Button btn_reload;
    }
}
