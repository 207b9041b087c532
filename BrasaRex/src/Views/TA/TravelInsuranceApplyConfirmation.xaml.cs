/*
 * Shows a read-only summary of a travel insurance application and, on Next, sends it to the server
 * before the user moves on to the terms page. The constructor takes the TAInfoEntity filled in on
 * earlier pages. OnAppearing rebuilds the summary rows in PersonalStack from that entity and from
 * the shared TADetailModel.Current. The first build is scheduled onto the main thread through
 * Loading, and later builds run directly. Next_Clicked passes the entity with a fixed transaction
 * ID to connection.KeepInfoToTemp, then pushes either the terms page or an error page depending on
 * the result.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceApplyConfirmation : ContentPage
    {
        /// <summary>
        /// Blocks a second tap on Next while a request is running. It is set in Next_Clicked,
        /// cleared by OnAppearing each time the page appears again, and cleared by Next_Clicked's
        /// catch block after an error.
        /// </summary>
        private bool _isClicked;
        /// <summary>
        /// Step indicator placed in the StatusBar container from the XAML. It is created once per
        /// page instance and is not rebuilt when the page reappears.
        /// </summary>
        private CustomStatusBar Bar;

        /// <summary>
        /// Hides the navigation bar before InitializeComponent so the page never shows the default
        /// bar. The info argument is the entity that both the summary and the later submit read
        /// from.
        /// </summary>
        public TravelInsuranceApplyConfirmation(TAInfoEntity info)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // The status passed in is read from TADetailModel.Current when the page is
            // constructed, so a status change made after that is not shown by this bar.
            Bar = new CustomStatusBar(4, TADetailModel.Current.status, 3);
            StatusBar.Children.Add(Bar);

            // Replaces the empty entity made by the field initializer, since field initializers
            // run before the constructor body. After this point the page reads and submits the
            // caller's instance itself.
            TAInfo = info;
        }
        /// <summary>
        /// Chooses between the deferred first build in Loading and the direct rebuild in
        /// OnAppearing. It becomes false only inside the main-thread callback, after the first
        /// AfterInitialForm call has run.
        /// </summary>
        bool IsFirstLoad { get; set; } = true;
        TAInfoEntity TAInfo = new TAInfoEntity();
        /// <summary>
        /// Captured once when the page is constructed. Next_Clicked uses this instance even if
        /// PrinoMex.Current.Connection is later swapped.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        int transactionID = 5;//Travel Accident Apply Confirmation
        /// <summary>
        /// Runs on every appearance, including a return from the terms page or the error page, so
        /// the summary is rebuilt each time from the current state of TAInfo and
        /// TADetailModel.Current. Any exception raised here is swallowed.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Re-enables Next when the user comes back to this page. On success and on a
                // server-side failure, Next_Clicked leaves the flag set, so this line is the only
                // thing that clears it in those cases.
                _isClicked = false;
                // The Task.Run result is not awaited, so OnAppearing returns at once on the first
                // visit and the build happens later on the main thread. On later visits the rows
                // are rebuilt synchronously.
                if (IsFirstLoad)
                    Task.Run(Loading);
                else
                    AfterInitialForm();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Marshals the first build to the main thread, because it runs on a thread-pool thread
        /// started by OnAppearing and it touches views. The try block covers only the scheduling
        /// call. Work inside the lambda runs later, and AfterInitialForm handles its own
        /// exceptions.
        /// </summary>
        async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The page binds to itself, so XAML bindings resolve against this page's
                    // members. This is assigned only on the first load.
                    BindingContext = this;
                 
                    AfterInitialForm();
                    // Set after the build so that a later appearance takes the direct path in
                    // OnAppearing.
                    IsFirstLoad = false;
                });

            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Clears PersonalStack and appends rows in a fixed order: the plan section, then one
        /// section per traveler up to five. Each row appears only when its source values are
        /// present. A waiting sign covers the page while rows are added. Any exception stops the
        /// build where it happened and leaves the rows added so far, for example a non-numeric
        /// NumOfTraveler or Total, a missing style key, or no item in Insured. The catch then
        /// removes the sign.
        /// </summary>
        private void AfterInitialForm()
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                // Without this clear, every return to the page would append a second copy of all
                // rows.
                PersonalStack.Children.Clear();

                #region Plan section
                // Style and colour come from application resources by key. The ResourceDictionary
                // indexer throws on an unknown key, which would end the build at this point.
                PersonalStack.Children.Add(new Label { Style = (Style)Application.Current.Resources["Style-Label-MainBody"], Text = TAResources.Selected_Plan, TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 30, 0, 10) });

                // Maps the policy type code to its display text: "P" gives Single_Trip and "A"
                // gives Annual_Multi_Trip. Any other non-blank code still adds the Trip_Type row,
                // but its value is empty.
                if (!string.IsNullOrWhiteSpace(TAInfo.PolicyType))
                {
                    string caseDescription = "";
                    if (TAInfo.PolicyType == enumTracePolicyType.P.ToString())
                    {
                        caseDescription = TAResources.Single_Trip;
                    }
                    else if (TAInfo.PolicyType == enumTracePolicyType.A.ToString())
                    {
                        caseDescription = TAResources.Annual_Multi_Trip;
                    }

                    PersonalStack.Children.Add(new TAEntry(TAResources.Trip_Type, caseDescription, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                }
                // Departure, destination and traveler count each need a non-blank value. For
                // example, NumOfTraveler "2" shows as "2" followed by a space and the
                // TAResources.person text.
                if (!string.IsNullOrWhiteSpace(TAInfo.Departure))
                    PersonalStack.Children.Add(new TAEntry(TAResources.Departure, TAInfo.Departure, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                if (!string.IsNullOrWhiteSpace(TAInfo.Arrival))
                    PersonalStack.Children.Add(new TAEntry(TAResources.Destination, TAInfo.Arrival, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                if (!string.IsNullOrWhiteSpace(TAInfo.NumOfTraveler))
                    PersonalStack.Children.Add(new TAEntry(TAResources.Num_Travel, TAInfo.NumOfTraveler + " " + TAResources.person, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                // The duration row is added only when both dates are set. If either date is
                // missing, the row is skipped, but each date row below still shows on its own.
                if (TAInfo.ExpirationTravelDate != null)
                {
                    if (TAInfo.EffectiveTravelDate != null)
                    {
                        TimeSpan span;
                        int result;
                        // Counts days inclusively. For an effective date of the 1st and an
                        // expiration of the 5th at the same time of day, the span is 4 days, and
                        // result is 4 + 1 = 5. TimeSpan.Days drops partial days, so a span of 4
                        // days 23 hours also gives 5.
                        DateTime dt = (DateTime)TAInfo.ExpirationTravelDate;
                        span = dt.Subtract((DateTime)TAInfo.EffectiveTravelDate);
                        result = 0;
                        // Both known policy types use the same formula. For any other PolicyType,
                        // result stays 0 and the row reads "0" followed by the day text.
                        if (TAInfo.PolicyType == enumTracePolicyType.P.ToString())
                        {
                            result = span.Days + 1;
                        }
                        else if (TAInfo.PolicyType == enumTracePolicyType.A.ToString())
                        {
                            result = span.Days + 1;
                        }
                        PersonalStack.Children.Add(new TAEntry(TAResources.Duration, result.ToString() + " " + TAResources.day, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    }
               }
                // Both dates are formatted by the ToDateStringFormat(0, false) extension. Unlike
                // the duration row, each of these rows needs only its own date.
                if (TAInfo.EffectiveTravelDate != null)
                    PersonalStack.Children.Add(new TAEntry(TAResources.Departure_Date, ((DateTime)TAInfo.EffectiveTravelDate).ToDateStringFormat(0, false), (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                if (TAInfo.ExpirationTravelDate != null)
                    PersonalStack.Children.Add(new TAEntry(TAResources.Arrival_Date, ((DateTime)TAInfo.ExpirationTravelDate).ToDateStringFormat(0, false), (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                // Shows the plan name, a line break, then the first insured entry's Total
                // formatted with N2 and multiplied visually by the traveler count. For example,
                // Total "1250.5" and NumOfTraveler "2" show "1,250.50 THB x 2" in a culture that
                // groups with commas. decimal.Parse uses the current culture, so a Total written
                // with a different decimal separator could parse differently or throw.
                if (!string.IsNullOrEmpty(TADetailModel.Current.Planname))
                    PersonalStack.Children.Add(new TAEntry(TAResources.Plan, TADetailModel.Current.Planname + Environment.NewLine + $"{string.Format("{0:N2}", decimal.Parse(TADetailModel.Current.alvavikEntity.Insured[0].Total))}" + " THB x " + TAInfo.NumOfTraveler, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                // The gate checks TAInfo.Plan, but the amount comes from TADetailModel.Current.
                // Following the example above, 1250.5 × 2 = 2501.0, shown as "2,501.00" with the
                // THB resource text. A NumOfTraveler that is blank or non-numeric throws here and
                // ends the build.
                if (!string.IsNullOrEmpty(TAInfo.Plan))
                    PersonalStack.Children.Add(new TAEntry(TAResources.Total, $"{string.Format("{0:N2}", decimal.Parse(TADetailModel.Current.alvavikEntity.Insured[0].Total) * decimal.Parse(TAInfo.NumOfTraveler))}" + " " + TAResources.THB, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
          

                // The reference number row comes from the shared model and is added only when it
                // is non-empty.
                if (!string.IsNullOrEmpty(TADetailModel.Current.RefNoTA))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtRefNo, TADetailModel.Current.RefNoTA, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));


                #endregion

                #region Personal0 Information
                // The first traveler's header is always added, even if none of its detail rows
                // below qualify.
                PersonalStack.Children.Add(new Label { Style = (Style)Application.Current.Resources["Style-Label-MainBody"], Text = TAResources.Traveler_1, TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 30, 0, 0) });
                // The name row needs both a non-blank title and a non-empty first name, and shows
                // them joined by a space. The surname is a separate row.
                if (!string.IsNullOrWhiteSpace(TAInfo.Title1) && !string.IsNullOrEmpty(TAInfo.Name1))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalName, TAInfo.Title1 + " " + TAInfo.Name1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                if (!string.IsNullOrWhiteSpace(TAInfo.LastName1))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalSurname, TAInfo.LastName1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                if (!string.IsNullOrWhiteSpace(TAInfo.Nationality1))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalNationality, TAInfo.Nationality1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                if (!string.IsNullOrWhiteSpace(TAInfo.CitizenCard1))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalCitizenId, TAInfo.CitizenCard1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                // Birth dates use ToDateStringFormat with no arguments, unlike the travel dates
                // above, which pass (0, false).
                if (TAInfo.DateOfBirth1 != null)
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBirthDate, TAInfo.DateOfBirth1.ToDateStringFormat(), (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                if (!string.IsNullOrWhiteSpace(TAInfo.Tel1))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalMobileNo, TAInfo.Tel1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                if (!string.IsNullOrWhiteSpace(TAInfo.Email1))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalEmail, TAInfo.Email1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                // All five address parts must be filled before the row appears. The text shown is
                // the prebuilt FullAddress1 from TADetailModel.Current, not a string assembled
                // from these TAInfo fields.
                if (!string.IsNullOrWhiteSpace(TAInfo.Address1) && !string.IsNullOrEmpty(TAInfo.SubDistrict1) && !string.IsNullOrEmpty(TAInfo.District1) && !string.IsNullOrEmpty(TAInfo.Province1) && !string.IsNullOrEmpty(TAInfo.ZipCode1))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalAddressInID, TADetailModel.Current.FullAddress1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                // When BnfLaw1 is true, only the beneficiary name from the shared model is shown,
                // and only if both its code and name are set. When BnfLaw1 is false, the
                // beneficiary named in TAInfo is shown instead, as title, first name and last
                // name, plus a relationship row. If BnfLaw1 is true but the model's code or name
                // is empty, no beneficiary row appears.
                if (!TADetailModel.Current.benefitcode1.IsNullOrEmpty() && !TADetailModel.Current.benefitname1.IsNullOrEmpty() && TAInfo.BnfLaw1)
                {
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit, TADetailModel.Current.benefitname1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                }
                else if (!TAInfo.BnfLaw1 && !string.IsNullOrWhiteSpace(TAInfo.BnfName1) && !string.IsNullOrEmpty(TAInfo.BnfLastName1) && !string.IsNullOrEmpty(TAInfo.BnfRelationship1))
                {
                    // The beneficiary title is not checked, so a null title still gives a leading
                    // space before the first name.
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit, TAInfo.BnfTitle1 + " " + TAInfo.BnfName1 + " " + TAInfo.BnfLastName1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalRelationship, TAInfo.BnfRelationship1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                }
                // A delivery row appears only when e-mail delivery is chosen. The physical policy
                // text is appended after a comma when post is also chosen. If post is chosen
                // without e-mail, no delivery row is added.
                if (TAInfo.ReceiveInsuranceEmail1)
                {
                    var physicalPolicy = TAInfo.ReceiveInsurancePost1 ? ", " + TAResources.txtPersonalPhysicalPolicy : "";
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalPolicyDelivery, TAResources.txtPersonalEPolicy + physicalPolicy, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                }


                // Tax details come from the shared model's per-traveler object. The null check
                // keeps a missing object from throwing, and name and ID are each shown
                // independently.
                if (TADetailModel.Current.TaxTraverller1 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller1.Taxname))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxName, TADetailModel.Current.TaxTraverller1.Taxname, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                if (TADetailModel.Current.TaxTraverller1 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller1.Taxid))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxNumber, TADetailModel.Current.TaxTraverller1.Taxid, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                // The tax address row is gated on the document address fields in TAInfo, but it
                // displays the prebuilt TaxFullAddress1 from the shared model.
                if (!string.IsNullOrWhiteSpace(TAInfo.Line1) && !string.IsNullOrEmpty(TAInfo.DocSubDistrict1) && !string.IsNullOrEmpty(TAInfo.DocDistrict1) && !string.IsNullOrEmpty(TAInfo.DocProvince1) && !string.IsNullOrEmpty(TAInfo.DocZipCode1))
                    PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalTaxAddress, TADetailModel.Current.TaxFullAddress1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                #endregion

                #region Personal2 Information
                // The traveler count is parsed again for each later section. A blank or
                // non-numeric value throws here, after the plan section and traveler 1 have been
                // added, and the catch ends the build.
                if (int.Parse(TAInfo.NumOfTraveler) >= 2)
                {
                    // Sections 2 to 5 repeat traveler 1's row rules with their own numbered
                    // fields, and each is shown only when the count reaches its number.
                    PersonalStack.Children.Add(new Label { Style = (Style)Application.Current.Resources["Style-Label-MainBody"], Text = TAResources.Traveler_2, TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 30, 0, 0) });
                    if (!string.IsNullOrWhiteSpace(TAInfo.Title2) && !string.IsNullOrEmpty(TAInfo.Name2))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalName, TAInfo.Title2 + " " + TAInfo.Name2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.LastName2))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalSurname, TAInfo.LastName2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Nationality2))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalNationality, TAInfo.Nationality2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.CitizenCard2))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalCitizenId, TAInfo.CitizenCard2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (TAInfo.DateOfBirth2 != null)
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBirthDate, TAInfo.DateOfBirth2.ToDateStringFormat(), (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Tel2))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalMobileNo, TAInfo.Tel2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Email2))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalEmail, TAInfo.Email2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Address2) && !string.IsNullOrEmpty(TAInfo.SubDistrict2) && !string.IsNullOrEmpty(TAInfo.District2) && !string.IsNullOrEmpty(TAInfo.Province2) && !string.IsNullOrEmpty(TAInfo.ZipCode2))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalAddressInID, TADetailModel.Current.FullAddress2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));


                    // Same beneficiary choice as for traveler 1: with BnfLaw2 set, the model's
                    // benefit name is shown; without it, the person from TAInfo and their
                    // relationship are shown.
                    if (!TADetailModel.Current.benefitcode2.IsNullOrEmpty() && !TADetailModel.Current.benefitname2.IsNullOrEmpty() && TAInfo.BnfLaw2)
                    {
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit, TADetailModel.Current.benefitname2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    }
                    else if (!TAInfo.BnfLaw2 && !string.IsNullOrWhiteSpace(TAInfo.BnfName2) && !string.IsNullOrEmpty(TAInfo.BnfLastName2) && !string.IsNullOrEmpty(TAInfo.BnfRelationship2))
                    {
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit,  TAInfo.BnfTitle2 + " " + TAInfo.BnfName2 + " " + TAInfo.BnfLastName2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalRelationship, TAInfo.BnfRelationship2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    }
                    if (TAInfo.ReceiveInsuranceEmail2)
                    {
                        var physicalPolicy = TAInfo.ReceiveInsurancePost2 ? ", " + TAResources.txtPersonalPhysicalPolicy : "";
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalPolicyDelivery, TAResources.txtPersonalEPolicy + physicalPolicy, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    }

                    if (TADetailModel.Current.TaxTraverller2 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller2.Taxname))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxName, TADetailModel.Current.TaxTraverller2.Taxname, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (TADetailModel.Current.TaxTraverller2 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller2.Taxid))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxNumber, TADetailModel.Current.TaxTraverller2.Taxid, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (!string.IsNullOrWhiteSpace(TAInfo.Line2) && !string.IsNullOrEmpty(TAInfo.DocSubDistrict2) && !string.IsNullOrEmpty(TAInfo.DocDistrict2) && !string.IsNullOrEmpty(TAInfo.DocProvince2) && !string.IsNullOrEmpty(TAInfo.DocZipCode2))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalTaxAddress, TADetailModel.Current.TaxFullAddress2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                }

                #endregion

                #region Personal3 Information
                // The third traveler uses the same 30-unit top margin on its header as travelers 1
                // and 2.
                if (int.Parse(TAInfo.NumOfTraveler) >= 3)
                {
                    PersonalStack.Children.Add(new Label { Style = (Style)Application.Current.Resources["Style-Label-MainBody"], Text = TAResources.Traveler_3, TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 30, 0, 0) });
                    if (!string.IsNullOrWhiteSpace(TAInfo.Title3) && !string.IsNullOrEmpty(TAInfo.Name3))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalName, TAInfo.Title3 + " " + TAInfo.Name3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.LastName3))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalSurname, TAInfo.LastName3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Nationality3))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalNationality, TAInfo.Nationality3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.CitizenCard3))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalCitizenId, TAInfo.CitizenCard3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (TAInfo.DateOfBirth3 != null)
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBirthDate, TAInfo.DateOfBirth3.ToDateStringFormat(), (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Tel3))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalMobileNo, TAInfo.Tel3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Email3))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalEmail, TAInfo.Email3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Address3) && !string.IsNullOrEmpty(TAInfo.SubDistrict3) && !string.IsNullOrEmpty(TAInfo.District3) && !string.IsNullOrEmpty(TAInfo.Province3) && !string.IsNullOrEmpty(TAInfo.ZipCode3))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalAddressInID, TADetailModel.Current.FullAddress3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (!TADetailModel.Current.benefitcode3.IsNullOrEmpty() && !TADetailModel.Current.benefitname3.IsNullOrEmpty() && TAInfo.BnfLaw3)
                    {
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit, TADetailModel.Current.benefitname3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));


                    }
                    else if (!TAInfo.BnfLaw3 && !string.IsNullOrWhiteSpace(TAInfo.BnfName3) && !string.IsNullOrEmpty(TAInfo.BnfLastName3) && !string.IsNullOrEmpty(TAInfo.BnfRelationship3))
                    {
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit, TAInfo.BnfTitle3 + " " + TAInfo.BnfName3 + " " + TAInfo.BnfLastName3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalRelationship, TAInfo.BnfRelationship3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    }
                    if (TAInfo.ReceiveInsuranceEmail3)
                    {
                        var physicalPolicy = TAInfo.ReceiveInsurancePost3 ? ", " + TAResources.txtPersonalPhysicalPolicy : "";
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalPolicyDelivery, TAResources.txtPersonalEPolicy + physicalPolicy, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    }

                    if (TADetailModel.Current.TaxTraverller3 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller3.Taxname))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxName, TADetailModel.Current.TaxTraverller3.Taxname, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (TADetailModel.Current.TaxTraverller3 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller3.Taxid))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxNumber, TADetailModel.Current.TaxTraverller3.Taxid, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (!string.IsNullOrWhiteSpace(TAInfo.Line3) && !string.IsNullOrEmpty(TAInfo.DocSubDistrict3) && !string.IsNullOrEmpty(TAInfo.DocDistrict3) && !string.IsNullOrEmpty(TAInfo.DocProvince3) && !string.IsNullOrEmpty(TAInfo.DocZipCode3))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalTaxAddress, TADetailModel.Current.TaxFullAddress3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                }

                #endregion

                #region Personal4 Information
                // From the fourth traveler on, the header's top margin grows: 40 here and 50 for
                // the fifth.
                if (int.Parse(TAInfo.NumOfTraveler) >= 4)
                {
                    PersonalStack.Children.Add(new Label { Style = (Style)Application.Current.Resources["Style-Label-MainBody"], Text = TAResources.Traveler_4, TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 40, 0, 0) });
                    if (!string.IsNullOrWhiteSpace(TAInfo.Title4) && !string.IsNullOrEmpty(TAInfo.Name4))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalName, TAInfo.Title4 + " " + TAInfo.Name4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.LastName4))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalSurname, TAInfo.LastName4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Nationality4))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalNationality, TAInfo.Nationality4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.CitizenCard4))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalCitizenId, TAInfo.CitizenCard4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (TAInfo.DateOfBirth4 != null)
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBirthDate, TAInfo.DateOfBirth4.ToDateStringFormat(), (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Tel4))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalMobileNo, TAInfo.Tel4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Email4))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalEmail, TAInfo.Email4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Address4) && !string.IsNullOrEmpty(TAInfo.SubDistrict4) && !string.IsNullOrEmpty(TAInfo.District4) && !string.IsNullOrEmpty(TAInfo.Province4) && !string.IsNullOrEmpty(TAInfo.ZipCode4))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalAddressInID, TADetailModel.Current.FullAddress4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (!TADetailModel.Current.benefitcode4.IsNullOrEmpty() && !TADetailModel.Current.benefitname4.IsNullOrEmpty() && TAInfo.BnfLaw4)
                    {
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit, TADetailModel.Current.benefitname4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    }
                    else if (!TAInfo.BnfLaw4 && !string.IsNullOrWhiteSpace(TAInfo.BnfName4) && !string.IsNullOrEmpty(TAInfo.BnfLastName4) && !string.IsNullOrEmpty(TAInfo.BnfRelationship4))
                    {
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit, TAInfo.BnfTitle4 + " " + TAInfo.BnfName4 + " " + TAInfo.BnfLastName4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalRelationship, TAInfo.BnfRelationship4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    }
                    if (TAInfo.ReceiveInsuranceEmail4)
                    {
                        var physicalPolicy = TAInfo.ReceiveInsurancePost4 ? ", " + TAResources.txtPersonalPhysicalPolicy : "";
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalPolicyDelivery, TAResources.txtPersonalEPolicy + physicalPolicy, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    }

                    if (TADetailModel.Current.TaxTraverller4 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller4.Taxname))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxName, TADetailModel.Current.TaxTraverller4.Taxname, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (TADetailModel.Current.TaxTraverller4 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller4.Taxid))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxNumber, TADetailModel.Current.TaxTraverller4.Taxid, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (!string.IsNullOrWhiteSpace(TAInfo.Line4) && !string.IsNullOrEmpty(TAInfo.DocSubDistrict4) && !string.IsNullOrEmpty(TAInfo.DocDistrict4) && !string.IsNullOrEmpty(TAInfo.DocProvince4) && !string.IsNullOrEmpty(TAInfo.DocZipCode4))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalTaxAddress, TADetailModel.Current.TaxFullAddress4, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                }
                #endregion

                #region Personal5 Information
                // This is the last traveler section, so a count above five shows details for the
                // first five travelers only.
                if (int.Parse(TAInfo.NumOfTraveler) >= 5)
                {
                    PersonalStack.Children.Add(new Label { Style = (Style)Application.Current.Resources["Style-Label-MainBody"], Text = TAResources.Traveler_5, TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 50, 0, 0) });
                    if (!string.IsNullOrWhiteSpace(TAInfo.Title5) && !string.IsNullOrEmpty(TAInfo.Name5))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalName, TAInfo.Title5 + " " + TAInfo.Name5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.LastName5))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalSurname, TAInfo.LastName5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Nationality5))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalNationality, TAInfo.Nationality5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.CitizenCard5))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalCitizenId, TAInfo.CitizenCard5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (TAInfo.DateOfBirth5 != null)
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBirthDate, TAInfo.DateOfBirth5.ToDateStringFormat(), (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Tel5))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalMobileNo, TAInfo.Tel5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Email5))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalEmail, TAInfo.Email5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    if (!string.IsNullOrWhiteSpace(TAInfo.Address5) && !string.IsNullOrEmpty(TAInfo.SubDistrict5) && !string.IsNullOrEmpty(TAInfo.District5) && !string.IsNullOrEmpty(TAInfo.Province5) && !string.IsNullOrEmpty(TAInfo.ZipCode5))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalAddressInID, TADetailModel.Current.FullAddress5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (!TADetailModel.Current.benefitcode5.IsNullOrEmpty() && !TADetailModel.Current.benefitname5.IsNullOrEmpty() && TAInfo.BnfLaw5)
                    {
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit, TADetailModel.Current.benefitname5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    }
                    else if (!TAInfo.BnfLaw5 && !string.IsNullOrWhiteSpace(TAInfo.BnfName5) && !string.IsNullOrEmpty(TAInfo.BnfLastName5) && !string.IsNullOrEmpty(TAInfo.BnfRelationship5))
                    {
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalBenefit, TAInfo.BnfTitle5 + " " + TAInfo.BnfName5 + " " +  TAInfo.BnfLastName5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalRelationship, TAInfo.BnfRelationship5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    }
                    if (TAInfo.ReceiveInsuranceEmail5)
                    {
                        var physicalPolicy = TAInfo.ReceiveInsurancePost5 ? ", " + TAResources.txtPersonalPhysicalPolicy : "";
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalPolicyDelivery, TAResources.txtPersonalEPolicy + physicalPolicy, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                    }

                    if (TADetailModel.Current.TaxTraverller5 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller5.Taxname))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxName, TADetailModel.Current.TaxTraverller5.Taxname, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (TADetailModel.Current.TaxTraverller5 != null && !string.IsNullOrEmpty(TADetailModel.Current.TaxTraverller5.Taxid))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtTaxNumber, TADetailModel.Current.TaxTraverller5.Taxid, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));

                    if (!string.IsNullOrWhiteSpace(TAInfo.Line5) && !string.IsNullOrEmpty(TAInfo.DocSubDistrict5) && !string.IsNullOrEmpty(TAInfo.DocDistrict5) && !string.IsNullOrEmpty(TAInfo.DocProvince5) && !string.IsNullOrEmpty(TAInfo.DocZipCode5))
                        PersonalStack.Children.Add(new TAEntry(TAResources.txtPersonalTaxAddress, TADetailModel.Current.TaxFullAddress5, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]));
                }
                #endregion

                // The waiting sign is removed here when the whole build succeeds. If an exception
                // is swallowed by the catch below, it is removed there instead.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
                // Removes the waiting sign after a failed build so the page stays usable. No error
                // is shown, and the rows added before the failure stay visible.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Returns to the previous page without sending anything. TAInfo keeps any data the caller
        /// put into it.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

     
        /// <summary>
        /// Sends the application, then navigates according to the result. The method is async void,
        /// so its own catch is the only thing that handles errors from the request or the
        /// navigation.
        /// </summary>
        private async void Next_Clicked(object sender, EventArgs e)
        {
            // Ignores taps while an earlier tap is still running or after it has already navigated
            // away. OnAppearing clears the flag when the user comes back.
            if (_isClicked)
                return;
         
            try
            {
                _isClicked = true;
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                // The same TAInfo instance is sent and then handed to the next page, so both work
                // with one entity.
                ResultEntity res = await connection.KeepInfoToTemp(transactionID, TAInfo);
                // The sign is removed before branching so that it is gone on both the success and
                // the failure path.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                // On success, the flag stays set, which keeps Next inert until this page appears
                // again.
                if (res.Result)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceApplyTermAndCon(TAInfo));

                }
                else
                {
                    // A server-side failure always opens the error page. When IsUnsuccessPage is
                    // true, the page shows the server's message. In any other case, including
                    // false or null, it shows the generic TAResources.Error_TranSessionState text.
                    if (res.IsUnsuccessPage == true)
                        await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(res.ErrorMessage));
                    else
                        await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                }
            }
            catch (Exception ex)
            {
                // An exception leaves the user on this page, so the sign is removed and the flag
                // is cleared to allow another attempt before the error dialog is shown.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                _isClicked = false;
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
