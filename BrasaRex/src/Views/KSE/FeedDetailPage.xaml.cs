/*
 * Shows one published content item in a web view and offers the actions attached to it. On its
 * first appearance the page fetches the item by the id taken from the feed, picks Thai or English
 * text and image by the current language, and wraps them in an HTML page. It also turns each of
 * the item's three action slots into either the single register/apply button or an entry in an
 * action-sheet list. Tapping share opens that list, and DoAction matches the chosen label back
 * against the cached item to share, call, open a link or start an email. The page is its own
 * binding context, and every bindable property raises a change notification.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Services.NavigationUtils;
using static BrasaRex.Views.Custom.FullWaitingSign;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedDetailPage : ContentPage
    {
        private bool _isRegister;
        private bool _isApply;
        private bool _isApplyButtonVisible;
        private bool _isHasRegisterOrApplyButton;
        private string _headName;
        private string _headline;
        private string _detail;
        private bool _isShareVisible;
        private string _buttonText;
        /// <summary>
        /// Item fetched in Loading. It stays null if the fetch returns an error result, and
        /// DoAction reads it without checking.
        /// </summary>
        private ContentPublishedBusinessEntity _content;
        private string _navigateText;
        /// <summary>
        /// Guards Loading so the fetch and the list building run once per page instance, even
        /// though OnAppearing can fire many times.
        /// </summary>
        private bool _isLoaded;
        private int _contentId;
        private string _productCode;
        /// <summary>
        /// Assigned only in the share branch and only when some slot's type is MORE_DETAIL.
        /// Otherwise it keeps its earlier value, which starts as null.
        /// </summary>
        private string _linkUrl;
        private string _pictureUrl;
        private string _name;
        private string _caption;
        private string _description;

        /// <summary>
        /// True once any slot maps to BUTTON_REGISTER. Button_Clicked forwards it to
        /// RegistrationDetailPage, so apply content passes false there.
        /// </summary>
        public bool IsRegister
        {
            get => _isRegister;
            set
            {
                _isRegister = value;
                OnPropertyChanged(nameof(IsRegister));
            }
        }

        /// <summary>
        /// Set true when any slot maps to BUTTON_APPLY. Nothing in the code resets it.
        /// </summary>
        public bool IsApply
        {
            get => _isApply;
            set
            {
                _isApply = value;
                OnPropertyChanged(nameof(IsApply));
            }
        }

        public bool IsApplyButtonVisible
        {
            get => _isApplyButtonVisible;
            set
            {
                _isApplyButtonVisible = value;
                OnPropertyChanged(nameof(IsApplyButtonVisible));
            }
        }

        /// <summary>
        /// Set true for either register or apply. The code never sets it back to false.
        /// </summary>
        public bool IsHasRegisterOrApplyButton
        {
            get => _isHasRegisterOrApplyButton;
            set
            {
                _isHasRegisterOrApplyButton = value;
                OnPropertyChanged(nameof(IsHasRegisterOrApplyButton));
            }
        }

        /// <summary>
        /// Holds the localized name first, then the same text wrapped in a p element, because it is
        /// spliced into the HTML.
        /// </summary>
        public string HeadName
        {
            get => _headName;
            set
            {
                _headName = value;
                OnPropertyChanged(nameof(HeadName));
            }
        }

        public string Headline
        {
            get => _headline;


            set
            {
                _headline = value;
                OnPropertyChanged(nameof(Headline));
            }
        }

        public string Detail
        {
            get => _detail;


            set
            {
                _detail = value;
                OnPropertyChanged(nameof(Detail));
            }
        }

        /// <summary>
        /// Recomputed at the end of loading: true exactly when ls has at least one entry.
        /// </summary>
        public bool IsShareVisible
        {
            get => _isShareVisible;
            set
            {
                _isShareVisible = value;
                OnPropertyChanged(nameof(IsShareVisible));
            }
        }

        /// <summary>
        /// Label of the single register/apply button. When several slots qualify, the last slot
        /// processed sets the final text.
        /// </summary>
        public string ButtonText
        {
            get => _buttonText;


            set
            {
                _buttonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }

        public string NavigateText
        {
            get => _navigateText;


            set
            {
                _navigateText = value;
                OnPropertyChanged(nameof(NavigateText));
            }
        }

        private FeedType _feedType { get; set; }
        private string _headerImage;

        public string HeaderImage
        {
            get => _headerImage;
            set
            {
                _headerImage = value;
                OnPropertyChanged(nameof(HeaderImage));
            }
        }

        public FeedDetailPage(string pageTitle,FeedType feedType,FeedModel feed)
        {
            InitializeComponent();
            // Hides the navigation bar, so BackButtonTapped provides the way back.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigateText = pageTitle;
            _feedType = feedType;
            // Only the content id is kept from the feed, so feed must not be null.
            _contentId = feed.ContentId;
            // XAML bindings resolve against the properties declared above.
            BindingContext = this;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Wraps the page in a new NavigationPage so the modal has its own navigation stack. It
            // passes the id as text plus IsRegister.
            NavigationPage navigationPage =
                new NavigationPage(new RegistrationDetailPage(_contentId.ToString(),IsRegister));
            await Navigation.PushModalAsync(navigationPage);
        }

        

        private async void BackButtonTapped(object sender, EventArgs e)
        {
            // PopPage comes from NavigationUtils through the static import.
            await PopPage(this);
        }

        /// <summary>
        /// Action labels for the share sheet, filled once in Loading in slot order 1, 2, 3, then
        /// the share label if SharedFacebook is set. A label can appear twice; for example, two
        /// MORE_DETAIL slots both add the detail label.
        /// </summary>
        private List<string> ls = new List<string>();

        /// <summary>
        /// Shows ls as an action sheet and passes the picked label to DoAction. Picking cancel
        /// returns the cancel label, which matches no branch, so nothing happens. DoAction runs
        /// inside the try, so its exceptions are swallowed here.
        /// </summary>
        private async void Share_Tapped(object sender, EventArgs e)
        {
            try
            {
              
                if (ls.Count != 0)
                {
                    // Set again before showing the sheet, although Loading already set it when ls
                    // had entries.
                    IsShareVisible = true;
                    var answer = await DisplayActionSheet(null, KSEResources.kse_cancel,
                        null, ls.ToArray());
                    DoAction(answer);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Compares the label with the same resource strings Loading put into ls. The labels must
        /// stay distinct for the branches to be told apart.
        /// </summary>
        private void DoAction(string action)
        {
            if (action == KSEResources.kse_action_share)
            {
                // Any language value other than "th" uses the English fields.
                if (PrinoMex.Current.Language == "th")
                {
                    // The lazy pattern replaces each HTML tag with a newline, so "<p>Hi</p>"
                    // becomes "\nHi\n". A null field makes Regex.Replace throw, and the catch in
                    // Share_Tapped absorbs it.
                    _name = Regex.Replace(_content.NameThai, "<.*?>", "\n");
                    _caption = Regex.Replace(_content.HeadlineThai, "<.*?>", "\n");
                    _description = Regex.Replace(_content.DetailThai, "<.*?>", "\n");
                    _pictureUrl = Regex.Replace(_content.ImageThaiPath, "<.*?>", "\n");
                }
                else
                {
                    _name = Regex.Replace(_content.NameEnglish, "<.*?>", "\n");
                    _caption = Regex.Replace(_content.HeadlineEnglish, "<.*?>", "\n");
                    _description = Regex.Replace(_content.DetailEnglish, "<.*?>", "\n");
                    _pictureUrl = Regex.Replace(_content.ImageEnglishPath, "<.*?>", "\n");
                }

                // The share link is the URL of the first slot, checked 1 to 3, whose type is
                // MORE_DETAIL. This holds even if that slot's empty URL gave no detail entry.
                if (_content.ActionType1 == (int) ACTION_TYPE.MORE_DETAIL)
                {
                    _linkUrl = _content.ActionURL1;
                }
                else if (_content.ActionType2 == (int) ACTION_TYPE.MORE_DETAIL)
                {
                    _linkUrl = _content.ActionURL2;
                }
                else if (_content.ActionType3 == (int) ACTION_TYPE.MORE_DETAIL)
                {
                    _linkUrl = _content.ActionURL3;
                }

                // Without a link the user sees an alert instead. DisplayAlert is not awaited, so
                // DoAction returns at once.
                if (!string.IsNullOrEmpty(_linkUrl))
                {
                    DependencyService.Get<IFacebookService>().Share(_linkUrl, _name, _description, _pictureUrl);
                }
                else
                {
                    DisplayAlert("", KSEResources.kse_dont_have_content_alert, StringResources.button_ok);
                }
            }
            else if (action == KSEResources.kse_action_call_to_bank)
            {
                // Always reads slot 1's product code, whichever slot produced the call label.
                // Hyphens are removed before dialing, so "12-34" is dialed as "1234".
                var pc = _content.ActionProductCode1;
                if (!string.IsNullOrEmpty(pc))
                {
                    var code = pc.Replace("-", string.Empty);
                    DependencyService.Get<IPhoneCall>().MakeCall(code);
                }
            }
            else if (action == KSEResources.kse_action_detail)
            {
                // Opens the URL of the first MORE_DETAIL slot. The Uri constructor throws on a
                // null or malformed URL, and Share_Tapped's catch absorbs that.
                if (_content.ActionType1 == (int)ACTION_TYPE.MORE_DETAIL)
                {
                    Device.OpenUri( new Uri(_content.ActionURL1));
                }
                else if (_content.ActionType2 == (int)ACTION_TYPE.MORE_DETAIL)
                {
                    Device.OpenUri(new Uri(_content.ActionURL2));
                }
                else if (_content.ActionType3 == (int)ACTION_TYPE.MORE_DETAIL)
                {
                    Device.OpenUri(new Uri(_content.ActionURL3));
                }
            }
            else if (action == KSEResources.kse_action_email)
            {
                // Opens a bare mailto: URI with no recipient, subject or body.
                Device.OpenUri(new Uri("mailto:"));
            }
            else if (action == KSEResources.kse_action_watch_video)
            {
                // Uses the same first-match rule as the detail branch, but for WATCH_VIDEO slots.
                if (_content.ActionType1 == (int)ACTION_TYPE.WATCH_VIDEO)
                {
                    Device.OpenUri(new Uri(_content.ActionURL1));
                   
                }
                else if (_content.ActionType2 == (int)ACTION_TYPE.WATCH_VIDEO)
                {
                    Device.OpenUri(new Uri(_content.ActionURL2));
                    
                }
                else if (_content.ActionType3 == (int)ACTION_TYPE.WATCH_VIDEO)
                {
                    Device.OpenUri(new Uri(_content.ActionURL3));
                }
            }
        }

        /// <summary>
        /// Runs its body only once per page. The waiting sign covers just the network call, so any
        /// error dialog appears after the sign is removed.
        /// </summary>
        private async Task Loading()
        {
            if (!_isLoaded)
            {
                ShowWaitingSign(this);
                var c = await PrinoMex.Current.Connection.GetContentPublishedByContentID(_contentId);
                RemoveWaitingSign(this);
                // On an error result, _content stays null and the error dialog is shown in place
                // of the page content.
                if (!c.IsError())
                {
                    _content = c;
                    HeadName = GetHeadName(c);
                    Headline = GetHeadLine(c);
                    Detail = GetDetail(c);
                    // Wrapping happens after the properties were first set, so each bound value
                    // changes twice. Only the wrapped form goes into the HTML.
                    HeadName = "<p>" + HeadName + "</p>"; 
                    Headline =  "<p>" + Headline + "</p>"; 
                    HeaderImage = GetImageUri(c);
                    // The onerror handler hides the img element if the header image fails to load.
                    // The max-width caps it at the screen width reported by DeviceInfo.
                    var image = "<img onerror=\"this.style.display='none'\" style=\"margin:-8; padding: 0; max-width:" + DeviceInfo.Current.ScreenWidth +
                                "; \" src=\""
                                + HeaderImage + "\" /> <br/><br/>";
                    
                    HtmlWebViewSource source = new HtmlWebViewSource(); 
                    // The relative Fonts/ URLs in the CSS resolve against this base URL from the
                    // platform IBaseUrl service.
                    source.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
                    // Name and headline share one div and the detail sits in its own. The detail
                    // text goes in as raw HTML, so markup inside the content is rendered.
                    source.Html = "<html><head><meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" ><style type=\"text/css\">@font-face " +  
                                  "{font-family: DalviroCondense;src: url('Fonts/DalviroCondensed.ttf')}type =\"text/css\"" +  
                                  ">@font-face {font-family: DalviroCondenseBold;src: " +  
                                  "url('Fonts/DalviroCondensedBold.ttf')}* {font-family: DalviroCondense;}" + 
                                  "p {font-family: DalviroCondense;font-size: 17;font-weight: bold;margin: 0px 0px 0px 0px;}" + 
                                  "body{background-color: #221D1D;color:#FFFFFF}" + 
                                  "div {" + 
                                  "margin: 0px 10px 20px 10px;}</style></head>" +  
                                  "<body>" + 
                                  image + 
                                  "<div>" + HeadName + Headline + "</div>" +  
                                  "<div>" + Detail + "</div></body></html>";

                    // The width request is set to the same screen width used for the image's
                    // max-width.
                    webView.Source = source;
                    webView.WidthRequest = DeviceInfo.Current.ScreenWidth;
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this,c);
                }

                // If the fetch failed, _content is null and the first property read throws. The
                // empty catch absorbs it, ls stays empty, and the page is still marked loaded, so
                // no retry happens on a later appearance.
                try
                {
                    // All three slots are handled the same way. A null action type skips the slot;
                    // otherwise MakeActionButton classifies it. Apply and register turn on the
                    // single bottom button, and every other kind appends its label to ls.
                    if (_content.ActionType1 != null)
                    {
                        ACTION_TYPE actionType = (ACTION_TYPE) _content.ActionType1;
                        CONTENT_TYPE actionType2 = (CONTENT_TYPE) _content.ContentType;
                        string actionProductCode;
                        string actionURL;
                        // Only slot 1 also copies its product code into _productCode.
                        actionProductCode = _productCode = _content.ActionProductCode1;
                        actionURL = _content.ActionURL1;
                        BUTTON_TYPE type =
                            MakeActionButton(actionType, actionProductCode, actionURL, actionType2, _content);

                        switch (type)
                        {
                            // Both apply and register add a 50-unit bottom margin to the web view
                            // when they switch the button on.
                            case BUTTON_TYPE.BUTTON_APPLY:
                                IsApply = true;
                                IsHasRegisterOrApplyButton = true;
                                webView.Margin = new Thickness(0, 0, 0, 50);
                                ButtonText = (KSEResources.kse_action_apply);
                                break;
                            case BUTTON_TYPE.BUTTON_REGISTER:
                                IsRegister = true;
                                IsHasRegisterOrApplyButton = true;
                                webView.Margin = new Thickness(0, 0, 0, 50);
                                ButtonText = (KSEResources.kse_action_register);
                                break;

                            case BUTTON_TYPE.BUTTON_DETAIL:
                                ls.Add(KSEResources.kse_action_detail);
                                break;
                            case BUTTON_TYPE.BUTTON_SHARE:
                                ls.Add(KSEResources.kse_action_share);
                                break;
                            case BUTTON_TYPE.BUTTON_VIDEO:
                                ls.Add(KSEResources.kse_action_watch_video);
                                break;
                            case BUTTON_TYPE.BUTTON_CALLBANK:
                                ls.Add(KSEResources.kse_action_call_to_bank);
                                break;
                            case BUTTON_TYPE.BUTTON_EMAIL:
                                ls.Add(KSEResources.kse_action_email);
                                break;
                        }
                    }

                    // Slot 2 also passes ActionProductCode1, so its call-to-bank entry depends on
                    // slot 1's product code.
                    if (_content.ActionType2 != null)
                    {
                        ACTION_TYPE actionType = (ACTION_TYPE) _content.ActionType2;
                        CONTENT_TYPE actionType2 = (CONTENT_TYPE) _content.ContentType;
                        string actionProductCode = _content.ActionProductCode1;
                        string actionURL = _content.ActionURL2;
                        BUTTON_TYPE type =
                            MakeActionButton(actionType, actionProductCode, actionURL, actionType2, _content);

                        switch (type)
                        {
                            case BUTTON_TYPE.BUTTON_APPLY:
                                IsApply = true;
                                IsHasRegisterOrApplyButton = true;
                                webView.Margin = new Thickness(0, 0, 0, 50);
                                ButtonText = (KSEResources.kse_action_apply);
                                break;
                            case BUTTON_TYPE.BUTTON_REGISTER:
                                IsRegister = true;
                                IsHasRegisterOrApplyButton = true;
                                webView.Margin = new Thickness(0, 0, 0, 50);
                                ButtonText = (KSEResources.kse_action_register);
                                break;

                            case BUTTON_TYPE.BUTTON_DETAIL:
                                ls.Add(KSEResources.kse_action_detail);
                                break;
                            case BUTTON_TYPE.BUTTON_SHARE:
                                ls.Add(KSEResources.kse_action_share);
                                break;
                            case BUTTON_TYPE.BUTTON_VIDEO:
                                ls.Add(KSEResources.kse_action_watch_video);
                                break;
                            case BUTTON_TYPE.BUTTON_CALLBANK:
                                ls.Add(KSEResources.kse_action_call_to_bank);
                                break;
                            case BUTTON_TYPE.BUTTON_EMAIL:
                                ls.Add(KSEResources.kse_action_email);
                                break;
                        }
                    }

                    // Slot 3 runs last, so if it yields apply or register its ButtonText replaces
                    // the earlier one. IsApply and IsRegister are never reset, so both can end up
                    // true.
                    if (_content.ActionType3 != null)
                    {
                        ACTION_TYPE actionType = (ACTION_TYPE) _content.ActionType3;
                        CONTENT_TYPE actionType2 = (CONTENT_TYPE) _content.ContentType;
                        string actionProductCode = _content.ActionProductCode1;
                        string actionURL = _content.ActionURL3;
                        BUTTON_TYPE type =
                            MakeActionButton(actionType, actionProductCode, actionURL, actionType2, _content);

                        switch (type)
                        {
                            case BUTTON_TYPE.BUTTON_APPLY:
                                IsApply = true;
                                IsHasRegisterOrApplyButton = true;
                                webView.Margin = new Thickness(0, 0, 0, 50);
                                ButtonText = (KSEResources.kse_action_apply);
                                break;
                            case BUTTON_TYPE.BUTTON_REGISTER:
                                IsRegister = true;
                                IsHasRegisterOrApplyButton = true;
                                webView.Margin = new Thickness(0, 0, 0, 50);
                                ButtonText = (KSEResources.kse_action_register);
                                break;

                            case BUTTON_TYPE.BUTTON_DETAIL:
                                ls.Add(KSEResources.kse_action_detail);
                                break;
                            case BUTTON_TYPE.BUTTON_SHARE:
                                ls.Add(KSEResources.kse_action_share);
                                break;
                            case BUTTON_TYPE.BUTTON_VIDEO:
                                ls.Add(KSEResources.kse_action_watch_video);
                                break;
                            case BUTTON_TYPE.BUTTON_CALLBANK:
                                ls.Add(KSEResources.kse_action_call_to_bank);
                                break;
                            case BUTTON_TYPE.BUTTON_EMAIL:
                                ls.Add(KSEResources.kse_action_email);
                                break;
                        }
                    }

                    // SharedFacebook adds the share label after the slot entries, which puts it
                    // last in the sheet.
                    if (_content.SharedFacebook)
                    {
                        ls.Add(KSEResources.kse_action_share);
                    }

                    if (ls.Count != 0)
                    {
                        IsShareVisible = true;
                    }
                    else
                    {
                        IsShareVisible = false;
                    }
                }
                catch (System.Exception ex)
                {
                }

                // Reached even when the action parsing threw, so the page never loads twice.
                _isLoaded = true;
            }
        }

        /// <summary>
        /// After the first run, Loading returns at once, so repeated appearances do no further
        /// work.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Loading();
        }

        /// <summary>
        /// The returned path string becomes an ImageSource through the implicit conversion from
        /// string.
        /// </summary>
        private ImageSource GetIconPath(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return content.IconThaiPath;
            }
            else
            {
                return content.IconEnglishPath;
            }
        }

        private ImageSource GetImagePath(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return content.ImageThaiPath;
            }
            else
            {
                return content.ImageEnglishPath;
            }
        }

        /// <summary>
        /// Each getter from here on returns the Thai field when the language is "th" and the
        /// English field otherwise. None of them checks for null or empty text.
        /// </summary>
        private string GetHeadLine(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return content.HeadlineThai;
            }
            else
            {
                return content.HeadlineEnglish;
            }
        }

        private string GetHeadName(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return content.NameThai;
            }
            else
            {
                return content.NameEnglish;
            }
        }

        private string GetDetail(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return content.DetailThai;
            }
            else
            {
                return content.DetailEnglish;
            }
        }

        /// <summary>
        /// Makes the same choice as GetImagePath but returns a plain string, because the value is
        /// spliced into the img src.
        /// </summary>
        private string GetImageUri(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return content.ImageThaiPath;
            }
            else
            {
                return content.ImageEnglishPath;
            }
        }

        /// <summary>
        /// Maps one slot to a button kind. APPLY_NOW becomes register for EVENTBOOKING content and
        /// apply otherwise. MORE_DETAIL and WATCH_VIDEO need a non-empty URL, CALL_TO_BANK needs a
        /// non-empty product code, and EMAIL_TO_FRIEND needs nothing. A failed guard falls to the
        /// default and gives BUTTON_NONE, so a WATCH_VIDEO slot with an empty URL adds nothing to
        /// ls.
        /// </summary>
        public BUTTON_TYPE MakeActionButton(ACTION_TYPE actionType, string productCode, string actionUrl,
            CONTENT_TYPE contentType, ContentPublishedBusinessEntity content = null)
        {
            switch (actionType)
            {
                case ACTION_TYPE.APPLY_NOW:
                    if (contentType == CONTENT_TYPE.EVENTBOOKING)
                    {
                        return BUTTON_TYPE.BUTTON_REGISTER;
                    }
                    else
                    {
                        return BUTTON_TYPE.BUTTON_APPLY;
                    }

                case ACTION_TYPE.MORE_DETAIL when !string.IsNullOrEmpty(actionUrl):
                    return BUTTON_TYPE.BUTTON_DETAIL;
                case ACTION_TYPE.WATCH_VIDEO when !string.IsNullOrEmpty(actionUrl):
                    return BUTTON_TYPE.BUTTON_VIDEO;
                case ACTION_TYPE.EMAIL_TO_FRIEND:
                    return BUTTON_TYPE.BUTTON_EMAIL;
                case ACTION_TYPE.CALL_TO_BANK when !string.IsNullOrEmpty(productCode):
                    return BUTTON_TYPE.BUTTON_CALLBANK;
                default:
                    return BUTTON_TYPE.BUTTON_NONE;
            }
        }
    }
}
