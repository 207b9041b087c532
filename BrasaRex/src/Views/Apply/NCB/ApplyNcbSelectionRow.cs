/*
 * Displays one selectable item as a fixed-height row: a bold name, a grey description, a grey fee
 * line and a thin bottom divider. The item is assigned through a bindable Package property. Both
 * the property setter and the property-changed handler route to SetPackage, so the labels refresh
 * whether the value comes from code or from a binding. The interface language chooses between the
 * Thai and the English name and description.
 */
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Apply.NCB
{
    public class ApplyNcbSelectionRow : AbsoluteLayout
    {
        Label nameLabel;
        Label descriptionLabel;
        Label feeLabel;

        #region Properties

        /// <summary>
        /// Two-way bindable slot for the displayed item; any change runs OnPackageChanged, which
        /// pushes the new value back through the CLR setter.
        /// </summary>
        public static readonly BindableProperty PackageProperty = BindableProperty.Create(
            propertyName: "Package",
            returnType: typeof(NCBEntity),
            declaringType: typeof(NCBEntity),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnPackageChanged);

        public NCBEntity Package
        {
            get { return GetValue(PackageProperty) as NCBEntity; }
            // SetValue with a new value triggers OnPackageChanged, which assigns the same value
            // again, so SetPackage can run more than once for a single assignment.
            set
            {
                SetValue(PackageProperty, value);
                SetPackage(value);
            }
        }

        /// <summary>
        /// Bridges binding updates to the CLR setter so label text is refreshed when the value
        /// changes through a binding.
        /// </summary>
        private static void OnPackageChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as ApplyNcbSelectionRow;
            if (control != null)
            {
                control.Package = newvalue as NCBEntity;
            }
        }

        #endregion

        public ApplyNcbSelectionRow()
        {
            // Child rectangles below use absolute y offsets within this 100-unit height, while
            // their widths are proportional to the row.
            this.HeightRequest = 100;

            nameLabel = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Start,
                IsEllipsize = true
            };
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            nameLabel.Margin = new Thickness(20, 0, 20, 0);

            // WidthProportional with width 1 spans the full row, and the y offset and height stay
            // absolute: the name sits at y 20 with height 30.
            this.Children.Add(
                nameLabel,
                new Rectangle(0, 20, 1, 30),
                AbsoluteLayoutFlags.WidthProportional);

            descriptionLabel = new CustomLabel
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.Start,
                IsEllipsize = true
            };
            descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            descriptionLabel.Margin = new Thickness(20, 0, 20, 0);

            // Description line starts at y 45 with height 20, directly under the name.
            this.Children.Add(
                descriptionLabel,
                new Rectangle(0, 45, 1, 20),
                AbsoluteLayoutFlags.WidthProportional);

            feeLabel = new CustomLabel
            {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.Start,
                IsEllipsize = true
            };
            feeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            feeLabel.Margin = new Thickness(20, 0, 20, 0);

            // Fee line starts at y 65 with height 20, ending at 85.
            this.Children.Add(
                feeLabel,
                new Rectangle(0, 65, 1, 20),
                AbsoluteLayoutFlags.WidthProportional);
            
            BoxView seperator = new BoxView
            {
                Color = (Color)Application.Current.Resources["GrayColor"],
                Opacity = 0.5
            };
            // At y 99 with height 1, the divider fills the last unit of the 100-unit row.
            this.Children.Add(
                seperator,
                new Rectangle(0, 99, 1, 1),
                AbsoluteLayoutFlags.WidthProportional);
        }

        /// <summary>
        /// Expects a non-null package, because the first field read dereferences it. When the
        /// language is "th", Thai name and description are shown; any other language gets English.
        /// The fee line is formatted identically in both cases.
        /// </summary>
        public void SetPackage(NCBEntity package)
        {
            if (PrinoMex.Current.Language == "th")
            {
                nameLabel.Text = package.NCBThai;
                descriptionLabel.Text = package.NCBDescriptionThai;
                feeLabel.Text = string.Format(ApplyResources.apply_ncb_fee_format, package.NCBFee);
            }
            else
            {
                nameLabel.Text = package.NCBEnglish;
                descriptionLabel.Text = package.NCBDescriptionEnglish;
                feeLabel.Text = string.Format(ApplyResources.apply_ncb_fee_format, package.NCBFee);
            }
        }
    }
}
