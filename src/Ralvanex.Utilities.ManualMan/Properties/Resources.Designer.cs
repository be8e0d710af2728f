namespace Ralvanex.Utilities.ManualMan.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Ralvanex.Utilities.ManualMan.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string Error_HostInfoIsNotSet {
            get {
                return ResourceManager.GetString("Error_HostInfoIsNotSet");
            }
        }
        
        internal static string Error_DownloadFileInfoIsNotSet {
            get {
                return ResourceManager.GetString("Error_DownloadFileInfoIsNotSet");
            }
        }
        
        internal static string Error_DownloadHasAlreadyBegun {
            get {
                return ResourceManager.GetString("Error_DownloadHasAlreadyBegun");
            }
        }
        
        internal static string Info_MatchHashValue {
            get {
                return ResourceManager.GetString("Info_MatchHashValue");
            }
        }
        
        internal static string Info_NotDownload {
            get {
                return ResourceManager.GetString("Info_NotDownload");
            }
        }
        
        internal static string Error_NotFoundFile {
            get {
                return ResourceManager.GetString("Error_NotFoundFile");
            }
        }
    }
}
