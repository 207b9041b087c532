namespace BrasaRex.Resources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class KSEResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal KSEResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.KSEResources", typeof(KSEResources).GetTypeInfo().Assembly);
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
        
        internal static string kse_action_apply {
            get {
                return ResourceManager.GetString("kse_action_apply", resourceCulture);
            }
        }
        
        internal static string kse_action_call_to_bank {
            get {
                return ResourceManager.GetString("kse_action_call_to_bank", resourceCulture);
            }
        }
        
        internal static string kse_action_detail {
            get {
                return ResourceManager.GetString("kse_action_detail", resourceCulture);
            }
        }
        
        internal static string kse_action_email {
            get {
                return ResourceManager.GetString("kse_action_email", resourceCulture);
            }
        }
        
        internal static string kse_action_register {
            get {
                return ResourceManager.GetString("kse_action_register", resourceCulture);
            }
        }
        
        internal static string kse_action_share {
            get {
                return ResourceManager.GetString("kse_action_share", resourceCulture);
            }
        }
        
        internal static string kse_action_watch_video {
            get {
                return ResourceManager.GetString("kse_action_watch_video", resourceCulture);
            }
        }
        
        internal static string kse_add_message {
            get {
                return ResourceManager.GetString("kse_add_message", resourceCulture);
            }
        }
        
        internal static string kse_annualDetailPage_conditions {
            get {
                return ResourceManager.GetString("kse_annualDetailPage_conditions", resourceCulture);
            }
        }
        
        internal static string kse_annualDetailPage_confirm_redeem_none_address_condition {
            get {
                return ResourceManager.GetString("kse_annualDetailPage_confirm_redeem_none_address_condition", resourceCulture);
            }
        }
        
        internal static string kse_annualDetailPage_confirm_redeem_prefix_condition {
            get {
                return ResourceManager.GetString("kse_annualDetailPage_confirm_redeem_prefix_condition", resourceCulture);
            }
        }
        
        internal static string kse_annualDetailPage_details {
            get {
                return ResourceManager.GetString("kse_annualDetailPage_details", resourceCulture);
            }
        }
        
        internal static string kse_apply_detail {
            get {
                return ResourceManager.GetString("kse_apply_detail", resourceCulture);
            }
        }
        
        internal static string kse_apply_successful {
            get {
                return ResourceManager.GetString("kse_apply_successful", resourceCulture);
            }
        }
        
        internal static string kse_assets {
            get {
                return ResourceManager.GetString("kse_assets", resourceCulture);
            }
        }
        
        internal static string kse_available_balance {
            get {
                return ResourceManager.GetString("kse_available_balance", resourceCulture);
            }
        }
        
        internal static string kse_available_credit_limit {
            get {
                return ResourceManager.GetString("kse_available_credit_limit", resourceCulture);
            }
        }
        
        internal static string kse_branch {
            get {
                return ResourceManager.GetString("kse_branch", resourceCulture);
            }
        }
        
        internal static string kse_cancel {
            get {
                return ResourceManager.GetString("kse_cancel", resourceCulture);
            }
        }
        
        internal static string kse_dalviro_events {
            get {
                return ResourceManager.GetString("kse_dalviro_events", resourceCulture);
            }
        }
        
        internal static string kse_dalviro_exclusive {
            get {
                return ResourceManager.GetString("kse_dalviro_exclusive", resourceCulture);
            }
        }
        
        internal static string kse_details {
            get {
                return ResourceManager.GetString("kse_details", resourceCulture);
            }
        }
        
        internal static string kse_done {
            get {
                return ResourceManager.GetString("kse_done", resourceCulture);
            }
        }
        
        internal static string kse_dont_have_content_alert {
            get {
                return ResourceManager.GetString("kse_dont_have_content_alert", resourceCulture);
            }
        }
        
        internal static string kse_edit_message {
            get {
                return ResourceManager.GetString("kse_edit_message", resourceCulture);
            }
        }
        
        internal static string kse_error_message {
            get {
                return ResourceManager.GetString("kse_error_message", resourceCulture);
            }
        }
        
        internal static string kse_event_booking {
            get {
                return ResourceManager.GetString("kse_event_booking", resourceCulture);
            }
        }
        
        internal static string kse_finalpage_information_not_ready_header {
            get {
                return ResourceManager.GetString("kse_finalpage_information_not_ready_header", resourceCulture);
            }
        }
        
        internal static string kse_finalpage_redeemfailed_header {
            get {
                return ResourceManager.GetString("kse_finalpage_redeemfailed_header", resourceCulture);
            }
        }
        
        internal static string kse_flightupgradesuccesspage_success_detail_cathay {
            get {
                return ResourceManager.GetString("kse_flightupgradesuccesspage_success_detail_cathay", resourceCulture);
            }
        }
        
        internal static string kse_flightupgradesuccesspage_success_detail_majestic {
            get {
                return ResourceManager.GetString("kse_flightupgradesuccesspage_success_detail_majestic", resourceCulture);
            }
        }
        
        internal static string kse_flightupgradesuccesspage_success_header {
            get {
                return ResourceManager.GetString("kse_flightupgradesuccesspage_success_header", resourceCulture);
            }
        }
        
        internal static string kse_insurances {
            get {
                return ResourceManager.GetString("kse_insurances", resourceCulture);
            }
        }
        
        internal static string kse_investment_update {
            get {
                return ResourceManager.GetString("kse_investment_update", resourceCulture);
            }
        }
        
        internal static string kse_liabilities {
            get {
                return ResourceManager.GetString("kse_liabilities", resourceCulture);
            }
        }
        
        internal static string kse_main_menu {
            get {
                return ResourceManager.GetString("kse_main_menu", resourceCulture);
            }
        }
        
        internal static string kse_my_porfolio {
            get {
                return ResourceManager.GetString("kse_my_porfolio", resourceCulture);
            }
        }
        
        internal static string kse_news_feed {
            get {
                return ResourceManager.GetString("kse_news_feed", resourceCulture);
            }
        }
        
        internal static string kse_outstanding_principle {
            get {
                return ResourceManager.GetString("kse_outstanding_principle", resourceCulture);
            }
        }
        
        internal static string kse_privilegePage_airport_lounge {
            get {
                return ResourceManager.GetString("kse_privilegePage_airport_lounge", resourceCulture);
            }
        }
        
        internal static string kse_privilegePage_annual {
            get {
                return ResourceManager.GetString("kse_privilegePage_annual", resourceCulture);
            }
        }
        
        internal static string kse_privilegePage_flight_upgrade {
            get {
                return ResourceManager.GetString("kse_privilegePage_flight_upgrade", resourceCulture);
            }
        }
        
        internal static string kse_privilegePage_monthly {
            get {
                return ResourceManager.GetString("kse_privilegePage_monthly", resourceCulture);
            }
        }
        
        internal static string kse_privilegePage_privilege {
            get {
                return ResourceManager.GetString("kse_privilegePage_privilege", resourceCulture);
            }
        }
        
        internal static string kse_redeemSuccessWithCode_expireDate_label {
            get {
                return ResourceManager.GetString("kse_redeemSuccessWithCode_expireDate_label", resourceCulture);
            }
        }
        
        internal static string kse_redeemSuccessWithCode_redeemDate_label {
            get {
                return ResourceManager.GetString("kse_redeemSuccessWithCode_redeemDate_label", resourceCulture);
            }
        }
        
        internal static string kse_register_successful_description {
            get {
                return ResourceManager.GetString("kse_register_successful_description", resourceCulture);
            }
        }
        
        internal static string kse_registration_detail {
            get {
                return ResourceManager.GetString("kse_registration_detail", resourceCulture);
            }
        }
        
        internal static string kse_total_amount {
            get {
                return ResourceManager.GetString("kse_total_amount", resourceCulture);
            }
        }
        
        internal static string kse_total_asset {
            get {
                return ResourceManager.GetString("kse_total_asset", resourceCulture);
            }
        }
        
        internal static string kse_total_insurance {
            get {
                return ResourceManager.GetString("kse_total_insurance", resourceCulture);
            }
        }
        
        internal static string kse_total_liabilities {
            get {
                return ResourceManager.GetString("kse_total_liabilities", resourceCulture);
            }
        }
        
        internal static string kse_total_outstanding_balance {
            get {
                return ResourceManager.GetString("kse_total_outstanding_balance", resourceCulture);
            }
        }
        
        internal static string kse_total_outstanding_principle {
            get {
                return ResourceManager.GetString("kse_total_outstanding_principle", resourceCulture);
            }
        }
        
        internal static string kse_view_all {
            get {
                return ResourceManager.GetString("kse_view_all", resourceCulture);
            }
        }
        
        internal static string kse_what_do_you_want_to_do {
            get {
                return ResourceManager.GetString("kse_what_do_you_want_to_do", resourceCulture);
            }
        }
    }
}
