/*
 * Offers a fixed set of user-interface strings, such as button captions, menu labels and messages,
 * as static read-only properties. Each string is read by key from the resource set with base name
 * "SP3connector.Res.LangStr.pl" in this assembly. All properties go through one lazily built
 * ResourceManager and pass one class-wide culture override, so a single Culture assignment changes
 * every later read from this class. The first string read creates the manager, so callers need no
 * set-up step. Its static fields are private to this class, so its culture override does not touch
 * the other language classes.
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
    internal class pl {
        
        /// <summary>
        /// Stays null before the first ResourceManager access, then holds the one manager used for
        /// all lookups in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture forwarded to each GetString call. It is null until Culture is set, and null
        /// makes ResourceManager use the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Everything is static, so no instance is needed to read a string; the constructor is
        /// empty.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal pl() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creates the manager only on the first read through this getter or any string
                // property; later reads return the cached one directly.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The lookup key is this literal base name within the assembly containing this
                    // type, not the class name. The trailing "pl" is only part of the name, and
                    // the culture actually read comes from resourceCulture or CurrentUICulture. If
                    // no resource set with this name is found for that culture or any fallback,
                    // GetString throws MissingManifestResourceException.
                    System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SP3connector.Res.LangStr.pl", typeof(pl).Assembly);
                    resourceMan = temp;
                }
                // ResourceManager keeps resource sets once loaded, so further property reads reuse
                // them instead of reloading the resource data.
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
                // Yields only the override assigned through this property; null means no override.
                return resourceCulture;
            }
            set {
                // Used from the next string read onward, since every getter passes resourceCulture
                // again; null restores CurrentUICulture. As a static of this class, it leaves the
                // other language classes alone.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each getter below issues a fresh GetString with a literal key equal to its own name, and
        /// a key missing from all resource sets on the fallback chain returns null rather than
        /// throwing. Example: with Culture null and CurrentUICulture pl-PL, the lookup tries pl-PL,
        /// then pl, then the neutral resources under this base name, and returns the first match.
        /// </summary>
        internal static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal key, not the property name, chooses the entry. Renaming the property does
        /// not change the lookup, but changing the literal needs a matching entry in the resource
        /// data.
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
        /// Separate key from Menu_Calibration_Extend. Keys are matched in full, so a missing _ESC
        /// entry gives null even when the shorter one exists.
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
        /// These three option keys differ only in their last digit, and each is fetched on its own.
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
        /// The key stays lower-case as written. Keys are compared case-sensitively unless
        /// IgnoreCase is enabled on the manager, which nothing here enables.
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
        /// This getter also reads through the ResourceManager property, so if it is the first
        /// string requested it builds the cached manager as well.
        /// </summary>
        internal static string Msg_terminate {
            get {
                return ResourceManager.GetString("Msg_terminate", resourceCulture);
            }
        }
    }
}
