using System.Reflection;

namespace BrasaRex.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class NewLoanResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NewLoanResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.NewLoanResources", typeof(NewLoanResources).GetTypeInfo().Assembly);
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
        
        internal static string loan_account {
            get {
                return ResourceManager.GetString("loan_account", resourceCulture);
            }
        }
        
        internal static string loan_account_name {
            get {
                return ResourceManager.GetString("loan_account_name", resourceCulture);
            }
        }
        
        internal static string loan_account_nickname {
            get {
                return ResourceManager.GetString("loan_account_nickname", resourceCulture);
            }
        }
        
        internal static string loan_account_type {
            get {
                return ResourceManager.GetString("loan_account_type", resourceCulture);
            }
        }
        
        internal static string loan_add {
            get {
                return ResourceManager.GetString("loan_add", resourceCulture);
            }
        }
        
        internal static string loan_added {
            get {
                return ResourceManager.GetString("loan_added", resourceCulture);
            }
        }
        
        internal static string loan_add_account {
            get {
                return ResourceManager.GetString("loan_add_account", resourceCulture);
            }
        }
        
        internal static string loan_add_accunt_unsuccessful {
            get {
                return ResourceManager.GetString("loan_add_accunt_unsuccessful", resourceCulture);
            }
        }
        
        internal static string loan_add_product {
            get {
                return ResourceManager.GetString("loan_add_product", resourceCulture);
            }
        }
        
        internal static string loan_amount {
            get {
                return ResourceManager.GetString("loan_amount", resourceCulture);
            }
        }
        
        internal static string loan_annual {
            get {
                return ResourceManager.GetString("loan_annual", resourceCulture);
            }
        }
        
        internal static string loan_auto_finance {
            get {
                return ResourceManager.GetString("loan_auto_finance", resourceCulture);
            }
        }
        
        internal static string loan_bill_payment {
            get {
                return ResourceManager.GetString("loan_bill_payment", resourceCulture);
            }
        }
        
        internal static string loan_bimonthly {
            get {
                return ResourceManager.GetString("loan_bimonthly", resourceCulture);
            }
        }
        
        internal static string loan_biweekly {
            get {
                return ResourceManager.GetString("loan_biweekly", resourceCulture);
            }
        }
        
        internal static string loan_cancel {
            get {
                return ResourceManager.GetString("loan_cancel", resourceCulture);
            }
        }
        
        internal static string loan_cards {
            get {
                return ResourceManager.GetString("loan_cards", resourceCulture);
            }
        }
        
        internal static string loan_channel {
            get {
                return ResourceManager.GetString("loan_channel", resourceCulture);
            }
        }
        
        internal static string loan_confirm {
            get {
                return ResourceManager.GetString("loan_confirm", resourceCulture);
            }
        }
        
        internal static string loan_add_credit_card {
            get {
                return ResourceManager.GetString("loan_add_credit_card", resourceCulture);
            }
        }
        
        internal static string loan_credit_card {
            get {
                return ResourceManager.GetString("loan_credit_card", resourceCulture);
            }
        }
        
        internal static string loan_current {
            get {
                return ResourceManager.GetString("loan_current", resourceCulture);
            }
        }
        
        internal static string loan_daily {
            get {
                return ResourceManager.GetString("loan_daily", resourceCulture);
            }
        }
        
        internal static string loan_debit_card {
            get {
                return ResourceManager.GetString("loan_debit_card", resourceCulture);
            }
        }
        
        internal static string loan_deposits {
            get {
                return ResourceManager.GetString("loan_deposits", resourceCulture);
            }
        }
        
        internal static string loan_done {
            get {
                return ResourceManager.GetString("loan_done", resourceCulture);
            }
        }
        
        internal static string loan_do_you_have_atm_debit_card {
            get {
                return ResourceManager.GetString("loan_do_you_have_atm_debit_card", resourceCulture);
            }
        }
        
        internal static string loan_edit_account_nickname_successful {
            get {
                return ResourceManager.GetString("loan_edit_account_nickname_successful", resourceCulture);
            }
        }
        
        internal static string loan_edit_account_nickname_unsuccessful {
            get {
                return ResourceManager.GetString("loan_edit_account_nickname_unsuccessful", resourceCulture);
            }
        }
        
        internal static string loan_fixed {
            get {
                return ResourceManager.GetString("loan_fixed", resourceCulture);
            }
        }
        
        internal static string loan_from {
            get {
                return ResourceManager.GetString("loan_from", resourceCulture);
            }
        }
        
        internal static string loan_from_acc_no_22 {
            get {
                return ResourceManager.GetString("loan_from_acc_no_22", resourceCulture);
            }
        }
        
        internal static string loan_from_acc_no_46_47 {
            get {
                return ResourceManager.GetString("loan_from_acc_no_46_47", resourceCulture);
            }
        }
        
        internal static string loan_fund_transfer {
            get {
                return ResourceManager.GetString("loan_fund_transfer", resourceCulture);
            }
        }
        
        internal static string loan_home_loan {
            get {
                return ResourceManager.GetString("loan_home_loan", resourceCulture);
            }
        }
        
        internal static string loan_insufficient_fund {
            get {
                return ResourceManager.GetString("loan_insufficient_fund", resourceCulture);
            }
        }
        
        internal static string loan_interest_paid {
            get {
                return ResourceManager.GetString("loan_interest_paid", resourceCulture);
            }
        }
        
        internal static string loan_investment {
            get {
                return ResourceManager.GetString("loan_investment", resourceCulture);
            }
        }
        
        internal static string loan_loans {
            get {
                return ResourceManager.GetString("loan_loans", resourceCulture);
            }
        }
        
        internal static string loan_ltc_fee {
            get {
                return ResourceManager.GetString("loan_ltc_fee", resourceCulture);
            }
        }
        
        internal static string loan_m0044 {
            get {
                return ResourceManager.GetString("loan_m0044", resourceCulture);
            }
        }
        
        internal static string loan_manage_accounts {
            get {
                return ResourceManager.GetString("loan_manage_accounts", resourceCulture);
            }
        }
        
        internal static string loan_monthly {
            get {
                return ResourceManager.GetString("loan_monthly", resourceCulture);
            }
        }
        
        internal static string loan_more {
            get {
                return ResourceManager.GetString("loan_more", resourceCulture);
            }
        }
        
        internal static string loan_mutual_fund {
            get {
                return ResourceManager.GetString("loan_mutual_fund", resourceCulture);
            }
        }
        
        internal static string loan_note {
            get {
                return ResourceManager.GetString("loan_note", resourceCulture);
            }
        }
        
        internal static string loan_now {
            get {
                return ResourceManager.GetString("loan_now", resourceCulture);
            }
        }
        
        internal static string loan_no_i_dont {
            get {
                return ResourceManager.GetString("loan_no_i_dont", resourceCulture);
            }
        }
        
        internal static string loan_no_transaction {
            get {
                return ResourceManager.GetString("loan_no_transaction", resourceCulture);
            }
        }
        
        internal static string loan_ok {
            get {
                return ResourceManager.GetString("loan_ok", resourceCulture);
            }
        }
        
        internal static string loan_onetime {
            get {
                return ResourceManager.GetString("loan_onetime", resourceCulture);
            }
        }
        
        internal static string loan_outstanding_interest {
            get {
                return ResourceManager.GetString("loan_outstanding_interest", resourceCulture);
            }
        }
        
        internal static string loan_outstanding_principle {
            get {
                return ResourceManager.GetString("loan_outstanding_principle", resourceCulture);
            }
        }
        
        internal static string loan_personal_loan {
            get {
                return ResourceManager.GetString("loan_personal_loan", resourceCulture);
            }
        }
        
        internal static string loan_personal_loan_card {
            get {
                return ResourceManager.GetString("loan_personal_loan_card", resourceCulture);
            }
        }
        
        internal static string loan_principle_paid {
            get {
                return ResourceManager.GetString("loan_principle_paid", resourceCulture);
            }
        }
        
        internal static string loan_quarterly {
            get {
                return ResourceManager.GetString("loan_quarterly", resourceCulture);
            }
        }
        
        internal static string loan_receipt_no {
            get {
                return ResourceManager.GetString("loan_receipt_no", resourceCulture);
            }
        }
        
        internal static string loan_ref_no {
            get {
                return ResourceManager.GetString("loan_ref_no", resourceCulture);
            }
        }
        
        internal static string loan_remove {
            get {
                return ResourceManager.GetString("loan_remove", resourceCulture);
            }
        }
        
        internal static string loan_remove_alert_message1 {
            get {
                return ResourceManager.GetString("loan_remove_alert_message1", resourceCulture);
            }
        }
        
        internal static string loan_remove_alert_message2 {
            get {
                return ResourceManager.GetString("loan_remove_alert_message2", resourceCulture);
            }
        }
        
        internal static string loan_save {
            get {
                return ResourceManager.GetString("loan_save", resourceCulture);
            }
        }
        
        internal static string loan_savings {
            get {
                return ResourceManager.GetString("loan_savings", resourceCulture);
            }
        }
        
        internal static string loan_schedule {
            get {
                return ResourceManager.GetString("loan_schedule", resourceCulture);
            }
        }
        
        internal static string loan_securities {
            get {
                return ResourceManager.GetString("loan_securities", resourceCulture);
            }
        }
        
        internal static string loan_select_a_product {
            get {
                return ResourceManager.GetString("loan_select_a_product", resourceCulture);
            }
        }
        
        internal static string loan_semi_annual {
            get {
                return ResourceManager.GetString("loan_semi_annual", resourceCulture);
            }
        }
        
        internal static string loan_successful {
            get {
                return ResourceManager.GetString("loan_successful", resourceCulture);
            }
        }
        
        internal static string loan_thb {
            get {
                return ResourceManager.GetString("loan_thb", resourceCulture);
            }
        }
        
        internal static string loan_thb_service_fee {
            get {
                return ResourceManager.GetString("loan_thb_service_fee", resourceCulture);
            }
        }
        
        internal static string loan_to {
            get {
                return ResourceManager.GetString("loan_to", resourceCulture);
            }
        }
        
        internal static string loan_to_acc_no_22 {
            get {
                return ResourceManager.GetString("loan_to_acc_no_22", resourceCulture);
            }
        }
        
        internal static string loan_to_acc_no_46_47 {
            get {
                return ResourceManager.GetString("loan_to_acc_no_46_47", resourceCulture);
            }
        }
        
        internal static string loan_transaction_date {
            get {
                return ResourceManager.GetString("loan_transaction_date", resourceCulture);
            }
        }
        
        internal static string loan_transaction_detail {
            get {
                return ResourceManager.GetString("loan_transaction_detail", resourceCulture);
            }
        }
        
        internal static string loan_transaction_history {
            get {
                return ResourceManager.GetString("loan_transaction_history", resourceCulture);
            }
        }
        
        internal static string loan_unsuccessful {
            get {
                return ResourceManager.GetString("loan_unsuccessful", resourceCulture);
            }
        }
        
        internal static string loan_verify_account {
            get {
                return ResourceManager.GetString("loan_verify_account", resourceCulture);
            }
        }
        
        internal static string loan_verify_user {
            get {
                return ResourceManager.GetString("loan_verify_user", resourceCulture);
            }
        }
        
        internal static string loan_weekly {
            get {
                return ResourceManager.GetString("loan_weekly", resourceCulture);
            }
        }
        
        internal static string loan_yes_i_am_sure {
            get {
                return ResourceManager.GetString("loan_yes_i_am_sure", resourceCulture);
            }
        }
        
        internal static string loan_yes_i_do {
            get {
                return ResourceManager.GetString("loan_yes_i_do", resourceCulture);
            }
        }
        
        internal static string loan_youve_successfully_added_your {
            get {
                return ResourceManager.GetString("loan_youve_successfully_added_your", resourceCulture);
            }
        }
        
        internal static string loan_youve_successfully_removed_your {
            get {
                return ResourceManager.GetString("loan_youve_successfully_removed_your", resourceCulture);
            }
        }
        
        internal static string loan_sale_finance {
            get {
                return ResourceManager.GetString("loan_sale_finance", resourceCulture);
            }
        }
        
        internal static string loan_account_en {
            get {
                return ResourceManager.GetString("loan_account_en", resourceCulture);
            }
        }
        
        internal static string loan_remove_account_successful {
            get {
                return ResourceManager.GetString("loan_remove_account_successful", resourceCulture);
            }
        }
        
        internal static string loan_edit_successful {
            get {
                return ResourceManager.GetString("loan_edit_successful", resourceCulture);
            }
        }
        
        internal static string loan_youve_successfully_edit_nickname {
            get {
                return ResourceManager.GetString("loan_youve_successfully_edit_nickname", resourceCulture);
            }
        }
        
        internal static string add_success_autoloan {
            get {
                return ResourceManager.GetString("add_success_autoloan", resourceCulture);
            }
        }
        
        internal static string add_success_creditcard {
            get {
                return ResourceManager.GetString("add_success_creditcard", resourceCulture);
            }
        }
        
        internal static string add_success_current {
            get {
                return ResourceManager.GetString("add_success_current", resourceCulture);
            }
        }
        
        internal static string add_success_detail_autoloan {
            get {
                return ResourceManager.GetString("add_success_detail_autoloan", resourceCulture);
            }
        }
        
        internal static string add_success_detail_creditcard {
            get {
                return ResourceManager.GetString("add_success_detail_creditcard", resourceCulture);
            }
        }
        
        internal static string add_success_detail_current {
            get {
                return ResourceManager.GetString("add_success_detail_current", resourceCulture);
            }
        }
        
        internal static string add_success_detail_fixed {
            get {
                return ResourceManager.GetString("add_success_detail_fixed", resourceCulture);
            }
        }
        
        internal static string add_success_detail_homeloan {
            get {
                return ResourceManager.GetString("add_success_detail_homeloan", resourceCulture);
            }
        }
        
        internal static string add_success_detail_mutualfund {
            get {
                return ResourceManager.GetString("add_success_detail_mutualfund", resourceCulture);
            }
        }
        
        internal static string add_success_detail_personalloan {
            get {
                return ResourceManager.GetString("add_success_detail_personalloan", resourceCulture);
            }
        }
        
        internal static string add_success_detail_saving {
            get {
                return ResourceManager.GetString("add_success_detail_saving", resourceCulture);
            }
        }
        
        internal static string add_success_detail_securities {
            get {
                return ResourceManager.GetString("add_success_detail_securities", resourceCulture);
            }
        }
        
        internal static string add_success_detail_ifin {
            get {
                return ResourceManager.GetString("add_success_detail_ifin", resourceCulture);
            }
        }
        
        internal static string add_success_detail_kpc {
            get {
                return ResourceManager.GetString("add_success_detail_kpc", resourceCulture);
            }
        }
        
        internal static string add_success_fixed {
            get {
                return ResourceManager.GetString("add_success_fixed", resourceCulture);
            }
        }
        
        internal static string add_success_homeloan {
            get {
                return ResourceManager.GetString("add_success_homeloan", resourceCulture);
            }
        }
        
        internal static string add_success_mutualfund {
            get {
                return ResourceManager.GetString("add_success_mutualfund", resourceCulture);
            }
        }
        
        internal static string add_success_personalloan {
            get {
                return ResourceManager.GetString("add_success_personalloan", resourceCulture);
            }
        }
        
        internal static string add_success_saving {
            get {
                return ResourceManager.GetString("add_success_saving", resourceCulture);
            }
        }
        
        internal static string add_success_securities {
            get {
                return ResourceManager.GetString("add_success_securities", resourceCulture);
            }
        }
        
        internal static string add_success_ifin {
            get {
                return ResourceManager.GetString("add_success_ifin", resourceCulture);
            }
        }
        
        internal static string add_success_kpc {
            get {
                return ResourceManager.GetString("add_success_kpc", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_autoloan {
            get {
                return ResourceManager.GetString("add_unsuccess_autoloan", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_creditcard {
            get {
                return ResourceManager.GetString("add_unsuccess_creditcard", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_current {
            get {
                return ResourceManager.GetString("add_unsuccess_current", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_detail_autoloan {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_autoloan", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_detail_creditcard {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_creditcard", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_detail_current {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_current", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_detail_fixed {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_fixed", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_detail_homeloan {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_homeloan", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_detail_mutualfund {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_mutualfund", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_detail_personalloan {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_personalloan", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_detail_saving {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_saving", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_detail_securities {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_securities", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_fixed {
            get {
                return ResourceManager.GetString("add_unsuccess_fixed", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_homeloan {
            get {
                return ResourceManager.GetString("add_unsuccess_homeloan", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_mutualfund {
            get {
                return ResourceManager.GetString("add_unsuccess_mutualfund", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_personalloan {
            get {
                return ResourceManager.GetString("add_unsuccess_personalloan", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_saving {
            get {
                return ResourceManager.GetString("add_unsuccess_saving", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_securities {
            get {
                return ResourceManager.GetString("add_unsuccess_securities", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_ifin {
            get {
                return ResourceManager.GetString("add_unsuccess_ifin", resourceCulture);
            }
        }
        
        internal static string add_unsuccess_kpc {
            get {
                return ResourceManager.GetString("add_unsuccess_kpc", resourceCulture);
            }
        }
        
        internal static string edit_success_autoloan {
            get {
                return ResourceManager.GetString("edit_success_autoloan", resourceCulture);
            }
        }
        
        internal static string edit_success_creditcard {
            get {
                return ResourceManager.GetString("edit_success_creditcard", resourceCulture);
            }
        }
        
        internal static string edit_success_current {
            get {
                return ResourceManager.GetString("edit_success_current", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_autoloan {
            get {
                return ResourceManager.GetString("edit_success_detail_autoloan", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_creditcard {
            get {
                return ResourceManager.GetString("edit_success_detail_creditcard", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_current {
            get {
                return ResourceManager.GetString("edit_success_detail_current", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_fixed {
            get {
                return ResourceManager.GetString("edit_success_detail_fixed", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_homeloan {
            get {
                return ResourceManager.GetString("edit_success_detail_homeloan", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_mutualfund {
            get {
                return ResourceManager.GetString("edit_success_detail_mutualfund", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_personalloan {
            get {
                return ResourceManager.GetString("edit_success_detail_personalloan", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_saving {
            get {
                return ResourceManager.GetString("edit_success_detail_saving", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_securities {
            get {
                return ResourceManager.GetString("edit_success_detail_securities", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_ifin {
            get {
                return ResourceManager.GetString("edit_success_detail_ifin", resourceCulture);
            }
        }
        
        internal static string edit_success_detail_kpc {
            get {
                return ResourceManager.GetString("edit_success_detail_kpc", resourceCulture);
            }
        }
        
        internal static string edit_success_fixed {
            get {
                return ResourceManager.GetString("edit_success_fixed", resourceCulture);
            }
        }
        
        internal static string edit_success_homeloan {
            get {
                return ResourceManager.GetString("edit_success_homeloan", resourceCulture);
            }
        }
        
        internal static string edit_success_mutualfund {
            get {
                return ResourceManager.GetString("edit_success_mutualfund", resourceCulture);
            }
        }
        
        internal static string edit_success_personalloan {
            get {
                return ResourceManager.GetString("edit_success_personalloan", resourceCulture);
            }
        }
        
        internal static string edit_success_saving {
            get {
                return ResourceManager.GetString("edit_success_saving", resourceCulture);
            }
        }
        
        internal static string edit_success_securities {
            get {
                return ResourceManager.GetString("edit_success_securities", resourceCulture);
            }
        }
        
        internal static string edit_success_ifin {
            get {
                return ResourceManager.GetString("edit_success_ifin", resourceCulture);
            }
        }
        
        internal static string edit_success_kpc {
            get {
                return ResourceManager.GetString("edit_success_kpc", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_autoloan {
            get {
                return ResourceManager.GetString("edit_unsuccess_autoloan", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_creditcard {
            get {
                return ResourceManager.GetString("edit_unsuccess_creditcard", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_current {
            get {
                return ResourceManager.GetString("edit_unsuccess_current", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_detail_autoloan {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_autoloan", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_detail_creditcard {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_creditcard", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_detail_current {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_current", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_detail_fixed {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_fixed", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_detail_homeloan {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_homeloan", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_detail_mutualfund {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_mutualfund", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_detail_personalloan {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_personalloan", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_detail_saving {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_saving", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_detail_securities {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_securities", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_fixed {
            get {
                return ResourceManager.GetString("edit_unsuccess_fixed", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_homeloan {
            get {
                return ResourceManager.GetString("edit_unsuccess_homeloan", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_mutualfund {
            get {
                return ResourceManager.GetString("edit_unsuccess_mutualfund", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_personalloan {
            get {
                return ResourceManager.GetString("edit_unsuccess_personalloan", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_saving {
            get {
                return ResourceManager.GetString("edit_unsuccess_saving", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_securities {
            get {
                return ResourceManager.GetString("edit_unsuccess_securities", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_ifin {
            get {
                return ResourceManager.GetString("edit_unsuccess_ifin", resourceCulture);
            }
        }
        
        internal static string edit_unsuccess_kpc {
            get {
                return ResourceManager.GetString("edit_unsuccess_kpc", resourceCulture);
            }
        }
        
        internal static string remove_success_autoloan {
            get {
                return ResourceManager.GetString("remove_success_autoloan", resourceCulture);
            }
        }
        
        internal static string remove_success_creditcard {
            get {
                return ResourceManager.GetString("remove_success_creditcard", resourceCulture);
            }
        }
        
        internal static string remove_success_current {
            get {
                return ResourceManager.GetString("remove_success_current", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_autoloan {
            get {
                return ResourceManager.GetString("remove_success_detail_autoloan", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_creditcard {
            get {
                return ResourceManager.GetString("remove_success_detail_creditcard", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_current {
            get {
                return ResourceManager.GetString("remove_success_detail_current", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_fixed {
            get {
                return ResourceManager.GetString("remove_success_detail_fixed", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_homeloan {
            get {
                return ResourceManager.GetString("remove_success_detail_homeloan", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_mutualfund {
            get {
                return ResourceManager.GetString("remove_success_detail_mutualfund", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_personalloan {
            get {
                return ResourceManager.GetString("remove_success_detail_personalloan", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_saving {
            get {
                return ResourceManager.GetString("remove_success_detail_saving", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_securities {
            get {
                return ResourceManager.GetString("remove_success_detail_securities", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_ifin {
            get {
                return ResourceManager.GetString("remove_success_detail_ifin", resourceCulture);
            }
        }
        
        internal static string remove_success_detail_kpc {
            get {
                return ResourceManager.GetString("remove_success_detail_kpc", resourceCulture);
            }
        }
        
        internal static string remove_success_fixed {
            get {
                return ResourceManager.GetString("remove_success_fixed", resourceCulture);
            }
        }
        
        internal static string remove_success_homeloan {
            get {
                return ResourceManager.GetString("remove_success_homeloan", resourceCulture);
            }
        }
        
        internal static string remove_success_mutualfund {
            get {
                return ResourceManager.GetString("remove_success_mutualfund", resourceCulture);
            }
        }
        
        internal static string remove_success_personalloan {
            get {
                return ResourceManager.GetString("remove_success_personalloan", resourceCulture);
            }
        }
        
        internal static string remove_success_saving {
            get {
                return ResourceManager.GetString("remove_success_saving", resourceCulture);
            }
        }
        
        internal static string remove_success_securities {
            get {
                return ResourceManager.GetString("remove_success_securities", resourceCulture);
            }
        }
        
        internal static string remove_success_kpc {
            get {
                return ResourceManager.GetString("remove_success_kpc", resourceCulture);
            }
        }
        
        internal static string remove_success_ifin {
            get {
                return ResourceManager.GetString("remove_success_ifin", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_autoloan {
            get {
                return ResourceManager.GetString("remove_unsuccess_autoloan", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_creditcard {
            get {
                return ResourceManager.GetString("remove_unsuccess_creditcard", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_current {
            get {
                return ResourceManager.GetString("remove_unsuccess_current", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_detail_autoloan {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_autoloan", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_detail_creditcard {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_creditcard", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_detail_current {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_current", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_detail_fixed {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_fixed", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_detail_homeloan {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_homeloan", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_detail_mutualfund {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_mutualfund", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_detail_personalloan {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_personalloan", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_detail_saving {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_saving", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_detail_securities {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_securities", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_fixed {
            get {
                return ResourceManager.GetString("remove_unsuccess_fixed", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_homeloan {
            get {
                return ResourceManager.GetString("remove_unsuccess_homeloan", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_mutualfund {
            get {
                return ResourceManager.GetString("remove_unsuccess_mutualfund", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_personalloan {
            get {
                return ResourceManager.GetString("remove_unsuccess_personalloan", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_saving {
            get {
                return ResourceManager.GetString("remove_unsuccess_saving", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_securities {
            get {
                return ResourceManager.GetString("remove_unsuccess_securities", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_ifin {
            get {
                return ResourceManager.GetString("remove_unsuccess_ifin", resourceCulture);
            }
        }
        
        internal static string remove_unsuccess_kpc {
            get {
                return ResourceManager.GetString("remove_unsuccess_kpc", resourceCulture);
            }
        }
        
        internal static string loan_filter {
            get {
                return ResourceManager.GetString("loan_filter", resourceCulture);
            }
        }

        internal static string loan_security_account {
            get {
                return ResourceManager.GetString("loan_security_account", resourceCulture);
            }
        }

        internal static string loan_loan_payment {
            get {
                return ResourceManager.GetString("loan_loan_payment", resourceCulture);
            }
        }

        internal static string loan_payment_detail {
            get {
                return ResourceManager.GetString("loan_payment_detail", resourceCulture);
            }
        }

        internal static string loan_remove_account {
            get {
                return ResourceManager.GetString("loan_remove_account", resourceCulture);
            }
        }

        internal static string invalid_account_nickname {
            get {
                return ResourceManager.GetString("invalid_account_nickname", resourceCulture);
            }
        }

        internal static string loan_payment_detail22 {
            get {
                return ResourceManager.GetString("loan_payment_detail22", resourceCulture);
            }
        }

        internal static string LoanPayment_menu_other_payment_channel {
            get {
                return ResourceManager.GetString("LoanPayment_menu_other_payment_channel", resourceCulture);
            }
        }

        internal static string LoanPayment_menu_payment_by_savings_account {
            get {
                return ResourceManager.GetString("LoanPayment_menu_payment_by_savings_account", resourceCulture);
            }
        }

        internal static string LoanStatement_label_account_number {
            get {
                return ResourceManager.GetString("LoanStatement_label_account_number", resourceCulture);
            }
        }

        internal static string LoanStatement_label_available_credit_limit {
            get {
                return ResourceManager.GetString("LoanStatement_label_available_credit_limit", resourceCulture);
            }
        }

        internal static string LoanStatement_label_credit_limit {
            get {
                return ResourceManager.GetString("LoanStatement_label_credit_limit", resourceCulture);
            }
        }

        internal static string LoanStatement_label_due_date {
            get {
                return ResourceManager.GetString("LoanStatement_label_due_date", resourceCulture);
            }
        }

        internal static string LoanStatement_label_minimum_amount_payable {
            get {
                return ResourceManager.GetString("LoanStatement_label_minimum_amount_payable", resourceCulture);
            }
        }

        internal static string LoanStatement_label_outstanding_principal {
            get {
                return ResourceManager.GetString("LoanStatement_label_outstanding_principal", resourceCulture);
            }
        }

        internal static string LoanStatement_label_period {
            get {
                return ResourceManager.GetString("LoanStatement_label_period", resourceCulture);
            }
        }

        internal static string LoanStatement_label_showing_statement_for {
            get {
                return ResourceManager.GetString("LoanStatement_label_showing_statement_for", resourceCulture);
            }
        }

        internal static string LoanStatement_label_statement_date {
            get {
                return ResourceManager.GetString("LoanStatement_label_statement_date", resourceCulture);
            }
        }

        internal static string LoanStatement_label_total_balance_due {
            get {
                return ResourceManager.GetString("LoanStatement_label_total_balance_due", resourceCulture);
            }
        }

        internal static string LoanStatement_page_header {
            get {
                return ResourceManager.GetString("LoanStatement_page_header", resourceCulture);
            }
        }

        internal static string LoanPaymentOther_label_service_code {
            get {
                return ResourceManager.GetString("LoanPaymentOther_label_service_code", resourceCulture);
            }
        }

        internal static string LoanPaymentOther_label_name {
            get {
                return ResourceManager.GetString("LoanPaymentOther_label_name", resourceCulture);
            }
        }

        internal static string LoanPaymentOther_label_ac_ref1 {
            get {
                return ResourceManager.GetString("LoanPaymentOther_label_ac_ref1", resourceCulture);
            }
        }

        internal static string LoanPaymentOther_label_minimum_payment_amount {
            get {
                return ResourceManager.GetString("LoanPaymentOther_label_minimum_payment_amount", resourceCulture);
            }
        }

        internal static string ifin_payment_transaction {
            get {
                return ResourceManager.GetString("ifin_payment_transaction", resourceCulture);
            }
        }

        internal static string ifin_previous_total_balance_due {
            get {
                return ResourceManager.GetString("ifin_previous_total_balance_due", resourceCulture);
            }
        }

        internal static string ifin_recent_revolving_transaction {
            get {
                return ResourceManager.GetString("ifin_recent_revolving_transaction", resourceCulture);
            }
        }

        internal static string ifin_total_revolving_amount {
            get {
                return ResourceManager.GetString("ifin_total_revolving_amount", resourceCulture);
            }
        }

        internal static string minimum_due_amount_pattern {
            get {
                return ResourceManager.GetString("minimum_due_amount_pattern", resourceCulture);
            }
        }

        internal static string loan_account_loan {
            get {
                return ResourceManager.GetString("loan_account_loan", resourceCulture);
            }
        }

        internal static string add_success_detail_smilecashline {
            get {
                return ResourceManager.GetString("add_success_detail_smilecashline", resourceCulture);
            }
        }

        internal static string add_success_smilecashline {
            get {
                return ResourceManager.GetString("add_success_smilecashline", resourceCulture);
            }
        }

        internal static string add_unsuccess_detail_smilecashline {
            get {
                return ResourceManager.GetString("add_unsuccess_detail_smilecashline", resourceCulture);
            }
        }

        internal static string add_unsuccess_smilecashline {
            get {
                return ResourceManager.GetString("add_unsuccess_smilecashline", resourceCulture);
            }
        }

        internal static string edit_success_detail_smilecashline {
            get {
                return ResourceManager.GetString("edit_success_detail_smilecashline", resourceCulture);
            }
        }

        internal static string edit_success_smilecashline {
            get {
                return ResourceManager.GetString("edit_success_smilecashline", resourceCulture);
            }
        }

        internal static string edit_unsuccess_detail_smilecashline {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_smilecashline", resourceCulture);
            }
        }

        internal static string edit_unsuccess_smilecashline {
            get {
                return ResourceManager.GetString("edit_unsuccess_smilecashline", resourceCulture);
            }
        }

        internal static string remove_success_detail_smilecashline {
            get {
                return ResourceManager.GetString("remove_success_detail_smilecashline", resourceCulture);
            }
        }

        internal static string remove_success_smilecashline {
            get {
                return ResourceManager.GetString("remove_success_smilecashline", resourceCulture);
            }
        }

        internal static string remove_unsuccess_detail_smilecashline {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_smilecashline", resourceCulture);
            }
        }

        internal static string remove_unsuccess_smilecashline {
            get {
                return ResourceManager.GetString("remove_unsuccess_smilecashline", resourceCulture);
            }
        }

        internal static string loan_prepaid_card {
            get {
                return ResourceManager.GetString("loan_prepaid_card", resourceCulture);
            }
        }

        internal static string add_success_prepaid_card {
            get {
                return ResourceManager.GetString("add_success_prepaid_card", resourceCulture);
            }
        }

        internal static string add_unsuccess_prepaid_card {
            get {
                return ResourceManager.GetString("add_unsuccess_prepaid_card", resourceCulture);
            }
        }

        internal static string add_success_detail_prepaid_card {
            get {
                return ResourceManager.GetString("add_success_detail_prepaid_card", resourceCulture);
            }
        }

        internal static string edit_success_detail_prepaid_card {
            get {
                return ResourceManager.GetString("edit_success_detail_prepaid_card", resourceCulture);
            }
        }

        internal static string edit_success_prepaid_card {
            get {
                return ResourceManager.GetString("edit_success_prepaid_card", resourceCulture);
            }
        }

        internal static string edit_unsuccess_detail_prepaid_card {
            get {
                return ResourceManager.GetString("edit_unsuccess_detail_prepaid_card", resourceCulture);
            }
        }

        internal static string edit_unsuccess_prepaid_card {
            get {
                return ResourceManager.GetString("edit_unsuccess_prepaid_card", resourceCulture);
            }
        }

        internal static string remove_success_detail_prepaid_card {
            get {
                return ResourceManager.GetString("remove_success_detail_prepaid_card", resourceCulture);
            }
        }

        internal static string remove_success_prepaid_card {
            get {
                return ResourceManager.GetString("remove_success_prepaid_card", resourceCulture);
            }
        }

        internal static string remove_unsuccess_detail_prepaid_card {
            get {
                return ResourceManager.GetString("remove_unsuccess_detail_prepaid_card", resourceCulture);
            }
        }

        internal static string remove_unsuccess_prepaid_card {
            get {
                return ResourceManager.GetString("remove_unsuccess_prepaid_card", resourceCulture);
            }
        }

        internal static string loan_closeaccount {
            get {
                return ResourceManager.GetString("loan_closeaccount", resourceCulture);
            }
        }

        internal static string loan_closeaccount_alert {
            get {
                return ResourceManager.GetString("loan_closeaccount_alert", resourceCulture);
            }
        }

        internal static string loan_new_groupcard {
            get {
                return ResourceManager.GetString("loan_new_groupcard", resourceCulture);
            }
        }

        internal static string error_add_creditcard_overlimit {
            get {
                return ResourceManager.GetString("error_add_creditcard_overlimit", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank_saved_receipt {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank_saved_receipt", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank_title_th {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank_title_th", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank_title_en {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank_title_en", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank_acc_name_th {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank_acc_name_th", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank_acc_name_en {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank_acc_name_en", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank_branch_name_th {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank_branch_name_th", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank_branch_name_en {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank_branch_name_en", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank_acc_no_th {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank_acc_no_th", resourceCulture);
            }
        }

        internal static string loan_esaving_bookbank_acc_no_en {
            get {
                return ResourceManager.GetString("loan_esaving_bookbank_acc_no_en", resourceCulture);
            }
        }
    }
}
