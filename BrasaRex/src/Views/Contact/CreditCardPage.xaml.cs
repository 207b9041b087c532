/*
 * Shows contacts fetched from the connection as a grouped, filterable list, and lets the user call
 * a contact or open its website, email, Facebook or Twitter link. On the first appearance with
 * nothing loaded, RefreshContents runs in the background and rebuilds three things: Grouped, which
 * the list binds to, tempGrouped, the full copy, and header, the filter choices. FilterTapped
 * offers those headers, and HeaderFilter refills Grouped from tempGrouped. The tap handlers find
 * the phone number or the matching SubContactModel by reading labels out of the tapped row's
 * visual tree, so they depend on the child order in the XAML.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Contact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditCardPage : ContentPage
    {
        public CreditCardPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            this.Grouped = new ObservableCollection<GroupContactModel>();
            this.tempGrouped = new ObservableCollection<GroupContactModel>();
            this.header = new List<string>();

            // The page is its own binding source, so the XAML binds straight to Grouped and the
            // Is* flags declared below.
            BindingContext = this;
        }

        /// <summary>
        /// Holds the filter choices: entry 0 is the all-categories text, then one upper-cased group
        /// name per contact, in the order the server returned them.
        /// </summary>
        List<string> header;

        public ObservableCollection<GroupContactModel> Grouped { get; set; }

        /// <summary>
        /// Keeps every group from the last successful load so filtering can bring back groups
        /// cleared from Grouped; both collections hold the same group instances.
        /// </summary>
        ObservableCollection<GroupContactModel> tempGrouped { get; set; }

        /// <summary>
        /// Set true only when a load fails while nothing is shown; OnAppearing then skips loading,
        /// so only pull-to-refresh tries again.
        /// </summary>
        bool _isContactNoData = false;
        public bool IsContactNoData
        {
            get { return _isContactNoData; }
            set
            {
                _isContactNoData = value;
                OnPropertyChanged("IsContactNoData");
            }
        }

        bool _isIndicatorRunning = false;
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        bool _isPullToRefresh = false;
        public bool IsPullToRefresh
        {
            get { return _isPullToRefresh; }
            set
            {
                _isPullToRefresh = value;
                OnPropertyChanged("IsPullToRefresh");
            }
        }

        bool _isFilterVisible = false;
        public bool IsFilterVisible
        {
            get { return _isFilterVisible; }
            set
            {
                _isFilterVisible = value;
                OnPropertyChanged("IsFilterVisible");
            }
        }

        SyrorelConnection connection = PrinoMex.Current.Connection;

        private async void FilterTapped(object sender, EventArgs e)
        {
            // header stays empty until a load succeeds, so a tap before then does nothing.
            if (header.Count != 0)
            {
                var action = await DisplayActionSheet(null, LandingResources.contact_cancel, null, header.ToArray());

                // Any other result, including null, goes to HeaderFilter, whose empty check
                // ignores null.
                if (action != LandingResources.contact_cancel)
                {
                    HeaderFilter(action);
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Loads only when the list is empty and no failure was flagged, so coming back to
                // the page keeps the current list.
                if (this.Grouped.Count == 0 && !this.IsContactNoData)
                {
                    // The task is started but not awaited, so the try block covers only starting
                    // it, not the load itself.
                    var actWhenVisible = Task.Run(async () =>
                    {
                        await RefreshContents();
                    });
                }
            }
            catch (Exception)
            {

            }

            PrinoMex.Current.SendAnalyticsScreen("Contact Credit Card");
        }

        /// <summary>
        /// Fetches the contact list and rebuilds the collections. The rebuild is posted to the main
        /// thread because Grouped and the flags are bound to the UI.
        /// </summary>
        private async Task RefreshContents()
        {
            IsIndicatorRunning = true;

            var response = await connection.ListContactUs();

            this.IsIndicatorRunning = false;

            if (!response.IsError())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.Grouped.Clear();
                    this.tempGrouped.Clear();
                    this.header.Clear();

                    // Pull-to-refresh is switched off while the collections are cleared and
                    // refilled, then switched back on at the end of the block.
                    this.IsPullToRefresh = false;

                    // The all-categories entry is added first so it always heads the filter sheet.
                    header.Add(LandingResources.contact_all_categories);

                    foreach (var contact in response.ContactList)
                    {
                        // The header is upper-cased here and the same text goes into header, so
                        // HeaderFilter's exact string match finds the group.
                        var group = new GroupContactModel { GroupHeader = contact.ContactName.ToUpper(), ContectID = contact.ContactID };
                        header.Add(contact.ContactName.ToUpper());

                        foreach (var subContact in contact.SubContact)
                        {
                            group.Add(new SubContactModel()
                            {
                                ContactName = subContact.ContactName,
                                TelNO = TelNOFormat(subContact.TelNO),
                                LogoPath = subContact.LogoPath,
                                Website = subContact.WebSite,
                                Email = subContact.Email,
                                Facebook = subContact.FaceBook,
                                Twitter = subContact.Twitter,
                                ContactID = subContact.ContactID,
                                ParentContactID = subContact.ParentContactID
                            });
                        }

                        this.Grouped.Add(group);
                        this.tempGrouped.Add(group);
                    }

                    this.IsContactNoData = false;
                    this.IsFilterVisible = true;
                    this.IsPullToRefresh = true;
                });
            }
            else if (this.Grouped.Count == 0)
            {
                // On error the existing list is kept; the no-data state is shown only when there
                // is nothing to keep.
                this.IsContactNoData = true;
                this.IsFilterVisible = false;
            }

            // Runs on every path, so pull-to-refresh is available again even after an error.
            this.IsPullToRefresh = true;
        }

        private void PhoneCallTapped(object sender, EventArgs args)
        {
            // Walks up from the tapped image to its grid, takes that grid's second child grid, and
            // from it the second label, which holds the number as shown. The dashes added by
            // TelNOFormat are stripped before dialing, e.g. "02-123-4567" becomes "021234567".
            var grid = (sender as Image).Parent as Grid;
            var contactGrid = grid.Children[1] as Grid;
            var phoneNo = (contactGrid.Children[1] as Label).Text.Replace("-", string.Empty);

            if (!string.IsNullOrEmpty(phoneNo))
            {
                DependencyService.Get<IPhoneCall>().MakeCall(phoneNo);
            }
        }

        private async void ContactMoreTapped(object sender, EventArgs args)
        {
            var selectedSubContact = GetSelectedSubContact(sender, args);
            // Options are offered only for links that are not empty, always in the order website,
            // email, Facebook, Twitter.
            var moreOptions = new List<string>();

            if (!string.IsNullOrEmpty(selectedSubContact.Website))
            {
                moreOptions.Add(LandingResources.contact_visit_website);
            }

            if (!string.IsNullOrEmpty(selectedSubContact.Email))
            {
                moreOptions.Add(LandingResources.contact_via_email);
            }

            if (!string.IsNullOrEmpty(selectedSubContact.Facebook))
            {
                moreOptions.Add(LandingResources.contact_via_facebook);
            }

            if (!string.IsNullOrEmpty(selectedSubContact.Twitter))
            {
                moreOptions.Add(LandingResources.contact_via_twitter);
            }

            if (moreOptions.Count != 0)
            {
                var action = await DisplayActionSheet(null, LandingResources.contact_cancel, null, moreOptions.ToArray());

                if (action == LandingResources.contact_visit_website)
                {
                    Device.OpenUri(new Uri(selectedSubContact.Website));
                }

                if (action == LandingResources.contact_via_email)
                {
                    // The address is turned into a mailto URI so the device's mail handler opens
                    // it.
                    Device.OpenUri(new Uri("mailto:" + selectedSubContact.Email));
                }

                if (action == LandingResources.contact_via_facebook)
                {
                    Device.OpenUri(new Uri(selectedSubContact.Facebook));
                }

                if (action == LandingResources.contact_via_twitter)
                {
                    Device.OpenUri(new Uri(selectedSubContact.Twitter));
                }
            }
        }

        /// <summary>
        /// Reads the parent and contact IDs from the second and third children of the tapped
        /// StackLayout. It searches tempGrouped rather than Grouped, so a match is found whatever
        /// filter is active, and it returns null when no pair matches.
        /// </summary>
        private SubContactModel GetSelectedSubContact(object sender, EventArgs args)
        {
            var parentContactIDLabel = (sender as StackLayout).Children[1] as Label;
            var contactIDLabel = (sender as StackLayout).Children[2] as Label;

            var parentContactID = int.Parse(parentContactIDLabel.Text);
            var contactID = int.Parse(contactIDLabel.Text);

            foreach (var parent in this.tempGrouped)
            {
                if (parent.ContectID == parentContactID)
                {
                    foreach (var child in parent)
                    {
                        if (child.ContactID == contactID)
                        {
                            return child;
                        }
                    }
                }
            }

            return null;
        }

        private void OnRefreshing(object sender, EventArgs args)
        {
            // RefreshContents is not awaited, so EndRefresh stops the list's spinner right away
            // while the load goes on and IsIndicatorRunning shows progress.
            RefreshContents();
            listView.EndRefresh();
        }

        /// <summary>
        /// The all-categories choice copies every group back. Any other header shows only the first
        /// group whose header equals it, because of the break.
        /// </summary>
        private void HeaderFilter(string groupHeader)
        {
            if (!string.IsNullOrEmpty(groupHeader))
            {
                this.Grouped.Clear();

                foreach (var item in this.tempGrouped)
                {
                    if (groupHeader == LandingResources.contact_all_categories)
                    {
                        this.Grouped.Add(item);
                    }
                    else
                    {
                        if (item.GroupHeader == groupHeader)
                        {
                            this.Grouped.Add(item);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nine-character numbers are split 2-3-4 when they start with "02" and 3-3-3 otherwise;
        /// any other length is returned unchanged. For example, "021234567" becomes "02-123-4567"
        /// and "081234567" becomes "081-234-567".
        /// </summary>
        private string TelNOFormat(string telNo)
        {
            var format = "{0}-{1}-{2}";

            if (telNo.Length == 9)
            {
                if (telNo.Substring(0, 2) == "02")
                {
                    return string.Format(format, telNo.Substring(0, 2), telNo.Substring(2, 3), telNo.Substring(5, 4));
                }
                else
                {
                    return string.Format(format, telNo.Substring(0, 3), telNo.Substring(3, 3), telNo.Substring(6, 3));
                }
            }

            return telNo;
        }

        public void Selected(object sender, SelectedItemChangedEventArgs selected)
        {
            // Clears the selection so a tapped row does not stay highlighted and can be chosen
            // again.
            listView.SelectedItem = null;
        }
    }
}
