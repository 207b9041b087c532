/*
 * Three-tab strip on an AbsoluteLayout that tracks which of the asset, liability and insurance
 * tabs is selected. A click handler turns one of three bindable flags on and the other two off,
 * then raises Tabbed. Each flag's change callback repaints the three button colors when its new
 * value is true. The Rec properties hold layout bounds for the buttons and their underline boxes.
 * The label texts are loaded from localized resources at construction and again whenever a
 * language-change message arrives.
 */
using BrasaRex.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tabbar : AbsoluteLayout
    {
        /// <summary>
        /// Backing fields for the color and text properties; they are assigned only through their
        /// setters, so every change raises a notification.
        /// </summary>
        private Color _firstButtonColor;
        private Color _secondButtonColor;
        private Color _thirdButtonColor;
        private string _assetText;
        private string _liabilityText;
        private string _insuranceText;

        /// <summary>
        /// Raised only after a click handler has updated all three flags, so subscribers see the
        /// new selection. The sender is this Tabbar and the args are the original click args.
        /// </summary>
        public event EventHandler Tabbed;

        /// <summary>
        /// Default is true and the binding mode is TwoWay, so selection changes made by the buttons
        /// flow back to the bound source.
        /// </summary>
        public bool IsAsset
        {
            get { return (bool)GetValue(IsAssetProperty); }
            set { SetValue(IsAssetProperty, value); }
        }

        public bool IsInsurance
        {
            get { return (bool)GetValue(IsInsuranceProperty); }
            set { SetValue(IsInsuranceProperty, value); }
        }

        public bool IsLiability
        {
            get { return (bool)GetValue(IsLiabilityProperty); }
            set { SetValue(IsLiabilityProperty, value); }
        }

        /// <summary>
        /// Defaults to true; setting it stores and notifies the value and has no other effect in
        /// this class.
        /// </summary>
        public bool IsHasFirstTab
        {
            get { return (bool)GetValue(IsHasFirstTabProperty); }
            set { SetValue(IsHasFirstTabProperty, value); }
        }

        public bool IsHasSecondTab
        {
            get { return (bool)GetValue(IsHasSecondTabProperty); }
            set { SetValue(IsHasSecondTabProperty, value); }
        }

        public bool IsHasThirdTab
        {
            get { return (bool)GetValue(IsHasThirdTabProperty); }
            set { SetValue(IsHasThirdTabProperty, value); }
        }

        /// <summary>
        /// Stored layout rectangles with no change callbacks; changing one only updates the value
        /// that bindings read.
        /// </summary>
        public Rectangle RecAsset
        {
            get { return (Rectangle)GetValue(RecAssetProperty); }
            set { SetValue(RecAssetProperty, value); }
        }

        public Rectangle RecAssetBoxView
        {
            get { return (Rectangle)GetValue(RecAssetBoxViewProperty); }
            set { SetValue(RecAssetBoxViewProperty, value); }
        }

        public Rectangle RecInsurance
        {
            get { return (Rectangle)GetValue(RecInsuranceProperty); }
            set { SetValue(RecInsuranceProperty, value); }
        }

        public Rectangle RecInsuranceBoxView
        {
            get { return (Rectangle)GetValue(RecInsuranceBoxViewProperty); }
            set { SetValue(RecInsuranceBoxViewProperty, value); }
        }

        public Rectangle RecLiability
        {
            get { return (Rectangle)GetValue(RecLiabilityProperty); }
            set { SetValue(RecLiabilityProperty, value); }
        }

        public Rectangle RecLiabilityBoxView
        {
            get { return (Rectangle)GetValue(RecLiabilityBoxViewProperty); }
            set { SetValue(RecLiabilityBoxViewProperty, value); }
        }


        /// <summary>
        /// The default of true matches the constructor, which already highlights the first button.
        /// </summary>
        public static readonly BindableProperty IsAssetProperty = BindableProperty.Create("IsAsset", typeof(bool), typeof(Tabbar), true, BindingMode.TwoWay, null,
             new BindableProperty.BindingPropertyChangedDelegate(OnIsAssetChanged));

        /// <summary>
        /// Recolors only when the new value is true; setting false leaves the colors alone. For
        /// example, setting IsAsset to false on its own keeps the first button highlighted, so the
        /// colors follow whichever flag was last turned on.
        /// </summary>
        private static void OnIsAssetChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var tabbar = bindable as Tabbar;
            // Assigns the incoming value back to the property, which already holds it at this
            // point.
            tabbar.IsAsset = (bool)newvalue;
            if (tabbar.IsAsset)
            {
                tabbar.FirstButtonColor = tabbar.TabbedColor;
                tabbar.SecondButtonColor = tabbar.UnTabbedColor;
                tabbar.ThirdButtonColor = tabbar.UnTabbedColor;
            }
        }

        public static readonly BindableProperty IsInsuranceProperty = BindableProperty.Create("IsInsurance", typeof(bool), typeof(Tabbar), false, BindingMode.TwoWay, null,
            new BindableProperty.BindingPropertyChangedDelegate(OnIsInsuranceChanged));
        /// <summary>
        /// Insurance maps to the third button, so a true value highlights the third button and dims
        /// the first two.
        /// </summary>
        private static void OnIsInsuranceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var tabbar = bindable as Tabbar;
            tabbar.IsInsurance = (bool)newvalue;
            if (tabbar.IsInsurance)
            {
                tabbar.FirstButtonColor = tabbar.UnTabbedColor;
                tabbar.SecondButtonColor = tabbar.UnTabbedColor;
                tabbar.ThirdButtonColor = tabbar.TabbedColor;
            }

        }

        public static readonly BindableProperty IsLiabilityProperty = BindableProperty.Create("IsLiability", typeof(bool), typeof(Tabbar), false, BindingMode.TwoWay, null,
            new BindableProperty.BindingPropertyChangedDelegate(OnIsLiabilityChanged));

        /// <summary>
        /// Liability maps to the second button, matching SecondButon_Clicked, so a true value
        /// highlights the middle button.
        /// </summary>
        private static void OnIsLiabilityChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var tabbar = bindable as Tabbar;
            tabbar.IsLiability = (bool)newvalue;
            if (tabbar.IsLiability)
            {
                tabbar.FirstButtonColor = tabbar.UnTabbedColor;
                tabbar.SecondButtonColor = tabbar.TabbedColor;
                tabbar.ThirdButtonColor = tabbar.UnTabbedColor;
            }

        }

        public static readonly BindableProperty IsHasFirstTabProperty = BindableProperty.Create("IsHasFirstTab", typeof(bool), typeof(Tabbar), true, BindingMode.TwoWay, null,
            new BindableProperty.BindingPropertyChangedDelegate(OnHasFirstTabChanged));

        /// <summary>
        /// Only writes the value back; no colors or layout change here.
        /// </summary>
        private static void OnHasFirstTabChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var tabbar = bindable as Tabbar;
            tabbar.IsHasFirstTab = (bool)newvalue;
        }

        public static readonly BindableProperty IsHasSecondTabProperty = BindableProperty.Create("IsHasSecondTab", typeof(bool), typeof(Tabbar), true, BindingMode.TwoWay, null,
            new BindableProperty.BindingPropertyChangedDelegate(OnHasSecondTabChanged));

        private static void OnHasSecondTabChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var tabbar = bindable as Tabbar;
            tabbar.IsHasSecondTab = (bool)newvalue;
        }

        public static readonly BindableProperty IsHasThirdTabProperty = BindableProperty.Create("IsHasThirdTab", typeof(bool), typeof(Tabbar), true, BindingMode.TwoWay, null,
            new BindableProperty.BindingPropertyChangedDelegate(OnHasThirdTabChanged));

        private static void OnHasThirdTabChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var tabbar = bindable as Tabbar;
            tabbar.IsHasThirdTab = (bool)newvalue;
        }

        /// <summary>
        /// Defaults as X, Y, width, height. With proportional X and width, the X values 0, 0.5 and
        /// 1 put the buttons at left, centre and right. Widths of 0.33 + 0.33 + 0.34 add up to the
        /// full row, and each button is 46 units tall.
        /// </summary>
        public static readonly BindableProperty RecAssetProperty = BindableProperty.Create("RecAsset", typeof(Rectangle), typeof(Tabbar), new Rectangle(0, 0, 0.33, 46), BindingMode.TwoWay);

        public static readonly BindableProperty RecInsuranceProperty = BindableProperty.Create("RecInsurance", typeof(Rectangle), typeof(Tabbar), new Rectangle(0.5, 0, 0.33, 46), BindingMode.TwoWay);

        public static readonly BindableProperty RecLiabilityProperty = BindableProperty.Create("RecLiability", typeof(Rectangle), typeof(Tabbar), new Rectangle(1, 0, 0.34, 46), BindingMode.TwoWay);

        /// <summary>
        /// Underline boxes share their button's X and width but sit at Y 45 with height 2, so each
        /// covers 45 to 47 and overlaps the button's last unit.
        /// </summary>
        public static readonly BindableProperty RecAssetBoxViewProperty = BindableProperty.Create("RecAssetBoxView", typeof(Rectangle), typeof(Tabbar), new Rectangle(0, 45, 0.33, 2), BindingMode.TwoWay);

        public static readonly BindableProperty RecInsuranceBoxViewProperty = BindableProperty.Create("RecInsuranceBoxView", typeof(Rectangle), typeof(Tabbar), new Rectangle(0.5, 45, 0.33, 2), BindingMode.TwoWay);

        public static readonly BindableProperty RecLiabilityBoxViewProperty = BindableProperty.Create("RecLiabilityBoxView", typeof(Rectangle), typeof(Tabbar), new Rectangle(1, 45, 0.34, 2), BindingMode.TwoWay);

        /// <summary>
        /// Plain properties rather than bindable ones; each setter raises PropertyChanged by name
        /// so bindings on this element pick up the new color.
        /// </summary>
        public Color FirstButtonColor
        {
            get { return _firstButtonColor; }
            set
            {
                _firstButtonColor = value;
                OnPropertyChanged("FirstButtonColor");
            }
        }

        public Color SecondButtonColor
        {
            get { return _secondButtonColor; }
            set
            {
                _secondButtonColor = value;
                OnPropertyChanged("SecondButtonColor");
            }
        }

        public Color ThirdButtonColor
        {
            get { return _thirdButtonColor; }
            set
            {
                _thirdButtonColor = value;
                OnPropertyChanged("ThirdButtonColor");
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so both colors are available when
        /// the constructor assigns the initial button colors. The indexer looks up the key in the
        /// application's resource dictionary, and the cast requires a Color value there.
        /// </summary>
        Color TabbedColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
        Color UnTabbedColor = (Color)Application.Current.Resources["WhiteSevenColor"];

        public string AssetText
        {
            get
            {
                return _assetText;
            }
            set
            {
                _assetText = value;
                OnPropertyChanged("AssetText");
            }
        }
        /// <summary>
        /// The property name and the notification string both use the spelling LiabiltyText, so
        /// bindings must use that exact name.
        /// </summary>
        public string LiabiltyText
        {
            get
            {
                return _liabilityText;
            }
            set
            {
                _liabilityText = value;
                OnPropertyChanged("LiabiltyText");
            }
        }

        public string InsuranceText
        {
            get
            {
                return _insuranceText;
            }
            set
            {
                _insuranceText = value;
                OnPropertyChanged("InsuranceText");
            }
        }

        public Tabbar()
        {
            InitializeComponent();

            // Paints the initial state by hand so the first button starts highlighted, in line
            // with IsAsset's default of true.
            FirstButtonColor = TabbedColor;
            SecondButtonColor = UnTabbedColor;
            ThirdButtonColor = UnTabbedColor;

            // Reloads the labels whenever "setting-change-language" is sent from any sender type,
            // since the subscription is typed to object.
            MessagingCenter.Subscribe<object>(this, "setting-change-language", (page) =>
            {
                UpdateUILanguage();
            });
            // Fills the labels once at construction, so they show text before any language-change
            // message is sent.
            UpdateUILanguage();

        }

        /// <summary>
        /// Sets IsAsset true first and the other two false. Only the true assignment recolors, so
        /// the order of these lines does not change the final colors.
        /// </summary>
        void FirstButton_Clicked(object sender, EventArgs e)
        {
            IsAsset = true;
            IsInsurance = false;
            IsLiability = false;
            Tabbed?.Invoke(this, e);
        }

        /// <summary>
        /// The second button selects liability, not insurance; the callback for IsLiability
        /// highlights the middle button.
        /// </summary>
        void SecondButon_Clicked(object sender, EventArgs e)
        {
            IsAsset = false;
            IsInsurance = false;
            IsLiability = true;
            Tabbed?.Invoke(this, e);
        }
        /// <summary>
        /// The third button selects insurance, which the IsInsurance callback paints as the
        /// third-button highlight.
        /// </summary>
        void ThirdButon_Clicked(object sender, EventArgs e)
        {
            IsAsset = false;
            IsInsurance = true;
            IsLiability = false;
            Tabbed?.Invoke(this, e);
        }
        /// <summary>
        /// Reloads all three labels from KSEResources; each assignment raises its own change
        /// notification so bound labels refresh.
        /// </summary>
        private void UpdateUILanguage()
        {
            AssetText = KSEResources.kse_assets;
            LiabiltyText = KSEResources.kse_liabilities;
            InsuranceText = KSEResources.kse_insurances;
        }

    }
}
