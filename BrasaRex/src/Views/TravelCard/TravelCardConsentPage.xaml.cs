/*
 * Builds a consent screen from a consent result, taking Thai text when the app language is "th"
 * and English otherwise, and adds labels, checkboxes, links and remarks to layouts declared in
 * XAML. Each checkbox stores its state in a dictionary keyed by consent type code. The OK button
 * is enabled once the user scrolls near the bottom, or when the content fits without scrolling. On
 * OK the dictionary is saved, and on success the page moves on to the customer name and info step,
 * passing along the info given to the constructor.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard.TravelCardCustInfoandAddr;
using BrasaRex.Views.Custom;
using BrasaRex.Views.PDPA;
using BrasaRex.Views.TravelCard.TravelCardCustInfoandAddr;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.PDPA.PDPAHelper;

namespace BrasaRex.Views.TravelCard
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TravelCardConsentPage : ContentPage
	{
		/// <summary>
		/// Set only by EnableButton and never reset to false. As an auto-property it raises no
		/// change by itself, so EnableButton notifies bindings by hand.
		/// </summary>
		public bool IsButtonEnabled { get; set; }

		/// <summary>
		/// Keys are consent type codes. If two checkboxes share a code, they share one entry and
		/// the last one toggled wins. The whole dictionary is sent when OK is pressed.
		/// </summary>
		private readonly IDictionary<string, bool> allConsentValue = new Dictionary<string, bool>();
		/// <summary>
		/// Read once when the page is created, so a later language change does not switch the text
		/// on this page.
		/// </summary>
		private readonly bool isThaiLanguage = PrinoMex.Current.Language == "th";

		/// <summary>
		/// Passed to CustomerNameAndInfoViewModel after a successful save.
		/// </summary>
		ValidateCustomerInfoEntity info;
		public TravelCardConsentPage(TVCConsentResultEntity consentResult, ValidateCustomerInfoEntity info)
		{
			this.info = info;

			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			// Subscribed before content is added, so each layout pass that resizes the scroll view
			// or its content re-runs the fit check.
			scrollView.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == nameof(ScrollView.ContentSize) || e.PropertyName == nameof(VisualElement.Height))
				{
					EnableButtonIfContentFits();
				}
			};

			InitializeContent(consentResult);

			// Lets XAML bindings resolve against this page's own properties.
			BindingContext = this;
		}
		private void InitializeContent(TVCConsentResultEntity consentResult)
		{
			// With no consent result the page stays empty, and the dictionary stays empty too.
			if (consentResult == null)
			{
				return;
			}

			//Label Header
			string lblheader = isThaiLanguage ? consentResult.ConsentHeaderTH : consentResult.ConsentHeaderEN;
			AddContentWithCustomTag(contentLayout, lblheader, SpanFontType.Dalviro, new Thickness(22, 14, 22, 7), "lblConsentHeader");

			//Label ConsentBody
			var consentBody = isThaiLanguage ? consentResult.ConsentBodyTH : consentResult.ConsentBodyEN;
			AddContentWithCustomTag(contentLayout, consentBody, fontType: SpanFontType.ThongTerm, labelGroupMargin: new Thickness(20, 7, 20, 7), automationIdPrefix: "lblConsentBody");

			// ConsentGroup
			if (consentResult.ConsentGroup != null)
			{
				// Numbering starts at 1 and is used in automation ids; for example, the second
				// group's header gets "lblConsentGroupHeader2".
				var index = 1;
				foreach (var group in consentResult.ConsentGroup)
				{
					//Label Group Header
					string groupHeader = !isThaiLanguage ? group?.GroupHeaderEN : group?.GroupHeaderTH;
					AddContentWithCustomTag(contentLayout, groupHeader, fontType: SpanFontType.ThongTerm, labelGroupMargin: new Thickness(20, 7, 20, 7),
						automationIdPrefix: $"lblConsentGroupHeader{index}");

					//Label Group Body
					string groupBody = !isThaiLanguage ? group?.GroupBodyEN : group?.GroupBodyTH;
					AddContentWithCustomTag(contentLayout, groupBody, fontType: SpanFontType.ThongTerm, labelGroupMargin: new Thickness(20, 7, 20, 7),
						automationIdPrefix: $"lblConsentGroupBody{index}");

					// Label ConsentType and CheckBox
					if (group.ConsentList != null)
					{
						var consentIndex = 1;
						foreach (var consentData in group.ConsentList)
						{
							//Label and Checkbox

							string ConsentText = !isThaiLanguage ? consentData?.ConsentTextEN : consentData?.ConsentTextTH;
							// The id for the third consent of group 2 is "Consent2_3", which
							// AddConsenWithCheckBox turns into "chkConsent2_3" and
							// "lblConsentConsent2_3".
							AddConsenWithCheckBox(contentLayout, ConsentText, consentData.ConsentTypeCode,
								$"Consent{index}_{consentIndex}");

							consentIndex++;
						}

					}
					index++;
				}
			}


			//Contant Footer
			var footer = isThaiLanguage ? consentResult.ConsentFooterTH : consentResult.ConsentFooterEN;
			// The footer goes into its own frame layout with zero margin, separate from the
			// scrolling body.
			AddContentWithCustomTag(footerFrameLayout, footer,
				fontType: SpanFontType.ThongTerm, labelGroupMargin: new Thickness(0, 0, 0, 0), automationIdPrefix: "lblConsentFooter");

			var footerLinkName = isThaiLanguage ? consentResult.ConsentFooterLinkTH : consentResult.ConsentFooterLinkEN;
			// The link row is built and footerFrameLinkLayout is shown only when the link text is
			// not blank. The URL is not checked here; it goes through GetValidUri only when
			// tapped.
			if (!string.IsNullOrWhiteSpace(footerLinkName))
			{
				var footerLinkUrl = isThaiLanguage ? consentResult.ConsentFooterLinkUrlTH : consentResult.ConsentFooterLinkUrlEN;

				var tapGuesture = new TapGestureRecognizer();
				tapGuesture.Tapped += (sender, e) =>
				{
					_ = Launcher.OpenAsync(PDPAHelper.GetValidUri(footerLinkUrl));
				};
				var param = new ContentWithCustomTagParam() {
					ContentLayout = footerFrameLinkLayout,
					ContentWithCustomTag = footerLinkName,
					FontType = SpanFontType.ThongTerm,
					LabelGroupMargin = new Thickness(0, 0, 0, 0),
					AutomationIdPrefix = "lblConsentFooterLink",
					SpanGesture = tapGuesture
				};
				AddContentWithCustomTag(param);

				footerFrameLinkLayout.IsVisible = true;
			}


			//Label Consent Link
			var LinkCaption = isThaiLanguage ? consentResult.LinkCaptionTH : consentResult.LinkCaptionEN;
			var LinkUrl = isThaiLanguage ? consentResult.LinkUrlTH : consentResult.LinkUrlEN;
			// Added whether or not the caption is empty.
			AddConsentLinkOpenUrl(footerLayout, LinkCaption, LinkUrl, "ConsentLink");

			// Remark
			var remarkNumber = 1;
			// Remarks are numbered from 1, so the first one gets "lblConsentRemark1". Each opens a
			// modal page with its own header and body.
			consentResult.RemarkList?.ForEach(remark =>
			{
				var remarkCaption = isThaiLanguage ? remark?.RemarkCaptionTH : remark?.RemarkCaptionEN;
				var remarkHeader = isThaiLanguage ? remark?.RemarkHeaderTH : remark?.RemarkHeaderEN;
				var remarkBody = isThaiLanguage ? remark?.RemarkBodyTH : remark?.RemarkBodyEN;
				AddConsentLinkOpenRemark(footerLayout, remarkCaption, remarkHeader, remarkBody, $"ConsentRemark{remarkNumber}");

				remarkNumber++;
			});

			//VersionLabel
			var lblConsentVersion = isThaiLanguage ? consentResult.VersionTH : consentResult.VersionEN;
			// Added last, so the version sits below the links and remarks in footerLayout.
			AddConsentVersionLabel(footerLayout, lblConsentVersion, null);

		}

		/// <summary>
		/// Content that fits without scrolling never raises Scrolled, so OK is enabled here
		/// instead. If the scroll view is not measured yet when the page appears, the check runs
		/// again once its sizes are known.
		/// </summary>
		protected override void OnAppearing()
		{
			EnableButtonIfContentFits();
		}

		/// <summary>
		/// A scroll view 600 high with 550 of content enables OK. A height or content size of 0
		/// means layout has not run yet, so the check waits for a later call.
		/// </summary>
		private void EnableButtonIfContentFits()
		{
			if (scrollView.Height > 0 && scrollView.ContentSize.Height > 0
				&& scrollView.ContentSize.Height <= scrollView.Height)
			{
				EnableButton();
			}
		}
		/// <summary>
		/// The URL is captured now and opened through the system launcher on each tap; the call's
		/// task is discarded.
		/// </summary>
		private void AddConsentLinkOpenUrl(StackLayout layout, string caption, string url, string automationIdSuffix)
		{
			TapGestureRecognizer tapGuesture = new TapGestureRecognizer();
			tapGuesture.Tapped += (sender, e) =>
			{
				_ = Launcher.OpenAsync(PDPAHelper.GetValidUri(url));
			};
			AddConsentLink(layout, caption, tapGuesture, automationIdSuffix);
		}

		/// <summary>
		/// Each tap pushes a new modal ConsentRemarkPage built from the captured header and body.
		/// </summary>
		private void AddConsentLinkOpenRemark(StackLayout layout, string caption, string remarkHeader, string remarkBody, string automationIdSuffix)
		{
			TapGestureRecognizer tapGuesture = new TapGestureRecognizer();
			tapGuesture.Tapped += (sender, e) =>
			{
				_ = Navigation.PushModalAsync(new ConsentRemarkPage(remarkHeader, remarkBody));
			};
			AddConsentLink(layout, caption, tapGuesture, automationIdSuffix);
		}

		/// <summary>
		/// The same recognizer is attached to both the caption and the arrow image, so tapping
		/// either one runs the same action.
		/// </summary>
		private void AddConsentLink(StackLayout layout, string caption, IGestureRecognizer gestureRecognizer, string automationIdSuffix)
		{
			var layoutRow3Link = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness(20, 7, 20, 0),
				Spacing = 0
			};

			var link = new CustomLabel
			{
				Text = caption,
				Style = (Style)Application.Current.Resources["Style-Label-ConsentLink"],
				VerticalOptions = LayoutOptions.Center,
				IsEllipsize = true,
				AutomationId = $"lbl{automationIdSuffix}"
			};
			link.GestureRecognizers.Add(gestureRecognizer);

			var image = new Image
			{
				Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow_right.png"),
				HeightRequest = 13,
				Aspect = Aspect.AspectFit,
				Margin = new Thickness(5, 0, 0, 0),
				AutomationId = $"img{automationIdSuffix}"
			};
			image.GestureRecognizers.Add(gestureRecognizer);

			layoutRow3Link.Children.Add(link);
			layoutRow3Link.Children.Add(image);

			layout.Children.Add(layoutRow3Link);
		}

		/// <summary>
		/// The checkbox sits in a fixed 50-unit first column, and the text wraps in the star column
		/// beside it.
		/// </summary>
		private void AddConsenWithCheckBox(StackLayout layout, string text, string consentTypeCode, string automationIdSuffix)
		{
			var grid = new Grid()
			{
				RowDefinitions = {
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(50) },
					new ColumnDefinition { Width = GridLength.Star }
				},
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			//Checkbox
			var checkbox = new SyrorelCheckBox()
			{
				Margin = new Thickness(0, -2, 0, 0),
				CheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png"),
				UnCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png"),
				ImageAutomationId = $"chk{automationIdSuffix}"
			};
			InitializeConsentCheckedEventAndConsentValue(consentTypeCode, checkbox);

			//Label
			var label = new Label
			{
				Style = (Style)Application.Current.Resources["Style-Label-Consent"],
				Text = text,
				Margin = new Thickness(0, 10, 20, 2),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				AutomationId = $"lbl{automationIdSuffix}"
			};
			// The checkbox is left in column 0 by default; only the label is moved.
			Grid.SetColumn(label, 1);

			grid.Children.Add(checkbox);
			grid.Children.Add(label);
			layout.Children.Add(grid);
		}

		/// <summary>
		/// Each consent is registered as false before any tap, so every rendered consent is sent
		/// even if it was never touched. The handler copies the current IsChecked into the entry.
		/// </summary>
		private void InitializeConsentCheckedEventAndConsentValue(string consentTypeCode, SyrorelCheckBox checkBox)
		{
			checkBox.Checked += delegate
			{
				if (checkBox.IsChecked)
				{
					allConsentValue[consentTypeCode] = true;
				}
				else
				{
					allConsentValue[consentTypeCode] = false;
				}
			};

			allConsentValue[consentTypeCode] = false;
		}
		private void BackButton_Clicked(object sender, EventArgs e)
		{
			this.PopPage();
		}

		private void OkButton_Clicked(object sender, EventArgs e)
		{
			// The waiting sign shown here is removed on each exit path: after an error, after an
			// unexpected result, and after navigation.
			TaskUtils.SafeMutipleClickAction(async () =>
			{
				FullWaitingSign.ShowWaitingSign(this);
				var result = await PrinoMex.Current.Connection.SaveTVCPDPAConsent(allConsentValue);
				// A null or error result shows an error dialog. A false Result shows the
				// unexpected-error popup. In both cases the user stays on this page.
				if (result == null || result.IsError())
				{
					await this.SafeShowErrorDialog(result);
					FullWaitingSign.RemoveWaitingSign(this);
					return;
				}
				if (!result.Result)
				{
					await ErrorUtils.PopupUnexcpectedError(this, result);
					FullWaitingSign.RemoveWaitingSign(this);
					return;
				}
				// Navigate next Step
				var viewModel = new CustomerNameAndInfoViewModel(this.info);
				// The waiting sign is removed only after the push finishes.
				await NavigationUtils.PushPageWithoutTabBar(this, new CustomerNameandInfo(viewModel));

				FullWaitingSign.RemoveWaitingSign(this);
			});
		}

		private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
		{
			try
			{
				var scrollView = sender as ScrollView;
				// The scrollable distance is content height minus view height. With 1000 of
				// content in a 600 view, yHeight is 400, so OK is enabled once ScrollY reaches
				// 380.
				var yHeight = scrollView.ContentSize.Height - scrollView.Height;
				var buffer = 20;
				if (yHeight - buffer <= e.ScrollY)
				{
					EnableButton();
				}
			}
			catch (Exception)
			{

			}
		}

		private void EnableButton()
		{
			// Never set back to false, so scrolling back up leaves OK enabled.
			IsButtonEnabled = true;
			OnPropertyChanged(nameof(IsButtonEnabled));
		}
	}
}
