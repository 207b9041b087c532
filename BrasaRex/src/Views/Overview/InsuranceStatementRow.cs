/*
 * Builds a white, top-to-bottom policy detail panel from one PolicyEntity, and all of the work
 * happens in the constructor. The panel holds a heading with an as-of date, then start date, end
 * date and coverage rows, a premium payment part, one three-row block per rider, and an insurer
 * contact block with a call icon. Each data row is a one-row Grid whose first column stretches,
 * and most rows are followed by a one-unit BoxView line; the order of the Children.Add calls is
 * the order on screen. Thai or English properties are chosen from the current language string.
 * After construction only the icon's tap handler runs, dialing through the IPhoneCall dependency
 * service.
 */
using BrasaRex.Base;
using current = BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
    /// <summary>
    /// Builds the policy detail section top to bottom in one pass: coverage rows, premium payment
    /// rows, optional rider blocks, then the insurer contact block. Nothing is rebuilt later, so
    /// the language, the policy data and the rider list are read once, at construction.
    /// </summary>
    public class InsuranceStatementRow : StackLayout
    {
        /// <summary>
        /// Holds the policy passed to the constructor. Inside the constructor the parameter of the
        /// same name hides this field, so the layout is built from the parameter. Label texts are
        /// set once there, and nothing reads this field again to refresh them.
        /// </summary>
        private PolicyEntity _policyDetail;
        private bool expanded = false;
        /// <summary>
        /// Vertical gaps in layout units: 12 above the first rider block, 7 between ordinary rows
        /// and their separators, 18 above the premium payment heading.
        /// </summary>
        private int HeaderAndFirstRow = 12;
        /// <summary>
        /// This value is the top margin of each ordinary row Grid and also of each separator. The
        /// visible gap between two consecutive rows is therefore 7 (separator margin) + 1 (line) +
        /// 7 (next row margin) = 15 units.
        /// </summary>
        private int betweenRow = 7;
        /// <summary>
        /// The rider heading does not use these fields. Its top margin is the literal 30, and the
        /// gap between later rider blocks is the same literal 30, set inside the rider loop.
        /// </summary>
        private int lastLineandHeader = 18;
        /// <summary>
        /// There are eleven stored separators. Each is assigned once in the constructor and added
        /// there, and the rider-premium and total-premium ones are added only when riders exist.
        /// Separators inside the rider loop are created inline and not kept in fields.
        /// </summary>
        private BoxView separatorLineStartdate;
        private BoxView separatorLineEnddate;
        private BoxView separatorLineCoverage;
        private BoxView separatorLineLastPatmentDate;
        private BoxView separatorLineNextPremiumPaymentDate;
        private BoxView separatorLinePaymentTerm;
        private BoxView separatorLinePaymentMode;
        private BoxView separatorLinePremium;
        private BoxView separatorLineLastRiderPremium;
        private BoxView separatorLineLastTotalPremium;
        private BoxView separatorLinePaymentMethod;

        /// <summary>
        /// The policy must not be null, and neither may its riderList or CompanyContactInfoEntity,
        /// because all three are dereferenced here without a check. Each row's AutomationId ends in
        /// PolicyDetailHeader.idNumber, so that value has to be set before this section is built.
        /// </summary>
        public InsuranceStatementRow(PolicyEntity _policyDetail)
        {
            // The policy is stored before anything else. The rest of the constructor reads the
            // parameter directly, so the order of this line does not affect the layout.
            this._policyDetail = _policyDetail;
            // The separators use the WhiteColor resource, so they stand out against this
            // background only as far as that resource differs from Color.White.
            this.BackgroundColor = Color.White;

            #region ########## Textname ##########
            // StartdateText holds PolicyDetail_displayCoverageInfoLeft and becomes the heading in
            // ForContact. LBPType is the caption of the start date row, and LBProductName1 the
            // caption of the end date row.
            string StartdateText = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayCoverageInfoLeft;
            string LBPType = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayStartdateLeft;
            string LBProductName1 = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayEnddateLeft;
            // LBPol captions the coverage row. LBPolHolder is the premium payment heading, and
            // LBInsName captions the payment term row.
            string LBPol = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayCoverageLeft;
            string LBPolHolder = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayPremiumPaymentInfoLeft;
            string LBInsName = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayLastPremiumPaymentTermLeft;
            // LBOwnerNameText captions the main premium row, LBSenarioName the rider premium row,
            // and LBNameapName the total premium row. The last two captions appear only when
            // riderList is not empty.
            string LBOwnerNameText = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayLastMainPremiumLeft;
            string LBSenarioName = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayLastRiderPremiumLeft;
            string LBNameapName = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayLastTotalPremiumLeft;
            // LB20 captions the last payment date row, which is placed further down than the
            // payment method row even though it is read here first.
            string LB20 = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayLastPaymentInfoLeft;
            string LBEffDate = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayNextPremiumPaymentDateLeft;
            // LBExpDate captions the payment mode row, LBValidity the payment method row, and
            // LBEffDate (declared above) the next premium payment date row.
            string LBExpDate = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayLastPaymentModeLeft;
            string LBValidity = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayLastPaymentMethodLeft;

            // Locals for the right-hand values. C# requires definite assignment, so every one of
            // them that is read later is set on both sides of each language check that follows.
            string LBNameap;
            string HeaderEmailValue;
            string LBProductNameValue;
            string LBSenarioNameValue;
            string LBInsNameValue;
            string LBOwnerNameValue;
            string LBTypeValue;
            string LB20Value;
            string LBEffDateValue;
            string LBExpDateValue;
            string LBValidityValue;
            string CurrencyTHB;
            string THB;
            string CurrencyMainPremiumTHB;
            string CurrencyRiderPremiumTHB;
            string CurrencyLastTotalPremiumTHB;
            string LastPaymentModeValue;
            string LastPaymentMethodValue;

            // The language is compared with the exact string "th". Any other value, an upper-case
            // "TH" included, falls through to the English fields. The same check is repeated for
            // every language-dependent field below.
            if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
            {
                // The currency text is "THB" in both branches, so it does not depend on the
                // language.
                CurrencyTHB = "THB";
                // THB and CurrencyTHB hold the same text. THB fills the currency column of each
                // rider coverage row. CurrencyTHB fills the coverage currency column and the rider
                // premium currency column, and it is joined onto the policy-level premium strings.
                THB = "THB";
                // The as-of text is the resource prefix followed directly by the Thai date, with
                // no space added between them. Any separating space has to come from the resource
                // string itself.
                HeaderEmailValue = BrasaRex.Resources.InsuranceResources.PolicyDetail_AsOf + _policyDetail.asOfDateTH;
                // LBProductNameValue feeds the start date row and LBInsNameValue the end date row.
                // Both are shown exactly as stored, so a null date leaves the value column blank.
                LBProductNameValue = _policyDetail.startDateTH;
                LBInsNameValue = _policyDetail.endDateTH;
                // LB20Value goes to the last payment date row and LBEffDateValue to the next
                // premium payment date row. Neither goes through CheckNullOrEmtry.
                LB20Value = _policyDetail.lastPaymentDateTH;
                LBEffDateValue = _policyDetail.nextPremiumPaymentDateTH;
            }
            else
            {
                CurrencyTHB = "THB";
                THB = "THB";
                // These are the same assignments as the Thai branch, using the EN date properties.
                // If a new value is added to one branch and not the other, the later read fails to
                // compile.
                HeaderEmailValue = BrasaRex.Resources.InsuranceResources.PolicyDetail_AsOf + _policyDetail.asOfDateEN;
                LBProductNameValue = _policyDetail.startDateEN;
                LBInsNameValue = _policyDetail.endDateEN;
                LB20Value = _policyDetail.lastPaymentDateEN;
                LBEffDateValue = _policyDetail.nextPremiumPaymentDateEN;
            }

            // Coverage is the same in every language. Its currency goes in a separate third
            // column, not into the value text.
            LBNameap = _policyDetail.coverage;
            // This is the payment term text, shown in the row captioned by LBInsName directly
            // under the premium payment heading.
            if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
            {
                LBSenarioNameValue = _policyDetail.displayPaymentTermTH;
            }
            else
            {
                LBSenarioNameValue = _policyDetail.displayPaymentTermEN;
            }

            if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
            {
                // The payment mode text goes to the row captioned by LBExpDate. It is not passed
                // through CheckNullOrEmtry, so a null mode leaves that value blank.
                LastPaymentModeValue = _policyDetail.paymentModeTH;
            }
            else
            {
                LastPaymentModeValue = _policyDetail.paymentModeEN;
            }

            // The amounts are joined with the currency code as plain strings, with no number
            // formatting. A premium of "1,200.00" shows as "1,200.00 THB", and a null premium
            // shows as " THB".
            LBTypeValue = _policyDetail.premium + " " + CurrencyTHB;
            // LBOwnerNameValue is the rider premium and LBValidityValue the total premium. Both
            // are built in every case but shown only when riderList has entries, while
            // LBTypeValue, the main premium, is always shown.
            LBOwnerNameValue = _policyDetail.lastRiderPremium + " " + CurrencyTHB;
            LBValidityValue = _policyDetail.lastTotalPremium + " " + CurrencyTHB;

            if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
            {
                // A missing payment method description shows as "-", while missing dates and
                // payment term text show blank, because they skip the check.
                LastPaymentMethodValue = CheckNullOrEmtry(_policyDetail.paymentMethodDescTH);
            }
            else
            {
                LastPaymentMethodValue = CheckNullOrEmtry(_policyDetail.paymentMethodDescEN);
            }
           
            // Rider captions are read once here and reused for every rider block in the loop.
            string LBTLicenseRider = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayRiderInfoLeft;
            // LBEmployeeNoRider captions the rider name row, LBProvinceRiderNo the rider coverage
            // row, and LBProvinceRiderPremium the rider premium row of each block.
            string LBEmployeeNoRider = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayRiderLeft;
            string LBProvinceRiderNo = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayRiderProtectionCoverageLeft;
            string LBProvinceRiderPremium = BrasaRex.Resources.InsuranceResources.PolicyDetail_displayRiderPremiumLeft;

            #endregion ########## Textname ##########

            #region ########## ForContact ##########
            // The heading row of the section. The first column stretches and pushes the as-of date
            // into the auto-sized second column at the right edge. The third column is left empty.
            Grid ForContact = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, 0, 20, 0)
            };
            // Each grid is added right after it is created, and that fixes its vertical position.
            // Moving an Add call moves the row on screen even if the grid's construction stays
            // where it is.
            this.Children.Add(ForContact);

            // The heading uses Style-Label-SubBodyMedium and the WarmGrayColor resource, as the
            // payment and rider headings do. The ordinary row captions use Style-Label-Small with
            // a fixed hex color instead.
            ForContact.Children.Add(new current.CustomLabel
            {
                Text = StartdateText,
                Style = (Style)Application.Current.Resources["Style-Label-SubBodyMedium"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"]
            }, 0, 0);
            // AutomationId is the identifier that Xamarin.UITest queries match on. Two sections
            // built while PolicyDetailHeader.idNumber holds the same value get identical
            // identifiers for this label.
            ForContact.Children.Add(new current.CustomLabel
            {
                Text = HeaderEmailValue,
                AutomationId = "lbl_AsofDTPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F"),
            }, 1, 0);

            #region ########## grid Startdate ##########

            // This is the start date row. Its 20-unit top margin sets it off from the heading, and
            // no separator is placed between the heading and this row.
            Grid AsOfGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, 20, 20, 0)
            };

            this.Children.Add(AsOfGrid);
            // Row captions here are all CustomLabel instances, while most values are plain Label.
            // The rider name value is the only data value built as a CustomLabel.
            Label LabelStartdate = new current.CustomLabel
            {
                Text = LBPType,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
            AsOfGrid.Children.Add(LabelStartdate, 0, 0);
            // The value sits in the Auto column 1 with an 8-unit left margin and end alignment, so
            // it rests against the right margin. The Star column 0 gives the caption whatever
            // width remains after the value is measured.
            Label LabelNameapValue = new Label
            {
                Text = LBProductNameValue,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),
                AutomationId = "lbl_StartDTPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                HorizontalTextAlignment = TextAlignment.End
            };
            AsOfGrid.Children.Add(LabelNameapValue, 1, 0);
            #endregion ########## grid Startdate ##########

            #region ########## separate Line ##########

            // A one-unit line with a 20-unit left inset and no right inset. It is therefore flush
            // with the right edge, while the rows above it keep a 20-unit right margin.
            separatorLineStartdate = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20 ,betweenRow, 0, 0),
                HeightRequest = 1
            };
            // Every ordinary row and separator shares the 20-unit left margin, so the lines start
            // at the same x as the captions.
            this.Children.Add(separatorLineStartdate);

            #endregion ########## separate Line ##########

            #region ########## grid Enddate ##########

            // This is the end date row, laid out the same as the start date row but with the
            // betweenRow top margin.
            Grid EnddateGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, betweenRow, 20, 0)
            };

            this.Children.Add(EnddateGrid);
            Label LabelContactNameText = new current.CustomLabel
            {
                Text = LBProductName1,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
            EnddateGrid.Children.Add(LabelContactNameText, 0, 0);
            Label LaContactNameValue = new Label
            {
                Text = LBInsNameValue,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),
                AutomationId = "lbl_EndDTPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                HorizontalTextAlignment = TextAlignment.End
            };
            EnddateGrid.Children.Add(LaContactNameValue, 1, 0);
            #endregion ########## grid Enddate ##########

            #region ########## separate Line ##########

            separatorLineEnddate = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, betweenRow, 0, 0),
                HeightRequest = 1
            };
            this.Children.Add(separatorLineEnddate);
            

            #endregion ########## separate Line ##########

            #region ########## grid Coverage ##########
            // This is the coverage row. It is the only row in the top part that fills column 2,
            // where the currency sits after the amount.
            Grid CoverageGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, betweenRow, 20, 0)
            };

            this.Children.Add(CoverageGrid);
            Label LabelCoverageText = new current.CustomLabel
            {
                Text = LBPol,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
            CoverageGrid.Children.Add(LabelCoverageText, 0, 0);
            // LBNameap is the raw coverage string, with no CheckNullOrEmtry applied. A null
            // coverage leaves the amount blank while THB still shows beside it.
            Label LaXXXXXText = new Label
            {
                Text = LBNameap,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),
                AutomationId = "lbl_CovPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                HorizontalTextAlignment = TextAlignment.End
            };
            CoverageGrid.Children.Add(LaXXXXXText, 1, 0);
            // premiumCurrency shows CurrencyTHB in column 2 of the coverage row and carries no
            // AutomationId.
            Label premiumCurrency = new Label
            {
                Text = CurrencyTHB,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),                
                HorizontalTextAlignment = TextAlignment.End
            };
            CoverageGrid.Children.Add(premiumCurrency, 2, 0);
            #endregion ########## grid Coverage ##########

            #region ########## separate Line ##########

            separatorLineCoverage = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, betweenRow, 0, 0),
                HeightRequest = 1
            };
            // The coverage separator closes the first part. The next child is the payment heading
            // with its 18-unit margin, so the gap there is larger than between ordinary rows.
            this.Children.Add(separatorLineCoverage);

            #endregion ########## separate Line ##########


            #region ########## grid Last Payment ##########

            // A section heading with no value column. The larger top margin (lastLineandHeader)
            // sets the payment part off from the coverage rows above it.
            Grid CreditTitlePayGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto }
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, lastLineandHeader, 20, 0)
            };

            this.Children.Add(CreditTitlePayGrid);
            Label LabelIssueAddressTitle = new current.CustomLabel
            {
                Text = LBPolHolder,
                Style = (Style)Application.Current.Resources["Style-Label-SubBodyMedium"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"]
            };
            CreditTitlePayGrid.Children.Add(LabelIssueAddressTitle, 0, 0);

            #endregion ########## grid Last Payment ##########

            #region ########## grid about LastPremiumPaymentTerm ##########
            // This is the payment term row, the first row under the payment heading. Its value is
            // the language-specific payment term text, shown as stored.
            Grid ForenameCreditGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, betweenRow, 20, 0)
            };

            this.Children.Add(ForenameCreditGrid);
            Label LabelInstitutionValue = new current.CustomLabel
            {
                Text = LBInsName,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
              ForenameCreditGrid.Children.Add(LabelInstitutionValue, 0, 0);

            Label LaPaymentMethodValue = new Label
            {
                Text = LBSenarioNameValue,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),
                AutomationId = "lbl_TransDTPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                HorizontalTextAlignment = TextAlignment.End
            };
            ForenameCreditGrid.Children.Add(LaPaymentMethodValue, 1, 0);
            #endregion ########## grid about LastPremiumPaymentTerm ##########

            #region ########## separate Line ##########

            this.separatorLinePaymentTerm = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20,betweenRow, 0, 0),
                HeightRequest = 1
            };
            this.Children.Add(separatorLinePaymentTerm);

            #endregion ########## separate Line ##########

            #region ########## grid About MainPremium ##########

            // This is the main premium row, shown whatever the rider count. The amount and
            // currency share one string in column 1, so column 2 stays empty here, unlike the
            // coverage row.
            Grid LanameCreditGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto }
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20,betweenRow, 20, 0)
            };

            this.Children.Add(LanameCreditGrid);
            Label LabelContact1 = new current.CustomLabel
            {
                Text = LBOwnerNameText,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
            LanameCreditGrid.Children.Add(LabelContact1, 0, 0);
            // LBTypeValue is the premium joined with " THB". A policy premium of "500" therefore
            // reads "500 THB" in a single label.
            Label LaForenameCreditValue = new Label
            {
                Text = LBTypeValue,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),
                AutomationId = "lbl_NextDueDTDTPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                HorizontalTextAlignment = TextAlignment.End
            };
            LanameCreditGrid.Children.Add(LaForenameCreditValue, 1, 0);
            #endregion ########## grid About MainPremium ##########

            #region ########## separate Line ##########

            this.separatorLinePremium = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, betweenRow, 0, 0),
                HeightRequest = 1
            };
            this.Children.Add(separatorLinePremium);
            #endregion ########## separate Line ##########

            #region ########## grid About LastRiderPremium ##########

            // This is the rider premium row. Unlike the rows around it, no Children.Add follows
            // its creation; it joins the stack only through the riderList check further down.
            Grid SurnameCreditGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, betweenRow, 20, 0)
            };
            Label LabelContact = new current.CustomLabel
            {
                Text = LBSenarioName,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
            SurnameCreditGrid.Children.Add(LabelContact, 0, 0);
            Label LaLastnameCreditValue = new Label
            {
                Text = LBOwnerNameValue,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),
                AutomationId = "lbl_PayTermPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                HorizontalTextAlignment = TextAlignment.End
            };
            SurnameCreditGrid.Children.Add(LaLastnameCreditValue, 1, 0);
            #endregion ########## grid About LastRiderPremium ##########


            #region ########## separate Line ##########

            // This separator is created whatever the rider count, but it is added only alongside
            // the rider premium row.
            this.separatorLineLastRiderPremium = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, betweenRow, 0, 0),
                HeightRequest = 1
            };
            #endregion ########## separate Line ##########

            #region ########## grid About LastTotalPremium ##########

            // This is the total premium row. It is built the same way as the rider premium row and
            // shown under the same condition.
            Grid TelephoneCreditGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, betweenRow, 20, 0)
            };

            Label LabelContact2 = new current.CustomLabel
            {
                Text = LBNameapName,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
            TelephoneCreditGrid.Children.Add(LabelContact2, 0, 0);
            // The total premium value has no AutomationId, unlike the rider premium value above
            // it.
            Label LaTelephoneCreditValue = new Label
            {
                Text = LBValidityValue,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),                
                HorizontalTextAlignment = TextAlignment.End
            };
            TelephoneCreditGrid.Children.Add(LaTelephoneCreditValue, 1, 0);
            #endregion ########## grid About LastTotalPremium ##########


            #region ########## separate Line ##########

            this.separatorLineLastTotalPremium = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, betweenRow, 0, 0),
                HeightRequest = 1
            };
           
            #endregion ########## separate Line ##########

            // Only when there is at least one rider are the rider premium and total premium rows
            // and their separators added to the layout. They are always built, but with an empty
            // rider list they are never added, so both rows disappear. Keep these four Add calls
            // in this position: it sets their place between the main premium row and the payment
            // mode row.
            if (_policyDetail.riderList.Count > 0)
            {
                // SurnameCreditGrid is the rider premium row and TelephoneCreditGrid the total
                // premium row. Each is followed by its own stored separator, so with riders the
                // payment part gains four children.
                this.Children.Add(SurnameCreditGrid);
                this.Children.Add(separatorLineLastRiderPremium);
                this.Children.Add(TelephoneCreditGrid);
                this.Children.Add(separatorLineLastTotalPremium);
            }

            #region ########## grid About LastPaymentMode ##########

            // This is the payment mode row. With riders it follows the total premium separator;
            // without riders it comes straight after the main premium separator.
            Grid AddressCreditGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, betweenRow, 20, 0)
            };

            this.Children.Add(AddressCreditGrid);
            Label LbaaIssueAddress = new current.CustomLabel
            {
                Text = LBExpDate,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };

            AddressCreditGrid.Children.Add(LbaaIssueAddress, 0, 0);
            Label LaIssueAddressValue = new Label
            {
                Text = LastPaymentModeValue,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),
                AutomationId = "lbl_PayModePocdetail_insurer_" + PolicyDetailHeader.idNumber,
                HorizontalTextAlignment = TextAlignment.End
            };
            AddressCreditGrid.Children.Add(LaIssueAddressValue, 1, 0);

            #endregion ########## grid About LastPaymentMode ##########

            #region ########## separate Line ##########

            this.separatorLinePaymentMode = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, betweenRow, 0, 0),
                HeightRequest = 1
            };
            this.Children.Add(separatorLinePaymentMode);
            #endregion ########## separate Line ##########

            #region ########## grid About LastPaymentMethod ##########

            // This is the payment method row. Its value is the only text in the payment part that
            // can show "-" in place of a missing description.
            Grid AbodeCreditGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, betweenRow, 20, 0)
            };

            this.Children.Add(AbodeCreditGrid);
            Label LbbAbode = new current.CustomLabel
            {
                Text = LBValidity,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
            AbodeCreditGrid.Children.Add(LbbAbode, 0, 0);
            Label LbPaidAbodeDateValue = new Label
            {
                Text = LastPaymentMethodValue,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),
                AutomationId = "lbl_PremiumPocdetail_insurer_" + PolicyDetailHeader.idNumber,                
                HorizontalTextAlignment = TextAlignment.End
            };
            AbodeCreditGrid.Children.Add(LbPaidAbodeDateValue, 1, 0);

            #endregion ########## grid About LastPaymentMethod ##########

            #region ########## separate Line ##########

            this.separatorLinePaymentMethod = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, betweenRow, 0, 0),
                HeightRequest = 1
            };
            this.Children.Add(separatorLinePaymentMethod);
            #endregion ########## separate Line ##########

            #region ########## grid About LastPaymentDate ##########

            // This is the last payment date row. It is placed after the payment method row even
            // though its value was read in the first language branch.
            Grid ForeignPaymentGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, betweenRow, 20, 0)
            };

            this.Children.Add(ForeignPaymentGrid);
            Label LaForeignPaymentLabel = new current.CustomLabel
            {
                Text = LB20,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
            ForeignPaymentGrid.Children.Add(LaForeignPaymentLabel, 0, 0);
            Label LalForeignPaymentValue = new Label
            {
                Text = LB20Value,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                AutomationId = "lbl_PayMethodPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                Margin = new Thickness(8, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.End
            };
            ForeignPaymentGrid.Children.Add(LalForeignPaymentValue, 1, 0);

            #endregion ########## grid About LastPaymentDate ##########

            #region ########## separate Line ##########

            this.separatorLineLastPatmentDate = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, betweenRow, 0, 0),
                HeightRequest = 1
            };
            this.Children.Add(separatorLineLastPatmentDate);

            #endregion ########## separate Line ##########

            #region ########## grid About NextPremiumPaymentDate ##########

            // This is the next premium payment date row, the last ordinary row. Its separator ends
            // the payment part, and then either the rider heading or the 40-unit spacer follows.
            Grid AbodeNextPremiumGrid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                ColumnSpacing = 0,
                Margin = new Thickness(20, betweenRow, 20, 0)
            };

            this.Children.Add(AbodeNextPremiumGrid);
            Label LbNextLastAbodeDateValue = new current.CustomLabel
            {
                Text = LBEffDate,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                TextColor = Color.FromHex("#6F5E5F")
            };
            AbodeNextPremiumGrid.Children.Add(LbNextLastAbodeDateValue, 0, 0);
            // This value label carries no AutomationId, unlike most values in the payment part.
            Label LbeAbodeDateValue = new Label
            {
                Text = LBEffDateValue,
                Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                Margin = new Thickness(8, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.End
            };
            AbodeNextPremiumGrid.Children.Add(LbeAbodeDateValue, 1, 0);

            #endregion ########## grid About NextPremiumPaymentDate ##########

            #region ########## separate Line ##########

            this.separatorLineNextPremiumPaymentDate = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, betweenRow, 0, 0),
                HeightRequest = 1
            };
            this.Children.Add(separatorLineNextPremiumPaymentDate);

            #endregion ########## separate Line ##########


            // One rider block goes in for each entry in riderList. With an empty list there is no
            // rider heading either. The order of the blocks follows the order of the list.
            if (_policyDetail.riderList.Count > 0)
            {
                #region ########## grid About Rider ##########
                // This is the rider heading. It has 30 units above it instead of betweenRow, and
                // no separator under it, so the first rider block's only gap is its own 12-unit
                // top margin.
                Grid riderTitleGrid = new Grid
                {
                    RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                    ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                    ColumnSpacing = 0,
                    Margin = new Thickness(20, 30, 20, 0)
                };

                this.Children.Add(riderTitleGrid);

                Label lbRiderTitle = new current.CustomLabel
                {
                    Text = LBTLicenseRider,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBodyMedium"],
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"]
                };
                riderTitleGrid.Children.Add(lbRiderTitle, 0, 0);

                // The first rider block sits HeaderAndFirstRow (12) below the rider heading. Every
                // block after that sits 30 below the separator before it. With three riders the
                // top margins come out as 12, 30, 30.
                int spaceProduct = HeaderAndFirstRow;
                // Each pass adds six children to this stack: three grids, each followed by a
                // separator. With two riders that comes to twelve children after the heading, in
                // list order.
                foreach (RiderDisplayEntity rider in _policyDetail.riderList)
                {
                    string lbRiderNameValue = "";
                    string lbRiderProvinceNoValue = "";
                    string lbRiderProvincePremiumValue = "";

                    // Rider coverage and premium are shown as stored, without CheckNullOrEmtry.
                    // They stay blank when missing, while a missing rider name shows "-".
                    lbRiderProvincePremiumValue = rider.riderPremium;
                    lbRiderProvinceNoValue = rider.riderProtectionCoverage;

                    // The language is checked again for each rider. Only the rider name depends on
                    // it, and the captions are the ones read before the loop.
                    if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
                    {
                        lbRiderNameValue = CheckNullOrEmtry(rider.riderNameTh);
                    }
                    else
                    {
                        lbRiderNameValue = CheckNullOrEmtry(rider.riderNameEn);
                    }

                    #region ########## grid Rider Prod ##########

                    // Unlike the other rows, the label and value columns here both take Star
                    // width, so a long rider name gets half the row instead of pushing the label
                    // aside.
                    Grid riderProdGrid = new Grid
                    {
                        RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                        ColumnSpacing = 0,
                        Margin = new Thickness(20, spaceProduct, 20, 0)
                    };
                    this.Children.Add(riderProdGrid);
                    // This is reset only after the first grid is created with the starting value,
                    // so only the first block uses the smaller gap.
                    spaceProduct = 30;
                    Label lbRiderProdName = new current.CustomLabel
                    {
                        Text = LBEmployeeNoRider,
                        HorizontalTextAlignment = TextAlignment.Start,
                        Style = (Style)Application.Current.Resources["Style-Label-Small"],
                        TextColor = Color.FromHex("#6F5E5F")
                    };
                    // Columns 0 and 1 each take one Star and the empty Auto column 2 takes none.
                    // On a 360-unit-wide stack with 20-unit side margins, each half gets (360 −
                    // 40) / 2 = 160 units, and the name keeps 152 after its 8-unit margin. Every
                    // rider block in a section uses the same AutomationId, because the id does not
                    // depend on the rider's position.
                    Label lbRiderProdNameValue = new current.CustomLabel
                    {
                        Text = lbRiderNameValue,
                        Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                        Margin = new Thickness(8, 0, 0, 0),
                        AutomationId = "lbl_RiderProdPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                        HorizontalTextAlignment = TextAlignment.End
                    };
                    riderProdGrid.Children.Add(lbRiderProdName, 0, 0);
                    riderProdGrid.Children.Add(lbRiderProdNameValue, 1, 0);

                    #region ########## separate Line ##########

                    this.Children.Add(new BoxView
                    {
                        Color = (Color)Application.Current.Resources["WhiteColor"],
                        HeightRequest = 1,
                        Margin = new Thickness(20, betweenRow, 0, 0)
                    });
                    #endregion ########## separate Line ##########

                    #endregion ########## separate Rider Prod ##########

                    #region ########## grid Rider ##########

                    // This is the rider coverage row. The caption, the coverage amount and THB
                    // take columns 0, 1 and 2, like the policy-level coverage row.
                    Grid riderGrid = new Grid
                    {
                        RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                        ColumnSpacing = 0,
                        Margin = new Thickness(20, betweenRow, 20, 0)
                    };
                    this.Children.Add(riderGrid);
                    Label lbProvinceRiderProdNo = new current.CustomLabel
                    {
                        Text = LBProvinceRiderNo,
                        Style = (Style)Application.Current.Resources["Style-Label-Small"],
                        TextColor = Color.FromHex("#6F5E5F")
                    };
                    Label lbProvinceRiderProdNoValue = new Label
                    {
                        Text = lbRiderProvinceNoValue,
                        Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                        Margin = new Thickness(8, 0, 0, 0),
                        AutomationId = "lbl_RiderSumDTPocdetail_insurer_" + PolicyDetailHeader.idNumber,
                        HorizontalTextAlignment = TextAlignment.End
                    };
                    Label baht = new Label
                    {
                        Text = THB,
                        Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                        Margin = new Thickness(8, 0, 0, 0),
                        HorizontalTextAlignment = TextAlignment.End
                    };
                    riderGrid.Children.Add(lbProvinceRiderProdNo, 0, 0);
                    riderGrid.Children.Add(lbProvinceRiderProdNoValue, 1, 0);
                    riderGrid.Children.Add(baht, 2, 0);

                    #region ########## separate Line ##########
                    this.Children.Add(new BoxView
                    {
                        Color = (Color)Application.Current.Resources["WhiteColor"],
                        HeightRequest = 1,
                        Margin = new Thickness(20, betweenRow, 0, 0)
                    });
                    #endregion ########## separate Line ##########

                    #endregion ########## grid Rider ##########

                    #region ########## grid Rider Premium ##########
                    // This is the rider premium row for one rider. It shows that rider's own
                    // premium, separate from the policy-level rider premium total shown in the
                    // payment part.
                    Grid riderPremiumGrid = new Grid
                    {
                        RowDefinitions =
                        {
                            new RowDefinition {Height =GridLength.Auto}
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                        ColumnSpacing = 0,
                        Margin = new Thickness(20, betweenRow, 20, 0)
                    };
                    this.Children.Add(riderPremiumGrid);
                    Label lbRiderPremium = new current.CustomLabel
                    {
                        Text = LBProvinceRiderPremium,
                        Style = (Style)Application.Current.Resources["Style-Label-Small"],
                        TextColor = Color.FromHex("#6F5E5F")
                    };
                    Label lbRiderPremiumValue = new Label
                    {
                        Text = lbRiderProvincePremiumValue,
                        Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                        Margin = new Thickness(8, 0, 0, 0),
                        AutomationId = "lbl_RiderPremiumPocdetail_insurer_" + PolicyDetailHeader.idNumber,                        
                        HorizontalTextAlignment = TextAlignment.End
                    };
                    // The rider premium amount and its currency sit in separate columns, while the
                    // policy-level premiums above join amount and currency into one string.
                    Label riderPremiumAbroadCurrency = new Label
                    {
                        Text = CurrencyTHB,
                        Style = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"],
                        Margin = new Thickness(8, 0, 0, 0),
                        HorizontalTextAlignment = TextAlignment.End
                    };
                    riderPremiumGrid.Children.Add(lbRiderPremium, 0, 0);
                    riderPremiumGrid.Children.Add(lbRiderPremiumValue, 1, 0);
                    riderPremiumGrid.Children.Add(riderPremiumAbroadCurrency, 2, 0);

                    #region ########## separate Line ##########
                    this.Children.Add(new BoxView
                    {
                        Color = (Color)Application.Current.Resources["WhiteColor"],
                        HeightRequest = 1,
                        Margin = new Thickness(20, betweenRow, 0, 0)
                    });
                    #endregion ########## separate Line ##########

                    #endregion ########## grid Rider Premium ##########

                }
                #endregion ########## grid About Rider ##########
            }

            #region ########## ForInstallment ##########
            // This grid is created before the contact grid but added only after the contact labels
            // are built. The order of the Add call, not the order of creation, sets its position
            // below the rider blocks.
            Grid ForInstallment = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(40) }
                        }
            };

            #endregion ########## ForInstallment ##########

            #region ########## ForInstallment ##########
            // The contact block splits its width 8:2 between the text and the call icon. The icon
            // sits on the second row, level with the detail text rather than with the heading. The
            // third row is left empty.
            Grid contact_grid = new Grid
            {
                RowDefinitions =
                        {
                            new RowDefinition {Height = GridLength.Auto},
                            new RowDefinition {Height = GridLength.Auto},
                            new RowDefinition {Height = GridLength.Auto}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                        },
                Padding = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(20, 20, 20, 20)
            };
            #endregion ########## ForInstallment ##########

            // The heading text is a resource and is the same for every policy. Only the detail
            // text and the phone number come from the policy's contact entity.
            string contact_head_text = BrasaRex.Resources.InsuranceResources.PolicyDetail_IntroductionCompanyContactInfo;
            string contact_detail_text = "";
            string CallNum = "";

            if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
            {
                // CompanyContactInfoEntity is dereferenced here without a check. A null entity
                // throws a NullReferenceException out of the constructor, even though the rows
                // above were already added to this stack.
                contact_detail_text = _policyDetail.CompanyContactInfoEntity.detailTH;
            }
            else
            {
                contact_detail_text = _policyDetail.CompanyContactInfoEntity.detailEN;
            }
            // The number is kept with its dashes. They are stripped only when the icon is tapped.
            CallNum = _policyDetail.CompanyContactInfoEntity.phoneNumber;
            // Both contact texts use Style-Label-SubBody with no text color set here, unlike the
            // gray headings above.
            Label lb_contact_info_head = new current.CustomLabel
            {
                Text = contact_head_text,
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"]
            };
            Label lb_contact_info_detail = new current.CustomLabel
            {
                Text = contact_detail_text,
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"]
            };
            // This 40-unit grid has no children and is added only to put fixed space above the
            // contact block.
            this.Children.Add(ForInstallment);

            // The icon is looked up as an embedded resource by its full manifest name. It is 40 by
            // 40 units and centred vertically in its cell.
            Image img = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Contact.icon_contact_call.png"),
                WidthRequest = 40,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // Only the image gets this recognizer, so tapping the heading or the detail text does
            // nothing.
            TapGestureRecognizer tapCall = new TapGestureRecognizer();
            // Dashes are removed from the stored number before dialing, so "02-123-4567" becomes
            // "021234567". If nothing is left after stripping, no call is made. Any exception
            // thrown while getting or using the IPhoneCall service is swallowed, so the tap then
            // does nothing and does not crash.
            tapCall.Tapped += (s, e) =>
            {
                try
                {
                    // CallNum is captured when the section is built, so later changes to the
                    // policy's phone number do not reach this handler. A null phoneNumber throws
                    // here and lands in the catch block.
                    string insurer_num = CallNum.Replace("-", string.Empty);
                    // A number made only of spaces is not empty, so it is passed to MakeCall
                    // unchanged.
                    if (!string.IsNullOrEmpty(insurer_num))
                    {
                        // DependencyService.Get returns null when no IPhoneCall implementation is
                        // registered. The exception from calling MakeCall on null also ends in the
                        // catch below.
                        DependencyService.Get<IPhoneCall>().MakeCall(insurer_num);
                    }
                }
                catch (Exception)
                {

                }
            };
            img.GestureRecognizers.Add(tapCall);
            // Each text label is wrapped in its own horizontal StackLayout with zero spacing
            // before it goes into the grid.
            StackLayout body_title = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            body_title.Children.Add(lb_contact_info_head);
            StackLayout body_title1 = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            body_title1.Children.Add(lb_contact_info_detail);
            // On a 360-unit-wide stack the 20-unit side margins leave 320 units, split 8:2 into
            // 256 for the text and 64 for the icon column. That is enough for the 40-unit icon.
            contact_grid.Children.Add(body_title, 0, 0);
            contact_grid.Children.Add(body_title1, 0, 1);
            contact_grid.Children.Add(img, 1, 1);
            // contact_detail_text comes straight from the language-specific detail field and is
            // never replaced with a default. When that field is null, the whole contact block is
            // left out, heading and call icon included. An empty string still shows the block.
            if (contact_detail_text != null)
            {
                // The 40-unit spacer is added whatever happens here, so a null detail still leaves
                // that empty space at the bottom of the section.
                this.Children.Add(contact_grid);
            }
            #endregion ########## separate Line ##########

        }

        /// <summary>
        /// Reads a field that is set to false and never changed in this class.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return this.expanded;
            }
        }

        /// <summary>
        /// Returns "-" for null or empty input, so missing text still takes up the value column.
        /// Whitespace-only strings are passed through as they are.
        /// </summary>
        public string CheckNullOrEmtry(string value)
        {
            // In this class the helper is used only for the payment method description and rider
            // names. Every other value is shown exactly as stored.
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            return "-";
        }
        /// <summary>
        /// For a null DateTime? value, ToString() returns an empty string, which leads to "-". Any
        /// other value is formatted with the full month and year format.
        /// </summary>
        public string CheckNullOrEmptyForDateTime(DateTime? value)
        {
            // Nullable<DateTime>.ToString() returns an empty string when there is no value, and
            // DateTime's own ToString always produces text, so this test depends only on whether
            // the value is present.
            if (!string.IsNullOrEmpty(value.ToString()))
            {
                return value.ToDateString_FullMonthFormat();
            }
            return "-";
        }
    }
}
