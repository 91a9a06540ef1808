namespace Selratia.Produce.Cq.Localization {
    // Auto-generated class.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LiteralsResx {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LiteralsResx() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selratia.Produce.Cq.Localization.LiteralsResx", typeof(LiteralsResx).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Delta_CMC {
            get {
                return ResourceManager.GetString("Delta CMC", resourceCulture);
            }
        }
        
        public static string Delta_dE {
            get {
                return ResourceManager.GetString("Delta dE", resourceCulture);
            }
        }
        
        public static string Delta_dE_Hunter {
            get {
                return ResourceManager.GetString("Delta dE_Hunter", resourceCulture);
            }
        }
        
        public static string Delta_E00 {
            get {
                return ResourceManager.GetString("Delta E00", resourceCulture);
            }
        }
        
        public static string Delta_E94 {
            get {
                return ResourceManager.GetString("Delta E94", resourceCulture);
            }
        }
        
        public static string Delta_FMC2 {
            get {
                return ResourceManager.GetString("Delta FMC2", resourceCulture);
            }
        }
        
        public static string DeltaLab {
            get {
                return ResourceManager.GetString("DeltaLab", resourceCulture);
            }
        }

        public static string DeltaLch {
            get {
                return ResourceManager.GetString("DeltaLch", resourceCulture);
            }
        }

        public static string NONE {
            get {
                return ResourceManager.GetString("NONE", resourceCulture);
            }
        }
        
        public static string UNKNOWN {
            get {
                return ResourceManager.GetString("UNKNOWN", resourceCulture);
            }
        }
    }
}
