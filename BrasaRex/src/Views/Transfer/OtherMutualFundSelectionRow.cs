/*
 * Shows one mutual fund as a fixed-size selection row: a circle icon, the fund code, an empty
 * balance and currency, the fund name on a second line, and a divider. The AccountMF bindable
 * property feeds SetAccountEntity, both when it is assigned directly and when it is set through a
 * binding.
 */
using System;
using BrasaRex.DTO;
using System.Globalization;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using System.Collections.Generic;
using BrasaRex.Services;
using BrasaRex.SAL;

namespace BrasaRex.Views.Transfer
{
    public class OtherMutualFundSelectionRow : AbsoluteLayout
	{
        #region AccountMF
        public static readonly BindableProperty AccountMFProperty = BindableProperty.Create("AccountMF", 
                                                                                                typeof(MutualFundInfoEntity),
                                                                                                typeof(OtherMutualFundSelectionRow), 
                                                                                                defaultValue: default(MutualFundInfoEntity),
                                                                                                defaultBindingMode: BindingMode.OneWay,
                                                                                                propertyChanged: OnAccountChanged);
		/// <summary>
		/// The setter stores the value and then redraws the labels. A direct assignment therefore
		/// refreshes the row even when the change callback does not run.
		/// </summary>
		public MutualFundInfoEntity AccountMF
		{
			get
			{ 
				return (MutualFundInfoEntity)GetValue(AccountMFProperty); 
			}
			set
			{ 
				SetValue(AccountMFProperty, value);
				SetAccountEntity(value);
			}
		}
		/// <summary>
		/// Values set through a binding arrive here and are assigned back through the AccountMF
		/// setter so SetAccountEntity runs. Writing the same value again does not raise another
		/// change, so this does not loop. A null value is ignored and leaves the previous labels in
		/// place.
		/// </summary>
		private static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			OtherMutualFundSelectionRow row = bindable as OtherMutualFundSelectionRow;
			if (row != null)
			{
				if (newvalue != null && newvalue is MutualFundInfoEntity)
					row.AccountMF = newvalue as MutualFundInfoEntity;
			}
		}
		#endregion

		CircleImage accountImage;
		Label accountLabel;
		Label accountTypeLabel;
		Label accountBalanceLabel;
		Label currencyLabel;

		Label accountNoLabel;

        public OtherMutualFundSelectionRow()
		{
            accountImage = new CircleImage { WidthRequest = 40, HeightRequest = 40, Aspect = Aspect.AspectFit };
            // The 40x40 image sits at x 17. The text rows start at a left margin of 75, which
            // clears the image's right edge at 57.
            Children.Add(accountImage, new Rectangle(17, 20, 40, 40), AbsoluteLayoutFlags.None);

            accountLabel = new Label();
            Children.Add(accountLabel, new Rectangle(17, 20, 40, 40), AbsoluteLayoutFlags.None);

            var infoLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HeightRequest = 30 };

            accountTypeLabel = new Label { HeightRequest = 30, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            accountTypeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            accountBalanceLabel = new Label { HorizontalOptions = LayoutOptions.End , VerticalOptions = LayoutOptions.FillAndExpand };
            accountBalanceLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

            currencyLabel = new Label { HorizontalOptions = LayoutOptions.End , VerticalOptions = LayoutOptions.Start }; // Currency
            currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

            infoLayout.Children.Add(accountTypeLabel);
            infoLayout.Children.Add(accountBalanceLabel);
            infoLayout.Children.Add(currencyLabel);
            infoLayout.Margin = new Thickness(75, 0, 20, 0);
            // With WidthProportional, the width of 1 means the full row width. The y and height
            // values stay absolute, placing the info row at 20 to 50.
            Children.Add(infoLayout, new Rectangle(0, 20, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            accountNoLabel = new Label { TextColor = (Color)Application.Current.Resources["BrownishGrayColor"], VerticalOptions = LayoutOptions.Start };
            accountNoLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            accountNoLabel.Margin = new Thickness(75, 0, 20, 0);
            Children.Add(accountNoLabel, new Rectangle(0, 45, 1, 20), AbsoluteLayoutFlags.WidthProportional);


            var divideLine = new BoxView { Color = (Color)Application.Current.Resources["GrayColor"], Opacity = 0.5 };
            // The one-unit divider at y 79 ends the row at a height of 80.
            Children.Add(divideLine, new Rectangle(0, 79, 1, 1), AbsoluteLayoutFlags.WidthProportional);

		}

		public void SetAccountEntity(MutualFundInfoEntity account)
		{
			var imageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png");
			var number = account.FundCode;

            // When the language is TH, the Thai fund name is tried first with the English name as
            // its default. Otherwise the English name comes first with the Thai name as its
            // default. The empty string is the final default, and the result is trimmed.
            var name = PrinoMex.Current.Language.ToUpper() == "TH" ? ExtentionStaticClass.GetValueOrDefault(account.FundNameTH, ExtentionStaticClass.GetValueOrDefault(account.FundNameEN, "")).Trim() : ExtentionStaticClass.GetValueOrDefault(account.FundNameEN, ExtentionStaticClass.GetValueOrDefault(account.FundNameTH, "")).Trim();

			// Because amount is null here, both the balance and currency labels are set to empty
			// strings.
			decimal? amount = null;
			string strAmount = amount == null ? "" : amount.Value.ToString("N2", CultureInfo.InvariantCulture);
			string currencyCode = amount == null ? "" : "THB";

            accountImage.Source = imageSource;
            accountLabel.Text = "";
            // The fund code goes in the bold top label, and the fund name goes in the grey line
            // below it.
            accountTypeLabel.Text = number;
            accountBalanceLabel.Text = strAmount;
            currencyLabel.Text = currencyCode;
            accountNoLabel.Text = name;
		}
	}
}
