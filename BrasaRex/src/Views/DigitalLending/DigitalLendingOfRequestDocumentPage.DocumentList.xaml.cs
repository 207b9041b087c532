/*
 * Loads the lookup data for a loan request and builds the list of documents the request needs.
 * load_data fetches the bank list and list of values for the current ApplyType, and refetches
 * accounts only when the cached list is unusable. On the first load it also sets up the receiving
 * bank, account pickers and pay-by defaults on the main thread. show_list_document fetches the
 * required documents once, merges them into Page0.RequestDocumentList by DocMapId and filters them
 * by work status. It then rebuilds ReqDocList and RequestDocumentMapIdList. Both methods share
 * state through RegisterDetailModel.Current.Page0 and finish by calling
 * UpdateListViewOfRequireDocument.
 */
#pragma warning disable CS1591

using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO.DigitalLending;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending
{
	public partial class DigitalLendingOfRequestDocumentPage : ContentPage
	{

		/// <summary>
		/// Row item for the required-document list view, pairing the document entity with its
		/// display title and a starting icon.
		/// </summary>
		public class DataList
		{
			public DGLRequireDocumentEntity Doc { get; set; }
			public string Title { get; set; }
			public ImageSource ImageShowInitial { get; set; } = ImageSource.FromResource("BrasaRex.Images.DigitalLending.utility_dropdown_right.png");
		}

		/// <summary>
		/// Exceptions from any awaited call are caught and shown in a dialog. The finally block
		/// clears IsFristLoad even after a failure, so the first-load setup is attempted at most
		/// once per page.
		/// </summary>
		async Task load_data()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					IsIndicatorRunning = true; 
				});
				FullWaitingSign.ShowWaitingSign(this);
				// اูป รายการธนาคาร
				RegisterDetailModel.Current.MyBankList = await PrinoMex.Current.Connection.ListBankPLoan(); // ค่าจะถูกเซ็ตที่นี่
				RegisterDetailModel.Current.ResponseDataLovList = await PrinoMex.Current.Connection.DigitalLending_ListOfValue((int)RegisterDetailModel.Current.ApplyType); // ค่าจะถูกเซ็ตที่นี่
				// The cached account list is reused unless it is null, reports an error or holds
				// no accounts.
				if (RegisterDetailModel.Current.MyAccountList == null || RegisterDetailModel.Current.MyAccountList.IsError() || RegisterDetailModel.Current.MyAccountList?.Account == null || RegisterDetailModel.Current.MyAccountList?.Account?.Count <= 0)
					RegisterDetailModel.Current.MyAccountList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(20); // ค่าจะถูกเซ็ตที่นี่
				if (IsFristLoad)
				{
					// เอาบัญชี ใส่รายการ MyAccountList ที่สามารถ นำมาโชว์ และเลือกได้ เช่น มี ประเภทบัญชี ตรงเงื่อนไข
					await LoadAccountList();
					// BeginInvokeOnMainThread only queues this block, so
					// UpdateListViewOfRequireDocument and the finally block below can run before
					// it completes.
					Device.BeginInvokeOnMainThread(async () =>
					{
						BankEntry.Text = Helper.PleaseSelectOption.NameDisplay;
						SelectedBank = RegisterDetailModel.Current.Page0.BankReceive;
						if (RegisterDetailModel.Current.MyBankList.IsError() || RegisterDetailModel.Current.MyBankList.Bank == null)
						{
							await ErrorUtils.ShowErrorDialog(App.Current.MainPage, RegisterDetailModel.Current.MyBankList);
						}
						else
						{
							BankListView.ItemsSource = RegisterDetailModel.Current.MyBankList.Bank;
							// resetUI is true only when no bank had been saved earlier. Only then
							// are the account choice and pay-by flags overwritten with defaults,
							// so a restored choice keeps its flags.
							var resetUI = SelectedBank == null;
							if (SelectedBank == null)
							{
								// With no saved choice, the default is the first bank that passes
								// IsFenlarexBankCode. It stays null if none matches, and the else
								// branch below then applies.
								SelectedBank = RegisterDetailModel.Current.MyBankList.Bank.FirstOrDefault(o => AccountUtils.IsFenlarexBankCode(o.BankCode));
								RegisterDetailModel.Current.Page0.BankReceive = SelectedBank;
							}
							// A receiving bank that passes IsFenlarexBankCode shows the own-account
							// picker and the repayment method, and defaults to deduction from an
							// account. Any other bank hides both and defaults to paying by self.
							if (RegisterDetailModel.Current.Page0.BankReceive != null && AccountUtils.IsFenlarexBankCode(RegisterDetailModel.Current.Page0.BankReceive.BankCode))
							{
								telnetroAccount.IsVisible = true; otherAccount.IsVisible = false;
								Lorbelormethod.IsVisible = true;
								if (resetUI)
								{
									RegisterDetailModel.Current.Page0.AccountReceiveNumberOption = null;
									RegisterDetailModel.Current.Page0.IsPayBySelf = false;
									RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount = true;
								}
							}
							else
							{
								telnetroAccount.IsVisible = false; otherAccount.IsVisible = true;
								Lorbelormethod.IsVisible = false;
								if (resetUI)
								{
									RegisterDetailModel.Current.Page0.AccountReceiveNumberOption = null;
									RegisterDetailModel.Current.Page0.IsPayBySelf = true;
									RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount = false;
								}
							}
							OnPropertyChanged("SelectedBank");
							BankEntry.Text = "";
						}
						SetUI_SelectWorkStatusOf();
						SetUI_SelectPayBy();
						// BindingContext is assigned after SelectedBank and the flags are set, so
						// bindings read the final values.
						BindingContext = this;
						IsIndicatorRunning = false; 
					});
				}
				UpdateListViewOfRequireDocument();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
			finally
			{
				IsFristLoad = false;
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}
		/// <summary>
		/// As an async void method it cannot be awaited by callers, so every failure is caught and
		/// shown inside it.
		/// </summary>
		private async void show_list_document()
		{
			try
			{
				// The server is queried only when no documents are cached. An error shows a dialog
				// and pops the page.
				if (ResponseDataRequireDocumentList?.Documents == null || ResponseDataRequireDocumentList.Documents.Count == 0)
				{
					var ret = await PrinoMex.Current.Connection.DigitalLending_ListDGLRequireDoc((int)RegisterDetailModel.Current.ApplyType);
					if (ret.IsError()) { await ErrorUtils.ShowErrorDialog(this, ret); await Services.NavigationUtils.PopPage(this); return; }
					else ResponseDataRequireDocumentList = ret;
				}
				RegisterDetailModel.Current.Page0.RequestDocumentList = RegisterDetailModel.Current.Page0.RequestDocumentList ?? new List<RequestDocumentModel>();
				if (ResponseDataRequireDocumentList?.Documents != null)
					foreach (var obj in ResponseDataRequireDocumentList.Documents)
					{
						// Only documents whose DocMapId is not already present are added. For
						// example, existing entries 1 and 2 plus a response of 1, 2 and 3 add only
						// 3, so returning to the page creates no duplicates.
						if (RegisterDetailModel.Current.Page0.RequestDocumentList.Count <= 0)
							RegisterDetailModel.Current.Page0.RequestDocumentList.Add(new RequestDocumentModel() { RequireDocument = obj });
						else if (!RegisterDetailModel.Current.Page0.RequestDocumentList.Exists(o => o.RequireDocument.DocMapId.Equals(obj.DocMapId)))
							RegisterDetailModel.Current.Page0.RequestDocumentList.Add(new RequestDocumentModel() { RequireDocument = obj });
					}
				DocumentsOfEmployee?.Clear();
				// A work status of false keeps the "Self Employed" documents. Any other value
				// keeps the "Employee" documents, with case ignored in both comparisons.
				DocumentsOfEmployee = RegisterDetailModel.Current.Page0.IsWorkStatusOfEmployee == false ? ResponseDataRequireDocumentList?.Documents.Where(o => o.ApplicantType.Equals("Self Employed", StringComparison.OrdinalIgnoreCase)).ToList()
					: ResponseDataRequireDocumentList?.Documents.Where(o => o.ApplicantType.Equals("Employee", StringComparison.OrdinalIgnoreCase)).ToList();
				if (RegisterDetailModel.Current.Page0.BankReceive != null && AccountUtils.IsFenlarexBankCode(RegisterDetailModel.Current.Page0.BankReceive.BankCode))
				{
					// PLOAN03 is dropped from the list when the receiving bank passes
					// IsFenlarexBankCode.
					DocumentsOfEmployee.RemoveAll(o => o.DocCode == "PLOAN03");
				}
				// Both lists are cleared and refilled in one loop, so item i of ReqDocList matches
				// item i of RequestDocumentMapIdList.
				ReqDocList?.Clear();
				RegisterDetailModel.Current.Page0.RequestDocumentMapIdList.Clear();
				foreach (var obj in DocumentsOfEmployee)
				{
					ReqDocList?.Add(new DataList { Title = obj.NameDisplay, Doc = obj });
					RegisterDetailModel.Current.Page0.RequestDocumentMapIdList.Add(obj.DocMapId.Value);
				}
				// The height allows one row more than the items. For example, 4 documents with a
				// RowHeight of 50 give 250.
				ReqDocListView.HeightRequest = (ReqDocList.Count + 1) * ReqDocListView.RowHeight;
				UpdateListViewOfRequireDocument();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}
	}
}
