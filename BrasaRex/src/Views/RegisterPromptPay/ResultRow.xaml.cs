/*
 * A reusable Grid row that shows a header, two detail lines, an error code and a registration
 * status. Each value is a bindable property that binds two-way by default, so a page can bind to
 * it in either direction. When the status changes, it is turned into three plain boolean
 * properties (show status, success, show error code). Those booleans raise PropertyChanged so the
 * row's XAML can bind visibility and styling to them. The other change callbacks only write the
 * new value back into the property it came from.
 */
using BrasaRex.Services.Converter;
using BrasaRex.Views.Custom;
using System.CodeDom.Compiler;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.RegisterPromptPay
{
    public partial class ResultRow : Grid
    {
        /// <summary>
        /// The default is NotShow. Because that default does not fire the change callback, the
        /// three status booleans keep their initial false until a value is set.
        /// </summary>
        public static readonly BindableProperty RegisterStatusProperty = BindableProperty.Create("RegisterStatus", typeof(ShowRegisterStatus), typeof(ResultRow), ShowRegisterStatus.NotShow, BindingMode.TwoWay, propertyChanged: OnRegisterStatusChanged);
        /// <summary>
        /// The text properties default to an empty string, not null.
        /// </summary>
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create("HeaderText", typeof(string), typeof(ResultRow), "", BindingMode.TwoWay, propertyChanged: OnHeaderTextChanged);
        public static readonly BindableProperty FirstDetailProperty = BindableProperty.Create("FirstDetail", typeof(string), typeof(ResultRow), "", BindingMode.TwoWay, propertyChanged: OnFirstDetailChanged);
        public static readonly BindableProperty SecondDetailProperty = BindableProperty.Create("SecondDetail", typeof(string), typeof(ResultRow), "", BindingMode.TwoWay, propertyChanged: OnSecondDetailChanged);
        public static readonly BindableProperty ErrorCodeProperty = BindableProperty.Create("ErrorCode", typeof(string), typeof(ResultRow), "", BindingMode.TwoWay, propertyChanged: OnErrorCodeChanged);
        /// <summary>
        /// Defaults to false. No other member of this class reads it.
        /// </summary>
        public static readonly BindableProperty IsMainTextEditableProperty = BindableProperty.Create("IsMainTextEditable", typeof(bool), typeof(ResultRow), false, BindingMode.TwoWay, propertyChanged: OnIsMainTextEditableChanged);
        public ShowRegisterStatus RegisterStatus
        {
            get
            {
                return (ShowRegisterStatus)GetValue(RegisterStatusProperty);
            }
            set
            {
                SetValue(RegisterStatusProperty, value);
            }
        }
        public string HeaderText
        {
            get
            {
                return (string)GetValue(HeaderTextProperty);
            }
            set
            {
                SetValue(HeaderTextProperty, value);
            }
        }
        public string FirstDetail
        {
            get
            {
                return (string)GetValue(FirstDetailProperty);
            }
            set
            {
                SetValue(FirstDetailProperty, value);
            }
        }
        public string SecondDetail
        {
            get
            {
                return (string)GetValue(SecondDetailProperty);
            }
            set
            {
                SetValue(SecondDetailProperty, value);
            }
        }
        public string ErrorCode
        {
            get
            {
                return (string)GetValue(ErrorCodeProperty);
            }
            set
            {
                SetValue(ErrorCodeProperty, value);
            }
        }
        public bool IsMainTextEditable
        {
            get
            {
                return (bool)GetValue(IsMainTextEditableProperty);
            }
            set
            {
                SetValue(IsMainTextEditableProperty, value);
            }
        }
        /// <summary>
        /// These backing fields are not bindable properties. They start false, and in this class
        /// only OnRegisterStatusChanged writes them.
        /// </summary>
        private bool _isSuccessful;
        private bool _isShowStatus;
        private bool _isShowErrorCode;
        /// <summary>
        /// Each of these setters raises PropertyChanged on every assignment, even when the value is
        /// unchanged, so bound views re-evaluate on every status change.
        /// </summary>
        public bool IsSuccessful
        {
            get
            {
                return _isSuccessful;
            }
            set
            {
                _isSuccessful = value;
                OnPropertyChanged(nameof(IsSuccessful));
            }
        }
        public bool IsShowStatus
        {
            get
            {
                return _isShowStatus;
            }
            set
            {
                _isShowStatus = value;
                OnPropertyChanged(nameof(IsShowStatus));
            }
        }
        public bool IsShowErrorCode
        {
            get
            {
                return _isShowErrorCode;
            }
            set
            {
                _isShowErrorCode = value;
                OnPropertyChanged(nameof(IsShowErrorCode));
            }
        }

        /// <summary>
        /// Runs after RegisterStatus has been stored. It sets the property again to the same value,
        /// then maps the status onto the three display flags. Any enum value other than the three
        /// listed cases leaves all flags as they were.
        /// </summary>
        private static void OnRegisterStatusChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var obj = bindable as ResultRow;

            obj.RegisterStatus = (ShowRegisterStatus)newvalue;

            switch (obj.RegisterStatus)
            {
                // NotShow hides the status and the error code but leaves IsSuccessful at its
                // previous value. It has no visible effect while IsShowStatus is false.
                case ShowRegisterStatus.NotShow:
                    obj.IsShowStatus = false;
                    obj.IsShowErrorCode = false;
                    break;
                case ShowRegisterStatus.ShowSuccessful:
                    obj.IsShowStatus = true;
                    obj.IsSuccessful = true;
                    obj.IsShowErrorCode = false;
                    break;
                // For example, a status of ShowUnsuccessful gives IsShowStatus true, IsSuccessful
                // false and IsShowErrorCode true. The error code shows only in this case.
                case ShowRegisterStatus.ShowUnsuccessful:
                    obj.IsShowStatus = true;
                    obj.IsSuccessful = false;
                    obj.IsShowErrorCode = true;
                    break;
            }
        }
        /// <summary>
        /// Like the next four callbacks, this assigns newvalue to the property that just changed.
        /// The property already holds that value, so the assignment has no further visible effect.
        /// </summary>
        private static void OnHeaderTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var obj = bindable as ResultRow;
            obj.HeaderText = (string)newvalue;
        }
        private static void OnFirstDetailChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var obj = bindable as ResultRow;
            obj.FirstDetail = (string)newvalue;
        }
        private static void OnSecondDetailChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var obj = bindable as ResultRow;
            obj.SecondDetail = (string)newvalue;
        }
        private static void OnErrorCodeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var obj = bindable as ResultRow;
            obj.ErrorCode = (string)newvalue;
        }
        private static void OnIsMainTextEditableChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var obj = bindable as ResultRow;
            obj.IsMainTextEditable = (bool)newvalue;
        }

        /// <summary>
        /// InitializeComponent loads the XAML layout for this row. It must run before any child
        /// element declared in the XAML is used.
        /// </summary>
        public ResultRow()
        {
            InitializeComponent();
        }
    }
}
