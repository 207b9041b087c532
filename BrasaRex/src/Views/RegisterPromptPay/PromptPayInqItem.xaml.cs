/*
 * Shows one PromptPay registration as a block of grid rows: a round logo in the narrow left
 * column, the masked ID and detail labels in the wide right column, and a one-pixel separator
 * underneath. Setting ItemSource, either directly or through the entity constructor, fires
 * OnItemSourceChanged. That handler removes every child and row definition, then calls BindData to
 * rebuild them, so the grid shows only the latest entity. BindData picks how many rows to create
 * from whether an account number is present, then calls AddSeparatorLine, which appends its own
 * row below them.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RegisterPromptPay
{
    public class PromptPayInqItem : Grid
    {
        /// <summary>
        /// Column 0 sizes to the logo and column 1 takes the remaining width; no rows are defined
        /// here because BindData adds them for each entity.
        /// </summary>
        public PromptPayInqItem()
        {
            ColumnSpacing = 15;
            RowSpacing = 0;
            Margin = new Thickness(0);
            Padding = new Thickness(0, 20, 0, 0);
            ColumnDefinitions.Add(new ColumnDefinition { Width = Xamarin.Forms.GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = Xamarin.Forms.GridLength.Star});
        }

        /// <summary>
        /// The property-changed callback fires only when the value differs from the current null
        /// default, so passing null leaves the grid with no rows.
        /// </summary>
        public PromptPayInqItem(PromptPayEntity sourceItem) : this()
        {
            ItemSource = sourceItem;
        }

        /// <summary>
        /// Adds a row and places the line at the new row count minus one, so it always lands below
        /// every existing row; spanning both columns runs it under the logo too. Each call appends
        /// another row.
        /// </summary>
        public void AddSeparatorLine()
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            int currentCounting = RowDefinitions.Count;

            var tmp = new BoxView
            {
                Style = (Style)Application.Current.Resources["LineListView"],
                HeightRequest = 1,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Children.Add(tmp, 0, currentCounting - 1);
            Grid.SetColumnSpan(tmp, 2);
        }

        public void BindData(PromptPayEntity item)
        {
            // Number of rows the logo spans: the ID row plus one detail row, raised to four when
            // the account branch adds two more.
            var lineSpace = 2;
            if (item != null)
            {
                var imgLogo = new CircleImage
                {
                    HeightRequest = 40,
                    WidthRequest = 40,
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 15)
                };
                var promtpayid_label = new CustomLabel
                {
                    Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                    TextColor = (Color)Application.Current.Resources["BlackColor"]
                }; ;
                var channel_label = new CustomLabel
                {
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"]
                };
                var account_no_label = new CustomLabel
                {
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"]
                };
                var register_date_label = new CustomLabel
                {
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"]
                };
                var bank_label = new CustomLabel
                {
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"]
                };
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var accountNo = AccountUtils.GetTypeMaskAccount(item.AccountNo.GetValueOrDefault(""));
                var channelName = StringResources.ResourceManager.GetString("promptpay_channel_" + item.Channel.ToString().ToUpper());
                string promptPayID = "";
                // Keeps the last four characters of the trimmed ID, or left-pads shorter IDs with
                // X to four; for example "0812345678" gives "5678" and "12" gives "XX12".
                if (item.PromptPayID.GetValueOrDefault("").Trim().Length >= 4) { promptPayID = item.PromptPayID.GetValueOrDefault("").Trim().Substring(item.PromptPayID.GetValueOrDefault("").Trim().Length - 4); }
                else { promptPayID = item.PromptPayID.GetValueOrDefault("").Trim().PadLeft(4, 'X'); }
                // The X prefix rebuilds a full-length masked value before display formatting: six
                // X's for a mobile number give ten characters, nine for a citizen ID give
                // thirteen.
                if(item.PromptPayType == AnyIDType.Mobile)
                {
                    promptPayID = "XXXXXX" + promptPayID;
                    promptPayID = AccountUtils.GetDisplayMobileNo(promptPayID);
                }
                else
                {
                    promptPayID = "XXXXXXXXX" + promptPayID;
                    promptPayID = AccountUtils.GetDisplayCitizenID(promptPayID);
                }
                promtpayid_label.Text = string.Format(RegisterPromptPayResources.PromptPayInq_page_promptpay_id, promptPayID);
                bank_label.Text = string.Format(RegisterPromptPayResources.PromptPayInq_page_bank, item.BankABBR);
                account_no_label.Text = string.Format(RegisterPromptPayResources.PromptPayInq_page_account_no, accountNo);
                channel_label.Text = string.Format(RegisterPromptPayResources.PromptPayInq_page_channel, channelName);
                register_date_label.Text = string.Format(RegisterPromptPayResources.PromptPayInq_page_Date, item.RegisterDate.GetValueOrDefault().ToDateTimeStringFormat(false, false, 0, false));
                Children.Add(promtpayid_label, 1, 0);
                // With an account number, the right column holds ID, account, channel and date in
                // rows 0 to 3; without one it holds only ID and bank in rows 0 and 1. The last
                // label of each layout gets the bottom margin, so the text clears the separator.
                if (!(ExtentionStaticClass.IsNullOrEmpty(ExtentionStaticClass.GetValueOrDefault(item.AccountNo, "").Trim())))
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    lineSpace += 1;
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    lineSpace += 1;
                    register_date_label.Margin = new Thickness(0, 0, 0, 15);
                    Children.Add(account_no_label, 1, 1);
                    Children.Add(channel_label, 1, 2);
                    Children.Add(register_date_label, 1, 3);
                }
                else
                {
                    bank_label.Margin = new Thickness(0, 0, 0, 15);
                    Children.Add(bank_label, 1, 1);
                }
                StackLayout stackLogo = new StackLayout()
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                if (item.PromptPayType == AnyIDType.Mobile)
                {
                    imgLogo.Source = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_MOB.png");
                }
                else
                {
                    imgLogo.Source = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_CID.png");
                }
                stackLogo.Children.Add(imgLogo);
                Children.Add(stackLogo, 0, 0);
                // Spans the logo over every text row counted in lineSpace, which leaves the
                // separator row free beneath it.
                Grid.SetRowSpan(stackLogo, lineSpace);

                // Must run after all content rows exist: with an account number the separator
                // takes row 4, otherwise row 2.
                AddSeparatorLine();
            }
        }

        public PromptPayEntity ItemSource
        {
            get { return (PromptPayEntity)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        public static readonly BindableProperty ItemSourceProperty =
            BindableProperty.Create(nameof(ItemSource), typeof(PromptPayEntity), typeof(PromptPayInqItem), null, BindingMode.TwoWay, null, OnItemSourceChanged);

        /// <summary>
        /// BindData only appends, so both collections are cleared first; otherwise each
        /// reassignment would stack new rows and overlap the old cells.
        /// </summary>
        private static void OnItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = (PromptPayInqItem)bindable;
            ctrl.Children.Clear();
            ctrl.RowDefinitions.Clear();
            ctrl.BindData((PromptPayEntity)newValue);
        }
    }
}
