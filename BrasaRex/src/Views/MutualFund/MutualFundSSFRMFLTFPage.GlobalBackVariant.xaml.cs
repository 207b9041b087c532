/*
 * Pushes another page after registering this one as the app's current page and back callback and
 * selecting its menu entry. On a global back action it asks the user to confirm, and quits the app
 * only on yes.
 */
using BrasaRex.Custom;
using BrasaRex.Helpers;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Services.Interfaces;
using BrasaRex.ViewModels;
using Newtonsoft.Json;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Services;

namespace BrasaRex.Views.MutualFund
{
public partial class MutualFundSSFRMFLTFPage : ContentPage, IViewModelCallback
{
    public void NavigateToPage <TPage>() where TPage: ContentPage
    {
        (Application.Current as App).CurrentPage = this;
        NavigationService.Instance.AddBackCallback(this);

        HomeMenuService.Instance.SelectMenu(IDMenu);

        // Activator.CreateInstance needs TPage to have a public parameterless constructor, and the
        // push is not awaited.
        Navigation.PushAsync(Activator.CreateInstance<TPage>());
    }

	public async void GlobalBackCallback()
	{
        bool exit = await DisplayAlert(
			AppResources.Confirmation,
			AppResources.ExitAppConfirmation,
			AppResources.Yes,
			AppResources.No
		);

		// Declining leaves the app running.
		if (exit)
		{
			await Task.Delay(100);
			GC.Collect();		//Memory cleanup.
			Application.Current.Quit();
		}
	}
}
}
