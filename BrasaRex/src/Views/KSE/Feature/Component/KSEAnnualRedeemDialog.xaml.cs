/*
 * Shows an annual redemption dialog as a content view. It exposes bindable properties for a header
 * image, detail text, a remark, extra detail text and its color, an address prefix flag, and a
 * command for moving on. Each bindable property has a change callback that writes the new value
 * back through its wrapper property. That setter stores the value again and raises PropertyChanged
 * under the wrapper's own name. The cancel handler only hides this view, and the confirm handler
 * runs NextPageCommand with a null parameter.
 */
using System;
using System.IO;
using System.Windows.Input;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature.Component
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KSEAnnualRedeemDialog : ContentView
    {
        //CANCEL: 關閉DimmingPage; CONFIRM: 進入下個頁面
        public static readonly BindableProperty HeaderImageProperty =
            BindableProperty.Create("HeaderImage", typeof(Uri), typeof(KSEAnnualRedeemDialog), null, BindingMode.OneWay,
                null, OnHeaderImageChanged);
        /// <summary>
        /// RedeemDetail, Remark and ExtraDetail are strings that default to null. They bind OneWay,
        /// so values flow from the binding source into this view and are never pushed back.
        /// </summary>
        public static readonly BindableProperty RedeemDetailProperty =
            BindableProperty.Create("RedeemDetail", typeof(string), typeof(KSEAnnualRedeemDialog), null, BindingMode.OneWay,
                null, OnRedeemDetailChanged);
        public static readonly BindableProperty IsShowAddressPrefixProperty =
            BindableProperty.Create("IsShowAddressPrefix", typeof(bool), typeof(KSEAnnualRedeemDialog), null, BindingMode.OneWay,
                null, OnIShowAddressPrefixChanged);
        public static readonly BindableProperty ExtraDetailProperty =
            BindableProperty.Create("ExtraDetail", typeof(string), typeof(KSEAnnualRedeemDialog), null, BindingMode.OneWay,
                null, OnExtraDetailChanged);
        public static readonly BindableProperty RemarkProperty =
            BindableProperty.Create("Remark", typeof(string), typeof(KSEAnnualRedeemDialog), null, BindingMode.OneWay,
                null, OnRemarkChanged);
        public static readonly BindableProperty ExtraDetailColorProperty =
            BindableProperty.Create("ExtraDetailColor", typeof(Color), typeof(KSEAnnualRedeemDialog), null, BindingMode.OneWay,
                null, OnExtraDetailColorChanged);
        /// <summary>
        /// Must be set before the confirm button is pressed, because the confirm handler executes
        /// it directly.
        /// </summary>
        public static readonly BindableProperty NextPageCommandProperty =
            BindableProperty.Create("NextPageCommand", typeof(ICommand), typeof(KSEAnnualRedeemDialog), null, BindingMode.OneWay,
                null, OnNextPageCommandChanged);

        /// <summary>
        /// Every wrapper property follows this pattern: the getter casts the stored value, and the
        /// setter calls SetValue and then OnPropertyChanged. With no argument, OnPropertyChanged
        /// takes the caller member name, here HeaderImage.
        /// </summary>
        public Uri HeaderImage
        {
            get => (Uri)GetValue(HeaderImageProperty);
            set
            {
                SetValue(HeaderImageProperty, value);
                OnPropertyChanged();
            }
        }

        public string RedeemDetail
        {
            get => (string)GetValue(RedeemDetailProperty);
            set
            {
                SetValue(RedeemDetailProperty, value);
                OnPropertyChanged();
            }
        }
        
        public bool IsShowAddressPrefix
        {
            get => (bool)GetValue(IsShowAddressPrefixProperty);
            set
            {
                SetValue(IsShowAddressPrefixProperty, value);
                OnPropertyChanged();
            }
        }

        public string Remark
        {
            get => (string)GetValue(RemarkProperty);
            set
            {
                SetValue(RemarkProperty, value);
                OnPropertyChanged();
            }
        }

        public string ExtraDetail
        {
            get => (string)GetValue(ExtraDetailProperty);
            set
            {
                SetValue(ExtraDetailProperty, value);
                OnPropertyChanged();
            }
        }

        public Color ExtraDetailColor
        {
            get => (Color)GetValue(ExtraDetailColorProperty);
            set
            {
                SetValue(ExtraDetailColorProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand NextPageCommand
        {
            get => (ICommand)GetValue(NextPageCommandProperty);
            set
            {
                SetValue(NextPageCommandProperty, value);
                OnPropertyChanged();
            }
        }

        private string _remark;

        /// <summary>
        /// InitializeComponent loads the compiled XAML layout. Elements declared in that XAML
        /// cannot be used before it returns.
        /// </summary>
        public KSEAnnualRedeemDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs after the store already holds newValue. Writing the same value through the setter
        /// leaves the store unchanged, so the change callback does not fire a second time and no
        /// loop forms, but PropertyChanged is raised for the wrapper name.
        /// </summary>
        private static void OnHeaderImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as KSEAnnualRedeemDialog).HeaderImage = (Uri)newValue;
        }
        
        private static void OnRedeemDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as KSEAnnualRedeemDialog).RedeemDetail = (string)newValue;
        }
        
        /// <summary>
        /// The new value is unboxed to bool, while the other callbacks cast to Uri, string, Color
        /// or ICommand to match their properties.
        /// </summary>
        private static void OnIShowAddressPrefixChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as KSEAnnualRedeemDialog).IsShowAddressPrefix = (bool)newValue;
        }

        private static void OnExtraDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as KSEAnnualRedeemDialog).ExtraDetail = (string)newValue;
        }
        
        private static void OnRemarkChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as KSEAnnualRedeemDialog).Remark = (string)newValue;
        }
        
        /// <summary>
        /// Color is a value type, so this cast unboxes the stored value the same way the bool
        /// callback does.
        /// </summary>
        private static void OnExtraDetailColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as KSEAnnualRedeemDialog).ExtraDetailColor = (Color)newValue;
        }

        private static void OnNextPageCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as KSEAnnualRedeemDialog).NextPageCommand = (ICommand)newValue;
        }

        /// <summary>
        /// Only clears IsVisible on this view and leaves NextPageCommand unused. Setting IsVisible
        /// back to true shows the same instance again with its bound values intact.
        /// </summary>
        private void OnCancelBtnClicked(object sender, EventArgs e)
        {
            //關閉DimmingPage
            IsVisible = false;
        }

        //領取按鈕事件
        private void OnConfirmRedeemClicked(object sender, EventArgs e)
        {
            //進入下個頁面
            NextPageCommand.Execute(null);
        }
    }
}
