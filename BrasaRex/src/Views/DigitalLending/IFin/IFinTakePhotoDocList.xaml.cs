/*
 * Drives the document-upload checklist page of the IFin application flow. It has two routes, read
 * from IFinSaveDraftModel.Instance.appRoute. On a new application, SetModel fetches the required
 * documents for the applicant's saved answers and merges them with the photos already in the
 * draft. On SubmitApp, SetModelOfRequestDocument builds rows from the documents requested on the
 * current application. Both fill ReqDocList, whose rows are looked up by DocCode in the shared
 * IFinDraftModel.Current.TakePhotoDocList; UpdateListViewOfRequireDocument then marks each row
 * done or pending and enables Next only when every row has images, and Next either saves the draft
 * and moves on or reports the documents and shows a result page.
 */
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Assets;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Settings;

namespace BrasaRex.Views.DigitalLending.IFin
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IFinTakePhotoDocList : ContentPage
	{
		/// <summary>
		/// Save point written to the draft when this page is completed; the back button records 6,
		/// one less than this.
		/// </summary>
		private const int lastSavePoint = 7;
		/// <summary>
		/// Embedded resource names for the row icon: the camera while a document has no images, the
		/// tick once it has at least one.
		/// </summary>
		private const string ImageInitial = "BrasaRex.Images.DigitalLending.cameraIcon.png";
		private const string ImageDone = "BrasaRex.Images.DigitalLending.utilityTick.png";
		private string _txtImageIntro;
		private bool _isNextButtonEnabled;
		private string _textTitle;
		private string _header;
		private string _subTitle;
		private string _buttonText;
		private bool _isButtonEnable;

	    /// <summary>
	    /// The next five fields are filled only on the SubmitApp route by
	    /// SetModelOfRequestDocument; on the other route _docList stays null, and
	    /// NextButton_Clicked checks it before reporting.
	    /// </summary>
	    private int? _appid;
	    private string _branchNo;
	    private string _docReqId;
	    private DocumentList _docList;
	    private DGLPLoanReasonList _reasonList;

		/// <summary>
		/// Each bindable property setter raises OnPropertyChanged with its own name, so XAML
		/// bindings on this page pick up the new value, since the page is its own BindingContext.
		/// </summary>
		public bool IsButonEnable
        {
            get => _isButtonEnable;
            set
            {
                _isButtonEnable = value;
                OnPropertyChanged("IsButonEnable");
            }
        }
        /// <summary>
        /// Latest server reply of required documents; it starts as an empty instance and is
        /// replaced by the blocking fetch in SetModel or SetModelOfRequestDocument.
        /// </summary>
        private DGLRequireDocumentList ResponseDataRequireDocumentList { get; set; } = new DGLRequireDocumentList();

        /// <summary>
        /// Rows shown in ReqDocListView, one DataList per document, matched to draft data through
        /// Doc.DocCode.
        /// </summary>
        public ObservableCollection<DataList> ReqDocList { get; set; } = new ObservableCollection<DataList>();

		public string TextTitle
		{
			get => _textTitle;
			set
			{
				_textTitle = value;
				OnPropertyChanged("TextTitle");
			}
		}
		public string Header
		{
			get => _header;
			set
			{
				_header = value;
				OnPropertyChanged("Header");
			}
		}
		public string SubTitle
		{
			get => _subTitle;
			set
			{
				_subTitle = value;
				OnPropertyChanged("SubTitle");
			}
		}
		public string ButtonText
		{
			get => _buttonText;
			set
			{
				_buttonText = value;
				OnPropertyChanged("ButtonText");
			}
		}
		public string TxtImageIntro
		{
			get => _txtImageIntro;
			set
			{
				_txtImageIntro = value;
				OnPropertyChanged("TxtImageIntro");
			}
		}
		public bool IsNextButtonEnabled
		{
			get => _isNextButtonEnabled;
			set
			{
				_isNextButtonEnabled = value;
				OnPropertyChanged("IsNextButtonEnabled");
			}
		}
	    /// <summary>
	    /// Days added to the decision date for the SubTitle deadline; 5 is kept unless the
	    /// REQUEST_DOC_DISPLAY_PERIOD lookup in SetTitle assigns another value.
	    /// </summary>
	    private int _expireDays = 5;
		/// <summary>
		/// Builds the page synchronously: the route picks which model method fills ReqDocList, both
		/// of which block on a network call, and SetTitle may block on a config lookup. Any
		/// exception is only logged, leaving the page with whatever was set before it.
		/// </summary>
		public IFinTakePhotoDocList(bool isShowProgressBar = true)
		{
			try
			{
				InitializeComponent();
				// The progress bar area is hidden entirely when the caller passes false.
				STStatusBar.IsVisible = isShowProgressBar;
				if (isShowProgressBar)
				{
					STStatusBar.Children.Add(new CustomStatusBar(4, IFinModel.Instance.StatusBarText, 2));
				}
				NavigationPage.SetHasNavigationBar(this, false);
			    if (IFinSaveDraftModel.Instance.appRoute == IFinRoute.SubmitApp)
			    {
			        SetModelOfRequestDocument();
			    }
			    else
			    {
			        SetModel();
			    }
				SetTitle();
				// Binding to the page itself makes the properties above the binding source for the
				// XAML.
				this.BindingContext = this;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Runs each time the page becomes visible, including on return from the photo pages pushed
		/// by row selection, so the refresh in Loading picks up images added or removed there
		/// through the shared draft model.
		/// </summary>
		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				PrinoMex.Current.PostPageView("iFinUploadDocument", "ApplyIFin");
				if (IFinSaveDraftModel.Instance.appRoute == IFinRoute.NewApp)
				{
					// The element posted differs by route, so new applications and added documents
					// are recorded under different names.
					PrinoMex.Current.PostElement("ApplyIFin", "iFinUploadDocument", "IFinApply");
				}
				else if (IFinSaveDraftModel.Instance.appRoute == IFinRoute.SubmitApp)
				{
					PrinoMex.Current.PostElement("ApplyIFin", "iFinUploadDocument", "IFinAddMore");
				}
				// Loading runs off the UI thread; it queues its UI work back onto the main thread
				// itself.
				Task.Run(Loading);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Returning true marks the hardware back press as handled, so it never pops this page;
		/// leaving goes through BackButton_Clicked, which saves the draft first.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return true;
		}

		/// <summary>
		/// Shows the waiting sign and queues a refresh of the row icons and Next state on the main
		/// thread; any exception is logged and shown in an error dialog.
		/// </summary>
		private async Task Loading()
		{
			try
			{

				FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateListViewOfRequireDocument();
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
		/// Fills the title, header and button text by route, and on SubmitApp a deadline subtitle
		/// that is only shown when the current application has a decision date. The deadline is
		/// that decision date plus _expireDays.
		/// </summary>
		private void SetTitle()
		{
			if (IFinSaveDraftModel.Instance.appRoute == IFinRoute.SubmitApp)
			{
			    LbHeader.IsVisible = true;
                TextTitle = IFinResources.ifin_request_document_title;
                Header = IFinResources.ifin_request_document_msg;
                ButtonText = IFinResources.ifin_request_document_btn;

			    if (RegisterStatusDetailModel.Current.ApplicationCurrent.DecisionDate != null)
			    {
			        Task.Run(async () =>
			        {
			            // Blocking wait on the config lookup so _expireDays is set before the
			            // deadline is computed below.
			            string getStringSetting = await IFinHelper.GetSysConfigValue("REQUEST_DOC_DISPLAY_PERIOD", false);
			            return _expireDays = Helper.ObjToInt(getStringSetting, 5);
			        }).Wait();

			        LbSubTitle.IsVisible = true;
			        try
			        {
			            // set date
			            DateTime replyDate = RegisterStatusDetailModel.Current.ApplicationCurrent.DecisionDate.Value.AddDays(_expireDays);
			            // th-TH uses the Thai Buddhist calendar by default, so the yyyy part is
			            // the Gregorian year plus 543, while dd, MM and the time match the
			            // Gregorian values. Example: with _expireDays 5, a decision at 09:30:00
			            // gives a deadline five days later shown as day number, month text from
			            // GetThaiMMM, Buddhist year and 09:30:00.
			            CultureInfo thaiLang = new CultureInfo("th-TH");
			            int addDay = Int32.Parse(replyDate.ToString("dd", thaiLang));
			            string addMonthThai = Int32.Parse(replyDate.ToString("MM", thaiLang)).GetThaiMMM();
			            int addYearThai = Int32.Parse(replyDate.ToString("yyyy", thaiLang));
						string timeFormat = "HH:mm:ss";
						string regularTime = replyDate.ToString(timeFormat, thaiLang);
			            SubTitle = $"{IFinResources.ifin_request_document_note_new} {addDay} {addMonthThai} {addYearThai} {regularTime}";
			        }
			        catch (Exception ex)
			        {
			            // If building the Thai date fails, the other message is used: its ${DAY}
			            // placeholder becomes the day count and the decision date itself is
			            // appended.
			            Helper.DebugError(this, ex);
			            SubTitle = IFinResources.ifin_request_document_note.Replace("${DAY}", Convert.ToString(_expireDays)) + " " + RegisterStatusDetailModel.Current.ApplicationCurrent.DecisionDate.Value.ToDateTimeStringFormat();
			        }
			    }
			}
			else
			{
				TextTitle = IFinResources.ifintakephotodoclist_headtitle;
				ButtonText = IFinResources.nextbutton;
			}
		}

		/// <summary>
		/// Merges the server's required documents for the draft's customer type, bank and office
		/// title with the photos already saved in the draft. The server order wins: each document
		/// becomes a fresh RequestDocumentModel that takes over the Images of the draft entry with
		/// the same DocCode, so photos survive a reload while documents the server dropped
		/// disappear.
		/// </summary>
		private void SetModel()
		{
			try
			{
				var applicationType = IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type;
				var getBank = IFinSaveDraftModel.Instance.saveAllPageDataModel.Get_Bank;
				var officeTitle = IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Title;
				// Blocking wait, because everything after this line needs the reply.
				Task.Run(async () => { return ResponseDataRequireDocumentList = await PrinoMex.Current.Connection.IFinRequestDocumentList(applicationType, getBank, officeTitle); }).Wait();

				List<RequestDocumentModel> requestDocumentListNew = new List<RequestDocumentModel>();
				requestDocumentListNew.Clear();
				if (ResponseDataRequireDocumentList.Documents.Count != 0)
				{
					foreach (var reqDoc in ResponseDataRequireDocumentList.Documents)
					{
						requestDocumentListNew.Add(new RequestDocumentModel { RequireDocument = reqDoc });
						// Inner scan of the old draft list; the new entry is always the last one
						// added, hence Count - 1. If the draft held the same DocCode twice, the
						// later entry's Images win. Example: server [A, B] and draft [B with 2
						// images] give [A with none, B with 2].
						for (int i = 0; i < IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count; i++)
						{
							if (reqDoc.DocCode == IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList[i].RequireDocument.DocCode)
							{
								var count = requestDocumentListNew.Count - 1;
								requestDocumentListNew[count].Images = IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList[i].Images;
							}
						}
					}
					// Only replaced when the server returned documents; with an empty reply the
					// old draft list is left for the branches below.
					IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList = requestDocumentListNew;
				}
				// Fills an empty draft list straight from the reply.
				if (IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count == 0)
				{
					foreach (var reqDoc in ResponseDataRequireDocumentList.Documents)
					{
						IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(new RequestDocumentModel { RequireDocument = reqDoc });
					}
				}
				else if (ResponseDataRequireDocumentList.Documents.Count > IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count)
				{
					foreach (var obj in ResponseDataRequireDocumentList.Documents)
					{
						if (!IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Exists(o => o.RequireDocument.DocCode.Equals(obj.DocCode)))
						{
							IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(new RequestDocumentModel { RequireDocument = obj });
						}
					}
				}
				else if (ResponseDataRequireDocumentList.Documents.Count < IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Count)
				{
					IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.RemoveAll(o => !ResponseDataRequireDocumentList.Documents.Exists(obj => obj.DocCode == o.RequireDocument.DocCode));
				}
				// Rows are rebuilt from the draft list in its order; entries without a
				// RequireDocument get no row.
				ReqDocList?.Clear();
				foreach (var reqDoc in IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList)
				{
					if (reqDoc.RequireDocument != null)
					{
						var dataList = new DataList
						{
							Title = reqDoc.RequireDocument.NameTh,
							Doc = reqDoc.RequireDocument
						};
						ReqDocList?.Add(dataList);
					}
				}

				// The requested height is one row more than the row count: for example, 3 rows at
				// a RowHeight of 60 request 240.
				ReqDocListView.HeightRequest = (ReqDocList.Count + 1) * ReqDocListView.RowHeight;
				UpdateListViewOfRequireDocument();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}
        /// <summary>
        /// SubmitApp route: builds rows from the documents requested on
        /// RegisterStatusDetailModel.Current.ApplicationCurrent. A non-numeric DGLAppId makes
        /// int.Parse throw, which is logged and skips everything after it, leaving ReqDocList as it
        /// was.
        /// </summary>
        private void SetModelOfRequestDocument()
        {
            try
            {
	            if (RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList != null)
	            {
		            _docList = RegisterStatusDetailModel.Current.ApplicationCurrent.DocumentList;
	            }

	            if (RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList != null)
	            {
		            _reasonList = RegisterStatusDetailModel.Current.ApplicationCurrent.DGLPLoanReasonList;
	            }

	            if (!string.IsNullOrEmpty(RegisterStatusDetailModel.Current.ApplicationCurrent.DGLAppId))
	            {
		            _appid = int.Parse(RegisterStatusDetailModel.Current.ApplicationCurrent.DGLAppId);
	            }

	            _branchNo = RegisterStatusDetailModel.Current.ApplicationCurrent.BranchNo;
	            _docReqId = RegisterStatusDetailModel.Current.ApplicationCurrent.SMFDocReqId;
                ReqDocList?.Clear();
	            // Without a requested list, ReqDocList stays empty, so no rows show and Next stays
	            // disabled.
	            if (_docList != null && _docList.Document != null)
	            {
                    // The catalog is fetched with null, 0 and null arguments so that requested
                    // codes can be matched to full document entries.
                    Task.Run(async () => { return ResponseDataRequireDocumentList = await PrinoMex.Current.Connection.IFinRequestDocumentList(null, 0, null); }).Wait();
                    // The draft list is replaced by catalog entries without images, so photos from
                    // the draft are not carried over on this route.
                    IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList?.Clear();
                    
	                foreach (var reqDoc in ResponseDataRequireDocumentList?.Documents)
                    {
                        IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(new RequestDocumentModel { RequireDocument = reqDoc });
                    }

                    // Rows follow the order of the requested list. A code found in the catalog
                    // (case-insensitive) uses the catalog entity and its Thai name; otherwise an
                    // entity is built from the request's own fields, and its description becomes
                    // TitleDetail, the only place on this page that sets it.
                    foreach (var docObj in _docList.Document)
                    {
                        var doc = ResponseDataRequireDocumentList?.Documents?.FirstOrDefault(o => o.DocCode.Equals(docObj.DocCode, StringComparison.OrdinalIgnoreCase));
                        if (doc != null)
	                    {
		                    var dataList = new DataList
		                    {
			                    Title = doc.NameTh,
			                    Doc = doc
		                    };
		                    ReqDocList?.Add(dataList);
	                    }
	                    else
	                    {
		                    var dataList = new DataList
		                    {
			                    Title = docObj.DisplayNameDisplay,
                                TitleDetail = docObj.DescriptionDisplay,
			                    Doc = new DGLRequireDocumentEntity()
			                    {
				                    ReqDocType = docObj.DocTypeID,
				                    DocCode = docObj.DocCode,
				                    NameTh = docObj.DisplayNameTH,
				                    NameEn = docObj.DisplayNameEN,
				                    MaxNo = docObj.maxNo
			                    },
                            };
		                    ReqDocList?.Add(dataList);
	                    }
                    }
                }
				// Same sizing rule as in SetModel.
				ReqDocListView.HeightRequest = (ReqDocList.Count + 1) * ReqDocListView.RowHeight;
				UpdateListViewOfRequireDocument();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Recomputes row icons and the Next state on the main thread. For each row it first prunes
		/// images that have no ImageUrl and whose local file no longer exists, so a document only
		/// counts as done while an uploaded or still-present local image remains.
		/// </summary>
		private void UpdateListViewOfRequireDocument()
        {
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					IsNextButtonEnabled = false;
					var imageCount = 0;
				    foreach (var reqDoc in ReqDocList)
					{
						var obj = GetRequestDocumentModelByDocCode(reqDoc.Doc.DocCode);
						if (obj != null)
                        {
                            if (obj.Images != null)
                            {
                                // ToArray iterates a copy, so removing from obj.Images inside the
                                // loop doesn't break the enumeration.
                                foreach (var image in obj.Images.ToArray())
                                {
                                    if (string.IsNullOrEmpty(image.ImageUrl) && !DependencyService.Get<IFileService>().HasFile(image.Filename))
                                    {
                                        obj.Images.Remove(image);
                                    }
                                }
                            }
                        }
						// A missing entry, a null Images list or an empty list shows the camera
						// icon.
						if (obj == null || obj.Images == null || obj.Images.Count <= 0)
						{
							reqDoc.ImageShowInitial = ImageSource.FromResource(ImageInitial);
						}
						else
						{
							reqDoc.ImageShowInitial = ImageSource.FromResource(ImageDone);
							imageCount++;
						}
					}
				    // The test-device flag enables Next regardless of images.
				    if (Helper.IsFixTestMyDeviceGUID)
				    {
				        IsNextButtonEnabled = true;
				    }
				    else
				    {
                        // Next needs a non-empty list in which every row has an image: for
                        // example, 3 rows with 2 done keep it disabled, and 0 rows keep it
                        // disabled too.
                        IsNextButtonEnabled = imageCount >= ReqDocList.Count && ReqDocList.Count > 0;
                    }
					// DataList raises no change notifications, so the source is reset to null and
					// back to make the ListView redraw the new icons.
					ReqDocListView.ItemsSource = null;
					ReqDocListView.ItemsSource = ReqDocList;
					// Clearing the selection lets the same row fire ItemSelected again on the next
					// tap.
					ReqDocListView.SelectedItem = null;
				});
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
        }

        /// <summary>
        /// Opens the photo flow for the tapped row's draft model: the image list when it already
        /// has images, otherwise the intro page with an empty RequestDocumentModelOfImages. A row
        /// with no DocCode, or whose DocCode has no draft entry, does nothing.
        /// </summary>
        private async void ReqDocList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				if (e.SelectedItem is DataList item && item.Doc?.DocCode != null)
                {
					var obj = GetRequestDocumentModelByDocCode(item.Doc.DocCode);
					if (obj != null)
					{
						FullWaitingSign.ShowWaitingSign(this);
						Device.BeginInvokeOnMainThread(async () =>
						{
							if (obj.Images != null && obj.Images.Count > 0)
							{
								var page = new IFinTakePhotoImageList(obj);
								await NavigationUtils.PushPageWithoutTabBar(this, page);
								FullWaitingSign.RemoveWaitingSign(this);
							}
							else
							{
								var page = new IFinTakePhotoIntro(obj, new RequestDocumentModelOfImages());
								await NavigationUtils.PushPageWithoutTabBar(this, page);
								FullWaitingSign.RemoveWaitingSign(this);
							}
						});
						// Reset straight away, before the queued navigation runs, so the row
						// doesn't stay highlighted and can be tapped again.
						ReqDocListView.SelectedItem = null;
					}
				}
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}
        /// <summary>
        /// On a new application it records save point 7 on the server and then locally before
        /// moving to confirmation; on SubmitApp it reports the requested documents and shows an
        /// outcome page. Every exit, including the early returns, passes through the finally blocks
        /// that remove the waiting sign.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinUploadDocumentDone", "Y");
                FullWaitingSign.ShowWaitingSign(this);
                if (IFinSaveDraftModel.Instance.appRoute == IFinRoute.NewApp)
                {
                    // save page done
                    IFinDraftModel.Current.LatestSavePoint = lastSavePoint;
                    // The draft is stamped with the current time and with the draft id held by
                    // IFinModel.Instance before being sent.
                    IFinDraftModel.Current.SaveDateTime = DateTime.Now;

                    IFinDraftModel.Current.DraftId = IFinModel.Instance.DraftId;

                    // The server save comes first; the local save and navigation only follow a
                    // reply without error.
                    ResultEntity response = await PrinoMex.Current.Connection.IFinSaveDraftData(IFinDraftModel.Current.DraftId, IFinDraftModel.Current.LatestSavePoint, null, null, null, null);
                    try
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!response.IsError())
                            {
                                // Stores the draft locally at save point 7 only after the server
                                // accepted it.
                                IFinHelper.SaveDraftData(lastSavePoint);
                                await NavigationUtils.PushPageWithoutTabBar(this, new IFinConfirmInformation());
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, response);
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        });
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                else if (IFinSaveDraftModel.Instance.appRoute == IFinRoute.SubmitApp)
                {
					try
	                {
		                // The three checks below each show an alert and return before any server
		                // call; those returns still run both finally blocks.
		                if (_docList == null)
		                {
			                await DisplayAlert("", DigitalLendingResources.status_errer_message_can_not_update_status + " document list " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
			                return;
		                }

		                if (_docList.Document == null)
		                {
			                await DisplayAlert("", DigitalLendingResources.status_errer_message_can_not_update_status + " document list " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
			                return;
		                }

		                if (RegisterStatusDetailModel.Current.ApplicationCurrent.SMFRefID == null)
		                {
			                await DisplayAlert("", DigitalLendingResources.status_errer_message_can_not_update_status + " smf ref id " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
			                return;
		                }
		                
		                var response = await PrinoMex.Current.Connection.IFinUpdateDocumentStatus(RegisterStatusDetailModel.Current.ApplicationCurrent.SMFRefID.GetValueOrDefault(""));
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Outcome mapping: an error flagged IsUnsuccessPage true opens the
                            // Unsuccess page and returns; any other error, including
                            // IsUnsuccessPage false or unset, opens RedError; no error opens
                            // ReSubmitSuccess.
                            if (response.IsError())
                            {
                                if (response.IsUnsuccessPage.HasValue)
                                {
                                    if (response.IsUnsuccessPage.Value)
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess, response.ErrorMessage, useMode: false));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        return;
                                    }
                                }
                            }
                            
			                if (response.IsError())
			                {
				                await NavigationUtils.PushPageWithoutTabBar(this, new IFinSuccessPage(IFinSuccessPage.Mode.RedError, response.ErrorMessage, useMode: false));
				                FullWaitingSign.RemoveWaitingSign(this);
			                }
			                else
							{
								await NavigationUtils.PushPageWithoutTabBar(this, new IFinSuccessPage(IFinSuccessPage.Mode.ReSubmitSuccess, null, useMode: true));
								FullWaitingSign.RemoveWaitingSign(this);
							}
		                });
	                }
	                catch (Exception ex)
	                {
		                Helper.DebugError(this, ex);
		                FullWaitingSign.RemoveWaitingSign(this);
	                }
	                finally
	                {
		                FullWaitingSign.RemoveWaitingSign(this);
	                }

                }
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
		/// Saves the draft at the previous save point, 6, before leaving; the pop is in finally, so
		/// the page closes even when saving throws, after the error dialog.
		/// </summary>
		private async void BackButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				IFinDraftModel.Current.LatestSavePoint = 6;
				IFinHelper.SaveDraftData(lastSavePoint - 1);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
			finally
			{
				await NavigationUtils.PopPage(this);
			}
		}
		/// <summary>
		/// Case-insensitive lookup of the first draft entry with the given DocCode; returns null
		/// when none matches.
		/// </summary>
		private RequestDocumentModel GetRequestDocumentModelByDocCode(string docCode)
        {
	        return IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.FirstOrDefault(o => o.RequireDocument.DocCode.Equals(docCode, StringComparison.OrdinalIgnoreCase));
        }

		/// <summary>
		/// Writes the whole IFinSaveDraftModel.Instance, with this page's document list copied in,
		/// to the local draft table along with a checksum of the serialized text. When rows for the
		/// draft id already exist, the last one's ID is set on the record so the save targets that
		/// row.
		/// </summary>
		private void SaveDraftData()
		{

			IFinSaveDraftModel.Instance.IFinDetailsModel.TakePhotoDocList = IFinDraftModel.Current.TakePhotoDocList;
			var serializeData = IFinHelper.IFinSerialize(IFinSaveDraftModel.Instance);
			var getCode = IFinHelper.IFinCalculateChecksum(serializeData);
			var saveData = new IFinModel.IFinDraftDatabase
			{
				DraftID = IFinModel.Instance.DraftId,
				SaveData = serializeData,
				SaveDraftDate = DateTime.Now,
				LastSavePoint = lastSavePoint,
				Code = getCode,
			};
			var connection = new IFinDataAccess();
			var checkSaveData = connection.ConnectDBGetItems().Where(i => i.DraftID == IFinModel.Instance.DraftId).Select(i => i.ID).ToList();
			if (checkSaveData.Count() == 0)
			{
				connection.ConnectDBSaveItem(saveData);
			}
			else
			{
				saveData.ID = checkSaveData.LastOrDefault();
				connection.ConnectDBSaveItem(saveData);
			}
		}
		/// <summary>
		/// Posts the element with the raw docCode in every case, then each true flag posts one page
		/// view or event under a label chosen from the code. Several codes share a label, and
		/// unlisted codes use the code itself. Example: docCode PLNECDG001D0008 with isRetake true
		/// posts the event UploadPassBookRetake. Exceptions are only logged.
		/// </summary>
		public static void PostAnalyticsTag(string docCode, bool isPage = false, bool isClickUpload = false, bool isClickImage = false, bool isRetake = false, bool isRetakeFromList = false, bool isAddMore = false, bool isSave = false, bool isDelete = false, bool isDone = false)
		{
			try
			{
				PrinoMex.Current.PostElement("ApplyIFin", "iFinUploadDocument", docCode);
				switch (docCode)
				{
                    case "PLNECDG001D0002":
						var ctizenid = "CitizenId";
						if (isPage) PrinoMex.Current.PostPageView("iFinTakePhotoOf" + ctizenid, "ApplyIFin");
						if (isClickUpload) PrinoMex.Current.PostEvent("ApplyIFin", "ClickUpload" + ctizenid, "Y");
						if (isClickImage) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + ctizenid + "ClickImage", "Y");
						if (isRetake) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + ctizenid + "Retake", "Y");
						if (isRetakeFromList) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + ctizenid + "RetakeFromList", "Y");
						if (isAddMore) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + ctizenid + "AddMore", "Y");
						if (isSave) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + ctizenid + "Save", "Y");
						if (isDelete) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + ctizenid + "Delete", "Y");
						if (isDone) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + ctizenid + "Done", "Y");
						break;
					case "PLNECDG001D0006":
						var salarySlip = "SalarySlip";
						if (isPage) PrinoMex.Current.PostPageView("iFinTakePhotoOf" + salarySlip, "ApplyIFin");
						if (isClickUpload) PrinoMex.Current.PostEvent("ApplyIFin", "ClickUpload" + salarySlip, "Y");
						if (isClickImage) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + salarySlip + "ClickImage", "Y");
						if (isRetake) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + salarySlip + "Retake", "Y");
						if (isRetakeFromList) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + salarySlip + "RetakeFromList", "Y");
						if (isAddMore) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + salarySlip + "AddMore", "Y");
						if (isSave) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + salarySlip + "Save", "Y");
						if (isDelete) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + salarySlip + "Delete", "Y");
						if (isDone) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + salarySlip + "Done", "Y");
						break;
					case "PLNECDG001D0006_1":
						var Pp30 = "SalarySlip";
						if (isPage) PrinoMex.Current.PostPageView("iFinTakePhotoOf" + Pp30, "ApplyIFin");
						if (isClickUpload) PrinoMex.Current.PostEvent("ApplyIFin", "ClickUpload" + Pp30, "Y");
						if (isClickImage) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp30 + "ClickImage", "Y");
						if (isRetake) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp30 + "Retake", "Y");
						if (isRetakeFromList) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp30 + "RetakeFromList", "Y");
						if (isAddMore) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp30 + "AddMore", "Y");
						if (isSave) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp30 + "Save", "Y");
						if (isDelete) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp30 + "Delete", "Y");
						if (isDone) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp30 + "Done", "Y");
						break;
					case "PLNECDG001D0008":
						var passBook = "PassBook";
						if (isPage) PrinoMex.Current.PostPageView("iFinTakePhotoOf" + passBook, "ApplyIFin");
						if (isClickUpload) PrinoMex.Current.PostEvent("ApplyIFin", "ClickUpload" + passBook, "Y");
						if (isClickImage) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + passBook + "ClickImage", "Y");
						if (isRetake) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + passBook + "Retake", "Y");
						if (isRetakeFromList) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + passBook + "RetakeFromList", "Y");
						if (isAddMore) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + passBook + "AddMore", "Y");
						if (isSave) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + passBook + "Save", "Y");
						if (isDelete) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + passBook + "Delete", "Y");
						if (isDone) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + passBook + "Done", "Y");
						break;
					case "PLNECDG001D0009":
					case "PLNECDG001D0009_1":
						var priorbankStatements = "PreviousBankStatements";
						if (isPage) PrinoMex.Current.PostPageView("iFinTakePhotoOf" + priorbankStatements, "ApplyIFin");
						if (isClickUpload) PrinoMex.Current.PostEvent("ApplyIFin", "ClickUpload" + priorbankStatements, "Y");
						if (isClickImage) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + priorbankStatements + "ClickImage", "Y");
						if (isRetake) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + priorbankStatements + "Retake", "Y");
						if (isRetakeFromList) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + priorbankStatements + "RetakeFromList", "Y");
						if (isAddMore) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + priorbankStatements + "AddMore", "Y");
						if (isSave) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + priorbankStatements + "Save", "Y");
						if (isDelete) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + priorbankStatements + "Delete", "Y");
						if (isDone) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + priorbankStatements + "Done", "Y");
						break;
					case "PLNECDG001D0012":
					case "PLNECDG001D0013":
						var commercial = "CommercialRegistration";
						if (isPage) PrinoMex.Current.PostPageView("iFinTakePhotoOf" + commercial, "ApplyIFin");
						if (isClickUpload) PrinoMex.Current.PostEvent("ApplyIFin", "ClickUpload" + commercial, "Y");
						if (isClickImage) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + commercial + "ClickImage", "Y");
						if (isRetake) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + commercial + "Retake", "Y");
						if (isRetakeFromList) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + commercial + "RetakeFromList", "Y");
						if (isAddMore) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + commercial + "AddMore", "Y");
						if (isSave) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + commercial + "Save", "Y");
						if (isDelete) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + commercial + "Delete", "Y");
						if (isDone) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + commercial + "Done", "Y");
						break;
					case "PLNECDG001D0014":
						var Boj5 = "Boj5";
						if (isPage) PrinoMex.Current.PostPageView("iFinTakePhotoOf" + Boj5, "ApplyIFin");
						if (isClickUpload) PrinoMex.Current.PostEvent("ApplyIFin", "ClickUpload" + Boj5, "Y");
						if (isClickImage) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Boj5 + "ClickImage", "Y");
						if (isRetake) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Boj5 + "Retake", "Y");
						if (isRetakeFromList) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Boj5 + "RetakeFromList", "Y");
						if (isAddMore) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Boj5 + "AddMore", "Y");
						if (isSave) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Boj5 + "Save", "Y");
						if (isDelete) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Boj5 + "Delete", "Y");
						if (isDone) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Boj5 + "Done", "Y");
						break;
					case "PLNECDG001D0015":
					case "PLNECDG001D0015_1":
						var Pp302 = "Pp30";
						if (isPage) PrinoMex.Current.PostPageView("iFinTakePhotoOf" + Pp302, "ApplyIFin");
						if (isClickUpload) PrinoMex.Current.PostEvent("ApplyIFin", "ClickUpload" + Pp302, "Y");
						if (isClickImage) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp302 + "ClickImage", "Y");
						if (isRetake) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp302 + "Retake", "Y");
						if (isRetakeFromList) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp302 + "RetakeFromList", "Y");
						if (isAddMore) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp302 + "AddMore", "Y");
						if (isSave) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp302 + "Save", "Y");
						if (isDelete) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp302 + "Delete", "Y");
						if (isDone) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + Pp302 + "Done", "Y");
						break;
					// Unlisted codes fall here and put docCode itself into the page and event
					// names.
					default:
						var defaultName = docCode;
						if (isPage) PrinoMex.Current.PostPageView("iFinTakePhotoOf" + defaultName, "ApplyIFin");
						if (isClickUpload) PrinoMex.Current.PostEvent("ApplyIFin", "ClickUpload" + defaultName, "Y");
						if (isClickImage) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + defaultName + "ClickImage", "Y");
						if (isRetake) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + defaultName + "Retake", "Y");
						if (isRetakeFromList) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + defaultName + "RetakeFromList", "Y");
						if (isAddMore) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + defaultName + "AddMore", "Y");
						if (isSave) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + defaultName + "Save", "Y");
						if (isDelete) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + defaultName + "Delete", "Y");
						if (isDone) PrinoMex.Current.PostEvent("ApplyIFin", "Upload" + defaultName + "Done", "Y");
						break;
				}
			}
			catch (Exception ex)
			{
				// No page is passed because the method is static.
				Helper.DebugError(null, ex);
			}
		}
        /// <summary>
        /// Row model for ReqDocListView; its values are read when the ListView binds, which is why
        /// UpdateListViewOfRequireDocument resets ItemsSource after changing them.
        /// </summary>
        public class DataList
        {
	        public DGLRequireDocumentEntity Doc { get; set; }
            public string Title { get; set; }
            public string TitleDetail { get; set; }
            /// <summary>
            /// New rows start with the camera icon until UpdateListViewOfRequireDocument sets the
            /// real state.
            /// </summary>
            public ImageSource ImageShowInitial { get; set; } = ImageSource.FromResource(ImageInitial);
            /// <summary>
            /// True only when TitleDetail has non-whitespace text, which on this page happens only
            /// for requested documents missing from the catalog.
            /// </summary>
            public bool ShowTitleDetial => TitleDetail != null && !string.IsNullOrWhiteSpace(TitleDetail);
            /// <summary>
            /// Without detail text the title gets 18 above and below and the icon no vertical
            /// margin; with detail text the title keeps only the 18 above and the icon also gets 18
            /// above.
            /// </summary>
            public Thickness TitleMargin => ShowTitleDetial ? new Thickness(20, 18, 0, 0) : new Thickness(20, 18, 0, 18);
            public Thickness IconMargin => ShowTitleDetial ? new Thickness(0, 18, 20, 0) :  new Thickness(0, 0, 20, 0);
        }
	}
}
