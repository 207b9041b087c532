using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.ESignature;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.CustomView;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.DigitalLending.Custom.StepBarControl;

namespace BrasaRex.Views.DigitalLending.ESignature
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ESignatureConfirmApplyLoanPage : ContentPage
	{
		/// <summary>
		/// Save point read from SQLite, compared with step numbers (17 to 26) so a resumed flow
		/// skips steps already recorded; it is re-read in the constructor, in NextButton_OnClicked
		/// and at the start of SkipLiveness.
		/// </summary>
		int lastedSavePointResumePage = 0;
		/// <summary>
		/// Guard so that one liveness callback is handled per capture; it is set on entry to
		/// HandleFaceLivenessServiceDelegate and must be reset to false before every StartLiveness
		/// call, otherwise the next result is ignored.
		/// </summary>
		private bool livenessResponseReceived = false;
		private bool isEndScrolled;
		private bool isEnableButton;
		/// <summary>
		/// Re-entry guard for the async Next handler: a second tap while the first is still
		/// awaiting returns at once; the handler's finally block clears it.
		/// </summary>
		private bool nextButtonClicked = false;

		/// <summary>
		/// Last save point handed to IFinSaveDraft; it is written by the assignment expressions
		/// inside the call arguments, such as lastSavePoint = 20.
		/// </summary>
		int lastSavePoint = 17;
		/// <summary>
		/// Pause in milliseconds between status polls, 5000 being five seconds; used by the polling
		/// in TryToSubmitRequestToIDP and SkipLiveness.
		/// </summary>
		int delayCheckRequest = 5000;

		/// <summary>
		/// Built by SelectedIDP with only BankABBR filled in; an empty BankABBR there means no
		/// provider with BankCode "025" was found.
		/// </summary>
		public BankEntity SelectedBank { get; set; }
		private bool isLoaded = false;
		private string titleText;
		private string textNormal1;
		private string textNormal2;

		private string textBold1;
		private string textBold2;
		/// <summary>
		/// Full list-IdP response kept by ListIDP so that SelectedIDP can look up the complete
		/// provider entry and its service and node ids; SelectedIDP therefore has to run after a
		/// successful ListIDP.
		/// </summary>
		private IdentityProvideList providerList;
		/// <summary>
		/// Copy of the provider entry matching SelectedBank.BankABBR, sent to the select-IdP
		/// service.
		/// </summary>
		private IdentityProvideEntity getSelectIDP;
		/// <summary>
		/// Providers from both response lists mapped to BankEntity; it is not cleared here, so each
		/// ListIDP call appends to what earlier calls added.
		/// </summary>
		List<BankEntity> idpListEntity = new List<BankEntity>();

		/// <summary>
		/// These text and flag properties raise OnPropertyChanged with their own name, so XAML
		/// bindings against the page (BindingContext = this) refresh when they are set.
		/// </summary>
		public string TextBold2
		{
			get { return textBold2; }
			set
			{ 
				textBold2 = value;
				OnPropertyChanged("TextBold2");
			}
		}

		public string TextBold1
		{
			get { return textBold1; }
			set
			{
				textBold1 = value;
				OnPropertyChanged("TextBold1");
			}
		}

		public string TextNormal1
		{
			get { return textNormal1; }
			set
			{
				textNormal1 = value;
				OnPropertyChanged("TextNormal1");
			}
		}

		public string TextNormal2
		{
			get { return textNormal2; }
			set
			{
				textNormal2 = value;
				OnPropertyChanged("TextNormal2");
			}
		}

		public string TitleText
		{
			get { return titleText; }
			set
			{
				titleText = value;
				OnPropertyChanged("TitleText");
			}
		}

		/// <summary>
		/// Bound to the Next button's enabled state; only assignments through this setter notify
		/// the binding, writes to the backing field do not.
		/// </summary>
		public bool IsEnableButton
		{
			get { return isEnableButton; }
			set
			{
				isEnableButton = value;
				OnPropertyChanged("IsEnableButton");
			}
		}

		/// <summary>
		/// Builds the layout, reads the resume save point and defers text and font setup to the
		/// main thread; any exception is logged and the page stays as built so far.
		/// </summary>
		public ESignatureConfirmApplyLoanPage()
		{
			try
			{
				InitializeComponent();
				NavigationPage.SetHasNavigationBar(this, false);
				// Six-step progress bar with step 4 as the current step.
				Add_StepBarControl(6, 4, StyleType.ActiveChecked);
				lastedSavePointResumePage = BrasaRex.Views.DigitalLending.IFin.IFinHelper.GetLastSavePointFromSQLite(this);
				// The page is its own binding source, which is why the properties above raise
				// change notifications.
				BindingContext = this;

				this.TextBold1 = "สร้างและใช้ลายมือชื่ออิเล็กทรอนิกส์ เพื่อ";

				// Queued to the main thread, so this block runs after the constructor has returned
				// and the labels already exist.
				Device.BeginInvokeOnMainThread(() =>
				{
					// Font family syntax differs by platform: the iOS branch uses the font name,
					// the other branch uses an asset path followed by "#" and the font name.
					if (Device.RuntimePlatform == "iOS")
					{
						TermIOS.IsVisible = true;
						TermAndriod.IsVisible = false;
						
						TermTextNormal.FontSize = 17;
						TermTextNormal.FontFamily = "DalviroCondensed";
						TermTextBold.FontSize = 17;
						TermTextBold.FontFamily = "DalviroCondensedBold";
					}
					else         // etc Android
					{
						TermIOS.IsVisible = true;
						TermAndriod.IsVisible = false;
						
						TermTextNormal.FontSize = 17;
						TermTextNormal.FontFamily = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
						TermTextBold.FontSize = 17;
						TermTextBold.FontFamily = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
					}

					// Order matters: ShowDataByCustomerMetrix sets TextNormal1, and UpdateContent
					// then copies TextNormal1 and TextBold1 into the labels; swapped, the normal
					// text label would get an unset value.
					this.ShowDataByCustomerMetrix();
					this.UpdateContent();
				});
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}
		
		/// <summary>
		/// Builds one DataModel per step from 1 to totalStep, marking steps up to iActive as active
		/// and iActive itself as current; for 6 and 4, steps 1 to 4 are active, 4 is current and 5
		/// and 6 are inactive, all sharing the same title.
		/// </summary>
		private void Add_StepBarControl(int totalStep, int iActive, StyleType styleX)
		{
			List<StepBarControl.DataModel> data = new List<StepBarControl.DataModel>();
			string titleX = BrasaRex.Resources.IFinResources.ifinconfirminformation_regis_confirm_button;

			for (int i = 1; i <= totalStep; i++)
			{
				bool isActively = (i <= iActive) ? true : false;
				bool isCurrentStep = (i == iActive) ? true : false;

				data.Add(new StepBarControl.DataModel() 
				{ 
					IsActive = isActively, IsCurrentStep = isCurrentStep, 
					DisplayNumber = $"{i:#}", DisplayTitle = titleX 
				});  
			}
			
			StackStatusBar.Children.Add(new StepBarControl(data, styleX));
			// Spacer of height 10 under the step bar.
			StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
		}

		/// <summary>
		/// Copies the bound texts into the term labels and joins them with one space for the
		/// Content element's text.
		/// </summary>
		private void UpdateContent()
		{
			TermTextNormal.Text = TextNormal1;
			TermTextBold.Text = TextBold1;
			Content.Text = $"{TextNormal1} {TextBold1}";

		}

		/// <summary>
		/// Sets the title and first line of text and appends a bullet list built from two resource
		/// strings; called once, from the constructor.
		/// </summary>
		private void ShowDataByCustomerMetrix()
		{
			List<string> lstImpact = new List<string>();

			TitleText = BrasaRex.Resources.IFinResources.esig_confirmapplyloan;
			TextNormal1 = "ข้าพเจ้าตกลงให้ทางธนาคาร";

			lstImpact.Add(BrasaRex.Resources.IFinResources.esig_confirmapplyloan_text1);
			lstImpact.Add(BrasaRex.Resources.IFinResources.esig_confirmapplyloan_text4);


			SetBulletWithText listImpact = new SetBulletWithText(lstImpact);
			stackBullet.Children.Add(listImpact);
		}

		#region Support Method

		/// <summary>
		/// Does nothing until OnAppearing has set isLoaded; after that it ends with IsEnableButton
		/// set to true through the property, which notifies the binding.
		/// </summary>
		private void CheckEnableButton()
		{
			try
			{
				if (!isLoaded)
				{
					return;
				}

				// Writing the field skips change notification; the property assignment below is
				// what updates the button.
				isEnableButton = false;
				bool isCanNext = true;
				if (isCanNext)
					IsEnableButton = isCanNext;
			}
			catch (Exception ex)
			{
				var currentClass = this.GetType().Name;

			}
		}

		/// <summary>
		/// Asks the list-IdP service for identity providers; on a service error it routes to the
		/// unsuccess page or an alert and returns false, returns false when both provider lists are
		/// null, and otherwise stores the response and maps every provider into idpListEntity,
		/// returning true. Any exception also yields false.
		/// </summary>
		private async Task<bool> ListIDP()
        {
			try
			{
				// Channel string derived from the identification channel chosen for this draft,
				// sent with the request.
				string identChannel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);

				NDIDv5IdentityProvideList resultListDP = await PrinoMex.Current.Connection.IFinESignatureListIdp(transactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
																		 									guidTransactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
																		 									citizenID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
																		 									draftID: IFinModel.Instance.DraftId,
																		 									IAL: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL,
																		 									AAL: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.AAL,
																		 									channel: identChannel);
				
				if (resultListDP.IsError())
				{
					// A page-view tag is posted before the error is routed.
					PrinoMex.Current.PostPageView("IFinESignatureSelectedIDP", "resultListDP");
		
					if (resultListDP.IsUnsuccessPage.Value)
					{
						// Navigation is queued on the main thread and not awaited, so false is
						// returned while the unsuccess page is still being pushed; fromIndex 1 is
						// passed to the stack helper.
						Device.BeginInvokeOnMainThread(async () =>
						{
							await NavigationUtils.PushAndRemoveNavigationStack(this, 
                                                                               new ESignatureNDIDUnsuccessPage(resultListDP, null),
								                                               fromIndex: 1);
						});
					}
					else
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							await IFinHelper.ShowErrorDisplayAlert(this, resultListDP);
						});
					}

					return false;
				}
				else if (resultListDP.Idps == null && resultListDP.IdpsByIden == null)
				{
					return false;
				}

				// Kept for SelectedIDP, which reads IdpsByIden, Idps and Service from it.
				providerList = resultListDP;
				if(resultListDP.IdpsByIden != null)
                {
					// Providers from IdpsByIden are added before those from Idps; IdpID becomes
					// BankABBR, CompanyCode becomes BankCode, and the English marketing name fills
					// both BankNameEN and BankIName.
					foreach (IdentityProvideEntity identityProvideEntity in resultListDP.IdpsByIden)
					{
						idpListEntity.Add(new BankEntity
						{
							BankABBR = identityProvideEntity.IdpID,
							BankCode = identityProvideEntity.CompanyCode,
							BankNameTH = identityProvideEntity.MarketingNameTH,
							BankNameEN = identityProvideEntity.MarketingNameEN,
							BankIName = identityProvideEntity.MarketingNameEN
						});
					}
				}
				if(resultListDP.Idps != null)
                {
					foreach (IdentityProvideEntity identityProvideEntity in resultListDP.Idps)
					{
						idpListEntity.Add(new BankEntity
						{
							BankABBR = identityProvideEntity.IdpID,
							BankCode = identityProvideEntity.CompanyCode,
							BankNameTH = identityProvideEntity.MarketingNameTH,
							BankNameEN = identityProvideEntity.MarketingNameEN,
							BankIName = identityProvideEntity.MarketingNameEN
						});
					}
				}
			
				return true;
			}
			catch(Exception)
            {
				return false;
            }
		}

		/// <summary>
		/// Chooses the provider whose BankCode is "025", resolves its full entry and its node and
		/// service ids from providerList, and posts the selection; returns false on an empty list,
		/// no match, a service error or an exception.
		/// </summary>
		private async Task<bool> SelectedIDP()
        {
			try
            {
				string nodeID = null;
                string serviceID = null;
				if (idpListEntity.Count == 0)
                {
					return false;
                }

				SelectedBank = new BankEntity();
				// The loop does not stop at a match, so if several entries have BankCode "025" the
				// last one's BankABBR is kept.
				foreach(var bank  in idpListEntity)
                {
					if (bank.BankCode == "025")
					{
						SelectedBank.BankABBR = bank.BankABBR;
					}
				}
				
				if (string.IsNullOrEmpty(SelectedBank.BankABBR))
				{
					return false;
				}

				if (providerList.IdpsByIden != null)
				{
					foreach (IdentityProvideEntity identityProvideEntityByIden in providerList.IdpsByIden)
					{
						if (identityProvideEntityByIden.IdpID == SelectedBank.BankABBR)
						{
							getSelectIDP = new IdentityProvideEntity()
							{
								IdpID = identityProvideEntityByIden.IdpID,
								IdpName = identityProvideEntityByIden.IdpName,
								MaxIAL = identityProvideEntityByIden.MaxIAL,
								MaxAAL = identityProvideEntityByIden.MaxAAL,
								CompanyCode = identityProvideEntityByIden.CompanyCode
							};
						}
					}
				}

				// Idps is searched after IdpsByIden, so a match here replaces one found in
				// IdpsByIden.
				if (providerList.Idps != null)
				{
					foreach (IdentityProvideEntity identityProvideEntity in providerList.Idps)
					{
						if (identityProvideEntity.IdpID == SelectedBank.BankABBR)
						{
							getSelectIDP = new IdentityProvideEntity()
							{
								IdpID = identityProvideEntity.IdpID,
								IdpName = identityProvideEntity.IdpName,
								MaxIAL = identityProvideEntity.MaxIAL,
								MaxAAL = identityProvideEntity.MaxAAL,
								CompanyCode = identityProvideEntity.CompanyCode
							};
						}
					}
				}
				
				// nodeID and serviceID stay null when no authoritative source refers to the chosen
				// provider, and are then sent as null.
				if (providerList?.Service != null)
				{
					foreach (ServiceOperationEntity serviceOperation in providerList?.Service)
					{
						if (serviceOperation.ASList?.AsSource != null)
						{
							foreach (AuthoritativeSourceEntity authoritativeSource in serviceOperation.ASList.AsSource)
							{
								if (authoritativeSource.ReferenceIdpID == SelectedBank.BankABBR)
								{
									nodeID = authoritativeSource.NodeID;
									serviceID = serviceOperation.ServiceID;
									// Leaves only the inner loop; a later service whose sources
									// also match overwrites nodeID and serviceID.
									break;
								}
							}
						}

					}
				}
				
				ResultEntity resultSelectIDP = await PrinoMex.Current.Connection.IFinESignatureSelectedIDP(transactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
																	 									guidTransactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, 
                                                                                                        provider: getSelectIDP,
                                                                                                        nodeID: nodeID,
                                                                                                        serviceID: serviceID, 
                                                                                                        citizenID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No
				);

				// Same error routing as ListIDP: unsuccess page when IsUnsuccessPage is true,
				// otherwise an alert, both queued on the main thread.
				if (resultSelectIDP.IsError())
				{
					
					PrinoMex.Current.PostPageView("IFinESignatureSelectedIDP", "SelectIDP");
					if (resultSelectIDP.IsUnsuccessPage.Value)
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							await NavigationUtils.PushAndRemoveNavigationStack(this,
																			   new ESignatureNDIDUnsuccessPage(resultSelectIDP, null),
																			   fromIndex: 1);
						});
					}
					else
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							await IFinHelper.ShowErrorDisplayAlert(this, resultSelectIDP);
						});
					}
					return false;
				}
				else
                {
					return true;
                }
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Submits the signing request to the identity provider and, for error codes X09 or X05,
		/// keeps polling until success or a deadline; on success the RP reference and reference
		/// numbers are stored in IFinModel for GetCheckRequestStatus, and true is returned.
		/// </summary>
		private async Task<bool> TryToSubmitRequestToIDP()
		{
			try
			{
				string delay = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
				// Deadline is now plus DELAY_TIMEOUT_MIN minutes, with 5 as the second argument to
				// Helper.ObjToInt; a config value of "3" gives a deadline three minutes from now.
				DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(delay, 5));
				
				string Channel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);

				RPRequestEntity result = await PrinoMex.Current.Connection.IFinESignatureSubmitRequestToIDP(transactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                                                                                                                guidTransactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                                                                                                                draftID: IFinModel.Instance.DraftId,
                                                                                                                citizenID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
                                                                                                                channel: Channel,
                                                                                                                email: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email);

				// A null IsUnsuccessPage is set to false so that the .Value reads in the error
				// paths below do not throw.
				if (result.IsUnsuccessPage == null)
				{
					result.IsUnsuccessPage = false;
				}

				// isProcess is cleared by whichever block handles the response, so that at most
				// one of the three result blocks runs.
				bool isProcess = true;
				if (isProcess && result.IsError() == false)
				{
					isProcess = false;

					// A null reference number is stored as an empty string.
					IFinModel.Instance.IFinESignatureRPReferenceNumber = result.RPReferenceNo ?? String.Empty;
					IFinModel.Instance.IFinESignatureFenlarexReferenceNumber = result.RefNo ?? String.Empty;

					return true;
				}

				if (isProcess && result.IsError() == true)
				{
					// Only X09 and X05 enter the polling loop; any other error falls through to
					// the block that closes the request.
					if (result.ErrorCode == "X09" || result.ErrorCode == "X05")
					{
						isProcess = false;
						
						// Each pass checks the deadline, waits delayCheckRequest and polls the
						// interval service: "-1" resubmits the request, "1" to "9" keeps waiting,
						// "10" ends the loop as success, and any other value also polls again.
						while (true)
						{
							if (DateTime.Now > expireTime)
							{
								// On timeout the result is rewritten as X09 with the network error
								// text and " (X09)" appended before the dialog is shown.
								result.ErrorCode = "X09";
								result.ErrorMessage = BrasaRex.Resources.StringResources.error_message_network + " (X09)";

								Device.BeginInvokeOnMainThread(async () =>
								{
									await ErrorUtils.ShowErrorDialog(this, result);
								});

								return false;
							}

							await Task.Delay(delayCheckRequest);

							ResultEntity resultInterval = await PrinoMex.Current.Connection.IFinESigSubmitRequestToIDPInterval();

							if (resultInterval.IsError())
							{
								// A null IsUnsuccessPage is treated as false so the .Value read
								// below does not throw.
								resultInterval.IsUnsuccessPage = (resultInterval.IsUnsuccessPage == null) ? false : resultInterval.IsUnsuccessPage;

								if(resultInterval.IsUnsuccessPage.Value)
                                {
									Device.BeginInvokeOnMainThread(async () =>
									{
										await NavigationUtils.PushAndRemoveNavigationStack(this,
																						   new ESignatureNDIDUnsuccessPage(resultInterval, null),
																						   fromIndex: 1);
									});
								}
								else
                                {
									Device.BeginInvokeOnMainThread(async () =>
									{
										await IFinHelper.ShowErrorDisplayAlert(this, resultInterval);
									});
								}
                                

								return false;
							}

							if (resultInterval.ResultValue == "-1")
							{
								// Resubmission replaces result, so the reference numbers saved
								// after the loop come from the latest successful submit.
								result = await PrinoMex.Current.Connection.IFinESignatureSubmitRequestToIDP(transactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
																					  		 				   guidTransactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
																					  		 				   draftID: IFinModel.Instance.DraftId,
																					  		 				   citizenID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
																									 		   email: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email,
                                                                                                                   channel: Channel);
								// A successful resubmit, or an error that is again X09 or X05,
								// goes back to polling; other errors route to the unsuccess page
								// or an alert and return false.
								if (result.IsError() == false)
								{
									continue;
								}
								else
								{
									if(result.ErrorCode != "X09" && result.ErrorCode != "X05")
                                    {
										if (result.IsUnsuccessPage == null)
										{
											result.IsUnsuccessPage = false;
										}

										if (result.IsUnsuccessPage.Value)
										{
											Device.BeginInvokeOnMainThread(async () =>
											{
												await NavigationUtils.PushAndRemoveNavigationStack(this,
																								   new ESignatureNDIDUnsuccessPage(result, null),
																								   fromIndex: 1);
											});
										}
										else
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await IFinHelper.ShowErrorDisplayAlert(this, result);
                                            });

                                        return false;
									}
								}
							}
							else if (Helper.ObjToInt(resultInterval.ResultValue) >= 1 && Helper.ObjToInt(resultInterval.ResultValue) <= 9)
							{	
								continue;
							}
							else if (resultInterval.ResultValue == "10")
							{
								//NDID Success.
								break;
							}
						}


						// Reached only through the "10" break; stores the reference numbers, with
						// null stored as an empty string.
						IFinModel.Instance.IFinESignatureRPReferenceNumber = result.RPReferenceNo ?? String.Empty;
						IFinModel.Instance.IFinESignatureFenlarexReferenceNumber = result.RefNo ?? String.Empty;;

						return true;
					}
				}

				// Errors other than X09 and X05: the open request is closed through
				// CloseRequestNDIDAsync before the error is routed.
				if (isProcess && result.IsError() == true)
				{
					isProcess = false;

					await IFinHelper.CloseRequestNDIDAsync(this);

					if (result.IsUnsuccessPage.Value)
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							await NavigationUtils.PushAndRemoveNavigationStack(this,
																			   new ESignatureNDIDUnsuccessPage(result, null),
																			   fromIndex: 1);
						});
					}
					else
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							await IFinHelper.ShowErrorDisplayAlert(this, result);
						});
					}

					return false;
				}

				return false;
			}
			catch (Exception ex)
			{
				// Any exception yields false without a message to the user.
				var currentClass = this.GetType().Name;
				return false;
			}
		}

		/// <summary>
		/// Polls the status of the request identified by the RP reference number stored by
		/// TryToSubmitRequestToIDP; an exception is turned into a new ResultEntity, so callers read
		/// its IsError and ResultValue as for any response.
		/// </summary>
		private async Task<ResultEntity> GetCheckRequestStatus()
		{
			try
			{
				return await PrinoMex.Current.Connection.IFinESignatureCheckRequestStatus(transactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
				                                                                             guidTransactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
				                                                                             rpReferenceNumber: IFinModel.Instance.IFinESignatureRPReferenceNumber);
			}
			catch (Exception)
			{
				return new ResultEntity();
			}
		}

		/// <summary>
		/// Posts the "FailFaceCompareExceedLimit" tag for code M0597; any other code posts nothing.
		/// </summary>
		private void PostEventFail(string errorCode)
		{
			if(errorCode == "M0597")
            {
				IFinHelper.TagPostEvent("FailFaceCompareExceedLimit", "FAIL");
			}
		}
		
		/// <summary>
		/// Liveness callback passed to StartLiveness: a live face shows a waiting view, uploads the
		/// best frame and, on success, runs SkipLiveness; a failed detection shows an alert and
		/// restarts liveness with this same callback.
		/// </summary>
		private async void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
		{
			try
			{
				if (livenessResponseReceived == true)
				{
					return;
				}
			
				// Set before any await, so a second callback arriving during the upload returns at
				// the guard above.
				livenessResponseReceived = true;
				if (isAlive == true)
				{
					FullWaitingProcessing.ShowWaiting(this, new FullWaitingFaceView("waiting_face.gif"));

					ResultEntity result = await GetVerifySelfie(bestFaceImageData);
					if (result.IsError())
					{
						await PrinoMex.Current.PostPageView("GetVerifySelfie", "ApplyGetVerifySelfie");
						if (result.IsUnsuccessPage.Value)
					    {
                            Device.BeginInvokeOnMainThread(async () =>
						    {
                                // ErrorCode is upper-cased so the M0597 comparison in
                                // PostEventFail ignores case.
                                PostEventFail(result.ErrorCode.ToUpper());

                                await NavigationUtils.PushAndRemoveNavigationStack(this, 
									                                               new ESignatureNDIDUnsuccessPage(result, null),
                                                                                   fromIndex: 1);

                            });
                        }
                        else if (result.ErrorCode.ToUpper() == "M0596")
						//out of retry เรียก selfie ใหม่
						{
							// For M0596 the guard is reset first so the retry can be accepted,
							// then a dialog is shown whose two buttons both restart liveness.
							Device.BeginInvokeOnMainThread(() =>
							{
								IFinHelper.TagPostEvent("FailFaceCompare", "FAIL");
								livenessResponseReceived = false;
								ShowDisplayAlert(BrasaRex.Resources.IFinResources.esig_title_errorcode_m0596,
                                                 result.ErrorMessage ?? BrasaRex.Resources.IFinResources.esig_errorcode_m0596,
                                                 String.Empty, BrasaRex.Resources.IFinResources.ok);
                            });
						}
						else
						{
							Device.BeginInvokeOnMainThread(async () =>
							{
								await IFinHelper.ShowErrorDisplayAlert(this, result);
							});
                        }
					}
					else
					{
						// A verified selfie continues straight into the remaining save-point
						// steps.
						await SkipLiveness();
					}

					return;
				}

				// Not alive: the guard is reset, the user is told after the alert is dismissed,
				// and capture restarts.
				livenessResponseReceived = false;
				await this.DisplayAlert("", NDIDResources.selfie_detection_failed, StringResources.button_ok);
				DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
			}
			catch (Exception e)
			{
				Helper.DebugError(this, e);
			}
			finally
			{

				// Runs on every path out of the try, including the early returns, removing the
				// waiting view.
				FullWaitingProcessing.RemoveWaiting(this);
			}
		}

		/// <summary>
		/// Uploads the face image as a Base64 string together with the draft's transaction
		/// identifiers; an exception becomes a ResultEntity carrying the exception message in
		/// ErrorMessage.
		/// </summary>
		private async Task<ResultEntity> GetVerifySelfie(byte[] bestFaceImageData)
		{
			try
			{
				// The page-view tag right after is posted for this page with this title.
				this.Title = "SelfieComparing";
				IFinHelper.TagPostPageView(this);
				string Channel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);
				ResultEntity result = await PrinoMex.Current.Connection.IFinESignatureSaveRequestSelfie(tranID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, 
                                  										              guidTransactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, 
                                  										              draftID: IFinModel.Instance.DraftId,
                                  										              openAcc: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag,
                                  										              selfieFaceImage1: System.Convert.ToBase64String(bestFaceImageData), 
                                                                                      channel: Channel);

				return result;
			}
			catch (Exception e)
			{
				return new ResultEntity { ErrorMessage = e.Message };
			}
		}

		/// <summary>
		/// Finishes the flow after a verified selfie: save point 20, customer record update, save
		/// point 21, then channel-specific steps, and finally save point 26 and the NCB capture
		/// page. Any step returning false stops the chain with the step's own error already shown.
		/// </summary>
		private async Task SkipLiveness()
		{
			try
			{
				// Re-read so that steps recorded in an earlier session are skipped.
				lastedSavePointResumePage = IFinHelper.GetLastSavePointFromSQLite(this);
                // The completion caption is the inline text for selfidp and the
                // esig_iconfirm_complete_title resource for the other channels.
                FullWaitingProcessing.ShowWaiting(this, new FullWaitingFaceView("complete_face.gif", (IFinSaveDraftModel.Instance.IdentificationCH == IdentificationChannel.selfidp) ? "ลงนามสำเร็จ" : IFinResources.esig_iconfirm_complete_title));
				this.Title = "SelfieComparingPass";
				IFinHelper.TagPostPageView(this);

				bool isProcess = true;
				// Example: resuming with save point 21 skips the save to 20, RMCustomerModify and
				// the save to 21, and goes straight to the channel switch.
				if (isProcess && lastedSavePointResumePage < 20)
				{
					// The assignment inside the argument updates the lastSavePoint field and
					// passes 20 in the same expression.
					isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                               isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
					                                           lastSavePoint: lastSavePoint = 20,
                                                               modelIFin: IFinSaveDraftModel.Instance);
				}

				if (isProcess && lastedSavePointResumePage < 21)
				{
					isProcess = await RMCustomerModify();
				}

				if (isProcess && lastedSavePointResumePage < 21)
				{
					isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                               isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
					                                           lastSavePoint: lastSavePoint = 21, 
                                                               modelIFin: IFinSaveDraftModel.Instance);
				}

				if (isProcess == false)
				{
					return;
				}

				// Channel decides which steps remain; isProcess false after the switch stops
				// before save point 26.
				switch (IFinSaveDraftModel.Instance.IdentificationCH)
				{
					// No channel chosen: nothing further happens.
					case IdentificationChannel.none:
						isProcess = false;
						break;

					case IdentificationChannel.ndid:
						// ndid needs no more work here, but continues only if SQLite now reports
						// exactly 21, that is, the save above was recorded.
						if (IFinHelper.GetLastSavePointFromSQLite(this) != 21)
                        {
                            isProcess = false;
                        }
						break;
					
					// iconfirm: provider list, selection and submit, save 22, status polling, save
					// 23, NCB consent, save 24.
					case IdentificationChannel.iconfirm:
						if (isProcess && lastedSavePointResumePage < 22)
						{
							isProcess = await ListIDP();
						}

						if (isProcess && lastedSavePointResumePage < 22)
						{
							isProcess = await SelectedIDP();
						}

						if (isProcess && lastedSavePointResumePage < 22)
						{
							isProcess = await TryToSubmitRequestToIDP();
						}

						if (isProcess && lastedSavePointResumePage < 22)
						{
							isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                                       isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
                                                                       lastSavePoint: lastSavePoint = 22, 
                                                                       modelIFin: IFinSaveDraftModel.Instance);
						}

						if (isProcess && lastedSavePointResumePage < 23)
						{
							// Polls every delayCheckRequest: an error posts a tag, routes the
							// error, waits and stops with isProcess false; "approved", compared
							// ignoring case, waits once more and continues; any other value polls
							// again after the delay.
							while (true)
							{
								ResultEntity resultCheckRequestStatus = await GetCheckRequestStatus();
								if (resultCheckRequestStatus.IsError())
								{
									IFinHelper.TagPostEvent("FailRPRequest", "FAIL");

									isProcess = false;
									if (resultCheckRequestStatus.IsUnsuccessPage.Value)
									{
										Device.BeginInvokeOnMainThread(async () =>
										{
											await NavigationUtils.PushAndRemoveNavigationStack(this,
																							   new ESignatureNDIDUnsuccessPage(resultCheckRequestStatus, null),
																							   fromIndex: 1);
										});
									}
									else
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await IFinHelper.ShowErrorDisplayAlert(this, resultCheckRequestStatus);
                                        });

									await Task.Delay(delayCheckRequest);
                                    break;
								}

								if ("approved".Equals(resultCheckRequestStatus.ResultValue, StringComparison.OrdinalIgnoreCase) == true)
								{
									isProcess = true;
									await Task.Delay(delayCheckRequest);
									break;
								}

								await Task.Delay(delayCheckRequest);
							}
						}

						if (isProcess && lastedSavePointResumePage < 23)
						{
							isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                                       isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
						                                               lastSavePoint: lastSavePoint = 23, 
                                                                       modelIFin: IFinSaveDraftModel.Instance);
						}

						if (isProcess && lastedSavePointResumePage < 24)
						{
							isProcess = await GetNCBConsent();
						}

						if (isProcess && lastedSavePointResumePage < 24)
						{
							isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                                       isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
						                                               lastSavePoint: lastSavePoint = 24, 
                                                                       modelIFin: IFinSaveDraftModel.Instance);
                        }

                        // Continues only if SQLite now reports 24, so a save that was skipped or
                        // not recorded stops the flow.
                        if(IFinHelper.GetLastSavePointFromSQLite(this) != 24)
						{
                            isProcess = false;
                        }

                        break;
						
					// selfidp did its provider steps before the selfie in NextButton_OnClicked, so
					// only NCB consent and save point 25 remain.
					case IdentificationChannel.selfidp:
                        if (isProcess && lastedSavePointResumePage < 25)
                        {
                            isProcess = await GetNCBConsent();
                        }
                        if (isProcess && lastedSavePointResumePage < 25)
                        {
                            isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                                       isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
                                                                       lastSavePoint: lastSavePoint = 25,
                                                                       modelIFin: IFinSaveDraftModel.Instance);
                        }
                        // Continues only if SQLite now reports 25.
                        if (IFinHelper.GetLastSavePointFromSQLite(this) != 25)
						{
							isProcess = false;
						}
						break;

					// Any other channel value stops the flow.
					default:
						isProcess = false;
						break;
				}

				if (isProcess == false)
				{
					return;
				}

				// The result of the save to 26 is not checked; navigation to the NCB capture page
				// follows either way. A stored 26 makes a later Next tap go straight to that page.
				FullWaitingSign.ShowWaitingSign(this);
				isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                           isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
				                                           lastSavePoint: lastSavePoint = 26, 
                                                           modelIFin: IFinSaveDraftModel.Instance);

				Device.BeginInvokeOnMainThread(async () =>
				{
					await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureConfirmNCBCapturePage());
				});
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
			finally
			{
				// Both overlays are removed whichever way the method ends.
				FullWaitingProcessing.RemoveWaiting(this);
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}
		/// <summary>
		/// Builds an ESignatureCustomerEntity from the draft's ID card, name, work, income and
		/// three address blocks and posts it with the channel string; on an error it routes to the
		/// unsuccess page or an alert and returns false, and exceptions are logged and give false.
		/// </summary>
		private async Task<bool> RMCustomerModify()
		{
			try
			{
				ESignatureCustomerEntity signatureCustomerEntity = new ESignatureCustomerEntity();
				signatureCustomerEntity.CardNumber = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
				signatureCustomerEntity.CardType = "01";
				signatureCustomerEntity.CifNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
				signatureCustomerEntity.CitizenID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
				signatureCustomerEntity.PassportNo = string.Empty;
				signatureCustomerEntity.IssueDataCard = null;
				signatureCustomerEntity.ExpireDateCard = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date;
				signatureCustomerEntity.TitlePrefix = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name;
				signatureCustomerEntity.FirstName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name;
				signatureCustomerEntity.LastName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name;
				signatureCustomerEntity.MiddleName = string.Empty;
				signatureCustomerEntity.TitlePrefixEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Title_Name;
				signatureCustomerEntity.FirstNameEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name;
				signatureCustomerEntity.LastNameEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name;
				signatureCustomerEntity.MiddleNameEN = string.Empty;
				signatureCustomerEntity.Dob = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;
				signatureCustomerEntity.Gender = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender;

				// Married_Code "1" and "7" both map to "U", "2" to "M", "3" to "D" and "4" to "W";
				// other codes leave MaritalStatus unset.
				switch (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married_Code)
				{
					case "1": signatureCustomerEntity.MaritalStatus = "U"; break;
					case "2": signatureCustomerEntity.MaritalStatus = "M"; break;
					case "3": signatureCustomerEntity.MaritalStatus = "D"; break;
					case "4": signatureCustomerEntity.MaritalStatus = "W"; break;
					case "7": signatureCustomerEntity.MaritalStatus = "U"; break;
				}
				string occupationType = string.Empty;
				string occupationName = string.Empty;
				// Occupation type is looked up in the OCCUPATION_TYPE value list by the customer
				// type description; with no match it stays an empty string.
				var occupationType1 = IFinHelper.GetLov(Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des), "OCCUPATION_TYPE");
				if (occupationType1 != null)
				{
					occupationType = IFinHelper.ObjToStr(occupationType1.ListOfValueID);
					occupationName = IFinHelper.ObjToStr(occupationType1.Description);
				}
				signatureCustomerEntity.OccupationType = occupationType;
				signatureCustomerEntity.OccupationId = "";
				signatureCustomerEntity.OccupationCodeHistory = "";
				signatureCustomerEntity.OccupationCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type;
				signatureCustomerEntity.StartDt = "";
				signatureCustomerEntity.BusCode = "";
				signatureCustomerEntity.InCome = Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income);
				signatureCustomerEntity.InComeSource = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome;

				// ID card, work and current addresses are copied in parallel blocks, each with
				// country code "TH".
				signatureCustomerEntity.FullAddress = IFinSaveDraftModel.Instance.IFinESignatureIDCardAddressFull;
				signatureCustomerEntity.CountryCode = "TH";
				signatureCustomerEntity.Province = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des;
				signatureCustomerEntity.ZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des;
				signatureCustomerEntity.District = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des;
				signatureCustomerEntity.Subdistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des;
				signatureCustomerEntity.Road = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road;
				signatureCustomerEntity.Soi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi;
				signatureCustomerEntity.Moo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo;
				signatureCustomerEntity.Building = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village;
				signatureCustomerEntity.ProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province;
				signatureCustomerEntity.AddrNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address;

				signatureCustomerEntity.WorkFullAddress = IFinSaveDraftModel.Instance.IFinESignatureOfficeAddressFull;
				signatureCustomerEntity.WorkCountryCode = "TH";
				signatureCustomerEntity.WorkProvince = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des;
				signatureCustomerEntity.WorkZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des;
				signatureCustomerEntity.WorkDistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des;
				signatureCustomerEntity.WorkSubdistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des;
				signatureCustomerEntity.WorkRoad = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road;
				signatureCustomerEntity.WorkSoi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi;
				signatureCustomerEntity.WorkMoo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo;
				signatureCustomerEntity.WorkBuilding = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building;
				signatureCustomerEntity.WorkProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province;
				signatureCustomerEntity.WorkAddrNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address;
				signatureCustomerEntity.WorkName = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name;
				signatureCustomerEntity.WorkBussinesDes = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des;
				signatureCustomerEntity.WorkBussinesCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title;
				signatureCustomerEntity.WorkPostition = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Position;

				signatureCustomerEntity.CurrentFullAddress = IFinSaveDraftModel.Instance.IFinESignatureCurrentAddressFull;
				signatureCustomerEntity.CurrentCountryCode = "TH";
				signatureCustomerEntity.CurrentProvince = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des;
				signatureCustomerEntity.CurrentZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des;
				signatureCustomerEntity.CurrentDistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des;
				signatureCustomerEntity.CurrentSubdistrict = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des;
				signatureCustomerEntity.CurrentRoad = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road;
				signatureCustomerEntity.CurrentSoi = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi;
				signatureCustomerEntity.CurrentMoo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo;
				signatureCustomerEntity.CurrentBuilding = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village;
				signatureCustomerEntity.CurrentProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province;
				signatureCustomerEntity.CurrentAddrNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address;

				// Fields with no source here are sent explicitly as null or empty strings.
				signatureCustomerEntity.GopCitizen = null;
				signatureCustomerEntity.GopPassport = null;
				signatureCustomerEntity.GopSelfies = null;
				signatureCustomerEntity.GopSecondSource = null;

				signatureCustomerEntity.IalCode = string.Empty;
				signatureCustomerEntity.AalCode = string.Empty;
				signatureCustomerEntity.KycMethod = string.Empty;
				signatureCustomerEntity.Email = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email;
				signatureCustomerEntity.FatcaEXP = string.Empty;
				signatureCustomerEntity.FatcaStatus = string.Empty;


				signatureCustomerEntity.UpdateNameEN = null;
				signatureCustomerEntity.Flowname = string.Empty;
				// Dashes are stripped from the account number, so "123-4-56789-0" is sent as
				// "1234567890".
				signatureCustomerEntity.AccountNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number.Replace("-", "");
				signatureCustomerEntity.DraftID = IFinModel.Instance.DraftId;
				string requestno = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number;
				string Channel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);
				ResultEntity rmCustomerModifyResult = await PrinoMex.Current.Connection.IFinESigRMCustomerModify(signatureCustomerEntity, Channel);

				if (rmCustomerModifyResult.IsError())
				{
					if (rmCustomerModifyResult.IsUnsuccessPage.Value)
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							await NavigationUtils.PushAndRemoveNavigationStack(this,
																			   new ESignatureNDIDUnsuccessPage(rmCustomerModifyResult, null),
																			   fromIndex: 1);
						});
					}
					else
					{
						// Unlike the other methods, the alert is awaited here through
						// TaskUtils.SafeInvoke rather than queued on the main thread.
						await TaskUtils.SafeInvoke(async () =>
						{
							await IFinHelper.ShowErrorDisplayAlert(this, rmCustomerModifyResult);
						});
					}
					return false;
				}

				return true;
			}
			catch (Exception e)
			{
				Helper.DebugError(this, e);
				return false;
			}
		}

		/// <summary>
		/// Fetches the NCB consent for the transaction and, on success, writes its date and
		/// reference into the draft model, so the next IFinSaveDraft call carries them; errors
		/// route to the unsuccess page or an awaited alert and give false.
		/// </summary>
		private async Task<bool> GetNCBConsent()
		{
			try
            {
				NCBConsentRefEntity ncbConsentData = await PrinoMex.Current.Connection.IFinESignatureGetNCBConsent(transactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
																			 										guidTransactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID);
				if (ncbConsentData.IsError())
				{
					if (ncbConsentData.IsUnsuccessPage.Value)
					{
						Device.BeginInvokeOnMainThread(async () =>
						{

							await NavigationUtils.PushAndRemoveNavigationStack(this,
																			   new ESignatureNDIDUnsuccessPage (ncbConsentData, null),
																			   fromIndex: 1);
						});
					}
					else
					{
						await IFinHelper.ShowErrorDisplayAlert(this, ncbConsentData);
					}

					return false;
				}

				IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Date = ncbConsentData.ncbConsentDate;
				IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model = ncbConsentData.ncbConsentRef;
				
				return true;
			}
			catch (Exception e)
			{
				Helper.DebugError(this, e);
				return false;
			}
		}

		#endregion

		#region Event and Method

		/// <summary>
		/// Shows the custom alert at height 256 and subscribes both buttons; both handlers restart
		/// liveness, and this dialog is used for the M0596 retry.
		/// </summary>
		private void ShowDisplayAlert(string titleText, string detailsText, string leftText, string rightText)
		{
			double height = 256;
			var resultDialog = new Custom.DglDisplayAlert(titleText, detailsText, leftText, rightText, height);
			Custom.DglDisplayAlert.Show(this, resultDialog);

			resultDialog.BtnRightClicked += DglDisplayAlert_BtnRightClicked;
			resultDialog.BtnLeftClicked += DglDisplayAlert_BtnLeftClicked;
		}
		
		/// <summary>
		/// Sets the page-view title, marks the page loaded so CheckEnableButton proceeds, and then
		/// enables the button.
		/// </summary>
		protected override void OnAppearing()
		{
			try
			{
				this.Title = "AgreeToSelfieToConfirmTrx";
				IFinHelper.TagPostPageView(this);
				if (!isLoaded)
				{
					isLoaded = true;
				}

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}
		/// <summary>
		/// Returning true swallows the hardware back button, so the page cannot be left this way.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return true;
		}
		/// <summary>
		/// Entry point of the flow: save point 26 goes straight to the capture page; otherwise save
		/// point 17 is recorded, channel-specific pre-selfie steps run, and liveness starts when
		/// the save point is below 20, or SkipLiveness runs directly when it is 20 or more.
		/// </summary>
		private async void NextButton_OnClicked(object sender, EventArgs e)
		{
			try
			{
				if (nextButtonClicked == true)
				{
					return;
				}

				nextButtonClicked = true;
				FullWaitingSign.ShowWaitingSign(this);
				lastedSavePointResumePage = IFinHelper.GetLastSavePointFromSQLite(this);
				bool isProcess = true;

				// isProcess false here skips every block below, including the save to 17.
				if (isProcess && lastedSavePointResumePage == 26)
				{
					isProcess = false;

					Device.BeginInvokeOnMainThread(async () =>
					{
						await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureConfirmNCBCapturePage());
					});
				}


				if (isProcess)
				{
					// On any other save point this save to 17 runs, even on a resumed session.
					isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                               isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId, 
					                                           lastSavePoint: lastSavePoint = 17,
                                                               modelIFin: IFinSaveDraftModel.Instance);
				}


				if (isProcess)
                { 	
					switch (IFinSaveDraftModel.Instance.IdentificationCH)
					{	
						case IdentificationChannel.iconfirm:
						// Save points 102 and 103 are treated as 17 for the rest of this handler,
						// so the check below starts liveness again.
						if(lastedSavePointResumePage == 102 || lastedSavePointResumePage == 103)
                        {
							lastedSavePointResumePage = 17;
						}
						break;
						case IdentificationChannel.ndid:
						// ndid: below 18, fetch NCB consent, copy it into the draft model and save
						// 18; on error, route it and stop.
						if (isProcess && lastedSavePointResumePage < 18)
						{
							FullWaitingSign.ShowWaitingSign(this);
							NCBConsentRefEntity ncbConsentData = await PrinoMex.Current.Connection.IFinESignatureGetNCBConsent(transactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
																		 										guidTransactionID: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID);
							// The overlay is removed before the result is routed, so any alert or
							// unsuccess page is not covered by it.
							FullWaitingSign.RemoveWaitingSign(this);
							if (ncbConsentData.IsError())
							{
								isProcess = false;
								if (ncbConsentData.IsUnsuccessPage.Value)
								{
									await NavigationUtils.PushAndRemoveNavigationStack(this,
											   new ESignatureNDIDUnsuccessPage(ncbConsentData, null),
																					   fromIndex: 1);
								}
								else
								{
									await IFinHelper.ShowErrorDisplayAlert(this, ncbConsentData);
								}
								
							}
							else
							{
								IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Date = ncbConsentData.ncbConsentDate;
								IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model = ncbConsentData.ncbConsentRef;
								isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                                           isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
								                                           lastSavePoint: lastSavePoint = 18,
                                                                           modelIFin: IFinSaveDraftModel.Instance);
							}
						}
						break;
						// selfidp: below 18, list, select and submit to the identity provider and
						// save 18; below 19, poll status and save 19.
						case IdentificationChannel.selfidp:
						if (isProcess && lastedSavePointResumePage < 18)
						{
							isProcess = await ListIDP();
						}

						if (isProcess && lastedSavePointResumePage < 18)
						{
							isProcess = await SelectedIDP();
						}

						if (isProcess && lastedSavePointResumePage < 18)
						{
							isProcess = await TryToSubmitRequestToIDP();
						}

						if (isProcess && lastedSavePointResumePage < 18)
						{
								isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                                           isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
								                                           lastSavePoint: lastSavePoint = 18,
                                                                           modelIFin: IFinSaveDraftModel.Instance);
						}

						if (isProcess && lastedSavePointResumePage < 19)
						{
							// Same polling as in SkipLiveness, except that an error also closes
							// the open request through CloseRequestNDIDAsync.
							while (true)
							{
								ResultEntity resultCheckRequestStatus = await GetCheckRequestStatus();
								if (resultCheckRequestStatus.IsError())
								{
									
									isProcess = false;
								    await IFinHelper.CloseRequestNDIDAsync(this);
									if (resultCheckRequestStatus.IsUnsuccessPage.Value)
									{
										Device.BeginInvokeOnMainThread(async () =>
										{										
											await NavigationUtils.PushAndRemoveNavigationStack(this,
																							   new ESignatureNDIDUnsuccessPage(resultCheckRequestStatus, null),
																							   fromIndex: 1);
										});
									}
									else
										Device.BeginInvokeOnMainThread(async () =>
										{
											await IFinHelper.ShowErrorDisplayAlert(this, resultCheckRequestStatus);
										});
									await Task.Delay(5000);
									break;
								}

								if ("approved".Equals(resultCheckRequestStatus.ResultValue, StringComparison.OrdinalIgnoreCase) == true)
								{
									isProcess = true;
									await Task.Delay(5000);
									break;
								}
								await Task.Delay(5000);
							}
						}
				
						if (isProcess && lastedSavePointResumePage < 19)
						{
							isProcess = await IFinHelper.IFinSaveDraft(iPage: this,
                                                                       isBackToMainMenu: true, draftId: IFinModel.Instance.DraftId,
							                                           lastSavePoint: lastSavePoint = 19, 
                                                                       modelIFin: IFinSaveDraftModel.Instance);
						}
						break;
						case IdentificationChannel.none:
						break;
                        default:
                            break;
                    }
                }

				// Removed here so the overlay is gone before liveness starts or SkipLiveness shows
				// its own views.
				FullWaitingSign.RemoveWaitingSign(this);
				// Below 20 the selfie is still needed: isProcess is cleared so SkipLiveness is not
				// called here, and it runs from the liveness callback instead.
				if (isProcess && lastedSavePointResumePage < 20)
				{
					this.Title = "Selfie";
					IFinHelper.TagPostPageView(this);
					isProcess = false;
					livenessResponseReceived = false;
					// StartLiveness returns before a result arrives; the result comes later
					// through HandleFaceLivenessServiceDelegate.
					DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
				}

				// Reached with save point 20 or more (other than 26), resuming after a selfie that
				// was already verified.
				if (isProcess)
				{
					await SkipLiveness();

				}
				
			}
			catch (Exception ex)
			{
				Helper.DebugError(this,ex);
			}
			finally
			{
				// Clears the re-entry guard and removes both overlays on every exit.
				nextButtonClicked = false;
				FullWaitingProcessing.RemoveWaiting(this);
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		private void BackButton_Clicked(object sender, EventArgs e)
		{
		}

		private void OnScrolled(object sender, ScrolledEventArgs e)
		{
			try
			{
				ScrollView view = sender as ScrollView;

				// Distance left to the bottom is content height minus viewport height minus scroll
				// offset; with 2000, 800 and 1185 that gives 15, below 21, so the end is treated
				// as reached.
				if ((view.ContentSize.Height - view.Height) - e.ScrollY < 21)
				{
					isEndScrolled = true;
				}

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Queues a liveness restart with the guard reset, then closes the dialog; the queued
		/// restart runs after the close.
		/// </summary>
		private void DglDisplayAlert_BtnLeftClicked(object sender, EventArgs e)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					livenessResponseReceived = false;
					DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
				}
				catch (Exception ex)
				{
					Helper.DebugError(this, ex);
				}
			});

			Custom.DglDisplayAlert.Close(this);
		}

		/// <summary>
		/// Same as the left button: reset the guard, restart liveness on the main thread and close
		/// the dialog.
		/// </summary>
		private void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					livenessResponseReceived = false;
					DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
				}
				catch (Exception ex)
				{
					Helper.DebugError(this, ex);
				}
			});

			Custom.DglDisplayAlert.Close(this);
		}

		#endregion

	}
}
