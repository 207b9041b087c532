/*
 * Shows a policy header: an insurer logo, the policy number and product name, a thin divider, and
 * a two-column block with company and status captions above their values. The constructor builds
 * and positions every view once, and only the text, logo source and some font sizes change
 * afterwards. Assigning Policy, directly or through a binding, runs RefreshView, which reads
 * PrinoMex.Current for language and font settings and DeviceInfo.Current for screen width.
 * SetTopVisible and SetTopOpacity change the top elements as a group, and like RefreshView they do
 * nothing while Policy is null.
 */
using BrasaRex.Core;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    public class PolicyDetailHeader : AbsoluteLayout
    {
        Image img_CompanyIconPocDetail_insurer;
        Label lbl_PolicyNoPocDetail_insurer;

        /// <summary>
        /// The property-changed callback is what keeps the view in step with the data. Setting
        /// Policy to null leaves the earlier text on screen, because RefreshView returns early.
        /// </summary>
        public static readonly BindableProperty PolicyProperty =
            BindableProperty.Create(propertyName: "Policy", returnType: typeof(PolicyEntity), declaringType: typeof(PolicyDetailHeader), defaultValue: default(PolicyEntity), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as PolicyDetailHeader).RefreshView();
            });

        public PolicyEntity Policy
        {
            get { return (PolicyEntity)GetValue(PolicyProperty); }
            set { SetValue(PolicyProperty, value); }
        }

        // Top View
        Label lbl_ProdNamePocDetail_insurer;
        public static int countIdNumber = 0;
        BoxView line;
        AbsoluteLayout balanceView;
        Label leftTitleLabel;
        Label rightTitleLabel;
        CustomLabel lbl_CompNamePocDetail_insurer;
        Label lbl_StatusPocPocDetail_insurer;

        /// <summary>
        /// Static, so every instance shares one value. It is read while the constructor runs to
        /// suffix AutomationIds, so each header keeps the value current when it was built.
        /// </summary>
        public static int idNumber = 0;

        public PolicyDetailHeader() : base()
        {
            var isAndroid = Device.RuntimePlatform == Device.Android;

            // Top View
            img_CompanyIconPocDetail_insurer = new Image()
            {
                Aspect = Aspect.AspectFit
            };
            // With AbsoluteLayoutFlags.None the rectangle is in device units: 75x65 at x=20, y=6,
            // so the logo ends at x=95.
            this.Children.Add(
                img_CompanyIconPocDetail_insurer,
                new Rectangle(20, 6, 75, 65),
                AbsoluteLayoutFlags.None);

            // The 108 left margin keeps the text clear of the logo, which ends at 95. The field's
            // type is Label, but a CustomLabel is created so IsEllipsize can be set.
            lbl_PolicyNoPocDetail_insurer = new CustomLabel()
            {
                TextColor = Color.White,
                Margin = new Thickness(108, 0, 0, 0),
                IsEllipsize = true,
                AutomationId = "lbl_PolicyNoPocDetail_insurer_" + idNumber,
                VerticalTextAlignment = TextAlignment.Start
            };
            lbl_PolicyNoPocDetail_insurer.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Navigation");

            // A locally set FontSize takes precedence over the style's setter, so this label stays
            // at 17 whatever the style defines.
            lbl_PolicyNoPocDetail_insurer.FontSize = 17;
            this.Children.Add(
                lbl_PolicyNoPocDetail_insurer,
                new Rectangle(0, 10, 1, 50),
                AbsoluteLayoutFlags.WidthProportional);

            lbl_ProdNamePocDetail_insurer = new Label()
            {
                TextColor = Color.White,
                AutomationId = "lbl_ProdNamePocDetail_insurer_" + idNumber,
                Margin = new Thickness(108, 0, 20, 0)
            };
            lbl_ProdNamePocDetail_insurer.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            // A height of -1 is AbsoluteLayout.AutoSize, so the product name's height follows its
            // text. It starts at y=34, under the policy number.
            this.Children.Add(
                lbl_ProdNamePocDetail_insurer,
                new Rectangle(0, 34, 1, -1),
                AbsoluteLayoutFlags.WidthProportional);


            // The ARGB hex gives a translucent white divider. It sits at y=75 with a height of 1,
            // just below the logo.
            line = new BoxView()
            {
                Color = Color.FromHex("#33ffffff"),
                Margin = new Thickness(20, 0, 0, 0),
            };
            this.Children.Add(
                line,
                new Rectangle(0, 75, 1, 1),
                AbsoluteLayoutFlags.WidthProportional);

            // Placed at y=76, directly under the divider. It holds the caption row at y=16 and the
            // value row at y=32.
            balanceView = new AbsoluteLayout();
            this.Children.Add(
                balanceView,
                new Rectangle(20, 76, 1, 80),
                AbsoluteLayoutFlags.WidthProportional);

            leftTitleLabel = new Label()
            {
                TextColor = Color.White
            };
            leftTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            balanceView.Children.Add(
               leftTitleLabel,
               new Rectangle(0, 16, 0.5, 20),
               AbsoluteLayoutFlags.WidthProportional);

            rightTitleLabel = new Label()
            {
                TextColor = Color.White
            };
            rightTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            // With XProportional, x=1 and width 0.5 align the label's right edge with the
            // container's right edge, so it fills the right half.
            balanceView.Children.Add(
                rightTitleLabel,
                new Rectangle(1, 16, 0.5, 20),
                AbsoluteLayoutFlags.WidthProportional
                | AbsoluteLayoutFlags.XProportional);





            // Holds the company name in the left column, under the left caption.
            var p = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 3, Padding = new Thickness(0, 0, 1, 0) };


            // Despite its name, this stack holds the status value and is placed in the right
            // column (see 161).
            var stkleftstack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 3
            };

            lbl_CompNamePocDetail_insurer = new CustomLabel()
            {
                TextColor = Color.White,

                AutomationId = "lbl_CompNamePocDetail_insurer_" + idNumber,
                IsEllipsize = true
            };
            lbl_CompNamePocDetail_insurer.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-AvailableAmount");
            p.Children.Add(lbl_CompNamePocDetail_insurer);

            lbl_StatusPocPocDetail_insurer = new Label()
            {
                TextColor = Color.White,

                AutomationId = "lbl_StatusPocPocDetail_insurer_" + idNumber
            };
            lbl_StatusPocPocDetail_insurer.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-AvailableAmount");
            stkleftstack.Children.Add(lbl_StatusPocPocDetail_insurer);




            balanceView.Children.Add(p,
    new Rectangle(0, 32, 0.5, 30),
    AbsoluteLayoutFlags.WidthProportional);
            balanceView.Children.Add(stkleftstack,
                new Rectangle(1, 32, 0.5, 30),
                AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.XProportional);





        }

        /// <summary>
        /// Only the leaf views change. balanceView and the two stacks stay visible, so they keep
        /// their layout space.
        /// </summary>
        public void SetTopVisible(bool visible)
        {
            if (Policy == null)
            {
                return;
            }

            img_CompanyIconPocDetail_insurer.IsVisible = visible;
            lbl_PolicyNoPocDetail_insurer.IsVisible = visible;
            lbl_ProdNamePocDetail_insurer.IsVisible = visible;
            line.IsVisible = visible;
            leftTitleLabel.IsVisible = visible;
            rightTitleLabel.IsVisible = visible;
            lbl_CompNamePocDetail_insurer.IsVisible = visible;
            lbl_StatusPocPocDetail_insurer.IsVisible = visible;
        }

        /// <summary>
        /// Uses the same element set as SetTopVisible, so a fade and a hide affect the same views.
        /// </summary>
        public void SetTopOpacity(double opacity)
        {
            if (Policy == null)
            {
                return;
            }

            img_CompanyIconPocDetail_insurer.Opacity = opacity;
            lbl_PolicyNoPocDetail_insurer.Opacity = opacity;
            lbl_ProdNamePocDetail_insurer.Opacity = opacity;
            line.Opacity = opacity;
            leftTitleLabel.Opacity = opacity;
            rightTitleLabel.Opacity = opacity;
            lbl_CompNamePocDetail_insurer.Opacity = opacity;
            lbl_StatusPocPocDetail_insurer.Opacity = opacity;
        }

        public void RefreshView()
        {
            if (Policy == null)
            {
                return;
            }

            string p_PolicyNo = "";
            string p_PolicyName = "";
            // Top View
            string left_title = InsuranceResources.PolicyDetail_HeaderCompany;
            string right_title = InsuranceResources.PolicyDetail_HeaderStatus;
            string p_Company_Left = "";
            string p_Stauts_Right = "";
            if (Policy.companyCode != null && img_CompanyIconPocDetail_insurer.Source == null)
            {
                img_CompanyIconPocDetail_insurer.AutomationId = "img_CompanyIconPocDetail_insurer_" + idNumber;
                string resourceId = $"BrasaRex.Images.Insurance.{Policy.companyCode}@2x.png";
                img_CompanyIconPocDetail_insurer.Source =
                    ImageSource.FromResource(resourceId);
            }
            // Every displayed string goes through CheckNullOrEmtry, so a null field shows as empty
            // text.
            p_PolicyNo = CheckNullOrEmtry(Policy.policyNo);
            // Only the exact value "th" selects the Thai fields. Any other language, including
            // null, uses the English ones.
            if (PrinoMex.Current.Language == "th")
            {
                p_PolicyName = CheckNullOrEmtry(Policy.policyNameTh);
            }
            else
            {
                p_PolicyName = CheckNullOrEmtry(Policy.policyNameEn);
            }

            if (PrinoMex.Current.Language == "th")
            {
                p_Company_Left = CheckNullOrEmtry(Policy.companyNameTH);
            }
            else
            {
                p_Company_Left = CheckNullOrEmtry(Policy.companyNameEN);
            }
            if (PrinoMex.Current.Language == "th")
            {
                p_Stauts_Right = CheckNullOrEmtry(Policy.policyStatusTh);
            }
            else
            {
                p_Stauts_Right = CheckNullOrEmtry(Policy.policyStatusEn);
            }


            lbl_PolicyNoPocDetail_insurer.Text = p_PolicyNo;
            lbl_ProdNamePocDetail_insurer.Text = p_PolicyName;
            // Top View
            leftTitleLabel.Text = left_title;
            rightTitleLabel.Text = right_title;
            lbl_CompNamePocDetail_insurer.Text = p_Company_Left;
            lbl_StatusPocPocDetail_insurer.Text = p_Stauts_Right;

            // Screen width and EnlargeFont together choose a length threshold and a font size. For
            // example, width 390 with EnlargeFont off gives 13 and 17. A 15-character company name
            // then sets both value labels to 17.
            int subStrLength;
            int fontSize;

            if (DeviceInfo.Current.ScreenWidth < 375)
            {
                subStrLength = PrinoMex.Current.EnlargeFont ? 11 : 12;
                fontSize = 14;
            }
            else if (DeviceInfo.Current.ScreenWidth < 414)
            {
                subStrLength = PrinoMex.Current.EnlargeFont ? 10 : 13;
                fontSize = 17;
            }
            else
            {
                subStrLength = PrinoMex.Current.EnlargeFont ? 12 : 13;
                fontSize = 19;
            }

            // One long value resizes both labels, so the two columns keep matching sizes. When
            // both values are short, the font is left as it was. A size set on an earlier refresh
            // is not undone.
            if (p_Company_Left.Length > subStrLength || p_Stauts_Right.Length > subStrLength)
            {
                lbl_CompNamePocDetail_insurer.FontSize = fontSize;
                lbl_StatusPocPocDetail_insurer.FontSize = fontSize;
            }
        }

        /// <summary>
        /// Returns the value unchanged when it has text, otherwise "". This is why the Length
        /// checks above cannot meet a null.
        /// </summary>
        public string CheckNullOrEmtry(String value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            return "";
        }
    }
}
