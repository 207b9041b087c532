/*
 * Collects and saves the details of the fourth traveller in a travel insurance application:
 * personal data, address, flights, beneficiary, policy delivery and tax invoice data. The
 * constructor stores the shared application entity and master data. On the first appearance,
 * Loading moves onto the main thread, binds the page to itself, prefills the form through
 * AfterInitialForm and then fills the dropdowns. Every bindable property raises a change
 * notification, so XAML bindings and the text-changed filters work on the same values. The Next
 * button runs validation, a watch-list check and a warning step in order, then saves slot "4"
 * through the connection and opens the confirmation page, the fifth-traveller page or an error
 * page.
 */
using BrasaRex;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Models.ALVAVIK;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TravelInsuranceTravellerInformaiton4 : ContentPage {
		/// <summary>
		/// The entity, master data and address list are kept so that AfterInitialForm can prefill
		/// from them and btnNext_Clicked can pass them on to the fifth-traveller page.
		/// </summary>
		public TravelInsuranceTravellerInformaiton4(TAInfoEntity infoEntity, MasterDataList masterData, ProvinceAlvavikList address) {
			NavigationPage.SetHasNavigationBar(this, false);
			this.InitializeComponent();
			// InitializeComponent must run before this, because the bar is added into the
			// StatusBar container that the XAML creates.
			this.Bar = new CustomStatusBar(4, TADetailModel.Current.status, 2, false);
			this.StatusBar.Children.Add(this.Bar);
			this.TAInfo = infoEntity;
			this.MasterAddress = address;
			this.MasterDataList = masterData;
		}

		/// <summary>
		/// Each property below follows this pattern. The setter stores the value and raises
		/// OnPropertyChanged with its own name. There is no equality check, so assigning the same
		/// value still notifies the bindings.
		/// </summary>
		public string TxtPersonalTitle {
			get {
				return this._txtPersonalTitle;
			}

			set {
				this._txtPersonalTitle = value;
				base.OnPropertyChanged("TxtPersonalTitle");
			}
		}

		public string TxtPersonalName {
			get {
				return this._txtPersonalName;
			}

			set {
				this._txtPersonalName = value;
				base.OnPropertyChanged("TxtPersonalName");
			}
		}

		public string TxtPersonalLastname {
			get {
				return this._txtPersonalLastname;
			}

			set {
				this._txtPersonalLastname = value;
				base.OnPropertyChanged("TxtPersonalLastname");
			}
		}

		public string TxtPersonalNationality {
			get {
				return this._txtPersonalNationality;
			}

			set {
				this._txtPersonalNationality = value;
				base.OnPropertyChanged("TxtPersonalNationality");
			}
		}

		/// <summary>
		/// Nullable so that ClearData_Tapped can blank the date. AfterInitialForm reads .Value from
		/// it, and that throws when it is null.
		/// </summary>
		public DateTime? TxtPersonalBirthdate {
			get {
				return this._txtPersonalBirthdate;
			}

			set {
				this._txtPersonalBirthdate = value;
				base.OnPropertyChanged("TxtPersonalBirthdate");
			}
		}

		public string TxtPersonalBirthdateDisplay {
			get {
				return this._txtPersonalBirthdateDisplay;
			}

			set {
				this._txtPersonalBirthdateDisplay = value;
				base.OnPropertyChanged("TxtPersonalBirthdateDisplay");
			}
		}

		public string TxtPersonalCitizenId {
			get {
				return this._txtPersonalCitizenId;
			}

			set {
				this._txtPersonalCitizenId = value;
				base.OnPropertyChanged("TxtPersonalCitizenId");
			}
		}

		public string TxtMobileTel {
			get {
				return this._txtMobileTel;
			}

			set {
				this._txtMobileTel = value;
				base.OnPropertyChanged("TxtMobileTel");
			}
		}

		public string TxtEmail {
			get {
				return this._txtEmail;
			}

			set {
				this._txtEmail = value;
				base.OnPropertyChanged("TxtEmail");
			}
		}

		public string TxtAddressNo {
			get {
				return this._txtAddressNo;
			}

			set {
				this._txtAddressNo = value;
				base.OnPropertyChanged("TxtAddressNo");
			}
		}

		public string TxtProvince {
			get {
				return this._txtProvince;
			}

			set {
				this._txtProvince = value;
				base.OnPropertyChanged("TxtProvince");
			}
		}

		public string TxtAmphur {
			get {
				return this._txtAmphur;
			}

			set {
				this._txtAmphur = value;
				base.OnPropertyChanged("TxtAmphur");
			}
		}

		public string TxtSubDistrict {
			get {
				return this._txtSubDistrict;
			}

			set {
				this._txtSubDistrict = value;
				base.OnPropertyChanged("TxtSubDistrict");
			}
		}

		public string TxtZipCode {
			get {
				return this._txtZipCode;
			}

			set {
				this._txtZipCode = value;
				base.OnPropertyChanged("TxtZipCode");
			}
		}

		public string TxtProvinceID {
			get {
				return this._txtProvinceID;
			}

			set {
				this._txtProvinceID = value;
				base.OnPropertyChanged("TxtProvinceID");
			}
		}

		public string TxtDepartureFlight {
			get {
				return this._txtDepartureFlight;
			}

			set {
				this._txtDepartureFlight = value;
				base.OnPropertyChanged("TxtDepartureFlight");
			}
		}

		public string TxtArrivalFlight {
			get {
				return this._txtArrivalFlight;
			}

			set {
				this._txtArrivalFlight = value;
				base.OnPropertyChanged("TxtArrivalFlight");
			}
		}

		/// <summary>
		/// Carries TAInfo.BnfLaw4. When true, the named beneficiary fields are not loaded from the
		/// entity.
		/// </summary>
		public bool TxtBenefittype {
			get {
				return this._txtBenefittype;
			}

			set {
				this._txtBenefittype = value;
				base.OnPropertyChanged("TxtBenefittype");
			}
		}

		public bool TxtPersonalPhysicalPolicy {
			get {
				return this._txtPersonalPhysicalPolicy;
			}

			set {
				this._txtPersonalPhysicalPolicy = value;
				base.OnPropertyChanged("TxtPersonalPhysicalPolicy");
			}
		}

		/// <summary>
		/// Taken from TADetailModel.Current.TaxTraverller4 rather than from TAInfo. When true, the
		/// tax name, number and address line are prefilled.
		/// </summary>
		public bool TaxAddress {
			get {
				return this._taxAddress;
			}

			set {
				this._taxAddress = value;
				base.OnPropertyChanged("TaxAddress");
			}
		}

		public string TaxNumber {
			get {
				return this._taxNumber;
			}

			set {
				this._taxNumber = value;
				base.OnPropertyChanged("TaxNumber");
			}
		}

		public string TaxName {
			get {
				return this._taxName;
			}

			set {
				this._taxName = value;
				base.OnPropertyChanged("TaxName");
			}
		}

		public string TaxAddressNo {
			get {
				return this._taxAddressNo;
			}

			set {
				this._taxAddressNo = value;
				base.OnPropertyChanged("TaxAddressNo");
			}
		}

		public string TaxProvince {
			get {
				return this._taxProvince;
			}

			set {
				this._taxProvince = value;
				base.OnPropertyChanged("TaxProvince");
			}
		}

		public string TaxAmphur {
			get {
				return this._taxAmphur;
			}

			set {
				this._taxAmphur = value;
				base.OnPropertyChanged("TaxAmphur");
			}
		}

		public string TaxSubDistrict {
			get {
				return this._taxSubDistrict;
			}

			set {
				this._taxSubDistrict = value;
				base.OnPropertyChanged("TaxSubDistrict");
			}
		}

		public string TaxZipCode {
			get {
				return this._taxZipCode;
			}

			set {
				this._taxZipCode = value;
				base.OnPropertyChanged("TaxZipCode");
			}
		}

		public string TaxProvinceID {
			get {
				return this._taxProvinceID;
			}

			set {
				this._taxProvinceID = value;
				base.OnPropertyChanged("TaxProvinceID");
			}
		}

		public string BenefitTitle {
			get {
				return this._benefitTitle;
			}

			set {
				this._benefitTitle = value;
				base.OnPropertyChanged("BenefitTitle");
			}
		}

		public string BenefitName {
			get {
				return this._benefitName;
			}

			set {
				this._benefitName = value;
				base.OnPropertyChanged("BenefitName");
			}
		}

		public string BenefitLastname {
			get {
				return this._benefitLastname;
			}

			set {
				this._benefitLastname = value;
				base.OnPropertyChanged("BenefitLastname");
			}
		}

		public string BenefitRelation {
			get {
				return this._benefitRelation;
			}

			set {
				this._benefitRelation = value;
				base.OnPropertyChanged("BenefitRelation");
			}
		}

		public string Sex {
			get {
				return this._sex;
			}

			set {
				this._sex = value;
				base.OnPropertyChanged("Sex");
			}
		}

		public string Taxtype {
			get {
				return this._taxtype;
			}

			set {
				this._taxtype = value;
				base.OnPropertyChanged("Taxtype");
			}
		}

		public string Benefitcode {
			get {
				return this._benefitcode;
			}

			set {
				this._benefitcode = value;
				base.OnPropertyChanged("Benefitcode");
			}
		}

		public string BenefitCodename {
			get {
				return this._benefitcodename;
			}

			set {
				this._benefitcodename = value;
				base.OnPropertyChanged("BenefitCodename");
			}
		}

		/// <summary>
		/// _isClicked is reset on every appearance, so coming back from a pushed page re-enables
		/// Next. Loading is started only while IsFirstLoad is true. It is not awaited, and
		/// exceptions here are swallowed.
		/// </summary>
		protected override void OnAppearing() {
			try {
				base.OnAppearing();
				this._isClicked = false;
				if (this.IsFirstLoad) {
					Task.Run(new Func<Task>(this.Loading));
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Runs on a pool thread but does its work inside BeginInvokeOnMainThread, because every
		/// step touches UI controls. The outer catch only covers scheduling that delegate. Errors
		/// inside it reach the inner catch. IsFirstLoad becomes false only after SetDropDownList
		/// finishes, so a failure leaves the next appearance to retry the whole load.
		/// </summary>
		private async Task Loading() {
			try {
				Device.BeginInvokeOnMainThread(async delegate() {
					try {
						base.BindingContext = this;
						this.AfterInitialForm();
						await this.SetDropDownList();
						this.IsFirstLoad = false;
					} catch (Exception ex) {
						await ErrorUtils.ShowErrorDialog(this, ex);
					}
				});
			} catch (Exception exception) {
				await ErrorUtils.ShowErrorDialog(this, exception);
			}
		}

		/// <summary>
		/// Chooses a prefill source by whether Title4 is filled. A filled Title4 means traveller 4
		/// was entered before, so slot 4 is reloaded. An empty Title4 starts a new traveller with
		/// traveller 1's address and flights copied in. A null TAInfo matches neither branch, and
		/// only ChangeColorButton runs.
		/// </summary>
		private void AfterInitialForm() {
			try {
				if (this.TAInfo != null && !ExtentionStaticClass.IsNullOrEmpty(this.TAInfo.Title4)) {
					this.TxtPersonalName = ExtentionStaticClass.GetValueOrDefault(this.TAInfo.Name4, "");
					this.TxtPersonalLastname = ExtentionStaticClass.GetValueOrDefault(this.TAInfo.LastName4, "");
					this.TxtPersonalNationality = TAResources.Thai;
					this.TxtPersonalBirthdate = this.TAInfo.DateOfBirth4;
					// The date control and its label are set directly in addition to the property.
					// If DateOfBirth4 is null, .Value throws, and the catch skips every later
					// assignment, including ChangeColorButton.
					this.BOD.Date = this.TxtPersonalBirthdate.Value;
					this.BOD.lblDateDisplay.Text = ExtentionStaticClass.ToDateStringFormat(this.TxtPersonalBirthdate.Value, 0, false);
					this.TxtPersonalCitizenId = ExtentionStaticClass.GetValueOrDefault(this.TAInfo.CitizenCard4, "");
					this.TxtMobileTel = ExtentionStaticClass.GetValueOrDefault(this.TAInfo.Tel4, "");
					this.TxtEmail = ExtentionStaticClass.GetValueOrDefault(this.TAInfo.Email4, "");
					this.TxtAddressNo = this.TAInfo.Address4;
					this.TxtProvince = this.TAInfo.Province4;
					this.TxtAmphur = this.TAInfo.District4;
					this.TxtSubDistrict = this.TAInfo.SubDistrict4;
					this.TxtZipCode = this.TAInfo.ZipCode4;
					this.TxtDepartureFlight = this.TAInfo.DepartureCode4;
					this.TxtArrivalFlight = this.TAInfo.ArrivalCode4;
					// Reads from the shared TADetailModel.Current instance, so this value depends
					// on state kept outside the TAInfo entity.
					this.TaxAddress = TADetailModel.Current.TaxTraverller4.TaxAddress;
					this.TxtBenefittype = this.TAInfo.BnfLaw4;
					if (!this.TxtBenefittype) {
						this.BenefitTitle = this.TAInfo.BnfTitle4;
						this.BenefitName = this.TAInfo.BnfName4;
						this.BenefitLastname = this.TAInfo.BnfLastName4;
						this.BenefitRelation = this.TAInfo.BnfRelationship4;
					}
					// A plain field with no change notification. Bindings are not refreshed when
					// it is set.
					this.txtPersonalEPolicy = this.TAInfo.ReceiveInsuranceEmail4;
					this.TxtPersonalPhysicalPolicy = this.TAInfo.ReceiveInsurancePost4;
					// The toggle is set to match the property. RSAddress_SelectChanged then keeps
					// the property in step with later user changes.
					this.RSAddress.Selected = this.TxtPersonalPhysicalPolicy;
					if (this.TaxAddress) {
						this.TaxName = TADetailModel.Current.TaxTraverller4.Taxname;
						this.TaxNumber = TADetailModel.Current.TaxTraverller4.Taxid;
						// The tax address line comes from TAInfo.Line4, while the tax name and tax
						// id come from TADetailModel.Current.
						this.TaxAddressNo = this.TAInfo.Line4;
					}
				} else if (this.TAInfo != null && ExtentionStaticClass.IsNullOrEmpty(this.TAInfo.Title4)) {
					// Nationality defaults to Thai and the address and flights are copied from
					// traveller 1's slot. Name, birthdate and contact fields stay empty.
					this.TxtPersonalNationality = TAResources.Thai;
					this.TxtAddressNo = this.TAInfo.Address1;
					this.TxtProvince = this.TAInfo.Province1;
					this.TxtAmphur = this.TAInfo.District1;
					this.TxtSubDistrict = this.TAInfo.SubDistrict1;
					this.TxtZipCode = this.TAInfo.ZipCode1;
					this.TxtDepartureFlight = this.TAInfo.DepartureCode1;
					this.TxtArrivalFlight = this.TAInfo.ArrivalCode1;
				}
				this.ChangeColorButton();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Resets every field to its empty or first-option state and sets each picker to index 0.
		/// The option lists must already hold items. If one is empty, [0] throws, the catch
		/// swallows it, and the form is left partly cleared with the button colour not updated.
		/// </summary>
		private void ClearData_Tapped(object sender, EventArgs e) {
			try {
				this.TxtPersonalTitle = this.TitleOptionList[0];
				this.Title.SelectedItem = this.TxtPersonalTitle;
				this.TxtPersonalName = "";
				this.TxtPersonalLastname = "";
				this.BOD.Date = null;
				this.TxtPersonalBirthdate = null;
				this.TxtPersonalBirthdateDisplay = "";
				this.TxtPersonalCitizenId = "";
				this.TxtMobileTel = "";
				this.TxtEmail = "";
				this.TxtAddressNo = "";
				this.PickerAddressProvince.ctrPicker.SelectedIndex = 0;
				this.PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
				this.PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
				this.PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
				this.TxtDepartureFlight = "";
				this.TxtArrivalFlight = "";
				this.PersonalBenefit.SelectedItem = this.BenefitOptionList[0];
				this.BenefitTitle = this.BenefitTitleOptionList[0];
				this.TitleOther.SelectedItem = this.BenefitTitle;
				this.BenefitName = "";
				this.BenefitLastname = "";
				this.BenefitRelation = "";
				this.RSAddress.Selected = false;
				this.TxtPersonalPhysicalPolicy = false;
				this.TaxAddress = false;
				this.TaxName = "";
				this.TaxNumber = "";
				this.TaxAddressNo = "";
				this.TaxAddressPicker.SelectedItem = this.TaxAddressOptionList[0];
				this.PickerAddressProvince2.ctrPicker.SelectedIndex = 0;
				this.PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
				this.PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
				this.PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
				this.ChangeColorButton();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Only refreshes the button state. The text is not filtered here.
		/// </summary>
		private void EntryTaxAddress_TextChanged(object sender, TextChangedEventArgs e) {
			this.ChangeColorButton();
		}

		/// <summary>
		/// Copies the toggle into TxtPersonalPhysicalPolicy before refreshing the button, so the
		/// property always reflects the control.
		/// </summary>
		private void RSAddress_SelectChanged(object sender, EventArgs e) {
			this.TxtPersonalPhysicalPolicy = this.RSAddress.Selected;
			this.ChangeColorButton();
		}

		private void RSEmail_SelectChanged(object sender, EventArgs e) {
		}

		private void EntryOrther_TextChanged(object sender, TextChangedEventArgs e) {
		}

		private void RSOrther_SelectChanged(object sender, EventArgs e) {
		}

		private void RSLegal_SelectChanged(object sender, EventArgs e) {
		}

		/// <summary>
		/// Rebuilds the address text from allowed characters only: the Thai block U+0E01–U+0E4C,
		/// ASCII letters and digits, space and - / \ . , ( ). It then caps the result at 200
		/// characters. For example, "12/3 ซอย#5" loses the '#' and becomes "12/3 ซอย5". A null
		/// TxtAddressNo throws, and the catch swallows it.
		/// </summary>
		private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e) {
			try {
				StringBuilder stringBuilder = new StringBuilder();
				string text = this.TxtAddressNo;
				int length = text.Length;
				for (int i = 0; i < length; i++) {
					char c = text[i];
					bool allowed = (c >= '\u0e01' && c <= '\u0e4c')
						|| (c >= 'a' && c <= 'z')
						|| (c >= 'A' && c <= 'Z')
						|| c == '-' || c == '/' || c == '\\'
						|| c == '.' || c == ',' || c == '(' || c == ')'
						|| (c >= '0' && c <= '9') || c == ' ';
					// U+0E3F, the baht sign, lies inside the Thai range checked above, so it is
					// excluded separately.
					if (allowed && c != '\u0e3f') {
						stringBuilder.Append(c);
					}
				}
				string text2 = stringBuilder.ToString();
				// The property is written only when something was dropped. An unchanged value is
				// not reassigned, and a repeat pass over already-filtered text removes nothing.
				if (this.TxtAddressNo.Length != text2.Length) {
					this.TxtAddressNo = text2;
				}
				if (this.TxtAddressNo.Length > 200) {
					this.TxtAddressNo = this.TxtAddressNo.Remove(200);
				}
				this.ChangeColorButton();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Keeps only characters from space (U+0020) through 'z'. This drops {, |, }, ~ and all
		/// non-ASCII text, including Thai letters. For example, "Mr.ก" becomes "Mr.". The result is
		/// capped at 100 characters.
		/// </summary>
		private void EntryPersonalTitle_TextChanged(object sender, TextChangedEventArgs e) {
			try {
				StringBuilder stringBuilder = new StringBuilder();
				string text = this.TxtPersonalTitle;
				int length = text.Length;
				for (int i = 0; i < length; i++) {
					char c = text[i];
					if (c >= ' ' && c <= 'z') {
						stringBuilder.Append(c);
					}
				}
				string text2 = stringBuilder.ToString();
				if (this.TxtPersonalTitle.Length != text2.Length) {
					this.TxtPersonalTitle = text2;
				}
				if (this.TxtPersonalTitle.Length > 100) {
					this.TxtPersonalTitle = this.TxtPersonalTitle.Remove(100);
				}
				this.ChangeColorButton();
			} catch (Exception) {
			}
		}

		private async void btnBack_Clicked(object sender, EventArgs e) {
			await base.Navigation.PopAsync();
		}

		/// <summary>
		/// _isClicked blocks repeated taps while the async work runs. Validatedata, CheckWatchList
		/// and Warning run in that order, and each starts only if the step before it returned true.
		/// The else assignments just carry false forward. After a successful save the flag stays
		/// set, and OnAppearing clears it when the page is shown again.
		/// </summary>
		private async void btnNext_Clicked(object sender, EventArgs e) {
			if (!this._isClicked) {
				try {
					this._isClicked = true;
					FullWaitingSign.ShowWaitingSign(this);
					bool flag = await this.Validatedata();
					this.isSuccess = flag;
					if (this.isSuccess) {
						flag = await this.CheckWatchList();
					} else {
						flag = this.isSuccess;
					}
					this.isSuccess = flag;
					if (this.isSuccess) {
						flag = await this.Warning();
					} else {
						flag = this.isSuccess;
					}
					this.isSuccess = flag;
					if (this.isSuccess) {
						// The save and navigation run on a pool thread. Every page push is
						// marshalled back with BeginInvokeOnMainThread.
						Task.Run(async delegate() {
							try {
							// Called before KeepInfoToTemp, which sends this.TAInfo.
							this.KeepInfoToEntity();
							// Saves the entity under transaction 4 with slot "4". The returned
							// ResultEntity decides which page comes next.
							this.statusTransactionState = await this.connection.KeepInfoToTemp(this.transactionID, this.TAInfo, "4");
							FullWaitingSign.RemoveWaitingSign(this);
							if (this.statusTransactionState.Result) {
								// The traveller count is parsed from a string. For example, "4"
								// leads to the confirmation page and "5" leads to the
								// fifth-traveller page. A null or non-numeric value throws into
								// the catch, which re-enables Next.
								if (int.Parse(this.TAInfo.NumOfTraveler) <= 4) {
									Device.BeginInvokeOnMainThread(async delegate() {
										await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceApplyConfirmation(this.TAInfo));
									});
								} else {
									Device.BeginInvokeOnMainThread(async delegate() {
										await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceTravellerInformaiton5(this.TAInfo, this.MasterDataList, this.MasterAddress));
									});
								}
							} else {
								// Only an IsUnsuccessPage of exactly true shows the service's own
								// ErrorMessage. A null or false value shows the generic
								// session-state error from the resources.
								bool? isUnsuccessPage = this.statusTransactionState.IsUnsuccessPage;
								bool value = true;
								if (isUnsuccessPage.GetValueOrDefault() == value && isUnsuccessPage != null) {
									Device.BeginInvokeOnMainThread(async delegate() {
										await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(this.statusTransactionState.ErrorMessage));
									});
								} else {
									Device.BeginInvokeOnMainThread(async delegate() {
										await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
									});
								}
							}
							} catch (Exception) {
								// Any failure in the background save re-enables Next and removes
								// the waiting sign on the main thread.
								this._isClicked = false;
								Device.BeginInvokeOnMainThread(delegate() {
									FullWaitingSign.RemoveWaitingSign(this);
								});
							}
						});
					} else {
						// Validation, the watch-list check or the warning returned false. The page
						// stays open and Next becomes usable again.
						this._isClicked = false;
						FullWaitingSign.RemoveWaitingSign(this);
					}
				} catch (Exception) {
					this._isClicked = false;
					FullWaitingSign.RemoveWaitingSign(this);
				}
			}
		}

		private void EntryBirthday_Focused(object sender, FocusEventArgs e) {
		}

		private string _txtPersonalTitle;

		private string _sex;

		private string _txtPersonalName;

		private string _txtPersonalLastname;

		private string _txtPersonalNationality;

		private DateTime? _txtPersonalBirthdate;

		private string _txtPersonalBirthdateDisplay;

		private string _txtPersonalCitizenId;

		private string _txtMobileTel;

		private string _txtEmail;

		private string _txtAddressNo;

		private string _txtProvince;

		private string _txtAmphur;

		private string _txtSubDistrict;

		private string _txtZipCode;

		private string _txtProvinceID;

		private string _txtDepartureFlight;

		private string _txtArrivalFlight;

		private bool _txtBenefittype;

		private string _benefitcode;

		private string _benefitcodename;

		private bool _txtPersonalPhysicalPolicy;

		private bool _taxAddress;

		private string _taxName;

		private string _taxNumber;

		private string _taxAddressNo;

		private string _taxProvince;

		private string _taxAmphur;

		private string _taxSubDistrict;

		private string _taxZipCode;

		private string _taxProvinceID;

		private string _benefitTitle;

		private string _benefitName;

		private string _benefitLastname;

		private string _benefitRelation;

		private string _taxtype;

		/// <summary>
		/// Written by the background save in btnNext_Clicked and read by the navigation delegates
		/// that follow it.
		/// </summary>
		public ResultEntity statusTransactionState;

		private const string _defaultThaiCountryCode = "66";

		private const string _defaultThaiCountryID = "231";

		private ProvinceAlvavikList MasterAddress;

		private Task<ResultList> resultList;

		public const string TxtPleaseSelectID = "-1";

		public const string TxtPleaseSelectTh = "กรุณาเลือก";

		public const string TxtPleaseSelectEn = "Please select";

		private MFAOMasterDataValueEntity Benefit;

		private CustomStatusBar Bar;

		private bool isSuccess;

		/// <summary>
		/// Guards btnNext_Clicked against running twice at once. It is set on entry and cleared on
		/// failure or by OnAppearing.
		/// </summary>
		private bool _isClicked;

		private ProvinceAlvavikEntity SelectObjProvince { get; set; }

		private DistrictAlvavikEntity SelectObjAmphur { get; set; }

		private TumbolAlvavikEntity SelectObjDistrict { get; set; }

		private bool SelectObjZipCode { get; set; }

		private bool SelectObjZipCode2 { get; set; }

		private ProvinceAlvavikEntity SelectObjProvince2 { get; set; }

		private DistrictAlvavikEntity SelectObjAmphur2 { get; set; }

		private TumbolAlvavikEntity SelectObjDistrict2 { get; set; }

		/// <summary>
		/// Starts true so that OnAppearing triggers Loading. Only a completed Loading sets it to
		/// false.
		/// </summary>
		private bool IsFirstLoad { get; set; } = true;

		private bool txtPersonalEPolicy = true;

		/// <summary>
		/// Passed to KeepInfoToTemp together with the slot string "4".
		/// </summary>
		private int transactionID = 4;

		/// <summary>
		/// Taken from PrinoMex.Current when the page object is created, before the constructor body
		/// runs.
		/// </summary>
		private SyrorelConnection connection = PrinoMex.Current.Connection;

		/// <summary>
		/// The constructor replaces this default with its masterData argument.
		/// </summary>
		private MasterDataList MasterDataList = new MasterDataList();

		public ObservableCollection<string> BenefitOptionList { get; set; } = new ObservableCollection<string>();

		public ObservableCollection<string> TaxAddressOptionList { get; set; } = new ObservableCollection<string>();

		public ObservableCollection<string> AddressProvinceOptionList { get; set; } = new ObservableCollection<string>();

		public ObservableCollection<string> TitleOptionList { get; set; } = new ObservableCollection<string>();

		public ObservableCollection<string> BenefitTitleOptionList { get; set; } = new ObservableCollection<string>();

		/// <summary>
		/// The constructor replaces this default with its infoEntity argument. A null argument
		/// leaves TAInfo null, and AfterInitialForm then prefills nothing.
		/// </summary>
		private TAInfoEntity TAInfo = new TAInfoEntity();

		/// <summary>
		/// The pattern has no ^ or $ anchors, so a match succeeds when an address-like part appears
		/// anywhere inside a longer string.
		/// </summary>
		private Regex _patternEmail = new Regex("\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*");
	}
}
