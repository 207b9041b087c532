/*
 * A full-screen page telling the user the transaction cannot go on and that they should check
 * their device settings and log in again.
 */
using System.Runtime.CompilerServices;
using BrasaRex.Models.Database;
using BrasaRex.Models.ModelEntity;
using BrasaRex.Models.ServiceEntity;
using BrasaRex.Resources;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockUsbDebugPage : ContentPage
    {
        public BlockUsbDebugPage()
        {
            InitializeComponent();

            // With the navigation bar hidden, no toolbar back arrow is shown on this page.
            NavigationPage.SetHasNavigationBar(this, false);

            //ภาษาอังกฤษ
            if (PrinoMex.Current.Language == "en")
            {
                lblDetail.Text = "Unable to proceed your transaction. Please check your device settings and log in again.";
            }else{
                lblDetail.Text = "ไม่สามารถทำรายการต่อได้กรุณาตรวจสอบการตั้งค่าเครื่องของคุณและเข้าใช้งานใหม่อีกครั้ง";
            }
        }
    }
}
