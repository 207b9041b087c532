/*
 * Builds an account-opening address page in code and records which address documents should be
 * sent to. The page shows a back bar, a title, a scrolling list of the ID-card, current and
 * working addresses, four radio choices for the sending address, a framed "other" address, and a
 * Next button. Radio changes and Edit taps turn the selection into a code from "0" to "3" in
 * SenddingaddressType and copy the bound address texts into a new ResetData on App.ResetData. Edit
 * taps and Next both push MFAOInfo3; Next first stores a RegisterLastSendddresssModel on
 * App.RegisterLastSendddress. The layout fields are set only in InitializeComponent, so it must
 * run before any handler reads them.
 */
using Newtonsoft.Json.Linq;
using BrasaRex.Models.Responses;
using BrasaRex.Views.Popups;
using BrasaRex.Views.Custom;
using System;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using BrasaRex.Models;
using System.Linq;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
 

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    	public partial class MFAOInfo3Address : ContentPage
    {
        #region Layout
        /// <summary>
        /// RSAddressAction switches IsEnabled on these entries, stacks and the frame to match the
        /// chosen radio; the four RS fields are read by every handler to work out the
        /// sending-address code.
        /// </summary>
        SyrorelEntryLineColor EntryAddressInIDcard;
        SyrorelEntryLineColor EntryAddressCurrentAddress;
        StackLayout STAddressWorkingAddress;
        SyrorelEntryLineColor EntryAddressWorkingAddress;
        SyrorelRadioSelection RSAddressIDcard;
        SyrorelRadioSelection RSAddressCurrentAddress;
        SyrorelRadioSelection RSAddressWorkingAddress;
        SyrorelRadioSelection RSAddressOther;
        StackLayout STAddressOther;
        CustomFrame CFAddressOther;
        Button btnNext;

        /// <summary>
        /// The root grid has four rows: the back bar and the title size to their content, the
        /// scroll view takes the remaining height, and Next sits in a fixed 94-unit row, so the
        /// button stays visible while the address list scrolls.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = GetStaticResourceColor("WhiteBackgroundColor");

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(94) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var backBar = new SyrorelBackNavigationBar
            {
                AutomationId = "btn_back_mutualfund",
                Text = Translate("btnBack")
            };
            backBar.Clicked += btnBack_Clicked;
            Grid.SetRow(backBar, 0);
            Grid.SetColumn(backBar, 0);
            rootGrid.Children.Add(backBar);

            var lblTitle = new Label
            {
                AutomationId = "lbl_profile_mutualfund",
                Margin = new Thickness(20, 0, 20, 0),
                Text = Translate("txtTitleOpenAccount"),
                VerticalTextAlignment = TextAlignment.Start
            };
            lblTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            Grid.SetRow(lblTitle, 1);
            Grid.SetColumn(lblTitle, 0);
            rootGrid.Children.Add(lblTitle);

            var scrollView = new ScrollView { VerticalOptions = LayoutOptions.StartAndExpand };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);

            var content = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(20, 30, 0, 0)
            };

            var lblAddressInfo = new Label
            {
                AutomationId = "lbl_addressinfo_mutualfund",
                Text = Translate("txtAddressInfo")
            };
            lblAddressInfo.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            content.Children.Add(lblAddressInfo);

            // Address on ID card
            var idCardGrid = CreateAddressGrid();
            var lblIDcardTitle = CreateCaptionLabel("lbl_registaddresstitle_mutualfund", "txtAddressInIDcard");
            lblIDcardTitle.Margin = new Thickness(0, 30, 0, 0);
            Grid.SetRow(lblIDcardTitle, 0);
            idCardGrid.Children.Add(lblIDcardTitle);
            var lblIDcard = CreateValueLabel("lbl_registaddress_mutualfund", "TxtAddressInIDcard", LayoutOptions.Center);
            Grid.SetRow(lblIDcard, 1);
            idCardGrid.Children.Add(lblIDcard);
            content.Children.Add(idCardGrid);

            EntryAddressInIDcard = CreateEntryLine();
            content.Children.Add(EntryAddressInIDcard);

            // Current address
            var currentGrid = CreateAddressGrid();
            var currentHeader = CreateHeaderRow(
                CreateCaptionLabel("lbl_currentaddresstitle_mutualfund", "txtAddressCurrentAddress"),
                CreateEditLabel("btn_editcurrentaddress_mutualfund", new Thickness(0, 0, 20, 0)),
                editCurrentAddress_Tapped);
            Grid.SetRow(currentHeader, 0);
            currentGrid.Children.Add(currentHeader);
            var lblCurrent = CreateValueLabel("lbl_currentaddress_mutualfund", "TxtAddressCurrentAddress", LayoutOptions.Center);
            Grid.SetRow(lblCurrent, 1);
            currentGrid.Children.Add(lblCurrent);
            content.Children.Add(currentGrid);

            EntryAddressCurrentAddress = CreateEntryLine();
            content.Children.Add(EntryAddressCurrentAddress);

            // Working address
            STAddressWorkingAddress = new StackLayout();
            var workingGrid = CreateAddressGrid();
            var workingHeader = CreateHeaderRow(
                CreateCaptionLabel("lbl_workingaddresstitle_mutualfund", "txtAddressWorkingAddress"),
                CreateEditLabel("btn_workingotheraddress_mutualfund", new Thickness(0, 0, 20, 0)),
                editWorkingAddress_Tapped);
            Grid.SetRow(workingHeader, 0);
            workingGrid.Children.Add(workingHeader);
            var lblWorking = CreateValueLabel("lbl_workingaddress_mutualfund", "TxtAddressWorkingAddress", LayoutOptions.CenterAndExpand);
            Grid.SetRow(lblWorking, 1);
            workingGrid.Children.Add(lblWorking);
            STAddressWorkingAddress.Children.Add(workingGrid);

            EntryAddressWorkingAddress = CreateEntryLine();
            STAddressWorkingAddress.Children.Add(EntryAddressWorkingAddress);
            content.Children.Add(STAddressWorkingAddress);

            // Address for documents
            var lblSendingTitle = CreateCaptionLabel("lbl_sendingaddresstitle_mutualfund", "txtAddressForDocument");
            lblSendingTitle.Margin = new Thickness(0, 20, 0, 0);
            content.Children.Add(lblSendingTitle);

            RSAddressIDcard = CreateAddressRadio("rdo_registsendingaddress_mutualfund", "txtAddressIDcard", RSAddressIDcard_SelectChanged);
            content.Children.Add(RSAddressIDcard);
            RSAddressCurrentAddress = CreateAddressRadio("rdo_currentsendingaddress_mutualfund", "txtAddressCurrentAddress", RSAddressCurrentAddress_SelectChanged);
            content.Children.Add(RSAddressCurrentAddress);
            RSAddressWorkingAddress = CreateAddressRadio("rdo_workingsendingaddress_mutualfund", "txtAddressWorkingAddress", RSAddressWorkingAddress_SelectChanged);
            content.Children.Add(RSAddressWorkingAddress);
            RSAddressOther = CreateAddressRadio("rdo_othersendingaddress_mutualfund", "txtAddressOther", RSAddressOther_SelectChanged);
            content.Children.Add(RSAddressOther);

            // Other address
            STAddressOther = new StackLayout { Margin = new Thickness(0, 20, 20, 0) };
            var lblEditOther = CreateEditLabel("btn_editothersendingaddress_mutualfund", new Thickness(0));
            var editOtherTap = new TapGestureRecognizer();
            editOtherTap.Tapped += editOtherAddress_Tapped;
            lblEditOther.GestureRecognizers.Add(editOtherTap);
            STAddressOther.Children.Add(lblEditOther);

            CFAddressOther = new CustomFrame
            {
                OutlineWidth = 1d,
                HasShadow = false,
                OutlineColor = GetStaticResourceColor("LineSeparatorColor"),
                HeightRequest = 110,
                Margin = new Thickness(0, 10, 0, 0)
            };
            CFAddressOther.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);
            var lblOther = new Label
            {
                AutomationId = "lbl_othersendingaddress_mutualfund",
                TextColor = GetStaticResourceColor("WarmGrayColor")
            };
            lblOther.SetBinding(Label.TextProperty, "TxtAddressOther");
            lblOther.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            CFAddressOther.Content = lblOther;
            STAddressOther.Children.Add(CFAddressOther);
            content.Children.Add(STAddressOther);

            scrollView.Content = content;
            rootGrid.Children.Add(scrollView);

            btnNext = new Button
            {
                AutomationId = "btn_next_mutualfund",
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20),
                Text = Translate("btnNext")
            };
            btnNext.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            btnNext.Clicked += btnNext_Clicked;
            Grid.SetRow(btnNext, 3);
            Grid.SetColumn(btnNext, 0);
            rootGrid.Children.Add(btnNext);

            Content = rootGrid;
        }

        /// <summary>
        /// Runs the TranslateExtension markup extension directly against the MFAOResources class,
        /// passing a null service provider, and casts the result to string.
        /// </summary>
        string Translate(string key)
        {
            var extension = new TranslateExtension { ClassName = "MFAOResources", Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Looks in the page's own Resources first, then in the application resources; if the key
        /// is missing from both, the application indexer throws, and a value that is not a Color
        /// fails the cast.
        /// </summary>
        Color GetStaticResourceColor(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return (Color)value;
            }
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Row 0 holds the caption or header and row 1 the bound value label, which takes the
        /// remaining height.
        /// </summary>
        Grid CreateAddressGrid()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
            return grid;
        }

        /// <summary>
        /// The tap recognizer is attached to the whole horizontal row, so tapping the caption fires
        /// the handler as well as tapping the Edit label.
        /// </summary>
        StackLayout CreateHeaderRow(Label caption, Label edit, EventHandler tapped)
        {
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0)
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            header.GestureRecognizers.Add(tap);
            header.Children.Add(caption);
            header.Children.Add(edit);
            return header;
        }

        /// <summary>
        /// Captions get translated text, unlike value labels, which take their text from a binding.
        /// </summary>
        Label CreateCaptionLabel(string automationId, string textKey)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Text = Translate(textKey),
                TextColor = GetStaticResourceColor("WarmGrayColor")
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            return label;
        }

        /// <summary>
        /// EndAndExpand pushes the Edit label to the right end of its horizontal header row.
        /// </summary>
        Label CreateEditLabel(string automationId, Thickness margin)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Text = Translate("txtEdit"),
                VerticalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = margin
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            return label;
        }

        /// <summary>
        /// The text comes only from the binding path, for example "TxtAddressInIDcard", resolved
        /// against whatever binding context the page has.
        /// </summary>
        Label CreateValueLabel(string automationId, string bindingPath, LayoutOptions verticalOptions)
        {
            var label = new Label
            {
                AutomationId = automationId,
                VerticalOptions = verticalOptions,
                Margin = new Thickness(0, 0, 20, 0)
            };
            label.SetBinding(Label.TextProperty, bindingPath);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            return label;
        }

        SyrorelEntryLineColor CreateEntryLine()
        {
            // The -40 top margin pulls the entry up over the address grid above it; with its icon
            // hidden and input disabled, it shows only its line under the address.
            var entry = new SyrorelEntryLineColor { Margin = new Thickness(0, -40, 0, 0) };
            entry.SetValue(SyrorelEntryLineColor.IsVisibleIconProperty, false);
            entry.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, false);
            return entry;
        }

        /// <summary>
        /// selectChanged is the handler for this radio; every handler for these radios routes to
        /// RSAddressAction with its own name.
        /// </summary>
        SyrorelRadioSelection CreateAddressRadio(string automationId, string textKey, EventHandler selectChanged)
        {
            var radio = new SyrorelRadioSelection
            {
                AutomationId = automationId,
                TitleText = Translate(textKey),
                Margin = new Thickness(0, 10, 0, 0)
            };
            radio.SelectChanged += selectChanged;
            return radio;
        }
        #endregion

        #region Private Function
        /// <summary>
        /// Applies translated resources to the page content, sets up the toolbar, makes the page
        /// visible by setting Opacity to 1, and logs a page-view event.
        /// </summary>
        void InitEvent()
        {
            ProgressDialogService.UpdateResourceTranslated(this.Content);
            InitToolBar();
            this.Opacity = 1;
            Utils.LogFirebaseEvent(TAG, LogMethod, "User on page account opening step 1");

        }

        void InitToolBar()
        {
            try
            {
                // A missing key makes FirstOrDefault return a default pair with a null Value, and
                // the as cast gives null for any other type, so the back text is only replaced
                // when a NavigationBarModel is found.
                var toolgBarResources =
                    this.Resources.FirstOrDefault(x => x.Key.Equals("NavigationBarResources")).Value as
                    NavigationBarModel;
                if (toolgBarResources != null)
                {
                    btnBack.TextResource = toolgBarResources.BackResource;
                }
            }
            finally
            {

            }
        }
        #endregion

        #region Private Function
        /// <summary>
        /// The sender is disabled while the pop is awaited so a second tap cannot start another
        /// pop, then enabled again.
        /// </summary>
        async void btnBack_Clicked(object sender, System.EventArgs e)
        {
            if (sender is SyrorelBackNavigationBar)
            {
                var element = sender as SyrorelBackNavigationBar;
                element.IsEnabled = false;
            }
            else if (sender is Button)
            {
                var element = sender as Button;
                element.IsEnabled = false;
            }

            await SyrorelPopupNavigation.PopAsync();
            if (sender is SyrorelBackNavigationBar)
            {
                var element = sender as SyrorelBackNavigationBar;
                element.IsEnabled = true;
            }
            else if (sender is Button)
            {
                var element = sender as Button;
                element.IsEnabled = true;
            }
        }
		#endregion
        /// <summary>
        /// Edit-type codes used by the taps: 1 for the working address, 2 for the current address,
        /// 3 for the other address.
        /// </summary>
        void editCurrentAddress_Tapped(System.Object sender, System.EventArgs e)
        {
            editProfileInfo(2);
        }

        void editOtherAddress_Tapped(System.Object sender, System.EventArgs e)
        {
            editProfileInfo(3);
        }

        void editWorkingAddress_Tapped(System.Object sender, System.EventArgs e)
        {
            editProfileInfo(1);
        }

        /// <summary>
        /// Saves the current addresses and the chosen sending address, then opens MFAOInfo3 with
        /// the given edit type.
        /// </summary>
        private void editProfileInfo(int type)
        {
            // The first selected radio wins, checked in the order ID card, current, working. If
            // none of those is selected, the code becomes "3", even when the Other radio is not
            // selected either.
            if (RSAddressIDcard.IsSelected == true)
            {
                SenddingaddressType = "0";
            }
            else if (RSAddressCurrentAddress.IsSelected == true)
            {
                SenddingaddressType = "1";
            }
            else if (RSAddressWorkingAddress.IsSelected == true)
            {
                SenddingaddressType = "2";
            }
            else
            {
                SenddingaddressType = "3";
            }

            var regis = new ResetData();

            // Figure "Y" marks an edit request, while RSAddressAction sets "RSAddressAction" on
            // the same model.
            regis.Figure = "Y";
            regis.EditType = type;

            // Each text is copied only when its address property is not null; otherwise that
            // ResetData field keeps its default.
            if (TxtAddressIDcard != null)
            {
                regis.Addressidc = TxtAddressIDcard.Text;
            }

            if (TxtAddressCurrentAddress != null)
            {
                regis.AddressCurentTempRegis = TxtAddressCurrentAddress.Text;
            }

            if (TxtAddressWorkingAddress != null)
            {
                regis.AddressWorkingOfficeRegis = TxtAddressWorkingAddress.Text;
            }

            if (TxtAddressOther != null)
            {
                regis.AddressOtherFromRegis = TxtAddressOther.Text;
            }

            BrasaRex.App.ResetData = regis;

            // The push is not awaited, so this method returns before the navigation finishes.
            SyrorelPopupNavigation.PushAsync(new Views.MFAO.MFAOInfo3());
        }

        void RSAddressIDcard_SelectChanged(System.Object sender, System.EventArgs e)
        {
            RSAddressAction("RSAddressIDcard");
        }

        void RSAddressCurrentAddress_SelectChanged(System.Object sender, System.EventArgs e)
        {
            RSAddressAction("RSAddressCurrentAddress");
        }

        void RSAddressWorkingAddress_SelectChanged(System.Object sender, System.EventArgs e)
        {
            RSAddressAction("RSAddressWorkingAddress");
        }

        void RSAddressOther_SelectChanged(System.Object sender, System.EventArgs e)
        {
            RSAddressAction("RSAddressOther");
        }

        /// <summary>
        /// Runs on every radio change: saves the sending-address code and the address texts, then
        /// enables only the controls that belong to the tapped radio.
        /// </summary>
        private void RSAddressAction(string address)
        {
            if (RSAddressIDcard.IsSelected == true)
            {
                SenddingaddressType = "0";
            }
            else if (RSAddressCurrentAddress.IsSelected == true)
            {
                SenddingaddressType = "1";
            }
            else if (RSAddressWorkingAddress.IsSelected == true)
            {
                SenddingaddressType = "2";
            }
            else
            {
                SenddingaddressType = "3";
            }

            var regis = new ResetData();
            // This model replaces any ResetData that an Edit tap stored earlier, because
            // App.ResetData holds only one instance.
            regis.Figure = "RSAddressAction";

            if(TxtAddressIDcard != null)
            {
                regis.Addressidc = TxtAddressIDcard.Text;
            }

            if (TxtAddressCurrentAddress != null)
            {
                regis.AddressCurentTempRegis = TxtAddressCurrentAddress.Text;
            }

            if (TxtAddressWorkingAddress != null)
            {
                regis.AddressWorkingOfficeRegis = TxtAddressWorkingAddress.Text;
            }

            if (TxtAddressOther != null)
            {
                regis.AddressOtherFromRegis = TxtAddressOther.Text;
            }

            BrasaRex.App.ResetData = regis;

            // Everything is disabled first and the matching group is then enabled again. For
            // example, tapping the working radio leaves only STAddressWorkingAddress and its entry
            // enabled. A name not in the switch leaves all six disabled.
            CFAddressOther.IsEnabled = false;
            EntryAddressInIDcard.IsEnabled = false;
            EntryAddressCurrentAddress.IsEnabled = false;
            STAddressWorkingAddress.IsEnabled = false;
            EntryAddressWorkingAddress.IsEnabled = false;
            STAddressOther.IsEnabled = false;
            switch (address)
            {
                case "RSAddressIDcard":
                    EntryAddressInIDcard.IsEnabled = true;
                    break;
                case "RSAddressCurrentAddress":
                    EntryAddressCurrentAddress.IsEnabled = true;
                    break;
                case "RSAddressWorkingAddress":
                    STAddressWorkingAddress.IsEnabled = true;
                    EntryAddressWorkingAddress.IsEnabled = true;
                    break;
                case "RSAddressOther":
                    CFAddressOther.IsEnabled = true;
                    STAddressOther.IsEnabled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Saves the sending-address code and the address details for the next step, then opens
        /// MFAOInfo3.
        /// </summary>
        void btnNext_Clicked(System.Object sender, System.EventArgs e)
        {
            // The same priority order as in the other handlers: ID card, then current, then
            // working, and "3" for anything else.
            if (RSAddressIDcard.IsSelected == true)
            {
                SenddingaddressType = "0";
            }
            else if (RSAddressCurrentAddress.IsSelected == true)
            {
                SenddingaddressType = "1";
            }
            else if (RSAddressWorkingAddress.IsSelected == true)
            {
                SenddingaddressType = "2";
            }
            else
            {
                SenddingaddressType = "3";
            }

            // Each address block adds the text from the address property plus the area and tambol
            // ids from RegisterDetailInfoAddress; the ID card number is copied only inside the
            // ID-card block.
            LastSendddresssModel = new RegisterLastSendddresssModel();
            LastSendddresssModel.SenddingAddress = SenddingaddressType;

            if (TxtAddressIDcard != null)
            {
                LastSendddresssModel.NoIDcardTemp = RegisterDetailInfoAddress.NoIDcard;
                LastSendddresssModel.AddressidcTemp = TxtAddressIDcard.Text;
                LastSendddresssModel.AddressidcAreaTemp = RegisterDetailInfoAddress.AddressidcArea;
                LastSendddresssModel.AddressidcTambolidTemp = RegisterDetailInfoAddress.AddressidcTambolid;
            }
            if (TxtAddressCurrentAddress != null)
            {
                LastSendddresssModel.AddressCurrentTemp = TxtAddressCurrentAddress.Text;
                LastSendddresssModel.AddressCurrentAreaTemp = RegisterDetailInfoAddress.AddressCurrentArea;
                LastSendddresssModel.AddressCurrentTambolidTemp = RegisterDetailInfoAddress.AddressCurrentTambolid;
            }
            if (TxtAddressWorkingAddress != null)
            {
                LastSendddresssModel.AddressWorkingTemp = TxtAddressWorkingAddress.Text;
                LastSendddresssModel.AddressWorkingAreaTemp = RegisterDetailInfoAddress.AddressWorkingArea;
                LastSendddresssModel.AddressWorkingTambolidTemp = RegisterDetailInfoAddress.AddressWorkingTambolid;
            }
            if (TxtAddressOther != null)
            {
                LastSendddresssModel.AddressOtherTemp = TxtAddressOther.Text;
                LastSendddresssModel.AddressOtherAreaTemp = RegisterDetailInfoAddress.AddressOtherArea;
                LastSendddresssModel.AddressOtherTambolidTemp = RegisterDetailInfoAddress.AddressOtherTambolid;
            }
            // This shared model is set before MFAOInfo3 is pushed, so the next page reads this
            // selection.
            BrasaRex.App.RegisterLastSendddress = LastSendddresssModel;

            LastSendddresssModel = new RegisterLastSendddresssModel();
            LastSendddresssModel.SenddingAddress = SenddingaddressType;

            if (TxtAddressIDcard != null)
            {
                LastSendddresssModel.AddressidcTemp = TxtAddressIDcard.Text;
            }
            if (TxtAddressCurrentAddress != null)
            {
                LastSendddresssModel.AddressCurrentTemp = TxtAddressCurrentAddress.Text;
            }
            if (TxtAddressWorkingAddress != null)
            {
                LastSendddresssModel.AddressWorkingTemp = TxtAddressWorkingAddress.Text;
            }
            if (TxtAddressOther != null)
            {
                LastSendddresssModel.AddressOtherTemp = TxtAddressOther.Text;
            }

            // The push is not awaited, the same as in editProfileInfo.
            SyrorelPopupNavigation.PushAsync(new Views.MFAO.MFAOInfo3());
        }
    }
}
