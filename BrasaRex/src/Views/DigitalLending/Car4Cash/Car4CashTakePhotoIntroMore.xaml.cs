/*
 * Shows an instruction screen before the user photographs a required document, choosing an example
 * image, its height and a list of bullet hints from the document's DocCode, and then runs the
 * capture flow. The constructor builds the bulleted grid from the hints that SetDefaullTextDetail
 * fills in. The take-photo button calls TakePhoto, which checks camera and storage permissions. It
 * gets an Attachment through a MessagingCenter round trip on Android and directly from
 * IPhotoService elsewhere. OnPhotoTaken resizes the photo and opens Car4CashTakePhotoSaveMore with
 * this page as its callback, and that page later calls OnRetake, OnSave or OnBack here.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.DigitalLending;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Car4CashTakePhotoIntroMore : ContentPage, IDigitalLendingOfPreviewFormBackPageCallback
	{
		/// <summary>
		/// Embedded resource names loaded with ImageSource.FromResource; the slip image is also
		/// used for BBP when the draft says the applicant has a slip.
		/// </summary>
		private const string PathImgIdCard = "BrasaRex.Images.DigitalLending.idCard.png";
		private const string PathImgSlip = "BrasaRex.Images.DigitalLending.slip.png";
		private const string PathImgCarBook = "BrasaRex.Images.DigitalLending.Car4Cash.carBook.png";

		/// <summary>
		/// objDoc supplies the title and the DocCode that picks the image and hints; imageModel is
		/// only stored and passed on to the save page. Any exception during setup is logged and
		/// swallowed, so the page still appears with whatever was built before the failure.
		/// </summary>
		public Car4CashTakePhotoIntroMore(RequestDocumentModel objDoc, RequestDocumentModelOfImages imageModel)
		{
			try
			{
				InitializeComponent();
				NavigationPage.SetHasNavigationBar(this, false);

				DocumentModel = objDoc;
				ImageModel = imageModel;

				BackButton.Text = Car4CashResources.backbutton;
				TakePhotoBtn.Text = Car4CashResources.takephotobutton;

				if (DocumentModel != null)
				{
					TxtTitle = DocumentModel.RequireDocument.NameTh;

					List<string> detailTexts = new List<string>();

					// A code other than CID, PSL or BBP leaves the image unset and the hint list
					// empty, so the grid gets no rows.
					switch (DocumentModel?.RequireDocument?.DocCode)
					{
						case "CID":
							PrinoMex.Current.PostPageView("Car4CashFenlarexTakeCitizenInstruction", "Car4CashApply");
							ImageIntro.Source = ImageSource.FromResource(PathImgIdCard);
							ImageIntro.HeightRequest = 150;
							SetDefaullTextDetail(detailTexts, DocType.IdCard);
							break;
						case "PSL":
							PrinoMex.Current.PostPageView("Car4CashFenlarexTakeSlipInstruction", "Car4CashApply");
							ImageIntro.Source = ImageSource.FromResource(PathImgSlip);
							ImageIntro.HeightRequest = 250;
							SetDefaullTextDetail(detailTexts, DocType.Slip);
							break;
						case "BBP":
							PrinoMex.Current.PostPageView("Car4CashFenlarexTakeLicenseBookInstruction", "Car4CashApply");
							// HaveSlip is tested against true and false separately; when it is
							// null neither branch runs, and BBP shows no image and no hints.
							if (Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip == true)
							{
								ImageIntro.Source = ImageSource.FromResource(PathImgSlip);
								ImageIntro.HeightRequest = 150;
								SetDefaullTextDetail(detailTexts, DocType.CarBook);
							}
							else if (Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip == false)
							{
								ImageIntro.Source = ImageSource.FromResource(PathImgCarBook);
								ImageIntro.HeightRequest = 150;
								SetDefaullTextDetail(detailTexts, DocType.CarBookOfNonSalary);
							}
							break;
					}

					// A fresh row collection drops any earlier rows before one Auto-height row is
					// added per hint.
					GridDetail.RowDefinitions = new RowDefinitionCollection();
					for (int i = 0; i < detailTexts.Count; i++)
					{
						string item = detailTexts[i];

						Label lbDot = new Label();
						lbDot.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
						lbDot.Text = "•";
						lbDot.HorizontalOptions = LayoutOptions.StartAndExpand;
						lbDot.HorizontalTextAlignment = TextAlignment.Start;
						Label lbDetailText = new Label();
						lbDetailText.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
						lbDetailText.Text = item;

						GridDetail.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

						// The first row passes different position arguments to AddChild than later
						// rows: for i = 0 the dot uses (0, 0) and the text (0, 1, 1, 2), while for
						// i = 1 the dot uses (1, 1) and the text (1, 2).
						if (i == 0)
						{
							Car4CashHelper.AddChild(GridDetail, lbDot, i, 0);
							Car4CashHelper.AddChild(GridDetail, lbDetailText, i, 1, 1, 2);
						}
						else
						{
							Car4CashHelper.AddChild(GridDetail, lbDot, i, 1);
							Car4CashHelper.AddChild(GridDetail, lbDetailText, i, 2);
						}
					}
				}

				// Binding to the page itself lets the XAML read TxtTitle.
				BindingContext = this;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Raises PropertyChanged so a bound title updates when it is assigned after binding.
		/// </summary>
		public string TxtTitle
		{
			set
			{
				this._txtTitle = value;
				OnPropertyChanged("TxtTitle");
			}
			get
			{
				return _txtTitle;
			}
		}

		private string _txtTitle;

		public RequestDocumentModel DocumentModel { get; set; }

		public RequestDocumentModelOfImages ImageModel { get; set; }

		public async void NextButton_Clicked(object sender, EventArgs e)
		{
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
		/// Keeps the "profile_photo_captured" handler from being registered twice when the button
		/// is tapped again before a photo arrives; the handler resets it once it fires.
		/// </summary>
		private bool takePhotoSubscribed = false;

		private async System.Threading.Tasks.Task TakePhoto()
		{
			// Each permission is requested only when it is not already granted, and the request
			// result replaces the status so the combined check below sees the user's answer.
			PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
			if (cameraStatus != PermissionStatus.Granted)
			{
				var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
				cameraStatus = results[Permission.Camera];
			}

			PermissionStatus writeStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
			if (writeStatus != PermissionStatus.Granted)
			{
				var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
				writeStatus = results[Permission.Storage];
			}

			// Both camera and storage must be granted; otherwise an alert is shown and no capture
			// starts.
			if (cameraStatus != PermissionStatus.Granted || writeStatus != PermissionStatus.Granted)
			{
				await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
				return;
			}

			if (!takePhotoSubscribed)
			{
				takePhotoSubscribed = true;
				// The handler queues its own unsubscription and the flag reset on the main thread,
				// so the subscription lasts for one capture, while OnPhotoTaken is called directly
				// from the message callback.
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

			// On Android the capture is started by a message and its result arrives later through
			// the subscription above; on other platforms the photo service returns the attachment
			// directly.
			if (Device.RuntimePlatform == Device.Android)
			{
				MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
			}
			else
			{
				// A null status is treated as undecided; only an explicit false stops here.
				bool? isCameraAuthorization = DeviceInfo.Current.IsCameraAuthorizationStatus;
				if (isCameraAuthorization != null && isCameraAuthorization == false)
				{
					await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
					return;
				}

				bool IsRequestAccessCamera = false;
				bool IsRequested = false;
				// Access is requested explicitly only when the status is undecided on iOS with a
				// major version above 7; a refusal then shows the alert, and in every other case
				// the photo is taken.
				if (isCameraAuthorization == null
					&& DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS
					&& DeviceInfo.Current.MajorVersion > 7)
				{
					IsRequestAccessCamera = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
					IsRequested = true;
				}

				if (IsRequested == true && IsRequestAccessCamera == false)
				{
					await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
				}
				else
				{
					var objAttachment = await DependencyService.Get<IPhotoService>().TakePhoto();
					OnPhotoTaken(objAttachment);
				}
			}
		}

		/// <summary>
		/// A cancelled capture is ignored silently, and a capture with IsPermission false shows the
		/// alert. Otherwise the photo is resized with 1600 by 1600 limits before the save page is
		/// pushed with this page as its callback.
		/// </summary>
		private async void OnPhotoTaken(Attachment attachment)
		{
			if (!attachment.IsCancel)
			{
				if (attachment.IsPermission == false)
				{
					await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
					return;
				}

				try
				{
					PhotoService.ResizePhoto(attachment, 1600, 1600);
					await Navigation.PushAsync(new Car4CashTakePhotoSaveMore(DocumentModel, ImageModel, attachment, this, false));
				}
				catch (Exception ex)
				{
					await ErrorUtils.ShowErrorDialog(this, ex);
				}
			}
		}

		/// <summary>
		/// Called by the save page to retake. On Android the save page is removed after a
		/// one-second delay on the main thread, with any failure ignored, while the camera starts
		/// at once. On other platforms the save page is popped without animation before TakePhoto
		/// runs.
		/// </summary>
		public async void OnRetake(ContentPage page)
		{
			if (Device.RuntimePlatform == Device.Android)
			{
				Task.Run(async () => {
					await Task.Delay(1000);
					Device.BeginInvokeOnMainThread(() => {
						try
						{
							DigitalLendingPage.RemovePage<Car4CashTakePhotoSaveMore>(this);
						} catch (Exception) {
						}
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

		public async void OnSave(ContentPage page)
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);

				// DocumentModel is replaced by the draft's entry with the same DocMapId, so the
				// list page gets the current entry; First throws when none matches, and the catch
				// below shows that as an error dialog.
				if (DocumentModel != null)
				{
					DocumentModel = Car4CashDraftModel.Current.TakePhotoDocList.RequestDocumentList.First(o => o.RequireDocument.DocMapId == DocumentModel.RequireDocument.DocMapId);

					var take4cashPhotoImageListMorePage = new Car4CashTakePhotoImageListMore(DocumentModel);

					await Navigation.PushAsync(take4cashPhotoImageListMorePage);
				}

				// After the list page is pushed, the save page and this intro page are removed so
				// they no longer sit beneath it on the stack.
				DigitalLendingPage.RemovePage<Car4CashTakePhotoSaveMore>(this);
				DigitalLendingPage.RemovePage<Car4CashTakePhotoIntroMore>(this);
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
		/// Removes the save, image list, view-image and intro pages of this flow from the
		/// navigation stack in that order, with the waiting sign shown meanwhile.
		/// </summary>
		public async void OnBack(ContentPage page)
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);

				DigitalLendingPage.RemovePage<Car4CashTakePhotoSaveMore>(this);
				DigitalLendingPage.RemovePage<Car4CashTakePhotoImageListMore>(this);
				DigitalLendingPage.RemovePage<Car4CashTakePhotoViewImageMore>(this);
				DigitalLendingPage.RemovePage<Car4CashTakePhotoIntroMore>(this);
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
		/// Appends to detailTexts in place. Every type starts with the follow-example and
		/// good-photo hints. IdCard and CarBook add the no-expire hint, CarBookOfNonSalary adds the
		/// over-300000-no-slip hint, and Slip adds nothing more.
		/// </summary>
		private void SetDefaullTextDetail(List<string> detailTexts, DocType docType)
		{
			switch (docType)
			{
				case DocType.IdCard:
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_follow_example_text);
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_good_photo_detail_text);
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_no_expire_text);
					break;
				case DocType.Slip:
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_follow_example_text);
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_good_photo_detail_text);
					break;
				case DocType.CarBook:
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_follow_example_text);
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_good_photo_detail_text);
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_no_expire_text);
					break;
				case DocType.CarBookOfNonSalary:
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_follow_example_text);
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_good_photo_detail_text);
					detailTexts.Add(Car4CashResources.car4cashtakephotointro_over_300000_no_slip_text);
					break;
				default:
					break;
			}
		}

		private enum DocType
		{
			IdCard,
			Slip,
			CarBook,
			CarBookOfNonSalary
		}
	}
}
