namespace BrasaRex.Resources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class NotificationEmailResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal NotificationEmailResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.NotificationEmailResources", typeof(NotificationEmailResources).GetTypeInfo().Assembly);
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
        
        internal static string NotificationEmail_menu_Allow_All_Notification_Email {
            get {
                return ResourceManager.GetString("NotificationEmail_menu_Allow_All_Notification_Email", resourceCulture);
            }
        }
        
        internal static string NotificationEmail_menu_App_Setting {
            get {
                return ResourceManager.GetString("NotificationEmail_menu_App_Setting", resourceCulture);
            }
        }
        
        internal static string NotificationEmail_menu_desc_Allow_All_Notification_Email {
            get {
                return ResourceManager.GetString("NotificationEmail_menu_desc_Allow_All_Notification_Email", resourceCulture);
            }
        }
        
        internal static string NotificationEmail_menu_Financial_Transaction {
            get {
                return ResourceManager.GetString("NotificationEmail_menu_Financial_Transaction", resourceCulture);
            }
        }
        
        internal static string NotificationEmail_menu_login {
            get {
                return ResourceManager.GetString("NotificationEmail_menu_login", resourceCulture);
            }
        }
    }
}
