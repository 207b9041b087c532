/*
 * Renders one notification list entry as a StackLayout whose whole content is rebuilt from a
 * NotificationMessageEntity each time ItemSource changes. Setting ItemSource, whether directly,
 * through a binding or from the constructor, runs OnItemSourceChanged. That callback copies the
 * entity's first/last-row flags into the row and calls BindData. BindData first creates a fresh
 * set of labels, image frames and a content grid and lays them out by NotificationType. It then
 * clears the row and adds either a date header or the grid plus a divider, chosen by ItemType.
 * Every style is looked up in Application.Current.Resources, so those keys must exist before any
 * row is bound.
 */
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Notification
{
    /// <summary>
    /// A vertical stack with zero padding, margin and spacing, so the grid and divider sit flush
    /// against each other. After each bind it holds at most two children: the content grid or
    /// header grid, and the divider.
    /// </summary>
    public class NotificationRow : StackLayout
    {
        /// <summary>
        /// Row-position flags. The constructor sets them first, and OnItemSourceChanged overwrites
        /// them from the entity's IsFirstRow and IsLastRow whenever a non-null entity is bound.
        /// </summary>
        private bool firstRow = false, lastRow = false;
        /// <summary>
        /// Entity shown by this row, stored in ItemSourceProperty. The getter casts, so only a
        /// NotificationMessageEntity or null can be read back.
        /// </summary>
        public DTO.NotificationMessageEntity ItemSource
        {
            get { return (DTO.NotificationMessageEntity)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }
        /// <summary>
        /// Registered as TwoWay with a null default and OnItemSourceChanged as the change callback.
        /// The callback runs only when the stored value actually changes, so assigning the same
        /// entity instance again does not rebuild the row.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
          BindableProperty.Create("ItemSource", typeof(DTO.NotificationMessageEntity), typeof(NotificationRow), default(DTO.NotificationMessageEntity), BindingMode.TwoWay, null, OnItemSourceChanged);
        /// <summary>
        /// Runs after the new value has been stored. It expects newValue to be non-null: reading
        /// IsFirstRow on null throws NullReferenceException, so setting ItemSource back to null
        /// after an entity was bound throws here instead of emptying the row.
        /// </summary>
        static void OnItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            NotificationRow row = (NotificationRow)bindable;
            DTO.NotificationMessageEntity myNotificationItemEntity = (DTO.NotificationMessageEntity)newValue;
            // The entity's flags replace whatever the constructor was given, so the constructor's
            // __firstRow and __lastRow only hold until an entity arrives.
            row.firstRow = myNotificationItemEntity.IsFirstRow;
            row.lastRow = myNotificationItemEntity.IsLastRow;
            // BindData is async void and contains no await, so it runs to completion synchronously
            // and the children are rebuilt before this callback returns. An exception thrown
            // inside it, such as from new Uri or a missing resource key, is not thrown back to
            // this setter; async void raises it on the synchronization context instead.
            row.BindData(myNotificationItemEntity);
        }
        /// <summary>
        /// Entity-less constructor that delegates with a null entity. ItemSource already defaults
        /// to null, so assigning null does not trigger OnItemSourceChanged, and the row stays empty
        /// until ItemSource is set later, for example by a binding.
        /// </summary>
        public NotificationRow(bool __firstRow = false, bool __lastRow = false)
            : this(null, __firstRow, __lastRow)
        {
        }
        /// <summary>
        /// Applies the flat white container settings first and assigns ItemSource last. A non-null
        /// entity therefore triggers OnItemSourceChanged and BindData only after padding, spacing
        /// and colour are in place.
        /// </summary>
        public NotificationRow(DTO.NotificationMessageEntity entity, bool __firstRow = false, bool __lastRow = false)
        {
            this.Padding = new Thickness(0);
            this.Margin = new Thickness(0);
            this.HorizontalOptions = LayoutOptions.Fill;
            this.Spacing = 0;
            this.firstRow = __firstRow;
            this.lastRow = __lastRow;
            BackgroundColor = Color.White;
            this.ItemSource = entity;
        }
        /// <summary>
        /// Builds every view from scratch on each call, so nothing from a previously bound entity
        /// is reused; the Children.Clear further down discards the old tree. It expects a non-null
        /// entity and expects every style key it reads to exist, because the ResourceDictionary
        /// indexer throws KeyNotFoundException for a missing key.
        /// </summary>
        async void BindData(DTO.NotificationMessageEntity entity)
        {
            // Divider appended under body and bottom rows. On Android it is also appended to any
            // row that ends up without it.
            BoxView bv = new BoxView()
            {
                Style = (Style)Application.Current.Resources["LineListView"]
            };
            // Title label, ellipsized at two lines by default. Several NotificationType branches
            // turn ellipsizing off or change the line count before placing it.
            CustomLabel mylabel_Title = new CustomLabel()
            {
                Style = (Style)Application.Current.Resources["Style-Label-AssetCompanyHeader"],
                IsEllipsize = true,
                MaxLineEllipsize = 2
            };
            // Subtitle label, ellipsized with no line count set here. Branches that need more text
            // set MaxLineEllipsize to 2 or 4 themselves.
            CustomLabel mylabel_SubTitle = new CustomLabel()
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                IsEllipsize = true
            };
            // Placed into the grid only by NotificationType 22, where it shows the creation time
            // in column 2, row 0.
            CustomLabel mylabel_TimeValue = new CustomLabel()
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                IsEllipsize = true
            };
            // cardImage is the lower layer of the icon cell; depending on the branch it gets a
            // bundled image, a white background, or only a fill mode. Both images request 55x55,
            // and that fixes the width of the Auto icon column.
            Image cardImage = new Image()
            {
                WidthRequest = 55,
                HeightRequest = 55,
                Aspect = Aspect.AspectFit,
            };
            // cardImage2 is the upper layer in the same cell. It carries the remote icon or a
            // second bundled image and, once loaded, covers cardImage.
            Image cardImage2 = new Image()
            {
                WidthRequest = 55,
                HeightRequest = 55,
                Aspect = Aspect.AspectFit,
            };
            // Content grid for non-header rows. Its left padding of 15 plus the 55-wide icon and
            // the column spacing decide where the text starts; see the worked numbers in the
            // switch below.
            Grid grid = new Grid()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(15, 20, 20, 15),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill
            };
            BoxView myBoxView = new BoxView()
            {
                Color = Color.Transparent
            };
            // Subject and detail are read once and shared by every layout branch. timevalue is
            // filled only by NotificationType 22.
            string title = "";
            string subtitle = "";
            string timevalue = "";
            title = entity.GetSubject();
            subtitle = entity.GetDetail();
            // Reset to white on every bind; read or unread state is shown on the grid's
            // background, not on the row itself.
            this.BackgroundColor = Color.White;
            // Set color for No Read
            int rowdefinitionSpace = 5;
            // IsRead is nullable, and null counts as unread, so only an explicit true gives a
            // white grid. Example: IsRead = null gives !(null ?? false) = !false = true, which
            // selects the NotiNoReadColor resource.
            if (!(entity.IsRead ?? false))
            {
                grid.BackgroundColor = (Color)Application.Current.Resources["NotiNoReadColor"];
            }
            else
            {
                grid.BackgroundColor = Color.White;
            }
            // Both frames are unpadded, shadowless wrappers with 6-unit rounded corners, and
            // IsClippedToBounds makes the image inside take that rounded shape. They go into the
            // same grid cell with InnerFrame added first, so InnerFrame2 is drawn above it.
            Frame InnerFrame = new Frame()
            {
                CornerRadius = 6,
                Margin = 0,
                Padding = 0,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                IsClippedToBounds = true
            };
            InnerFrame.Content = cardImage;
            Frame InnerFrame2 = new Frame()
            {
                CornerRadius = 6,
                Margin = 0,
                Padding = 0,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                IsClippedToBounds = true
            };
            InnerFrame2.Content = cardImage2;

            // The language-specific URL sets hasIconUrl for most branches, with null and empty
            // both counting as no icon. Any branch that loads a remote icon needs an absolute URI
            // string, because new Uri throws UriFormatException for a relative or malformed one.
            var iconUrl = entity.IconUrlForCurrentLanguage;
            var hasIconUrl = !string.IsNullOrEmpty(iconUrl);

            // Each case creates its own row and column definitions, sets label texts and places
            // the children. There are two recurring shapes: an icon layout (Auto icon column, an
            // optional 5-unit spacer, then the text column) and a centred text-only layout in a
            // single Star column. Any type not listed falls to default, which picks between these
            // two shapes by hasIconUrl.
            switch (entity.NotificationType)
            {   
                // privilege
                case 1: 
                    // Two Auto rows hold title and subtitle. The icon frames span both rows, so
                    // the row is as tall as the larger of the 55-unit image and the two text lines
                    // plus RowSpacing.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    // Spacer column of width rowdefinitionSpace (5). With ColumnSpacing 10 on each
                    // side of it, the text column starts 55 + 10 + 5 + 10 = 80 units from the
                    // grid's content edge, which is 95 from its outer left edge after the 15
                    // padding.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                    // In this case the text column is Auto rather than Star, so the labels size to
                    // their text instead of filling the remaining width.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 10;
                    mylabel_Title.Text = title;
                    mylabel_SubTitle.Text = subtitle;
                    // cardImage gets no Source in this branch, only a fill mode, so the lower
                    // layer stays empty and the cell shows only what cardImage2 loads.
                    cardImage.Aspect = Aspect.AspectFill;
                    if (hasIconUrl)
                    {
                        // The remote icon is cached and stays valid for six hours (TimeSpan(6, 0,
                        // 0)) before it is fetched again.
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(iconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        cardImage2.Aspect = Aspect.AspectFill;
                    }
                    // The negative top margins lift the title 3 units and the subtitle 5 units.
                    // With RowSpacing 5, the subtitle's -5 cancels the gap, so it sits directly
                    // under the title.
                    mylabel_Title.Margin = new Thickness(0, -3, 0, 0);
                    mylabel_SubTitle.Margin = new Thickness(0, -5, 0, 0);
                    // Grid.Children.Add(view, column, row) puts title and subtitle in column 2,
                    // the text column, past the spacer in column 1.
                    grid.Children.Add(mylabel_Title, 2, 0);
                    grid.Children.Add(mylabel_SubTitle, 2, 1);
                    grid.Children.Add(InnerFrame, 0, 0);
                    Grid.SetRowSpan(InnerFrame, 2);
                    // InnerFrame2 is placed only when a URL exists; otherwise column 0 holds just
                    // InnerFrame.
                    if (hasIconUrl)
                    {
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    break;
                // alerts
                case 2: 
                    // Same shape as case 1, except the text column is Star, so the labels take all
                    // the remaining width and ellipsize within it.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 10;
                    mylabel_Title.Text = title;
                    mylabel_SubTitle.Text = subtitle;
                    // A bundled placeholder sits in the lower layer and stays visible when there
                    // is no URL or before the remote icon has loaded over it.
                    cardImage.Source = ImageSource.FromResource("BrasaRex.Images.Notification.noti_privilege.png");
                    cardImage.Aspect = Aspect.AspectFill;
                    if (hasIconUrl)
                    {
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(iconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        cardImage2.Aspect = Aspect.AspectFill;                        
                    }
                    mylabel_Title.Margin = new Thickness(0, -3, 0, 0);
                    mylabel_SubTitle.Margin = new Thickness(0, -5, 0, 0);
                    grid.Children.Add(mylabel_Title, 2, 0);
                    grid.Children.Add(mylabel_SubTitle, 2, 1);
                    grid.Children.Add(InnerFrame, 0, 0);
                    Grid.SetRowSpan(InnerFrame, 2);
                    if (hasIconUrl)
                    {
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    break;
                // favorite-bank
                case 99: 
                    // Centred text-only layout: one Star column, no image frames, title and
                    // subtitle both centred, and the subtitle limited to two lines.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.RowSpacing = 5;
                    mylabel_Title.Text = title;
                    mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                    mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                    mylabel_SubTitle.Text = subtitle;
                    mylabel_SubTitle.MaxLineEllipsize = 2;
                    mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                    mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                    grid.Children.Add(mylabel_Title, 0, 0);
                    grid.Children.Add(mylabel_SubTitle, 0, 1);
                    break;
                // order
                case 3: 
                    // Laid out exactly like case 99.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.RowSpacing = 5;
                    mylabel_Title.Text = title;
                    mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                    mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                    mylabel_SubTitle.Text = subtitle;
                    mylabel_SubTitle.MaxLineEllipsize = 2;
                    mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                    mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                    grid.Children.Add(mylabel_Title, 0, 0);
                    grid.Children.Add(mylabel_SubTitle, 0, 1);
                    break;
                // transaction iPayment
                case 5:
                    // With a URL, the grid has two columns (Auto icon and Star text) and no
                    // spacer, so the text starts 55 + 10 = 65 units from the content edge, or 80
                    // after padding. Without a URL it falls back to the centred text-only layout.
                    if (hasIconUrl)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_Title.Text = title;
                        mylabel_SubTitle.Text = subtitle;
                        // White lower layer behind the remote icon. cardImage has no Source here,
                        // so any transparent parts of the icon show white.
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(iconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        // Text goes to column 1 here because this layout has no spacer column.
                        grid.Children.Add(mylabel_Title, 1, 0);
                        grid.Children.Add(mylabel_SubTitle, 1, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
                case 8:
                    // Uses plain Labels with the FSSTitle style instead of the CustomLabel
                    // instances, so the CustomLabel ellipsis settings do not apply to this layout.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.RowSpacing = 5;
                    Label mylabel_FssTitle = new Label()
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-FSSTitle"]
                    };
                    Label mylabel_FssSubTitle = new Label()
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"]
                    };
                    mylabel_FssTitle.Text = title;
                    mylabel_FssTitle.HorizontalTextAlignment = TextAlignment.Center;
                    mylabel_FssTitle.HorizontalOptions = LayoutOptions.Center;
                    mylabel_FssSubTitle.Text = subtitle;
                    mylabel_FssSubTitle.HorizontalTextAlignment = TextAlignment.Center;
                    mylabel_FssSubTitle.HorizontalOptions = LayoutOptions.Center;
                    // Added without positions, so both labels start in column 0, row 0;
                    // Grid.SetRow then moves the subtitle to row 1. The column stays 0, which is
                    // the only column.
                    grid.Children.Add(mylabel_FssTitle);
                    grid.Children.Add(mylabel_FssSubTitle);
                    Grid.SetRow(mylabel_FssTitle, 0);
                    Grid.SetRow(mylabel_FssSubTitle, 1);
                    break;
                // Always shows the bundled default icon in cardImage2 without reading the URL.
                // Ellipsizing is off on both labels, so long text is not cut.
                case 11:
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 10;
                    mylabel_Title.IsEllipsize = false;
                    mylabel_SubTitle.IsEllipsize = false;
                    mylabel_Title.Text = title;
                    mylabel_SubTitle.Text = subtitle;
                    cardImage.BackgroundColor = Color.White;
                    cardImage2.Source = ImageSource.FromResource("BrasaRex.Images.Notification.privilegeNotiDefaultIcon@2x.png");
                    grid.Children.Add(mylabel_Title, 1, 0);
                    grid.Children.Add(mylabel_SubTitle, 1, 1);
                    grid.Children.Add(InnerFrame, 0, 0);
                    Grid.SetRowSpan(InnerFrame, 2);
                    grid.Children.Add(InnerFrame2, 0, 0);
                    Grid.SetRowSpan(InnerFrame2, 2);
                    break;
                // Same three-column shape as case 2. Images are loaded only when ItemType is not
                // Header, because header rows replace this grid with headerGrid in the ItemType
                // switch and never display it.
                case 10:
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 10;
                    mylabel_Title.Text = title;
                    mylabel_SubTitle.Text = subtitle;
                    if (entity.ItemType != DTO.ListItemType.Header)
                    {
                        cardImage.Source = ImageSource.FromResource("BrasaRex.Images.Common.ic_launcher.png");
                        cardImage.Aspect = Aspect.AspectFill;
                        if (hasIconUrl)
                        {
                            // A transparent frame, so the launcher image underneath is not hidden
                            // by InnerFrame2's own background wherever the remote icon leaves
                            // gaps.
                            InnerFrame2.BackgroundColor = Color.Transparent;
                            cardImage2.Source = new UriImageSource
                            {
                                Uri = new Uri(iconUrl),
                                CachingEnabled = true,
                                CacheValidity = new TimeSpan(6, 0, 0)
                            };
                            cardImage2.Aspect = Aspect.AspectFill;
                        }
                    }
                    mylabel_Title.Margin = new Thickness(0, -3, 0, 0);
                    mylabel_SubTitle.Margin = new Thickness(0, -5, 0, 0);
                    grid.Children.Add(mylabel_Title, 2, 0);
                    grid.Children.Add(mylabel_SubTitle, 2, 1);
                    grid.Children.Add(InnerFrame, 0, 0);
                    Grid.SetRowSpan(InnerFrame, 2);
                    if (hasIconUrl)
                    {
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    break;
                // Types 9 and 16 share one layout, and here both the test and the Uri use
                // entity.IconUrl instead of the language-specific URL. Without an icon the
                // subtitle is allowed up to 4 lines, twice the usual limit.
                case 9:
                case 16:
                    if (!string.IsNullOrEmpty(entity.IconUrl))
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        // IsEllipsize is turned off while MaxLineEllipsize is set to 2; how those
                        // two settings combine is decided inside CustomLabel.
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_Title.Text = title;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(entity.IconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(mylabel_Title, 1, 0);
                        grid.Children.Add(mylabel_SubTitle, 1, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.MaxLineEllipsize = 4;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
                // transaction opencard
                case 12: 
                    // The AutomationId values give UI tests fixed handles on the icon image and on
                    // the message grid; the grid gets the same id in both branches.
                    if (!string.IsNullOrEmpty(entity.IconUrl))
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_Title.Text = title;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(entity.IconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        cardImage2.AutomationId = "img_iconListMyNoti";
                        grid.Children.Add(mylabel_Title, 2, 0);
                        grid.Children.Add(mylabel_SubTitle, 2, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                        grid.AutomationId = "lbl_msgListMyNoti";
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                        grid.AutomationId = "lbl_msgListMyNoti";
                    }
                    break;
                // transaction dsaving
                case 13: 
                    // Fixed layout that does not depend on the URL: the bundled card image on top,
                    // a white cardImage below, and text in an Auto column after the 5-unit spacer,
                    // with ellipsizing off on the title.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 10;
                    mylabel_Title.IsEllipsize = false;
                    mylabel_SubTitle.IsEllipsize = false;
                    mylabel_SubTitle.MaxLineEllipsize = 2;
                    mylabel_Title.Text = title;
                    mylabel_SubTitle.Text = subtitle;
                    cardImage.BackgroundColor = Color.White;
                    cardImage2.Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.DSaving_Card.png");
                    grid.Children.Add(mylabel_Title, 2, 0);
                    grid.Children.Add(mylabel_SubTitle, 2, 1);
                    grid.Children.Add(InnerFrame, 0, 0);
                    Grid.SetRowSpan(InnerFrame, 2);
                    grid.Children.Add(InnerFrame2, 0, 0);
                    Grid.SetRowSpan(InnerFrame2, 2);
                    break;
                // The branch is chosen by the language-specific URL, but the remote image is
                // loaded from entity.IconUrl. When iconUrl is non-empty, entity.IconUrl must also
                // be an absolute URI, or new Uri throws.
                case 15:
                    if (hasIconUrl)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_Title.Text = title;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(entity.IconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(mylabel_Title, 1, 0);
                        grid.Children.Add(mylabel_SubTitle, 1, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 4;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
                // open-account-online-transaction
                case 17:
                    // Same layout and bundled card image as case 13.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 10;
                    mylabel_Title.IsEllipsize = false;
                    mylabel_SubTitle.IsEllipsize = false;
                    mylabel_SubTitle.MaxLineEllipsize = 2;
                    mylabel_Title.Text = title;
                    mylabel_SubTitle.Text = subtitle;
                    cardImage.BackgroundColor = Color.White;
                    cardImage2.Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.DSaving_Card.png");
                    grid.Children.Add(mylabel_Title, 2, 0);
                    grid.Children.Add(mylabel_SubTitle, 2, 1);
                    grid.Children.Add(InnerFrame, 0, 0);
                    Grid.SetRowSpan(InnerFrame, 2);
                    grid.Children.Add(InnerFrame2, 0, 0);
                    Grid.SetRowSpan(InnerFrame2, 2);
                    break;
                // GroupDebtEntity
                case 19: 
                    // The bundled image uses AspectFit, so it is letterboxed inside 55x55 rather
                    // than cropped. A remote icon, if one exists, is layered above it with
                    // AspectFill.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 10;
                    mylabel_Title.IsEllipsize = false;
                    mylabel_SubTitle.IsEllipsize = false;
                    mylabel_Title.Text = title;
                    mylabel_SubTitle.Text = subtitle;
                    cardImage.Source = ImageSource.FromResource("BrasaRex.Images.Notification.group8.png");
                    cardImage.Aspect = Aspect.AspectFit;
                    if (hasIconUrl)
                    {
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(iconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        cardImage2.Aspect = Aspect.AspectFill;
                    }
                    mylabel_Title.Margin = new Thickness(0, -3, 0, 0);
                    mylabel_SubTitle.Margin = new Thickness(0, -5, 0, 0);
                    grid.Children.Add(mylabel_Title, 2, 0);
                    grid.Children.Add(mylabel_SubTitle, 2, 1);
                    grid.Children.Add(InnerFrame, 0, 0);
                    Grid.SetRowSpan(InnerFrame, 2);
                    if (hasIconUrl)
                    {
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    break;
                // My fee
                case 22:
                    // Three columns: Auto icon, Star text and Auto time. ColumnSpacing is 15 here,
                    // wider than the 10 used elsewhere. The labels are placed first, and the icon
                    // frames are added only when a URL exists.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 15;
                    mylabel_Title.Text = title;
                    mylabel_SubTitle.Text = subtitle;
                    mylabel_SubTitle.MaxLineEllipsize = 2;
                    // The language check ignores case because of ToUpper. Thai shows a 24-hour
                    // time after the Time resource string and two spaces; every other language
                    // shows a 12-hour time with a designator. Example: 14:05 formats as 14:05 with
                    // "HH:mm" and as 02:05 PM with "hh:mm tt", where the designator text comes
                    // from the current culture.
                    if (SAL.PrinoMex.Current.Language.ToUpper() == "TH")
                    {
                        // The explicit cast needs CreatedDate to hold a value; a null CreatedDate
                        // throws InvalidOperationException here, in either language branch.
                        var dtvalue = (DateTime)entity.CreatedDate;
                        timevalue = dtvalue.ToString("HH:mm");
                        mylabel_TimeValue.Text = BrasaRex.Resources.StringResources.Time + "  " + timevalue;
                    }
                    else
                    {
                        var dtvalue = (DateTime)entity.CreatedDate;
                        timevalue = dtvalue.ToString("hh:mm tt");
                        mylabel_TimeValue.Text = timevalue;
                    }
                    // Aligns the time to the end of its cell in the top row, level with the title.
                    mylabel_TimeValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                    grid.Children.Add(mylabel_Title, 1, 0);
                    grid.Children.Add(mylabel_SubTitle, 1, 1);
                    grid.Children.Add(mylabel_TimeValue, 2, 0);
                    if (hasIconUrl)
                    {
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(iconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    break;
                // Same pattern as case 15: the test uses the language-specific URL and the image
                // comes from entity.IconUrl, with a 4-line centred subtitle when there is no icon.
                case 24:
                    if (hasIconUrl)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_Title.Text = title;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(entity.IconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(mylabel_Title, 1, 0);
                        grid.Children.Add(mylabel_SubTitle, 1, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 4;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
                // Same layout as case 13, except the bundled top image is the group8 resource.
                case 25: 
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 10;
                    mylabel_Title.IsEllipsize = false;
                    mylabel_SubTitle.IsEllipsize = false;
                    mylabel_SubTitle.MaxLineEllipsize = 2;
                    mylabel_Title.Text = title;
                    mylabel_SubTitle.Text = subtitle;
                    cardImage.BackgroundColor = Color.White;
                    cardImage2.Source = ImageSource.FromResource("BrasaRex.Images.Notification.group8.png");
                    grid.Children.Add(mylabel_Title, 2, 0);
                    grid.Children.Add(mylabel_SubTitle, 2, 1);
                    grid.Children.Add(InnerFrame, 0, 0);
                    Grid.SetRowSpan(InnerFrame, 2);
                    grid.Children.Add(InnerFrame2, 0, 0);
                    Grid.SetRowSpan(InnerFrame2, 2);
                    break;
                // Follows case 10 but shows the bill-alert image. It uses its own subtitle label,
                // ellipsized at two lines, instead of mylabel_SubTitle.
                case 26:
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.RowSpacing = 5;
                    grid.ColumnSpacing = 10;
                    CustomLabel mylabel_BillSubTitle = new CustomLabel()
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        IsEllipsize = true,
                        MaxLineEllipsize = 2
                    };
                    mylabel_Title.Text = title;
                    mylabel_BillSubTitle.Text = subtitle;
                    if (entity.ItemType != DTO.ListItemType.Header)
                    {
                        cardImage.Source = ImageSource.FromResource("BrasaRex.Images.Common.bill-alert.png");
                        cardImage.Aspect = Aspect.AspectFill;
                        if (hasIconUrl)
                        {
                            // Transparent frame so the bill-alert image below stays visible
                            // wherever the remote icon leaves gaps.
                            InnerFrame2.BackgroundColor = Color.Transparent;
                            cardImage2.Source = new UriImageSource
                            {
                                Uri = new Uri(iconUrl),
                                CachingEnabled = true,
                                CacheValidity = new TimeSpan(6, 0, 0)
                            };
                            cardImage2.Aspect = Aspect.AspectFill;
                        }
                    }
                    mylabel_Title.Margin = new Thickness(0, -3, 0, 0);
                    mylabel_BillSubTitle.Margin = new Thickness(0, -5, 0, 0);
                    grid.Children.Add(mylabel_Title, 2, 0);
                    grid.Children.Add(mylabel_BillSubTitle, 2, 1);
                    grid.Children.Add(InnerFrame, 0, 0);
                    Grid.SetRowSpan(InnerFrame, 2);
                    if (hasIconUrl)
                    {
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    break;
                // Like case 15, except that in the icon layout the title also has ellipsizing off
                // and a 2-line limit. Cases 30, 32 and 38 repeat this exactly.
                case 28:
                    if (hasIconUrl)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_Title.Text = title;
                        mylabel_Title.IsEllipsize = false;
                        mylabel_Title.MaxLineEllipsize = 2;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(entity.IconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(mylabel_Title, 1, 0);
                        grid.Children.Add(mylabel_SubTitle, 1, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 4;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
                // transaction balance changed count
                case 30: 
                    if (hasIconUrl)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_Title.Text = title;
                        mylabel_Title.IsEllipsize = false;
                        mylabel_Title.MaxLineEllipsize = 2;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(entity.IconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(mylabel_Title, 1, 0);
                        grid.Children.Add(mylabel_SubTitle, 1, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 4;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
                case 32:
                    if (hasIconUrl)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_Title.Text = title;
                        mylabel_Title.IsEllipsize = false;
                        mylabel_Title.MaxLineEllipsize = 2;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(entity.IconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(mylabel_Title, 1, 0);
                        grid.Children.Add(mylabel_SubTitle, 1, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 4;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
                case 38:
                    if (hasIconUrl)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_Title.Text = title;
                        mylabel_Title.IsEllipsize = false;
                        mylabel_Title.MaxLineEllipsize = 2;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(entity.IconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(mylabel_Title, 1, 0);
                        grid.Children.Add(mylabel_SubTitle, 1, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 4;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
                // Identical to case 15: the title keeps its default ellipsis settings and only the
                // subtitle is changed.
                case 40:
                    if (hasIconUrl)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_Title.Text = title;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(entity.IconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(mylabel_Title, 1, 0);
                        grid.Children.Add(mylabel_SubTitle, 1, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.IsEllipsize = false;
                        mylabel_SubTitle.MaxLineEllipsize = 4;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
                // Default
                default:
                    if (hasIconUrl)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = rowdefinitionSpace });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        grid.ColumnSpacing = 10;
                        mylabel_Title.Text = title;
                        mylabel_SubTitle.Text = subtitle;
                        cardImage.BackgroundColor = Color.White;
                        cardImage2.Source = new UriImageSource
                        {
                            Uri = new Uri(iconUrl),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                        grid.Children.Add(mylabel_Title, 2, 0);
                        grid.Children.Add(mylabel_SubTitle, 2, 1);
                        grid.Children.Add(InnerFrame, 0, 0);
                        Grid.SetRowSpan(InnerFrame, 2);
                        grid.Children.Add(InnerFrame2, 0, 0);
                        Grid.SetRowSpan(InnerFrame2, 2);
                    }
                    else
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grid.RowSpacing = 5;
                        mylabel_Title.Text = title;
                        mylabel_Title.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_Title.HorizontalOptions = LayoutOptions.Center;
                        mylabel_SubTitle.Text = subtitle;
                        mylabel_SubTitle.MaxLineEllipsize = 2;
                        mylabel_SubTitle.HorizontalTextAlignment = TextAlignment.Center;
                        mylabel_SubTitle.HorizontalOptions = LayoutOptions.Center;
                        grid.Children.Add(mylabel_Title, 0, 0);
                        grid.Children.Add(mylabel_SubTitle, 0, 1);
                    }
                    break;
            }
            // The old children are removed only after the new grid is fully built, and then
            // ItemType decides what gets added. An ItemType other than Header, Body or Bottom
            // leaves the row empty, apart from the Android divider below.
            Children.Clear();
            switch (entity.ItemType)
            {
                // Header rows discard the content grid built above and show only the creation
                // date: two-digit day, abbreviated month name and four-digit year in the current
                // culture. CreatedDate.Value throws InvalidOperationException when the date is
                // null.
                case DTO.ListItemType.Header:
                    Grid headerGrid = new Grid()
                    {
                        Padding = new Thickness(0, 0, 0, 0),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.Fill
                    };

                    // Gray header label, vertically centred, indented 5 units and limited to two
                    // lines.
                    CustomLabel mylabel_HeaderGrid = new CustomLabel()
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-AssetCompanyHeader"],
                        TextColor = Color.Gray,
                        IsEllipsize = true,
                        Margin = new Thickness(5, 0, 0, 0),
                        VerticalOptions = LayoutOptions.Center,
                        MaxLineEllipsize = 2
                    };

                    Frame HeaderframeForLabel = new Frame()
                    {
                        Margin = new Thickness(0, 5, 0, 5),
                        HasShadow = false,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        IsClippedToBounds = true
                    };
                    Grid.SetRowSpan(HeaderframeForLabel, 1);
                    headerGrid.Children.Add(mylabel_HeaderGrid, 0, 0);
                    mylabel_HeaderGrid.Text = entity.CreatedDate.Value.Date.ToString("dd MMM yyyy");
                    Children.Add(headerGrid);
                    break;
                // Body and Bottom rows are laid out the same way: the content grid followed by the
                // divider.
                case DTO.ListItemType.Body:
                    Children.Add(grid); Children.Add(bv);
                    break;
                case DTO.ListItemType.Bottom:
                    Children.Add(grid); Children.Add(bv);
                    break;
            }

            // On Android every row ends with the divider. Header rows and unknown item types get
            // it appended here, body and bottom rows already have it, and the Contains check keeps
            // the same view from being added twice.
            if (Device.RuntimePlatform == "Android" && !Children.Contains(bv))
            {
                Children.Add(bv);
            }
        }
    }
}
