/*
 * Presents a fixed set of user-interface strings, such as button captions, menu labels and
 * messages, as static read-only properties. Each string is read by key from the resource set with
 * base name "SP3connector.Res.LangStr.pt-PT" in this assembly. Every property uses the lazily
 * created ResourceManager and passes the class-wide resourceCulture, so one Culture assignment
 * changes the language of every later read from this class. Nothing must be called first, because
 * the first string read builds the manager. The static fields belong to this class only, so its
 * state is kept apart from the other language classes.
 */
namespace SP3connector.Res.LangStr {
    /// <summary>
    ///   Uma classe de recurso fortemente tipado, para pesquisar cadeias de carateres localizadas, etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um membro, edite o ficheiro .ResX e execute novamente o ResGen
    // com a opção /str ou reconstrua o seu projeto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class pt_PT {
        
        /// <summary>
        /// Null until the ResourceManager getter first runs; afterwards this one instance handles
        /// every string lookup in the class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to each GetString call. It remains null until Culture is assigned, and a
        /// null value makes ResourceManager use the calling thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The class is used only through its static members; the constructor holds no code.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal pt_PT() {
        }
        
        /// <summary>
        ///   Devolve a instância da ResourceManager armazenada em cache, usada por esta classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Builds the manager on the first read through this getter or any string property;
                // every later read skips straight to the return.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Lookups rely on this literal base name in the assembly of this type, not on
                    // the class name. "pt-PT" here is only part of the name, and the culture read
                    // is still chosen by resourceCulture or CurrentUICulture. If no resource set
                    // with this name exists for that culture or its fallbacks, GetString throws
                    // MissingManifestResourceException.
                    System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SP3connector.Res.LangStr.pt-PT", typeof(pt_PT).Assembly);
                    resourceMan = temp;
                }
                // ResourceManager keeps loaded resource sets, so later property reads don't load
                // the resource data again.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos utilizando esta classe de recurso fortemente tipado.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns only the override assigned through this property; null means there is
                // none.
                return resourceCulture;
            }
            set {
                // Takes effect on the next string read, as each getter passes resourceCulture
                // afresh; assigning null goes back to CurrentUICulture. The field is static per
                // class, so the other language classes keep their own value.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each getter below runs a fresh GetString with a literal key equal to its own name, and a
        /// key missing from every resource set in the fallback chain returns null rather than an
        /// exception. Example: with Culture null and CurrentUICulture pt-BR, the lookup tries
        /// pt-BR, then pt, then the neutral resources of this base name, and returns the first
        /// match.
        /// </summary>
        internal static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal, not the property name, determines the entry. Renaming the property
        /// keeps the lookup unchanged, whereas editing the literal needs a matching entry in the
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
        /// A key of its own, distinct from Menu_Calibration_Extend. Keys match only whole, so this
        /// returns null when only the shorter entry exists.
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
        /// The three option keys differ only in their final digit, and each is looked up
        /// separately.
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
        /// The lower-case spelling is part of the key. Lookups are case-sensitive unless IgnoreCase
        /// is set on the manager, which this class does not do.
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
        /// As with all getters here, the read passes through the ResourceManager property, so if it
        /// is the first string requested it also creates the cached manager.
        /// </summary>
        internal static string Msg_terminate {
            get {
                return ResourceManager.GetString("Msg_terminate", resourceCulture);
            }
        }
    }
}
