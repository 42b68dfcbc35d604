namespace SP3connector.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up the program's images.
    ///   Each image is an embedded PNG of this assembly, manifest name
    ///   "SP3connector.Properties.&lt;name&gt;.png".
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        private static global::System.Drawing.Bitmap GetBitmap(string name) {
            global::System.IO.Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("SP3connector.Properties." + name + ".png");
            return new global::System.Drawing.Bitmap(stream);
        }
        
        /// <summary>
        ///   A 16x16 menu check mark: a tick in a box.
        /// </summary>
        internal static global::System.Drawing.Bitmap ico_PreWindow_chk_on {
            get {
                return GetBitmap("ico_PreWindow_chk_on");
            }
        }
        
        /// <summary>
        ///   A 16x16 menu check mark: an empty box.
        /// </summary>
        internal static global::System.Drawing.Bitmap ico_PreWindow_chk_off {
            get {
                return GetBitmap("ico_PreWindow_chk_off");
            }
        }
        
        /// <summary>
        ///   A 40x40 white spot on a black background.
        /// </summary>
        internal static global::System.Drawing.Bitmap white_spot40x40 {
            get {
                return GetBitmap("white_spot40x40");
            }
        }
    }
}
