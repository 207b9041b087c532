/*
 * Builds the delivery page in code and keeps its Next button in step with the user's input.
 * Tapping a choice records its code in selectedOrder, shows the broker section only for the third
 * choice and recomputes the button; picker and entry edits recompute it too. Next reads the stored
 * code and, for the broker choice, the selected broker and trimmed entries, then opens the waiting
 * page with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Debenture
{
    /// <summary>
    /// Step after the redeem account: how the subscribed debentures are delivered. The choice is
    /// sent to DebentureReserve as shareOrder (1 registered mail, 2 deposit with TSD, 3 custodian
    /// broker account); only the broker choice sends a broker number, account number and name.
    /// </summary>
    public class DebentureDeliveryMethodPage : ContentPage
    {
        /// <summary>
        /// Codes equal a choice's position plus one, so these values depend on the order of the
        /// AddChoice calls in the constructor.
        /// </summary>
        private const string DeliveryByMail = "1";
        private const string DepositWithTsd = "2";
        private const string CustodianAccount = "3";

        private readonly BrokerList brokerList;
        private readonly List<DebentureChoiceRadioButton> choices = new List<DebentureChoiceRadioButton>();
        private readonly StackLayout brokerLayout;
        private readonly Picker brokerPicker;
        private readonly Entry brokerAccNoEntry;
        private readonly Entry brokerAccNameEntry;
        private readonly Button nextButton;
        /// <summary>
        /// Null until a choice is tapped, which keeps Next disabled.
        /// </summary>
        private string selectedOrder;

        public DebentureDeliveryMethodPage(BrokerList brokerList)
        {
            this.brokerList = brokerList;
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            var backBar = new SyrorelBackNavigationBar { Text = StringResources.button_back };
            backBar.Clicked += (s, e) => DebentureHelper.SafeMutipleClickAction(async () => await Navigation.PopAsync());

            var title = new Label
            {
                Margin = new Thickness(20, 0, 20, 10),
                Text = DebentureResources.delivery_of_debenture,
                Style = (Style)Application.Current.Resources["Style-Label-SubMain"],
            };

            var choiceLayout = new StackLayout { Margin = new Thickness(20, 0, 20, 0), Spacing = 15 };
            AddChoice(choiceLayout, DebentureResources.delivery_by_registered_mail, "rdo_mail_debenture");
            AddChoice(choiceLayout, DebentureResources.deposit_with_tsd, "rdo_tsd_debenture");
            AddChoice(choiceLayout, DebentureResources.custodian_account, "rdo_custodian_debenture");

            brokerPicker = new Picker { Title = DebentureResources.custodian_account, AutomationId = "pck_broker_debenture" };
            // A null brokerList leaves the picker empty, so the broker choice can never enable
            // Next; otherwise picker indexes match brokerList.Broker positions, which
            // NextButton_Clicked relies on.
            foreach (var broker in brokerList?.Broker ?? new List<BrokerEntity>())
            {
                brokerPicker.Items.Add(broker.BrokerName);
            }
            brokerPicker.SelectedIndexChanged += (s, e) => UpdateNextButton();
            brokerAccNoEntry = new Entry { Placeholder = DebentureResources.broker_account_id, Keyboard = Keyboard.Numeric, AutomationId = "txt_brokerAccNo_debenture" };
            brokerAccNoEntry.TextChanged += (s, e) => UpdateNextButton();
            // Prefilled from the broker list, so the name check may already pass before the user
            // types.
            brokerAccNameEntry = new Entry { Placeholder = DebentureResources.broker_account_name, Text = brokerList?.CustNameTH, AutomationId = "txt_brokerAccName_debenture" };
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
                    new Label { Text = DebentureResources.custodian_account_note, Style = (Style)Application.Current.Resources["Style-Label-SubBody"] },
                    new Label { Text = DebentureResources.broker_agreement_note, Style = (Style)Application.Current.Resources["Style-Label-SubBody"] },
                }
            };

            // Starts disabled; only UpdateNextButton turns it on.
            nextButton = new Button
            {
                Margin = new Thickness(20, 10, 20, 20),
                Text = StringResources.button_NEXT,
                IsEnabled = false,
                Style = (Style)Application.Current.Resources["Style-Button-Primary"],
                AutomationId = "btnNext_debenture",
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

        private void AddChoice(StackLayout layout, string text, string automationId)
        {
            // Taps on the row and on its radio go to one handler, which finds the choice from
            // either sender.
            var choice = new DebentureChoiceRadioButton(text, false, automationId);
            choice.OnTapped += Choice_Tapped;
            choice.OnTappedRadio += Choice_Tapped;
            choices.Add(choice);
            layout.Children.Add(choice);
        }

        /// <summary>
        /// Keeps one choice checked; the choice's position gives the delivery code.
        /// </summary>
        private void Choice_Tapped(object sender, EventArgs e)
        {
            // The sender is either the choice itself or a child element whose parent is the
            // choice; anything else yields null and index -1.
            var tapped = sender as DebentureChoiceRadioButton ?? (sender as Element)?.Parent as DebentureChoiceRadioButton;
            int index = choices.IndexOf(tapped);
            if (index < 0)
            {
                // An unrecognised sender leaves the selection and the button untouched.
                return;
            }
            for (int i = 0; i < choices.Count; i++)
            {
                if (i == index)
                {
                    choices[i].OnTapThis();
                }
                else
                {
                    choices[i].OnOtherTap();
                }
            }
            // Tapping the third choice gives index 2 and code "3", which shows the broker section.
            selectedOrder = (index + 1).ToString();
            brokerLayout.IsVisible = selectedOrder == CustodianAccount;
            UpdateNextButton();
        }

        /// <summary>
        /// For the broker choice Next needs a picked broker and a non-blank account number and
        /// name; for mail or TSD it is always on; with no choice yet it stays off.
        /// </summary>
        private void UpdateNextButton()
        {
            if (selectedOrder == CustodianAccount)
            {
                nextButton.IsEnabled = brokerPicker.SelectedIndex >= 0
                    && !string.IsNullOrWhiteSpace(brokerAccNoEntry.Text)
                    && !string.IsNullOrWhiteSpace(brokerAccNameEntry.Text);
            }
            else
            {
                nextButton.IsEnabled = selectedOrder == DeliveryByMail || selectedOrder == DepositWithTsd;
            }
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {
            DebentureHelper.SafeMutipleClickAction(async () =>
            {
                string brokerNo = null, brokerAccNo = null, accName = null;
                if (selectedOrder == CustodianAccount)
                {
                    // Indexing is safe here because Next is enabled in this mode only with
                    // SelectedIndex >= 0 and non-blank texts; the broker values stay null for the
                    // other choices.
                    brokerNo = brokerList.Broker.ElementAt(brokerPicker.SelectedIndex).BrokerNo;
                    brokerAccNo = brokerAccNoEntry.Text.Trim();
                    accName = brokerAccNameEntry.Text.Trim();
                }
                await Navigation.PushAsync(new DebentureSubscriptionWaitingPage(selectedOrder, brokerNo, brokerAccNo, accName));
            });
        }
    }
}
