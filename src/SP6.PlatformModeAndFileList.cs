/*
 * Runs several SP6 tasks from one form. These are the four-point manual calibration for the
 * extended display, detecting Windows to pick mouse or touch mode and writing that choice to the
 * first listed HID device, and sending edge-crossing commands to the window titled LightPenIII.
 * They also include listing stored .bin files and loading one for retrieval, switching the form
 * between full, progress and list layouts, and choosing a lens-distortion corner layout. The
 * methods share form fields rather than parameters: calibration state and sample arrays, model
 * fields, a 20-step progress bar, and listBox2, used as a log where most lines are inserted at
 * index 0 so the newest is on top. Show_Form_Layout(2) shows the list grid, a double-click on a
 * row loads its file and hands it to nRF_Set_StorePairingData, and bn_FileName_List_Exit_Click
 * returns to layout 0 and hides the form.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Media;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace SP3connector
{
	public partial class SP6 : Form
	{
		/// <summary>
		/// Stores the current sample (x, y) as calibration point number
		/// ManualCalibrationState_Extend, at index state minus 1, then tries to move on. States 2
		/// to 4 keep Timer_Chk_Point enabled with switch 3 and 500 ms. They advance only if
		/// Go_Next_Calibration_Position_Is was already set outside this method; otherwise each call
		/// overwrites the same slot. For example, in state 3 the sample goes to srcX_Extend[2] and
		/// srcY_Extend[2], and with the flag set the state becomes 4 before
		/// ManualCalibration_Extend_DestinationData runs.
		/// </summary>
		private void ManualCalibration_Extend_SourceData()
		{
			try
			{
				switch (ManualCalibrationState_Extend)
				{
				case 1:
					srcX_Extend[ManualCalibrationState_Extend - 1] = x;
					srcY_Extend[ManualCalibrationState_Extend - 1] = y;
					// State 1 needs no confirmation: the flag is raised and consumed in the same
					// call, so the first point advances to state 2 at once.
					Go_Next_Calibration_Position_Is = true;
					if (Go_Next_Calibration_Position_Is)
					{
						Go_Next_Calibration_Position_Is = false;
						ManualCalibrationState_Extend = 2;
						ManualCalibration_Extend_DestinationData();
					}
					break;
				case 2:
					Timer_Chk_Point_Switch = 3;
					Timer_Chk_Point.Interval = 500;
					Timer_Chk_Point.Enabled = true;
					srcX_Extend[ManualCalibrationState_Extend - 1] = x;
					srcY_Extend[ManualCalibrationState_Extend - 1] = y;
					if (Go_Next_Calibration_Position_Is)
					{
						Go_Next_Calibration_Position_Is = false;
						ManualCalibrationState_Extend = 3;
						ManualCalibration_Extend_DestinationData();
					}
					break;
				case 3:
					Timer_Chk_Point_Switch = 3;
					Timer_Chk_Point.Interval = 500;
					Timer_Chk_Point.Enabled = true;
					srcX_Extend[ManualCalibrationState_Extend - 1] = x;
					srcY_Extend[ManualCalibrationState_Extend - 1] = y;
					if (Go_Next_Calibration_Position_Is)
					{
						Go_Next_Calibration_Position_Is = false;
						ManualCalibrationState_Extend = 4;
						ManualCalibration_Extend_DestinationData();
					}
					break;
				case 4:
					Timer_Chk_Point_Switch = 3;
					Timer_Chk_Point.Interval = 500;
					Timer_Chk_Point.Enabled = true;
					srcX_Extend[ManualCalibrationState_Extend - 1] = x;
					srcY_Extend[ManualCalibrationState_Extend - 1] = y;
					if (Go_Next_Calibration_Position_Is)
					{
						Go_Next_Calibration_Position_Is = false;
						ManualCalibrationState_Extend = 5;
						ManualCalibration_Extend_DestinationData();
					}
					break;
				// State 5, reached after the fourth point, as well as 0 and any other value,
				// resets the sequence to 0.
				default:
					ManualCalibrationState_Extend = 0;
					break;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Escape cancels the extended manual calibration. The calibration form is closed and
		/// disposed, and the cursor, menus and toolbar message are restored. The state, smoothing
		/// index and preview flag are reset, so the sequence is back at state 0.
		/// </summary>
		private void ManualCalibrationForm_Extend_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Escape)
				{
					Run_Ctrl_XX_Is = false;
					notifyIcon1.ContextMenuStrip.Enabled = true;
					ManualCalibrationForm_Extend.Close();
					ManualCalibrationForm_Extend.Dispose();
					notifyIcon1.ContextMenuStrip.Enabled = true;
					Cursor.Show();
					Detect_Extend_Display_Off_Is = false;
					contextMenuStrip1.Enabled = true;
					Menu_Status(3);
					Menu_Status(2);
					Send_Message_LightPenIII_ShowToolBar();
					Set_Calibration_Status(1);
					smoothingBufferIndex = 0;
					ManualCalibrationState_Extend = 0;
					nRF_Preview_CmosArea_Mode_Is = false;
					listBox2.Items.Insert(0, " Manual Calibration(Extension) Process : Stop ");
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Moves the target to the corner for the state already advanced to: 2 is top right, 3
		/// bottom left, 4 bottom right. Each corner is inset by calibrationMargin of the screen and
		/// centred by half the target size. With screenWidth 1920, screenHeight 1080, margin 0.1
		/// and a 40 by 40 target, state 2 gives x = 1920 - (192 + 20) = 1708 and y = 108 - 20 = 88.
		/// The move is animated with easeoutexpo and a value of 60.
		/// </summary>
		private void target_Extend_Click()
		{
			if (pointcount_Extend < 4)
			{
				switch (ManualCalibrationState_Extend)
				{
				case 2:
					tween1.startTweenEvent(target_Extend, (int)(screenWidth - (screenWidth * calibrationMargin + (target_Extend.Width / 2))), (int)(screenHeight * calibrationMargin) - target_Extend.Height / 2, "easeoutexpo", 60);
					break;
				case 3:
					tween1.startTweenEvent(target_Extend, (int)(screenWidth * calibrationMargin - (target_Extend.Width / 2)), (int)(screenHeight - (screenHeight * calibrationMargin + (target_Extend.Height / 2))), "easeoutexpo", 60);
					break;
				case 4:
					tween1.startTweenEvent(target_Extend, (int)(screenWidth - (screenWidth * calibrationMargin + (target_Extend.Width / 2))), (int)(screenHeight - (screenHeight * calibrationMargin + (target_Extend.Height / 2))), "easeoutexpo", 60);
					break;
				}
				// The row counter wraps at 2 into the next column; it is not incremented here, so
				// it only reaches 2 when other code has raised it.
				if (pointcountrow_Extend == 2)
				{
					pointcountrow_Extend = 0;
					pointcountcol_Extend++;
				}
			}
		}

		/// <summary>
		/// Resets the three platform flags, reads Environment.OSVersion, logs a name for it and
		/// sets at most one flag. The 9x family, NT 3 to 5 and 6.0 count as XP, 6.1 as Windows 7,
		/// and 6.2 or any higher minor version of 6 as Windows 8. A major version outside 3 to 6
		/// logs nothing and sets no flag. The flags then pick the mode sent through
		/// nRF_Set_Mouse_or_Touch and which Setting menu items appear, with brand "P" getting its
		/// own checked and enabled states.
		/// </summary>
		private void Platform_OS()
		{
			try
			{
				Platform_WindowsXP_Is = false;
				Platform_Windows8_Is = false;
				Platform_Windows7_Is = false;
				OperatingSystem oSVersion = Environment.OSVersion;
				switch (oSVersion.Platform)
				{
				case PlatformID.Win32Windows:
					switch (oSVersion.Version.Minor)
					{
					case 0:
						listBox2.Items.Insert(0, "=====  Windows 95  =====");
						break;
					case 10:
						if (oSVersion.Version.Revision.ToString() == "2222A")
						{
							listBox2.Items.Insert(0, "=====  Windows 98 Second Edition  =====");
						}
						else
						{
							listBox2.Items.Insert(0, "=====  Windows 98  =====");
						}
						break;
					case 90:
						listBox2.Items.Insert(0, "=====  Windows Me  =====");
						break;
					}
					Platform_WindowsXP_Is = true;
					break;
				case PlatformID.Win32NT:
					switch (oSVersion.Version.Major)
					{
					case 3:
						listBox2.Items.Insert(0, "=====  Windows NT 3.51  =====");
						Platform_WindowsXP_Is = true;
						break;
					case 4:
						listBox2.Items.Insert(0, "=====  Windows NT 4.0  =====");
						Platform_WindowsXP_Is = true;
						break;
					case 5:
						if (oSVersion.Version.Minor == 0)
						{
							listBox2.Items.Insert(0, "=====  Windows 2000  =====");
						}
						else
						{
							listBox2.Items.Insert(0, "=====  Windows XP  =====");
						}
						Platform_WindowsXP_Is = true;
						break;
					case 6:
						switch (oSVersion.Version.Minor)
						{
						case 0:
							// TheSystem64Bit_Is only decides whether the log says x64 or x86; it
							// sets no flag.
							if (TheSystem64Bit_Is())
							{
								listBox2.Items.Insert(0, "=====  Windows Vista, x64  =====");
							}
							else
							{
								listBox2.Items.Insert(0, "=====  Windows Vista, x86  =====");
							}
							Platform_WindowsXP_Is = true;
							break;
						case 1:
							if (TheSystem64Bit_Is())
							{
								listBox2.Items.Insert(0, "=====  Windows 7, x64  =====");
							}
							else
							{
								listBox2.Items.Insert(0, "=====  Windows 7, x86  =====");
							}
							Platform_Windows7_Is = true;
							break;
						case 2:
							listBox2.Items.Insert(0, "=====  Windows 8  =====");
							Platform_Windows8_Is = true;
							break;
						case 3:
							listBox2.Items.Insert(0, "=====  Windows 8.1  =====");
							Platform_Windows8_Is = true;
							break;
						default:
							listBox2.Items.Insert(0, "=====  Windows 8.x  =====");
							Platform_Windows8_Is = true;
							break;
						}
						break;
					}
					break;
				}
				// On Windows 8 with brand P the device is switched to touch mode, and the Mouse
				// item is disabled so only Touch stays selectable.
				if (Platform_Windows8_Is)
				{
					Menu_Setting.Enabled = true;
					Menu_Setting.Visible = true;
					listBox2.Items.Insert(0, "Platform_Windows8_Is ==" + Platform_Windows8_Is);
					if (str_brand == "P")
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
				}
				else if (Platform_Windows7_Is)
				{
					Menu_Setting.Enabled = true;
					Menu_Setting.Visible = true;
					listBox2.Items.Insert(0, "Platform_Windows7_Is ==" + Platform_Windows7_Is);
				}
				else
				{
					// Reached when neither the 7 nor the 8 flag is set, which covers every XP case
					// and unrecognised versions: mouse mode is sent and the Setting menu is
					// hidden.
					nRF_Set_Mouse_or_Touch(0);
					Menu_Setting.Enabled = false;
					Menu_Setting.Visible = false;
				}
				// The XP flag excludes the other two, so whenever it is set the else branch above
				// has already run. This block then sets vMouse_xMultiPen_Is and, for brand P,
				// shows the menu with Mouse checked and Touch disabled.
				if (Platform_WindowsXP_Is)
				{
					nRF_Set_Mouse_or_Touch(0);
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
						Get_Mouse_Touch = 0;
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns the flag IsWow64Process writes for the current process, which is true when the
		/// process runs under WOW64, a 32-bit process on 64-bit Windows.
		/// </summary>
		public bool TheSystem64Bit_Is() //--- Get Platform that is x86 or x64
		{
			bool retVal;
			IsWow64Process(Process.GetCurrentProcess().Handle, out retVal);
			return retVal;
		}

		/// <summary>
		/// Sends the given message, when it is non-zero, to the top-level window found by the title
		/// LightPenIII, with zero wParam and lParam. It then clears the four side flags, marks the
		/// point as drawn outside, and resets all four smoothing buffer indices so later samples
		/// fill those buffers from index 0.
		/// </summary>
		private void nRF_GetReadyToSendMessage(uint WM_LightPen3_Boundary_VoiceCommand)
		{
			IntPtr intPtr = Win32Api.FindWindow(null, "LightPenIII");
			if (WM_LightPen3_Boundary_VoiceCommand != 0)
			{
				Win32Api.SendMessage(intPtr, WM_LightPen3_Boundary_VoiceCommand, IntPtr.Zero, IntPtr.Zero);
			}
			RightSideFlag = (LeftSideFlag = (TopSideFlag = (BottomSideFlag = false)));
			WM_LightPen3_Boundary_VoiceCommand = 0u;
			Point_Drawing_Outside_Is = true;
			smoothingBufferIndex = 0;
			smoothingBufferIndexB = 0;
			smoothingBufferIndexC = 0;
			smoothingBufferIndexD = 0;
		}

		/// <summary>
		/// Runs only while Point_Outside_GetReadyToSendMessage is armed, and clears it at the end,
		/// so later calls send nothing until other code re-arms it. Each edge is tested on its own
		/// and skipped while Use_Mouse_Hook_Is is set, so a corner sends two commands. For example,
		/// pointX = 1920 with screenWidth 1920 and pointY = -1 sends 1111u and then 1113u. The
		/// return value is Check_Point_Outside_Is, which this method only ever sets, so it stays
		/// true after the first hit until cleared elsewhere.
		/// </summary>
		public bool Check_Point_At_Outside_Send_LightPen_Cmd(float pointX, float pointY)
		{
			if (Point_Outside_GetReadyToSendMessage)
			{
				if (pointX >= screenWidth && !Use_Mouse_Hook_Is)
				{
					Point_Outside_GetReadyToSendMessage = true;
					Send_Message_nRF_CMD_Ready(1111u);
					Check_Point_Outside_Is = true;
				}
				if (pointX <= 0f && !Use_Mouse_Hook_Is)
				{
					Point_Outside_GetReadyToSendMessage = true;
					Send_Message_nRF_CMD_Ready(1112u);
					Check_Point_Outside_Is = true;
				}
				if (pointY >= screenHeight && !Use_Mouse_Hook_Is)
				{
					Point_Outside_GetReadyToSendMessage = true;
					Send_Message_nRF_CMD_Ready(1114u);
					Check_Point_Outside_Is = true;
				}
				if (pointY <= 0f && !Use_Mouse_Hook_Is)
				{
					Point_Outside_GetReadyToSendMessage = true;
					Send_Message_nRF_CMD_Ready(1113u);
					Check_Point_Outside_Is = true;
				}
				Point_Outside_GetReadyToSendMessage = false;
			}
			return Check_Point_Outside_Is;
		}

		/// <summary>
		/// Writes a model byte carrying the mouse or touch choice to the first HID device in
		/// VID_List and mirrors the choice in the menu and mode flags; with an empty list nothing
		/// happens. The byte is the sum of the four model fields. The switch labels read that sum
		/// as combined values, such as 48 for A + IK2 or 144 for WA + IK2, and sums with no label
		/// are still logged and sent.
		/// </summary>
		private void nRF_Set_Mouse_or_Touch(byte Set_Mouse_Touch)
		{
			try
			{
				if (VID_List.Items.Count > 0)
				{
					Get_model_parameter = int_model_IK2 + int_model_A + int_model_P + int_model_WA;
					switch (Get_model_parameter)
					{
					case 0:
						listBox2.Items.Insert(0, "> Set : Normal --- " + Get_model_parameter);
						break;
					case 16:
						listBox2.Items.Insert(0, "> Set : IK2 model --- " + Get_model_parameter);
						break;
					case 32:
						listBox2.Items.Insert(0, "> Set : A model --- " + Get_model_parameter);
						break;
					case 48:
						listBox2.Items.Insert(0, "> Set : A + IK2 model --- " + Get_model_parameter);
						break;
					case 64:
						listBox2.Items.Insert(0, "> Set : P model --- " + Get_model_parameter);
						break;
					case 80:
						listBox2.Items.Insert(0, "> Set : P + IK2 model --- " + Get_model_parameter);
						break;
					case 128:
						listBox2.Items.Insert(0, "> Set : WA model --- " + Get_model_parameter);
						break;
					case 144:
						listBox2.Items.Insert(0, "> Set : WA + IK2 model --- " + Get_model_parameter);
						break;
					default:
						listBox2.Items.Insert(0, "> Set : --- " + Get_model_parameter);
						break;
					}
					// Touch mode adds 1 to the sum, so a P model value of 64 is sent as 65, while
					// mouse mode sends 64 unchanged; Get_Mouse_Touch keeps 1 or 0 to match.
					if (Set_Mouse_Touch == 1)
					{
						Get_model_parameter++;
						vMouse_xMultiPen_Is = false;
						vLightPen_Is = false;
						Menu_Setting_Mouse.Checked = false;
						Menu_Setting_Touch.Checked = true;
						listBox2.Items.Insert(0, "> Set : Touch Mode ---");
						Get_Mouse_Touch = 1;
					}
					else
					{
						vMouse_xMultiPen_Is = true;
						vLightPen_Is = false;
						Menu_Setting_Mouse.Checked = true;
						Menu_Setting_Touch.Checked = false;
						listBox2.Items.Insert(0, "> Set : Mouse Mode ---");
						Get_Mouse_Touch = 0;
					}
					// Selecting index 0 makes the first listed device the target whatever was
					// selected before.
					VID_List.SelectedIndex = 0;
					// This reopens the HID device for the first entry in VID_List, so
					// OpenHIDHandle and OpenCapabilities are current before the write.
					ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);
					uint numBytesWritten = 0u;
					byte[] lpBuffer = new byte[4]
					{
						0,
						87,
						87,
						0
					};
					// The cast keeps the low 8 bits of the sum; every labelled sum plus 1 fits in
					// a byte.
					lpBuffer[3] = (byte)Get_model_parameter;
					// The buffer is padded with zeros to the device's output report size, the
					// length written.
					Array.Resize(ref lpBuffer, OpenCapabilities.OutputReportByteLength);
					Win32Api.WriteFile(OpenHIDHandle, lpBuffer, OpenCapabilities.OutputReportByteLength, out numBytesWritten, IntPtr.Zero);
					// Blocks the calling thread, which is the UI thread when Platform_OS calls
					// this, for 300 ms after the write before returning.
					Thread.Sleep(300);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Writes a request report to the first HID device, opened and padded the same way as in
		/// nRF_Set_Mouse_or_Touch but with different fixed bytes and no mode byte. No reply is read
		/// here; the log line only records that the request was written.
		/// </summary>
		private void nRF_Get_Mouse_or_Touch_Mode()
		{
			try
			{
				if (VID_List.Items.Count > 0)
				{
					VID_List.SelectedIndex = 0;
					ListForHidDevice(CompareDevice, DeviceType_List.Text, Win32Api.GENERIC_READ | Win32Api.GENERIC_WRITE, Win32Api.FILE_SHARE_READ | Win32Api.FILE_SHARE_WRITE, false, false, 2);
					uint numBytesWritten = 0u;
					byte[] buffer = new byte[4]
					{
						0,
						87,
						82,
						0
					};
					Array.Resize(ref buffer, OpenCapabilities.OutputReportByteLength);
					Win32Api.WriteFile(OpenHIDHandle, buffer, OpenCapabilities.OutputReportByteLength, out numBytesWritten, IntPtr.Zero);
					listBox2.Items.Insert(0, "> Get : Mouse Mode or Touch Mode ---");
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private void textBox_Filename_List_TextChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Appends the full path of each file in di that matches searchPattern to MyFiles,
		/// searching the top directory only. The loop stops at the first entry whose Exists is
		/// false, and a missing directory makes di.GetFiles throw DirectoryNotFoundException.
		/// </summary>
		private void GetFiles(DirectoryInfo di, string searchPattern, ref ArrayList MyFiles)
		{
			FileInfo[] files = di.GetFiles(searchPattern);
			foreach (FileInfo fileInfo in files)
			{
				if (!fileInfo.Exists)
				{
					break;
				}
				MyFiles.Add(fileInfo.FullName);
			}
		}

		/// <summary>
		/// Loads the stored .bin named by the current cell in column 0 and starts sending it
		/// through nRF_Set_StorePairingData(0). The row and column come from
		/// dataGridView1.CurrentCell, not from e. With no listed device it only shows a message,
		/// and a missing file opens StoreForm with StoreFormMessage 1 instead.
		/// </summary>
		private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				if (VID_List.Items.Count <= 0)
				{
					MessageBox.Show(" Can not find the SP6 USB Device.");
					return;
				}
				int rowIndex = dataGridView1.CurrentCell.RowIndex;
				int columnIndex = dataGridView1.CurrentCell.ColumnIndex;
				if (columnIndex != 0)
				{
					return;
				}
				progressBar1.Value = 0;
				// The bar runs from 0 to 20 in the list layouts, so five times its value is the
				// percentage; 7 steps show as 35%.
				label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
				bn_FileName_List_Exit.Enabled = false;
				listBox2.Items.Clear();
				string rowName = dataGridView1.Rows[rowIndex].Cells[0].Value.ToString();
				// An empty name returns with the exit button already disabled and the log already
				// cleared.
				if (rowName.Length == 0)
				{
					return;
				}
				string binPath = CreateAppDataFolder(Environment.SpecialFolder.Personal, "SP6 Driver");
				// The parts are joined with no separator added, so the folder string and
				// textBox1.Text must carry any path separators themselves.
				binPath = binPath + textBox1.Text + rowName + ".bin";
				if (File.Exists(binPath))
				{
					// The cursor is hidden, the grid disabled and the title changed for the
					// retrieval; bn_FileName_List_Exit_Click and Show_Form_Layout(2) are where the
					// grid is enabled again.
					Cursor.Current = Cursors.WaitCursor;
					Cursor.Hide();
					Text = "SP6            [ Retrieving Process ... ]";
					dataGridView1.Enabled = false;
					StoreFormMessage = 0;
					FileStream input = File.Open(binPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
					BinaryReader binaryReader = new BinaryReader(input);
					// Convert.ToInt16 throws OverflowException for files longer than 32767 bytes,
					// so a stored file must stay at or below that size to load; the whole file
					// becomes nRF_Retrieve_Buffer.
					int count = Convert.ToInt16(binaryReader.BaseStream.Length);
					nRF_Retrieve_Buffer = binaryReader.ReadBytes(count);
					binaryReader.Close();
					input.Close();
					// Store_index is reset to 0 before the first nRF_Set_StorePairingData call, so
					// each retrieval begins from the same index.
					Store_index = 0;
					nRF_Set_StorePairingData(0);
				}
				else
				{
					StoreFormMessage = 1;
					StoreForm storeForm = new StoreForm();
					storeForm.Show();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Fills dataGridView1 with one read-only text column listing the .bin files in the folder
		/// named by textBox_Filename_List, and appends each file name to the end of listBox2. With
		/// no file it shows Msg_filename_list_NoFile and runs bn_FileName_List_Exit_Click, which
		/// restores the full layout and hides the form.
		/// </summary>
		private void build_Filename_List()
		{
			string fileName = "";
			DataTable dataTable = new DataTable();
			DataColumn column = new DataColumn
			{
				DataType = Type.GetType("System.String"),
				ColumnName = "    Items   ",
				ReadOnly = true
			};
			dataTable.Columns.Add(column);
			string searchPattern = "*.bin";
			string folder = textBox_Filename_List.Text;
			DirectoryInfo di = new DirectoryInfo(folder);
			MyFiles.Clear();
			GetFiles(di, searchPattern, ref MyFiles);
			if (MyFiles.Count >= 1)
			{
				foreach (string myFile in MyFiles)
				{
					fileName = "";
					// The last part after splitting on the directory separator is the bare file
					// name. Removing its last four characters drops a ".bin" ending, so pen01.bin
					// is listed as pen01.
					string[] pathParts = myFile.Split(Path.DirectorySeparatorChar);
					listBox2.Items.Add(pathParts[pathParts.Length - 1]);
					fileName = pathParts[pathParts.Length - 1];
					fileName = fileName.Remove(fileName.Length - 4, 4);
					dataTable.NewRow();
					dataTable.Rows.Add(fileName);
					dataGridView1.DataSource = dataTable;
				}
				dataGridView1.Columns[0].Width = 175;
				return;
			}
			MessageBox.Show(Msg_filename_list_NoFile);
			bn_FileName_List_Exit_Click(null, null);
		}

		/// <summary>
		/// Switches the form between three layouts by resizing it, moving controls and showing or
		/// hiding groups, setting the Ctrl F10 and F11 run flags to match. 0 is the full 375 by 575
		/// window with everything visible. 1 is a 372 by 90 strip showing only the progress bar,
		/// and 2 is a 233 by 600 list view with the grid at the top left; both remove the control
		/// box and reset the bar to 0 of 20 steps. Any other value matches 0 but leaves
		/// Run_Ctrl_XX_Is, the label and the exit button's enabled state untouched.
		/// </summary>
		private void Show_Form_Layout(int int_Show_FN_List)
		{
			try
			{
				switch (int_Show_FN_List)
				{
				case 0:
					Run_Ctrl_F10_Is = false;
					Run_Ctrl_F11_Is = false;
					ControlBox = true;
					Text = "SP6";
					Size = new Size(375, 575);
					groupBox_Model.Visible = true;
					groupBox_Gain.Visible = true;
					bn_OneObjectMode.Visible = true;
					bn_TwoObjectMode.Visible = true;
					listBox2.Visible = true;
					bn_clear.Visible = true;
					bn_Pre_Window.Visible = true;
					bn_nRF_Quit.Visible = true;
					checkBox_smooth.Visible = true;
					checkBox_model_Jaltavel.Visible = true;
					checkBox_model_IK2.Visible = true;
					checkBox_model_Lorvolin.Visible = true;
					panel1.Visible = true;
					// x 729 lies beyond the 375-pixel-wide window, so the grid stays out of view
					// without being hidden.
					dataGridView1.Location = new Point(729, 4);
					progressBar1.Location = new Point(6, 411);
					progressBar1.Size = new Size(344, 15);
					label_ProgressBarData.Location = new Point(371, 322);
					bn_FileName_List_Exit.Enabled = true;
					bn_FileName_List_Exit.Visible = true;
					bn_FileName_List_Exit.Location = new Point(834, 540);
					Run_Ctrl_F10_Is = false;
					Run_Ctrl_F11_Is = false;
					Run_Ctrl_XX_Is = false;
					break;
				case 1:
					Run_Ctrl_F10_Is = true;
					Run_Ctrl_F11_Is = false;
					Menu_Status(1);
					ControlBox = false;
					Text = "SP6                        [ Retrieving Process ... ]";
					Size = new Size(372, 90);
					groupBox_Model.Visible = false;
					groupBox_Gain.Visible = false;
					bn_OneObjectMode.Visible = false;
					bn_TwoObjectMode.Visible = false;
					listBox2.Visible = false;
					bn_clear.Visible = false;
					bn_Pre_Window.Visible = false;
					bn_nRF_Quit.Visible = false;
					checkBox_smooth.Visible = false;
					checkBox_model_Jaltavel.Visible = false;
					checkBox_model_IK2.Visible = false;
					checkBox_model_Lorvolin.Visible = false;
					panel1.Visible = false;
					dataGridView1.Location = new Point(729, 4);
					progressBar1.Value = 0;
					progressBar1.Minimum = 0;
					progressBar1.Maximum = 20;
					progressBar1.Location = new Point(6, 20);
					progressBar1.Size = new Size(344, 15);
					label_ProgressBarData.Visible = false;
					label_ProgressBarData.Location = new Point(315, 6);
					label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + " %";
					bn_FileName_List_Exit.Visible = false;
					bn_FileName_List_Exit.Location = new Point(834, 540);
					break;
				case 2:
					Run_Ctrl_F10_Is = false;
					Run_Ctrl_F11_Is = true;
					dataGridView1.Enabled = true;
					ControlBox = false;
					Text = "SP6              Retrieving List ";
					Size = new Size(233, 600);
					groupBox_Model.Visible = false;
					groupBox_Gain.Visible = false;
					bn_OneObjectMode.Visible = false;
					bn_TwoObjectMode.Visible = false;
					listBox2.Visible = false;
					bn_clear.Visible = false;
					bn_Pre_Window.Visible = false;
					bn_nRF_Quit.Visible = false;
					checkBox_smooth.Visible = false;
					checkBox_model_Jaltavel.Visible = false;
					checkBox_model_IK2.Visible = false;
					checkBox_model_Lorvolin.Visible = false;
					panel1.Visible = false;
					dataGridView1.Location = new Point(4, 4);
					progressBar1.Value = 0;
					progressBar1.Minimum = 0;
					progressBar1.Maximum = 20;
					progressBar1.Location = new Point(4, 524);
					progressBar1.Size = new Size(219, 15);
					label_ProgressBarData.Visible = false;
					label_ProgressBarData.Location = new Point(4, 540);
					label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
					bn_FileName_List_Exit.Visible = true;
					bn_FileName_List_Exit.Location = new Point(110, 540);
					break;
				default:
					Run_Ctrl_F10_Is = false;
					Run_Ctrl_F11_Is = false;
					ControlBox = true;
					Text = "SP6";
					Size = new Size(375, 575);
					groupBox_Model.Visible = true;
					groupBox_Gain.Visible = true;
					bn_OneObjectMode.Visible = true;
					bn_TwoObjectMode.Visible = true;
					listBox2.Visible = true;
					bn_clear.Visible = true;
					bn_Pre_Window.Visible = true;
					bn_nRF_Quit.Visible = true;
					checkBox_smooth.Visible = true;
					checkBox_model_Jaltavel.Visible = true;
					checkBox_model_IK2.Visible = true;
					checkBox_model_Lorvolin.Visible = true;
					panel1.Visible = true;
					dataGridView1.Location = new Point(729, 4);
					progressBar1.Location = new Point(6, 411);
					progressBar1.Size = new Size(344, 15);
					bn_FileName_List_Exit.Visible = true;
					bn_FileName_List_Exit.Location = new Point(834, 540);
					break;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Leaves the file list. It re-enables the grid and points textBox_Filename_List back at
		/// the folder CreateAppDataFolder returns for "a", deleting that folder if it exists. It
		/// then restores layout 0 and the menus, resets the progress display, and minimises and
		/// hides the form. Directory.Delete without the recursive flag removes only an empty folder
		/// and throws IOException otherwise.
		/// </summary>
		public void bn_FileName_List_Exit_Click(object sender, EventArgs e)
		{
			try
			{
				dataGridView1.Enabled = true;
				string folder = textBox_Filename_List.Text = CreateAppDataFolder(Environment.SpecialFolder.Personal, "a");
				if (Directory.Exists(folder))
				{
					Directory.Delete(folder);
				}
				Show_Form_Layout(0);
				Menu_Status(3);
				Menu_Status(2);
				progressBar1.Value = 0;
				label_ProgressBarData.Text = (progressBar1.Value * 5).ToString() + "%";
				label_ProgressBarData.Visible = false;
				WindowState = FormWindowState.Minimized;
				Hide();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Picks which of four mirrored layouts the first calibration samples form, from
		/// srcX[0..3], and stores three screen reference points inset by calibrationMargin; with
		/// correction off the result is 0. The narrower of the first and second pair decides
		/// whether Y is kept (1, 2) or flipped (3, 4), with equal spreads going to 3 or 4. The
		/// order inside the deciding pair decides whether X is flipped (2, 4). For srcX = {300,
		/// 700, 100, 900} on 1920 by 1080 with margin 0.1, position 1 gives (192, 108), (1728, 108)
		/// and (1728, 972).
		/// </summary>
		public void Lens_Distortion_Correction()
		{
			try
			{
				if (Run_Lens_Distortion_Correction_Is)
				{
					int topPairSpread = (int)Math.Abs(srcX[0] - srcX[1]);
					int bottomPairSpread = (int)Math.Abs(srcX[2] - srcX[3]);
					if (topPairSpread < bottomPairSpread)
					{
						if (srcX[0] < srcX[1])
						{
							compensation_first_position = 1;
							compensation_UpperLeft_position_X = (int)(screenWidth * calibrationMargin);
							compensation_UpperLeft_position_Y = (int)(screenHeight * calibrationMargin);
							compensation_UpperRright_position_X = (int)(screenWidth - screenWidth * calibrationMargin);
							compensation_UpperRright_position_Y = (int)(screenHeight * calibrationMargin);
							compensation_LowerRight_position_X = (int)(screenWidth - screenWidth * calibrationMargin);
							compensation_LowerRight_position_Y = (int)(screenHeight - screenHeight * calibrationMargin);
						}
						else
						{
							compensation_first_position = 2;
							compensation_UpperLeft_position_X = (int)(screenWidth - screenWidth * calibrationMargin);
							compensation_UpperLeft_position_Y = (int)(screenHeight * calibrationMargin);
							compensation_UpperRright_position_X = (int)(screenWidth * calibrationMargin);
							compensation_UpperRright_position_Y = (int)(screenHeight * calibrationMargin);
							compensation_LowerRight_position_X = (int)(screenWidth * calibrationMargin);
							compensation_LowerRight_position_Y = (int)(screenHeight - screenHeight * calibrationMargin);
						}
					}
					else if (srcX[2] < srcX[3])
					{
						compensation_first_position = 3;
						compensation_UpperLeft_position_X = (int)(screenWidth * calibrationMargin);
						compensation_UpperLeft_position_Y = (int)(screenHeight - screenHeight * calibrationMargin);
						compensation_UpperRright_position_X = (int)(screenWidth - screenWidth * calibrationMargin);
						compensation_UpperRright_position_Y = (int)(screenHeight - screenHeight * calibrationMargin);
						compensation_LowerRight_position_X = (int)(screenWidth - screenWidth * calibrationMargin);
						compensation_LowerRight_position_Y = (int)(screenHeight * calibrationMargin);
					}
					else
					{
						compensation_first_position = 4;
						compensation_UpperLeft_position_X = (int)(screenWidth - screenWidth * calibrationMargin);
						compensation_UpperLeft_position_Y = (int)(screenHeight - screenHeight * calibrationMargin);
						compensation_UpperRright_position_X = (int)(screenWidth * calibrationMargin);
						compensation_UpperRright_position_Y = (int)(screenHeight - screenHeight * calibrationMargin);
						compensation_LowerRight_position_X = (int)(screenWidth * calibrationMargin);
						compensation_LowerRight_position_Y = (int)(screenHeight * calibrationMargin);
					}
				}
				else
				{
					compensation_first_position = 0;
				}
				listBox2.Items.Insert(0, "compensation_first_position =  " + compensation_first_position);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Uses the same four-way choice as Lens_Distortion_Correction on srcX and nudges dstX and
		/// dstY by fixed pixel offsets for that case; with Run_Auto_Calibration_Correction_Is off
		/// nothing changes. Offsets are added to the current values, so each call shifts them again
		/// and the method must run once per freshly set destination. In the first case, dstX[0] of
		/// 192 becomes 203 and dstY[0] of 108 becomes 120.
		/// </summary>
		public void AutoCalibration_Lens_Distortion_Correction_A()
		{
			try
			{
				if (Run_Auto_Calibration_Correction_Is)
				{
					// Spreads are truncated to whole pixels before comparing, so pairs differing
					// by less than one pixel compare equal and take the second pair's branches.
					int topPairSpread = (int)Math.Abs(srcX[0] - srcX[1]);
					int bottomPairSpread = (int)Math.Abs(srcX[2] - srcX[3]);
					if (topPairSpread < bottomPairSpread)
					{
						if (srcX[0] < srcX[1])
						{
							dstX[0] = dstX[0] + 11f;
							dstY[0] = dstY[0] + 12f;
							dstX[1] = dstX[1] - 11f;
							dstY[1] = dstY[1] + 12f;
							dstX[2] = dstX[2] + 5f;
							dstY[2] = dstY[2] - 2f;
							dstX[3] = dstX[3] - 8f;
						}
						else
						{
							dstX[0] = dstX[0] + 12f;
							dstY[0] = dstY[0] + 12f;
							dstX[1] = dstX[1] - 10f;
							dstY[1] = dstY[1] + 10f;
							dstX[2] = dstX[2] + 5f;
							dstX[3] = dstX[3] - 7f;
						}
					}
					else if (srcX[2] < srcX[3])
					{
						dstX[0] = dstX[0] + 5f;
						dstX[1] = dstX[1] - 4f;
						dstX[2] = dstX[2] + 10f;
						dstY[2] = dstY[2] - 10f;
						dstX[3] = dstX[3] - 12f;
						dstY[3] = dstY[3] - 12f;
					}
					else
					{
						dstX[0] = dstX[0] + 7f;
						dstX[1] = dstX[1] - 5f;
						dstX[2] = dstX[2] + 10f;
						dstY[2] = dstY[2] - 12f;
						dstX[3] = dstX[3] - 10f;
						dstY[3] = dstY[3] - 8f;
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
