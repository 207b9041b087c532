/*
 * Shows one bank in a selection list: a round icon, the bank name, and a divider along the bottom.
 * An unavailable bank is shown with a greyed name and a sub-caption under it. The bindable Bank
 * property and its change callback both feed SetBankEntity. That method switches between the
 * active label and the inactive label-plus-caption pair and fills both with the Thai or default
 * name. The two name labels share the same bounds, and after a bank is set only one of them is
 * visible.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
    public class BankSelectionRow : AbsoluteLayout
    {
        /// <summary>
        /// OneWay with a change callback, so bound values reach SetBankEntity as well as direct
        /// sets.
        /// </summary>
        public static readonly BindableProperty BankProperty =
            BindableProperty.Create(propertyName: "Bank",
                returnType: typeof(BankEntity),
                declaringType: typeof(BankSelectionRow),
                defaultValue: default(BankEntity),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnBankChanged);

        public BankEntity Bank
        {
            get { return (BankEntity)GetValue(BankProperty); }
            set
            {
                // SetValue comes first because SetBankEntity reads the Bank property back for the
                // icon and names.
                SetValue(BankProperty, value);
                SetBankEntity(value);
            }
        }

        /// <summary>
        /// Null or non-BankEntity values are ignored, so the previous bank stays displayed.
        /// </summary>
        private static void OnBankChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as BankSelectionRow;

            if (control != null && newvalue is BankEntity)
                control.Bank = newvalue as BankEntity;
        }

        Image bankIcon;
        Label bankLabel;
        Label bankLabel_inactive;
        Label subBankLabel;

        public BankSelectionRow()
        {
            bankIcon = new CircleImage();
            // The icon has fixed bounds of 30 by 30 at x 20, y 10.
            Children.Add(bankIcon, new Rectangle(20, 10, 30, 30));

            bankLabel = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(70, 0, 0, 0),
                IsEllipsize = true,
            };
            bankLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
            // Spans the whole row; the 70-unit left margin keeps the text clear of the icon.
            Children.Add(bankLabel, new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
            
            // The -10 top margin lifts the inactive name so the sub-caption, pushed down by its 20
            // top margin, fits beneath it.
            bankLabel_inactive = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(70, -10, 0, 0),
                IsEllipsize = true,
            };
            bankLabel_inactive.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold_Inactive");
            Children.Add(bankLabel_inactive, new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
        
            subBankLabel = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(70, 20, 0, 0),
                IsVisible = false,
                IsEllipsize = true,
            };
            subBankLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBankName");
            Children.Add(subBankLabel, new Rectangle(0, 1, 1, 1),
                AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.WidthProportional);

            var line = new BoxView
            {
                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                Margin = new Thickness(20, 0, 0, 0),
            };
            // With a proportional Y of 1, the 1-unit line sits on the row's bottom edge, inset 20
            // from the left.
            Children.Add(line, new Rectangle(0, 1, 1, 1),
                AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
        }

        public void SetBankEntity(BankEntity bank)
        {
            if (bank == null) return;
            // Same active rule as the account row: the circuit-breaker check returns true, or the
            // code is 025.
            if (PrinoMex.Current.isCircuitBreaker(bank.BankCode, Application.Current.MainPage, false, "ORFT")
                || bank.BankCode == "025") {
                bankIcon.Source = Bank.CircleImageSource;
                bankLabel.IsVisible = true;
                bankLabel_inactive.IsVisible = false;
                subBankLabel.IsVisible = false;
                // The caption is cleared as well as hidden so an active bank shows no leftover
                // text.
                subBankLabel.Text = "";
            } else {
                bankLabel.IsVisible = false;
                bankLabel_inactive.IsVisible = true;
                subBankLabel.IsVisible = true;
                subBankLabel.Text = TransferResources.bank_code_sub;
                bankIcon.Source = ImageSource.FromResource("BrasaRex.Images.Bank.bank_" + bank.BankCode + "_inactive.png");
                // Bank code 011 with isTTB set loads a differently named inactive icon in place of
                // the default one.
                if (bank.BankCode == "011" && PrinoMex.Current.isTTB)
                    bankIcon.Source = ImageSource.FromResource("BrasaRex.Images.Bank.bank_" + bank.BankCode + "_inactiveNew.png");
            }
            // Thai names are used only when a registration model exists and is marked Thai-only.
            // Both labels always get the same text, so switching visibility needs no re-texting.
            if (DigitalLending.RegisterDetailModel.Current != null && DigitalLending.RegisterDetailModel.Current.IsThaiOnly)
            {
                bankLabel.Text = Bank.BankNameTH;
                bankLabel_inactive.Text = Bank.BankNameTH;
            }
            else
            {
                bankLabel.Text = Bank.BankName;
                bankLabel_inactive.Text = Bank.BankName;
            }
        }
    }
}
