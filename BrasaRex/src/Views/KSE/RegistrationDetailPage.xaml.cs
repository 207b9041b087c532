/*
 * A detail form for registering or applying, prefilled from PrinoMex.Current, that sends the
 * customer's name, mobile number, a count and a message, or an email, through SubmitEApp. The page
 * is its own BindingContext, and each property setter raises a change notification so the XAML
 * stays in step. Each text-changed handler reruns Validation to enable or disable submit. The
 * message is edited on a modal AddMessagePage and comes back through its OnSaved event. Submit
 * sends the request on a worker thread, then shows ResultPage on the main thread.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationDetailPage : ContentPage
    {
        /// <summary>
        /// Written by the background task in Submit_Clicked before it queues the main-thread
        /// callback that passes it to ResultPage.
        /// </summary>
        private EAppEntity response;
		private string _message;
		private string _firstName;
		private string _lastName;
		private string _mobileNo;
		private int _counter;
		private string _email;
		private string _contentId;
		private bool _isButtonEnable;
		private bool _isRunFullWaitingSign;
		private bool _isApply;
		private bool _isRegister;
		private string _headerText;
		public string Message 
		{
			get { return _message;}
			set 
			{
				_message = value;
				OnPropertyChanged("Message");
			}
		}
		public string FirstName
		{
			get { return _firstName; }
			set
			{
				_firstName = value;
				OnPropertyChanged("FirstName");
			}
		}
		public string LastName
		{
			get { return _lastName; }
			set 
			{
				_lastName = value;
				OnPropertyChanged("LastName");
			}
		}
		public string MobileNo
		{
			get { return _mobileNo; }
			set 
			{
				_mobileNo = value;
				OnPropertyChanged("MobileNo");
			}
		}
		/// <summary>
		/// The setter also pushes the value into NumPicker, so it needs InitializeComponent to have
		/// run first; Submit_Clicked reads NumPicker.Number, not Counter.
		/// </summary>
		public int Counter
		{
			get { return _counter; }
			set 
			{
				_counter = value;
				NumPicker.Number = value;
				OnPropertyChanged("Counter");
			}
		}
		public string Email
		{
			get { return _email; }
			set 
			{
				_email = value;
				OnPropertyChanged("Email");
			}
		}
		public bool IsButtonEnable
		{
			get { return _isButtonEnable; }
			set
			{
				_isButtonEnable = value;
				OnPropertyChanged("IsButtonEnable");
			}
		}
		public bool IsRunFullWaitingSign
		{
			get { return _isRunFullWaitingSign; }
			set
			{
				_isRunFullWaitingSign = value;
				OnPropertyChanged("IsRunFullWaitingSign");
			}
		}
		public bool IsApply
		{
			get { return _isApply; }
			set 
			{
				_isApply = value;
				OnPropertyChanged("IsApply");
			}
		}
		public bool IsRegister
		{
			get { return _isRegister; }
			set 
			{
				_isRegister = value;
				OnPropertyChanged("IsRegister");
			}
		}
		public string HeaderText
		{
			get { return _headerText; }
			set 
			{
				_headerText = value;
				OnPropertyChanged("HeaderText");
			}
		}
		/// <summary>
		/// isRegister picks the mode: IsRegister and IsApply are set as opposites, and together
		/// they choose the header, the validation rule and the SubmitEApp arguments.
		/// </summary>
		public RegistrationDetailPage(string contentId,bool isRegister = false)
		{
			try
			{
				NavigationPage.SetHasNavigationBar(this, false);
				InitializeComponent();
				Message = "";
				_contentId = contentId;
				IsRegister = isRegister;
				IsApply = !isRegister;
				FirstName = PrinoMex.Current.CustomerFirstName;
				LastName  = PrinoMex.Current.CustomerLastName;
				MobileNo  = PrinoMex.Current.MobileNoOTP;
				Email     = PrinoMex.Current.Email;
				if(IsRegister)
				{
					HeaderText = KSEResources.kse_registration_detail;
				}
				else
				{
					HeaderText = KSEResources.kse_apply_detail;
				}
				// Because the page binds to itself, XAML bindings resolve against the properties
				// above.
				BindingContext = this;
			}
			catch (Exception e)
			{
				// ignored
			}
		}
        private void KSENumberPicker_OnButtonClicked(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Each tap makes a new AddMessagePage seeded with the current message and subscribes to
        /// its OnSaved event.
        /// </summary>
        private async void AddMessageRow_Clicked(object sender, EventArgs e)
        {
	        try
	        {
                var page = new AddMessagePage(Message);
		        page.OnSaved += Page_OnSaved;
		        await Navigation.PushModalAsync(page);
	        }
	        catch (Exception ex)
	        {
		        // ignored
	        }
        }

        /// <summary>
        /// A null message from the modal becomes "", so Message stays non-null after a save, and
        /// the saved text is trimmed.
        /// </summary>
        private void Page_OnSaved(object sender, EventArgs e)
        {
	        if (((AddMessagePage)sender).Message != null)
	        {
		        Message = ((AddMessagePage)sender).Message.Trim();
	        }
	        else
	        {
		        Message = "";
	        }
        }

        private void Submit_Clicked(object sender, EventArgs e)
        {
	        // The request runs off the UI thread; every change to bound state or navigation is
	        // posted back through Device.BeginInvokeOnMainThread.
	        Task.Run(async () =>
	        {
		        var   id         = _contentId;
		        var   fullName   = FirstName + " " + LastName;
		        var   mobileNo   = MobileNo;
		        var   need       = NumPicker.Number.ToString();
		        var   message    = Message;
		        var   email      = Email;
				Device.BeginInvokeOnMainThread(() =>
				{
					IsRunFullWaitingSign = true;
				});
		        // Register mode sends the picker count and the message with a null email; apply
		        // mode sends null for both and passes the email.
		        if (IsRegister)
			        response = await
				        PrinoMex.Current.Connection.SubmitEApp(id, fullName, mobileNo, need, message, null);
		        else
			        response = await PrinoMex.Current.Connection.SubmitEApp(id, fullName, mobileNo, null, null, email);
		        
				Device.BeginInvokeOnMainThread(async () =>
				{
					IsRunFullWaitingSign = false;
					// After the result page is pushed and 200 ms have passed, any modal still open
					// (such as AddMessagePage) is popped.
					var page = new ResultPage(response, IsRegister);
					await NavigationUtils.PushAndRemoveNavigationStack(this, page, 1);
					await Task.Delay(200);
					if (Navigation.ModalStack.Count > 0)
						await Navigation.PopModalAsync();
				});
                // On iOS a second modal pop is queued, guarded by the same ModalStack count check.
                if (Device.RuntimePlatform == "iOS")
                {
	                Device.BeginInvokeOnMainThread(async () =>
	                {
		                if (Navigation.ModalStack.Count > 0)
			                await Navigation.PopModalAsync();
	                });
                }
	        });
        }
        /// <summary>
        /// The mobile number must be exactly 10 digits and both names non-blank. Register mode
        /// ignores the email; apply mode also needs a valid one. Example: MobileNo "0812345678",
        /// both names set and Email null gives true when registering but false when applying,
        /// because IsEmailValid(null) is false.
        /// </summary>
        private bool Validation()
        {
	        var mbFlg    = false;
	        var fNameFlg = false;
	        var lNameFlg = false;
	        var emailFlg = false;
            if(MobileNo != null && MobileNo.Length == 10){
                mbFlg = IsPhoneValid(MobileNo);
            }
	        if (!string.IsNullOrWhiteSpace(FirstName))
	        {
		        fNameFlg = true;
	        }
	        if (!string.IsNullOrWhiteSpace(LastName))
	        {
		        lNameFlg = true;
	        }
	        emailFlg = IsEmailValid(Email);
	        if (IsRegister && mbFlg && fNameFlg && lNameFlg)	        
	        {
		        return true;
	        }
	        else if (mbFlg && fNameFlg && lNameFlg && emailFlg)
	        {
		        return true;
	        }
	        return false;
        }

        private void FirstName_TextChanged(object sender, EventArgs e)
        {
	        IsButtonEnable = Validation();
        }

        private void LastName_TextChanged(object sender, EventArgs e)
        {
	        IsButtonEnable = Validation();
        }

        private void MobileNo_TextChanged(object sender, EventArgs e)
        {
	        IsButtonEnable = Validation();
        }
        /// <summary>
        /// Non-digits fail even at the right length: "08-1234567" has 10 characters but does not
        /// match.
        /// </summary>
        private bool IsPhoneValid(string Text)
        {
            if(Text == null){
                return false;
            }
            //สำหรับเบอร์ที่ 10 หลัก
            var pattern = @"^[0-9]{10}$";
            return Regex.IsMatch(Text, pattern);
        }
        private bool IsEmailValid(string Text)
        {
            if (Text == null)
            {
                return false;
            }
            var pattern = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$";
            return Regex.IsMatch(Text, pattern);
        } 

        /// <summary>
        /// Like the other text-changed handlers, this one recomputes the full validation rather
        /// than checking only its own field.
        /// </summary>
        private void Email_TextChanged(object sender, EventArgs e)
        {
	        IsButtonEnable = Validation();
        }
	}
}
