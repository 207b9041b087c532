using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.Model.TravelCard;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Newtonsoft.Json.JsonConvert;

namespace BrasaRex.Views.TravelCard
{
    public partial class EditAddressPage : ContentPage
    {
        #region -- Private --

        #region 'Variable'

        private List<Model.Common.AreaModel> _pdist;

        private List<Model.Common.AreaModel> _pcode;

        public bool ConfirmButtonClicked { get; set; }

        private string _cid;

        #endregion

        #region 'Layout'

        private void InitializeComponent()
        {
            _page = this;

            var root = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
            root.ColumnDefinitions.Add(new ColumnDefinition());

            var backBar = new SyrorelBackNavigationBar
            {
                Text = Translate("card_apply_back")
            };
            Grid.SetRow(backBar, 0);
            Grid.SetColumn(backBar, 0);
            root.Children.Add(backBar);

            var headerLabel = new Label
            {
                Margin = new Thickness(20, 0, 20, 0),
                Text = Translate("card_apply_edit_address_header"),
                VerticalTextAlignment = TextAlignment.Start
            };
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            Grid.SetRow(headerLabel, 1);
            Grid.SetColumn(headerLabel, 0);
            root.Children.Add(headerLabel);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);

            var stack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(20, 0, 0, 0)
            };

            stack.Children.Add(CreateFieldLabel("card_apply_edit_address_number", new Thickness(0, 30, 0, -10)));
            this.EntryAddressNo = CreateAddressEntry("Address.Number", null, 9, EntryAddressNo_TextChanged);
            this.EntryAddressNo.SetBinding(SyrorelEntryLineColor.ModeLineColorProperty, "NumberLineColor");
            stack.Children.Add(this.EntryAddressNo);

            stack.Children.Add(CreateFieldLabel("card_apply_edit_address_group", new Thickness(0, 10, 0, -5)));
            this.EntryAddressGroup = CreateAddressEntry("Address.Group", Keyboard.Numeric, 2, EntryAddressGroup_TextChanged);
            stack.Children.Add(this.EntryAddressGroup);

            stack.Children.Add(CreateFieldLabel("card_apply_edit_address_village", new Thickness(0, 10, 0, -5)));
            this.EntryAddressVillage = CreateAddressEntry("Address.Village", Keyboard.Chat, 40, EntryAddressVillage_TextChanged);
            stack.Children.Add(this.EntryAddressVillage);

            stack.Children.Add(CreateFieldLabel("card_apply_edit_address_alley", new Thickness(0, 10, 0, -5)));
            this.EntryAddressAlley = CreateAddressEntry("Address.Alley", Keyboard.Chat, 40, EntryAddressAlley_TextChanged);
            stack.Children.Add(this.EntryAddressAlley);

            stack.Children.Add(CreateFieldLabel("card_apply_edit_address_road", new Thickness(0, 10, 0, -5)));
            this.EntryAddressRoad = CreateAddressEntry("Address.Road", Keyboard.Chat, 40, EntryAddressRoad_TextChanged);
            stack.Children.Add(this.EntryAddressRoad);

            this.PickerAddressProvince = new SyrorelBindablePicker();
            this.PickerAddressProvince.SetValue(SyrorelBindablePicker.TitleProperty, "");
            stack.Children.Add(CreatePickerGrid("card_apply_edit_address_province", this.PickerAddressProvince, "ProvinceLineColor"));

            this.PickerAddressDistrict = new SyrorelBindablePicker();
            stack.Children.Add(CreatePickerGrid("card_apply_edit_address_district", this.PickerAddressDistrict, "DistrictLineColor"));

            this.PickerAddressSubDistrict = new SyrorelBindablePicker();
            stack.Children.Add(CreatePickerGrid("card_apply_edit_address_sub_district", this.PickerAddressSubDistrict, "SubDistrictLineColor"));

            this.PickerAddressZipCode = new SyrorelBindablePicker
            {
                Margin = new Thickness(0, 0, 0, 5)
            };
            stack.Children.Add(CreatePickerGrid("card_apply_edit_address_zipcode", this.PickerAddressZipCode, "ZipCodeLineColor"));

            scrollView.Content = stack;
            root.Children.Add(scrollView);

            this.Indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = GetColorResource("YellowColor")
            };
            Grid.SetRow(this.Indicator, 2);
            Grid.SetColumn(this.Indicator, 0);
            this.Indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsIndicatorRunning");
            root.Children.Add(this.Indicator);

            var confirmButton = new Button
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = Translate("card_apply_edit_address_confirm")
            };
            Grid.SetRow(confirmButton, 3);
            Grid.SetColumn(confirmButton, 0);
            confirmButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            confirmButton.SetBinding(Button.CommandProperty, "ConfirmButtonClicked");
            root.Children.Add(confirmButton);

            this.Content = root;
        }

        private static string Translate(string key)
        {
            var extension = new TranslateExtension
            {
                ClassName = "TravelCardResources",
                Text = key
            };

            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static Color GetColorResource(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        private static Label CreateFieldLabel(string key, Thickness margin)
        {
            var label = new Label
            {
                Margin = margin,
                Text = Translate(key),
                TextColor = GetColorResource("WarmGrayColor")
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

            return label;
        }

        private static SyrorelEntryLineColor CreateAddressEntry(string textPath, Keyboard keyboard, int maxLength, EventHandler<TextChangedEventArgs> textChanged)
        {
            var entry = new SyrorelEntryLineColor();
            entry.SetBinding(SyrorelEntryLineColor.TextProperty, textPath);
            entry.SetValue(SyrorelEntryLineColor.IsVisibleIconProperty, false);
            entry.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, true);

            if (keyboard != null)
            {
                entry.EntryKeyborad = keyboard;
            }

            entry.TextChanged += textChanged;
            entry.SetValue(SyrorelEntryLineColor.MaxLengthProperty, maxLength);
            entry.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");

            return entry;
        }

        private static Grid CreatePickerGrid(string labelKey, SyrorelBindablePicker picker, string lineColorPath)
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var label = CreateFieldLabel(labelKey, new Thickness(0, 10, 0, -5));
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            label.VerticalOptions = LayoutOptions.Center;
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            grid.Children.Add(label);

            Grid.SetRow(picker, 1);
            Grid.SetColumn(picker, 0);
            picker.SetValue(SyrorelBindablePicker.IsAddPleaseSelectProperty, false);
            picker.SetBinding(SyrorelBindablePicker.ModeLineColorProperty, lineColorPath);
            picker.IconImage = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.Common.utility_dropdown.png" }).ProvideValue(null);
            picker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            grid.Children.Add(picker);

            return grid;
        }

        #endregion

        #region 'Method'

        private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EntryAddressNo.Text = (Regex.Replace(EntryAddressNo.Text, @"[^\sa-z0-9ก-๙]", "")).Trim();
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryAddressGroup_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EntryAddressGroup.Text = (Regex.Replace(EntryAddressGroup.Text, @"[^0-9]", "")).Trim();
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryAddressVillage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EntryAddressVillage.Text = (((EntryAddressVillage.Text.StartsWith(" ")) ? (Regex.Replace(EntryAddressVillage.Text, @"[^\sa-zA-Z0-9ก-๙]", "")).TrimStart() : (Regex.Replace(EntryAddressVillage.Text, @"[^\sa-zA-Z0-9ก-๙]", "")))).ToCapitalized();
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryAddressAlley_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EntryAddressAlley.Text = (((EntryAddressAlley.Text.StartsWith(" ")) ? (Regex.Replace(EntryAddressAlley.Text, @"[^\sa-zA-Z0-9ก-๙]", "")).TrimStart() : (Regex.Replace(EntryAddressAlley.Text, @"[^\sa-zA-Z0-9ก-๙]", "")))).ToCapitalized();
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryAddressRoad_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EntryAddressRoad.Text = (((EntryAddressRoad.Text.StartsWith(" ")) ? (Regex.Replace(EntryAddressRoad.Text, @"[^\sa-zA-Z0-9ก-๙]", "")).TrimStart() : (Regex.Replace(EntryAddressRoad.Text, @"[^\sa-zA-Z0-9ก-๙]", "")))).ToCapitalized();
            }
            catch (Exception ex)
            {
            }
        }

        protected async Task GetAreaData()
        {
            try
            {
                this.PickerAddressProvince.ItemsSource = null;
                this.PickerAddressDistrict.ItemsSource = null;
                this.PickerAddressSubDistrict.ItemsSource = null;
                this.PickerAddressZipCode.ItemsSource = null;

                var httpClient = new HttpClient(DependencyService.Get<Model.Common.IHttpClientHandler>().GetHttpsClientHandler(Model.Common.URLs.SYROREL))
                {
                    Timeout = new TimeSpan(0, 0, 10)
                };

#if Belmetro_UAT
                httpClient.DefaultRequestHeaders.Add("X-Authorization", "YOUR_X_AUTHORIZATION_KEY");
#else
                httpClient.DefaultRequestHeaders.Add("X-Authorization", "YOUR_X_AUTHORIZATION_KEY");
#endif

                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", "");

                this.Indicator.IsRunning = true;

                var param = new Model.TravelCard.LoadIdCardModel
                {
                    IDCard = App.IdCardData.IdCardUser,
                    MobileUUID = DependencyService.Get<IMessage>().GetDeviceUUID()
                };

                string json1 = JsonConvert.SerializeObject(param, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                var content = new StringContent(json1, UnicodeEncoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(Model.Common.URLs.syrorelOnlineCardApi + "CardApply/GetAreaData", content);

                var json = await response.Content.ReadAsStringAsync();

                System.Diagnostics.Debug.WriteLine(response.StatusCode + " " + json);

                var _loadareadata = JsonConvert.DeserializeObject<List<Model.Common.AreaModel>>(json);

                if (_loadareadata != null && _loadareadata.Count > 0)
                {
                    _pdist = _loadareadata.Where(p => p.AreaLevel.ToUpper() == "DISTRICT").ToList();
                    _pcode = _loadareadata.Where(p => p.AreaLevel.ToUpper() == "ZIPCODE").ToList();
                    var pdist = _loadareadata.Where(p => p.AreaLevel.ToUpper() == "PROVINCE").ToList();

                    if (pdist != null && pdist.Count > 0)
                    {
                        this.PickerAddressProvince.ItemsSource = pdist.Select(p => p.AreaName).ToList();
                    }

                    this.SetPermAddress(_loadareadata);
                }
                else
                {
                    this.PickerAddressProvince.ItemsSource = null;
                    this.PickerAddressDistrict.ItemsSource = null;
                    this.PickerAddressSubDistrict.ItemsSource = null;
                    this.PickerAddressZipCode.ItemsSource = null;
                }

                if (!this.ConfirmButtonClicked)
                {
                    this.Indicator.IsRunning = false;
                }
            }
            catch (Exception ex)
            {
                this.Indicator.IsRunning = false;
                await DisplayAlert("", ex.Message, "OK");
            }
        }

        private Task SetPermAddress(List<Model.Common.AreaModel> model)
        {
            try
            {
                var cpermdp = Application.Current.Properties.ContainsKey("cpermdp") ? Application.Current.Properties["cpermdp"] as string : null;

                if (cpermdp != null)
                {
                    var model11 = model.Where(p => p.AreaLevel.ToUpper() == "PROVINCE" && p.AreaCode == cpermdp).FirstOrDefault();

                    if (model11 != null)
                    {
                        this.PickerAddressProvince.SelectedIndex = this.PickerAddressProvince.Items.IndexOf(model11.AreaName);
                    }
                }

                var cpermhp = Application.Current.Properties.ContainsKey("cpermhp") ? Application.Current.Properties["cpermhp"] as string : null;

                if (cpermhp != null)
                {
                    var model22 = model.Where(p => p.AreaLevel.ToUpper() == "DISTRICT" && p.AreaCode == cpermhp).FirstOrDefault();

                    if (model22 != null)
                    {
                        var pdist = _pdist.Where(p => p.ParentCode == model22.ParentCode).ToList();

                        this.PickerAddressDistrict.ItemsSource = pdist.Select(p => p.AreaName).ToList();
                        this.PickerAddressDistrict.SelectedIndex = this.PickerAddressDistrict.Items.IndexOf(model22.AreaName);
                    }
                    else
                    {
                        var model33 = _pdist.Where(p => p.AreaCode == cpermhp).FirstOrDefault();

                        if (model33 != null)
                        {
                            this.PickerAddressDistrict.ItemsSource = _pdist.Select(p => p.AreaName).ToList();
                            this.PickerAddressDistrict.SelectedIndex = this.PickerAddressDistrict.Items.IndexOf(model33.AreaName);
                        }
                    }
                }

                var cpermtc = Application.Current.Properties.ContainsKey("cpermtc") ? Application.Current.Properties["cpermtc"] as string : null;

                if (cpermtc != null)
                {
                    var model44 = _pcode.Where(p => p.AreaCode == cpermtc).FirstOrDefault();

                    if (model44 != null)
                    {
                        var pdist = _pcode.Where(p => p.ParentCode == model44.ParentCode).ToList();

                        this.PickerAddressZipCode.ItemsSource = pdist.Select(p => p.AreaName).ToList();
                        this.PickerAddressZipCode.SelectedIndex = this.PickerAddressZipCode.Items.IndexOf(model44.AreaName);

                        this.PickerAddressSubDistrict.ItemsSource = _pcode.Select(p => p.SubAreaName).ToList();
                        this.PickerAddressSubDistrict.SelectedIndex = this.PickerAddressSubDistrict.Items.IndexOf(model44.SubAreaName);
                    }
                    else
                    {
                        var model55 = _pcode.ToList();

                        _pcode = model55;

                        this.PickerAddressZipCode.ItemsSource = model55.Select(p => p.AreaName).ToList();

                        var model66 = model55.Select(p => new Model.Common.AreaModel { SubAreaCode = p.SubAreaCode, SubAreaName = p.SubAreaName }).ToList();
                        this.PickerAddressSubDistrict.ItemsSource = model66.Select(p => p.SubAreaName).ToList();
                    }
                }

                if (!this.ConfirmButtonClicked)
                {
                    this.Indicator.IsRunning = false;
                }

                return Task.FromResult(0);
            }
            catch (Exception ex)
            {
                return Task.FromResult(0);
            }
        }

        #endregion

        #endregion
    }
}
