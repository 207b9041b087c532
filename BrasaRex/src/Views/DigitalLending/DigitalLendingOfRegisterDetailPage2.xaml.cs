/*
 * Collects the applicant's current home address as one step of a lending registration flow,
 * keeping shared state in RegisterDetailModel.Current. On first appearance Loading fetches the
 * value lists for the apply type in the background, then calls SetLayoutInitial on the main
 * thread; focus handlers post analytics element events as the user moves through fields. The
 * address-status picker and two tappable labels decide whether the monthly payment entry is shown,
 * and keep the Page2 Free/Installments flags and the radio images in step. NextButton_Clicked
 * validates the fields in a fixed order, checks the home phone with the server, calls
 * SetRegisterModel and saves a draft at save point 5 before moving to page 3. When that save
 * returns M0361 it drops back to save point 3 and the document request page.
 */
using Newtonsoft.Json;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.Login;
using BrasaRex.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DigitalLendingOfRegisterDetailPage2 : ContentPage
	{
		/// <summary>
		/// Backing field for imgYes; the setter raises PropertyChanged so the bound image refreshes
		/// whenever SetUI_SelectAddressStatusOf swaps the icons. imgNo below follows the same
		/// pattern.
		/// </summary>
		private ImageSource _imgyes;
		public ImageSource imgYes
		{
			get => _imgyes;
			set
			{
				_imgyes = value;
				OnPropertyChanged("imgYes");
			}
		}

		private ImageSource _imgno;
		public ImageSource imgNo
		{
			get => _imgno;
			set
			{
				_imgno = value;
				OnPropertyChanged("imgNo");
			}
		}

		private DGLProvinceEntity SelectObjProvince { set; get; }
		private DGLDistrictEntity SelectObjDistrict { set; get; }
		private DGLSubDistrictEntity SelectObjSubDistrict { set; get; }
		private DGLZipCodeEntity SelectObjZipCode { set; get; }

		private ObservableCollection<string> AddressStatusList { get; set; } = new ObservableCollection<string>();

		/// <summary>
		/// PathImgOvel is the unselected circle icon and PathImgtick the selected radio icon;
		/// whichever image property holds PathImgtick marks the chosen option.
		/// </summary>
		private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
		private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";

		public DigitalLendingOfRegisterDetailPage2()
		{
			try
			{
				InitializeComponent();

				// Each handler only posts an "ApplyIFin" element event naming the field that
				// gained focus; none of them reads or changes a value.
				this.entry_address_number.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressNumber", "Y");
				this.entry_address_floor.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressFloor", "Y");
				this.entry_address_group.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressMoo", "Y");
				this.entry_address_village.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressTowerOrVillage", "Y");
				this.entry_address_alley.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressSoi", "Y");
				this.entry_address_road.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressRoad", "Y");
				this.picker_address_province.PickerFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressProvince", "Y");
				this.picker_address_district.PickerFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressDistrict", "Y");
				this.picker_address_canton.PickerFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressSubDistrict", "Y");
				this.picker_address_postcode.PickerFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressPostalCode", "Y");
				this.picker_address_status.PickerFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressHomeStatus", "Y");
				this.entry_pay_monthly.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressHomeLoanPayAmount", "Y");
				this.entry_current_home_duration_time.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressLivingYear", "Y");
				this.entry_current_home_duration_month_time.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressLivingMonth", "Y");
				this.entry_address_phone_number.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressLivingHomePhone", "Y");
				this.entry_address_phone_serial_number.EntryFocused += (sender, e) => PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressLivingHomeExtension", "Y");


				NavigationPage.SetHasNavigationBar(this, false);
				// Group, alley, floor and road limits come from Helper.FixLengthAddress, given a
				// base limit and the length of that field's localized title, so they can change
				// with the resource strings; number and village use fixed limits.
				this.entry_address_group.MaxLength =Helper.FixLengthAddress(10, DigitalLendingResources.register_detail_address_group_title.Length);
				this.entry_address_alley.MaxLength = Helper.FixLengthAddress(35, DigitalLendingResources.register_detail_address_alley_title.Length);
				this.entry_address_floor.MaxLength = Helper.FixLengthAddress(15, DigitalLendingResources.register_detail_address_floor_title.Length);
				this.entry_address_road.MaxLength = Helper.FixLengthAddress(85, DigitalLendingResources.register_detail_address_road_title.Length);

				this.entry_address_number.MaxLength = 10;
				this.entry_address_village.MaxLength = 35;

				// The page is its own binding context, so XAML bindings to imgYes, imgNo and
				// IsIndicatorRunning resolve on this class.
				this.BindingContext = this;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}


		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				// The page view is posted on every appearance, but loading runs only while
				// IsFristLoad is still true.
				BrasaRex.SAL.PrinoMex.Current.PostPageView("iFinInputResidentAddress", "ApplyIFin");
				if (IsFristLoad)
				{
					// Not awaited, so OnAppearing returns at once and Loading handles its own
					// exceptions. If Loading fails, IsFristLoad stays true and the next appearance
					// tries again.
					Task.Run(this.Loading);
				}
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Stays true until Loading finishes on the main thread. While it is true, address-status
		/// changes do not write the Page2 flags, so selections made during SetLayoutInitial keep
		/// the flags already stored in the model.
		/// </summary>
		private bool IsFristLoad { get; set; } = true;
		private bool _isIndicatorRunning = false;
		public bool IsIndicatorRunning
		{
			get => this._isIndicatorRunning;
			set
			{
				this._isIndicatorRunning = value;
				this.OnPropertyChanged(nameof(this.IsIndicatorRunning));
			}
		}
		/// <summary>
		/// Fetches the list-of-values and address lists for the current apply type and stores both
		/// on the shared model. It then runs SetLayoutInitial on the main thread, so the layout is
		/// built only after both responses are stored. The waiting sign is removed in finally
		/// whether the load succeeds or fails.
		/// </summary>
		private async Task Loading()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() => this.IsIndicatorRunning = true);

				FullWaitingSign.ShowWaitingSign(this);

				RegisterDetailModel.Current.ResponseDataLovList = await PrinoMex.Current.Connection.DigitalLending_ListOfValue((int)RegisterDetailModel.Current.ApplyType);
				RegisterDetailModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.DigitalLending_ListDGLAddressValue((int)RegisterDetailModel.Current.ApplyType, null);
				
				// Default radio state before layout: the first option (imgYes) is ticked.
				imgYes = ImageSource.FromResource(PathImgtick);
				imgNo = ImageSource.FromResource(PathImgOvel);
				Device.BeginInvokeOnMainThread(() =>
				{
					this.SetLayoutInitial();
					this.IsFristLoad = false;
					this.IsIndicatorRunning = false;
					this.BindingContext = this;
				});
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
			finally
			{
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		/// <summary>
		/// Finds the ADDRESS_STATUS entry whose English or Thai name matches the picker text,
		/// ignoring case. Id "1" shows Inpay and the entry with the pay placeholder, and id "3"
		/// shows only the entry with the rent placeholder. Ids "2", "4", any other id or no match
		/// hide both. Example: id "3" after the first load makes the entry visible, which sets
		/// Installments true; SetUI_SelectAddressStatusOf then keeps the entry shown and ticks
		/// imgNo.
		/// </summary>
		private void OnSelectedIndexChangedOfAddressStatusAsync(object sender, EventArgs e)
		{

			try
			{
				
				string addressstatus = Helper.ObjToStr(this.picker_address_status.SelectedItem);

				var objloadeddata = RegisterDetailModel.Current.ResponseDataLovList.Lov.FirstOrDefault(o => o.DglLovType.Equals("ADDRESS_STATUS",StringComparison.OrdinalIgnoreCase) && (addressstatus.Equals(o.NameEn, StringComparison.OrdinalIgnoreCase) || addressstatus.Equals(o.NameTh, StringComparison.OrdinalIgnoreCase)));

				if (objloadeddata != null)
				{

					if ("1".Equals(objloadeddata.DglLovId, StringComparison.OrdinalIgnoreCase))
					{
						this.Inpay.IsVisible = true;
						this.entry_pay_monthly.IsVisible = true;
						this.entry_pay_monthly.PlaceHolder = DigitalLendingResources.register_detail_pay_monthly_sub_title;
					}
					else if ("2".Equals(objloadeddata.DglLovId, StringComparison.OrdinalIgnoreCase))
					{
						this.Inpay.IsVisible = false;
						this.entry_pay_monthly.IsVisible = false;
					}
					else if ("3".Equals(objloadeddata.DglLovId, StringComparison.OrdinalIgnoreCase))
					{
						this.Inpay.IsVisible = false;
						this.entry_pay_monthly.IsVisible = true;
						this.entry_pay_monthly.PlaceHolder = DigitalLendingResources.register_detail_rent_monthly_sub_title;
					}
					else if ("4".Equals(objloadeddata.DglLovId, StringComparison.OrdinalIgnoreCase))
					{
						this.Inpay.IsVisible = false;
						this.entry_pay_monthly.IsVisible = false;
					}
					else
					{
						this.Inpay.IsVisible = false;
						this.entry_pay_monthly.IsVisible = false;
					}
				}
				else
				{
					this.Inpay.IsVisible = false;
					this.entry_pay_monthly.IsVisible = false;
				}

				// Entry visibility is copied into the Page2 flags, and only after the first load;
				// during loading the flags already in the model drive SetUI_SelectAddressStatusOf.
				if (!this.IsFristLoad)
				{
					if (this.entry_pay_monthly.IsVisible == true)
					{
						RegisterDetailModel.Current.Page2.IsAddressStatusOfFree = false;
						RegisterDetailModel.Current.Page2.IsAddressStatusOfInstallments = true;
					}
					else
					{
						RegisterDetailModel.Current.Page2.IsAddressStatusOfFree = true;
						RegisterDetailModel.Current.Page2.IsAddressStatusOfInstallments = false;
					}
				}

				// A non-null sender means a real picker change, so the old amount is cleared and
				// is not carried over to a different status; a direct call with a null sender
				// keeps the text.
				if (sender != null && this.entry_pay_monthly.IsVisible)
				{
					this.entry_pay_monthly.Text = "";
				}

				// Runs last, so the final visibility of entry_pay_monthly follows the Page2 flags:
				// when Free is true the entry is hidden and emptied, whatever the lov id chose
				// above.
				this.SetUI_SelectAddressStatusOf();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private async void BackButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				await NavigationUtils.PopPage(this);

			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}

		/// <summary>
		/// Checks run in a fixed order and the first failure shows an alert and stops. Group or
		/// road counts as one requirement, where either is enough. The payment entry is required
		/// only while it is visible.
		/// </summary>
		private async void NextButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (!this.entry_address_number.ValidateNotNull())
				{
					await this.DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_address_number_title, DigitalLendingResources.accept);
					return;
				}

				if (!this.entry_address_group.ValidateNotNull() && !this.entry_address_road.ValidateNotNull())
				{
					await this.DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_validate_address_group_or_road, DigitalLendingResources.accept);
					return;
				}

				if (!this.picker_address_province.ValidateNotNull())
				{
					await this.DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_address_province_title, DigitalLendingResources.accept);
					return;
				}

				if (!this.picker_address_district.ValidateNotNull())
				{
					await this.DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_address_district_title, DigitalLendingResources.accept);
					return;
				}

				if (!this.picker_address_canton.ValidateNotNull())
				{
					await this.DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_address_canton_title, DigitalLendingResources.accept);
					return;
				}

				if (!this.picker_address_postcode.ValidateNotNull())
				{
					await this.DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_address_postcode_title, DigitalLendingResources.accept);
					return;
				}

				if (!this.picker_address_status.ValidateNotNull())
				{
					await this.DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_status_address_title, DigitalLendingResources.accept);
					return;
				}

				if (this.entry_pay_monthly.IsVisible && !this.entry_pay_monthly.ValidateNotNull())
				{
					await this.DisplayAlert("", DigitalLendingResources.register_detail_pay_monthly_sub_title, DigitalLendingResources.accept);
					return;
				}

				// More than 11 months is rejected first and the month line turns red. Otherwise
				// the year or the month must be filled. Example: year empty and month "5" passes;
				// month "12" fails whatever the year holds.
				if (this.entry_current_home_duration_month_time.Text.ObjToInt() > 11)
				{
					entry_current_home_duration_month_time.ModeLineColor = ColorLineEntry.Red;
					await this.DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.month + DigitalLendingResources.register_detail_home_duration + DigitalLendingResources.displayalert_overmonth_end, DigitalLendingResources.accept);
					return;
				}
				else if (!this.entry_current_home_duration_time.ValidateNotNull() && !this.entry_current_home_duration_month_time.ValidateNotNull())
				{
					await this.DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_home_duration, DigitalLendingResources.accept);
					return;
				}

				// From here the waiting sign is removed on each path: inside the task on a phone
				// error or after the save, and in the catch on an exception.
				FullWaitingSign.ShowWaitingSign(this);

				// The work runs on a background task and is awaited, so exceptions thrown inside
				// it reach the catch below. Every UI update inside is sent through
				// Device.BeginInvokeOnMainThread because it runs off the main thread.
				await Task.Run(async () =>
				{
					// The home phone is optional and is only checked with the server when it is
					// not empty. Error codes starting with "X" go to the generic error dialog; any
					// other code marks the phone line red and shows the format message.
					if (!string.IsNullOrEmpty(entry_address_phone_number.Text))
					{
						var phonenumbeResultEntity = await PrinoMex.Current.Connection.CheckFormatPhoneNumber(entry_address_phone_number.Text);

						if (phonenumbeResultEntity.IsError())
						{
							FullWaitingSign.RemoveWaitingSign(this);
							if (phonenumbeResultEntity.ErrorCode.StartsWith("X"))
							{
								Device.BeginInvokeOnMainThread(async () =>
								{
									await ErrorUtils.ShowErrorDialog(this, phonenumbeResultEntity);
								});
							}
							else
							{
								Device.BeginInvokeOnMainThread(async () =>
								{
									entry_address_phone_number.ModeLineColor = ColorLineEntry.Red;
									await this.DisplayAlert("", DigitalLendingResources.registerdetail_validatemsg_phonenumber_error, DigitalLendingResources.accept);
								});
								

								
							}

							// Leaves only the lambda; the awaited task then completes and nothing
							// further runs.
							return;
						}
					}

					// Posted only after the phone check passes, so it counts submissions that
					// reach the save.
					BrasaRex.SAL.PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinInputResidentAddressDone", "Y");

					// The page values go into the model and the save point is set to 5 before the
					// draft save call, so the server receives this step's data.
					this.SetRegisterModel();

					RegisterDetailModel.Current.LatestSavePoint = 5;
					ResultEntity responseSaveDraftData = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, null, 1, null);
					FullWaitingSign.RemoveWaitingSign(this);

					Device.BeginInvokeOnMainThread(async () =>
					{
						if (responseSaveDraftData.IsError())
						{
							// M0361 sets the save point back to 3, stores the draft locally,
							// informs the user and replaces the navigation stack with the document
							// request page.
							if (responseSaveDraftData.ErrorCode == "M0361")
							{ 
								RegisterDetailModel.Current.LatestSavePoint = 3;
								RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
								await DisplayAlert(null, DigitalLendingResources.register_document_not_completed_thaionly, DigitalLendingResources.accept);
								await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRequestDocumentPage());
							}
							else
							{
								await ErrorUtils.ShowErrorDialog(this, responseSaveDraftData);
							}
						}
						else
						{
							// ResultValue is split on '|'. Example: "A1|B2" gives requestNoSave
							// "A1" and requestNoSent "B2"; a null ResultValue gives "" and both
							// parts end up empty.
							string[] paths = (responseSaveDraftData.ResultValue ?? "").Trim().Split('|');
							string requestNoSave = paths != null && paths.Length > 0 ? (paths[0] ?? "").Trim() : "";
							string requestNoSent = paths != null && paths.Length > 1 ? (paths[1] ?? "").Trim() : "";

							// Only a draft without an id takes the returned one; an existing
							// DraftId is kept.
							if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
							{
								RegisterDetailModel.Current.DraftId = requestNoSave;
							}

							// The local draft is stored before page 3 is pushed, so it includes
							// the new save point and id.
							RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
							await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterDetailPage3());
						}
					});
				});


			}
			catch (Exception ex)
			{
				// Needed here because the try path removes the sign only inside the task.
				FullWaitingSign.RemoveWaitingSign(this);
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}



		/// <summary>
		/// The two labels act as one radio pair: each sets the Page2 flags as mutually exclusive
		/// values and posts the same element name. Finally refreshes the images and entry even if
		/// setting the flags throws.
		/// </summary>
		private async void LabelIsAddressStatusOfFree_Tapped(object sender, EventArgs e)
		{
			BrasaRex.SAL.PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressHomeLoanStatus", "Y");
			try
			{
				RegisterDetailModel.Current.Page2.IsAddressStatusOfFree = true;
				RegisterDetailModel.Current.Page2.IsAddressStatusOfInstallments = false;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
			finally
			{
				this.SetUI_SelectAddressStatusOf();
			}
		}

		private async void LabelIsAddressStatusOfInstallments_Tapped(object sender, EventArgs e)
		{
			BrasaRex.SAL.PrinoMex.Current.PostElement("ApplyIFin", "CurrentAddressHomeLoanStatus", "Y");
			try
			{
				RegisterDetailModel.Current.Page2.IsAddressStatusOfFree = false;
				RegisterDetailModel.Current.Page2.IsAddressStatusOfInstallments = true;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
			finally
			{
				this.SetUI_SelectAddressStatusOf();
			}
		}

		/// <summary>
		/// Free ticks imgYes, hides the payment entry and clears its text; otherwise imgNo is
		/// ticked and the entry shown. Inpay visibility is left as the status picker set it.
		/// </summary>
		private void SetUI_SelectAddressStatusOf()
		{
			if (RegisterDetailModel.Current.Page2.IsAddressStatusOfFree)
			{
				this.imgYes = ImageSource.FromResource(PathImgtick);
				this.imgNo = ImageSource.FromResource(PathImgOvel);
				this.entry_pay_monthly.IsVisible = false;
				this.entry_pay_monthly.Text = "";
			}
			else
			{
				this.imgYes = ImageSource.FromResource(PathImgOvel);
				this.imgNo = ImageSource.FromResource(PathImgtick);
				this.entry_pay_monthly.IsVisible = true;
			}
		}

        /// <summary>
        /// Typing in the group field resets the road field's error styling to a gray line and black
        /// text, since either field meets the group-or-road rule; the road handler below does the
        /// same for group.
        /// </summary>
        public void OnTextChangeCancelValidateGroup(object sender, EventArgs e)
        {
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					entry_address_road.lineColorEntry.Color = entry_address_road.LineGray;
					entry_address_road.txtBoxData.TextColor = entry_address_road.BlackColor;
				});
				

			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
           
        }

        public void OnTextChangeCancelValidateRoad(object sender, EventArgs e)
        {
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					entry_address_group.lineColorEntry.Color = entry_address_group.LineGray;
					entry_address_group.txtBoxData.TextColor = entry_address_group.BlackColor;
				});
				
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
        }
    }
}
