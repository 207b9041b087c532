namespace BrasaRex.Resources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class JHWResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal JHWResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.JHWResources", typeof(JHWResources).GetTypeInfo().Assembly);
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
        
        internal static string account_detail_off_card {
            get {
                return ResourceManager.GetString("account_detail_off_card", resourceCulture);
            }
        }
        
        internal static string account_detail_status_inactive_1 {
            get {
                return ResourceManager.GetString("account_detail_status_inactive_1", resourceCulture);
            }
        }
        
        internal static string account_detail_status_inactive_2 {
            get {
                return ResourceManager.GetString("account_detail_status_inactive_2", resourceCulture);
            }
        }
        
        internal static string account_detail_status_lost {
            get {
                return ResourceManager.GetString("account_detail_status_lost", resourceCulture);
            }
        }
        
        internal static string account_detail_status_replaced {
            get {
                return ResourceManager.GetString("account_detail_status_replaced", resourceCulture);
            }
        }
        
        internal static string addressformpopup_addressno {
            get {
                return ResourceManager.GetString("addressformpopup_addressno", resourceCulture);
            }
        }
        
        internal static string addressformpopup_addressno_error {
            get {
                return ResourceManager.GetString("addressformpopup_addressno_error", resourceCulture);
            }
        }
        
        internal static string addressformpopup_road {
            get {
                return ResourceManager.GetString("addressformpopup_road", resourceCulture);
            }
        }
        
        internal static string addressformpopup_village {
            get {
                return ResourceManager.GetString("addressformpopup_village", resourceCulture);
            }
        }
        
        internal static string adjust_limit_success_header {
            get {
                return ResourceManager.GetString("adjust_limit_success_header", resourceCulture);
            }
        }
        
        internal static string adjust_limit_success_message {
            get {
                return ResourceManager.GetString("adjust_limit_success_message", resourceCulture);
            }
        }
        
        internal static string adjust_limit_unsuccess_header {
            get {
                return ResourceManager.GetString("adjust_limit_unsuccess_header", resourceCulture);
            }
        }
        
        internal static string applycardlabel {
            get {
                return ResourceManager.GetString("applycardlabel", resourceCulture);
            }
        }
        
        internal static string barcode_cs_message {
            get {
                return ResourceManager.GetString("barcode_cs_message", resourceCulture);
            }
        }
        
        internal static string card_activate_fail {
            get {
                return ResourceManager.GetString("card_activate_fail", resourceCulture);
            }
        }
        
        internal static string card_active_button {
            get {
                return ResourceManager.GetString("card_active_button", resourceCulture);
            }
        }
        
        internal static string card_active_error_confirm_pin {
            get {
                return ResourceManager.GetString("card_active_error_confirm_pin", resourceCulture);
            }
        }
        
        internal static string card_active_error_confirm_pin_close_button {
            get {
                return ResourceManager.GetString("card_active_error_confirm_pin_close_button", resourceCulture);
            }
        }
        
        internal static string card_active_header {
            get {
                return ResourceManager.GetString("card_active_header", resourceCulture);
            }
        }
        
        internal static string card_active_reset_pin {
            get {
                return ResourceManager.GetString("card_active_reset_pin", resourceCulture);
            }
        }
        
        internal static string card_active_reset_pin_fail_header {
            get {
                return ResourceManager.GetString("card_active_reset_pin_fail_header", resourceCulture);
            }
        }
        
        internal static string card_active_reset_pin_success_header {
            get {
                return ResourceManager.GetString("card_active_reset_pin_success_header", resourceCulture);
            }
        }
        
        internal static string card_active_reset_pin_success_message {
            get {
                return ResourceManager.GetString("card_active_reset_pin_success_message", resourceCulture);
            }
        }
        
        internal static string card_active_set_pin_fail_header {
            get {
                return ResourceManager.GetString("card_active_set_pin_fail_header", resourceCulture);
            }
        }
        
        internal static string card_active_succesfully {
            get {
                return ResourceManager.GetString("card_active_succesfully", resourceCulture);
            }
        }
        
        internal static string card_active_success {
            get {
                return ResourceManager.GetString("card_active_success", resourceCulture);
            }
        }
        
        internal static string card_apply_add_address {
            get {
                return ResourceManager.GetString("card_apply_add_address", resourceCulture);
            }
        }
        
        internal static string card_apply_alert_failed_image {
            get {
                return ResourceManager.GetString("card_apply_alert_failed_image", resourceCulture);
            }
        }
        
        internal static string card_apply_alert_success_image {
            get {
                return ResourceManager.GetString("card_apply_alert_success_image", resourceCulture);
            }
        }
        
        internal static string card_apply_alert_success_message {
            get {
                return ResourceManager.GetString("card_apply_alert_success_message", resourceCulture);
            }
        }
        
        internal static string card_apply_alert_success_title {
            get {
                return ResourceManager.GetString("card_apply_alert_success_title", resourceCulture);
            }
        }
        
        internal static string card_apply_alert_unsuccess_message {
            get {
                return ResourceManager.GetString("card_apply_alert_unsuccess_message", resourceCulture);
            }
        }
        
        internal static string card_apply_balance_remaining_not_enough {
            get {
                return ResourceManager.GetString("card_apply_balance_remaining_not_enough", resourceCulture);
            }
        }
        
        internal static string card_apply_cancel {
            get {
                return ResourceManager.GetString("card_apply_cancel", resourceCulture);
            }
        }
        
        internal static string card_apply_carousel_1 {
            get {
                return ResourceManager.GetString("card_apply_carousel_1", resourceCulture);
            }
        }
        
        internal static string card_apply_carousel_2 {
            get {
                return ResourceManager.GetString("card_apply_carousel_2", resourceCulture);
            }
        }
        
        internal static string card_apply_carousel_3 {
            get {
                return ResourceManager.GetString("card_apply_carousel_3", resourceCulture);
            }
        }
        
        internal static string card_apply_copy_accountno_button {
            get {
                return ResourceManager.GetString("card_apply_copy_accountno_button", resourceCulture);
            }
        }
        
        internal static string card_apply_detail_page_url {
            get {
                return ResourceManager.GetString("card_apply_detail_page_url", resourceCulture);
            }
        }
        
        internal static string card_apply_done {
            get {
                return ResourceManager.GetString("card_apply_done", resourceCulture);
            }
        }
        
        internal static string card_apply_edit {
            get {
                return ResourceManager.GetString("card_apply_edit", resourceCulture);
            }
        }
        
        internal static string card_apply_edit_address_alley_short {
            get {
                return ResourceManager.GetString("card_apply_edit_address_alley_short", resourceCulture);
            }
        }
        
        internal static string card_apply_edit_address_confirm {
            get {
                return ResourceManager.GetString("card_apply_edit_address_confirm", resourceCulture);
            }
        }
        
        internal static string card_apply_edit_address_group_short {
            get {
                return ResourceManager.GetString("card_apply_edit_address_group_short", resourceCulture);
            }
        }
        
        internal static string card_apply_edit_address_road_short {
            get {
                return ResourceManager.GetString("card_apply_edit_address_road_short", resourceCulture);
            }
        }
        
        internal static string card_apply_header_term {
            get {
                return ResourceManager.GetString("card_apply_header_term", resourceCulture);
            }
        }
        
        internal static string card_apply_payment_error_header {
            get {
                return ResourceManager.GetString("card_apply_payment_error_header", resourceCulture);
            }
        }
        
        internal static string card_apply_pin_page_header {
            get {
                return ResourceManager.GetString("card_apply_pin_page_header", resourceCulture);
            }
        }
        
        internal static string card_apply_retry {
            get {
                return ResourceManager.GetString("card_apply_retry", resourceCulture);
            }
        }
        
        internal static string card_apply_show_address_district {
            get {
                return ResourceManager.GetString("card_apply_show_address_district", resourceCulture);
            }
        }
        
        internal static string card_apply_show_address_province {
            get {
                return ResourceManager.GetString("card_apply_show_address_province", resourceCulture);
            }
        }
        
        internal static string card_apply_show_address_sub_district {
            get {
                return ResourceManager.GetString("card_apply_show_address_sub_district", resourceCulture);
            }
        }
        
        internal static string card_apply_summary_annual_fee {
            get {
                return ResourceManager.GetString("card_apply_summary_annual_fee", resourceCulture);
            }
        }
        
        internal static string card_apply_summary_card_fee {
            get {
                return ResourceManager.GetString("card_apply_summary_card_fee", resourceCulture);
            }
        }
        
        internal static string card_apply_summary_pay {
            get {
                return ResourceManager.GetString("card_apply_summary_pay", resourceCulture);
            }
        }
        
        internal static string card_apply_system_fail {
            get {
                return ResourceManager.GetString("card_apply_system_fail", resourceCulture);
            }
        }
        
        internal static string card_cancel_confirm {
            get {
                return ResourceManager.GetString("card_cancel_confirm", resourceCulture);
            }
        }
        
        internal static string card_cancel_error_title {
            get {
                return ResourceManager.GetString("card_cancel_error_title", resourceCulture);
            }
        }
        
        internal static string card_setpin_fail {
            get {
                return ResourceManager.GetString("card_setpin_fail", resourceCulture);
            }
        }
        
        internal static string change_channel_later_button {
            get {
                return ResourceManager.GetString("change_channel_later_button", resourceCulture);
            }
        }
        
        internal static string change_channel_subtitle {
            get {
                return ResourceManager.GetString("change_channel_subtitle", resourceCulture);
            }
        }
        
        internal static string change_channel_title {
            get {
                return ResourceManager.GetString("change_channel_title", resourceCulture);
            }
        }
        
        internal static string change_channel_trynow_button {
            get {
                return ResourceManager.GetString("change_channel_trynow_button", resourceCulture);
            }
        }
        
        internal static string close_account_alert_to_cancel_card {
            get {
                return ResourceManager.GetString("close_account_alert_to_cancel_card", resourceCulture);
            }
        }
        
        internal static string closeaccountunsuccesspage_title {
            get {
                return ResourceManager.GetString("closeaccountunsuccesspage_title", resourceCulture);
            }
        }
        
        internal static string confirm_change_channel_message {
            get {
                return ResourceManager.GetString("confirm_change_channel_message", resourceCulture);
            }
        }
        
        internal static string confirm_trustsource_description {
            get {
                return ResourceManager.GetString("confirm_trustsource_description", resourceCulture);
            }
        }
        
        internal static string confirm_trustsource_title {
            get {
                return ResourceManager.GetString("confirm_trustsource_title", resourceCulture);
            }
        }
        
        internal static string confirmidenselectchannel_iconfirm_link {
            get {
                return ResourceManager.GetString("confirmidenselectchannel_iconfirm_link", resourceCulture);
            }
        }
        
        internal static string confirmidenselectchannel_iconfirm_subtitle {
            get {
                return ResourceManager.GetString("confirmidenselectchannel_iconfirm_subtitle", resourceCulture);
            }
        }
        
        internal static string confirmidenselectchannel_iconfirm_title {
            get {
                return ResourceManager.GetString("confirmidenselectchannel_iconfirm_title", resourceCulture);
            }
        }
        
        internal static string confirmidenselectchannel_idp_list_enroll {
            get {
                return ResourceManager.GetString("confirmidenselectchannel_idp_list_enroll", resourceCulture);
            }
        }
        
        internal static string confirmidenselectchannel_idp_list_other {
            get {
                return ResourceManager.GetString("confirmidenselectchannel_idp_list_other", resourceCulture);
            }
        }
        
        internal static string confirmidenselectchannel_idp_list_title {
            get {
                return ResourceManager.GetString("confirmidenselectchannel_idp_list_title", resourceCulture);
            }
        }
        
        internal static string confirmidenselectchannel_idp_subtitle {
            get {
                return ResourceManager.GetString("confirmidenselectchannel_idp_subtitle", resourceCulture);
            }
        }
        
        internal static string confirmidenselectchannel_idp_title {
            get {
                return ResourceManager.GetString("confirmidenselectchannel_idp_title", resourceCulture);
            }
        }
        
        internal static string confirmidenwaiting_idpagent_time {
            get {
                return ResourceManager.GetString("confirmidenwaiting_idpagent_time", resourceCulture);
            }
        }
        
        internal static string confirmidenwaiting_instruction {
            get {
                return ResourceManager.GetString("confirmidenwaiting_instruction", resourceCulture);
            }
        }
        
        internal static string confirmidenwaiting_timeout {
            get {
                return ResourceManager.GetString("confirmidenwaiting_timeout", resourceCulture);
            }
        }
        
        internal static string confirmidenwaiting_timeout_exceed {
            get {
                return ResourceManager.GetString("confirmidenwaiting_timeout_exceed", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_close_popup {
            get {
                return ResourceManager.GetString("confirmselectchannel_close_popup", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_iconfirminfo_subtitle {
            get {
                return ResourceManager.GetString("confirmselectchannel_iconfirminfo_subtitle", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_iconfirminfo_title {
            get {
                return ResourceManager.GetString("confirmselectchannel_iconfirminfo_title", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message2 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message2", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_002 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_002", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_004 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_004", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_006 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_006", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_011 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_011", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_014 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_014", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_022 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_022", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_024 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_024", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_030 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_030", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_039 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_039", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_065 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_065", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_message_069 {
            get {
                return ResourceManager.GetString("confirmselectchannel_message_069", resourceCulture);
            }
        }
        
        internal static string confirmselectchannel_title {
            get {
                return ResourceManager.GetString("confirmselectchannel_title", resourceCulture);
            }
        }
        
        internal static string docselect_cancel_message {
            get {
                return ResourceManager.GetString("docselect_cancel_message", resourceCulture);
            }
        }
        
        internal static string error_message_load_account_fail {
            get {
                return ResourceManager.GetString("error_message_load_account_fail", resourceCulture);
            }
        }
        
        internal static string existingfatcayesnoradio_select {
            get {
                return ResourceManager.GetString("existingfatcayesnoradio_select", resourceCulture);
            }
        }
        
        internal static string existingkma_button_cancel {
            get {
                return ResourceManager.GetString("existingkma_button_cancel", resourceCulture);
            }
        }
        
        internal static string existingkma_subtitle {
            get {
                return ResourceManager.GetString("existingkma_subtitle", resourceCulture);
            }
        }
        
        internal static string existingopenaccountcusinfopage_alert_accept {
            get {
                return ResourceManager.GetString("existingopenaccountcusinfopage_alert_accept", resourceCulture);
            }
        }
        
        internal static string existingopenaccountcusinfopage_alert_cancel {
            get {
                return ResourceManager.GetString("existingopenaccountcusinfopage_alert_cancel", resourceCulture);
            }
        }
        
        internal static string existingopenaccountcusinfopage_alert_details {
            get {
                return ResourceManager.GetString("existingopenaccountcusinfopage_alert_details", resourceCulture);
            }
        }
        
        internal static string existingopenaccountcusinfopage_alert_title {
            get {
                return ResourceManager.GetString("existingopenaccountcusinfopage_alert_title", resourceCulture);
            }
        }
        
        internal static string fatcaqa_warningmessage {
            get {
                return ResourceManager.GetString("fatcaqa_warningmessage", resourceCulture);
            }
        }
        
        internal static string idp_term_disagree_alert_ok {
            get {
                return ResourceManager.GetString("idp_term_disagree_alert_ok", resourceCulture);
            }
        }
        
        internal static string manage_debitcard {
            get {
                return ResourceManager.GetString("manage_debitcard", resourceCulture);
            }
        }
        
        internal static string my_account_status_inactive {
            get {
                return ResourceManager.GetString("my_account_status_inactive", resourceCulture);
            }
        }
        
        internal static string my_account_status_inactive_2 {
            get {
                return ResourceManager.GetString("my_account_status_inactive_2", resourceCulture);
            }
        }
        
        internal static string my_account_status_replaced {
            get {
                return ResourceManager.GetString("my_account_status_replaced", resourceCulture);
            }
        }
        
        internal static string onoff_cancel_off_card {
            get {
                return ResourceManager.GetString("onoff_cancel_off_card", resourceCulture);
            }
        }
        
        internal static string onoff_confirm_off_card {
            get {
                return ResourceManager.GetString("onoff_confirm_off_card", resourceCulture);
            }
        }
        
        internal static string onoff_confirm_on_card {
            get {
                return ResourceManager.GetString("onoff_confirm_on_card", resourceCulture);
            }
        }
        
        internal static string onoff_off_card {
            get {
                return ResourceManager.GetString("onoff_off_card", resourceCulture);
            }
        }
        
        internal static string openaccountcusinfopage_action_sheet_1 {
            get {
                return ResourceManager.GetString("openaccountcusinfopage_action_sheet_1", resourceCulture);
            }
        }
        
        internal static string openaccountcusinfopage_action_sheet_2 {
            get {
                return ResourceManager.GetString("openaccountcusinfopage_action_sheet_2", resourceCulture);
            }
        }
        
        internal static string openaccountcusinfopage_action_sheet_3 {
            get {
                return ResourceManager.GetString("openaccountcusinfopage_action_sheet_3", resourceCulture);
            }
        }
        
        internal static string openaccountcusinfopage_contact_address {
            get {
                return ResourceManager.GetString("openaccountcusinfopage_contact_address", resourceCulture);
            }
        }
        
        internal static string openaccountcusinfopage_read1 {
            get {
                return ResourceManager.GetString("openaccountcusinfopage_read1", resourceCulture);
            }
        }
        
        internal static string openaccountform_currentaddress {
            get {
                return ResourceManager.GetString("openaccountform_currentaddress", resourceCulture);
            }
        }
        
        internal static string openaccountform_error_field_length {
            get {
                return ResourceManager.GetString("openaccountform_error_field_length", resourceCulture);
            }
        }
        
        internal static string openaccountform_identityaddress {
            get {
                return ResourceManager.GetString("openaccountform_identityaddress", resourceCulture);
            }
        }
        
        internal static string openaccountform_officeaddress {
            get {
                return ResourceManager.GetString("openaccountform_officeaddress", resourceCulture);
            }
        }
        
        internal static string openaccountform_popupaddressmessage {
            get {
                return ResourceManager.GetString("openaccountform_popupaddressmessage", resourceCulture);
            }
        }
        
        internal static string openaccountform_popupowner {
            get {
                return ResourceManager.GetString("openaccountform_popupowner", resourceCulture);
            }
        }
        
        internal static string openaccountform_sorry {
            get {
                return ResourceManager.GetString("openaccountform_sorry", resourceCulture);
            }
        }
        
        internal static string openaccountterm_title {
            get {
                return ResourceManager.GetString("openaccountterm_title", resourceCulture);
            }
        }
        
        internal static string openaccselfie_instruction1 {
            get {
                return ResourceManager.GetString("openaccselfie_instruction1", resourceCulture);
            }
        }
        
        internal static string openaccselfie_instruction2 {
            get {
                return ResourceManager.GetString("openaccselfie_instruction2", resourceCulture);
            }
        }
        
        internal static string openaccsuccess_cannot_save {
            get {
                return ResourceManager.GetString("openaccsuccess_cannot_save", resourceCulture);
            }
        }
        
        internal static string openaccsuccess_saved {
            get {
                return ResourceManager.GetString("openaccsuccess_saved", resourceCulture);
            }
        }
        
        internal static string pdpa_header_body_warning {
            get {
                return ResourceManager.GetString("pdpa_header_body_warning", resourceCulture);
            }
        }
        
        internal static string pdpa_header_popup_warning {
            get {
                return ResourceManager.GetString("pdpa_header_popup_warning", resourceCulture);
            }
        }
        
        internal static string personalinfo_laserid_info {
            get {
                return ResourceManager.GetString("personalinfo_laserid_info", resourceCulture);
            }
        }
        
        internal static string refcode {
            get {
                return ResourceManager.GetString("refcode", resourceCulture);
            }
        }
        
        internal static string register_debitcard_icon {
            get {
                return ResourceManager.GetString("register_debitcard_icon", resourceCulture);
            }
        }
        
        internal static string reviewopenaccountform_currentaddress {
            get {
                return ResourceManager.GetString("reviewopenaccountform_currentaddress", resourceCulture);
            }
        }
        
        internal static string reviewopenaccountform_officeaddress {
            get {
                return ResourceManager.GetString("reviewopenaccountform_officeaddress", resourceCulture);
            }
        }
        
        internal static string selfie_detection_failed {
            get {
                return ResourceManager.GetString("selfie_detection_failed", resourceCulture);
            }
        }
        
        internal static string selfie_error_does_not_matched {
            get {
                return ResourceManager.GetString("selfie_error_does_not_matched", resourceCulture);
            }
        }
        
        internal static string status_cancel_message {
            get {
                return ResourceManager.GetString("status_cancel_message", resourceCulture);
            }
        }
        
        internal static string transaction_failed {
            get {
                return ResourceManager.GetString("transaction_failed", resourceCulture);
            }
        }
        
        internal static string transfer_icon {
            get {
                return ResourceManager.GetString("transfer_icon", resourceCulture);
            }
        }
        
        internal static string unsuccess_title {
            get {
                return ResourceManager.GetString("unsuccess_title", resourceCulture);
            }
        }
        
        internal static string version {
            get {
                return ResourceManager.GetString("version", resourceCulture);
            }
        }
        
        internal static string waiting_for_card_activation {
            get {
                return ResourceManager.GetString("waiting_for_card_activation", resourceCulture);
            }
        }
    }
}
