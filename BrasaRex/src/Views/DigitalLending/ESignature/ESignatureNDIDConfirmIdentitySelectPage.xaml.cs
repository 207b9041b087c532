/*
 * Builds a tappable list of identity-provider banks from the list passed to the constructor, in
 * two sections: banks the user is registered with and other banks. Tapping a bank finds the node
 * and service IDs for that provider and sends the choice to the server. The page then moves to the
 * bank steps page, moves to an unsuccess page, or shows an error. The list is built once:
 * providerList and _dataLoaded are set only after a successful build, and Bank_Clicked reads
 * providerList to resolve the IDs.
 */
using System;
using System.Threading.Tasks;

using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;

using BrasaRex.SAL;

using BrasaRex.Resources;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.NDID;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureNDIDConfirmIdentitySelectPage : ContentPage
    {
        /// <summary>
        /// Set only at the end of a successful build, so coming back to this page (for example
        /// after popping the bank steps page) keeps the existing rows. After an error it stays
        /// false, so the next OnAppearing tries again.
        /// </summary>
        private bool _dataLoaded = false;

        private bool _isActivityIndicatorRunning = false;
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged, so
        /// anything bound to this property is notified each time.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get
            { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        /// <summary>
        /// The list that was actually rendered. It stays null until a build succeeds, and
        /// Bank_Clicked searches its Service entries for the node and service IDs.
        /// </summary>
        IdentityProvideList providerList;
        /// <summary>
        /// Set only by the constructor that takes a list; the parameterless constructor leaves it
        /// null.
        /// </summary>
        IdentityProvideList ResuleIdpList;

        public ESignatureNDIDConfirmIdentitySelectPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Hides the navigation bar like the parameterless constructor, and stores the list that
        /// OnAppearing renders.
        /// </summary>
        public ESignatureNDIDConfirmIdentitySelectPage(IdentityProvideList idpList)
        {
            InitializeComponent();
            ResuleIdpList = idpList;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Title and the page-view tag run on every appearance; the list is built only while
        /// _dataLoaded is false.
        /// </summary>
        protected override void OnAppearing()
        {
            Title = "ApplyNewAccountSelectIdp";
            IFinHelper.TagPostPageView(this);

            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;
                // The background task only reads the stored list and then returns to the main
                // thread, where all the view building happens.
                Task.Run(async () =>
                {
                    var result = ResuleIdpList;

                    // Every change to MainLayout below happens inside this main-thread callback.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The setter raises PropertyChanged for the bound spinner, so it runs here
                        // on the main thread.
                        IsActivityIndicatorRunning = false;

                        if (result.IsError())
                        {
                            // When IsUnsuccessPage is true the error is left silent here: no
                            // dialog and no rows, and _dataLoaded stays false.
                            if (result.IsUnsuccessPage != true)
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);     
                            }
                        }
                        else
                        {
                            // Clears the layout so each successful build starts from an empty
                            // layout.
                            MainLayout.Children.Clear();

                            #region IdpByIden
                            // Adds this section (a header, one row per entity, then a spacer) only
                            // when the list is non-null and has items; otherwise nothing is added
                            // for it.
                            if (result.IdpsByIden != null && result.IdpsByIden.Count > 0)
                            {
                                MainLayout.Children.Add(new Label
                                {
                                    Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                                    Text = BrasaRex.Resources.NDIDResources.confirmidenselect_registered_banks,
                                    Margin = new Thickness(20, 0, 0, 0)
                                });

                                foreach (var entity in result.IdpsByIden)
                                {
                                    // Each row is 50 units high. The 30x30 logo sits at y 10, so
                                    // 10 + 30 + 10 centres it vertically, and the label's left
                                    // margin of 70 clears the logo's 20 + 30 plus a 20 gap.
                                    var absoluteLayoutBank = new AbsoluteLayout
                                    {
                                        HeightRequest = 50
                                    };
                                    absoluteLayoutBank.Children.Add(
                                        new Image
                                        {
                                            Aspect = Aspect.AspectFit,
                                            Source = AccountUtils.GetCircleBankImageSource(entity.CompanyCode)
                                        },
                                        new Rectangle(20, 10, 30, 30),
                                        AbsoluteLayoutFlags.None
                                    );

                                    // Thai picks ProxyOrSubsidiaryNameTH when it is non-empty,
                                    // otherwise MarketingNameTH. Any other language uses the EN
                                    // pair the same way; for example, an empty
                                    // ProxyOrSubsidiaryNameEN falls back to MarketingNameEN.
                                    string idpName;
                                    if (PrinoMex.Current.Language == "th")
                                    {
                                        if (!string.IsNullOrEmpty(entity.ProxyOrSubsidiaryNameTH))
                                        {
                                            idpName = entity.ProxyOrSubsidiaryNameTH;
                                        }
                                        else
                                        {
                                            idpName = entity.MarketingNameTH;
                                        }
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(entity.ProxyOrSubsidiaryNameEN))
                                        {
                                            idpName = entity.ProxyOrSubsidiaryNameEN;
                                        }
                                        else
                                        {
                                            idpName = entity.MarketingNameEN;
                                        }
                                    }
                                    absoluteLayoutBank.Children.Add(
                                        new Label
                                        {
                                            Margin = new Thickness(70, 0, 20, 0),
                                            Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                                            VerticalTextAlignment = TextAlignment.Center,
                                            Text = idpName
                                        },
                                        new Rectangle(0, 0, 1, 1),
                                        AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional
                                    );
                                    // Separator line: with YProportional a Y of 1 pins it to the
                                    // row's bottom edge, the height of 1 is absolute, and the
                                    // width spans the row, indented 20 by the margin.
                                    absoluteLayoutBank.Children.Add(
                                        new BoxView
                                        {
                                            Margin = new Thickness(20, 0, 0, 0),
                                            Color = (Color)Application.Current.Resources["LineSeparatorColor"]
                                        },
                                        new Rectangle(0, 1, 1, 1),
                                        AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional
                                    );

                                    // The entity travels as CommandParameter, and Bank_Clicked
                                    // reads it back from TappedEventArgs.Parameter. Both sections
                                    // share this handler.
                                    var tapGestureRecognizer = new TapGestureRecognizer();
                                    tapGestureRecognizer.Tapped += Bank_Clicked;
                                    tapGestureRecognizer.CommandParameter = entity;
                                    absoluteLayoutBank.GestureRecognizers.Add(tapGestureRecognizer);

                                    MainLayout.Children.Add(absoluteLayoutBank);
                                }

                                // A transparent 25-unit spacer separates this section from the
                                // next.
                                MainLayout.Children.Add(new BoxView { Color = Color.Transparent, HeightRequest = 25 });
                            }
                            #endregion IdpByIden

                            #region Idp
                            // The "other banks" section uses the same row layout, but the label
                            // shows entity.IdpName directly with no language choice.
                            if (result.Idps != null && result.Idps.Count > 0)
                            {
                                MainLayout.Children.Add(new Label
                                {
                                    Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                                    Text = BrasaRex.Resources.NDIDResources.confirmidenselect_other_banks,
                                    Margin = new Thickness(20, 0, 0, 0)
                                });

                                foreach (var entity in result.Idps)
                                {
                                    var absoluteLayoutBank = new AbsoluteLayout
                                    {
                                        HeightRequest = 50
                                    };
                                    absoluteLayoutBank.Children.Add(
                                        new Image
                                        {
                                            Aspect = Aspect.AspectFit,
                                            Source = AccountUtils.GetCircleBankImageSource(entity.CompanyCode)
                                        },
                                        new Rectangle(20, 10, 30, 30),
                                        AbsoluteLayoutFlags.None
                                    );
                                    absoluteLayoutBank.Children.Add(
                                        new Label
                                        {
                                            Margin = new Thickness(70, 0, 20, 0),
                                            Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                                            VerticalTextAlignment = TextAlignment.Center,
                                            Text = entity.IdpName
                                        },
                                        new Rectangle(0, 0, 1, 1),
                                        AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional
                                    );
                                    absoluteLayoutBank.Children.Add(
                                        new BoxView
                                        {
                                            Margin = new Thickness(20, 0, 0, 0),
                                            Color = (Color)Application.Current.Resources["LineSeparatorColor"]
                                        },
                                        new Rectangle(0, 1, 1, 1),
                                        AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional
                                    );

                                    var tapGestureRecognizer = new TapGestureRecognizer();
                                    tapGestureRecognizer.Tapped += Bank_Clicked;
                                    tapGestureRecognizer.CommandParameter = entity;
                                    absoluteLayoutBank.GestureRecognizers.Add(tapGestureRecognizer);

                                    MainLayout.Children.Add(absoluteLayoutBank);
                                }

                                MainLayout.Children.Add(new BoxView { Color = Color.Transparent, HeightRequest = 25 });
                            }
                            #endregion Idp

                            // Stored only on the success path, so Bank_Clicked has a list to
                            // search only after the rows that raise it exist.
                            providerList = result;
                            _dataLoaded = true;
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Ignores the tap unless a page of this type is at the top of the navigation stack. This
        /// drops taps that arrive after another page has been pushed, such as a second tap while
        /// the first request runs.
        /// </summary>
        private void Bank_Clicked(object sender, EventArgs eventArgs)
        {
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is ESignatureNDIDConfirmIdentitySelectPage && eventArgs is TappedEventArgs)
            {
                var provider = ((TappedEventArgs)eventArgs).Parameter as IdentityProvideEntity;

                string nodeID = null;
                string serviceID = null;
                // Scans every service's authoritative sources for one whose ReferenceIdpID equals
                // the tapped provider's IdpID. The break leaves only the inner loop, so if
                // services A and B both match, the IDs from B are kept.
                if (providerList?.Service != null)
                {
                    foreach (ServiceOperationEntity serviceOperationEntity in providerList?.Service)
                    {
                        if (serviceOperationEntity.ASList?.AsSource != null)
                        {
                            foreach (AuthoritativeSourceEntity authoritativeSourceEntity in serviceOperationEntity.ASList.AsSource)
                            {
                                if (authoritativeSourceEntity.ReferenceIdpID == provider.IdpID)
                                {
                                    nodeID = authoritativeSourceEntity.NodeID;
                                    serviceID = serviceOperationEntity.ServiceID;
                                    break;
                                }
                            }
                        }
                    }
                }

                // When no source matches, the method returns silently: no waiting sign, no event
                // and no request.
                if (nodeID == null || serviceID == null)
                {
                    return;
                }


                // The waiting sign covers the page while the request runs, and the analytics event
                // records the provider's English marketing name.
                FullWaitingSign.ShowWaitingSign(this);
                PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountIdpSelect", provider.MarketingNameEN);

                Task.Run(async () =>
                {
                    // Transaction_ID, GUID and Id_No come from the shared IFinSaveDraftModel
                    // singleton, so ESignSaveAllDataModel must already be filled in before this
                    // page is used.
                    var result = await PrinoMex.Current.Connection.IFinESignatureSelectedIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, provider, nodeID, serviceID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);

                    // Removed as soon as the request returns, before the result is inspected, so
                    // it is cleared on success and on error alike.
                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            // When IsUnsuccessPage is true the flow goes to
                            // ESignatureNDIDUnsuccessPage through PushAndRemoveNavigationStack
                            // with a count of 1; any other error only shows an alert and leaves
                            // the user on this page.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                            }
                            else
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, result);
                            }
                        }
                        else
                        {
                            // Pushes on top of this page, which stays on the stack with its rows
                            // intact because _dataLoaded is already true.
                            await Navigation.PushAsync(new ESignatureNDIDConfirmIdentityBankStepsPage(provider));
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Pops this page; this handler is the page's own route back, since the system back button
        /// is consumed below.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Returning true marks the system back press as handled, so the platform does not pop the
        /// page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true; // disable back button
        }
    }
}
