/*
 * Shows one unit holder account as a list row: a masked account number beside a small account
 * image, above a faint divider. The cell passes its binding context into the row's UnitHolder
 * property. Both the CLR setter and the bindable property callback end in SetAccountEntity, which
 * rewrites the label text and the image, and sets the automation ids if they are still empty.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Helpers;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.MutualFund
{
    public class UnitHolderSelectionRow : AbsoluteLayout
    {
        /// <summary>
        /// This is a two-way property. Its change callback acts only on non-null AccountEntity
        /// values, so clearing it leaves the previous text and image on screen.
        /// </summary>
        public static readonly BindableProperty UnitHolderProperty
            = BindableProperty.Create("UnitHolder", typeof(AccountEntity), typeof(UnitHolderSelectionRow),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: OnUnitHolderChanged
            );

        private Label accountNoLabel;

        private Image imageDefault;

        public AccountEntity UnitHolder
        {
            get { return (AccountEntity)GetValue(UnitHolderProperty); }
            set
            {
                SetValue(UnitHolderProperty, value);

                // The visuals are refreshed here as well as in the callback. When the callback
                // re-enters this setter, SetValue receives an equal value, so no second change
                // event follows.
                SetAccountEntity(value);
            }

        }

        static void OnUnitHolderChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is UnitHolderSelectionRow unitHolderSelectionRow
                && newvalue is AccountEntity unitHolder
            )
            {
                unitHolderSelectionRow.UnitHolder = unitHolder;
            }
        }

        public UnitHolderSelectionRow()
        {
            accountNoLabel = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(75, 0, 0, 0),
                IsEllipsize = true,
                FontSize = 16,
                FontFamily = "DalviroCondensed",

            };
            // The label spans the full width at a fixed height of 58. Its 75 left margin keeps the
            // text clear of the image, which spans x 10 to 67.
            this.Children.Add(
                accountNoLabel,
                new Rectangle(0, 0, 1, 58),
                AbsoluteLayoutFlags.WidthProportional
            );

            imageDefault = new Image();
            this.Children.Add(
                imageDefault,
                new Rectangle(10, 14, 57, 29),
                AbsoluteLayoutFlags.None
            );

            var horizontalLine = new BoxView
            {

                // Size and Layout Properties
                HeightRequest = 1,

                Margin = new Thickness(0, 0, 20, 0),

                // Styling Properties
                Color = (Color)Application.Current.Resources["GrayColor"],

                Opacity = 0.5
            };
            // Y proportional 1 pins the one-unit-high line to the row's bottom edge. It spans the
            // full width, minus the 20 right margin.
            this.Children.Add(
                horizontalLine,
                new Rectangle(0, 1, 1, 1),
               AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional
            );
        }

        public void SetAccountEntity(AccountEntity unitHolder)
        {
            if (unitHolder == null)
            {
                return;
            }

            var accNoStr = "";
            // The all-accounts placeholder is shown verbatim, while real account numbers are
            // masked.
            if (unitHolder.AccNo == MutualFundResources.placeholder_all_account)
            {
                accNoStr = unitHolder.AccNo;
            }
            else
            {
                accNoStr = AccountUtils.GetTypeMaskAccount(unitHolder.AccNo);
            }

            accountNoLabel.Text = accNoStr;
            var imgSource = AccountUtils.GetSmallAccountImage(unitHolder, true, false);

            imageDefault.Source = imgSource;

            // Ids are assigned only while empty, so a reused row keeps the ids of the first entity
            // it showed.
            if (string.IsNullOrEmpty(AutomationId))
            {
                AutomationId = unitHolder.AutomationIdSetDropDownUnitHolder;
            }

            if (string.IsNullOrEmpty(accountNoLabel.AutomationId))
            {
                accountNoLabel.AutomationId = unitHolder.AutomationIdSetLabelUnitHolder;
            }
        }
    }
    public class UnitHolderSelectionRowViewCell : ViewCell
    {
        private UnitHolderSelectionRow row;

        public UnitHolderSelectionRowViewCell()
        {
            row = new UnitHolderSelectionRow();
            View = row;
        }
        protected override void OnBindingContextChanged()
        {
            // A context that isn't an AccountEntity becomes null, which SetAccountEntity ignores.
            var unitHolder = BindingContext as AccountEntity;
            row.UnitHolder = unitHolder;

            base.OnBindingContextChanged();
        }
    }
}
