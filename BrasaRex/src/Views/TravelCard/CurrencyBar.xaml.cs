/*
 * Shows one travel-card currency as a row with a flag, a currency code, a formatted balance and
 * two rate buttons, where the bid button sells and the ask button buys. Values arrive through
 * bindable properties, and each property-changed callback pushes the new value into the named XAML
 * elements. Setting CurrencyBarSource stores the entity and runs MapData, which fills the labels
 * and decides which buttons are enabled. The rate callbacks format using the stored entity's
 * RateDPS, so the source must be bound before any nonzero rate arrives.
 */
using BrasaRex.DTO.TravelCard;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrencyBar : ContentView
    {
        public CurrencyBar ()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// Holds the last entity passed through CurrencyBarSource; the rate callbacks read its
        /// RateDPS to get the number of decimal places.
        /// </summary>
        private CurrencyEntity _currencyBarSource = null;

        /// <summary>
        /// Its changed callback is the only path that calls MapData.
        /// </summary>
        public static readonly BindableProperty CurrencyBarSourceProperty = BindableProperty.Create("CurrencyBarSource",
            typeof(CurrencyEntity), typeof(CurrencyEntity), null, BindingMode.TwoWay,
            propertyChanged: CurrencyBarSourcePropertyChanged);

        /// <summary>
        /// The setter only copies the value into the field; the bound value itself lives in
        /// CurrencyBarSourceProperty.
        /// </summary>
        public CurrencyEntity CurrencyBarSource
        {
            set { _currencyBarSource = value; }
        }

        private static void CurrencyBarSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var bar = bindable as CurrencyBar;
            if (bar != null)
            {
                // A value that is not an entity, such as null, leaves the displayed data as it
                // was.
                if (newValue is CurrencyEntity entity)
                {
                    bar.CurrencyBarSource = entity;
                    bar.MapData(entity);
                }
                else
                {
                    bar.CurrencyBarSource = oldValue as CurrencyEntity;
                }
            }
        }

        /// <summary>
        /// The bindable property is typed decimal and its callback formats the value, while the
        /// string setter below writes the button text as given, as MapData does.
        /// </summary>
        public static readonly BindableProperty BidRateTextProperty = BindableProperty.Create("BidRateText", typeof(decimal), typeof(decimal), null, BindingMode.TwoWay,
            propertyChanged: BidRateTextPropertyChanged);

        public string BidRateText
        {
            set { BidRate.Text = value; }
        }

        private static void BidRateTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CurrencyBar bar)
            {
                if (newValue is decimal)
                {
                    var value = (decimal)newValue;
                    // Zero means no rate, so it is shown as N/A without any formatting.
                    if (value == decimal.Zero)
                    {
                        bar.BidRate.Text = "N/A";
                        return;
                    }
                    // RateDPS sets the decimal places of the n format: with RateDPS 4, 1.23456
                    // shows as 1.2346, and with RateDPS 0, 1234.56 shows as 1,235 under en-US
                    // grouping.
                    bar.BidRate.Text = bar._currencyBarSource.RateDPS == 0 ? string.Format("{0:n0}", value) : string.Format("{0:n" + bar._currencyBarSource.RateDPS.ToString() + "}", value);
                }
                else
                {
                    bar.BidRate.Text = oldValue as string;
                }
            }
        }

        public static readonly BindableProperty AskRateTextProperty = BindableProperty.Create("AskRateText", typeof(decimal), typeof(decimal), null, BindingMode.TwoWay,
            propertyChanged: AskRateTextPropertyChanged);

        public string AskRateText
        {
            set { AskRate.Text = value; }
        }

        private static void AskRateTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CurrencyBar bar)
            {
                if (newValue is decimal)
                {
                    var value = (decimal)newValue;
                    if (value == decimal.Zero)
                    {
                        bar.AskRate.Text = "N/A";
                        return;
                    }
                    // The ask button uses the same formatting rule as the bid rate.
                    bar.AskRate.Text = bar._currencyBarSource.RateDPS == 0 ? string.Format("{0:n0}", value) : string.Format("{0:n" + bar._currencyBarSource.RateDPS.ToString() + "}", value);
                }
                else
                {
                    bar.AskRate.Text = oldValue as string;
                }
            }
        }

        /// <summary>
        /// Buy is wired to the AskRate button, so buying goes with the ask rate.
        /// </summary>
        public static readonly BindableProperty BuyCommandProperty = BindableProperty.Create("BuyCommand", typeof(Command), typeof(Command), null, BindingMode.OneWay, propertyChanged: BuyCommandPropertyChanged);

        public Command BuyCommand
        {
            set { AskRate.Command = value; }
        }

        private static void BuyCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CurrencyBar bar)
            {
                if (newValue is Command command)
                {
                    bar.AskRate.Command = command;
                    return;
                }

                // A value that is not a Command puts back the previous command, or null if there
                // was none.
                bar.AskRate.Command = oldValue as Command;
            }
        }

        /// <summary>
        /// Sell is wired to the BidRate button.
        /// </summary>
        public static readonly BindableProperty SellCommandProperty = BindableProperty.Create("SellCommand", typeof(Command), typeof(Command), null, BindingMode.OneWay, propertyChanged: SellCommandPropertyChanged);

        public Command SellCommand
        {
            set { BidRate.Command = value; }
        }

        private static void SellCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CurrencyBar bar)
            {
                if (newValue is Command command)
                {
                    bar.BidRate.Command = command;
                    return;
                }

                bar.BidRate.Command = oldValue as Command;
            }
        }

        private void MapData(CurrencyEntity currencyEntity)
        {
            try
            {
                // The flag is replaced only when a path exists, so otherwise an image from an
                // earlier entity stays. A path that is not an absolute URI makes the Uri
                // constructor throw, the catch below takes it, and every later step is skipped.
                if (!ExtentionStaticClass.IsNullOrEmpty(currencyEntity.FlagPath))
                {
                    Flag.Source = ImageSource.FromUri(new Uri(currencyEntity.FlagPath));
                }

                CurrencyType.Text = currencyEntity.Ccy;
                // The balance takes its decimal places from AmountDPS, not RateDPS.
                Balance.Text = currencyEntity.AmountDPS == 0 ? string.Format("{0:n0}", currencyEntity.Balance) : string.Format("{0:n" + currencyEntity.AmountDPS.ToString() + "}", currencyEntity.Balance);

                // A zero or negative balance cannot be sold. Both buttons start enabled here, so a
                // reused bar does not keep the state of a previous entity.
                AskRate.IsEnabled = true;
                BidRate.IsEnabled = currencyEntity.Balance > decimal.Zero;

                // A locked card blocks buying, and selling stays possible only for a card marked
                // lost that still has a positive balance.
                if (currencyEntity.IsLock)
                {
                    AskRate.IsEnabled = false;
                    BidRate.IsEnabled = currencyEntity.IsLostCard && currencyEntity.Balance > decimal.Zero;
                }

                // A failed load disables both buttons, whatever the lock and balance rules set
                // above.
                if (currencyEntity.IsLoadFailed)
                {
                    if (currencyEntity.BidRate == decimal.Zero && currencyEntity.AskRate == decimal.Zero)
                    {
                        // These lines use the string setters, so they write the button text
                        // directly rather than going through the bindable rate properties.
                        BidRateText = "N/A";
                        AskRateText = "N/A";
                    }
                    else if (currencyEntity.Balance == decimal.Zero)
                    {
                        // This is reached only when at least one rate is nonzero; a zero balance
                        // then reads N/A instead of a formatted 0.
                        Balance.Text = "N/A";
                    }
                    BidRate.IsEnabled = false;
                    AskRate.IsEnabled = false;
                }
                
                // Both commands receive the whole entity as their parameter, so the handler knows
                // which currency row was tapped.
                AskRate.CommandParameter = currencyEntity;
                BidRate.CommandParameter = currencyEntity;
            }
            catch (Exception)
            { }
        }
    }
}
