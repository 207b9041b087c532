/*
 * Shows the photos captured for one required document of a draft application and lets the user
 * add, retake, delete or view them, then move on. Data comes from the RequestDocumentModel passed
 * in: its Images are filtered and wrapped as DataModel rows in PhotoList, which is bound to
 * photoListView. The shared draft in Car4CashDraftModel.Current is the source of truth that the
 * max-count check, Delete and OnSave read again by DocCode. Add and Edit set ImageModel and
 * _retake, and TakePhoto gets permissions and captures; OnPhotoTaken then opens
 * Car4CashTakePhotoSave, which calls back into OnSave or OnRetake through the callback interface.
 */
using BrasaRex.Custom;
using BrasaRex.Custom.Dialog;
using BrasaRex.DTO;
using BrasaRex.Localize;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;
using static BrasaRex.SAL.DeviceInfo;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Car4CashTakePhotoImageList : ContentPage, IDigitalLendingOfPreviewFormBackPageCallback
	{
		#region Local member
		/// <summary>
		/// Manifest resource used whenever a local file is missing or cannot be opened, and passed
		/// as the fallback when an image is loaded from a URL.
		/// </summary>
		private const string PathImgDefault = "BrasaRex.Images.DigitalLending.take_picture_default.png";
		/// <summary>
		/// True when the next capture replaces an existing photo (Edit) and false when it adds one
		/// (Add); it is handed to Car4CashTakePhotoSave together with ImageModel.
		/// </summary>
		bool _retake = false;
		string _editBtn;
		string _deleteBtn;
		string _photoCounterText;
		string _txtTitle;
		#endregion
		#region Bindding property

		/// <summary>
		/// Each bindable property raises OnPropertyChanged with its own name, so the XAML bound to
		/// this page (BindingContext is the page itself) refreshes when the value is set.
		/// </summary>
		public string EditBtn { get => _editBtn; set { _editBtn = value; OnPropertyChanged("EditBtn"); } }

		public string DeleteBtn { get => _deleteBtn; set { _deleteBtn = value; OnPropertyChanged("DeleteBtn"); } }

		public string PhotoCounterText { get => _photoCounterText; set { _photoCounterText = value; OnPropertyChanged("PhotoCounterText"); } }

		public string TxtTitle { get => _txtTitle; set { _txtTitle = value; OnPropertyChanged("TxtTitle"); } }
		#endregion

		#region Data Model
		/// <summary>
		/// One list row: the underlying image record, the two caption lines and the resolved image
		/// source. OnSelection passes the captions and ImageShow to the viewer page as they are.
		/// </summary>
		public class DataModel
		{
			public RequestDocumentModelOfImages Document { get; set; }
			public string PhotoDetailLine_1 { get; set; }
			public string PhotoDetailLine_2 { get; set; }
			public ImageSource ImageShow { get; set; }
		}
		#endregion

		/// <summary>
		/// The document whose photos are shown. Delete and OnSave replace it with the matching
		/// entry from the shared draft, found by DocCode, so it may not stay the instance given to
		/// the constructor.
		/// </summary>
		public RequestDocumentModel DocumentModel { get; set; }
		/// <summary>
		/// The image record that the next capture fills: a new instance for Add, or the selected
		/// row's record for Edit.
		/// </summary>
		public RequestDocumentModelOfImages ImageModel { get; set; }

		public ObservableCollection<DataModel> PhotoList { get; set; } = new ObservableCollection<DataModel>();

		/// <summary>
		/// TxtTitle is set before InitializeComponent, and the button texts are set after it. Any
		/// exception is only logged, so a failure leaves a partly set-up page instead of throwing
		/// to the caller.
		/// </summary>
		public Car4CashTakePhotoImageList(RequestDocumentModel objDoc)
		{
			try
			{
				DocumentModel = objDoc;
				if (DocumentModel != null)
				{
					TxtTitle = DocumentModel.RequireDocument.NameTh;
				}

				InitializeComponent();
				NavigationPage.SetHasNavigationBar(this, false);

				EditBtn = BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_edit_thaionly;
				DeleteBtn = BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_thaionly;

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

				// Only the three known document codes post a page view. Any other code, or a null
				// document, posts nothing, and loading still runs.
				switch (DocumentModel?.RequireDocument?.DocCode)
				{
					case "CID":
						{
							PrinoMex.Current.PostPageView("Car4CashFenlarexTakeCitizenList", "Car4CashApply");
							break;
						}
					case "PSL":
						{
							PrinoMex.Current.PostPageView("Car4CashFenlarexTakeSlipList", "Car4CashApply");
							break;
						}
					case "BBP":
						{
							PrinoMex.Current.PostPageView("Car4CashFenlarexTakeLicenseBookList", "Car4CashApply");
							break;
						}
				}

				// Loading is started without being awaited, so OnAppearing returns at once. It
				// runs on every appearance, so the list is rebuilt each time this page comes back
				// into view.
				Task.Run(Loading);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Returning true marks the hardware back press as handled, so the page is not popped by
		/// it. Leaving the page goes through BackButton_Clicked instead.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{

			return true;
		}

		async Task Loading()
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);
				// LoadPhotoData touches photoListView and bound properties, so it is marshalled to
				// the main thread. Setting BindingContext again makes the bindings read the values
				// again.
				Device.BeginInvokeOnMainThread(() => {
					LoadPhotoData();

					this.BindingContext = this;
				});
			}
			catch (System.Exception ex)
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
		/// Rebuilds PhotoList from DocumentModel.Images in two passes. The first pass drops any
		/// image that has neither a URL nor a local file; it loops over an array copy, so removing
		/// from Images does not disturb the loop. The second pass numbers the remaining images from
		/// 1 and builds the rows. The counter shows the row count against RequireDocument.MaxNo:
		/// for example, 2 rows with MaxNo 3 formats the resource text with 2 and 3, and with no
		/// document both values are 0.
		/// </summary>
		private void LoadPhotoData()
		{
			this.PhotoList?.Clear();
			if (DocumentModel != null)
			{
				RequestDocumentModelOfImages[] images = DocumentModel.Images.ToArray();
				foreach (RequestDocumentModelOfImages image in images)
				{
					if (string.IsNullOrEmpty(image.ImageUrl) && !DependencyService.Get<IFileService>().HasFile(image.Filename))
					{
						DocumentModel.Images.Remove(image);
					}
				}

				int countPhotoSequence = 0;
				foreach (RequestDocumentModelOfImages image in DocumentModel.Images)
				{
					countPhotoSequence++;
					// ImageShow uses the remote URL only when there is a URL and no local file.
					// Otherwise GetImage reads the local file, which falls back to the default
					// image.
					this.PhotoList?.Add(new DataModel
					{
						Document = image,
						PhotoDetailLine_1 = TxtTitle,
						PhotoDetailLine_2 = BrasaRex.Resources.Car4CashResources.car4cashtakephotoimagelist_photo_sequence + " " + countPhotoSequence.ToString(),
						ImageShow = !string.IsNullOrEmpty(image.ImageUrl) && !DependencyService.Get<IFileService>().HasFile(image.Filename) ? Helper.GetImageSourceByUrl(image.ImageUrl, PathImgDefault, false) : GetImage(image.Filename)
					});
				}
			}

			int current = this.PhotoList?.Count ?? 0;
			int max = DocumentModel?.RequireDocument?.MaxNo ?? 0;
			PhotoCounterText = string.Format(BrasaRex.Resources.Car4CashResources.car4cashtakephotoimagelist_photo_counter_text, current, max);

			// Setting ItemsSource to null first makes the list view rebind, even though the same
			// collection instance is assigned again.
			photoListView.ItemsSource = null;
			photoListView.ItemsSource = this.PhotoList;
		}

		/// <summary>
		/// Returns the default resource if the file is absent. Otherwise it returns a stream-backed
		/// source whose factory opens the file only when the image is loaded; if opening fails at
		/// that point, it logs the error and streams the default resource from this assembly
		/// instead.
		/// </summary>
		private ImageSource GetImage(string dataFile)
		{
			try
			{
				if (!DependencyService.Get<IFileService>().HasFile(dataFile))
				{
					return ImageSource.FromResource(PathImgDefault);
				}
				return ImageSource.FromStream(() =>
				{
					try
					{
						return DependencyService.Get<IFileService>().OpenFileInput(dataFile);
					}
					catch (Exception ex)
					{
						Helper.DebugError(this, ex);
						return typeof(Car4CashTakePhotoImageList).Assembly.GetManifestResourceStream(PathImgDefault);
					}
				});
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				return ImageSource.FromResource(PathImgDefault);
			}
		}

		/// <summary>
		/// Pops this page through NavigationUtils; any failure is logged and shown in an error
		/// dialog.
		/// </summary>
		private async void BackButton_Clicked(System.Object sender, System.EventArgs e)
		{
			try
			{
				await NavigationUtils.PopPage(this);
			}
			catch (System.Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}

		/// <summary>
		/// After posting the analytics event, it checks the photo limit against the shared draft
		/// entry with the same DocCode rather than against DocumentModel. When Images.Count has
		/// reached MaxNo (for example 3 of 3), an alert is shown and no capture starts.
		/// </summary>
		private async void AddButton_Clicked(System.Object sender, System.EventArgs e)
		{
			try
			{
				switch (DocumentModel?.RequireDocument?.DocCode)
				{
					case "CID":
						{
							PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenListAddMore", "Y");
							break;
						}
					case "PSL":
						{
							PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipListAddMore", "Y");
							break;
						}
					case "BBP":
						{
							PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookListAddMore", "Y");
							break;
						}
				}

				if (DocumentModel != null)
				{
					// First throws if the draft has no entry with this DocCode; the catch below
					// turns that into an error dialog.
					RequestDocumentModel documentModelLocal = Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);
					if (documentModelLocal.Images.Count >= documentModelLocal.RequireDocument.MaxNo)
					{
						await CustomActionAlert.DisplayAlert(
							BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_popup_maxno_title_thaionly,
							BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_popup_maxno_message_thaionly,
							BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_popup_maxno_btn_ok
						);
						return;
					}
					ImageModel = new RequestDocumentModelOfImages();
					_retake = false;
					await TakePhoto();
				}
			}
			catch (System.Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}

		/// <summary>
		/// On the NewApp route it sets save point 7, saves the draft on the server, then stores the
		/// draft locally. On success, the four photo-flow pages, this one included, are removed
		/// from the stack; on error, the unsuccessful result page is pushed. Any other route only
		/// removes those pages and saves nothing.
		/// </summary>
		private async void NextButton_Clicked(System.Object sender, System.EventArgs e)
		{
			try
			{
				if (DocumentModel != null)
				{
					switch (DocumentModel?.RequireDocument?.DocCode)
					{
						case "CID":
							{
								PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenListNext", "Y");
								break;
							}
						case "PSL":
							{
								PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipListNext", "Y");
								break;
							}
						case "BBP":
							{
								PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookListNext", "Y");
								break;
							}
					}
				}

				if (Car4CashDraftModel.Route == Car4CashDraftModel.C4CRoute.NewApp) //take part ไม่ต้อง update next-step data
				{
					Car4CashDraftModel.Current.LatestSavePoint = 7;
					Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;
					// The server save is awaited before the main-thread block, so result is
					// already known there. The local SaveDraftList call runs whatever the server
					// returned.
					ResultEntity result = await PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);
					try
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							FullWaitingSign.ShowWaitingSign(this);
							Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
							FullWaitingSign.RemoveWaitingSign(this);
							if (!result.IsError())
							{
								DigitalLendingPage.RemovePage<Car4CashTakePhotoIntro>(this);
								DigitalLendingPage.RemovePage<Car4CashTakePhotoSave>(this);
								DigitalLendingPage.RemovePage<Car4CashTakePhotoViewImage>(this);
								DigitalLendingPage.RemovePage<Car4CashTakePhotoImageList>(this);
							}
							else
							{
								await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess));
							}
						});
					}
					catch (Exception)
					{
						FullWaitingSign.RemoveWaitingSign(this);
					}
				}
				else
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						FullWaitingSign.ShowWaitingSign(this);
						DigitalLendingPage.RemovePage<Car4CashTakePhotoIntro>(this);
						DigitalLendingPage.RemovePage<Car4CashTakePhotoSave>(this);
						DigitalLendingPage.RemovePage<Car4CashTakePhotoViewImage>(this);
						DigitalLendingPage.RemovePage<Car4CashTakePhotoImageList>(this);
						FullWaitingSign.RemoveWaitingSign(this);
					});
				}
			}
			catch (System.Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}

		/// <summary>
		/// Acts only for a destructive MenuItem whose CommandParameter is a row. After the user
		/// confirms, it posts the event and awaits Delete between showing and removing the waiting
		/// sign. Errors here are only logged, with no dialog.
		/// </summary>
		private async void Delete_Clicked(object sender, EventArgs e)
		{
			try
			{
				var item = sender as MenuItem;
				if (item != null && item.IsDestructive)
				{
					DataModel model = item.CommandParameter as DataModel;
					if (model != null)
					{
						var resultDeleteYesNo = await CustomActionAlert.DisplayAlert(
							BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_confirm_title_thaionly,
							BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_confirm_message_thaionly,
							BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_yes_thaionly,
							BrasaRex.Resources.DigitalLendingResources.photo_document_menu_item_delete_confirm_btn_cancel_thaionly,
							true,
							BrasaRex.Services.DestructionPosition.Left,
							true,
							true
						);
						if (resultDeleteYesNo)
						{
							FullWaitingSign.ShowWaitingSign(this);

							if (DocumentModel != null)
							{
								switch (DocumentModel?.RequireDocument?.DocCode)
								{
									case "CID":
										{
											PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmDelete", "Y");
											break;
										}
									case "PSL":
										{
											PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmDelete", "Y");
											break;
										}
									case "BBP":
										{
											PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmDelete", "Y");
											break;
										}
								}

								await Delete(model);
							}

							FullWaitingSign.RemoveWaitingSign(this);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Points ImageModel at the selected row's existing record and sets _retake, so the save
		/// page receives the record to replace. Unlike Add, there is no MaxNo check here.
		/// </summary>
		private async void Edit_Clicked(object sender, EventArgs e)
		{
			try
			{
				var item = sender as MenuItem;
				if (item != null)
				{
					DataModel model = item.CommandParameter as DataModel;
					if (model != null)
					{
						this.ImageModel = model.Document;

						if (DocumentModel != null)
						{
							switch (DocumentModel?.RequireDocument?.DocCode)
							{
								case "CID":
									{
										PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmEdit", "Y");
										break;
									}
								case "PSL":
									{
										PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmEdit", "Y");
										break;
									}
								case "BBP":
									{
										PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmEdit", "Y");
										break;
									}
							}
						}

						_retake = true;
						await TakePhoto();
					}
				}
			}
			catch (System.Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}

		/// <summary>
		/// Opens the viewer with the row's captions and its already-resolved ImageShow.
		/// SelectedItem is then reset to null, so the same row can be tapped again. The null check
		/// ignores the second selection event that this reset raises.
		/// </summary>
		private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				var item = e.SelectedItem as DataModel;
				if (item != null)
				{
					if (DocumentModel != null)
					{
						switch (DocumentModel?.RequireDocument?.DocCode)
						{
							case "CID":
								{
									PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeCitizenConfirmSelected", "Y");
									break;
								}
							case "PSL":
								{
									PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeSlipConfirmSelected", "Y");
									break;
								}
							case "BBP":
								{
									PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexTakeLicenseBookConfirmSelected", "Y");
									break;
								}
						}
					}

					Car4CashTakePhotoViewImage page = new Car4CashTakePhotoViewImage(item.PhotoDetailLine_1, item.PhotoDetailLine_2, item.ImageShow);
					await Navigation.PushAsync(page);
				}
				photoListView.SelectedItem = null;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Runs in this order: server delete, draft removal, local file delete, then reload. A
		/// server error shows a dialog but does not stop the local removal. The draft lookup
		/// compares filenames without regard to case and stops at the first match. DocumentModel is
		/// then read again from the draft and the list is rebuilt.
		/// </summary>
		async Task Delete(DataModel model)
		{
			string filename = model.Document.Filename;

			var result = await PrinoMex.Current.Connection.C4CDeleteImageAtFileServer(Car4CashDraftModel.Current.DraftId, filename);

			Helper.PrintDebugJSON("", result);
			if (result.IsError())
			{
				await ErrorUtils.ShowErrorDialog(this, result);
			}

			//ลบออกจาก draft
			foreach (RequestDocumentModel documentModelLocal in Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.Where(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode))
			{
				RequestDocumentModelOfImages imageData = documentModelLocal.Images.FirstOrDefault(o => model.Document.Filename.Equals(o.Filename, StringComparison.OrdinalIgnoreCase));
				if (imageData != null)
				{
					documentModelLocal.Images.Remove(imageData);
					break;
				}
			}

			// The file delete is wrapped on its own, so a failure there is only logged and the
			// list still reloads.
			try
			{
				//ลบรูปออกจาก storage
				DependencyService.Get<IFileService>().DeleteFile(model.Document.Filename);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}

			DocumentModel = Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);
			LoadPhotoData();
			this.BindingContext = this;
		}

		/// <summary>
		/// Camera and then storage permission are each requested only if not already granted. If
		/// either is still not granted, an alert is shown and nothing is captured.
		/// </summary>
		private async Task TakePhoto()
		{
			var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
			if (cameraStatus != PermissionStatus.Granted)
			{
				cameraStatus = (await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera))[Permission.Camera];
			}

			var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
			if (storageStatus != PermissionStatus.Granted)
			{
				storageStatus = (await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage))[Permission.Storage];
			}

			if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
			{
				await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
				return;
			}



			// The capture result can arrive by message. takePhotoSubscribed stops repeated calls
			// from adding duplicate subscriptions. The handler unsubscribes on the main thread,
			// clears the flag and passes the attachment on, so each subscription handles one
			// capture.
			if (!takePhotoSubscribed)
			{
				takePhotoSubscribed = true;
				MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_captured", (s, attachment) =>
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
						takePhotoSubscribed = false;
					});
					OnPhotoTaken(attachment);
				});
			}

			// On Android, capture is requested by sending a message, and the result comes back
			// through the subscription above. Other platforms await IPhotoService.TakePhoto
			// directly, although the subscription is still registered.
			if (Device.RuntimePlatform == Device.Android)
			{
				MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
			}
			else
			{
				// The status has three states. False means denied and shows an alert. Null on iOS
				// with MajorVersion above 7 asks the service for authorization and alerts if it is
				// refused. True, or null in any other case, goes straight to capture.
				bool? isCameraAuthorizationStatus = DeviceInfo.Current.IsCameraAuthorizationStatus;
				if (isCameraAuthorizationStatus == false)
				{
					await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
				}
				else
				{
					var showPopupDialog = false;
					var resultRequestAuthorize = false;
					if (isCameraAuthorizationStatus == null)
					{
						if ((DeviceInfo.Current.DevicePlatform == BrasaRex.SAL.DeviceInfo.Platform.iOS) && DeviceInfo.Current.MajorVersion > 7)
						{
							resultRequestAuthorize = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
							showPopupDialog = true;
						}
					}
					if (showPopupDialog && !resultRequestAuthorize)
					{
						await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
					}
					else
					{
						OnPhotoTaken(await DependencyService.Get<IPhotoService>().TakePhoto());
					}
				}
			}

		}

		/// <summary>
		/// A cancelled capture does nothing, and an attachment without permission shows the alert.
		/// Otherwise the photo is resized with 1600 and 1600, and the save page is pushed with the
		/// current DocumentModel, ImageModel and _retake, with this page as its callback.
		/// </summary>
		private async void OnPhotoTaken(Attachment attachment)
		{
			if (attachment.IsCancel)
			{
				return;
			}
			if (attachment.IsPermission)
			{
				Car4CashTakePhotoSave page;
				try
				{
					PhotoService.ResizePhoto(attachment, 1600, 1600);
					page = new Car4CashTakePhotoSave(DocumentModel, ImageModel, attachment, this, _retake);
					await Navigation.PushAsync(page);
				}
				catch (Exception ex)
				{
					await ErrorUtils.ShowErrorDialog(this, ex);
				}
			}
			else
			{
				await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
			}
		}

		/// <summary>
		/// Called from the save page to capture again. On Android, capture starts at once, and the
		/// save page is removed from the stack one second later on the main thread, ignoring any
		/// errors. Elsewhere the save page is popped without animation before capturing. _retake
		/// and ImageModel keep their values, so the retake fills the same record.
		/// </summary>
		public async void OnRetake(ContentPage page)
		{
			if (Device.RuntimePlatform == Device.Android)
			{
				Task.Run(async () =>
				{
					await Task.Delay(1000);
					Device.BeginInvokeOnMainThread(() =>
					{
						try
						{
							DigitalLendingPage.RemovePage<Car4CashTakePhotoSave>(this);
						}
						catch (Exception) { }
					});
				});
			}
			else
			{
				await page.Navigation.PopAsync(false);
			}

			try
			{
				await TakePhoto();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}

		/// <summary>
		/// Shared by TakePhoto and the message handler; it is true while a "profile_photo_captured"
		/// subscription is active.
		/// </summary>
		private bool takePhotoSubscribed;
		/// <summary>
		/// Called from the save page once a photo is saved. It reads DocumentModel again from the
		/// shared draft by DocCode, so this page holds the updated entry, then removes the save
		/// page from the stack.
		/// </summary>
		public async void OnSave(ContentPage page)
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);
				{
					if (DocumentModel != null)
					{
						DocumentModel = Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocCode == DocumentModel.RequireDocument.DocCode);
					}

				}
				DigitalLendingPage.RemovePage<Car4CashTakePhotoSave>(this);
			}
			catch (System.Exception ex)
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
		/// Callback for the save page's back action; it does nothing here.
		/// </summary>
		public async void OnBack(ContentPage page)
		{

		}
	}
}
