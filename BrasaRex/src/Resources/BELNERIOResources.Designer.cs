namespace BrasaRex.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BELNERIOResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BELNERIOResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.BELNERIOResources", typeof(BELNERIOResources).GetTypeInfo().Assembly);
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

        internal static string belnerio_amount_due_after_discount {
            get {
                return ResourceManager.GetString("belnerio_amount_due_after_discount", resourceCulture);
            }
        }

        internal static string belnerio_as_of {
            get {
                return ResourceManager.GetString("belnerio_as_of", resourceCulture);
            }
        }

        internal static string belnerio_auto_finance {
            get {
                return ResourceManager.GetString("belnerio_auto_finance", resourceCulture);
            }
        }

        internal static string belnerio_auto_finance_detail {
            get {
                return ResourceManager.GetString("belnerio_auto_finance_detail", resourceCulture);
            }
        }

        internal static string belnerio_auto_loan {
            get {
                return ResourceManager.GetString("belnerio_auto_loan", resourceCulture);
            }
        }

        internal static string belnerio_autoloan_on_statement_page {
            get {
                return ResourceManager.GetString("belnerio_autoloan_on_statement_page", resourceCulture);
            }
        }

        internal static string belnerio_bank_fee {
            get {
                return ResourceManager.GetString("belnerio_bank_fee", resourceCulture);
            }
        }

        internal static string belnerio_bf_outstanding_balance {
            get {
                return ResourceManager.GetString("belnerio_bf_outstanding_balance", resourceCulture);
            }
        }

        internal static string belnerio_billing_statement_detail {
            get {
                return ResourceManager.GetString("belnerio_billing_statement_detail", resourceCulture);
            }
        }

        internal static string belnerio_car_brand {
            get {
                return ResourceManager.GetString("belnerio_car_brand", resourceCulture);
            }
        }

        internal static string belnerio_car_license {
            get {
                return ResourceManager.GetString("belnerio_car_license", resourceCulture);
            }
        }

        internal static string belnerio_cheque_return_fee {
            get {
                return ResourceManager.GetString("belnerio_cheque_return_fee", resourceCulture);
            }
        }

        internal static string belnerio_citizen_id {
            get {
                return ResourceManager.GetString("belnerio_citizen_id", resourceCulture);
            }
        }

        internal static string belnerio_closing_balance {
            get {
                return ResourceManager.GetString("belnerio_closing_balance", resourceCulture);
            }
        }

        internal static string belnerio_collection_fee_2_al {
            get {
                return ResourceManager.GetString("belnerio_collection_fee_2_al", resourceCulture);
            }
        }

        internal static string belnerio_collection_fee_2_closing {
            get {
                return ResourceManager.GetString("belnerio_collection_fee_2_closing", resourceCulture);
            }
        }

        internal static string belnerio_collection_fee_2_hp {
            get {
                return ResourceManager.GetString("belnerio_collection_fee_2_hp", resourceCulture);
            }
        }

        internal static string belnerio_collection_fee_2_mc {
            get {
                return ResourceManager.GetString("belnerio_collection_fee_2_mc", resourceCulture);
            }
        }

        internal static string belnerio_customer_payment_detail {
            get {
                return ResourceManager.GetString("belnerio_customer_payment_detail", resourceCulture);
            }
        }

        internal static string belnerio_date_of_payment {
            get {
                return ResourceManager.GetString("belnerio_date_of_payment", resourceCulture);
            }
        }

        internal static string belnerio_discount {
            get {
                return ResourceManager.GetString("belnerio_discount", resourceCulture);
            }
        }

        internal static string belnerio_due_date {
            get {
                return ResourceManager.GetString("belnerio_due_date", resourceCulture);
            }
        }

        internal static string belnerio_due_of_payment {
            get {
                return ResourceManager.GetString("belnerio_due_of_payment", resourceCulture);
            }
        }

        internal static string belnerio_installment_amount_of_2_al {
            get {
                return ResourceManager.GetString("belnerio_installment_amount_of_2_al", resourceCulture);
            }
        }

        internal static string belnerio_installment_amount_of_2_hp {
            get {
                return ResourceManager.GetString("belnerio_installment_amount_of_2_hp", resourceCulture);
            }
        }

        internal static string belnerio_installment_amount_of_2_mc {
            get {
                return ResourceManager.GetString("belnerio_installment_amount_of_2_mc", resourceCulture);
            }
        }

        internal static string belnerio_issuing_date {
            get {
                return ResourceManager.GetString("belnerio_issuing_date", resourceCulture);
            }
        }

        internal static string belnerio_dalviro_auto {
            get {
                return ResourceManager.GetString("belnerio_dalviro_auto", resourceCulture);
            }
        }

        internal static string belnerio_late_payment_fee {
            get {
                return ResourceManager.GetString("belnerio_late_payment_fee", resourceCulture);
            }
        }

        internal static string belnerio_other_collection_fee_2_al {
            get {
                return ResourceManager.GetString("belnerio_other_collection_fee_2_al", resourceCulture);
            }
        }

        internal static string belnerio_other_collection_fee_2_hp {
            get {
                return ResourceManager.GetString("belnerio_other_collection_fee_2_hp", resourceCulture);
            }
        }

        internal static string belnerio_other_collection_fee_2_mc {
            get {
                return ResourceManager.GetString("belnerio_other_collection_fee_2_mc", resourceCulture);
            }
        }

        internal static string belnerio_others_panalty {
            get {
                return ResourceManager.GetString("belnerio_others_panalty", resourceCulture);
            }
        }

        internal static string belnerio_outstanding_balance {
            get {
                return ResourceManager.GetString("belnerio_outstanding_balance", resourceCulture);
            }
        }

        internal static string belnerio_outstanding_balance_head {
            get {
                return ResourceManager.GetString("belnerio_outstanding_balance_head", resourceCulture);
            }
        }

        internal static string belnerio_outstanding_installment {
            get {
                return ResourceManager.GetString("belnerio_outstanding_installment", resourceCulture);
            }
        }

        internal static string belnerio_overdue_balance_2_al {
            get {
                return ResourceManager.GetString("belnerio_overdue_balance_2_al", resourceCulture);
            }
        }

        internal static string belnerio_overdue_balance_2_hp {
            get {
                return ResourceManager.GetString("belnerio_overdue_balance_2_hp", resourceCulture);
            }
        }

        internal static string belnerio_overdue_balance_2_mc {
            get {
                return ResourceManager.GetString("belnerio_overdue_balance_2_mc", resourceCulture);
            }
        }

        internal static string belnerio_overdue_period {
            get {
                return ResourceManager.GetString("belnerio_overdue_period", resourceCulture);
            }
        }

        internal static string belnerio_paid_installments {
            get {
                return ResourceManager.GetString("belnerio_paid_installments", resourceCulture);
            }
        }

        internal static string belnerio_payment {
            get {
                return ResourceManager.GetString("belnerio_payment", resourceCulture);
            }
        }

        internal static string belnerio_period {
            get {
                return ResourceManager.GetString("belnerio_period", resourceCulture);
            }
        }

        internal static string belnerio_ppi {
            get {
                return ResourceManager.GetString("belnerio_ppi", resourceCulture);
            }
        }

        internal static string belnerio_ppi_premium {
            get {
                return ResourceManager.GetString("belnerio_ppi_premium", resourceCulture);
            }
        }

        internal static string belnerio_prepayment_fee {
            get {
                return ResourceManager.GetString("belnerio_prepayment_fee", resourceCulture);
            }
        }

        internal static string belnerio_previous_payment {
            get {
                return ResourceManager.GetString("belnerio_previous_payment", resourceCulture);
            }
        }

        internal static string belnerio_remaining {
            get {
                return ResourceManager.GetString("belnerio_remaining", resourceCulture);
            }
        }

        internal static string belnerio_remaining_installment_amount {
            get {
                return ResourceManager.GetString("belnerio_remaining_installment_amount", resourceCulture);
            }
        }

        internal static string belnerio_remaining_installments {
            get {
                return ResourceManager.GetString("belnerio_remaining_installments", resourceCulture);
            }
        }

        internal static string belnerio_repossession_fee_2_al {
            get {
                return ResourceManager.GetString("belnerio_repossession_fee_2_al", resourceCulture);
            }
        }

        internal static string belnerio_repossession_fee_2_hp {
            get {
                return ResourceManager.GetString("belnerio_repossession_fee_2_hp", resourceCulture);
            }
        }

        internal static string belnerio_repossession_fee_2_mc {
            get {
                return ResourceManager.GetString("belnerio_repossession_fee_2_mc", resourceCulture);
            }
        }

        internal static string belnerio_tax_expiry_date {
            get {
                return ResourceManager.GetString("belnerio_tax_expiry_date", resourceCulture);
            }
        }

        internal static string belnerio_total_amount_due_2_al {
            get {
                return ResourceManager.GetString("belnerio_total_amount_due_2_al", resourceCulture);
            }
        }

        internal static string belnerio_total_amount_due_2_hp {
            get {
                return ResourceManager.GetString("belnerio_total_amount_due_2_hp", resourceCulture);
            }
        }

        internal static string belnerio_total_amount_due_2_mc {
            get {
                return ResourceManager.GetString("belnerio_total_amount_due_2_mc", resourceCulture);
            }
        }

        internal static string belnerio_unsuccessful_debit_charge {
            get {
                return ResourceManager.GetString("belnerio_unsuccessful_debit_charge", resourceCulture);
            }
        }

        internal static string belnerio_vehicle_detail {
            get {
                return ResourceManager.GetString("belnerio_vehicle_detail", resourceCulture);
            }
        }

        internal static string belnerio_vehicle_detail_remark_head {
            get {
                return ResourceManager.GetString("belnerio_vehicle_detail_remark_head", resourceCulture);
            }
        }

        internal static string belnerio_vehicle_detail_remark_ka {
            get {
                return ResourceManager.GetString("belnerio_vehicle_detail_remark_ka", resourceCulture);
            }
        }

        internal static string belnerio_vehicle_detail_remark_ay {
            get {
                return ResourceManager.GetString("belnerio_vehicle_detail_remark_ay", resourceCulture);
            }
        }
    }
}
