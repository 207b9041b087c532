/*
 * Builds a page where three delivery choices act as a single-select group, with a broker panel
 * that shows only for the third choice. A tap on a choice or on its radio is resolved to the
 * choice's position in choices. That position plus one becomes selectedOrder, which drives both
 * the panel's visibility and the Next button. Picker and entry edits re-run UpdateNextButton, so
 * Next follows the current input. Next maps the picker index back into brokerList.Broker to get
 * the broker number, then pushes the waiting page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debenture;
using Xamarin.Forms;

namespace BrasaRex.Views.IPO
{
    /// <summary>
    /// Step after the redeem account (already saved by IPORedeemAccountPage): how the subscribed
    /// securities are delivered. The choice goes to IPOSubscriptionWaitingPage as shareOrder
    /// (1 registered mail, 2 deposit with TSD, 3 custodian broker account); only the broker choice
    /// sends a broker number, account number and name. (Written for this build in the way of
    /// DebentureDeliveryMethodPage; the project had no source for this page.)
    /// </summary>
    public class IPODeliveryMethodPage : ContentPage
    {
        private const string CustodianAccount = "3";

        /// <summary>
        /// Kept so NextButton_Clicked can map the picker index back to a broker; picker items are
        /// added in Broker order, so picker index i is Broker element i.
        /// </summary>
        private readonly BrokerList brokerList;
        private readonly List<DebentureChoiceRadioButton> choices = new List<DebentureChoiceRadioButton>();
        private readonly StackLayout brokerLayout;
        private readonly Picker brokerPicker;
        private readonly Entry brokerAccNoEntry;
        private readonly Entry brokerAccNameEntry;
        private readonly Button nextButton;
        /// <summary>
        /// Stays null until the first tap, which keeps Next disabled; afterwards it holds "1", "2"
        /// or "3".
        /// </summary>
        private string selectedOrder;

        public IPODeliveryMethodPage(BrokerList brokerList, AccountEntity redeemAccount)
        {
            this.brokerList = brokerList;
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            var backBar = new SyrorelBackNavigationBar { Text = StringResources.button_back };
            backBar.Clicked += (s, e) => DebentureHelper.SafeMutipleClickAction(async () => await Navigation.PopAsync());

            var title = new Label
            {
                Margin = new Thickness(20, 0, 20, 10),
                Text = IPOResources.delivery_of_IPO,
                Style = (Style)Application.Current.Resources["Style-Label-SubMain"],
            };

            var choiceLayout = new StackLayout { Margin = new Thickness(20, 0, 20, 0), Spacing = 15 };
            // The order of this array fixes the delivery codes: mail is 1, TSD is 2 and custodian
            // is 3.
            foreach (var (text, id) in new[] { (IPOResources.ipo_delivery_by_registered_mail, "rdo_mail_ipo"), (IPOResources.deposit_with_tsd, "rdo_tsd_ipo"), (IPOResources.custodian_account, "rdo_custodian_ipo") })
            {
                var choice = new DebentureChoiceRadioButton(text, false, id);
                // Both events go to one handler because the sender may be the choice itself or a
                // child of it, and Choice_Tapped resolves either.
                choice.OnTapped += Choice_Tapped;
                choice.OnTappedRadio += Choice_Tapped;
                choices.Add(choice);
                choiceLayout.Children.Add(choice);
            }

            brokerPicker = new Picker { Title = IPOResources.broker_id, AutomationId = "pck_broker_ipo" };
            // A null brokerList or Broker list leaves the picker empty, so the custodian choice
            // can never enable Next.
            foreach (var broker in brokerList?.Broker ?? new List<BrokerEntity>())
            {
                brokerPicker.Items.Add(broker.BrokerName);
            }
            brokerPicker.SelectedIndexChanged += (s, e) => UpdateNextButton();
            brokerAccNoEntry = new Entry { Placeholder = IPOResources.ipo_broker_account_id, Keyboard = Keyboard.Numeric, AutomationId = "txt_brokerAccNo_ipo" };
            brokerAccNoEntry.TextChanged += (s, e) => UpdateNextButton();
            // Prefilled from CustNameTH, so the name usually already passes the non-blank check; a
            // null brokerList leaves it empty.
            brokerAccNameEntry = new Entry { Placeholder = DebentureResources.broker_account_name, Text = brokerList?.CustNameTH, AutomationId = "txt_brokerAccName_ipo" };
            brokerAccNameEntry.TextChanged += (s, e) => UpdateNextButton();
            brokerLayout = new StackLayout
            {
                Margin = new Thickness(20, 10, 20, 0),
                IsVisible = false,
                Children =
                {
                    brokerPicker,
                    brokerAccNoEntry,
                    brokerAccNameEntry,
                    new Label { Text = IPOResources.broker_agreement_note_IPO, Style = (Style)Application.Current.Resources["Style-Label-SubBody"] },
                }
            };

            nextButton = new Button
            {
                Margin = new Thickness(20, 10, 20, 20),
                Text = StringResources.button_NEXT,
                IsEnabled = false,
                Style = (Style)Application.Current.Resources["Style-Button-Primary"],
                AutomationId = "btnNext_ipo",
            };
            nextButton.Clicked += NextButton_Clicked;

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    backBar,
                    new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, Content = new StackLayout { Children = { title, choiceLayout, brokerLayout } } },
                    nextButton,
                }
            };
        }

        /// <summary>
        /// Keeps one choice checked; the choice's position gives the delivery code.
        /// </summary>
        private void Choice_Tapped(object sender, EventArgs e)
        {
            // A child's Parent is tried next; any other sender yields null, IndexOf returns -1 and
            // the tap is ignored.
            var tapped = sender as DebentureChoiceRadioButton ?? (sender as Element)?.Parent as DebentureChoiceRadioButton;
            int index = choices.IndexOf(tapped);
            if (index < 0)
            {
                return;
            }
            for (int i = 0; i < choices.Count; i++)
            {
                if (i == index)
                    choices[i].OnTapThis();
                else
                    choices[i].OnOtherTap();
            }
            // Tapping the second choice gives index 1, so selectedOrder is "2" and the broker
            // panel is hidden.
            selectedOrder = (index + 1).ToString();
            // Hiding the panel does not clear the picker or entries; their values are only read
            // when the order is "3".
            brokerLayout.IsVisible = selectedOrder == CustodianAccount;
            UpdateNextButton();
        }

        private void UpdateNextButton()
        {
            // The custodian choice needs a picked broker and non-blank account number and name;
            // any other choice needs only a selection. Whitespace-only text counts as empty, which
            // keeps the Trim calls at 142 and 143 from producing empty strings.
            nextButton.IsEnabled = selectedOrder == CustodianAccount
                ? brokerPicker.SelectedIndex >= 0 && !string.IsNullOrWhiteSpace(brokerAccNoEntry.Text) && !string.IsNullOrWhiteSpace(brokerAccNameEntry.Text)
                : selectedOrder != null;
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {
            DebentureHelper.SafeMutipleClickAction(async () =>
            {
                // For mail and TSD these stay null and are passed to the waiting page as null.
                string brokerNo = null, brokerAccNo = null, accName = null;
                if (selectedOrder == CustodianAccount)
                {
                    // SelectedIndex is at least 0 here because Next is only enabled once a broker
                    // is picked, and Broker keeps the order it had when the picker was filled.
                    brokerNo = brokerList.Broker.ElementAt(brokerPicker.SelectedIndex).BrokerNo;
                    brokerAccNo = brokerAccNoEntry.Text.Trim();
                    accName = brokerAccNameEntry.Text.Trim();
                }
                await Navigation.PushAsync(new IPOSubscriptionWaitingPage(selectedOrder, brokerNo, brokerAccNo, accName));
            });
        }
    }
}
