/*
 * Collects the investment objectives and the political-position answer for one step of a
 * registration flow, and saves them into a shared FlipInfoEntity. On first appearance, the
 * objective radio buttons are built from master data and then prefilled from MFAOInfo.MFAODetail,
 * or defaults are set. The radio handlers cap how many objectives can be checked and keep the "99"
 * entry exclusive of the others. On Next, the controls are copied into MFAODetail, validated, and
 * sent through FlipKeepInfoToTemp on a background task. The result chooses between pushing
 * FlipRegisterPage8Benefit, an error page or an alert. MFAOInfo is changed in place, so the next
 * page receives the same updated instance.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.SOAP;
using BrasaRex.Views.Custom;
using System;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FlipRegisterPage7Investment : ContentPage
	{

		private string _txtInvestmentForShortTerm;
		private string _txtInvestmentForLongTerm;
		private string _txtInvestmentForSaving;
		private string _txtInvestmentForRetire;
		private string _txtInvestmentForTaxBenefits;
		private string _txtInvestmentForOther;
		private string _txtInvestmentForOtherInfo;
		public CustInfoBusEntity CustInfo;
		public AccountList AccountList;
		public FlipInfoEntity MFAOInfo;
		public MasterDataList LOVData;
		public MFAOFullAddress FullAddress;
		private ResultEntity statusTransactionState;

		/// <summary>
		/// Copied into MFAODetail.NeedTaxDeduction on save; it defaults to 1 when no saved data
		/// exists.
		/// </summary>
		public int? RSDeduceTax { get; set; }
		public int? RSForShortTerm { get; set; }
		public int? RSForLongTerm { get; set; }
		public int? RSForSaving { get; set; }
		public int? RSForRetire { get; set; }
		public int? RSForTaxBenefits { get; set; }
		public int? RSForOther { get; set; }
		/// <summary>
		/// Holds 1 when the "has position" checkbox is checked and 0 when the "no position" option
		/// is selected; it is mirrored into MFAODetail.IsPolitician.
		/// </summary>
		public int? RSPosition { get; set; }
		public string TxtInvestmentForShortTerm
		{
			get { return _txtInvestmentForShortTerm; }
			set
			{
				_txtInvestmentForShortTerm = value;
				OnPropertyChanged("TxtInvestmentForShortTerm");
			}
		}
		public string TxtInvestmentForLongTerm
		{
			get { return _txtInvestmentForLongTerm; }
			set
			{
				_txtInvestmentForLongTerm = value;
				OnPropertyChanged("TxtInvestmentForLongTerm");
			}
		}
		public string TxtInvestmentForSaving
		{
			get { return _txtInvestmentForSaving; }
			set
			{
				_txtInvestmentForSaving = value;
				OnPropertyChanged("TxtInvestmentForSaving");
			}
		}
		public string TxtInvestmentForRetire
		{
			get { return _txtInvestmentForRetire; }
			set
			{
				_txtInvestmentForRetire = value;
				OnPropertyChanged("TxtInvestmentForRetire");
			}
		}
		public string TxtInvestmentForTaxBenefits
		{
			get { return _txtInvestmentForTaxBenefits; }
			set
			{
				_txtInvestmentForTaxBenefits = value;
				OnPropertyChanged("TxtInvestmentForTaxBenefits");
			}
		}
		public string TxtInvestmentForOther
		{
			get { return _txtInvestmentForOther; }
			set
			{
				_txtInvestmentForOther = value;
				OnPropertyChanged("TxtInvestmentForOther");
			}
		}
		/// <summary>
		/// Holds the description for the "99" objective; the text-changed handler filters it and
		/// trims it to 40 characters.
		/// </summary>
		public string TxtInvestmentForOtherInfo
		{
			get { return _txtInvestmentForOtherInfo; }
			set
			{
				_txtInvestmentForOtherInfo = value;
				OnPropertyChanged("TxtInvestmentForOtherInfo");
			}
		}
		/// <summary>
		/// Keeps OnAppearing from rebuilding and reprefilling the radio list when the page
		/// reappears, for example after popping back from the next page, so the user's current
		/// choices survive.
		/// </summary>
		private bool IsFirstLoad { get; set; } = true;
		/// <summary>
		/// Passed to FlipKeepInfoToTemp as the transaction identifier for this step.
		/// </summary>
		private int transactionID = 9;

		/// <summary>
		/// The four shared objects are stored by reference and passed unchanged to the next page.
		/// BindingContext is set to the page itself so that bindings resolve to its own properties.
		/// The "other" section stays hidden until the "99" objective is checked.
		/// </summary>
		public FlipRegisterPage7Investment(FlipInfoEntity MFAOInfo,
												MasterDataList LOVData,
													MFAOFullAddress FullAddress,
														AccountList AccountList)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			this.BindingContext = this;

			this.MFAOInfo = MFAOInfo;
			this.LOVData = LOVData;
			this.FullAddress = FullAddress;
			this.AccountList = AccountList;

			STInvestmentForOther.IsVisible = false;
		}

		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				PrinoMex.Current.PostPageView("UpgradeMfInvestObjective", "UpgradeMf");
				if (IsFirstLoad)
				{
					// Loading runs through Task.Run but immediately marshals its real work back to
					// the main thread, because it touches UI controls.
					Task.Run(Loading);
				}
			}
			catch (Exception)
			{
				//ignored
			}
		}
		private async Task Loading()
		{
			try
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					// BindRadioButton must finish before MainLoadForm, because the prefill walks
					// InvestmentStack and expects the buttons to exist.
					await BindRadioButton();
					MainLoadForm();
					IsFirstLoad = false;
					this.BindingContext = this;
				});
			}
			catch (Exception ex)
			{
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}

		private async Task BindRadioButton()
		{
			try
			{
				if (LOVData == null)
				{
					await ErrorUtils.ShowErrorDialog(this, LOVData);
					return;
				}
				// Find returns null when there is no "11" entry; the next dereference then throws
				// and the catch shows the error dialog.
				var item = LOVData.MasterData.Find(x => x.MasterDataID == "11");
				// Clearing first keeps a repeated call from doing anything other than replacing
				// the list.
				InvestmentStack.Children.Clear();

				var count = 0;
				var idCount = 0;
				foreach (var rblInvestORG in item.MasterDataValue.ListOfValues)
				{
					// idCount gives each button a running index in master-data order.
					MFAORadioButton radioButton = new MFAORadioButton(rblInvestORG.ValueName, rblInvestORG.ListOfValueID, idCount);
					idCount++;

					// count is captured by every handler, so it is a running total of checked
					// objectives across all buttons. Example: with three checked, count is 3;
					// checking a fourth raises it to 4, CheckRadio unchecks that button, and
					// ClearCountRadio brings count back to 3. Unchecking lowers the count but
					// never below 0.
					radioButton.Selected += (sender, e) =>
					{
						//Check Count
						count = CheckCountRadio(count, radioButton.IsChecked);
						radioButton.IsChecked = CheckRadio(count, radioButton.IsChecked);
						count = ClearCountRadio(count);
						IsEnableRadioButton(radioButton.InvestmentObj, radioButton.IsChecked);
					};

					InvestmentStack.Children.Add(radioButton);
				}
			}
			catch (Exception ex)
			{
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}

		/// <summary>
		/// Forces the just-toggled button off whenever the running count exceeds three.
		/// </summary>
		private bool CheckRadio(int count, bool isChecked)
		{
			if (count > 3)
			{
				isChecked = false;
			}
			return isChecked;
		}
		private int CheckCountRadio(int count, bool isChecked)
		{
			if (isChecked)
			{
				count += 1;
			}
			else if (count > 0)
			{
				count -= 1;
			}

			return count;
		}
		/// <summary>
		/// Undoes the increment for a selection that CheckRadio refused, so count again equals the
		/// number of buttons left checked.
		/// </summary>
		private int ClearCountRadio(int count)
		{
			if (count > 3)
			{
				count -= 1;
			}
			return count;
		}

		/// <summary>
		/// Checking "99" shows the "other" section and disables every other icon; unchecking it
		/// reverses both. Checking any other entry disables "99". Unchecking another entry
		/// re-enables "99" only if the scan finds no other checked entry before it stops.
		/// </summary>
		private void IsEnableRadioButton(string obj , bool check)
		{
			try
			{
				if (obj  == "99")
				{
					if (check)
					{
						STInvestmentForOther.IsVisible = true;
						foreach (var radio in InvestmentStack.Children)
						{
							if (radio is MFAORadioButton rb && rb.InvestmentObj != "99")
							{
								rb.IsEnableIcon = false;
							}
						}
					}
					else
					{
						STInvestmentForOther.IsVisible = false;
						foreach (var radio in InvestmentStack.Children)
						{
							if (radio is MFAORadioButton rb && rb.InvestmentObj != "99")
							{
								rb.IsEnableIcon = true;
							}
						}
					}
				}
				else
				{
					if (check)
					{
						foreach (var radio in InvestmentStack.Children)
						{
							if (radio is MFAORadioButton rb && rb.InvestmentObj == "99")
							{
								rb.IsEnableIcon = false;
							}
						}
					}
					else
					{
						bool enableOther = true;
						MFAORadioButton rbOther = null;

						foreach (var radio in InvestmentStack.Children)
						{
							if (radio is MFAORadioButton rb)
							{
								if (rb.InvestmentObj == "99")
								{
									rbOther = rb;
								}
								else if (rb.IsChecked == true)
								{
									enableOther = false;
									// The loop stops at the first checked non-"99" button. If "99"
									// appears later in the stack, rbOther stays null and its state
									// is left as it is.
									break;
								}
							}
						}
						if (rbOther != null)
						{
							rbOther.IsEnableIcon = enableOther;
						}

					}
				}
			}
			catch (Exception)
			{
				// ignored
			}
		}

		private void MainLoadForm()
		{
			try
			{
				// Saved data is treated as present only when NeedTaxDeduction is set; otherwise
				// the defaults from SetInvestmentObj apply.
				if (MFAOInfo != null && MFAOInfo.MFAODetail.NeedTaxDeduction != null)
				{
					if (MFAOInfo.MFAODetail.InvestmentObj != null)
					{
						string[] array;
						// InvestmentObj uses the same "|"-joined format that KeepInfoToEntity
						// writes. For example, "01|05" checks the buttons whose InvestmentObj is
						// "01" and "05".
						array = MFAOInfo.MFAODetail.InvestmentObj.Split('|');
						foreach (var radio in InvestmentStack.Children)
						{
							if (radio is MFAORadioButton rb)
							{
								foreach (string i in array)
								{
									if (i == rb.InvestmentObj)
									{
										rb.IsChecked = true;
									}
								}
								if (rb.IsChecked == true)
								{
									if (rb.InvestmentObj == "99")
									{
										TxtInvestmentForOtherInfo = MFAOInfo.MFAODetail.OtherObjDesc;
									}
								}
							}
						}
					}

					// IsPolitician 1 restores the checkbox and the position name, and 0 restores
					// the "no position" option. Other values, including null, leave both unset.
					if (MFAOInfo.MFAODetail.IsPolitician == 1)
					{
						ChooseDate1.Checked = true;
						RSInvestmentHavePositionData.Text = MFAOInfo.MFAODetail.PositionName;
					}
					else if (MFAOInfo.MFAODetail.IsPolitician == 0)
					{
						RSInvestmentDontHavePosition.Selected = true;
					}

					RSDeduceTax = MFAOInfo.MFAODetail.NeedTaxDeduction;
					TxtInvestmentForOtherInfo = MFAOInfo.MFAODetail.OtherObjDesc;
					RSPosition = MFAOInfo.MFAODetail.IsPolitician;
				}
				else
				{
					SetInvestmentObj();
				}
			}
			catch (Exception)
			{
				// ignored
			}
		}
		private void btnNext_Clicked(object sender, EventArgs e)
		{
			try
			{
				PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfInvestObjectiveSubmit", "Y");
				// This first copy is needed because CheckValidate reads MFAODetail.InvestmentObj
				// and OtherObjDesc rather than the controls alone.
				KeepInfoToEntity();

				if (CheckValidate() == true)
				{
					// Rebuilds MFAODetail from the controls again, replacing anything
					// CheckValidate wrote into it, before it is sent.
					KeepInfoToEntity();
					FullWaitingSign.ShowWaitingSign(this);
					// The service call runs off the UI thread, so every UI action below goes
					// through BeginInvokeOnMainThread. The waiting sign is removed on both the
					// failure path and the success path.
					_ = Task.Run(async () =>
					{
						try
						{
							statusTransactionState = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(transactionID, MFAOInfo.MFAODetail);
						}
						catch (Exception ex)
						{
							Device.BeginInvokeOnMainThread(async () =>
							{
								FullWaitingSign.RemoveWaitingSign(this);
								await ErrorUtils.ShowErrorDialog(this, ex);
							});
							return;
						}
						Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
						try
						{
							// Result true moves on with the same shared objects. Otherwise
							// IsUnsuccessPage chooses a full error page over a simple alert.
							if (statusTransactionState.Result)
							{
								Device.BeginInvokeOnMainThread(async () =>
								{
									await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage8Benefit(MFAOInfo, LOVData, FullAddress, AccountList));
								});

							}
							else
							{
								if (statusTransactionState.IsUnsuccessPage == true)
								{
									Device.BeginInvokeOnMainThread(async () =>
									{
										await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage, BrasaRex.Resources.MFAOResources.flip_message_unsuccess));
									});
								}
								else
								{
									Device.BeginInvokeOnMainThread(async () =>
									{
										await DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_TranSessionState, BrasaRex.Resources.RegisterResources.OK);
									});
								}
							}
						}
						catch (Exception)
						{
							// ignored
						}
					});
				}
			}
			catch (Exception)
			{
				// ignored
			}
		}
		private async void btnBack_Clicked(object sender, EventArgs e)
		{
			await NavigationUtils.PopPage(this);
		}
		/// <summary>
		/// Defaults for a fresh form: tax deduction 1 and no political position (0).
		/// </summary>
		private void SetInvestmentObj()
		{
			try
			{
				RSDeduceTax = 1;
				RSPosition = 0;

			}
			catch (Exception)
			{
				// ignored
			}
		}
		private void KeepInfoToEntity()
		{
			try
			{
				MFAOInfo.MFAODetail.NeedTaxDeduction = RSDeduceTax;
				// Rebuilds the selection from scratch. Checked buttons are joined with "|" and the
				// trailing separator is then cut off; for example, "01" and "05" give "01|05|",
				// which becomes "01|05".
				MFAOInfo.MFAODetail.InvestmentObj = "";

				foreach (var radio in InvestmentStack.Children)
				{
					if (radio is MFAORadioButton rb)
					{
						if (rb.IsChecked)
						{
							MFAOInfo.MFAODetail.InvestmentObj += rb.InvestmentObj + "|";
						}
					}
				}
				MFAOInfo.MFAODetail.InvestmentObj = MFAOInfo.MFAODetail.InvestmentObj.Remove(MFAOInfo.MFAODetail.InvestmentObj.Length - 1);
				MFAOInfo.MFAODetail.OtherObjDesc = TxtInvestmentForOtherInfo;
				MFAOInfo.MFAODetail.PositionName = RSInvestmentHavePositionData.Text;
				MFAOInfo.MFAODetail.IsPolitician = RSPosition;
			}
			catch (Exception)
			{
				// ignored
			}
		}
		/// <summary>
		/// It returns only true or false. The first branch catches a completely empty form. After
		/// that, only the first failing rule in the chain shows its alert and turns the result
		/// false.
		/// </summary>
		private bool? CheckValidate()
		{
			try
			{
				bool Validate = true;

				bool isInvestmentObj = false;
				foreach (var radio in InvestmentStack.Children)
				{
					if (radio is MFAORadioButton rb)
					{
						if (rb.IsChecked == true)
						{
							isInvestmentObj = true;
							break;
						}
					}
				}
				if (isInvestmentObj == false
					&& ChooseDate1.Checked == false
					&& RSInvestmentDontHavePosition.Selected == false)
				{
					Validate = false;
					DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_SelectValid, BrasaRex.Resources.RegisterResources.OK);
				}
				else
				{
					// If InvestmentObj is null, or only "99" is stored without a description, the
					// checked "99" button and the entry's current text are copied straight into
					// MFAODetail before the checks below.
					if (MFAOInfo.MFAODetail.InvestmentObj == null
										|| (MFAOInfo.MFAODetail.InvestmentObj == "99" && MFAOInfo.MFAODetail.OtherObjDesc.IsNullOrEmptyOrWhiteSpace()))
					{
						foreach (var radio in InvestmentStack.Children)
						{
							if (radio is MFAORadioButton rb)
							{
								if (rb.IsChecked == true && rb.InvestmentObj == "99")
								{
									MFAOInfo.MFAODetail.InvestmentObj = rb.InvestmentObj;
									MFAOInfo.MFAODetail.OtherObjDesc = EntryInvestmentForOtherInfo.Text;
								}
							}
						}
					}

					if (isInvestmentObj == false)
					{
						Validate = false;
						DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_SelectObjective, BrasaRex.Resources.RegisterResources.OK);
					}
					else if ((MFAOInfo.MFAODetail.InvestmentObj == "99" && MFAOInfo.MFAODetail.OtherObjDesc.IsNullOrEmptyOrWhiteSpace())
										|| MFAOInfo.MFAODetail.InvestmentObj == null)
					{
						Validate = false;
						EntryInvestmentForOtherInfo.ModeLineColor = ColorLineEntry.Red;
						DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_TranSessionState, BrasaRex.Resources.RegisterResources.OK);
					}
					else if (ChooseDate1.Checked == false
							&& RSInvestmentDontHavePosition.Selected == false)
					{
						Validate = false;
						DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_SelectPosition, BrasaRex.Resources.RegisterResources.OK);
					}
					else if (ChooseDate1.Checked == true
							&& RSInvestmentHavePositionData.Text.IsNullOrEmpty())
					{
						Validate = false;
						RSInvestmentHavePositionData.ModeLineColor = ColorLineEntry.Red;
						DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_RequiredValue, BrasaRex.Resources.RegisterResources.OK);
					}

				}

				return Validate;
			}
			catch (Exception)
			{
				// ignored
				return false;
			}
		}

		private void RSInvestmentHavePosition_SelectChanged(object sender, System.EventArgs e)
		{
			
		}
		private void RSInvestmentDontHavePosition_SelectChanged(object sender, EventArgs e)
		{
			try
			{
				PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfPoliticalHasNot", "Y");
				// This option and ChooseDate1 exclude each other: choosing "no position" unchecks
				// the box, sets RSPosition to 0, and hides and clears the position name.
				if (RSInvestmentDontHavePosition.Selected)
				{
					ChooseDate1.Checked = false;
					RSPosition = 0;

					RSInvestmentHavePositionData.IsVisible = false;
					RSInvestmentHavePositionData.Text = "";
					linepo.IsVisible = true;
					ChooseDate1.Checked = false;
				}
			}
			catch (Exception)
			{
				// ignored
			}
		}
		private void EntryInvestmentForOtherInfo_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfInvestForOther", "Y");
				// Keeps only characters whose code falls in 3585–3660 or 32–122, and then caps the
				// result at 40 characters. For example, "ab{c" becomes "abc" because '{' is 123.
				// The property is reassigned only when something changed. If the text is null, the
				// loop throws and the exception is ignored.
				var s = new StringBuilder();
				var newText = TxtInvestmentForOtherInfo;
				foreach (char c in newText)
				{
					if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
					{
						s.Append(c);
					}
				}

				string strResult = s.ToString();
				if (TxtInvestmentForOtherInfo.Length != strResult.Length)
					TxtInvestmentForOtherInfo = strResult;

				if (TxtInvestmentForOtherInfo.Length > 40)
					TxtInvestmentForOtherInfo = TxtInvestmentForOtherInfo.Remove(40);
			}
			catch (Exception)
			{
				// ignored
			}
		}

		private void RSInvestmentHavePositionData_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("ApplyMf", "UpgradeMfPoliticalHasData", "Y");
				// Caps the position name at 40 characters by cutting off the excess.
				if (RSInvestmentHavePositionData.Text.Length > 40)
					RSInvestmentHavePositionData.Text = RSInvestmentHavePositionData.Text.Remove(40);
			}
			catch (Exception)
			{
				//ignore
			}
		}

		private void ChooseDate1_CheckChanged(object sender, EventArgs e)
		{
			try
			{
				PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfPoliticalHas", "Y");
				if (ChooseDate1.Checked)
				{
					// Checking the box deselects the "no position" option, sets RSPosition to 1,
					// and shows the name entry. Unchecking it hides the entry and clears its text.
					RSInvestmentDontHavePosition.Selected = false;
					RSPosition = 1;

					RSInvestmentHavePositionData.IsVisible = true;
					linepo.IsVisible = false;
					linepo.Color = Color.LightGray;
					ChooseDate1.Checked = true;
				}
				else
				{
					RSInvestmentHavePositionData.IsVisible = false;
					RSInvestmentHavePositionData.Text = "";
					linepo.IsVisible = true;
					ChooseDate1.Checked = false;
				}
			}
			catch (Exception)
			{
				// ignored
			}
		}
	}
}
