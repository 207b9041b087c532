/*
 * A header Grid that turns nullable credit-line and purchasing-power amounts into display strings.
 * The amounts arrive through bindable properties, either one at a time or together inside a
 * SecuritiesEntity. Each property-changed callback writes DisplayCreditLine or
 * DisplayPowerPurchasing, and those setters raise PropertyChanged so anything bound to them
 * refreshes. The individual properties and Security write the same two display strings, so
 * whichever changed last decides what is shown. Before any value arrives, the constructor sets
 * both strings to the not-available resource text.
 */
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.QUAVARIA
{
    public partial class PortDetailHeader : Grid
    {
        #region Properties

        #region Account Name Property
        /// <summary>
        /// Defaults to an empty string. Its callback only writes the new value back, so nothing
        /// else here reacts to a name change.
        /// </summary>
        public static readonly BindableProperty AccountNameProperty =
        BindableProperty.Create(propertyName: nameof(AccountName),
                                returnType: typeof(string),
                                declaringType: typeof(PortDetailHeader),
                                defaultValue: "",
                                propertyChanged: OnAccountNameChanged);
        public string AccountName
        {
            get => (string)GetValue(AccountNameProperty);
            set => SetValue(AccountNameProperty, value);
        }
        #endregion
        /// <summary>
        /// This is a plain field, not a bindable property, so it is set only by the callbacks and
        /// the constructor. The setter's OnPropertyChanged takes the caller's name, so it notifies
        /// under "DisplayPowerPurchasing".
        /// </summary>
        private string _displayPowerPurchasing;
        public string DisplayPowerPurchasing
        {
            get => _displayPowerPurchasing;
            set
            {
                _displayPowerPurchasing = value;
                OnPropertyChanged();
            }
        }
        private string _displayCreditLine;
        public string DisplayCreditLine
        {
            get => _displayCreditLine;
            set
            {
                _displayCreditLine = value;
                OnPropertyChanged();
            }
        }

        #region  CreditLine Property
        /// <summary>
        /// The default is null, so a fresh control reports no credit line until one is bound or
        /// set.
        /// </summary>
        public static readonly BindableProperty CreditLineProperty =
            BindableProperty.Create(propertyName: nameof(CreditLine),
                                    returnType: typeof(decimal?),
                                    declaringType: typeof(PortDetailHeader),
                                    defaultValue: null,
                                    propertyChanged: OnCreditLineChanged);
        public decimal? CreditLine
        {
            get => (decimal?)GetValue(CreditLineProperty);
            set => SetValue(CreditLineProperty, value);
        }
        /// <summary>
        /// Writing newvalue back stores the value the property already holds, so it does not fire
        /// this callback again. A null amount shows the not-available text, and the early return
        /// keeps ToDisplayAmount from being called on it.
        /// </summary>
        static void OnCreditLineChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as PortDetailHeader;
            control.CreditLine = (decimal?)newvalue;
            if (!control.CreditLine.HasValue)
            {
                control.DisplayCreditLine = BrasaRex.Resources.OverviewResources.overview_not_available;
                return;
            }
            control.DisplayCreditLine = control.CreditLine.ToDisplayAmount();
        }
        #endregion

        #region  PowerPurchasing Property
        /// <summary>
        /// Works like CreditLine, but it drives DisplayPowerPurchasing instead.
        /// </summary>
        public static readonly BindableProperty PowerPurchasingProperty =
            BindableProperty.Create(propertyName: nameof(PowerPurchasing),
                                    returnType: typeof(decimal?),
                                    declaringType: typeof(PortDetailHeader),
                                    defaultValue: null,
                                    propertyChanged: OnPowerPurchasingChanged);
        public decimal? PowerPurchasing
        {
            get => (decimal?)GetValue(PowerPurchasingProperty);
            set => SetValue(PowerPurchasingProperty, value);
        }
        /// <summary>
        /// For example, binding null gives the not-available text, while any amount is passed
        /// through ToDisplayAmount.
        /// </summary>
        static void OnPowerPurchasingChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as PortDetailHeader;
            control.PowerPurchasing = (decimal?)newvalue;
            if (!control.PowerPurchasing.HasValue)
            {
                control.DisplayPowerPurchasing = BrasaRex.Resources.OverviewResources.overview_not_available;
                return;
            }
            control.DisplayPowerPurchasing = control.PowerPurchasing.ToDisplayAmount();
        }
        #endregion



        #region  Security Property
        /// <summary>
        /// Sets both display strings at once from one entity, overriding whatever CreditLine or
        /// PowerPurchasing last produced.
        /// </summary>
        public static readonly BindableProperty SecurityProperty =
            BindableProperty.Create(propertyName: nameof(Security),
                                    returnType: typeof(SecuritiesEntity),
                                    declaringType: typeof(PortDetailHeader),
                                    defaultValue: null,
                                    propertyChanged: OnSecurityChanged);
        public SecuritiesEntity Security
        {
            get => (SecuritiesEntity)GetValue(SecurityProperty);
            set => SetValue(SecurityProperty, value);
        }
        /// <summary>
        /// When the new Security is null, both display strings keep their previous values instead
        /// of being reset. Each amount inside a non-null entity is checked on its own, so one can
        /// show an amount while the other shows not-available.
        /// </summary>
        static void OnSecurityChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as PortDetailHeader;
            control.Security = (SecuritiesEntity)newvalue;
            if (control.Security != null)
            {
                if (control.Security.CreditLine.HasValue)
                {
                    control.DisplayCreditLine = control.Security.CreditLine.ToDisplayAmount();
                }
                else
                {
                    control.DisplayCreditLine = BrasaRex.Resources.OverviewResources.overview_not_available;
                }

                if (control.Security.PowerPurchasing.HasValue)
                {
                    control.DisplayPowerPurchasing = control.Security.PowerPurchasing.ToDisplayAmount();
                }
                else
                {
                    control.DisplayPowerPurchasing = BrasaRex.Resources.OverviewResources.overview_not_available;
                }
            }

        }
        #endregion

        #endregion

        #region Event
        static void OnAccountNameChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as PortDetailHeader).AccountName = (string)newvalue;
        }

        #endregion

        /// <summary>
        /// The display strings are set after InitializeComponent, so both read not-available until
        /// a callback replaces them.
        /// </summary>
        public PortDetailHeader()
        {
            InitializeComponent();
            DisplayPowerPurchasing = BrasaRex.Resources.OverviewResources.overview_not_available;
            DisplayCreditLine = BrasaRex.Resources.OverviewResources.overview_not_available;
        }
    }
}
