/*
 * Provides a fixed set of user-interface strings, such as button captions, menu labels and
 * messages, as static read-only properties. Each string is read by key from the resource set with
 * base name "SP3connector.Res.LangStr.nl" in this assembly. All properties share one lazily built
 * ResourceManager and one class-wide culture override, so a single Culture assignment changes
 * every later read from this class. The first string read creates the manager, so no call has to
 * come first. The static fields are private to this class, so its culture override is independent
 * of the sibling classes.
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
    internal class nl {
        
        /// <summary>
        /// Holds the manager once built; it is null before the first access to the ResourceManager
        /// getter and reused for every lookup afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to each GetString call. It stays null until Culture is assigned, and a
        /// null value makes ResourceManager use the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static and read without an instance; the constructor is empty.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal nl() {
        }
        
        /// <summary>
        ///   Retourneert de in de cache opgeslagen ResourceManager-instantie die wordt gebruikt door deze klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creates the manager only on the first read through this getter or any string
                // property; later reads go straight to the return.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The lookup uses this literal base name inside the assembly that contains
                    // this type, not the class name. The "nl" in it is just part of the name, and
                    // the culture that is actually read comes from resourceCulture or
                    // CurrentUICulture. When no resource set with this name is found for that
                    // culture or its fallbacks, GetString throws MissingManifestResourceException.
                    System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SP3connector.Res.LangStr.nl", typeof(nl).Assembly);
                    resourceMan = temp;
                }
                // ResourceManager keeps already loaded resource sets, so reading a property again
                // does not reload the resource data.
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
                // Gives back only what was assigned through this property; null means no override.
                return resourceCulture;
            }
            set {
                // Applies from the next string read on, because each getter passes resourceCulture
                // again; setting null restores the use of CurrentUICulture. Being static to this
                // class, it leaves the other language classes unchanged.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each getter below calls GetString afresh with a literal key equal to its own name, and a
        /// key absent from every resource set on the fallback chain yields null instead of an
        /// exception. Example: with Culture null and CurrentUICulture nl-BE, the lookup tries
        /// nl-BE, then nl, then the neutral resources for this base name, and returns the first
        /// hit.
        /// </summary>
        internal static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        /// What is read is decided by the key literal, not the property name. Renaming the property
        /// keeps the same lookup, but changing the literal requires a matching resource entry.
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
        /// This key is distinct from Menu_Calibration_Extend. Keys match only in full, so a missing
        /// _ESC entry returns null even when the shorter one exists.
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
        /// The three option keys differ only in their last digit and are looked up independently.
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
        /// The lower-case spelling is part of the key. Matching is case-sensitive unless IgnoreCase
        /// is turned on for the manager, and nothing in this class turns it on.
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
        /// As with every getter here, the read goes through the ResourceManager property, so being
        /// the first string requested also creates the cached manager.
        /// </summary>
        internal static string Msg_terminate {
            get {
                return ResourceManager.GetString("Msg_terminate", resourceCulture);
            }
        }
    }
}
