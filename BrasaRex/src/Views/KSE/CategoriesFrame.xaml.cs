/*
 * Fills a custom frame with one tappable row per content category, each row built from a FeedModel
 * holding the category's ID, image path and title in the current language. Rows are separated by
 * one-pixel lines, and a tap on any row is passed on through the OnRowSelected event. A two-way
 * bindable Header property is also exposed for binding.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesFrame : Custom.CustomFrame
    {
        /// <summary>
        /// Holds the list last passed to SetCategoryList; the loop and the separator check read
        /// from it.
        /// </summary>
        private ContentCategoryList _categoryList = null;
        public event System.EventHandler OnRowSelected;
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(string), typeof(CategoriesFrame), string.Empty,
                BindingMode.TwoWay, propertyChanged: OnHeaderChanged);

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Writes the new value back through Header, which already holds that value.
        /// </summary>
        private static void OnHeaderChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as CategoriesFrame).Header = (string)newvalue;
        }

        public CategoriesFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the list of content categories shown in the frame.
        /// </summary>
        /// <param name="categoryList">List of contents categories</param>
        public void SetCategoryList(ContentCategoryList categoryList)
        {
            // Returns with nothing changed if the XAML layout has not been created.
            if (mainStackLayout == null)
                return;

            //Reset the main StackLayout before adding new categories.
            mainStackLayout.Children.Clear();
            _categoryList = categoryList;
            int count = 0;
            foreach (ContentCategory category in _categoryList.Categories)
            {
                FeedModel feed = new FeedModel
                {
                    ContentId = category.CategoryID,
                    ImageSource = category.ImagePath,
                    Headline = GetTitle(category)
                };

                HeadlineRow layout = new HeadlineRow
                {
                    Feed = feed
                };

                // Built on every pass but added only between rows, never after the last one.
                BoxView boxLine = new BoxView()
                {
                    HeightRequest = 1,
                    Color = (Color)Application.Current.Resources["LineSeparatorColor"]
                };

                var tapGestureRecognizer = new TapGestureRecognizer();
                // Every row shares this handler, so the sender passed on is the tapped HeadlineRow
                // and its Feed.
                tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
                layout.GestureRecognizers.Add(tapGestureRecognizer);

                mainStackLayout.Children.Add(layout);
                count++;
                // With three categories, count is 1, 2 and 3, giving row, line, row, line, row.
                if (count < _categoryList.Categories.Count)
                    mainStackLayout.Children.Add(boxLine);
            }

            // An empty list leaves IsVisible as it was instead of hiding the frame.
            if (_categoryList.Categories.Count != 0)
                IsVisible = true;
        }

        private string GetTitle(ContentCategory category)
        {
            // Only "th" selects the Thai title; any other language gets the English one.
            if (PrinoMex.Current.Language == "th")
                return category.TitleThai;
            else return category.TitleEnglish;
        }

        /// <summary>
        /// Fire the RowSelected event.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Does nothing when no handler is subscribed.
            OnRowSelected?.Invoke(sender, e);
        }
    }
}
