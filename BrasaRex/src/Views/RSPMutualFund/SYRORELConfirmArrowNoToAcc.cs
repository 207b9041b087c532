/*
 * Stacks a top and a bottom confirmation view in a three-row grid, with a transfer arrow in the
 * middle row. For a redemption added through the DALDENOR channel with a withdraw bank other than
 * "025", the arrow and the bottom view are both left out. Every other combination of transaction
 * code, channel and bank shows both.
 */
using BrasaRex.Views.Custom;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.RSPMutualFund;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Resources;
using Xamarin.Forms;
using BrasaRex.ViewModels.RSPMutualFund;

namespace BrasaRex.Views.RSPMutualFund
{
    class SYRORELConfirmArrowNoToAcc : Grid
    {
        public SYRORELConfirmArrowNoToAcc(SYRORELConfirmView top,SYRORELConfirmView buttom, RSPTranCode tranCode, string addChannel, string withdrawBank, double marginTop = 20, int arrowSpace = 15, int arrowSpaceL = 0)
		{
            var IsShow = true;

            if (tranCode == RSPTranCode.Redeem && addChannel == StringResources.channel_DALDENOR 
				&& withdrawBank != "025")
			{
                IsShow = false;
			}

			RowSpacing = 0;
			ColumnSpacing = 0;
			Margin = new Thickness(0, marginTop, 0, 0);
			Padding = new Thickness(0, 0, 0, 0);
			RowSpacing = 0;

			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Column 0 sizes to the arrow stack, and column 1 takes the remaining width; the top
			// and bottom views span both columns.
			ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			var ArrowStack = new StackLayout
			{
				Margin = new Thickness(20, 0, 20, 0),
				Padding = new Thickness(0, 0, 0, 0),
				WidthRequest = 30,
				HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,

			};
            
			var ArrowImg = new Image
			{
                Margin = new Thickness(arrowSpaceL, 0, 0, arrowSpace),
				WidthRequest = 13,
				HeightRequest = 13,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.Common.transfer_arrow.png")
			};


            if (IsShow)
			{
                ArrowStack.Children.Add(ArrowImg);
			}
			
			Children.Add(top, 0, 0);
			Grid.SetColumnSpan(top, 2);
			// The arrow stack is added even when it holds no image, so row 1 always has a child.
			Children.Add(ArrowStack, 0, 1);
            if (IsShow)
			{
				Children.Add(buttom, 0, 2);
				Grid.SetColumnSpan(buttom, 2);
			}

			
        }

    }
}
