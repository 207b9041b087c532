/*
 * Shows a header and a sub text in a Grid, where the sub text can be supplied as a string, a
 * decimal, an int or a DateTime through bindable properties. Each sub text change callback formats
 * its value into the plain _SubText property and raises a change for it, so whichever source
 * changed last decides the text. SubTextSize switches SubTextStyle between two application styles.
 * The constructor sets the first of these styles itself, because the size17 default never triggers
 * the size callback.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;




namespace BrasaRex.Views.BELNERIO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DoubleLabel : Grid
    {  
        /// <summary>
        /// Starts as "0.00" and stays that way until a sub text property changes to a value
        /// different from its default, since callbacks only run on a change; setting SubTextNumber
        /// to 0 therefore leaves "0.00" in place.
        /// </summary>
        private string _subText = "0.00";
        /// <summary>
        /// Both styles are read from the application resources each time an instance is built, so
        /// Application.Current must exist and hold these keys before any DoubleLabel is created.
        /// </summary>
        private Style _size17 = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
        private Style _size20 = (Style)Application.Current.Resources["Style-Label-MainNumber"];
        private Style _subTextStyle;

        //IsHasCurrency
        public static readonly BindableProperty IsHasCurrencyProperty =
        BindableProperty.Create("IsHasCurrency", typeof(bool), typeof(DoubleLabel), false, BindingMode.OneWay, null, OnIsHasCurrencyChanged);

        //IsHasSeparateLine
        public static readonly BindableProperty IsHasSeparateLineProperty =
        BindableProperty.Create("IsHasSeparateLine", typeof(bool), typeof(DoubleLabel), false, BindingMode.OneWay, null, OnIsHasSeparateLineChanged);

        //SubTextSize
        public static readonly BindableProperty SubTextSizeProperty =
        BindableProperty.Create("SubTextSize", typeof(SubTextFontSize), typeof(DoubleLabel), SubTextFontSize.size17, BindingMode.OneWay, null, OnSubTextSizeChanged);

        //HeaderText
        public static readonly BindableProperty HeaderTextProperty =
        BindableProperty.Create("HeaderText", typeof(string), typeof(DoubleLabel), null, BindingMode.OneWay, null, OnHeaderTextChanged);

        //SubTextText
        public static readonly BindableProperty SubTextTextProperty =
        BindableProperty.Create("SubTextText", typeof(string), typeof(DoubleLabel), null, BindingMode.OneWay, null, OnSubTextTextChanged);

        //SubTextNumber
        public static readonly BindableProperty SubTextNumberProperty =
        BindableProperty.Create("SubTextNumber", typeof(decimal), typeof(DoubleLabel), 0.0m, BindingMode.OneWay, null, OnSubTextNumberChanged);

        //SubTextInt
        public static readonly BindableProperty SubTextIntProperty =
        BindableProperty.Create("SubTextInt", typeof(int), typeof(DoubleLabel), 0, BindingMode.OneWay, null, OnSubTextIntChanged);

        //SubTextDate
        public static readonly BindableProperty SubTextDateProperty =
        BindableProperty.Create("SubTextDate", typeof(DateTime), typeof(DoubleLabel), DateTime.Now, BindingMode.OneWay, null, OnSubTextDateChanged);



        public bool IsHasCurrency
        {
            set { SetValue(IsHasCurrencyProperty, value); }
            get { return (bool)GetValue(IsHasCurrencyProperty); }
        }

        public bool IsHasSeparateLine
        {
            set { SetValue(IsHasSeparateLineProperty, value); }
            get { return (bool)GetValue(IsHasSeparateLineProperty); }
        }

        public SubTextFontSize SubTextSize
        {
            set { SetValue(SubTextSizeProperty, value); }
            get { return (SubTextFontSize)GetValue(SubTextSizeProperty); }
        }

        public string HeaderText
        {
            set { SetValue(HeaderTextProperty, value); }
            get { return (string)GetValue(HeaderTextProperty); }
        }

        /// <summary>
        /// This is the single formatted string that all four sub text callbacks write; the setter
        /// raises PropertyChanged under its own name so bindings to it refresh.
        /// </summary>
        public string _SubText
        {
            set { _subText = value; OnPropertyChanged("_SubText"); }
            get { return _subText; }
        }

        /// <summary>
        /// Backed by a plain field rather than a bindable property; in this class it is set by the
        /// constructor and the size callback, and the setter raises the change by name.
        /// </summary>
        public Style SubTextStyle
        {
            set { _subTextStyle = value; OnPropertyChanged("SubTextStyle"); }
            get { return _subTextStyle; }
        }

        public string SubTextText
        {
            set { SetValue(SubTextTextProperty, value); }
            get { return (string)GetValue(SubTextTextProperty); }
        }

        public decimal SubTextNumber
        {
            set { SetValue(SubTextNumberProperty, value); }
            get { return (decimal)GetValue(SubTextNumberProperty); }
        }

        public int SubTextInt
        {
            set { SetValue(SubTextIntProperty, value); }
            get { return (int)GetValue(SubTextIntProperty); }
        }

        public DateTime SubTextDate
        {
            set { SetValue(SubTextDateProperty, value); }
            get { return (DateTime)GetValue(SubTextDateProperty); }
        }

        /// <summary>
        /// The new value is already stored when this callback runs, so this writes an equal value
        /// back; no other state in this class is derived from it.
        /// </summary>
        static void OnIsHasCurrencyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((DoubleLabel)bindable).IsHasCurrency = (bool)newvalue;
        }

        static void OnIsHasSeparateLineChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((DoubleLabel)bindable).IsHasSeparateLine = (bool)newvalue;
        }

        /// <summary>
        /// Maps the enum to a style: size17 selects the MainBodyBold resource and size20 selects
        /// MainNumber.
        /// </summary>
        static void OnSubTextSizeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DoubleLabel doubleLabel = (DoubleLabel)bindable;
            doubleLabel.SubTextSize = (SubTextFontSize)newvalue;
            if(newvalue != null)
            {
                // Any size other than size17 or size20 leaves SubTextStyle as it was.
                if (doubleLabel.SubTextSize == SubTextFontSize.size17)
                {
                    doubleLabel.SubTextStyle = doubleLabel._size17;
                }
                else if (doubleLabel.SubTextSize == SubTextFontSize.size20)
                {
                    doubleLabel.SubTextStyle = doubleLabel._size20;
                }
            }
        }

        static void OnHeaderTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DoubleLabel doubleLabel = (DoubleLabel)bindable;
            // A null header returns early, so the property keeps the null already stored and
            // nothing else changes.
            if (newvalue == null) return;
            doubleLabel.HeaderText = (string)newvalue;
        }

        static void OnSubTextTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DoubleLabel doubleLabel = (DoubleLabel)bindable;
            if (newvalue == null) return;
            // The string is passed to _SubText unchanged; a null string returns early and leaves
            // the previous _SubText showing.
            doubleLabel.SubTextText = (string)newvalue;
            doubleLabel._SubText = doubleLabel.SubTextText;
        }

        static void OnSubTextNumberChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DoubleLabel doubleLabel = (DoubleLabel)bindable;
            if (newvalue == null) return;
            doubleLabel.SubTextNumber = (decimal)newvalue;
            // Formats the amount with the ToDisplayAmount extension; this overwrites any text set
            // earlier from the string, int or date properties.
            doubleLabel._SubText = doubleLabel.SubTextNumber.ToDisplayAmount();
        }

        static void OnSubTextIntChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DoubleLabel doubleLabel = (DoubleLabel)bindable;
            if (newvalue == null) return;
            doubleLabel.SubTextInt = (int)newvalue;
            // Uses the default integer format of the current culture, so for example 1500 becomes
            // "1500" with no grouping separator.
            doubleLabel._SubText = doubleLabel.SubTextInt.ToString();
        }

        static void OnSubTextDateChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DoubleLabel doubleLabel = (DoubleLabel)bindable;
            if (newvalue == null) return;
            doubleLabel.SubTextDate = (DateTime)newvalue;
            // Produces a two-digit day, a month abbreviation from the current culture and a
            // four-digit year; the property default is captured once when the type initializes and
            // never reaches _SubText by itself.
            doubleLabel._SubText = doubleLabel.SubTextDate.ToString("dd MMM yyyy");
        }

        public DoubleLabel ()
		{
            // Set before InitializeComponent so the style is already in place when the XAML
            // bindings first read it; the size17 default never fires OnSubTextSizeChanged, so it
            // would otherwise stay null.
            SubTextStyle = _size17;
            InitializeComponent();
		}
	}
}
