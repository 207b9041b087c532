/*
 * Builds a dark row in code from labels, an account image and an expandable sub row, all bound to
 * this control's own properties. Tapping the row flips the sub row's IsExpand and adds or removes
 * the row's data in a list owned by the enclosing portfolio view.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.KSE
{
    public partial class DynamicAssetDetailRowMain : Grid
    {

        public DynamicAssetDetailRowMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Six auto-height rows; columns are a fixed 50-unit image column, two star columns and one
        /// auto column.
        /// </summary>
        private void InitializeComponent()
        {
            _grid = this;

            RowSpacing = 0;
            ColumnSpacing = 0;
            Padding = new Thickness(20, 20, 20, 0);
            BackgroundColor = Color.FromHex("#221D1D");

            for (int index = 0; index < 6; index++)
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped;
            GestureRecognizers.Add(tap);

            var accountImage = new Image
            {
                WidthRequest = 47,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0)
            };
            accountImage.SetBinding(Image.SourceProperty, new Binding("AccountImage", source: this));
            Grid.SetRowSpan(accountImage, 2);
            Children.Add(accountImage);

            var headerGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetColumn(headerGrid, 1);
            Grid.SetColumnSpan(headerGrid, 3);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var accountTypeLabel = new CustomLabel
            {
                IsEllipsize = true,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            accountTypeLabel.SetBinding(Label.TextProperty, new Binding("Accounttype", source: this));
            accountTypeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            accountTypeLabel.TextColor = (Color)Application.Current.Resources["WhiteSevenColor"];
            headerGrid.Children.Add(accountTypeLabel);

            UpLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetColumn(UpLabel, 1);
            UpLabel.SetBinding(Label.TextProperty, new Binding("UpValue", source: this));
            UpLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            UpLabel.TextColor = (Color)Application.Current.Resources["WhiteSevenColor"];
            headerGrid.Children.Add(UpLabel);

            var thbLabel = new Label
            {
                Text = "THB",
                Margin = new Thickness(0, 2)
            };
            Grid.SetColumn(thbLabel, 2);
            thbLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            thbLabel.TextColor = (Color)Application.Current.Resources["WhiteSevenColor"];
            thbLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsUpperValueAvailable", source: this));
            headerGrid.Children.Add(thbLabel);

            Children.Add(headerGrid);

            var accountNoLabel = new Label();
            accountNoLabel.SetBinding(Label.TextProperty, new Binding("AccountNo", source: this));
            Grid.SetColumn(accountNoLabel, 1);
            Grid.SetRow(accountNoLabel, 1);
            Grid.SetColumnSpan(accountNoLabel, 2);
            accountNoLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            accountNoLabel.TextColor = (Color)Application.Current.Resources["PinkishGrayColor"];
            Children.Add(accountNoLabel);

            headbranchnamelabel = new CustomLabel { IsEllipsize = true };
            headbranchnamelabel.SetBinding(Label.TextProperty, new Binding("HeaderBranchNameOrFundName", source: this));
            Grid.SetColumn(headbranchnamelabel, 1);
            Grid.SetRow(headbranchnamelabel, 2);
            headbranchnamelabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            headbranchnamelabel.TextColor = (Color)Application.Current.Resources["PinkishGrayColor"];
            headbranchnamelabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAsset", source: this));
            Children.Add(headbranchnamelabel);

            var mutualHeaderLabel = new CustomLabel { IsEllipsize = true };
            mutualHeaderLabel.SetBinding(Label.TextProperty, new Binding("HeaderBranchNameMutual", source: this));
            Grid.SetColumn(mutualHeaderLabel, 1);
            Grid.SetRow(mutualHeaderLabel, 4);
            mutualHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            mutualHeaderLabel.TextColor = (Color)Application.Current.Resources["PinkishGrayColor"];
            mutualHeaderLabel.SetBinding(VisualElement.OpacityProperty, new Binding("ExpOpacity", source: this));
            mutualHeaderLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMutualFund", source: this));
            Children.Add(mutualHeaderLabel);

            branchnamelabel = new CustomLabel
            {
                IsEllipsize = true,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End
            };
            branchnamelabel.SetBinding(Label.TextProperty, new Binding("BranchName", source: this));
            Grid.SetColumn(branchnamelabel, 2);
            Grid.SetRow(branchnamelabel, 2);
            Grid.SetColumnSpan(branchnamelabel, 2);
            branchnamelabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            branchnamelabel.TextColor = (Color)Application.Current.Resources["WhiteSevenColor"];
            branchnamelabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAsset", source: this));
            Children.Add(branchnamelabel);

            var liabilityLabel = new CustomLabel { IsEllipsize = true };
            liabilityLabel.SetBinding(Label.TextProperty, new Binding("HeaderLiabilityThirdRow", source: this));
            Grid.SetColumn(liabilityLabel, 1);
            Grid.SetRow(liabilityLabel, 2);
            Grid.SetRowSpan(liabilityLabel, 2);
            liabilityLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            liabilityLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowLiabilityThirdRow", source: this));
            liabilityLabel.TextColor = (Color)Application.Current.Resources["PinkishGrayColor"];
            Children.Add(liabilityLabel);

            Under2Label = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(3, 0)
            };
            Under2Label.SetBinding(Label.TextProperty, new Binding("Under2Value", source: this));
            Under2Label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Under2Label.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowLiabilityThirdRow", source: this));
            Grid.SetRow(Under2Label, 2);
            Grid.SetColumn(Under2Label, 2);
            Children.Add(Under2Label);

            var under2ThbLabel = new Label();
            under2ThbLabel.SetBinding(Label.TextProperty, new Binding("Under2ValueTHB", source: this));
            Grid.SetRow(under2ThbLabel, 2);
            Grid.SetColumn(under2ThbLabel, 3);
            under2ThbLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNumber2");
            under2ThbLabel.TextColor = (Color)Application.Current.Resources["WhiteSevenColor"];
            under2ThbLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsUnder2ValueAvailable", source: this));
            Children.Add(under2ThbLabel);

            var dropDownImage = new Image
            {
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(0, 0, 0, 0)
            };
            dropDownImage.SetBinding(Image.SourceProperty, new Binding("DropDownImage", source: this));
            dropDownImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExpandable", source: this));
            Grid.SetRow(dropDownImage, 3);
            Grid.SetColumn(dropDownImage, 3);
            Children.Add(dropDownImage);

            subRow = new DynamicAssetDetailRowSub
            {
                Margin = new Thickness(0, 0, 0, 0)
            };
            Grid.SetRow(subRow, 4);
            Grid.SetColumn(subRow, 0);
            Grid.SetColumnSpan(subRow, 4);
            subRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExpandable", source: this));
            subRow.SetBinding(DynamicAssetDetailRowSub.IsExpandProperty, new Binding("IsExpand", source: this));
            subRow.SetBinding(DynamicAssetDetailRowSub.IsAssetProperty, new Binding("IsAsset", source: this));
            subRow.SetBinding(DynamicAssetDetailRowSub.AccountProperty, new Binding("Account", source: this));
            subRow.SetBinding(DynamicAssetDetailRowSub.SecuritiesProperty, new Binding("Securities", source: this));
            subRow.SetBinding(DynamicAssetDetailRowSub.MutualfundProperty, new Binding("Mutualfund", source: this));
            Children.Add(subRow);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            bool isexpand = subRow.IsExpand;
             Grid grid = (Grid)this.Parent;
             // The casts require the parent chain Grid, WrapGridElement, ArcGestureFrame, whose
             // binding context must be a PortfolioInformation.
             var explist = ((PortfolioInformation)((ArcGestureFrame)((WrapGridElement)grid.Parent).Parent).BindingContext).expList;
            if (isexpand)
            {
                
                subRow.IsExpand = false;
                // Removal is skipped when the list is null or empty.
                if (explist != null && explist.Count > 0)
                    explist.Remove(((DynamicRowBind)grid.BindingContext).data);

            }
            else
            {

                subRow.IsExpand = true;
                if (explist != null)
                    explist.Add(((DynamicRowBind)grid.BindingContext).data);
            }
        }
    }
}
