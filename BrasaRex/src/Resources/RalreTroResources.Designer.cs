namespace BrasaRex.Resources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RalreTroResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal RalreTroResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.RalreTroResources", typeof(RalreTroResources).GetTypeInfo().Assembly);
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
        
        internal static string full_waiting_card_view_detail {
            get {
                return ResourceManager.GetString("full_waiting_card_view_detail", resourceCulture);
            }
        }
        
        internal static string full_waiting_card_view_title {
            get {
                return ResourceManager.GetString("full_waiting_card_view_title", resourceCulture);
            }
        }
        
        internal static string full_waiting_view_detail {
            get {
                return ResourceManager.GetString("full_waiting_view_detail", resourceCulture);
            }
        }
        
        internal static string full_waiting_view_title {
            get {
                return ResourceManager.GetString("full_waiting_view_title", resourceCulture);
            }
        }
    }
}
