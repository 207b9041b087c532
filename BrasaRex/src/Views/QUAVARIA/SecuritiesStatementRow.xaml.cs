/*
 * Presents one securities account as a tappable grid row that shows account details and formatted
 * balances. Callers feed it through bindable properties, mainly Security, whose change handler
 * turns the entity's nullable amounts into display strings, with a fallback text for missing
 * values, and picks the profit/loss colour. The Display* and PLTextColor properties keep their
 * values in plain fields and raise PropertyChanged, so the row's XAML bindings refresh when the
 * handlers assign them. A tap on the row is passed on to callers through the Clicked event.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Locale;
using BrasaRex.Resources;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.QUAVARIA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecuritiesStatementRow : Grid
    {
        /// <summary>
        /// Raised by OnRow_Tapped, with this row as the sender and the tap's own event args passed
        /// through.
        /// </summary>
        public event EventHandler Clicked;

        /// <summary>
        /// The four string properties use an empty string as default and two-way binding; each
        /// change callback writes the new value back through the matching CLR property.
        /// </summary>
        public static readonly BindableProperty MainAccountNoProperty = BindableProperty.Create(
            "MainAccountNo",
            typeof(string),
            typeof(SecuritiesStatementRow),
            "",
            BindingMode.TwoWay,
            null,
            new BindableProperty.BindingPropertyChangedDelegate(OnMainAccountNoChanged));

        private static void OnMainAccountNoChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as SecuritiesStatementRow).MainAccountNo = (string)newvalue;
        }

        public static readonly BindableProperty AccountNoProperty = BindableProperty.Create(
            "AccountNo",
            typeof(string),
            typeof(SecuritiesStatementRow),
            "",
            BindingMode.TwoWay,
            null,
            new BindableProperty.BindingPropertyChangedDelegate(OnAccountNoChanged));

        private static void OnAccountNoChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as SecuritiesStatementRow).AccountNo = (string)newvalue;
        }

        /// <summary>
        /// Holds the raw account number; masking is applied only when it is read through the
        /// DisplayAccountNo getter.
        /// </summary>
        public static readonly BindableProperty DisplayAccountNoProperty = BindableProperty.Create(
            "DisplayAccountNo",
            typeof(string),
            typeof(SecuritiesStatementRow),
            "",
            BindingMode.TwoWay,
            null,
            new BindableProperty.BindingPropertyChangedDelegate(OnDisplayAccountNoChanged));

        private static void OnDisplayAccountNoChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as SecuritiesStatementRow).DisplayAccountNo = (string)newvalue;
        }

        public static readonly BindableProperty AccountNameProperty = BindableProperty.Create(
            "AccountName",
            typeof(string),
            typeof(SecuritiesStatementRow),
            "",
            BindingMode.TwoWay,
            null,
            new BindableProperty.BindingPropertyChangedDelegate(OnAccountNameChanged));

        private static void OnAccountNameChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as SecuritiesStatementRow).AccountName = (string)newvalue;
        }

        /// <summary>
        /// Backing fields for the formatted texts; they are written only by OnSecurityChanged and
        /// stay null until a non-null Security is set.
        /// </summary>
        private string _displayCreditLine;
        private string _displayMarkerValue;
        private string _displayPowerPurchasing;
        private string _displayRealizePL;

		/// <summary>
		/// Registered with the non-nullable decimal type and a 0.0M default, while the CLR property
		/// and the callback use decimal?.
		/// </summary>
		public static readonly BindableProperty CreditLineProperty = BindableProperty.Create(
			"CreditLine",
			typeof(decimal),
			typeof(SecuritiesStatementRow),
            0.0M,
			BindingMode.TwoWay,
			null,
			new BindableProperty.BindingPropertyChangedDelegate(OnCreditLineChanged));

		private static void OnCreditLineChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
            (bindable as SecuritiesStatementRow).CreditLine = (decimal?)newvalue;
		}

		public static readonly BindableProperty MarketValueProperty = BindableProperty.Create(
			"MarketValue",
			typeof(decimal?),
			typeof(SecuritiesStatementRow),
            0.0M,
			BindingMode.TwoWay,
			null,
			new BindableProperty.BindingPropertyChangedDelegate(OnMarketValueChanged));

		private static void OnMarketValueChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
            (bindable as SecuritiesStatementRow).MarketValue = (decimal?)newvalue;
		}

		public static readonly BindableProperty PowerPurchasingProperty = BindableProperty.Create(
			"PowerPurchasing",
			typeof(decimal?),
			typeof(SecuritiesStatementRow),
            0.0M,
			BindingMode.TwoWay,
			null,
			new BindableProperty.BindingPropertyChangedDelegate(OnPowerPurchasingChanged));

		private static void OnPowerPurchasingChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
            (bindable as SecuritiesStatementRow).PowerPurchasing = (decimal?)newvalue;
		}

        /// <summary>
        /// Changing RealizePL directly also recolours the P/L text, independently of the
        /// Security-driven path below.
        /// </summary>
        public static readonly BindableProperty RealizePLProperty = BindableProperty.Create(
			"RealizePL",
			typeof(decimal?),
			typeof(SecuritiesStatementRow),
            0.0M,
			BindingMode.TwoWay,
			null,
			new BindableProperty.BindingPropertyChangedDelegate(OnRealizePLChanged));

		/// <summary>
		/// Shared colours for the P/L text: the first for zero or positive values, the second for
		/// losses.
		/// </summary>
		private Color _aquaMarine = Color.FromHex("#00E7AC");
		private Color _paleRed = Color.FromHex("#E64747");

		private static void OnRealizePLChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			var self = bindable as SecuritiesStatementRow;
            self.RealizePL = (decimal?)newvalue;

			// Lifted comparison: a null RealizePL makes this false, so null is shown in the gain
			// colour, as is 0; for example -0.01 turns red.
			if (self.RealizePL < 0.0M)
			{
				self.PLTextColor = self._paleRed;
			}
			else
			{
				self.PLTextColor = self._aquaMarine;
			}
		}

        public static readonly BindableProperty SecurityProperty = BindableProperty.Create(
            "Security",
            typeof(SecuritiesEntity),
            typeof(SecuritiesStatementRow),
            null,
            BindingMode.TwoWay,
            null,
            new BindableProperty.BindingPropertyChangedDelegate(OnSecurityChanged));

		private static void OnSecurityChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			var self = bindable as SecuritiesStatementRow;
			self.Security = (SecuritiesEntity)newvalue;

            // When Security becomes null nothing is reset, so the texts and colour from the
            // previous entity stay on screen.
            if (self.Security != null)
            {
                // Each amount follows the same rule: a value is formatted with ToDisplayAmount,
                // and a null becomes the localized not-available text.
                if (self.Security.CreditLine != null)
                {
					self.DisplayCreditLine = self.Security.CreditLine.ToDisplayAmount();
                }
                else
                {
                    self.DisplayCreditLine = OverviewResources.overview_not_available;
                }

                if (self.Security.PowerPurchasing != null)
                {
					self.DisplayPowerPurchasing = self.Security.PowerPurchasing.ToDisplayAmount();
				}
                else
                {
                    self.DisplayPowerPurchasing = OverviewResources.overview_not_available;
                }

                if (self.Security.MarketValue != null)
                {
					self.DisplayMarkerValue = self.Security.MarketValue.ToDisplayAmount();
				}
                else
                {
                    self.DisplayMarkerValue = OverviewResources.overview_not_available;
                }

                // Reset to the gain colour first, so a null Realized never keeps a red colour left
                // over from a previous entity.
                self.PLTextColor = self._aquaMarine;

                if (self.Security.Realized != null)
                {
                    // The value is known to be non-null here, so the default is never used. The
                    // three-section format adds an explicit sign, and exact zero gets its own
                    // section: 12.5 gives "+12.50", -3 gives "-3.00", 0 gives "0.00". Because of
                    // the leading '#', 0.5 gives "+.50" with no leading zero.
                    self.DisplayRealizePL = self.Security.Realized.GetValueOrDefault(0.0M).ToString("+#.00;-#.00;0.00");
					if (self.Security.Realized < 0.0M)
					{
						self.PLTextColor = self._paleRed;
					}
					else
					{
						self.PLTextColor = self._aquaMarine;
					}
                }
                else
                {
                    self.DisplayRealizePL = OverviewResources.overview_not_available;
                }               
            }
		}

        /// <summary>
        /// Bound by the view for the P/L text colour; set by the constructor, OnRealizePLChanged
        /// and OnSecurityChanged.
        /// </summary>
        private Color _plTextColor;
        public Color PLTextColor
        {
            get
            {
                return _plTextColor;
            }
            set
            {
                _plTextColor = value;
                // OnPropertyChanged picks up the caller's name, PLTextColor, so bindings to this
                // plain property get notified.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting this through SetValue runs OnSecurityChanged, which fills every Display* field
        /// from the entity.
        /// </summary>
        public SecuritiesEntity Security
        {
            get
            {
                return (SecuritiesEntity)GetValue(SecurityProperty);
            }
            set
            {
                SetValue(SecurityProperty, value);
            }
        }

        /// <summary>
        /// Read-only for bindings in practice: the value is derived from Security and has no
        /// bindable property of its own.
        /// </summary>
        public string DisplayCreditLine
        {
            get
            {
                return _displayCreditLine;
            }
            set
            {
                _displayCreditLine = value;
                OnPropertyChanged();
            }
        }

        public string DisplayMarkerValue
        {
            get
            {
                return _displayMarkerValue;
            }
            set
            {
                _displayMarkerValue = value;
                OnPropertyChanged();
            }
        }

        public string DisplayPowerPurchasing
        {
            get
            {
                return _displayPowerPurchasing;
            }
            set
            {
                _displayPowerPurchasing = value;
                OnPropertyChanged();
            }
        }

        public string DisplayRealizePL
        {
            get
            {
                return _displayRealizePL;
            }
            set
            {
                _displayRealizePL = value;
                OnPropertyChanged();
            }
        }

		public string MainAccountNo
        {
            get
            {
                return (string)GetValue(MainAccountNoProperty);
            }
			set
			{
				SetValue(MainAccountNoProperty, value);
			}
        }

        public string AccountNo
        {
            get
            {
                return (string)GetValue(AccountNoProperty);
            }
            set
            {
                SetValue(AccountNoProperty, value);
            }
        }

        public string DisplayAccountNo
        {
            get
            {
                // Masks the stored raw number on every read; the value kept in the bindable
                // property stays unmasked.
                return Services.AccountUtils.GetTypeMaskAccountNoHyphen(GetValue(DisplayAccountNoProperty) as string);
            }
            set
            {
                SetValue(DisplayAccountNoProperty, value);
            }
        }

        public string AccountName
        {
            get
            {
                return (string)GetValue(AccountNameProperty);
            }
            set
            {
                SetValue(AccountNameProperty, value);
            }
        }

        public decimal? CreditLine
        {
            get
            {
                return (decimal?)GetValue(CreditLineProperty);
            }
            set
            {
                SetValue(CreditLineProperty, value);
            }
        }

        public decimal? MarketValue
        {
            get
            {
                return (decimal?)GetValue(MarketValueProperty);
            }
            set
            {
                SetValue(MarketValueProperty, value);
            }
        }

        public decimal? PowerPurchasing
        {
            get
            {
                return (decimal?)GetValue(PowerPurchasingProperty);
            }
            set
            {
                SetValue(PowerPurchasingProperty, value);
            }
        }

        public decimal? RealizePL
        {
            get
            {
                return (decimal?)GetValue(RealizePLProperty);
            }
            set
            {
                SetValue(RealizePLProperty, value);
            }
        }

        /// <summary>
        /// The colour is set before InitializeComponent, so bindings created from the XAML already
        /// find a value for it.
        /// </summary>
        public SecuritiesStatementRow()
        {
            PLTextColor = _aquaMarine;
			InitializeComponent();
		}

        /// <summary>
        /// Uses the null-conditional invoke, so a tap with no subscribers does nothing.
        /// </summary>
        private void OnRow_Tapped(object sender, EventArgs e)
        {
            Clicked?.Invoke(this, e);
        }
    }
}
