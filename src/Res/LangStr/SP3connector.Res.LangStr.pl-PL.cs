/*
 * Exposes a fixed set of user-interface strings, such as button captions, menu labels and
 * messages, as static read-only properties. Each string is read by key from the resource set with
 * base name "SP3connector.Res.LangStr.pl-PL" in this assembly. Every property uses the lazily
 * created ResourceManager together with the class-wide resourceCulture, so one Culture assignment
 * switches the language of every later read from this class. There is no required call order,
 * because the first string read builds the manager. The two static fields belong only to this
 * class and are independent of the classes for other cultures.
 */
namespace SP3connector.Res.LangStr {
    /// <summary>
    ///   Klasa zasobu o silnym typie służąca do wyszukiwania zlokalizowanych ciągów itd.
    /// </summary>
    // Ta klasa została wygenerowana automatycznie przez klasę StronglyTypedResourceBuilder
    // za pomocą narzędzia takiego jak narzędzie ResGen lub Visual Studio.
    // Aby dodać lub usunąć składową, edytuj plik ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie skompiluj projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class pl_PL {
        
        /// <summary>
        /// Null until the ResourceManager getter first runs, then the single instance that answers
        /// every string lookup in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture given to every GetString call. It is null until Culture is assigned, and while
        /// it is null ResourceManager uses the calling thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Strings are read through static members only; the constructor holds no code.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal pl_PL() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Builds the manager on the first read through this getter or any string property;
                // all later reads skip this branch.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Resources are found by this literal base name in the assembly of this type,
                    // not by the class name. The "pl-PL" here belongs to the name, and the
                    // language actually read is still chosen by resourceCulture or
                    // CurrentUICulture. Without a resource set of this name for that culture or
                    // any fallback, GetString throws MissingManifestResourceException.
                    System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SP3connector.Res.LangStr.pl-PL", typeof(pl_PL).Assembly);
                    resourceMan = temp;
                }
                // ResourceManager keeps the resource sets it has loaded, so later property reads
                // don't load the resource data again.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Zastępuje właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów przy użyciu tej klasy zasobu o silnym typie.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns only the override assigned here; null means none is in force.
                return resourceCulture;
            }
            set {
                // Affects the next string read, since each getter passes resourceCulture anew;
                // setting null returns to CurrentUICulture. The field is static per class, so
                // other language classes are unaffected.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each getter below makes a fresh GetString call with a literal key equal to its own name,
        /// and a key found in no resource set along the fallback chain returns null, not an
        /// exception. Example: with Culture null and CurrentUICulture pl-PL, the lookup tries
        /// pl-PL, then pl, then the neutral resources of this base name, and returns the first
        /// match.
        /// </summary>
        internal static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal, not the property name, picks the entry. A renamed property still reads
        /// the same key, while an edited literal needs a matching entry in the resource data.
        /// </summary>
        internal static string btnExit {
            get {
                return ResourceManager.GetString("btnExit", resourceCulture);
            }
        }
        
        internal static string btnOK {
            get {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }
        
        internal static string Label_StorePairingData_Done {
            get {
                return ResourceManager.GetString("Label_StorePairingData_Done", resourceCulture);
            }
        }
        
        internal static string Label_StorePairingData_Fail {
            get {
                return ResourceManager.GetString("Label_StorePairingData_Fail", resourceCulture);
            }
        }
        
        internal static string Menu_About {
            get {
                return ResourceManager.GetString("Menu_About", resourceCulture);
            }
        }
        
        internal static string Menu_Calibration {
            get {
                return ResourceManager.GetString("Menu_Calibration", resourceCulture);
            }
        }
        
        internal static string Menu_Calibration_Auto {
            get {
                return ResourceManager.GetString("Menu_Calibration_Auto", resourceCulture);
            }
        }
        
        internal static string Menu_Calibration_Extend {
            get {
                return ResourceManager.GetString("Menu_Calibration_Extend", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a key of its own, apart from Menu_Calibration_Extend. Keys match whole, so if
        /// only the shorter entry exists this getter returns null.
        /// </summary>
        internal static string Menu_Calibration_Extend_ESC {
            get {
                return ResourceManager.GetString("Menu_Calibration_Extend_ESC", resourceCulture);
            }
        }
        
        internal static string Menu_Calibration_Manual {
            get {
                return ResourceManager.GetString("Menu_Calibration_Manual", resourceCulture);
            }
        }
        
        internal static string Menu_Calibration_Mode {
            get {
                return ResourceManager.GetString("Menu_Calibration_Mode", resourceCulture);
            }
        }
        
        internal static string Menu_Exit {
            get {
                return ResourceManager.GetString("Menu_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three option keys differ only in the final digit and each is looked up separately.
        /// </summary>
        internal static string Menu_Preview_Option1 {
            get {
                return ResourceManager.GetString("Menu_Preview_Option1", resourceCulture);
            }
        }
        
        internal static string Menu_Preview_Option2 {
            get {
                return ResourceManager.GetString("Menu_Preview_Option2", resourceCulture);
            }
        }
        
        internal static string Menu_Preview_Option3 {
            get {
                return ResourceManager.GetString("Menu_Preview_Option3", resourceCulture);
            }
        }
        
        internal static string Menu_PreviewPosition {
            get {
                return ResourceManager.GetString("Menu_PreviewPosition", resourceCulture);
            }
        }
        
        internal static string Menu_PreviewPosition_Extend {
            get {
                return ResourceManager.GetString("Menu_PreviewPosition_Extend", resourceCulture);
            }
        }
        
        internal static string Menu_PreviewPosition_Extend_ESC {
            get {
                return ResourceManager.GetString("Menu_PreviewPosition_Extend_ESC", resourceCulture);
            }
        }
        
        internal static string Menu_PreWindow {
            get {
                return ResourceManager.GetString("Menu_PreWindow", resourceCulture);
            }
        }
        
        internal static string Menu_Setting {
            get {
                return ResourceManager.GetString("Menu_Setting", resourceCulture);
            }
        }
        
        internal static string Menu_Setting_Mouse {
            get {
                return ResourceManager.GetString("Menu_Setting_Mouse", resourceCulture);
            }
        }
        
        internal static string Menu_Setting_Touch {
            get {
                return ResourceManager.GetString("Menu_Setting_Touch", resourceCulture);
            }
        }
        
        internal static string Msg_AutoCalibration_Fail {
            get {
                return ResourceManager.GetString("Msg_AutoCalibration_Fail", resourceCulture);
            }
        }
        
        internal static string Msg_Calibration {
            get {
                return ResourceManager.GetString("Msg_Calibration", resourceCulture);
            }
        }
        
        internal static string Msg_CalibrationFinish {
            get {
                return ResourceManager.GetString("Msg_CalibrationFinish", resourceCulture);
            }
        }
        
        internal static string Msg_Change_Resolution {
            get {
                return ResourceManager.GetString("Msg_Change_Resolution", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is spelled in lower case as shown. Lookups are case-sensitive unless IgnoreCase
        /// is set on the manager, which this class never sets.
        /// </summary>
        internal static string Msg_check_environment {
            get {
                return ResourceManager.GetString("Msg_check_environment", resourceCulture);
            }
        }
        
        internal static string Msg_Detect {
            get {
                return ResourceManager.GetString("Msg_Detect", resourceCulture);
            }
        }
        
        internal static string Msg_NG {
            get {
                return ResourceManager.GetString("Msg_NG", resourceCulture);
            }
        }
        
        internal static string Msg_OpenSlider {
            get {
                return ResourceManager.GetString("Msg_OpenSlider", resourceCulture);
            }
        }
        
        internal static string Msg_PreviewWindow_CloseSlider {
            get {
                return ResourceManager.GetString("Msg_PreviewWindow_CloseSlider", resourceCulture);
            }
        }
        
        internal static string Msg_PreWindow_Start {
            get {
                return ResourceManager.GetString("Msg_PreWindow_Start", resourceCulture);
            }
        }
        
        internal static string Msg_Slider {
            get {
                return ResourceManager.GetString("Msg_Slider", resourceCulture);
            }
        }
        
        internal static string Msg_StoreFormTitle {
            get {
                return ResourceManager.GetString("Msg_StoreFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other getters, this goes through the ResourceManager property, so if it is the
        /// first string requested it creates the cached manager too.
        /// </summary>
        internal static string Msg_terminate {
            get {
                return ResourceManager.GetString("Msg_terminate", resourceCulture);
            }
        }
    }
}
