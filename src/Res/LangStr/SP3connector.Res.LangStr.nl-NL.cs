/*
 * Serves a fixed set of user-interface strings, such as button captions, menu labels and messages,
 * as static read-only properties. Each string is read by key from the resource set with base name
 * "SP3connector.Res.LangStr.nl-NL" in this assembly. Every property goes through the lazily
 * created ResourceManager and passes the class-wide resourceCulture, so one Culture assignment
 * changes the language of every later read from this class. No setup call is needed, because the
 * first string read builds the manager. Both static fields belong to this class alone, so its
 * state is separate from the classes for the other cultures.
 */
namespace SP3connector.Res.LangStr {
    /// <summary>
    ///   Een sterk getypte resourceklasse, bedoeld voor het opzoeken van gelokaliseerde tekenreeksen, enz.
    /// </summary>
    // Deze klasse is automatisch gegenereerd door de klasse StronglyTypedResourceBuilder
    // met behulp van een hulpprogramma zoals ResGen of Visual Studio.
    // Als u een lid wilt toevoegen of verwijderen, moet u het .ResX-bestand bewerken en vervolgens ResGen
    // opnieuw uitvoeren met de optie /str of een Visual Studio-project opnieuw bouwen.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class nl_NL {
        
        /// <summary>
        /// Cached manager, null until the ResourceManager getter first runs; from then on the same
        /// instance serves every string lookup in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture handed to every GetString call below. It stays null until Culture is assigned,
        /// and while it is null ResourceManager uses the calling thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so the strings are read without an instance; the constructor
        /// holds no code.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal nl_NL() {
        }
        
        /// <summary>
        ///   Retourneert de in de cache opgeslagen ResourceManager-instantie die wordt gebruikt door deze klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Builds the manager on the first read through this getter or any string property;
                // every later read skips this branch.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Lookups use this literal base name in the assembly that holds this type, not
                    // the class name. The culture tag inside it is part of the name only, so the
                    // language that is read still depends on resourceCulture or CurrentUICulture.
                    // If no resource set with this name exists for that culture or any fallback,
                    // GetString throws MissingManifestResourceException.
                    System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SP3connector.Res.LangStr.nl-NL", typeof(nl_NL).Assembly);
                    resourceMan = temp;
                }
                // ResourceManager keeps the resource sets it has loaded, so repeated property
                // reads don't reload the resource data.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overschrijft de CurrentUICulture-eigenschap van de huidige thread voor alle
        ///   resourceopzoekbewerkingen die gebruikmaken van deze sterk getypte resourceklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns only the override set through this property; null means none has been
                // set.
                return resourceCulture;
            }
            set {
                // Takes effect on the next string read, because every getter passes
                // resourceCulture afresh; assigning null goes back to the thread's
                // CurrentUICulture. The field is static in this class, so the other language
                // classes keep their own setting.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each getter below runs a fresh GetString with a literal key equal to its own name, and a
        /// key missing from every resource set in the fallback chain gives null rather than an
        /// exception. Example: with Culture null and CurrentUICulture nl-BE, the lookup tries
        /// nl-BE, then nl, then the neutral resources of this base name, and returns the first
        /// match.
        /// </summary>
        internal static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key string, not the property name, decides what is read. Renaming the property
        /// leaves the lookup as it is, while changing the literal needs a matching entry in the
        /// resource data.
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
        /// Menu_Calibration_Extend_ESC is a separate key from Menu_Calibration_Extend. Keys are
        /// matched whole, so if only the shorter entry exists this getter still returns null.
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
        /// The three option keys differ only in their final digit, and each one is looked up on its
        /// own.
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
        /// The key keeps its lower-case spelling as written. Keys are compared case-sensitively
        /// unless IgnoreCase is set on the manager, which nothing in this class does.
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
        /// Like every getter here, this reads through the ResourceManager property, so if it is the
        /// first string requested it also creates the cached manager.
        /// </summary>
        internal static string Msg_terminate {
            get {
                return ResourceManager.GetString("Msg_terminate", resourceCulture);
            }
        }
    }
}
