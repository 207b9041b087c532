/*
 * Code-behind for the withdraw transfer result page, which only loads its XAML layout in the
 * constructor.
 */
namespace BrasaRex.Views.TravelCard
{
	using BrasaRex.DTO;
	using BrasaRex.DTO.TravelCard;
	using BrasaRex.Resources;
	using BrasaRex.Services;
	using BrasaRex.Views.Common;
	using BrasaRex.Views.TravelCard.Transaction;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using BrasaRex.Views.Custom;
	using BrasaRex.ViewModels.TravelCard;
	using static BrasaRex.Services.NavigationUtils;
	using SkiaSharp.Views.Forms;

	public partial class THBWithdrawTransferResultPage : ContentPage
    {
		public THBWithdrawTransferResultPage()
		{
			InitializeComponent();
		}
	}
}
