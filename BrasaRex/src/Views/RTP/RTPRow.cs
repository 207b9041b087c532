/*
 * Builds two Xamarin.Forms grid rows for the RTP screens, both filled from a RTPRegisterInfoEntity
 * through AccountUtils formatting helpers and styled by resource keys. ResultRow only displays
 * data: an optional header across the top and, below it, the entry's type name beside a column of
 * its proxy ID, reference number and status. RTPRow is a selection row: a proxy image, the type
 * and proxy ID, and a circle icon. Each tap on an RTPRow switches it between a ticked icon on grey
 * and an empty circle on white, then calls its Selected handler.
 */
using Xamarin.Forms;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using System;

namespace BrasaRex.Views.RTP
{
    public class ResultRow : Grid
    {
        
        /// <summary>
        /// isFirstRow decides whether HaederData is shown; on later rows the first Auto row holds
        /// no child and takes no height, so several rows can sit under one header.
        /// </summary>
        public ResultRow(bool isFirstRow, string HaederData, RTPRegisterInfoEntity account)
        {
            #region define rows and columns. first 2 rows define for UI layout
            // Row 0 holds only the header and row 1 the entry details; both size to their content.
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            // Two equal star columns split the width in half, the type label on the left and the
            // detail stack on the right.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            #endregion

            #region setting grid
            ColumnSpacing = 0;
            RowSpacing = 0;
            Padding = 0;
            Margin = new Thickness(0, 0, 0, 0);

            #endregion
            // The 60-unit left margin on the header and the type label moves them in from the left
            // edge, while the detail column has no margin.
            var headerLabel = new CustomLabel
            {
                Text = HaederData,
                IsEllipsize = true,
                Margin = new Thickness(60, 0, 0, 0)

            }.DynamicResource(StyleProperty, "Style-Label-SubNavigation-AzureColor");
            var typeLabel = new CustomLabel
            {
                Text = AccountUtils.GetTypeNamePromptPayRTP(account),
                IsEllipsize = true,
                Margin = new Thickness(60, 0, 0, 0)

            }.DynamicResource(StyleProperty, "Style-Label-SubBody");

            var leftStackDetail = new StackLayout()
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = 0,
                Spacing = 5
            };
            //ProxyID
            var proxyIdLabel = new CustomLabel
            {
                Text = AccountUtils.GetFormatPromptPayRTP(account),
                IsEllipsize = true,
                Margin = new Thickness(0, 0, 0, 0)

            }.DynamicResource(StyleProperty, "Style-Label-MainBody");
            var refLabel = new CustomLabel
            {
                Text = string.Format(BrasaRex.Resources.RTPResources.RTP_Ref, account.ReferenceNo),
                IsEllipsize = true,
                Margin = new Thickness(0, 0, 0, 0)
            }.DynamicResource(StyleProperty, "Style-Label-SubBody");
            var statusLabel = new CustomLabel
            {
                Text = string.Format(BrasaRex.Resources.RTPResources.RTP_Status, account.Status),
                IsEllipsize = true,
                Margin = new Thickness(0, 0, 0, 0)
            }.DynamicResource(StyleProperty, "Style-Label-SubBody");


            if (isFirstRow)
            {
                // SetColumnSpan lets the header cross both half-width columns instead of being cut
                // to the left one.
                Children.Add(headerLabel, 0, 0);
                SetColumnSpan(headerLabel, 2);
            }
            Children.Add(typeLabel, 0, 1);
            Children.Add(leftStackDetail,1, 1);

            // Labels stack top to bottom in the order added (proxy ID, reference, status), 5 units
            // apart.
            leftStackDetail.Children.Add(proxyIdLabel);
            leftStackDetail.Children.Add(refLabel);
            leftStackDetail.Children.Add(statusLabel);

        }



       
    }




    public class RTPRow : Grid
    {
        /// <summary>
        /// Kept as a field so the tap handler can swap the icon picture.
        /// </summary>
        private Image imageSelect;
        /// <summary>
        /// Current selected state: it starts from isDefultSelect and is flipped by each tap.
        /// </summary>
        private bool isChange = false;
        /// <summary>
        /// A public delegate field rather than an event, so callers assign or combine handlers
        /// directly; after a tap it runs once the visuals have been updated.
        /// </summary>
        public EventHandler Selected;
        /// <summary>
        /// With isSelect false no tap gesture is attached, so the row can't be toggled;
        /// isDefultSelect starts it in the ticked state.
        /// </summary>
        public RTPRow(RTPRegisterInfoEntity account, bool isDefultSelect = false, bool isSelect = true)
        {
            #region define rows and columns. first 2 rows define for UI layout
            // Row 0 holds the content and the star row 1 holds the bottom divider; the columns are
            // image (auto), details (rest of the width) and tick icon (auto).
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

            #endregion

            #region setting grid
            ColumnSpacing = 0;
            RowSpacing = 0;
            Padding = 0;
            Margin = new Thickness(0, 0, 0, 0);

            #endregion

            #region click afect
            if (isSelect)
            {
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (sender, e) => SelectChange_Clicked(sender, e);
                this.GestureRecognizers.Add(tapGesture);
                if (Selected != null)
                {
                    Selected(this, new RTPEventArgs(account));
                }
            }
            #endregion
            #region leftTopUI: image
            var leftTopUI = new Image
            {
                Source = AccountUtils.GetImagePromptPayDetail(account.ProxyID, true),
                WidthRequest = 40,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 0, 0)
            };

            #endregion
            var leftStackDetail = new StackLayout()
            {
                Margin = new Thickness(15, 20, 0, 20),
                Padding = 0,
                Spacing = 0
            };

            var typeLabel = new CustomLabel
            {
                Text = AccountUtils.GetTypeNamePromptPayRTP(account),
                IsEllipsize = true
            }.DynamicResource(StyleProperty, "Style-Label-SubBody");

            //ProxyID
            var proxyIdLabel = new CustomLabel
            {
                Text = AccountUtils.GetFormatPromptPayRTP(account),
                IsEllipsize = true

            }.DynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            leftStackDetail.Children.Add(typeLabel);
            leftStackDetail.Children.Add(proxyIdLabel);

            imageSelect = new Image
            {

                Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"),
                WidthRequest = 16,
                HeightRequest = 16,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 31, 0),
            };
            // A default selection sets the same grey background and ticked icon that a tap would,
            // so the first tap unselects the row.
            if (isDefultSelect)
            {
                isChange = isDefultSelect;
                BackgroundColor = Color.FromHex("#f8f8f8");
                imageSelect.Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png");
            }
            // The divider is 1 unit high, aligned to the bottom, indented 20 units and styled by
            // the LineListView application resource.
            var line = new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(20, 0, 0, 0),
                Style = (Style)Application.Current.Resources["LineListView"]
            };

            #region add UI into grid
            Children.Add(leftTopUI, 0, 0);
            Children.Add(leftStackDetail, 1, 0);
            Children.Add(imageSelect, 2, 0);
            Children.Add(line,0, 1);
            // The divider spans all three columns of row 1.
            Grid.SetColumnSpan(line, 3);
            #endregion
        }
        /// <summary>
        /// Flips isChange: false to true sets grey #f8f8f8 and the ticked icon, and true to false
        /// restores white and the empty circle; it then passes the tap's own sender and args on to
        /// Selected.
        /// </summary>
        void SelectChange_Clicked(object sender, EventArgs e)
        {
            isChange = !isChange;
            if (isChange)
            {
                BackgroundColor = Color.FromHex("#f8f8f8");
                imageSelect.Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png");
            }
            else
            {
                BackgroundColor = Color.FromHex("#ffffff");
                imageSelect.Source = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");
            }
            // The null check skips the call when no handler has been assigned.
            Selected?.Invoke(sender, e);
        }





    }
}
