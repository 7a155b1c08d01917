namespace PELVENO.tools.GUI.ServerStatusMonitor.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Message {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Message() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PELVENO.tools.GUI.ServerStatusMonitor.Properties.Message", typeof(Message).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string colmn1string {
            get {
                return ResourceManager.GetString("colmn1string", resourceCulture);
            }
        }
        
        internal static string colmn2string {
            get {
                return ResourceManager.GetString("colmn2string", resourceCulture);
            }
        }
        
        internal static string colmn3string {
            get {
                return ResourceManager.GetString("colmn3string", resourceCulture);
            }
        }
        
        internal static string colmn4string {
            get {
                return ResourceManager.GetString("colmn4string", resourceCulture);
            }
        }
        
        internal static string colmn5string {
            get {
                return ResourceManager.GetString("colmn5string", resourceCulture);
            }
        }
        
        internal static string language_ch_string {
            get {
                return ResourceManager.GetString("language_ch_string", resourceCulture);
            }
        }
        
        internal static string language_en_string {
            get {
                return ResourceManager.GetString("language_en_string", resourceCulture);
            }
        }
        
        internal static string mode_auto_string {
            get {
                return ResourceManager.GetString("mode_auto_string", resourceCulture);
            }
        }
        
        internal static string mode_manual_string {
            get {
                return ResourceManager.GetString("mode_manual_string", resourceCulture);
            }
        }
        
        internal static string msg_0001_string {
            get {
                return ResourceManager.GetString("msg_0001_string", resourceCulture);
            }
        }
        
        internal static string msg_0002_string {
            get {
                return ResourceManager.GetString("msg_0002_string", resourceCulture);
            }
        }
        
        internal static string msg_0003_string {
            get {
                return ResourceManager.GetString("msg_0003_string", resourceCulture);
            }
        }
        
        internal static string msg_0004_string {
            get {
                return ResourceManager.GetString("msg_0004_string", resourceCulture);
            }
        }
        
        internal static string msg_0005_2_string {
            get {
                return ResourceManager.GetString("msg_0005_2_string", resourceCulture);
            }
        }
        
        internal static string msg_0005_string {
            get {
                return ResourceManager.GetString("msg_0005_string", resourceCulture);
            }
        }
        
        internal static string msg_0006_string {
            get {
                return ResourceManager.GetString("msg_0006_string", resourceCulture);
            }
        }
        
        internal static string msg_0007_string {
            get {
                return ResourceManager.GetString("msg_0007_string", resourceCulture);
            }
        }
        
        internal static string msg_0008_string {
            get {
                return ResourceManager.GetString("msg_0008_string", resourceCulture);
            }
        }
        
        internal static string status_active_string {
            get {
                return ResourceManager.GetString("status_active_string", resourceCulture);
            }
        }
        
        internal static string status_standby_string {
            get {
                return ResourceManager.GetString("status_standby_string", resourceCulture);
            }
        }
        
        internal static string status_startup_string {
            get {
                return ResourceManager.GetString("status_startup_string", resourceCulture);
            }
        }
        
        internal static string title_0001_string {
            get {
                return ResourceManager.GetString("title_0001_string", resourceCulture);
            }
        }
        
        internal static string title_0002_string {
            get {
                return ResourceManager.GetString("title_0002_string", resourceCulture);
            }
        }
        
        internal static string title_0003_string {
            get {
                return ResourceManager.GetString("title_0003_string", resourceCulture);
            }
        }
        
        internal static string title_0004_string {
            get {
                return ResourceManager.GetString("title_0004_string", resourceCulture);
            }
        }
    }
}
