/*
 * Builds one collapsible row for a mutual fund group: a 50-unit header with the asset company
 * icon, the company name cut to 30 characters and an arrow, with a MutualFundListRowDetail shown
 * beneath it when expanded. Expand measures the detail view, places it under the header and
 * animates HeightRequest up to header plus detail height; Collapse animates back to the header
 * height and then removes and drops the detail view. Both paths share the expanded and animating
 * flags: a call made while an animation runs is ignored, and Toggle picks the path from expanded.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public class MutualFundListRow : AbsoluteLayout
    {
        private MutualFundGroupName _mutualFundInfo;
        private string _AccNo;
        /// <summary>
        /// Set only when an animation finishes, so it lags the visible state for the 250 ms of each
        /// transition.
        /// </summary>
        private bool expanded;
        /// <summary>
        /// True while a height animation runs; Expand and Collapse both return early while it is
        /// set.
        /// </summary>
        private bool animating;
        private int numAutomation;
        private Image imgExpand, imgCollapse, imgAssetCompany;
        private MutualFundListRowDetail _detailView;
        /// <summary>
        /// Collapsed row height and the Y offset at which the detail view is placed.
        /// </summary>
        private const double headerHeight = 50;

        /// <summary>
        /// The group and accNo are kept to build the detail view on expand; NumAutomation is
        /// inserted into the header AutomationIds, e.g. 3 gives "image_assetcomp3_mutualfund".
        /// </summary>
        public MutualFundListRow(MutualFundGroupName mutualFundInfo, string accNo, int NumAutomation)
        {
            _mutualFundInfo = mutualFundInfo;
            numAutomation = NumAutomation;
            _AccNo = accNo;
            HeightRequest = headerHeight;

            BackgroundColor = Color.FromHex("#fafafa");

            var AssetCompanyName = mutualFundInfo.AssetCompanyName;

            // A 35-character name shows as its first 30 characters plus "...", 33 in all; the icon
            // path below still uses the full name.
            if (AssetCompanyName.Length > 30)
            {
                AssetCompanyName = AssetCompanyName.Substring(0, 30) + "...";
            }

            Grid grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(80) }
                },
                ColumnDefinitions =
                {
                   new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                   new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                   new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                },
                ColumnSpacing = 8,
                RowSpacing = 1,
                Padding = 0,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("#eeeeee"),
                Margin = new Thickness(22, 0, 20, 0)
            };

            string imgPath = "";
            // Icon URL is server URL + service path + asset-icon path + "/" + file name; the
            // upper-cased name "PHA" maps to a fixed file, any other company uses its own name
            // plus ".png".
            if (mutualFundInfo.AssetCompanyName.ToUpper() == "PHA")
            {
                imgPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath
                    + ServerResources.ServiceMFAssetIcon + "/" +"OBLATEC.png";
            }
            else
            {
                imgPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath
                 + ServerResources.ServiceMFAssetIcon + "/" + mutualFundInfo.AssetCompanyName + ".png";
            }

            imgAssetCompany = new Image()
            {
                Source = imgPath,
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(20, 0, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                AutomationId = "image_assetcomp" + numAutomation.ToString() + "_mutualfund"
            };

            grid.Children.Add(imgAssetCompany, 0, 0);

            var assetLabel = new CustomLabel
            {
                Text = AssetCompanyName,
                IsEllipsize = true,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 8, 0),
                AutomationId = "lbl_fundcode" + numAutomation.ToString() + "_mutualfund"
            };
            assetLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Type-Robo");

            grid.Children.Add(assetLabel, 1, 0);

            // imgExpand and imgCollapse share one grid cell and only one is visible at a time:
            // imgExpand while expanded, imgCollapse while collapsed.
            imgExpand = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.upArrow_back.png"),
                HeightRequest = 16,
                WidthRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 17, 0, 17),
                VerticalOptions = LayoutOptions.Start,
                AutomationId = "ddl_fundcode" + numAutomation.ToString() + "_mutualfund"
            };

            imgCollapse = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.downArrow_back.png"),
                HeightRequest = 16,
                WidthRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 17, 0, 17),
                VerticalOptions = LayoutOptions.Start,
                AutomationId = "ddl_fundcode" + numAutomation.ToString() + "_mutualfund"
            };
            grid.Children.Add(imgExpand, 2, 0);
            grid.Children.Add(imgCollapse, 2, 0);

            // The grid spans the row's full width because only the width is proportional.
            Children.Add(grid, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.WidthProportional);

            UpdateDisplay();
        }

        public void Toggle()
        {
            if (expanded)
            {
                Collapse();
                return;
            }

            Expand();
        }

        public bool IsExpanded
        {
            get { return expanded; }
        }

        /// <summary>
        /// When MainScrollView is given, it is scrolled after the animation so the row moves toward
        /// the middle of the view.
        /// </summary>
        public void Expand(ScrollView MainScrollView = null)
        {
            if (expanded)
            {
                return;
            }

            if (animating)
            {
                return;
            }

            animating = true;

            imgCollapse.IsVisible = false;
            imgExpand.IsVisible = true;

            int softNumAutomation = 0;

            // An existing detail view is reused; one is only created when the field is null, as it
            // is after a finished Collapse.
            if (_detailView == null)
            {
                softNumAutomation += 1;
                _detailView = new MutualFundListRowDetail(_mutualFundInfo, _AccNo, softNumAutomation);
            }

            // Measuring at the current width with unbounded height yields the detail view's full
            // natural height, which decides how far the row grows.
            var sizeRequest = _detailView.Measure(Width, double.PositiveInfinity, MeasureFlags.IncludeMargins);

            var height = sizeRequest.Request.Height;

            Children.Add(_detailView, new Rectangle(0, headerHeight, 1, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.WidthProportional);

            var targetHeight = headerHeight + height;

            // Starts from the rendered Height: a 300-high detail view gives a 50 to 350 ramp,
            // committed at 16 ms steps over 250 ms.
            Animation animation = new Animation(d => HeightRequest = d, Height, targetHeight, Easing.Linear);
            // Expand and Collapse commit under the same name on this row; the animating flag keeps
            // the two from overlapping.
            animation.Commit(this, "collapse", 16, 250, Easing.Linear, (arg1, arg2) =>
            {
                expanded = true;
                animating = false;

                if (MainScrollView != null)
                {
                    // The offset puts the row's top at mid-view, clamped to 0 and content height
                    // minus view height: Y 900 in a 600-high view gives 600, within the 800 limit
                    // of 1400-high content.
                    double newTargetYPosition = Bounds.Y - (MainScrollView.Height / 2);
                    double targtY = MainScrollView.ContentSize.Height - MainScrollView.Height;

                    if (newTargetYPosition < 0)
                    {
                        newTargetYPosition = 0;
                    }

                    if (newTargetYPosition > targtY)
                    {
                        newTargetYPosition = targtY;
                    }

                    MainScrollView.ScrollToAsync(0, newTargetYPosition, true);
                }

            });
        }

        public void Collapse()
        {
            // The arrows switch to the collapsed look before the guards, so they change even when
            // the call is then ignored.
            imgCollapse.IsVisible = true;
            imgExpand.IsVisible = false;

            if (!expanded)
            {
                return;
            }

            if (animating)
            {
                return;
            }

            animating = true;

            var targetHeight = headerHeight;

            Animation animation = new Animation(d => HeightRequest = d, Height, targetHeight, Easing.Linear);

            animation.Commit(this, "collapse", 16, 250, Easing.Linear, (arg1, arg2) =>
            {
                if (_detailView != null)
                {
                    // Removal is posted to the main thread and clears the field there, so the next
                    // Expand builds a fresh detail view.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Children.Remove(_detailView);
                        _detailView = null;
                    });
                }
                expanded = false;
                animating = false;
            });
        }

        /// <summary>
        /// Sets the collapsed arrow state used when the row is first built.
        /// </summary>
        private void UpdateDisplay()
        {
            imgCollapse.IsVisible = true;
            imgExpand.IsVisible = false;
        }
    }
}
