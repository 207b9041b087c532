namespace BrasaRex.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BillAlertResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BillAlertResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.BillAlertResources", typeof(BillAlertResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Setting_menu_Biller_Alert {
            get {
                return ResourceManager.GetString("Setting_menu_Biller_Alert", resourceCulture);
            }
        }

        internal static string Menu_Activate_Bill_Alert_Service {
            get {
                return ResourceManager.GetString("Menu_Activate_Bill_Alert_Service", resourceCulture);
            }
        }

        internal static string Menu_Biller_Lists {
            get {
                return ResourceManager.GetString("Menu_Biller_Lists", resourceCulture);
            }
        }

        internal static string Page_Biller_List {
            get {
                return ResourceManager.GetString("Page_Biller_List", resourceCulture);
            }
        }

        internal static string Header_activate_bill_alert_service {
            get {
                return ResourceManager.GetString("Header_activate_bill_alert_service", resourceCulture);
            }
        }

        internal static string Message_activate_bill_alert_service {
            get {
                return ResourceManager.GetString("Message_activate_bill_alert_service", resourceCulture);
            }
        }

        internal static string Header_deactivate_bill_alert_service {
            get {
                return ResourceManager.GetString("Header_deactivate_bill_alert_service", resourceCulture);
            }
        }

        internal static string Message_deactivate_bill_alert_service {
            get {
                return ResourceManager.GetString("Message_deactivate_bill_alert_service", resourceCulture);
            }
        }

        internal static string Header_block_biller {
            get {
                return ResourceManager.GetString("Header_block_biller", resourceCulture);
            }
        }

        internal static string Message_block_biller {
            get {
                return ResourceManager.GetString("Message_block_biller", resourceCulture);
            }
        }

        internal static string Header_unblock_biller {
            get {
                return ResourceManager.GetString("Header_unblock_biller", resourceCulture);
            }
        }

        internal static string Message_unblock_biller {
            get {
                return ResourceManager.GetString("Message_unblock_biller", resourceCulture);
            }
        }

        internal static string preview_submenu_refuse_to_pay {
            get {
                return ResourceManager.GetString("preview_submenu_refuse_to_pay", resourceCulture);
            }
        }

        internal static string preview_submenu_pay_later {
            get {
                return ResourceManager.GetString("preview_submenu_pay_later", resourceCulture);
            }
        }

        internal static string preview_menu_payment {
            get {
                return ResourceManager.GetString("preview_menu_payment", resourceCulture);
            }
        }

        internal static string refuse_to_pay_header {
            get {
                return ResourceManager.GetString("refuse_to_pay_header", resourceCulture);
            }
        }

        internal static string refuse_to_pay_message {
            get {
                return ResourceManager.GetString("refuse_to_pay_message", resourceCulture);
            }
        }

        internal static string refuse_to_pay_all_bill {
            get {
                return ResourceManager.GetString("refuse_to_pay_all_bill", resourceCulture);
            }
        }

        internal static string refuse_to_pay_only_bill {
            get {
                return ResourceManager.GetString("refuse_to_pay_only_bill", resourceCulture);
            }
        }

        internal static string refuse_to_pay_accept_all_bill_success {
            get {
                return ResourceManager.GetString("refuse_to_pay_accept_all_bill_success", resourceCulture);
            }
        }

        internal static string refuse_to_pay_accept_all_bill_unsuccess {
            get {
                return ResourceManager.GetString("refuse_to_pay_accept_all_bill_unsuccess", resourceCulture);
            }
        }

        internal static string refuse_to_pay_accept_this_bill_success {
            get {
                return ResourceManager.GetString("refuse_to_pay_accept_this_bill_success", resourceCulture);
            }
        }

        internal static string refuse_to_pay_accept_this_bill_unsuccess {
            get {
                return ResourceManager.GetString("refuse_to_pay_accept_this_bill_unsuccess", resourceCulture);
            }
        }

        internal static string refuse_to_pay_ok {
            get {
                return ResourceManager.GetString("refuse_to_pay_ok", resourceCulture);
            }
        }

        internal static string bill_alert_detail_page_header {
            get {
                return ResourceManager.GetString("bill_alert_detail_page_header_", resourceCulture);
            }
        }

        internal static string bill_alert_ref1 {
            get {
                return ResourceManager.GetString("bill_alert_ref1", resourceCulture);
            }
        }

        internal static string bill_alert_ref2 {
            get {
                return ResourceManager.GetString("bill_alert_ref2", resourceCulture);
            }
        }

        internal static string bill_alert_ref3 {
            get {
                return ResourceManager.GetString("bill_alert_ref3", resourceCulture);
            }
        }

        internal static string bill_alert_ref_id {
            get {
                return ResourceManager.GetString("bill_alert_ref_id", resourceCulture);
            }
        }
    }
}
