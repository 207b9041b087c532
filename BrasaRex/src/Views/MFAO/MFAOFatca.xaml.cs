/*
 * Shows the FATCA questionnaire as one step of a multi-page flow, fetching the questions from the
 * connection in the background and adding one QuestionRow per question to two on-screen sections.
 * The first three questions go to section 1 and the rest to section 2. CheckPass reads every row,
 * rebuilds the 0/1 answer list in that same order and sets FatcaPass. On agree, the answers are
 * copied into MFAOInfo and saved with KeepInfoToTemp. The page then goes on to MFAOSelectAccount
 * with the same data, or shows an error page or alert.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MFAOFatca : ContentPage
    {
		private bool _fatcaPass;
		/// <summary>
		/// Passed unchanged to KeepInfoToTemp on every agree.
		/// </summary>
		private int TransesstionID = 11;
		public bool FatcaPass
		{
			get { return _fatcaPass; }
			set
			{
				_fatcaPass = value;
				OnPropertyChanged("FatcaPass");
			}
		}
		/// <summary>
		/// Holds one entry per question in row order, where 0 means the row passes and 1 means it
		/// does not.
		/// </summary>
		private List<int> fatcaAnswerList = new List<int>();
		QuestionFATCAList FatcaQuestion;
		public MFAOInfoEntity MFAOInfo;
		private bool IsFirstLoad { get; set; } = true;
		public MasterDataList LOVData = new MasterDataList();
		public MFAOFullAddress FullAddress = new MFAOFullAddress();
		public AccountList AccountList;

        public MFAOFatca(MFAOInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            if(PrinoMex.Current.Mode == "sim")
            {
                FullAddress = new MFAOFullAddress() {
                    FullAddressCurrent = "123 Example Road, Example District, Example City 00000",
                    FullAddressBenefits = "123 Example Road, Example District, Example City 00000",
                    FullAddressInIDCard = "123 Example Road, Example District, Example City 00000",
                    FullAddressWorking = "123 Example Road, Example District, Example City 00000",
                    FullAddressOther = "123 Example Road, Example District, Example City 00000"
                };
            }
            // Starts as true before any row has been checked, which matches the all-zero answer
            // list filled in during loading.
            FatcaPass = true;

            InitializeComponent ();
			BindingContext = this;
			NavigationPage.SetHasNavigationBar(this, false);
			this.MFAOInfo = MFAOInfo;
			this.FullAddress = FullAddress;
			this.LOVData = LOVData;
			this.AccountList = AccountList;
		}

		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				PrinoMex.Current.PostPageView("ApplyMfFatca", "ApplyMf");
				// OnAppearing runs again when a pushed page such as the error page is popped back.
				// The flag keeps question rows from being added a second time.
				if (IsFirstLoad)
				{
					Task.Run(Loading);
				}
			}
			catch (Exception)
			{
			}
		}
		async Task Loading()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					MainLoadForm();
					IsFirstLoad = false;
					BindingContext = this;
				});
			}
			catch (Exception e)
			{
				await ErrorUtils.ShowErrorDialog(this, e);
			}
		}
		private void MainLoadForm()
		{
			try
			{
				// Exceptions thrown inside this task are handled by its own catch; the catch
				// below only covers starting the task.
				Task.Run(async () =>
				{
					try
					{
					FullWaitingSign.ShowWaitingSign(this);
					FatcaQuestion = await PrinoMex.Current.Connection.GetFatcaQuestion();
					Device.BeginInvokeOnMainThread(() =>
					{
						// The first three questions fill section 1 and the remaining ones fill
						// section 2. For example, nine questions give three rows and six rows, and
						// this order is what CheckPass and KeepInfoToEntity depend on.
						FatcaAssessmentSection1.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Fatca, FatcaQuestion.QuestionsFATCA[0]));
						FatcaAssessmentSection1.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Fatca, FatcaQuestion.QuestionsFATCA[1]));
						FatcaAssessmentSection1.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Fatca, FatcaQuestion.QuestionsFATCA[2]));
						for (int i = 3; i < FatcaQuestion.QuestionsFATCA.Count; i++)
						{
							FatcaAssessmentSection2.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Fatca, FatcaQuestion.QuestionsFATCA[i]));
						}
					});
					// Fills the list with zeros so the answer fields have values even if CheckPass
					// never runs.
					for (int i = 0; i < FatcaQuestion.QuestionsFATCA.Count; i++)
					{
						fatcaAnswerList.Add(0);
					}
					FullWaitingSign.RemoveWaitingSign(this);
					}
					catch (Exception)
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							FullWaitingSign.RemoveWaitingSign(this);
							await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
						});
					}
				});
			}
			catch
			{
				FullWaitingSign.RemoveWaitingSign(this);
				DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
			}
		}

		private void AgreeButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfFatcaNext", "Y");
				// Stops repeated taps while the save runs. The button is enabled again after the
				// result is handled, whichever branch was taken.
				AgreeButton.IsEnabled = false;
				// Runs on the calling thread before the background save, so MFAOInfo already holds
				// the answers when it is sent.
				KeepInfoToEntity();
				Task.Run(async () =>
				{
					FullWaitingSign.ShowWaitingSign(this);
					var transestionResult = await PrinoMex.Current.Connection.KeepInfoToTemp(TransesstionID, MFAOInfo);
					FullWaitingSign.RemoveWaitingSign(this);
					if (transestionResult.Result)
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							// Pushes the next page and then removes this one, so going back from
							// account selection skips the FATCA page.
							await NavigationUtils.PushPageWithoutTabBar(this, new MFAOSelectAccount(MFAOInfo, LOVData, FullAddress, AccountList));
							FullWaitingSign.RemoveWaitingSign(this);
							Navigation.RemovePage(this);
						});
					}
					else
					{
						// When the result asks for an unsuccessful page, the server's message is
						// shown there. Any other failure gets the generic session-state alert.
						if (transestionResult.IsUnsuccessPage == true)
						{
							Device.BeginInvokeOnMainThread(async () =>
							{
								await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(transestionResult.ErrorMessage));
							});
						}
						else
						{
							Device.BeginInvokeOnMainThread(async () =>
							{
								await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
							});
						}
					}
					Device.BeginInvokeOnMainThread(() =>
					{
						FullWaitingSign.RemoveWaitingSign(this);
						AgreeButton.IsEnabled = true;
					});

				});
			}
			catch (Exception)
			{
				AgreeButton.IsEnabled = true;
			}
		}

		private void DisagreeButton_Clicked(object sender, EventArgs e)
		{
			PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfFatcaBack", "Y");
			NavigationUtils.PopPage(this);
		}

		public void CheckPass()
		{
			try
			{
				// Starts a new list so repeated calls replace the earlier answers instead of
				// adding to them.
				this.fatcaAnswerList = new List<int>();
				var Pass = 0;
				for (int i = 0; i < FatcaAssessmentSection1.Children.Count; i++)
				{
					if (((QuestionRow)FatcaAssessmentSection1.Children[i]).IsFatcaPass)
					{
						Pass++;
						fatcaAnswerList.Add(0);
					}
					else
					{
						fatcaAnswerList.Add(1);
					}
				}
				for (int i = 0; i < FatcaAssessmentSection2.Children.Count; i++)
				{
					if (((QuestionRow)FatcaAssessmentSection2.Children[i]).IsFatcaPass)
					{
						Pass++;
						fatcaAnswerList.Add(0);
					}
					else
					{
						fatcaAnswerList.Add(1);
					}
				}
				// FatcaPass is true only when every row in both sections passes. For example, 8 of
				// 9 passing gives false.
				if (Pass == (FatcaAssessmentSection1.Children.Count + FatcaAssessmentSection2.Children.Count))
				{
					FatcaPass = true;
				}
				else
				{
					FatcaPass = false;
				}
			}
			catch (Exception)
			{
			}
		}

		private void BackButton_Clicked(object sender, EventArgs e)
		{
			NavigationUtils.PopPage(this);
		}

		/// <summary>
		/// Indices 0–2 map to the A answers from section 1 and indices 3–8 map to B1–B6 from
		/// section 2. If the list holds fewer than nine entries, indexing throws and the empty
		/// catch leaves the fields after that point as they were.
		/// </summary>
		private void KeepInfoToEntity()
		{
			try
			{
				MFAOInfo.FatcaAnsA1 = fatcaAnswerList[0];
				MFAOInfo.FatcaAnsA2 = fatcaAnswerList[1];
				MFAOInfo.FatcaAnsA3 = fatcaAnswerList[2];
				MFAOInfo.FatcaAnsB1 = fatcaAnswerList[3];
				MFAOInfo.FatcaAnsB2 = fatcaAnswerList[4];
				MFAOInfo.FatcaAnsB3 = fatcaAnswerList[5];
				MFAOInfo.FatcaAnsB4 = fatcaAnswerList[6];
				MFAOInfo.FatcaAnsB5 = fatcaAnswerList[7];
				MFAOInfo.FatcaAnsB6 = fatcaAnswerList[8];
			}
			catch (Exception)
			{
			}
		}
    }
}
