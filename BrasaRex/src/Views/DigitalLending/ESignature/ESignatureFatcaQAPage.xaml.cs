/*
 * Presents the FATCA question step of the e-signature flow. On first appearance it fetches the
 * questions for the current transaction and builds one radio row per question, split into two
 * stacks by question type. The Next button is enabled only when every fetched question has an
 * answer. Next saves the answers and then the draft, then opens the review page; any false result
 * stops the chain. A save error marked as an unsuccess page deletes the draft and leaves the flow.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.Esignature.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ESignatureFatcaQAPage : ContentPage
	{
		/// <summary>
		/// Save point passed to the draft save in the Next handler.
		/// </summary>
		private int lastSavePoint = 9;

		/// <summary>
		/// Every row built by SetLayoutInitial, from both stacks, in fetch order.
		/// </summary>
		private List<ESignatureFATCARadio> StepListItem = new List<ESignatureFATCARadio>();
		
		private OpenAccountFatcaList FatcaList = new OpenAccountFatcaList();
		
		public ESignatureFatcaQAPage()
		{
			try
			{
				InitializeComponent();

				NavigationPage.SetHasNavigationBar(this, false);
				
				// Six steps with three active: steps 1 to 3 get IsActive, and only step 3 gets
				// IsCurrentStep.
				Add_StepBarControl(6, 3, Custom.StepBarControl.StyleType.ActiveChecked);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}
		
		private void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
		{
			var data = new List<Custom.StepBarControl.DataModel>();
			var strTitle = IFinResources.esig_loaninfo;
			
			// The loop starts at 1, so "{0:#}" always prints a digit and never an empty string;
			// every step shares the same title.
			for (int i = 1; i <= totalStep; i++)
			{
				data.Add(new Custom.StepBarControl.DataModel
				{
					IsActive = i <= iActive,
					IsCurrentStep = i == iActive, //big active step
					DisplayNumber = string.Format("{0:#}", i),
					DisplayTitle = strTitle
				});
			}
			
			StackStatusBar.Children.Add(new Custom.StepBarControl(data, styleX));
			StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
		}
		
		private async Task SetLayoutInitial()
		{
			FullWaitingSign.ShowWaitingSign(this);
			
			try
			{
				// The waiting sign is removed in finally even when the fetch throws. The exception
				// then reaches OnAppearing's catch, _loaded stays false, and the fetch is retried
				// on the next appearance.
				FatcaList = await PrinoMex.Current.Connection.IFinESigGetFATCA(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
					IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID);
			}
			finally
			{
			
				FullWaitingSign.RemoveWaitingSign(this);
			}
			
			// Rows are views, so they are built on the main thread. FatcaList is already assigned
			// here, so the CheckEnableButton call in OnAppearing sees the fetched answers even if
			// it runs before the rows exist.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					if (FatcaList.IsError())
					{
						// An error flagged as an unsuccess page shows no dialog and builds no
						// rows.
						if (FatcaList.IsUnsuccessPage != true)
						{
							await ErrorUtils.ShowErrorDialog(this, FatcaList);
							return;
						}
					}
					else
					{
						int iCustomerAns = 0;
						int iMoreAns = 0;
						
						for (int i = 0; i < FatcaList.Fatcas.Count; i++)
						{
							var model = new ESignatureFATCARadio(false)
							{
								Header = FatcaList.Fatcas[i].QuestionDesc,
								Info = FatcaList.Fatcas[i].Description,
								Selected = FatcaList.Fatcas[i].Answer == null ? FatcaList.Fatcas[i].Answer : FatcaList.Fatcas[i].Answer.Value,
								ID = FatcaList.Fatcas[i].QuestionID
							};
							model.Line = false;

							// Numbering is kept per stack: for types "1", "2", "1", the customer
							// stack gets "1." and "2." and the other stack gets "1.".
							if (FatcaList.Fatcas[i].QuestionType == "1")
							{
								model.Line = false;
								model.Header = (++iCustomerAns) + ". " + model.Header;
								StepListItem.Add(model);
								CustomerStatusList.Children.Add(model);
							}
							else
							{
								model.Header = (++iMoreAns) + ". " + model.Header;
								StepListItem.Add(model);
								MoreStatusList.Children.Add(model);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Helper.DebugError(this, ex);
				}
			});
		}
		
		/// <summary>
		/// Returns true only when the save reports no error. Error handling is queued on the main
		/// thread, so false returns before that handling runs.
		/// </summary>
		private async Task<bool> SaveFATCA()
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);

				var result = await PrinoMex.Current.Connection.IFinESigSaveFATCA(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
					IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, FatcaList);

				if (result.IsError())
				{
					if (result.IsUnsuccessPage == true)
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							try
							{
								FullWaitingSign.ShowWaitingSign(this);
								try
								{
									// The delete call depends on the flow. A failure there is only
									// logged, so the local data is still cleared and the unsuccess
									// page still opens.
									if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
									{
										await PrinoMex.Current.Connection.NewESignatureDeleteDraft(
											IFinModel.Instance.DraftId,
											IFinModel.Instance.LatestSavePoint);
									}
									else
									{
										await PrinoMex.Current.Connection.IFinDeleteDraft(IFinModel.Instance.DraftId,
											IFinModel.Instance.LatestSavePoint);
									}
									
									IFinSaveDraftModel.Instance.ClearESignatureData();
									IFinHelper.DeleteAllDraft();
								}
								catch (Exception err)
								{
									Helper.DebugError(this, err);
								}
								
								await NavigationUtils.
									PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, null), 1);

								FullWaitingSign.RemoveWaitingSign(this);
							}
							catch (Exception ex)
							{
								Helper.DebugError(this, ex);
							}	
							finally
							{
								FullWaitingSign.RemoveWaitingSign(this);
							}
						});
					}
					else
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							try
							{
								await IFinHelper.ShowErrorDisplayAlert(this, result, false);
							}
							catch (Exception ex)
							{
								Helper.DebugError(this, ex);
							}
						});
					}

					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				return false;
			}
			finally
			{
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		private void CheckEnableButton()
		{
			try
			{
				// A null FatcaList or Fatcas makes the comparison false, so a missing or empty
				// list leaves Next disabled.
				var bCheck = FatcaList?.Fatcas?.Count > 0 && !FatcaList.Fatcas.Exists(o => !o.Answer.HasValue);
				NextButton.IsEnabled = bCheck;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				NextButton.IsEnabled = false;
			}
		}
		
		
		private bool _loaded;
		protected override async void OnAppearing()
		{
			try
			{
				Title = "FATCA";
				
				IFinHelper.TagPostPageView(this, null);
				
				// Questions load once; later appearances only retag the page view and recheck the
				// button.
				if (!_loaded)
				{
					await SetLayoutInitial();
					_loaded = true;
				}
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
			finally
			{
				CheckEnableButton();
			}
		}

		private void NextButton_OnClicked(object sender, EventArgs e)
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					FullWaitingSign.ShowWaitingSign(this);
					IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag = true;
					
					bool flag = true;

					if (flag)
					{
						foreach (var item in StepListItem)
						{
							// A row with Selected true, or with ID -1, ends the chain before
							// anything is saved, and the page stays as it is.
							if (item.Selected == true || item.ID == -1)
							{
								flag = false;
								break;
							}
						}
					}

					if (flag)
					{
						flag = await SaveFATCA();
						// The answers are stored on the shared draft model whatever SaveFATCA
						// returned.
						IFinSaveDraftModel.Instance.FatcaListAnswer = FatcaList;
					}

					if (flag)
					{
						flag = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId,
							lastSavePoint, IFinSaveDraftModel.Instance);
					}

					if (flag)
					{
						await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureApplicationReviewPage());
					}
					
					FullWaitingSign.RemoveWaitingSign(this);
				}
				catch (Exception ex)
				{
					Helper.DebugError(this, ex);
				}
				finally
				{
					FullWaitingSign.RemoveWaitingSign(this);
				}
			});
		}
		
		private async void BackButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);
				
				var isProcess = true;
				// With fewer than two pages on the stack, this index throws; the catch logs it and
				// no navigation happens.
				if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]
					is ESignatureAccountInfoPage page)
				{
					isProcess = false;
					await NavigationUtils.PopPage(this);
				}
				
				if (isProcess)
				{
					isProcess = false;
					// If the previous page is not the account info page, a new one is pushed
					// instead of popping.
					await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureAccountInfoPage(), 0);
				}

				FullWaitingSign.RemoveWaitingSign(this);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
			finally
			{
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the hardware back press, so only BackButton_Clicked
			// navigates back.
			return true;
		}
	}
}
