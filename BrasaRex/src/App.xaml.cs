/*
 * Picks the first screen at launch and relays app lifecycle events. The constructor sets fonts and
 * resources and marks emulators as rooted. It then waits up to five seconds for an announcement
 * from PrinoMex.Current.Connection. A usable announcement leads to an alert or block page;
 * otherwise control falls through USB-debug blocking, walkthrough and login pages, and the chosen
 * page is wrapped in a NavigationPage. On iOS, OnSleep covers the screen with a modal HiddenPage
 * for logged-in users and OnResume removes it, while MessagingCenter messages switch that cover on
 * or off.
 */
#region

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Services.Api;
using BrasaRex.Services.Converter;
using BrasaRex.Templates;
using BrasaRex.Views.Common;
using BrasaRex.Views.Login;
using BrasaRex.Views.Splash;
using BrasaRex.Views.Walkthrough;
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Notification;
using static BrasaRex.Services.FacebookApiUtils;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

#endregion



namespace BrasaRex
{
	// ReSharper disable RedundantNameQualifier
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class App : Xamarin.Forms.Application
	{
		/// <summary>
		/// Stays null until Handle_LayoutChanged has run at least once.
		/// </summary>
		public Xamarin.Forms.AbsoluteLayout MainLayout => _mainLayout;

		public App()
		{
			PrinoMex.Init();
			Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, WindowSoftInputModeAdjust.Resize);

			InitializeComponent();
			FontUtils.UpdateFontStyles();
			FontTvcUtils.UpdateFontStyles();
			FontSwiftUtils.UpdateFontStyles();
			// Runs after InitializeComponent, so any CommonTemplate key that is also defined in
			// XAML overwrites the XAML value.
			MergeResources(new CommonTemplate());

			// An emulator is treated exactly like a rooted device in every later check.
			if (isEmulator())
			{
				DeviceInfo.Current.IsDeviceRooted = true;
			}

			// With the USB-debug check turned off, the flag is cleared, so BlockUsbDebugPage can
			// never be chosen below.
			if (!PrinoMex.IsCheckUsbDebug)
			{
				DeviceInfo.Current.IsEnableUsbDebug = false;
			}

			PrinoMex.Current.ShownJailBreak = true;
			if (!PrinoMex.Current.DateOfJailBreak.HasValue)
			{
				PrinoMex.Current.DateOfJailBreak = DateTime.Now.AddDays(-1).Date;
			}

			// Both values stay empty unless the device GUID and CustIdMd5 are both non-blank; then
			// both are sent to the announcement call.
			String custIdMd5 = "";
			string guid = "";
			if (!string.IsNullOrWhiteSpace(SyrorelIdentity.Current.MyDeviceGuid) && !string.IsNullOrWhiteSpace(SyrorelIdentity.Current.CustIdMd5))
			{
				custIdMd5 = SyrorelIdentity.Current.CustIdMd5;
				guid = SyrorelIdentity.Current.MyDeviceGuid;
			}

			// If the call has not finished within five seconds, announce keeps this empty entity.
			// If the call returns null, the final fallback branch is taken instead.
			AnnouncementEntity announce = new AnnouncementEntity();
			_ = Task.Run(async () =>
			{
				AnnouncementEntity a = await PrinoMex.Current.Connection.GetJailBreakDisplay(null, custIdMd5, guid,
					DeviceInfo.Current.IsDeviceRooted, false, true, true);
				announce = a;
			}).Wait(TimeSpan.FromSeconds(5));

			String jailbreakMessage = "";
			// In "sim" mode any announcement is ignored and only the fallback chain runs.
			if (announce != null && PrinoMex.Current.Mode != "sim")
			{
				if (announce != null && !announce.IsError() && !announce.AnnouncementEN.IsNullOrEmpty() &&
				    !announce.AnnouncementTH.IsNullOrEmpty())
				{
					// ShownJailBreak stays true unless the announcement has no error and both
					// English and Thai texts. Language "en" selects English; any other value
					// selects Thai.
					PrinoMex.Current.ShownJailBreak = false;

					if (PrinoMex.Current.Language == "en")
					{
						jailbreakMessage = announce.AnnouncementEN;
					}
					else
					{
						jailbreakMessage = announce.AnnouncementTH;
					}
				}

				// The whole stored date is compared with today's date. Line 61 seeds yesterday so
				// the first run always enters this branch.
				if (PrinoMex.Current.DateOfJailBreak.Value.Date != DateTime.Now.Date ||
				    DeviceInfo.Current.IsDeviceRooted)
				{
					// Warnings open JailBreakAlertPage. Its fifth argument is the rooted flag for
					// returning users and false otherwise. A message that is not a warning opens
					// JailBreakBlockPage.
					if (!string.IsNullOrEmpty(jailbreakMessage) && announce.IsWarning)
					{
						if (PrinoMex.Current.IsReturning())
						{
							NextPage = new JailBreakAlertPage(announce, DeviceInfo.Current.IsDeviceRooted, custIdMd5, guid, DeviceInfo.Current.IsDeviceRooted, true);
						}
						else
						{
							NextPage = new JailBreakAlertPage(announce, DeviceInfo.Current.IsDeviceRooted, custIdMd5, guid, false, true);
						}
					}
					else if (!string.IsNullOrEmpty(jailbreakMessage) && !announce.IsWarning)
					{
						NextPage = new JailBreakBlockPage(announce);
					}
					else
					{
						// The fallback order is: Android with USB debugging gets
						// BlockUsbDebugPage; next, the walkthrough if not yet shown; then
						// LoginReturningPage for returning users; else LoginPage.
						if (Device.RuntimePlatform == Device.Android && DeviceInfo.Current.IsEnableUsbDebug)
						{
							NextPage = new BlockUsbDebugPage();
						}
						else
						{
							if (!PrinoMex.Current.HasShownWalkThrough)
							{
								NextPage = new WalkthroughPage();
							}
							else
							{
								if (PrinoMex.Current.IsReturning())
								{
									NextPage = new LoginReturningPage();
								}
								else
								{
									NextPage = new LoginPage();
								}
							}
						}
					}
				}
				else
				{
					if (Device.RuntimePlatform == Device.Android && DeviceInfo.Current.IsEnableUsbDebug) // Android only
					{
						NextPage = new BlockUsbDebugPage();
					}
					else
					{
						if (!PrinoMex.Current.HasShownWalkThrough)
						{
							NextPage = new WalkthroughPage();
						}
						else
						{
							if (PrinoMex.Current.IsReturning())
							{
								NextPage = new LoginReturningPage();
							}
							else
							{
								NextPage = new LoginPage();
							}
						}
					}
				}
			}
			else
			{
				if (Device.RuntimePlatform == Device.Android && DeviceInfo.Current.IsEnableUsbDebug) // Android only
				{
					NextPage = new BlockUsbDebugPage();
				}
				else
				{
					if (!PrinoMex.Current.HasShownWalkThrough)
					{
						NextPage = new WalkthroughPage();
					}
					else
					{
						if (PrinoMex.Current.IsReturning())
						{
							NextPage = new LoginReturningPage();
						}
						else
						{
							NextPage = new LoginPage();
						}
					}
				}
			}

			var navPage = new NavigationPage(NextPage)
			{
			};

			this.MainPage = navPage;

			// A "disallow-hidden-screen" message stops the next OnSleep from pushing HiddenPage.
			// OnResume turns the flag back on.
			if (Device.RuntimePlatform == Device.iOS)
			{
				Xamarin.Forms.MessagingCenter.Subscribe<object>(this, "disallow-hidden-screen", obj =>
				{
					_allowHiddenScreen = false;
				});

				Xamarin.Forms.MessagingCenter.Subscribe<object>(this, "allow-hidden-screen", obj =>
				{
					_allowHiddenScreen = true;
				});
			}

			// The deferred deep link check runs only while no deferred link is recorded and the
			// walkthrough is still unseen.
			if (!PrinoMex.Current.IsDeferredDeepLink && !PrinoMex.Current.HasShownWalkThrough)
			{
				DeferredDeeplink.CheckDeeplinkNewVersion();
			}

			
			AppLifeCycleTracker.Instance.Init(this);
		}

		private bool isEmulator()
		{
			// Only Virtual counts as an emulator; Unknown and any other value count as physical.
			switch (Xamarin.Essentials.DeviceInfo.DeviceType)
			{
				case Xamarin.Essentials.DeviceType.Physical:
					return false;
				case Xamarin.Essentials.DeviceType.Virtual:
					return true;
				case Xamarin.Essentials.DeviceType.Unknown:
					return false;
				default:
					return false;
			}
		}

		private void MergeResources(Xamarin.Forms.ResourceDictionary dict)
		{
			// Assigning by key replaces entries that already exist instead of throwing on
			// duplicates.
			foreach(var key in dict.Keys) 
				Xamarin.Forms.Application.Current.Resources[key]=dict[key];
		}

		protected override void OnStart()
		{
			PrinoMex.Current.PostEvent("ApplicationFlow", "OpenApplication", "Y");

			//Analytics start open application
			PrinoMex.Current.SendAnalyticsEvent("user_engagement", "Action", "Login");
	
			Services.FacebookApiUtils.ActivateApp();
			AppLifeCycleTracker.Instance.OnStart();
		}

		protected override void OnSleep()
		{
			DateTime now = DateTime.Now;
			// Stays DateTime.MinValue until the first sleep.
			_lastSleepTime = now;

			if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
			{
				// The modal is pushed without animation, so the cover is already in place when the
				// app is backgrounded.
				if (PrinoMex.Current.Connection.LoggedIn && _allowHiddenScreen)
				{
					hiddenPage = new HiddenPage();
					this.MainPage.Navigation.PushModalAsync(hiddenPage, false);
				}
			}

			AppLifeCycleTracker.Instance.OnSleep();
		}

		protected override void OnResume()
		{

			if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
			{
				if (hiddenPage != null)
				{
					// The page is popped only when HiddenPage is the top modal, so another modal
					// on top is left alone. The reference is cleared either way.
					if (this.MainPage.Navigation.ModalStack.Count > 0 && this.MainPage.Navigation.ModalStack[this.MainPage.Navigation.ModalStack.Count - 1] is HiddenPage)
					{
						this.MainPage.Navigation.PopModalAsync(false);
					}

					hiddenPage = null;
				}

				_allowHiddenScreen = true;
			}


			var diffTime = DateTime.Now.Subtract(_lastSleepTime).TotalSeconds;

			// Screens that subscribe to "app-resume" hear of it here, after any HiddenPage has
			// been removed.
			MessagingCenter.Send<object>(this, "app-resume");

			AppLifeCycleTracker.Instance.OnResume();
		}

		void Handle_LayoutChanged(object sender, System.EventArgs e)
		{
			// The cast gives null if the sender is not an AbsoluteLayout, which resets MainLayout.
			_mainLayout = sender as Xamarin.Forms.AbsoluteLayout;
		}

		Xamarin.Forms.AbsoluteLayout _mainLayout;
		Xamarin.Forms.Page NextPage;
		DateTime _lastSleepTime = DateTime.MinValue;
		bool _allowHiddenScreen = true;
		HiddenPage hiddenPage;
	}
}
