namespace SP3connector.Res.LangStr
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class it
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal it()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SP3connector.Res.LangStr.it", typeof(it).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string btnCancel
        {
            get
            {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }

        internal static string btnExit
        {
            get
            {
                return ResourceManager.GetString("btnExit", resourceCulture);
            }
        }

        internal static string btnOK
        {
            get
            {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }

        internal static string Label_StorePairingData_Done
        {
            get
            {
                return ResourceManager.GetString("Label_StorePairingData_Done", resourceCulture);
            }
        }

        internal static string Label_StorePairingData_Fail
        {
            get
            {
                return ResourceManager.GetString("Label_StorePairingData_Fail", resourceCulture);
            }
        }

        internal static string Menu_About
        {
            get
            {
                return ResourceManager.GetString("Menu_About", resourceCulture);
            }
        }

        internal static string Menu_Calibration
        {
            get
            {
                return ResourceManager.GetString("Menu_Calibration", resourceCulture);
            }
        }

        internal static string Menu_Calibration_Auto
        {
            get
            {
                return ResourceManager.GetString("Menu_Calibration_Auto", resourceCulture);
            }
        }

        internal static string Menu_Calibration_Extend
        {
            get
            {
                return ResourceManager.GetString("Menu_Calibration_Extend", resourceCulture);
            }
        }

        internal static string Menu_Calibration_Extend_ESC
        {
            get
            {
                return ResourceManager.GetString("Menu_Calibration_Extend_ESC", resourceCulture);
            }
        }

        internal static string Menu_Calibration_Manual
        {
            get
            {
                return ResourceManager.GetString("Menu_Calibration_Manual", resourceCulture);
            }
        }

        internal static string Menu_Calibration_Mode
        {
            get
            {
                return ResourceManager.GetString("Menu_Calibration_Mode", resourceCulture);
            }
        }

        internal static string Menu_Exit
        {
            get
            {
                return ResourceManager.GetString("Menu_Exit", resourceCulture);
            }
        }

        internal static string Menu_Preview_Option1
        {
            get
            {
                return ResourceManager.GetString("Menu_Preview_Option1", resourceCulture);
            }
        }

        internal static string Menu_Preview_Option2
        {
            get
            {
                return ResourceManager.GetString("Menu_Preview_Option2", resourceCulture);
            }
        }

        internal static string Menu_Preview_Option3
        {
            get
            {
                return ResourceManager.GetString("Menu_Preview_Option3", resourceCulture);
            }
        }

        internal static string Menu_PreviewPosition
        {
            get
            {
                return ResourceManager.GetString("Menu_PreviewPosition", resourceCulture);
            }
        }

        internal static string Menu_PreviewPosition_Extend
        {
            get
            {
                return ResourceManager.GetString("Menu_PreviewPosition_Extend", resourceCulture);
            }
        }

        internal static string Menu_PreviewPosition_Extend_ESC
        {
            get
            {
                return ResourceManager.GetString("Menu_PreviewPosition_Extend_ESC", resourceCulture);
            }
        }

        internal static string Menu_PreWindow
        {
            get
            {
                return ResourceManager.GetString("Menu_PreWindow", resourceCulture);
            }
        }

        internal static string Menu_Setting
        {
            get
            {
                return ResourceManager.GetString("Menu_Setting", resourceCulture);
            }
        }

        internal static string Menu_Setting_Mouse
        {
            get
            {
                return ResourceManager.GetString("Menu_Setting_Mouse", resourceCulture);
            }
        }

        internal static string Menu_Setting_Touch
        {
            get
            {
                return ResourceManager.GetString("Menu_Setting_Touch", resourceCulture);
            }
        }

        internal static string Msg_AutoCalibration_Fail
        {
            get
            {
                return ResourceManager.GetString("Msg_AutoCalibration_Fail", resourceCulture);
            }
        }

        internal static string Msg_Calibration
        {
            get
            {
                return ResourceManager.GetString("Msg_Calibration", resourceCulture);
            }
        }

        internal static string Msg_CalibrationFinish
        {
            get
            {
                return ResourceManager.GetString("Msg_CalibrationFinish", resourceCulture);
            }
        }

        internal static string Msg_Change_Resolution
        {
            get
            {
                return ResourceManager.GetString("Msg_Change_Resolution", resourceCulture);
            }
        }

        internal static string Msg_check_environment
        {
            get
            {
                return ResourceManager.GetString("Msg_check_environment", resourceCulture);
            }
        }

        internal static string Msg_Detect
        {
            get
            {
                return ResourceManager.GetString("Msg_Detect", resourceCulture);
            }
        }

        internal static string Msg_NG
        {
            get
            {
                return ResourceManager.GetString("Msg_NG", resourceCulture);
            }
        }

        internal static string Msg_OpenSlider
        {
            get
            {
                return ResourceManager.GetString("Msg_OpenSlider", resourceCulture);
            }
        }

        internal static string Msg_PreviewWindow_CloseSlider
        {
            get
            {
                return ResourceManager.GetString("Msg_PreviewWindow_CloseSlider", resourceCulture);
            }
        }

        internal static string Msg_PreWindow_Start
        {
            get
            {
                return ResourceManager.GetString("Msg_PreWindow_Start", resourceCulture);
            }
        }

        internal static string Msg_Slider
        {
            get
            {
                return ResourceManager.GetString("Msg_Slider", resourceCulture);
            }
        }

        internal static string Msg_StoreFormTitle
        {
            get
            {
                return ResourceManager.GetString("Msg_StoreFormTitle", resourceCulture);
            }
        }

        internal static string Msg_terminate
        {
            get
            {
                return ResourceManager.GetString("Msg_terminate", resourceCulture);
            }
        }
    }
}
