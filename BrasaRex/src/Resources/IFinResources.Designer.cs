namespace BrasaRex.Resources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class IFinResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal IFinResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.IFinResources", typeof(IFinResources).GetTypeInfo().Assembly);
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
        
        internal static string appstatuspage_application_no {
            get {
                return ResourceManager.GetString("appstatuspage_application_no", resourceCulture);
            }
        }
        
        internal static string appstatuspage_btn_register_loan_status_request_document {
            get {
                return ResourceManager.GetString("appstatuspage_btn_register_loan_status_request_document", resourceCulture);
            }
        }
        
        internal static string appstatuspage_btn_register_loan_status_request_sign {
            get {
                return ResourceManager.GetString("appstatuspage_btn_register_loan_status_request_sign", resourceCulture);
            }
        }
        
        internal static string appstatuspage_current_status {
            get {
                return ResourceManager.GetString("appstatuspage_current_status", resourceCulture);
            }
        }
        
        internal static string appstatuspage_document_list_message {
            get {
                return ResourceManager.GetString("appstatuspage_document_list_message", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_apply {
            get {
                return ResourceManager.GetString("appstatuspage_status_apply", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_apply_ploan {
            get {
                return ResourceManager.GetString("appstatuspage_status_apply_ploan", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_approved {
            get {
                return ResourceManager.GetString("appstatuspage_status_approved", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_approved_ploan {
            get {
                return ResourceManager.GetString("appstatuspage_status_approved_ploan", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_decision {
            get {
                return ResourceManager.GetString("appstatuspage_status_decision", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_decision_ploan {
            get {
                return ResourceManager.GetString("appstatuspage_status_decision_ploan", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_errer_message_dont_have {
            get {
                return ResourceManager.GetString("appstatuspage_status_errer_message_dont_have", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_errer_message_dont_have_docrequest_id {
            get {
                return ResourceManager.GetString("appstatuspage_status_errer_message_dont_have_docrequest_id", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_errer_message_wrong {
            get {
                return ResourceManager.GetString("appstatuspage_status_errer_message_wrong", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_funded {
            get {
                return ResourceManager.GetString("appstatuspage_status_funded", resourceCulture);
            }
        }
        
        internal static string appstatuspage_status_sent {
            get {
                return ResourceManager.GetString("appstatuspage_status_sent", resourceCulture);
            }
        }
        
        internal static string appstatuspage_submit {
            get {
                return ResourceManager.GetString("appstatuspage_submit", resourceCulture);
            }
        }
        
        internal static string backbutton {
            get {
                return ResourceManager.GetString("backbutton", resourceCulture);
            }
        }
        
        internal static string backcontacttext {
            get {
                return ResourceManager.GetString("backcontacttext", resourceCulture);
            }
        }
        
        internal static string calculateloaninfo1 {
            get {
                return ResourceManager.GetString("calculateloaninfo1", resourceCulture);
            }
        }
        
        internal static string calculateloaninfo2 {
            get {
                return ResourceManager.GetString("calculateloaninfo2", resourceCulture);
            }
        }
        
        internal static string DeclareCreditRiskObligation {
            get {
                return ResourceManager.GetString("DeclareCreditRiskObligation", resourceCulture);
            }
        }
        
        internal static string displayalert_continue_havedraft {
            get {
                return ResourceManager.GetString("displayalert_continue_havedraft", resourceCulture);
            }
        }
        
        internal static string displayalert_message_havedraft {
            get {
                return ResourceManager.GetString("displayalert_message_havedraft", resourceCulture);
            }
        }
        
        internal static string displayalert_newapp_havedraft {
            get {
                return ResourceManager.GetString("displayalert_newapp_havedraft", resourceCulture);
            }
        }
        
        internal static string displayalert_newapp_havedraft_btn_left {
            get {
                return ResourceManager.GetString("displayalert_newapp_havedraft_btn_left", resourceCulture);
            }
        }
        
        internal static string displayalert_newapp_havedraft_btn_right {
            get {
                return ResourceManager.GetString("displayalert_newapp_havedraft_btn_right", resourceCulture);
            }
        }
        
        internal static string displayalert_newapp_havedraft_message {
            get {
                return ResourceManager.GetString("displayalert_newapp_havedraft_message", resourceCulture);
            }
        }
        
        internal static string displayalert_newapp_havedraft_title {
            get {
                return ResourceManager.GetString("displayalert_newapp_havedraft_title", resourceCulture);
            }
        }
        
        internal static string displayalert_title_havedraft {
            get {
                return ResourceManager.GetString("displayalert_title_havedraft", resourceCulture);
            }
        }
        
        internal static string error_message_m0602_m0620_m9987 {
            get {
                return ResourceManager.GetString("error_message_m0602_m0620_m9987", resourceCulture);
            }
        }
        
        internal static string error_title_msg_kyc_notpass {
            get {
                return ResourceManager.GetString("error_title_msg_kyc_notpass", resourceCulture);
            }
        }
        
        internal static string errorsystem {
            get {
                return ResourceManager.GetString("errorsystem", resourceCulture);
            }
        }
        
        internal static string esig_accountinactive {
            get {
                return ResourceManager.GetString("esig_accountinactive", resourceCulture);
            }
        }
        
        internal static string esig_accountinactivedetails {
            get {
                return ResourceManager.GetString("esig_accountinactivedetails", resourceCulture);
            }
        }
        
        internal static string esig_accounttoreceivemoney {
            get {
                return ResourceManager.GetString("esig_accounttoreceivemoney", resourceCulture);
            }
        }
        
        internal static string esig_agesdonotmeetcondition {
            get {
                return ResourceManager.GetString("esig_agesdonotmeetcondition", resourceCulture);
            }
        }
        
        internal static string esig_application_status_tracking_label_header_s1 {
            get {
                return ResourceManager.GetString("esig_application_status_tracking_label_header_s1", resourceCulture);
            }
        }
        
        internal static string esig_application_status_tracking_label_header_s2 {
            get {
                return ResourceManager.GetString("esig_application_status_tracking_label_header_s2", resourceCulture);
            }
        }
        
        internal static string esig_application_status_tracking_label_header_s3 {
            get {
                return ResourceManager.GetString("esig_application_status_tracking_label_header_s3", resourceCulture);
            }
        }
        
        internal static string esig_availablephone {
            get {
                return ResourceManager.GetString("esig_availablephone", resourceCulture);
            }
        }
        
        internal static string esig_bankaccount_bymyself_radio {
            get {
                return ResourceManager.GetString("esig_bankaccount_bymyself_radio", resourceCulture);
            }
        }
        
        internal static string esig_banktoreceivemoney {
            get {
                return ResourceManager.GetString("esig_banktoreceivemoney", resourceCulture);
            }
        }
        
        internal static string esig_candidateinfo1_4 {
            get {
                return ResourceManager.GetString("esig_candidateinfo1_4", resourceCulture);
            }
        }
        
        internal static string esig_candidateinfo2_4 {
            get {
                return ResourceManager.GetString("esig_candidateinfo2_4", resourceCulture);
            }
        }
        
        internal static string esig_candidateinfo3_4 {
            get {
                return ResourceManager.GetString("esig_candidateinfo3_4", resourceCulture);
            }
        }
        
        internal static string esig_candidateinfo4_4 {
            get {
                return ResourceManager.GetString("esig_candidateinfo4_4", resourceCulture);
            }
        }
        
        internal static string esig_confirm_amount_review_txt_account_number {
            get {
                return ResourceManager.GetString("esig_confirm_amount_review_txt_account_number", resourceCulture);
            }
        }
        
        internal static string esig_confirm_amount_review_txt_debit_account_number {
            get {
                return ResourceManager.GetString("esig_confirm_amount_review_txt_debit_account_number", resourceCulture);
            }
        }
        
        internal static string esig_confirm_amount_review_txt_installment {
            get {
                return ResourceManager.GetString("esig_confirm_amount_review_txt_installment", resourceCulture);
            }
        }
        
        internal static string esig_confirm_amount_review_txt_interest {
            get {
                return ResourceManager.GetString("esig_confirm_amount_review_txt_interest", resourceCulture);
            }
        }
        
        internal static string esig_confirm_amount_review_txt_name {
            get {
                return ResourceManager.GetString("esig_confirm_amount_review_txt_name", resourceCulture);
            }
        }
        
        internal static string esig_confirm_amount_review_txt_paydue_date {
            get {
                return ResourceManager.GetString("esig_confirm_amount_review_txt_paydue_date", resourceCulture);
            }
        }
        
        internal static string esig_confirm_amount_review_txt_term {
            get {
                return ResourceManager.GetString("esig_confirm_amount_review_txt_term", resourceCulture);
            }
        }
        
        internal static string esig_confirm_amount_success_txt_title_failed {
            get {
                return ResourceManager.GetString("esig_confirm_amount_success_txt_title_failed", resourceCulture);
            }
        }
        
        internal static string esig_confirm_identification_iconfirm {
            get {
                return ResourceManager.GetString("esig_confirm_identification_iconfirm", resourceCulture);
            }
        }
        
        internal static string esig_confirmapplyloan {
            get {
                return ResourceManager.GetString("esig_confirmapplyloan", resourceCulture);
            }
        }
        
        internal static string esig_confirmapplyloan_text1 {
            get {
                return ResourceManager.GetString("esig_confirmapplyloan_text1", resourceCulture);
            }
        }
        
        internal static string esig_confirmapplyloan_text2 {
            get {
                return ResourceManager.GetString("esig_confirmapplyloan_text2", resourceCulture);
            }
        }
        
        internal static string esig_confirmapplyloan_text3 {
            get {
                return ResourceManager.GetString("esig_confirmapplyloan_text3", resourceCulture);
            }
        }
        
        internal static string esig_confirmapplyloan_text4 {
            get {
                return ResourceManager.GetString("esig_confirmapplyloan_text4", resourceCulture);
            }
        }
        
        internal static string esig_confirmapplyloanandopenaccountonline {
            get {
                return ResourceManager.GetString("esig_confirmapplyloanandopenaccountonline", resourceCulture);
            }
        }
        
        internal static string esig_confirmifinapplication {
            get {
                return ResourceManager.GetString("esig_confirmifinapplication", resourceCulture);
            }
        }
        
        internal static string esig_confirmifinapplicationopenaccount {
            get {
                return ResourceManager.GetString("esig_confirmifinapplicationopenaccount", resourceCulture);
            }
        }
        
        internal static string esig_confirmpin {
            get {
                return ResourceManager.GetString("esig_confirmpin", resourceCulture);
            }
        }
        
        internal static string esig_confirmwithintime {
            get {
                return ResourceManager.GetString("esig_confirmwithintime", resourceCulture);
            }
        }
        
        internal static string esig_countdown_bayref {
            get {
                return ResourceManager.GetString("esig_countdown_bayref", resourceCulture);
            }
        }
        
        internal static string esig_countdown_ndidref {
            get {
                return ResourceManager.GetString("esig_countdown_ndidref", resourceCulture);
            }
        }
        
        internal static string esig_countryofincome {
            get {
                return ResourceManager.GetString("esig_countryofincome", resourceCulture);
            }
        }
        
        internal static string esig_currentaddress {
            get {
                return ResourceManager.GetString("esig_currentaddress", resourceCulture);
            }
        }
        
        internal static string esig_deductaccount {
            get {
                return ResourceManager.GetString("esig_deductaccount", resourceCulture);
            }
        }
        
        internal static string esig_deductbank {
            get {
                return ResourceManager.GetString("esig_deductbank", resourceCulture);
            }
        }
        
        internal static string esig_dob {
            get {
                return ResourceManager.GetString("esig_dob", resourceCulture);
            }
        }
        
        internal static string esig_editinfo {
            get {
                return ResourceManager.GetString("esig_editinfo", resourceCulture);
            }
        }
        
        internal static string esig_email {
            get {
                return ResourceManager.GetString("esig_email", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0377 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0377", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0507 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0507", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0560 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0560", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0562 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0562", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0567 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0567", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0568 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0568", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0596 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0596", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0597 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0597", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0598 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0598", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0602 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0602", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0630 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0630", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m0790 {
            get {
                return ResourceManager.GetString("esig_errorcode_m0790", resourceCulture);
            }
        }
        
        internal static string esig_errorcode_m9987 {
            get {
                return ResourceManager.GetString("esig_errorcode_m9987", resourceCulture);
            }
        }
        
        internal static string esig_errorsigned_title {
            get {
                return ResourceManager.GetString("esig_errorsigned_title", resourceCulture);
            }
        }
        
        internal static string esig_fatcaqa_no {
            get {
                return ResourceManager.GetString("esig_fatcaqa_no", resourceCulture);
            }
        }
        
        internal static string esig_fatcaqa_yes {
            get {
                return ResourceManager.GetString("esig_fatcaqa_yes", resourceCulture);
            }
        }
        
        internal static string esig_fenlarex_fullname {
            get {
                return ResourceManager.GetString("esig_fenlarex_fullname", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_message_account_number_incorrect {
            get {
                return ResourceManager.GetString("esig_field_validation_message_account_number_incorrect", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_citizenid_incorrect {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_citizenid_incorrect", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_email_existing_syrorel {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_email_existing_syrorel", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_email_incorrect_format {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_email_incorrect_format", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_eng_language_only {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_eng_language_only", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_idcard_existing_syrorel {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_idcard_existing_syrorel", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_idcard_incorrect {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_idcard_incorrect", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_number_only {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_number_only", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_phone_number_incorrect_draft {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_phone_number_incorrect_draft", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_phone_number_incorrect_format {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_phone_number_incorrect_format", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_please_specify {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_please_specify", resourceCulture);
            }
        }
        
        internal static string esig_field_validation_msg_thai_language_only {
            get {
                return ResourceManager.GetString("esig_field_validation_msg_thai_language_only", resourceCulture);
            }
        }
        
        internal static string esig_fullnameen {
            get {
                return ResourceManager.GetString("esig_fullnameen", resourceCulture);
            }
        }
        
        internal static string esig_hintdivision {
            get {
                return ResourceManager.GetString("esig_hintdivision", resourceCulture);
            }
        }
        
        internal static string esig_hintdivision_title {
            get {
                return ResourceManager.GetString("esig_hintdivision_title", resourceCulture);
            }
        }
        
        internal static string esig_hintincome {
            get {
                return ResourceManager.GetString("esig_hintincome", resourceCulture);
            }
        }
        
        internal static string esig_hintotherincome1 {
            get {
                return ResourceManager.GetString("esig_hintotherincome1", resourceCulture);
            }
        }
        
        internal static string esig_hintotherincome2 {
            get {
                return ResourceManager.GetString("esig_hintotherincome2", resourceCulture);
            }
        }
        
        internal static string esig_hintposition {
            get {
                return ResourceManager.GetString("esig_hintposition", resourceCulture);
            }
        }
        
        internal static string esig_hintposition_title {
            get {
                return ResourceManager.GetString("esig_hintposition_title", resourceCulture);
            }
        }
        
        internal static string esig_iconfirm_cancel {
            get {
                return ResourceManager.GetString("esig_iconfirm_cancel", resourceCulture);
            }
        }
        
        internal static string esig_iconfirm_complete_title {
            get {
                return ResourceManager.GetString("esig_iconfirm_complete_title", resourceCulture);
            }
        }
        
        internal static string esig_iconfirm_fail_title {
            get {
                return ResourceManager.GetString("esig_iconfirm_fail_title", resourceCulture);
            }
        }
        
        internal static string esig_iconfirm_qrcode_barcode_expire_title {
            get {
                return ResourceManager.GetString("esig_iconfirm_qrcode_barcode_expire_title", resourceCulture);
            }
        }
        
        internal static string esig_iconfirm_tryagin {
            get {
                return ResourceManager.GetString("esig_iconfirm_tryagin", resourceCulture);
            }
        }
        
        internal static string esig_idcardaddress {
            get {
                return ResourceManager.GetString("esig_idcardaddress", resourceCulture);
            }
        }
        
        internal static string esig_idcardaddressinfo {
            get {
                return ResourceManager.GetString("esig_idcardaddressinfo", resourceCulture);
            }
        }
        
        internal static string esig_idcardaddressinfo_details {
            get {
                return ResourceManager.GetString("esig_idcardaddressinfo_details", resourceCulture);
            }
        }
        
        internal static string esig_idcardexpiredate {
            get {
                return ResourceManager.GetString("esig_idcardexpiredate", resourceCulture);
            }
        }
        
        internal static string esig_idcardinfo {
            get {
                return ResourceManager.GetString("esig_idcardinfo", resourceCulture);
            }
        }
        
        internal static string esig_idcardnumber {
            get {
                return ResourceManager.GetString("esig_idcardnumber", resourceCulture);
            }
        }
        
        internal static string esig_idcardverify {
            get {
                return ResourceManager.GetString("esig_idcardverify", resourceCulture);
            }
        }
        
        internal static string esig_income {
            get {
                return ResourceManager.GetString("esig_income", resourceCulture);
            }
        }
        
        internal static string esig_incomesource {
            get {
                return ResourceManager.GetString("esig_incomesource", resourceCulture);
            }
        }
        
        internal static string esig_installmentpermonth {
            get {
                return ResourceManager.GetString("esig_installmentpermonth", resourceCulture);
            }
        }
        
        internal static string esig_interestrate {
            get {
                return ResourceManager.GetString("esig_interestrate", resourceCulture);
            }
        }
        
        internal static string esig_laser_placeholder {
            get {
                return ResourceManager.GetString("esig_laser_placeholder", resourceCulture);
            }
        }
        
        internal static string esig_loaninfo {
            get {
                return ResourceManager.GetString("esig_loaninfo", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_bullet {
            get {
                return ResourceManager.GetString("esig_loanpayment_bullet", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details1 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details1", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details2 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details2", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details3_1 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details3_1", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details3_2 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details3_2", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details3_3 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details3_3", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details3_4 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details3_4", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details3_5 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details3_5", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details4 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details4", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details5_2 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details5_2", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details5_3 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details5_3", resourceCulture);
            }
        }
        
        internal static string esig_loanpayment_details5_4 {
            get {
                return ResourceManager.GetString("esig_loanpayment_details5_4", resourceCulture);
            }
        }
        
        internal static string esig_mailingaddress {
            get {
                return ResourceManager.GetString("esig_mailingaddress", resourceCulture);
            }
        }
        
        internal static string esig_message_errorcode_m0788 {
            get {
                return ResourceManager.GetString("esig_message_errorcode_m0788", resourceCulture);
            }
        }
        
        internal static string esig_minimum_income {
            get {
                return ResourceManager.GetString("esig_minimum_income", resourceCulture);
            }
        }
        
        internal static string esig_missingdataovertime {
            get {
                return ResourceManager.GetString("esig_missingdataovertime", resourceCulture);
            }
        }
        
        internal static string esig_msg_errorcode_otplock {
            get {
                return ResourceManager.GetString("esig_msg_errorcode_otplock", resourceCulture);
            }
        }
        
        internal static string esig_nationaldigitalid_part3 {
            get {
                return ResourceManager.GetString("esig_nationaldigitalid_part3", resourceCulture);
            }
        }
        
        internal static string esig_nationaldigitalid_part4 {
            get {
                return ResourceManager.GetString("esig_nationaldigitalid_part4", resourceCulture);
            }
        }
        
        internal static string esig_nationaldigitalid_part5 {
            get {
                return ResourceManager.GetString("esig_nationaldigitalid_part5", resourceCulture);
            }
        }
        
        internal static string esig_nationaldigitalid_part6 {
            get {
                return ResourceManager.GetString("esig_nationaldigitalid_part6", resourceCulture);
            }
        }
        
        internal static string esig_nationalityisnotpass {
            get {
                return ResourceManager.GetString("esig_nationalityisnotpass", resourceCulture);
            }
        }
        
        internal static string esig_ndid_identify_error {
            get {
                return ResourceManager.GetString("esig_ndid_identify_error", resourceCulture);
            }
        }
        
        internal static string esig_ndidv5_ByServicePoint_Method {
            get {
                return ResourceManager.GetString("esig_ndidv5_ByServicePoint_Method", resourceCulture);
            }
        }
        
        internal static string esig_ndidv5_ByServicePoint_Step1 {
            get {
                return ResourceManager.GetString("esig_ndidv5_ByServicePoint_Step1", resourceCulture);
            }
        }
        
        internal static string esig_ndidv5_ByServicePoint_Step2 {
            get {
                return ResourceManager.GetString("esig_ndidv5_ByServicePoint_Step2", resourceCulture);
            }
        }
        
        internal static string esig_ndidv5_ByServicePoint_Step3 {
            get {
                return ResourceManager.GetString("esig_ndidv5_ByServicePoint_Step3", resourceCulture);
            }
        }
        
        internal static string esig_ndidv5_ByServicePoint_TitleText {
            get {
                return ResourceManager.GetString("esig_ndidv5_ByServicePoint_TitleText", resourceCulture);
            }
        }
        
        internal static string esig_needtorestart {
            get {
                return ResourceManager.GetString("esig_needtorestart", resourceCulture);
            }
        }
        
        internal static string esig_needtorestartdetails {
            get {
                return ResourceManager.GetString("esig_needtorestartdetails", resourceCulture);
            }
        }
        
        internal static string esig_new_cannotread_ocr {
            get {
                return ResourceManager.GetString("esig_new_cannotread_ocr", resourceCulture);
            }
        }
        
        internal static string esig_new_confirmapplyloan_text2 {
            get {
                return ResourceManager.GetString("esig_new_confirmapplyloan_text2", resourceCulture);
            }
        }
        
        internal static string esig_new_confirmsetuppin_subtitle {
            get {
                return ResourceManager.GetString("esig_new_confirmsetuppin_subtitle", resourceCulture);
            }
        }
        
        internal static string esig_new_enter_mobileno_txt_subtitle {
            get {
                return ResourceManager.GetString("esig_new_enter_mobileno_txt_subtitle", resourceCulture);
            }
        }
        
        internal static string esig_new_enter_mobileno_txt_subtitle_draft {
            get {
                return ResourceManager.GetString("esig_new_enter_mobileno_txt_subtitle_draft", resourceCulture);
            }
        }
        
        internal static string esig_new_enter_mobileno_txt_title {
            get {
                return ResourceManager.GetString("esig_new_enter_mobileno_txt_title", resourceCulture);
            }
        }
        
        internal static string esig_new_enter_mobileno_txt_title_draft {
            get {
                return ResourceManager.GetString("esig_new_enter_mobileno_txt_title_draft", resourceCulture);
            }
        }
        
        internal static string esig_new_netincome {
            get {
                return ResourceManager.GetString("esig_new_netincome", resourceCulture);
            }
        }
        
        internal static string esig_new_owner {
            get {
                return ResourceManager.GetString("esig_new_owner", resourceCulture);
            }
        }
        
        internal static string esig_new_result_message_saved_receipt {
            get {
                return ResourceManager.GetString("esig_new_result_message_saved_receipt", resourceCulture);
            }
        }
        
        internal static string esig_new_salary {
            get {
                return ResourceManager.GetString("esig_new_salary", resourceCulture);
            }
        }
        
        internal static string esig_officeaddress {
            get {
                return ResourceManager.GetString("esig_officeaddress", resourceCulture);
            }
        }
        
        internal static string esig_otherincome {
            get {
                return ResourceManager.GetString("esig_otherincome", resourceCulture);
            }
        }
        
        internal static string esig_paymentduedate {
            get {
                return ResourceManager.GetString("esig_paymentduedate", resourceCulture);
            }
        }
        
        internal static string esig_pleaseselect_duedate {
            get {
                return ResourceManager.GetString("esig_pleaseselect_duedate", resourceCulture);
            }
        }
        
        internal static string esig_qualificationsdonotmeetcondition {
            get {
                return ResourceManager.GetString("esig_qualificationsdonotmeetcondition", resourceCulture);
            }
        }
        
        internal static string esig_remark_precalculate_sa {
            get {
                return ResourceManager.GetString("esig_remark_precalculate_sa", resourceCulture);
            }
        }
        
        internal static string esig_remark_precalculate_se {
            get {
                return ResourceManager.GetString("esig_remark_precalculate_se", resourceCulture);
            }
        }
        
        internal static string esig_request_document_note {
            get {
                return ResourceManager.GetString("esig_request_document_note", resourceCulture);
            }
        }
        
        internal static string esig_restart {
            get {
                return ResourceManager.GetString("esig_restart", resourceCulture);
            }
        }
        
        internal static string esig_revenue {
            get {
                return ResourceManager.GetString("esig_revenue", resourceCulture);
            }
        }
        
        internal static string esig_sa_thankyou_btn_home {
            get {
                return ResourceManager.GetString("esig_sa_thankyou_btn_home", resourceCulture);
            }
        }
        
        internal static string esig_sa_thankyou_ncb_rejected_btn_home {
            get {
                return ResourceManager.GetString("esig_sa_thankyou_ncb_rejected_btn_home", resourceCulture);
            }
        }
        
        internal static string esig_sa_thankyou_notpass_btn_home {
            get {
                return ResourceManager.GetString("esig_sa_thankyou_notpass_btn_home", resourceCulture);
            }
        }
        
        internal static string esig_sharingconsent_details_part1 {
            get {
                return ResourceManager.GetString("esig_sharingconsent_details_part1", resourceCulture);
            }
        }
        
        internal static string esig_sharingconsent_details_part2 {
            get {
                return ResourceManager.GetString("esig_sharingconsent_details_part2", resourceCulture);
            }
        }
        
        internal static string esig_systemerror_title_m0507 {
            get {
                return ResourceManager.GetString("esig_systemerror_title_m0507", resourceCulture);
            }
        }
        
        internal static string esig_systemonprocessing {
            get {
                return ResourceManager.GetString("esig_systemonprocessing", resourceCulture);
            }
        }
        
        internal static string esig_title_errorcode_m0596 {
            get {
                return ResourceManager.GetString("esig_title_errorcode_m0596", resourceCulture);
            }
        }
        
        internal static string esig_title_errorcode_m0597 {
            get {
                return ResourceManager.GetString("esig_title_errorcode_m0597", resourceCulture);
            }
        }
        
        internal static string esig_title_errorcode_m0598 {
            get {
                return ResourceManager.GetString("esig_title_errorcode_m0598", resourceCulture);
            }
        }
        
        internal static string esig_title_errorcode_m0602 {
            get {
                return ResourceManager.GetString("esig_title_errorcode_m0602", resourceCulture);
            }
        }
        
        internal static string esig_title_errorcode_m0630 {
            get {
                return ResourceManager.GetString("esig_title_errorcode_m0630", resourceCulture);
            }
        }
        
        internal static string esig_title_errorcode_m0790 {
            get {
                return ResourceManager.GetString("esig_title_errorcode_m0790", resourceCulture);
            }
        }
        
        internal static string esig_title_errorcode_m9987 {
            get {
                return ResourceManager.GetString("esig_title_errorcode_m9987", resourceCulture);
            }
        }
        
        internal static string esig_title_errorcode_otplock {
            get {
                return ResourceManager.GetString("esig_title_errorcode_otplock", resourceCulture);
            }
        }
        
        internal static string esig_upload_document_next_btn {
            get {
                return ResourceManager.GetString("esig_upload_document_next_btn", resourceCulture);
            }
        }
        
        internal static string esig_upload_document_titlebar {
            get {
                return ResourceManager.GetString("esig_upload_document_titlebar", resourceCulture);
            }
        }
        
        internal static string exiting_scanidcard_subtitle {
            get {
                return ResourceManager.GetString("exiting_scanidcard_subtitle", resourceCulture);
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
        
        internal static string homebutton {
            get {
                return ResourceManager.GetString("homebutton", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message10 {
            get {
                return ResourceManager.GetString("ifin_alert_message10", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message11 {
            get {
                return ResourceManager.GetString("ifin_alert_message11", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message12 {
            get {
                return ResourceManager.GetString("ifin_alert_message12", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message13 {
            get {
                return ResourceManager.GetString("ifin_alert_message13", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message14 {
            get {
                return ResourceManager.GetString("ifin_alert_message14", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message15 {
            get {
                return ResourceManager.GetString("ifin_alert_message15", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message16 {
            get {
                return ResourceManager.GetString("ifin_alert_message16", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message17 {
            get {
                return ResourceManager.GetString("ifin_alert_message17", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message18 {
            get {
                return ResourceManager.GetString("ifin_alert_message18", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message19 {
            get {
                return ResourceManager.GetString("ifin_alert_message19", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message20 {
            get {
                return ResourceManager.GetString("ifin_alert_message20", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message22 {
            get {
                return ResourceManager.GetString("ifin_alert_message22", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message23 {
            get {
                return ResourceManager.GetString("ifin_alert_message23", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message24 {
            get {
                return ResourceManager.GetString("ifin_alert_message24", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message25 {
            get {
                return ResourceManager.GetString("ifin_alert_message25", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message3 {
            get {
                return ResourceManager.GetString("ifin_alert_message3", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message4 {
            get {
                return ResourceManager.GetString("ifin_alert_message4", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message5 {
            get {
                return ResourceManager.GetString("ifin_alert_message5", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message6 {
            get {
                return ResourceManager.GetString("ifin_alert_message6", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message7 {
            get {
                return ResourceManager.GetString("ifin_alert_message7", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message8 {
            get {
                return ResourceManager.GetString("ifin_alert_message8", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message9 {
            get {
                return ResourceManager.GetString("ifin_alert_message9", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message_fullfill {
            get {
                return ResourceManager.GetString("ifin_alert_message_fullfill", resourceCulture);
            }
        }
        
        internal static string ifin_alert_message_ok {
            get {
                return ResourceManager.GetString("ifin_alert_message_ok", resourceCulture);
            }
        }
        
        internal static string ifin_alertcancel {
            get {
                return ResourceManager.GetString("ifin_alertcancel", resourceCulture);
            }
        }
        
        internal static string ifin_app_sign_back2lang {
            get {
                return ResourceManager.GetString("ifin_app_sign_back2lang", resourceCulture);
            }
        }
        
        internal static string ifin_app_sign_ploan_result_title_failed {
            get {
                return ResourceManager.GetString("ifin_app_sign_ploan_result_title_failed", resourceCulture);
            }
        }
        
        internal static string ifin_app_sign_ploan_scan_barcode_instruction {
            get {
                return ResourceManager.GetString("ifin_app_sign_ploan_scan_barcode_instruction", resourceCulture);
            }
        }
        
        internal static string ifin_app_sign_ploan_scan_barcode_not_match {
            get {
                return ResourceManager.GetString("ifin_app_sign_ploan_scan_barcode_not_match", resourceCulture);
            }
        }
        
        internal static string ifin_app_sign_ploan_step1_button {
            get {
                return ResourceManager.GetString("ifin_app_sign_ploan_step1_button", resourceCulture);
            }
        }
        
        internal static string ifin_app_sign_ploan_step2_button {
            get {
                return ResourceManager.GetString("ifin_app_sign_ploan_step2_button", resourceCulture);
            }
        }
        
        internal static string ifin_app_sign_ploan_step3_button {
            get {
                return ResourceManager.GetString("ifin_app_sign_ploan_step3_button", resourceCulture);
            }
        }
        
        internal static string ifin_app_sign_ploan_step4_button {
            get {
                return ResourceManager.GetString("ifin_app_sign_ploan_step4_button", resourceCulture);
            }
        }
        
        internal static string ifin_app_sign_title_register_loan_status_request_sign_step {
            get {
                return ResourceManager.GetString("ifin_app_sign_title_register_loan_status_request_sign_step", resourceCulture);
            }
        }
        
        internal static string ifin_calculation2_callback {
            get {
                return ResourceManager.GetString("ifin_calculation2_callback", resourceCulture);
            }
        }
        
        internal static string ifin_calculation2_success1 {
            get {
                return ResourceManager.GetString("ifin_calculation2_success1", resourceCulture);
            }
        }
        
        internal static string ifin_calculation2_success2 {
            get {
                return ResourceManager.GetString("ifin_calculation2_success2", resourceCulture);
            }
        }
        
        internal static string ifin_canceltext {
            get {
                return ResourceManager.GetString("ifin_canceltext", resourceCulture);
            }
        }
        
        internal static string ifin_droplead_success1 {
            get {
                return ResourceManager.GetString("ifin_droplead_success1", resourceCulture);
            }
        }
        
        internal static string ifin_job_catagory_employee {
            get {
                return ResourceManager.GetString("ifin_job_catagory_employee", resourceCulture);
            }
        }
        
        internal static string ifin_job_catagory_owner {
            get {
                return ResourceManager.GetString("ifin_job_catagory_owner", resourceCulture);
            }
        }
        
        internal static string ifin_laser_success1 {
            get {
                return ResourceManager.GetString("ifin_laser_success1", resourceCulture);
            }
        }
        
        internal static string ifin_laser_success2 {
            get {
                return ResourceManager.GetString("ifin_laser_success2", resourceCulture);
            }
        }
        
        internal static string ifin_laser_success3 {
            get {
                return ResourceManager.GetString("ifin_laser_success3", resourceCulture);
            }
        }
        
        internal static string ifin_photo_document_menu_item_popup_maxno_btn_ok {
            get {
                return ResourceManager.GetString("ifin_photo_document_menu_item_popup_maxno_btn_ok", resourceCulture);
            }
        }
        
        internal static string ifin_photo_document_menu_item_popup_maxno_message {
            get {
                return ResourceManager.GetString("ifin_photo_document_menu_item_popup_maxno_message", resourceCulture);
            }
        }
        
        internal static string ifin_photo_document_menu_item_popup_maxno_title {
            get {
                return ResourceManager.GetString("ifin_photo_document_menu_item_popup_maxno_title", resourceCulture);
            }
        }
        
        internal static string ifin_request_document_btn {
            get {
                return ResourceManager.GetString("ifin_request_document_btn", resourceCulture);
            }
        }
        
        internal static string ifin_request_document_msg {
            get {
                return ResourceManager.GetString("ifin_request_document_msg", resourceCulture);
            }
        }
        
        internal static string ifin_request_document_note {
            get {
                return ResourceManager.GetString("ifin_request_document_note", resourceCulture);
            }
        }
        
        internal static string ifin_request_document_note_new {
            get {
                return ResourceManager.GetString("ifin_request_document_note_new", resourceCulture);
            }
        }
        
        internal static string ifin_request_document_title {
            get {
                return ResourceManager.GetString("ifin_request_document_title", resourceCulture);
            }
        }
        
        internal static string ifinaccount_checkactive_message {
            get {
                return ResourceManager.GetString("ifinaccount_checkactive_message", resourceCulture);
            }
        }
        
        internal static string ifinaccount_checkactive_title {
            get {
                return ResourceManager.GetString("ifinaccount_checkactive_title", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_disclosure_accept {
            get {
                return ResourceManager.GetString("ifinconfirminformation_disclosure_accept", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_disclosure_message {
            get {
                return ResourceManager.GetString("ifinconfirminformation_disclosure_message", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_disclosure_title {
            get {
                return ResourceManager.GetString("ifinconfirminformation_disclosure_title", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_interest {
            get {
                return ResourceManager.GetString("ifinconfirminformation_interest", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_interest_rate_accept_text {
            get {
                return ResourceManager.GetString("ifinconfirminformation_interest_rate_accept_text", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_limit {
            get {
                return ResourceManager.GetString("ifinconfirminformation_limit", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_patment_auto {
            get {
                return ResourceManager.GetString("ifinconfirminformation_patment_auto", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_patment_manual {
            get {
                return ResourceManager.GetString("ifinconfirminformation_patment_manual", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_regis_confirm_button {
            get {
                return ResourceManager.GetString("ifinconfirminformation_regis_confirm_button", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_repayment_period {
            get {
                return ResourceManager.GetString("ifinconfirminformation_repayment_period", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_replayment_method {
            get {
                return ResourceManager.GetString("ifinconfirminformation_replayment_method", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_termandcon1_title {
            get {
                return ResourceManager.GetString("ifinconfirminformation_termandcon1_title", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_termandcon2_title {
            get {
                return ResourceManager.GetString("ifinconfirminformation_termandcon2_title", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_termandcon3_title {
            get {
                return ResourceManager.GetString("ifinconfirminformation_termandcon3_title", resourceCulture);
            }
        }
        
        internal static string ifinconfirminformation_termandcon4_title {
            get {
                return ResourceManager.GetString("ifinconfirminformation_termandcon4_title", resourceCulture);
            }
        }
        
        internal static string ifinconfirmncb_date_of_birth {
            get {
                return ResourceManager.GetString("ifinconfirmncb_date_of_birth", resourceCulture);
            }
        }
        
        internal static string ifinconfirmncb_full_name {
            get {
                return ResourceManager.GetString("ifinconfirmncb_full_name", resourceCulture);
            }
        }
        
        internal static string ifincurrency_baht_text {
            get {
                return ResourceManager.GetString("ifincurrency_baht_text", resourceCulture);
            }
        }
        
        internal static string ifinfullfill1_higheducation {
            get {
                return ResourceManager.GetString("ifinfullfill1_higheducation", resourceCulture);
            }
        }
        
        internal static string ifinfullfill1_status {
            get {
                return ResourceManager.GetString("ifinfullfill1_status", resourceCulture);
            }
        }
        
        internal static string ifinfullfill2_currentaddress {
            get {
                return ResourceManager.GetString("ifinfullfill2_currentaddress", resourceCulture);
            }
        }
        
        internal static string ifinfullfill2_officeaddress {
            get {
                return ResourceManager.GetString("ifinfullfill2_officeaddress", resourceCulture);
            }
        }
        
        internal static string ifinfullfill3_hint_income_source {
            get {
                return ResourceManager.GetString("ifinfullfill3_hint_income_source", resourceCulture);
            }
        }
        
        internal static string ifinincome_part1 {
            get {
                return ResourceManager.GetString("ifinincome_part1", resourceCulture);
            }
        }
        
        internal static string ifinincome_part2 {
            get {
                return ResourceManager.GetString("ifinincome_part2", resourceCulture);
            }
        }
        
        internal static string ifinloancalculate2_interest2_text {
            get {
                return ResourceManager.GetString("ifinloancalculate2_interest2_text", resourceCulture);
            }
        }
        
        internal static string ifinloancalculate2_interest_text {
            get {
                return ResourceManager.GetString("ifinloancalculate2_interest_text", resourceCulture);
            }
        }
        
        internal static string ifinloancalculatebutton {
            get {
                return ResourceManager.GetString("ifinloancalculatebutton", resourceCulture);
            }
        }
        
        internal static string ifinncbconfirm_otp_lock_title {
            get {
                return ResourceManager.GetString("ifinncbconfirm_otp_lock_title", resourceCulture);
            }
        }
        
        internal static string ifinncbconfirm_otplock_message1 {
            get {
                return ResourceManager.GetString("ifinncbconfirm_otplock_message1", resourceCulture);
            }
        }
        
        internal static string ifinncbconfirm_otplock_message2 {
            get {
                return ResourceManager.GetString("ifinncbconfirm_otplock_message2", resourceCulture);
            }
        }
        
        internal static string ifinncbconfirm_otplock_message3 {
            get {
                return ResourceManager.GetString("ifinncbconfirm_otplock_message3", resourceCulture);
            }
        }
        
        internal static string ifinpage_register_text {
            get {
                return ResourceManager.GetString("ifinpage_register_text", resourceCulture);
            }
        }
        
        internal static string ifinpage_registerdraft_text {
            get {
                return ResourceManager.GetString("ifinpage_registerdraft_text", resourceCulture);
            }
        }
        
        internal static string ifinpage_registerstatus_text {
            get {
                return ResourceManager.GetString("ifinpage_registerstatus_text", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage1_confirmprofile_gender {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage1_confirmprofile_gender", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage1_confirmprofile_labelps {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage1_confirmprofile_labelps", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage1_confirmprofile_labelps2 {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage1_confirmprofile_labelps2", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage1_confirmprofile_nationality {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage1_confirmprofile_nationality", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage1_pleaseselect_education {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage1_pleaseselect_education", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage1_pleaseselect_maritalstatus {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage1_pleaseselect_maritalstatus", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage1_pleaseselect_relation {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage1_pleaseselect_relation", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage1_pleaseselect_titlename {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage1_pleaseselect_titlename", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage2_pleaseselect_officestatus {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage2_pleaseselect_officestatus", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_income_owner_source {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_income_owner_source", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_income_source {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_income_source", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_occupation_name {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_occupation_name", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_oldwork_header {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_oldwork_header", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_oldwork_owner_header {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_oldwork_owner_header", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_oldwork_work_owner_time {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_oldwork_work_owner_time", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_oldwork_work_time {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_oldwork_work_time", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_pleaseselect_countryofincome {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_pleaseselect_countryofincome", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_pleaseselect_occupation {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_pleaseselect_occupation", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_pleaseselect_totalloan {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_pleaseselect_totalloan", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_work_header {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_work_header", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage3_work_owner_header {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage3_work_owner_header", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage4_pleaseselect_duedate {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage4_pleaseselect_duedate", resourceCulture);
            }
        }
        
        internal static string ifinpersonalinfopage5_bankaccount_bymyself_radio {
            get {
                return ResourceManager.GetString("ifinpersonalinfopage5_bankaccount_bymyself_radio", resourceCulture);
            }
        }
        
        internal static string ifinstatusbar_checkncb_text {
            get {
                return ResourceManager.GetString("ifinstatusbar_checkncb_text", resourceCulture);
            }
        }
        
        internal static string ifinstatusbar_personalinfo_text {
            get {
                return ResourceManager.GetString("ifinstatusbar_personalinfo_text", resourceCulture);
            }
        }
        
        internal static string ifinstatusbar_takephoto_text {
            get {
                return ResourceManager.GetString("ifinstatusbar_takephoto_text", resourceCulture);
            }
        }
        
        internal static string ifinstatusbar_waitforapprove_text {
            get {
                return ResourceManager.GetString("ifinstatusbar_waitforapprove_text", resourceCulture);
            }
        }
        
        internal static string ifinsuccespage_waiting_title {
            get {
                return ResourceManager.GetString("ifinsuccespage_waiting_title", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_applysuccess_title {
            get {
                return ResourceManager.GetString("ifinsuccesspage_applysuccess_title", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_applyunsuccess_title {
            get {
                return ResourceManager.GetString("ifinsuccesspage_applyunsuccess_title", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_droplead_text {
            get {
                return ResourceManager.GetString("ifinsuccesspage_droplead_text", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_incorrectinfo_title {
            get {
                return ResourceManager.GetString("ifinsuccesspage_incorrectinfo_title", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_ncb_droplead_applysuccess_title {
            get {
                return ResourceManager.GetString("ifinsuccesspage_ncb_droplead_applysuccess_title", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_resubmit_message {
            get {
                return ResourceManager.GetString("ifinsuccesspage_resubmit_message", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_resubmit_title {
            get {
                return ResourceManager.GetString("ifinsuccesspage_resubmit_title", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_submitapp_message1 {
            get {
                return ResourceManager.GetString("ifinsuccesspage_submitapp_message1", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_submitapp_message2 {
            get {
                return ResourceManager.GetString("ifinsuccesspage_submitapp_message2", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_submitapp_message3 {
            get {
                return ResourceManager.GetString("ifinsuccesspage_submitapp_message3", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_submitapp_message4 {
            get {
                return ResourceManager.GetString("ifinsuccesspage_submitapp_message4", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_submitapp_title {
            get {
                return ResourceManager.GetString("ifinsuccesspage_submitapp_title", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_systemerror_message {
            get {
                return ResourceManager.GetString("ifinsuccesspage_systemerror_message", resourceCulture);
            }
        }
        
        internal static string ifinsuccesspage_systemerror_title {
            get {
                return ResourceManager.GetString("ifinsuccesspage_systemerror_title", resourceCulture);
            }
        }
        
        internal static string ifintakephotodoclist_headtitle {
            get {
                return ResourceManager.GetString("ifintakephotodoclist_headtitle", resourceCulture);
            }
        }
        
        internal static string ifintakephotoimagelist_photo_counter_text {
            get {
                return ResourceManager.GetString("ifintakephotoimagelist_photo_counter_text", resourceCulture);
            }
        }
        
        internal static string ifintakephotoimagelist_photo_sequence {
            get {
                return ResourceManager.GetString("ifintakephotoimagelist_photo_sequence", resourceCulture);
            }
        }
        
        internal static string ifintakephotointro_good_photo_detail_text {
            get {
                return ResourceManager.GetString("ifintakephotointro_good_photo_detail_text", resourceCulture);
            }
        }
        
        internal static string ifintakephotointro_no_expire_text {
            get {
                return ResourceManager.GetString("ifintakephotointro_no_expire_text", resourceCulture);
            }
        }
        
        internal static string ifintakephotosave_document_counter_text {
            get {
                return ResourceManager.GetString("ifintakephotosave_document_counter_text", resourceCulture);
            }
        }
        
        internal static string ifinunlock {
            get {
                return ResourceManager.GetString("ifinunlock", resourceCulture);
            }
        }
        
        internal static string nationallityhomebutton {
            get {
                return ResourceManager.GetString("nationallityhomebutton", resourceCulture);
            }
        }
        
        internal static string new_esig_moneytransferbusniess {
            get {
                return ResourceManager.GetString("new_esig_moneytransferbusniess", resourceCulture);
            }
        }
        
        internal static string nextbutton {
            get {
                return ResourceManager.GetString("nextbutton", resourceCulture);
            }
        }
        
        internal static string ok {
            get {
                return ResourceManager.GetString("ok", resourceCulture);
            }
        }
        
        internal static string system_temporarily_closed {
            get {
                return ResourceManager.GetString("system_temporarily_closed", resourceCulture);
            }
        }
        
        internal static string text_ncb_warning {
            get {
                return ResourceManager.GetString("text_ncb_warning", resourceCulture);
            }
        }
        
        internal static string titleincorrectpinoverlimit {
            get {
                return ResourceManager.GetString("titleincorrectpinoverlimit", resourceCulture);
            }
        }
        
        internal static string txt_attention {
            get {
                return ResourceManager.GetString("txt_attention", resourceCulture);
            }
        }
        
        internal static string txtaddselect_addressstatus {
            get {
                return ResourceManager.GetString("txtaddselect_addressstatus", resourceCulture);
            }
        }
        
        internal static string txtaddselect_deduct_money_account {
            get {
                return ResourceManager.GetString("txtaddselect_deduct_money_account", resourceCulture);
            }
        }
        
        internal static string txtaddselect_occupation_type {
            get {
                return ResourceManager.GetString("txtaddselect_occupation_type", resourceCulture);
            }
        }
        
        internal static string txtaddselect_receive_money_account {
            get {
                return ResourceManager.GetString("txtaddselect_receive_money_account", resourceCulture);
            }
        }
    }
}
