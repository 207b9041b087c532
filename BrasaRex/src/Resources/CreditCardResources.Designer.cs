namespace BrasaRex.Resources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CreditCardResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CreditCardResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.CreditCardResources", typeof(CreditCardResources).GetTypeInfo().Assembly);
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
        
        internal static string BilledStatement_label_showing_statement_for {
            get {
                return ResourceManager.GetString("BilledStatement_label_showing_statement_for", resourceCulture);
            }
        }
        
        internal static string button_Cancel {
            get {
                return ResourceManager.GetString("button_Cancel", resourceCulture);
            }
        }
        
        internal static string button_Cancel_th {
            get {
                return ResourceManager.GetString("button_Cancel_th", resourceCulture);
            }
        }
        
        internal static string button_ok {
            get {
                return ResourceManager.GetString("button_ok", resourceCulture);
            }
        }
        
        internal static string button_ok_th {
            get {
                return ResourceManager.GetString("button_ok_th", resourceCulture);
            }
        }
        
        internal static string creditcard_paybill_no_biller {
            get {
                return ResourceManager.GetString("creditcard_paybill_no_biller", resourceCulture);
            }
        }
        
        internal static string detail_creditcard_about_sharing_detail {
            get {
                return ResourceManager.GetString("detail_creditcard_about_sharing_detail", resourceCulture);
            }
        }
        
        internal static string detail_creditcard_about_sharing_detail_the1_kfc {
            get {
                return ResourceManager.GetString("detail_creditcard_about_sharing_detail_the1_kfc", resourceCulture);
            }
        }
        
        internal static string detail_creditcard_the1_non_expired {
            get {
                return ResourceManager.GetString("detail_creditcard_the1_non_expired", resourceCulture);
            }
        }
        
        internal static string GetCash_label_account_number {
            get {
                return ResourceManager.GetString("GetCash_label_account_number", resourceCulture);
            }
        }
        
        internal static string GetCash_label_beneficiary_bank {
            get {
                return ResourceManager.GetString("GetCash_label_beneficiary_bank", resourceCulture);
            }
        }
        
        internal static string GetCash_label_beneficiary_name {
            get {
                return ResourceManager.GetString("GetCash_label_beneficiary_name", resourceCulture);
            }
        }
        
        internal static string GetCash_label_cash_amount {
            get {
                return ResourceManager.GetString("GetCash_label_cash_amount", resourceCulture);
            }
        }
        
        internal static string GetCash_label_condition {
            get {
                return ResourceManager.GetString("GetCash_label_condition", resourceCulture);
            }
        }
        
        internal static string GetCash_label_due_date {
            get {
                return ResourceManager.GetString("GetCash_label_due_date", resourceCulture);
            }
        }
        
        internal static string GetCash_label_get_cash_overview {
            get {
                return ResourceManager.GetString("GetCash_label_get_cash_overview", resourceCulture);
            }
        }
        
        internal static string GetCash_label_header_amount {
            get {
                return ResourceManager.GetString("GetCash_label_header_amount", resourceCulture);
            }
        }
        
        internal static string GetCash_label_installment_period {
            get {
                return ResourceManager.GetString("GetCash_label_installment_period", resourceCulture);
            }
        }
        
        internal static string GetCash_label_installment_step_1 {
            get {
                return ResourceManager.GetString("GetCash_label_installment_step_1", resourceCulture);
            }
        }
        
        internal static string GetCash_label_installment_step_2 {
            get {
                return ResourceManager.GetString("GetCash_label_installment_step_2", resourceCulture);
            }
        }
        
        internal static string GetCash_label_interest_fee {
            get {
                return ResourceManager.GetString("GetCash_label_interest_fee", resourceCulture);
            }
        }
        
        internal static string GetCash_label_interest_rate_fee {
            get {
                return ResourceManager.GetString("GetCash_label_interest_rate_fee", resourceCulture);
            }
        }
        
        internal static string GetCash_label_month {
            get {
                return ResourceManager.GetString("GetCash_label_month", resourceCulture);
            }
        }
        
        internal static string GetCash_label_monthly_installment {
            get {
                return ResourceManager.GetString("GetCash_label_monthly_installment", resourceCulture);
            }
        }
        
        internal static string GetCash_label_percent_by_month {
            get {
                return ResourceManager.GetString("GetCash_label_percent_by_month", resourceCulture);
            }
        }
        
        internal static string GetCash_label_percent_by_year {
            get {
                return ResourceManager.GetString("GetCash_label_percent_by_year", resourceCulture);
            }
        }
        
        internal static string GetCash_label_reference_no {
            get {
                return ResourceManager.GetString("GetCash_label_reference_no", resourceCulture);
            }
        }
        
        internal static string GetCash_label_tc_remark_title {
            get {
                return ResourceManager.GetString("GetCash_label_tc_remark_title", resourceCulture);
            }
        }
        
        internal static string GetCash_label_title_terms_and_cond {
            get {
                return ResourceManager.GetString("GetCash_label_title_terms_and_cond", resourceCulture);
            }
        }
        
        internal static string GetCash_label_total_amount {
            get {
                return ResourceManager.GetString("GetCash_label_total_amount", resourceCulture);
            }
        }
        
        internal static string GetCash_label_transfer_date {
            get {
                return ResourceManager.GetString("GetCash_label_transfer_date", resourceCulture);
            }
        }
        
        internal static string GetCash_result_label_failed_title {
            get {
                return ResourceManager.GetString("GetCash_result_label_failed_title", resourceCulture);
            }
        }
        
        internal static string GetCash_result_transfer_successful {
            get {
                return ResourceManager.GetString("GetCash_result_transfer_successful", resourceCulture);
            }
        }
        
        internal static string NoAccountErrorMsg {
            get {
                return ResourceManager.GetString("NoAccountErrorMsg", resourceCulture);
            }
        }
        
        internal static string Payment_enter_an_amount {
            get {
                return ResourceManager.GetString("Payment_enter_an_amount", resourceCulture);
            }
        }
        
        internal static string Payment_full_amount {
            get {
                return ResourceManager.GetString("Payment_full_amount", resourceCulture);
            }
        }
        
        internal static string Payment_minimum_amount {
            get {
                return ResourceManager.GetString("Payment_minimum_amount", resourceCulture);
            }
        }
        
        internal static string pdpa_header_body_warning {
            get {
                return ResourceManager.GetString("pdpa_header_body_warning", resourceCulture);
            }
        }
        
        internal static string pdpa_header_body_warning_th {
            get {
                return ResourceManager.GetString("pdpa_header_body_warning_th", resourceCulture);
            }
        }
        
        internal static string Point {
            get {
                return ResourceManager.GetString("Point", resourceCulture);
            }
        }
        
        internal static string Points {
            get {
                return ResourceManager.GetString("Points", resourceCulture);
            }
        }
        
        internal static string redeem_format_product_point_amount {
            get {
                return ResourceManager.GetString("redeem_format_product_point_amount", resourceCulture);
            }
        }
        
        internal static string redeem_format_product_point_only {
            get {
                return ResourceManager.GetString("redeem_format_product_point_only", resourceCulture);
            }
        }
        
        internal static string Redeem_label_action_filter {
            get {
                return ResourceManager.GetString("Redeem_label_action_filter", resourceCulture);
            }
        }
        
        internal static string Redeem_label_available_points {
            get {
                return ResourceManager.GetString("Redeem_label_available_points", resourceCulture);
            }
        }
        
        internal static string Redeem_label_avaliable_points {
            get {
                return ResourceManager.GetString("Redeem_label_avaliable_points", resourceCulture);
            }
        }
        
        internal static string Redeem_label_choose_product {
            get {
                return ResourceManager.GetString("Redeem_label_choose_product", resourceCulture);
            }
        }
        
        internal static string Redeem_label_delivery_to {
            get {
                return ResourceManager.GetString("Redeem_label_delivery_to", resourceCulture);
            }
        }
        
        internal static string Redeem_label_enter_unit {
            get {
                return ResourceManager.GetString("Redeem_label_enter_unit", resourceCulture);
            }
        }
        
        internal static string Redeem_label_Filter {
            get {
                return ResourceManager.GetString("Redeem_label_Filter", resourceCulture);
            }
        }
        
        internal static string Redeem_label_from {
            get {
                return ResourceManager.GetString("Redeem_label_from", resourceCulture);
            }
        }
        
        internal static string Redeem_label_item {
            get {
                return ResourceManager.GetString("Redeem_label_item", resourceCulture);
            }
        }
        
        internal static string Redeem_label_no_reward_list {
            get {
                return ResourceManager.GetString("Redeem_label_no_reward_list", resourceCulture);
            }
        }
        
        internal static string Redeem_label_point_available {
            get {
                return ResourceManager.GetString("Redeem_label_point_available", resourceCulture);
            }
        }
        
        internal static string Redeem_label_remaining_points {
            get {
                return ResourceManager.GetString("Redeem_label_remaining_points", resourceCulture);
            }
        }
        
        internal static string Redeem_label_reward {
            get {
                return ResourceManager.GetString("Redeem_label_reward", resourceCulture);
            }
        }
        
        internal static string Redeem_label_showing_point {
            get {
                return ResourceManager.GetString("Redeem_label_showing_point", resourceCulture);
            }
        }
        
        internal static string Redeem_label_transaction_date {
            get {
                return ResourceManager.GetString("Redeem_label_transaction_date", resourceCulture);
            }
        }
        
        internal static string Redeem_label_unit {
            get {
                return ResourceManager.GetString("Redeem_label_unit", resourceCulture);
            }
        }
        
        internal static string Redeem_page_redeem_for {
            get {
                return ResourceManager.GetString("Redeem_page_redeem_for", resourceCulture);
            }
        }
        
        internal static string Redeem_result_transfer_successful {
            get {
                return ResourceManager.GetString("Redeem_result_transfer_successful", resourceCulture);
            }
        }
        
        internal static string Redeem_result_transfer_unsuccessful {
            get {
                return ResourceManager.GetString("Redeem_result_transfer_unsuccessful", resourceCulture);
            }
        }
        
        internal static string SummaryStatement_label_billed_account {
            get {
                return ResourceManager.GetString("SummaryStatement_label_billed_account", resourceCulture);
            }
        }
        
        internal static string SummaryStatement_label_credit_limit {
            get {
                return ResourceManager.GetString("SummaryStatement_label_credit_limit", resourceCulture);
            }
        }
        
        internal static string SummaryStatement_label_current_balance {
            get {
                return ResourceManager.GetString("SummaryStatement_label_current_balance", resourceCulture);
            }
        }
        
        internal static string SummaryStatement_label_cycle_cut {
            get {
                return ResourceManager.GetString("SummaryStatement_label_cycle_cut", resourceCulture);
            }
        }
    }
}
