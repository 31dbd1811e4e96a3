namespace SyncDomainControl.ResourcesNonForms {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceScanControllers {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResourceScanControllers() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyncDomainControl.ResourcesNonForms.ResourceScanControllers", typeof(ResourceScanControllers).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local.
        /// </summary>
        internal static string local {
            get {
                return ResourceManager.GetString("local", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scan Controller Emulator ({0}).
        /// </summary>
        internal static string FormatEmulator {
            get {
                return ResourceManager.GetString("FormatEmulator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We don't have sufficient permission to lock the scan controller..
        /// </summary>
        internal static string WeDontHaveSufficientPermissionToLock {
            get {
                return ResourceManager.GetString("WeDontHaveSufficientPermissionToLock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We don't have sufficient permission to unlock the scan controller..
        /// </summary>
        internal static string WeDontHaveSufficientPermissionToUnlock {
            get {
                return ResourceManager.GetString("WeDontHaveSufficientPermissionToUnlock", resourceCulture);
            }
        }
    }
}
