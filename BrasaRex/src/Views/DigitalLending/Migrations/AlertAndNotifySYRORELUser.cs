/*
 * Shows full-screen message overlays and checks server readiness and version rules for the digital
 * lending screens. ShowMessagePopup and ShowMessagePopupAddOpenLink build the same centred
 * message-and-button layout and hand it to FullWaitingProcessing. Their button removes that
 * overlay and then either pushes a page or opens a link. GetIFINUptoModel turns named
 * system-config entries into an IFINUptoModel, including whether the installed app version meets a
 * minimum. IFinCheckAppReady asks the server whether the flow is available; on error it shows the
 * link popup, an unsuccess page or an error alert, and returns false.
 */
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.Custom;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Migrations
{
    public static class AlertAndNotifySYRORELUser
    {
        /// <summary>
        /// The overlay stays until its button is pressed. When fowardPage is null, the button only
        /// closes the overlay.
        /// </summary>
        public static void ShowMessagePopup(ContentPage page, string msg, ContentPage fowardPage = null)
        {
            //สร้างปุ่มกดยืนยัน
            var buttonConfirm = new Button
            {
                Style = (Style)Application.Current.Resources["Style-Button-Primary"],
                Text = BrasaRex.Resources.StringResources.button_ok
            };

            // This runs on the main thread because it removes views and navigates. The overlay is
            // removed before fowardPage is pushed, and any exception is logged rather than
            // rethrown.
            buttonConfirm.Clicked += (sender, e) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        //อย่าลืม ปิดหน้า waiting page ด้วย
                        FullWaitingProcessing.RemoveWaiting(page);

                        //กดปุ่มยืนยัน
                        if (fowardPage != null)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, fowardPage);
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(null, ex);
                    }
                });
            };

            // Three rows (star, auto, star) put the message in the vertically centred middle row
            // and the button in the bottom row. The single auto column sizes to the wider of the
            // two.
            Grid gridWaiting = new Grid { RowSpacing = 0, ColumnSpacing = 0, BackgroundColor = Color.Transparent };

            gridWaiting.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridWaiting.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            gridWaiting.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            gridWaiting.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            gridWaiting.Children.Add(new BrasaRex.Views.Custom.CustomLabel
            {
                Text = msg,
                Margin=new Thickness(20,0,20,0),
                MaxLines = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.White,
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                BackgroundColor = Color.Transparent
            }, 0, 1);

            gridWaiting.Children.Add(buttonConfirm, 0, 2);

            // The translucent backdrop covers the page behind the message grid.
            ContentView contentViewWaiting = new ContentView { BackgroundColor = Color.FromHex("#80000000"), Content = gridWaiting };

            //add popup wait synch
            FullWaitingProcessing.ShowWaiting(page, contentViewWaiting);
        }


        /// <summary>
        /// Uses the same layout as ShowMessagePopup. The button shows textLink when it has a value
        /// and the OK text otherwise.
        /// </summary>
        public static void ShowMessagePopupAddOpenLink(ContentPage page, string msg, string textLink, string linkURL)
        {
            //สร้างลิ้ง
            var buttonConfirm = new Button
            {
                Style = (Style)Application.Current.Resources["Style-Button-Primary"],
                Text = (!Helper.IsNoValue(textLink)) ? textLink : BrasaRex.Resources.StringResources.button_ok
            };

            buttonConfirm.Clicked += (sender, e) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        //อย่าลืม ปิดหน้า waiting page ด้วย
                        FullWaitingProcessing.RemoveWaiting(page);

                        //กดปุ่มยืนยัน
                        if (!Helper.IsNoValue(linkURL))
                        {
                            // new Uri throws for a malformed linkURL. By then the overlay is
                            // already gone, and the exception is only logged.
                            await Xamarin.Essentials.Browser.OpenAsync(new Uri(linkURL), Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(null, ex);
                    }
                });
            };

            Grid gridWaiting = new Grid { RowSpacing = 0, ColumnSpacing = 0, BackgroundColor = Color.Transparent };

            gridWaiting.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridWaiting.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            gridWaiting.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            gridWaiting.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            gridWaiting.Children.Add(new BrasaRex.Views.Custom.CustomLabel
            {
                Text = msg,
                Margin = new Thickness(20, 0, 20, 0),
                MaxLines = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.White,
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                BackgroundColor = Color.Transparent
            }, 0, 1);

            gridWaiting.Children.Add(buttonConfirm, 0, 2);

            ContentView contentViewWaiting = new ContentView { BackgroundColor = Color.FromHex("#80000000"), Content = gridWaiting };

            //add popup wait synch
            FullWaitingProcessing.ShowWaiting(page, contentViewWaiting);
        }

        #region แจ้งเตือนผู้ใช้งาน กรณีหยุดใช้งานในบางเวลา
        /// <summary>
        /// Holds values read from the system config by GetIFINUptoModel. IsValidAppVersion starts
        /// true, so it only becomes false when a version comparison actually runs and fails.
        /// </summary>
        public class IFINUptoModel
        {
            public bool IsShowRecommend { get; set; }
            public string ShowRecommendMessage { get; set; }
            public string ShowRecommendMessageDraft { get; set; }
            public bool IsBlockApp { get; set; }
            public string BlockAppVersion { get; set; }
            public string BlockAppMessage { get; set; }
            public bool IsValidAppVersion { get; set; } = true;
        }

        /// <summary>
        /// Exceptions inside the try, whether from the config call, missing data or an unparsable
        /// version, are logged. The model is then returned with whatever fields were filled before
        /// the failure.
        /// </summary>
        public static async Task<IFINUptoModel> GetIFINUptoModel()
        {
            IFINUptoModel model = new IFINUptoModel();

            //drop apps by version
            try
            {
                var config = await PrinoMex.Current.Connection.DigitalLending_ListSystemConfig();

                // Each lookup takes the first entry whose ConfigName matches case-insensitively. A
                // missing entry passes null to the Helper conversion.
                model.IsShowRecommend = Helper.ObjToBoolean(config.Configs.Where(o => "DGL_IFIN_IS_SHOW_RECOMMEND".Equals(o.ConfigName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.ConfigValue);
                model.ShowRecommendMessage = Helper.ObjToStr(config.Configs.Where(o => "DGL_IFIN_SHOW_RECOMMEND_MSG".Equals(o.ConfigName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.ConfigValue);
                model.ShowRecommendMessageDraft = Helper.ObjToStr(config.Configs.Where(o => "DGL_IFIN_SHOW_RECOMMEND_MSG_DRAFT".Equals(o.ConfigName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.ConfigValue);

                model.BlockAppVersion = Helper.ObjToStr(config.Configs.Where(o => "DGL_IFIN_BLOCKAPP_VERSION".Equals(o.ConfigName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.ConfigValue);
                model.BlockAppMessage = Helper.ObjToStr(config.Configs.Where(o => "DGL_IFIN_BLOCKAPP_MSG".Equals(o.ConfigName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.ConfigValue);

                // IsBlockApp comes from the server config's check-version flag, so the
                // comparison below runs only when that flag is set.
                model.IsBlockApp = Helper.ObjToBoolean(config.Configs.Where(o => "DGL_IFIN_BLOCKAPP_IS_CHECK_VERSION".Equals(o.ConfigName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault()?.ConfigValue);
                if (model.IsBlockApp && !Helper.IsNoValue(model.BlockAppVersion))
                {
                    // System.Version compares component by component. With a BlockAppVersion of
                    // "2.5.0" and a PrinoMex.Version of "2.4.9", 2.4.9 >= 2.5.0 is false, so
                    // IsValidAppVersion becomes false. If either string fails to parse, it throws
                    // and IsValidAppVersion stays true.
                    Version userAppVersion = new Version(model.BlockAppVersion);
                    Version appVersion = new Version(PrinoMex.Version);

                    model.IsValidAppVersion = appVersion >= userAppVersion;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
            finally
            {

            }

            return model;
        }

        /// <summary>
        /// Describes the JSON carried in ErrorMessage for the M0612 error code: the message text,
        /// the button text and the link target.
        /// </summary>
        public class IFinCheckAppReadyModel
        {
            public string Msg { get; set; }
            public string TxtLink { get; set; }
            public string Link { get; set; }
        }

        /// <summary>
        /// Returns true when the server reports no error. Every error path removes the waiting
        /// sign, shows something to the user and returns false. Exceptions from the server call or
        /// from JSON parsing are not caught here and reach the caller.
        /// </summary>
        public static async Task<bool> IFinCheckAppReady(ContentPage page)
        {
            bool isReturn = true;

            var res = await PrinoMex.Current.Connection.IFinCheckAppReady();
            if (res.IsError())
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(page);

                if (res.IsUnsuccessPage == true)
                {
                    //check custom alert ...
                    if ("M0612".Equals(res.ErrorCode, StringComparison.OrdinalIgnoreCase) && !Helper.IsNoValue(res.ErrorMessage))
                    {
                        IFinCheckAppReadyModel objCustomAlert = Newtonsoft.Json.JsonConvert.DeserializeObject<IFinCheckAppReadyModel>(res.ErrorMessage);
                        // The popup is not awaited, so the method returns false while the popup is
                        // still on screen.
                        AlertAndNotifySYRORELUser.ShowMessagePopupAddOpenLink(page, objCustomAlert.Msg, objCustomAlert.TxtLink, objCustomAlert.Link);
                    }
                    else
                    {   //show unsuccess page
                        // Any other unsuccess result goes to ESignatureNDIDUnsuccessPage, built
                        // from the response, through PushAndRemoveNavigationStack.
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new Views.DigitalLending.ESignature.ESignatureNDIDUnsuccessPage(res));
                    }
                }
                else
                {   //show error message
                    // Errors not flagged as an unsuccess page are shown as an alert built from the
                    // response.
                    await Views.DigitalLending.IFin.IFinHelper.ShowErrorDisplayAlert(page, res);
                }

                isReturn = false;
            }

            return isReturn;
        }
        #endregion
    }
}
