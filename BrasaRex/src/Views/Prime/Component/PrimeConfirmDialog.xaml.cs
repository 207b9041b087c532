/*
 * A confirmation panel whose header image, texts, extra-detail colour and confirm command are all
 * bindable from the hosting page. Each bindable property has a wrapper that stores the value with
 * SetValue and then raises PropertyChanged, and each property's change callback writes the new
 * value back through that same wrapper. The cancel handler only hides the view by clearing
 * IsVisible. The confirm handler runs whichever command is bound to NextPageCommand, passing a
 * null parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.Component
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrimeConfirmDialog : ContentView
    {
        /// <summary>
        /// Every registration here follows one pattern: the string name must match the wrapper
        /// property, the default is null, the binding mode is TwoWay, and the last argument is the
        /// change callback for that property.
        /// </summary>
        public static readonly BindableProperty HeaderImageProperty =
        BindableProperty.Create("HeaderImage", typeof(Uri), typeof(PrimeConfirmDialog), null, BindingMode.TwoWay, null, OnHeaderImageChanged);

        public static readonly BindableProperty ConfirmHeadProperty =
        BindableProperty.Create("ConfirmHead", typeof(string), typeof(PrimeConfirmDialog), null, BindingMode.TwoWay, null, OnConfirmHeadChanged);

        public static readonly BindableProperty PrivilegeNameProperty =
        BindableProperty.Create("PrivilegeName", typeof(string), typeof(PrimeConfirmDialog), null, BindingMode.TwoWay, null, OnPrivilegeNameChanged);

        public static readonly BindableProperty IsShowAddressPrefixProperty =
        BindableProperty.Create("IsShowAddressPrefix", typeof(bool), typeof(PrimeConfirmDialog), null, BindingMode.TwoWay, null, OnIShowAddressPrefixChanged);

        public static readonly BindableProperty ExtraDetailProperty =
        BindableProperty.Create("ExtraDetail", typeof(string), typeof(PrimeConfirmDialog), null, BindingMode.TwoWay, null, OnExtraDetailChanged);

        /// <summary>
        /// Same registration pattern as the others, written on one line; its callback is
        /// OnRemarkChanged.
        /// </summary>
        public static readonly BindableProperty RemarkProperty = BindableProperty.Create("Remark", typeof(string), typeof(PrimeConfirmDialog), null, BindingMode.TwoWay, null, OnRemarkChanged);

        public static readonly BindableProperty ExtraDetailColorProperty =
        BindableProperty.Create("ExtraDetailColor", typeof(Color), typeof(PrimeConfirmDialog), null, BindingMode.TwoWay, null, OnExtraDetailColorChanged);

        /// <summary>
        /// Holds the command that the confirm handler executes, so the host must bind a command
        /// here for confirm to do anything.
        /// </summary>
        public static readonly BindableProperty NextPageCommandProperty =
        BindableProperty.Create("NextPageCommand", typeof(ICommand), typeof(PrimeConfirmDialog), null, BindingMode.TwoWay, null, OnNextPageCommandChanged);

        public Uri HeaderImage
        {
            get => (Uri)GetValue(HeaderImageProperty);
            // The value is stored first so that listeners reacting to the PropertyChanged call
            // below read the new value from GetValue.
            set
            {
                SetValue(HeaderImageProperty, value);
                OnPropertyChanged(nameof(HeaderImage));
            }
        }

        public string ConfirmHead
        {
            get => (string)GetValue(ConfirmHeadProperty);
            set
            {
                SetValue(ConfirmHeadProperty, value);
                OnPropertyChanged(nameof(ConfirmHead));
            }
        }

        public string PrivilegeName
        {
            get => (string)GetValue(PrivilegeNameProperty);
            set
            {
                SetValue(PrivilegeNameProperty, value);
                OnPropertyChanged(nameof(PrivilegeName));
            }
        }

        public bool IsShowAddressPrefix
        {
            get => (bool)GetValue(IsShowAddressPrefixProperty);
            set
            {
                SetValue(IsShowAddressPrefixProperty, value);
                OnPropertyChanged(nameof(IsShowAddressPrefix));
            }
        }

        public string Remark
        {
            get => (string)GetValue(RemarkProperty);
            set
            {
                SetValue(RemarkProperty, value);
                OnPropertyChanged(nameof(Remark));
            }
        }

        public string ExtraDetail
        {
            get => (string)GetValue(ExtraDetailProperty);
            set
            {
                SetValue(ExtraDetailProperty, value);
                OnPropertyChanged(nameof(ExtraDetail));
            }
        }

        public Color ExtraDetailColor
        {
            get => (Color)GetValue(ExtraDetailColorProperty);
            set
            {
                SetValue(ExtraDetailColorProperty, value);
                OnPropertyChanged(nameof(ExtraDetailColor));
            }
        }

        public ICommand NextPageCommand
        {
            get => (ICommand)GetValue(NextPageCommandProperty);
            set
            {
                SetValue(NextPageCommandProperty, value);
                OnPropertyChanged(nameof(NextPageCommand));
            }
        }

        /// <summary>
        /// InitializeComponent loads the compiled XAML content, so it has to run before anything
        /// defined in the markup is used.
        /// </summary>
        public PrimeConfirmDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The as cast relies on the callback being registered with PrimeConfirmDialog as the owner
        /// type. The new value is written back through the wrapper, which stores the value that is
        /// already set and raises PropertyChanged once more.
        /// </summary>
        private static void OnHeaderImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as PrimeConfirmDialog;
            control.HeaderImage = (Uri)newValue;
        }

        private static void OnConfirmHeadChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as PrimeConfirmDialog;
            control.ConfirmHead = (string)newValue;
        }

        private static void OnPrivilegeNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as PrimeConfirmDialog;
            control.PrivilegeName = (string)newValue;
        }

        /// <summary>
        /// Unboxes newValue straight to bool, so a value that is not a bool will throw at this
        /// cast.
        /// </summary>
        private static void OnIShowAddressPrefixChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as PrimeConfirmDialog;
            control.IsShowAddressPrefix = (bool)newValue;
        }

        private static void OnExtraDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as PrimeConfirmDialog;
            control.ExtraDetail = (string)newValue;
        }

        private static void OnRemarkChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as PrimeConfirmDialog;
            control.Remark = (string)newValue;
        }

        /// <summary>
        /// Unboxes newValue to Color, a struct, so a value of any other type will throw here
        /// instead of converting.
        /// </summary>
        private static void OnExtraDetailColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as PrimeConfirmDialog;
            control.ExtraDetailColor = (Color)newValue;
        }

        private static void OnNextPageCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as PrimeConfirmDialog;
            control.NextPageCommand = (ICommand)newValue;
        }

        /// <summary>
        /// Cancel only hides the panel. Its bound values stay in place, and the host must set
        /// IsVisible back to true to show it again.
        /// </summary>
        private void OnCancelBtnClicked(object sender, EventArgs e)
        {
            IsVisible = false;
        }

        /// <summary>
        /// The command runs with a null parameter. Its CanExecute is not consulted, and the dialog
        /// does not hide itself, so any closing or navigation is left to the bound command.
        /// </summary>
        private void OnConfirmClicked(object sender, EventArgs e)
        {
            NextPageCommand.Execute(null);
        }
    }
}
