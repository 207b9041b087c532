/*
 * Modal address-editing page with no navigation bar that ignores the hardware back button, so the
 * close button is the way to dismiss it.
 */
using BrasaRex.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;

namespace BrasaRex.Views.NDIDExistingCasa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NDIDExistingEditDetailAddressPage : ContentPage
	{
		public NDIDExistingEditDetailAddressPage()
		{
			InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        async void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            Custom.FullWaitingSign.ShowWaitingSign(this); //เรียกใช้งาน ShowWaitingSign

            // The overlay shown just before stays up until this pop finishes, and is removed only
            // after the modal has left the stack.
            await Navigation.PopModalAsync();

            Custom.FullWaitingSign.RemoveWaitingSign(this); //เรียกใช้งาน RemoveWaitingSign
        }

        //ป้องกันกดถอยหลัง
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the modal stays open.
            return true;
        }

        //เมื่อกดยืนยันข้อมูลที่อยู่
        void DoneButton_Clicked(System.Object sender, System.EventArgs e)
        {
        }
    }
}
