using Xamarin.Forms;

namespace BrasaRex.Views.KSE
{
    public partial class LocationNameRow : Grid
    {
        // Text Property
        public static readonly BindableProperty TextProperty
            = BindableProperty.Create("Text",
                typeof(string),
                typeof(LocationNameRow),
                "",
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTextChanged);

        /// <summary>
        /// Backed by TextProperty, which binds two-way by default, so a value set here flows back
        /// to whatever source is bound.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        // Text 값 바꼇을 때 호출할 Method
        static void OnTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Text 값 바꼇을 때 해당 View 가져오기
            var view = bindable as LocationNameRow;

                        
            // 해당 할 일 처리하기
            view.Text = (string)newvalue;
        }

        public LocationNameRow()
        {
            // Builds the icon and label from the XAML; the label reads Text through a reference to
            // this grid, so it does not depend on BindingContext.
            InitializeComponent();
        }
    }
}
