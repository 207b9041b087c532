/*
 * A Xamarin.Forms grid row that shows one car loan's brand, licence plate, outstanding installment
 * and tax expiry date, and raises Clicked when the row is tapped. Data comes in through bindable
 * properties: either the individual ones (CarBrand, OutstandingInstallment, CarLicense,
 * TaxExpireDate), or AutoLoan, whose change handler copies its fields into those individual
 * properties. InstallmentString and TaxExpireDateString are plain properties holding display text
 * built in the change handlers, with "-" standing in for a missing value. They call
 * OnPropertyChanged, so XAML bound to them refreshes.
 */
using System;
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.BELNERIO
{
    public partial class BELNERIOStatementRow : Grid
    {
        /// <summary>
        /// Binds one way and defaults to an empty string. Assigning the default again does not run
        /// OnCarBrandChanged.
        /// </summary>
        public static readonly BindableProperty CarBrandProperty = BindableProperty.Create(
                         propertyName: "CarBrand",
                         returnType: typeof(string),
                         declaringType: typeof(BELNERIOStatementRow),
                         defaultValue: "",
                         defaultBindingMode: BindingMode.OneWay,
                         propertyChanged: OnCarBrandChanged);

        /// <summary>
        /// Defaults to null. Until a value is set, its change handler has not run, so
        /// InstallmentString stays null rather than "-".
        /// </summary>
        public static readonly BindableProperty OutstandingInstallmentProperty = BindableProperty.Create(
                         propertyName: "OutstandingInstallment",
                         returnType: typeof(decimal?),
                         declaringType: typeof(BELNERIOStatementRow),
                         defaultValue: null,
                         defaultBindingMode: BindingMode.OneWay,
                         propertyChanged: OnOutstandingInstallmentChanged);

        public static readonly BindableProperty CarLicenseProperty = BindableProperty.Create(
                         propertyName: "CarLicense",
                         returnType: typeof(string),
                         declaringType: typeof(BELNERIOStatementRow),
                         defaultValue: "",
                         defaultBindingMode: BindingMode.OneWay,
                         propertyChanged: OnCarLicenseChanged);

        public static readonly BindableProperty TaxExpireDateProperty = BindableProperty.Create(
                         propertyName: "TaxExpireDate",
                         returnType: typeof(DateTime?),
                         declaringType: typeof(BELNERIOStatementRow),
                         defaultValue: null,
                         defaultBindingMode: BindingMode.OneWay,
                         propertyChanged: OnTaxExpireDateChanged);

        /// <summary>
        /// Setting this fills CarBrand, OutstandingInstallment, CarLicense and TaxExpireDate from
        /// the loan, and fills both display strings as well.
        /// </summary>
        public static readonly BindableProperty AutoLoanProperty = BindableProperty.Create(
                         propertyName: "AutoLoan",
                         returnType: typeof(AutoLoanEntity),
                         declaringType: typeof(BELNERIOStatementRow),
                         defaultValue: null,
                         defaultBindingMode: BindingMode.OneWay,
                         propertyChanged: OnAutoLoanChanged);

        public static readonly BindableProperty StatementProperty = BindableProperty.Create(
                         propertyName: "Statement",
                         returnType: typeof(StatementAutoEntity),
                         declaringType: typeof(BELNERIOStatementRow),
                         defaultValue: null,
                         defaultBindingMode: BindingMode.OneWay,
                         propertyChanged: OnStatementChanged);

        /// <summary>
        /// Raised from OnRow_Tapped with this row as sender.
        /// </summary>
        public event EventHandler Clicked;

        public string CarBrand
        {
            get { return (string)GetValue(CarBrandProperty); }
            set { SetValue(CarBrandProperty, value); }
        }

        public decimal? OutstandingInstallment
        {
            get { return (decimal?)GetValue(OutstandingInstallmentProperty); }
            set { SetValue(OutstandingInstallmentProperty, value); }
        }

        public string CarLicense
        {
            get { return (string)GetValue(CarLicenseProperty); }
            set { SetValue(CarLicenseProperty, value); }
        }

        public DateTime? TaxExpireDate
        {
            get { return (DateTime?)GetValue(TaxExpireDateProperty); }
            set { SetValue(TaxExpireDateProperty, value); }
        }

        public AutoLoanEntity AutoLoan
        {
            get { return (AutoLoanEntity)GetValue(AutoLoanProperty); }
            set { SetValue(AutoLoanProperty, value); }
        }

        /// <summary>
        /// Not bindable. Only the change handlers write it, and its setter notifies listeners so
        /// bindings to it update.
        /// </summary>
        private string _taxExpireDateString;
        public string TaxExpireDateString
        {
            get { return _taxExpireDateString; }
            set
            {
                _taxExpireDateString = value;
                OnPropertyChanged(nameof(TaxExpireDateString));
            }
        }

        /// <summary>
        /// Display form of OutstandingInstallment. It holds "-" when the amount is null.
        /// </summary>
        private string _installmentString;
        public string InstallmentString
        {
            get { return _installmentString; }
            set
            {
                _installmentString = value;
                OnPropertyChanged(nameof(InstallmentString));
            }
        }

        public StatementAutoEntity Statement
        {
            get { return (StatementAutoEntity)GetValue(StatementProperty); }
            set { SetValue(StatementProperty, value); }
        }

        private static void OnCarBrandChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Each handler writes the new value back to the property that changed. SetValue with
            // an equal value raises no further change, so this does not recurse.
            var smsCell = bindable as BELNERIOStatementRow;
            // A null value is ignored here, so CarBrand keeps whatever it held.
            if (newvalue != null)
            {
                smsCell.CarBrand = (string)newvalue;
            }
        }

        private static void OnOutstandingInstallmentChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var smsCell = bindable as BELNERIOStatementRow;
            smsCell.OutstandingInstallment = (decimal?)newvalue;
            if (smsCell.OutstandingInstallment.HasValue)
            {
                // The amount is formatted by the ToDisplayAmount extension method.
                smsCell.InstallmentString = smsCell.OutstandingInstallment.Value.ToDisplayAmount();
            }
            else
            {
                smsCell.InstallmentString = "-";
            }
        }

        private static void OnCarLicenseChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var smsCell = bindable as BELNERIOStatementRow;
            if (newvalue != null)
            {
                smsCell.CarLicense = (string)newvalue;
            }
        }

        private static void OnTaxExpireDateChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var smsCell = bindable as BELNERIOStatementRow;
            smsCell.TaxExpireDate = (DateTime?)newvalue;
            // A null date shows "-" and returns before any formatting is attempted.
            if (!smsCell.TaxExpireDate.HasValue)
            {
                smsCell.TaxExpireDateString = "-";
                return;
            }
            // The format gives a two-digit day and the abbreviated month name in the current
            // culture, with no year.
            smsCell.TaxExpireDateString = smsCell.TaxExpireDate.Value.ToString("dd MMM");
        }

        private static void OnAutoLoanChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var smsCell = bindable as BELNERIOStatementRow;
            smsCell.AutoLoan = (AutoLoanEntity)newvalue;
            // Reads AutoLoan and AutoLoan.StatementAuto without null checks. Both must be non-null
            // whenever this property is set.
            smsCell.CarBrand = smsCell.AutoLoan.AutoBrand;
            // If the amount differs from the current one, this assignment also runs
            // OnOutstandingInstallmentChanged. The lines below then set InstallmentString to the
            // same text.
            smsCell.OutstandingInstallment = smsCell.AutoLoan.StatementAuto.OSBalanceIncVat;
            if (smsCell.OutstandingInstallment.HasValue)
            {
                smsCell.InstallmentString = smsCell.OutstandingInstallment.ToDisplayAmount();
            }
            else
            {
                smsCell.InstallmentString = "-";
            }
            smsCell.CarLicense = smsCell.AutoLoan.AutoRegistration;
            // As with the amount, a changed date also runs OnTaxExpireDateChanged before the
            // string is set here.
            smsCell.TaxExpireDate = smsCell.AutoLoan.RoadTaxExpireDate;
            if (!smsCell.TaxExpireDate.HasValue)
            {
                smsCell.TaxExpireDateString = "-";
                return;
            }
            smsCell.TaxExpireDateString = smsCell.TaxExpireDate.Value.ToString("dd MMM");
        }

        private static void OnStatementChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var smsCell = bindable as BELNERIOStatementRow;
            // Only stores the value. No display text is derived from Statement.
            smsCell.Statement = (StatementAutoEntity)newvalue;
        }

        public BELNERIOStatementRow()
        {
            // Builds the layout declared in the matching XAML, including the tap handler wiring.
            InitializeComponent();
        }

        void OnRow_Tapped(object sender, EventArgs e)
        {
            // The null-conditional call means a tap with no subscribers does nothing. The tap's
            // event args are passed on unchanged.
            Clicked?.Invoke(this, e);
        }
    }
}
