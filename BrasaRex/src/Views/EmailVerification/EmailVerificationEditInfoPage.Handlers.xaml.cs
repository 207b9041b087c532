/*
 * Handles taps on a page for editing the profile and cover images, opening email verification and
 * finishing. Both image handlers show the same three-choice action sheet and set modeSelectImage
 * (1 for profile, 2 for cover). They then either hand off to platform code through
 * MessagingCenter, or, for the cover on iOS, take or pick the photo directly and push a CropImage
 * modal. They share page state (isChoose, the image flags, IsEnable_Button_Next) that decides
 * whether Save replaces Done. Done either runs the pending NDID menu action and clears it, or
 * returns to settings.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace BrasaRex.Views.EmailVerification
{
	public partial class EmailVerificationEditInfoPage : ContentPage
	{
		private async void ActionImageProfile_OnTapped(object sender, EventArgs e)
		{
			try
			{
				// Reset first so that a cancelled or dismissed sheet leaves isChoose false, which
				// blocks the Save/Done swap at the end of the handler.
				isChoose = false;
				var actionImageProfile = new string[]{
					BrasaRex.Resources.StringResources.Action_Image_Choice_take_photo ,
					BrasaRex.Resources.StringResources.Action_Image_Choice_choose_library ,
					BrasaRex.Resources.StringResources.Action_Image_Choice_restore_default_photo
				};

				string action = await DisplayActionSheet(
					BrasaRex.Resources.StringResources.Action_Image_Title_change_profile_photo,
					BrasaRex.Resources.StringResources.button_Cancel,
					null,
					actionImageProfile);
				// Set once the sheet returns and before branching, so it is set even on cancel; 1
				// marks the profile image.
				modeSelectImage = 1;
				// The sheet returns the chosen button's text, so it is matched against the array;
				// Cancel or a dismissal matches no entry and falls to the last branch.
				if (action == actionImageProfile[0])
				{
					// Camera and storage are each checked and, if not granted, requested; the
					// request result is read from the returned dictionary by permission key.
					var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
					if (cameraStatus != PermissionStatus.Granted)
					{
						var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
						cameraStatus = results[Permission.Camera];
					}

					var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
					if (storageStatus != PermissionStatus.Granted)
					{
						var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
						storageStatus = results[Permission.Storage];
					}

					// A denial of either permission ends the handler here, with isChoose still
					// false and the flags unchanged.
					if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
					{
						await DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
						return;
					}

					// Capture is delegated to a MessagingCenter subscriber; payload 1 marks the
					// profile image, while the cover handler sends 0. The flags are set as soon as
					// the message is sent, before any image arrives.
					Xamarin.Forms.MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 1);
					_flagImageProfile = 1;
					IsEnable_Button_Next = true;
					isChoose = true;
				}
				else if (action == actionImageProfile[1])
				{
					// Null is handled as undecided: on iOS it leads to an authorization request
					// below, and on Android it is let through like true.
					bool? isLibAccess = DeviceInfo.Current.IsPhotoLibraryAuthorizationStatus;
					if (isLibAccess != null && !isLibAccess.Value)
					{
						await DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);
					}
					else
					{
						if (Device.RuntimePlatform == Device.Android)
						{
							Xamarin.Forms.MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 1);
						}
						else // iOS
						{
							bool isAllow = false;
							bool doRequest = false;
							// A request is made only when the status is undecided on iOS with a
							// major version above 7; otherwise isAllow and doRequest stay false
							// and the picker is opened.
							if (isLibAccess == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
							{
								isAllow = await PhotoService.RequestPhotoLibraryAuthorized();
								doRequest = true;
							}
							if (doRequest && !isAllow)
							{
								await DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);
							}
							else
							{
								Xamarin.Forms.MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 1);
							}
						}
					}
					_flagImageProfile = 1;
					IsEnable_Button_Next = true;
					isChoose = true;
				}
				else
				{
					if (action == actionImageProfile[2])
					{
						// Restoring the default sets flag 2, where a new camera or library image
						// sets 1.
						ImageProfile = _defaultImageProfile;
						_flagImageProfile = 2;
						IsEnable_Button_Next = true; 

						isChoose = true;

					}
					// Only this branch swaps Save in for Done; after a cancel, isChoose is still
					// false from the reset, so the buttons stay as they were.
					if (IsEnable_Button_Next == true &&isChoose == true)
					{
						Save.IsVisible = true;
						Save.IsEnabled = true;
						Done.IsVisible = false;
						Done.IsEnabled = false;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private async void ActionCoverPhoto_OnTapped(object sender, EventArgs e)
		{
			
			try
			{
				isChoose = false;
				var actionImageProfile = new string[]{
					BrasaRex.Resources.StringResources.Action_Image_Choice_take_photo ,
					BrasaRex.Resources.StringResources.Action_Image_Choice_choose_library ,
					BrasaRex.Resources.StringResources.Action_Image_Choice_restore_default_photo
				};

				string action = await DisplayActionSheet(
					BrasaRex.Resources.StringResources.Action_Image_Title_change_cover_photo,
					BrasaRex.Resources.StringResources.button_Cancel,
					null,
					actionImageProfile);
				// 2 marks the cover image and is also passed to CropImage, so the crop page knows
				// which image it edits.
				modeSelectImage = 2;
				if (action == actionImageProfile[0])
				{
					{
						PermissionStatus cameraStatus;
						// Android follows the same permission pattern as the profile handler but
						// sends payload 0, so the subscriber handles the cover.
						if (Device.RuntimePlatform == Device.Android)
						{
							cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
							if (cameraStatus != PermissionStatus.Granted)
							{
								var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
								cameraStatus = results[Permission.Camera];
							}
							var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
							if (storageStatus != PermissionStatus.Granted)
							{
								var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
								storageStatus = results[Permission.Storage];
							}
							if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
							{
								Xamarin.Forms.MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
							}
							else
							{
								await DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
							}
						}
						else // iOS
						{
							// On iOS the camera status comes from DeviceInfo. False stops with an
							// alert, and null triggers an authorization request through
							// IPhotoService.
							bool? isCamAccess = DeviceInfo.Current.IsCameraAuthorizationStatus;
							if (isCamAccess != null && !isCamAccess.Value)
							{
								await DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
								return;
							}
							bool isAllow = false;
							bool doRequest = false;
							if (isCamAccess == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
							{
								isAllow = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
								doRequest = true;
							}
							if (doRequest && !isAllow)
							{
								await DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
								return;
							}
							// On iOS the photo is taken here rather than through a message.
							// IsCancel clears the cover flag and the next state, IsPermission
							// false shows an alert, and anything else opens the crop page with the
							// image.
							Attachment img = await DependencyService.Get<IPhotoService>().TakePhoto();
							if (img.IsCancel)
							{
								_flagImageCover = 0;
								IsEnable_Button_Next = false;
								isChoose = false;
							}
							else
							{
								if (img.IsPermission)
								{
									await Navigation.PushModalAsync(new Views.Common.CropImage(img, modeSelectImage));
								}
								else
								{
									await DisplayAlert("Capture Image", "Camera not allow", BrasaRex.Resources.StringResources.button_ok);
								}
							}
						}
					}
				}
				else if (action == actionImageProfile[1])
				{
					if (Device.RuntimePlatform == Device.Android)
					{
						bool? isLibAccess = DeviceInfo.Current.IsPhotoLibraryAuthorizationStatus;
						if (isLibAccess != null && !isLibAccess.Value)
						{
							await DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);
						}
						else
						{
							Xamarin.Forms.MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 0);
						}
					}
					else
					{
						// The iOS library path uses the same undecided-then-request check as the
						// camera, then picks the photo directly through IPhotoService.
						bool? isLibAccess = DeviceInfo.Current.IsPhotoLibraryAuthorizationStatus;
						if (isLibAccess != null && !isLibAccess.Value)
						{
							await DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);
						}
						else
						{
							bool isAllow = false;
							bool doRequest = false;
							if (isLibAccess == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
							{
								isAllow = await PhotoService.RequestPhotoLibraryAuthorized();
								doRequest = true;
							}
							if (doRequest && !isAllow)
							{
								await DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);
							}
							else
							{
								Attachment img = await DependencyService.Get<IPhotoService>().PickPhoto();
								// A cancelled pick clears the flags.
								if (img.IsCancel)
								{
									// isChoose is not touched here; it is already false from the
									// reset at the start of the handler.
									_flagImageCover = 0;
									IsEnable_Button_Next = false;
								}
								else
								{
									if (img.IsPermission)
									{
										await Navigation.PushModalAsync(new Views.Common.CropImage(img, modeSelectImage));
									}
									else
									{
										await DisplayAlert("Select Image", "Photo Library not allow", BrasaRex.Resources.StringResources.button_ok);
									}
								}
							}
						}
					}
				}
				else
				{
					if (action == actionImageProfile[2])
					{
						// Flag 2 records that the cover was reset to the default; the Save/Done
						// swap just below then applies.
						CoverPhotoImage = _defaultImageCover;
						_flagImageCover = 2;
						IsEnable_Button_Next = true;
						isChoose = true;
					}
					if (IsEnable_Button_Next == true && isChoose == true)
					{
						Save.IsVisible = true;
						Save.IsEnabled = true;
						Done.IsVisible = false;
						Done.IsEnabled = false;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private async void EmailVerification_Tapped(object sender, EventArgs e)
		{
			// VerifyEmailPage receives both the customer info and the current verification email;
			// there is none to pass when the profile request returned null.
			if (custInfo == null)
				return;
			await Navigation.PushAsync(new VerifyEmailPage(custInfo, custInfo.VerEmail));
		}

		private async void Done_Clicked(object sender, EventArgs e)
		{
			// In the NDID flow, Done runs the stored menu action with an empty argument. It then
			// clears the flag and the menu ID, so the next Done goes to the settings page.
			if (PrinoMex.Current.IsNDIDFlow)
			{
				await ContentUtils.DoSyrorelAction(this, PrinoMex.Current.NDIDMenuID, "");
				PrinoMex.Current.IsNDIDFlow = false;
				PrinoMex.Current.NDIDMenuID = null;
			}
			else
			{
				NavigationUtils.GoToSettingPage();
			}
		}
	}
}
