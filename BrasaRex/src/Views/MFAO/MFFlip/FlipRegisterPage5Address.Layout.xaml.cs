/*
 * Builds an address step of a registration form in code. The page is a four-row grid holding a
 * back bar, a title, a scrolling body and the Next button. The body shows three bound address
 * values (ID card, current, working), each above a disabled entry that draws its underline. Under
 * them come four radio selections and a framed "other" address box. Static helpers build the
 * repeated pieces so each block gets the same rows, margins and styles. Text comes from a
 * translation extension and colors from application resources, so both must be available before
 * InitializeComponent runs.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.MFAO.MFFlip;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage5Address : ContentPage
    {
        /// <summary>
        /// Controls kept in fields are also registered by name at the end of InitializeComponent.
        /// </summary>
        private SyrorelEntryLineColor EntryAddressInIDcard;
        private SyrorelEntryLineColor EntryAddressCurrentAddress;
        /// <summary>
        /// Holds the working-address grid and its underline entry as a single child of the body
        /// stack.
        /// </summary>
        private StackLayout STAddressWorkingAddress;
        private SyrorelEntryLineColor EntryAddressWorkingAddress;
        private SyrorelRadioSelection RSAddressIDcard;
        private SyrorelRadioSelection RSAddressCurrentAddress;
        private SyrorelRadioSelection RSAddressWorkingAddress;
        private SyrorelRadioSelection RSAddressOther;
        /// <summary>
        /// Holds the "edit" label and CFAddressOther, with a right margin of 20 because the body
        /// stack has none.
        /// </summary>
        private StackLayout STAddressOther;
        private CustomFrame CFAddressOther;
        private Button btnNext;

        /// <summary>
        /// Grid rows are Auto (back bar), Auto (title), Star (scroll body) and a fixed 94 for Next.
        /// With a margin of 20 on every side, the button is 94 - 40 = 54 high.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = StaticColor("WhiteBackgroundColor");

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(94) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var backBar = new SyrorelBackNavigationBar();
            backBar.Text = TranslateText("btnBack");
            backBar.Clicked += btnBack_Clicked;
            Grid.SetRow(backBar, 0);
            Grid.SetColumn(backBar, 0);
            mainGrid.Children.Add(backBar);

            var titleLabel = new Label
            {
                Margin = new Thickness(20, 0, 20, 0),
                Text = TranslateText("txtTitleMFFlip"),
                VerticalTextAlignment = TextAlignment.Start
            };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            Grid.SetRow(titleLabel, 1);
            Grid.SetColumn(titleLabel, 0);
            mainGrid.Children.Add(titleLabel);

            var scrollView = new ScrollView { VerticalOptions = LayoutOptions.StartAndExpand };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);

            var contentStack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(20, 30, 0, 0)
            };

            var addressInfoLabel = new Label { Text = TranslateText("txtAddressInfo") };
            addressInfoLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            contentStack.Children.Add(addressInfoLabel);

            // ID card address
            var idCardGrid = CreateAddressGrid();
            var idCardTitle = CreateSubBodyLabel("txtAddressInIDcard");
            idCardTitle.Margin = new Thickness(0, 30, 0, 0);
            Grid.SetRow(idCardTitle, 0);
            idCardGrid.Children.Add(idCardTitle);
            var idCardValue = CreateAddressValueLabel("TxtAddressInIDcard", LayoutOptions.Center);
            idCardGrid.Children.Add(idCardValue);
            contentStack.Children.Add(idCardGrid);

            EntryAddressInIDcard = CreateAddressEntry();
            contentStack.Children.Add(EntryAddressInIDcard);

            // Current address
            var currentGrid = CreateAddressGrid();
            var currentHeader = CreateEditableHeader("txtAddressCurrentAddress", editCurrentAddress_Tapped);
            currentGrid.Children.Add(currentHeader);
            var currentValue = CreateAddressValueLabel("TxtAddressCurrentAddress", LayoutOptions.Center);
            currentGrid.Children.Add(currentValue);
            contentStack.Children.Add(currentGrid);

            EntryAddressCurrentAddress = CreateAddressEntry();
            contentStack.Children.Add(EntryAddressCurrentAddress);

            // Working address
            STAddressWorkingAddress = new StackLayout();
            var workingGrid = CreateAddressGrid();
            var workingHeader = CreateEditableHeader("txtAddressWorkingAddress", editWorkingAddress_Tapped);
            workingGrid.Children.Add(workingHeader);
            var workingValue = CreateAddressValueLabel("TxtAddressWorkingAddress", LayoutOptions.CenterAndExpand);
            workingGrid.Children.Add(workingValue);
            STAddressWorkingAddress.Children.Add(workingGrid);

            EntryAddressWorkingAddress = CreateAddressEntry();
            STAddressWorkingAddress.Children.Add(EntryAddressWorkingAddress);
            contentStack.Children.Add(STAddressWorkingAddress);

            // Address for documents
            var documentLabel = CreateSubBodyLabel("txtAddressForDocument");
            documentLabel.Margin = new Thickness(0, 20, 0, 0);
            contentStack.Children.Add(documentLabel);

            RSAddressIDcard = CreateRadioSelection("txtAddressIDcard", RSAddressIDcard_SelectChanged);
            contentStack.Children.Add(RSAddressIDcard);
            RSAddressCurrentAddress = CreateRadioSelection("txtAddressCurrentAddress", RSAddressCurrentAddress_SelectChanged);
            contentStack.Children.Add(RSAddressCurrentAddress);
            RSAddressWorkingAddress = CreateRadioSelection("txtAddressWorkingAddress", RSAddressWorkingAddress_SelectChanged);
            contentStack.Children.Add(RSAddressWorkingAddress);
            RSAddressOther = CreateRadioSelection("txtAddressOther", RSAddressOther_SelectChanged);
            contentStack.Children.Add(RSAddressOther);

            // Other address
            STAddressOther = new StackLayout { Margin = new Thickness(0, 20, 20, 0) };

            var otherEditLabel = CreateEditLabel();
            var otherTap = new TapGestureRecognizer();
            otherTap.Tapped += editOtherAddress_Tapped;
            otherEditLabel.GestureRecognizers.Add(otherTap);
            STAddressOther.Children.Add(otherEditLabel);

            CFAddressOther = new CustomFrame();
            CFAddressOther.OutlineWidth = 1d;
            CFAddressOther.SetValue(CustomFrame.BorderRadiusProperty, (int?)4);
            CFAddressOther.HasShadow = false;
            CFAddressOther.OutlineColor = StaticColor("LineSeparatorColor");
            CFAddressOther.HeightRequest = 110;
            CFAddressOther.Margin = new Thickness(0, 10, 0, 0);

            var otherValue = new Label { TextColor = StaticColor("WarmGrayColor") };
            otherValue.SetBinding(Label.TextProperty, "TxtAddressOther");
            otherValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            CFAddressOther.Content = otherValue;
            STAddressOther.Children.Add(CFAddressOther);
            contentStack.Children.Add(STAddressOther);

            scrollView.Content = contentStack;
            mainGrid.Children.Add(scrollView);

            btnNext = new Button
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20),
                Text = TranslateText("btnNext")
            };
            btnNext.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            btnNext.Clicked += btnNext_Clicked;
            Grid.SetRow(btnNext, 3);
            Grid.SetColumn(btnNext, 0);
            mainGrid.Children.Add(btnNext);

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterNamed(nameScope, "EntryAddressInIDcard", EntryAddressInIDcard);
            RegisterNamed(nameScope, "EntryAddressCurrentAddress", EntryAddressCurrentAddress);
            RegisterNamed(nameScope, "STAddressWorkingAddress", STAddressWorkingAddress);
            RegisterNamed(nameScope, "EntryAddressWorkingAddress", EntryAddressWorkingAddress);
            RegisterNamed(nameScope, "RSAddressIDcard", RSAddressIDcard);
            RegisterNamed(nameScope, "RSAddressCurrentAddress", RSAddressCurrentAddress);
            RegisterNamed(nameScope, "RSAddressWorkingAddress", RSAddressWorkingAddress);
            RegisterNamed(nameScope, "RSAddressOther", RSAddressOther);
            RegisterNamed(nameScope, "STAddressOther", STAddressOther);
            RegisterNamed(nameScope, "CFAddressOther", CFAddressOther);
            RegisterNamed(nameScope, "btnNext", btnNext);

            Content = mainGrid;
        }

        /// <summary>
        /// Registers the control so it can be found by name in this page's scope. A StyleId that is
        /// already set is kept; only an unset one takes the name.
        /// </summary>
        private static void RegisterNamed(INameScope nameScope, string name, Element element)
        {
            // RegisterName throws if the name is already in the scope, so this page's
            // InitializeComponent must run only once.
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// ProvideValue is called with a null service provider, so this extension must not depend
        /// on one.
        /// </summary>
        private static string TranslateText(string key)
        {
            var extension = new TranslateExtension { ClassName = "MFAOResources", Text = key };
            // A result that is not a string makes the cast throw.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// The resource dictionary indexer throws if the key is missing, and the cast throws if the
        /// entry is not a Color. Application.Current must already be set.
        /// </summary>
        private static Color StaticColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Row 0 holds the title or editable header, and row 1 the bound address value.
        /// </summary>
        private static Grid CreateAddressGrid()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The 50-star weight matters only against other star rows, and there are none. This
            // row therefore takes all the height left after row 0.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
            return grid;
        }

        /// <summary>
        /// Used for the ID-card title, the document-address heading and the titles inside editable
        /// headers.
        /// </summary>
        private static Label CreateSubBodyLabel(string textKey)
        {
            var label = new Label
            {
                Text = TranslateText(textKey),
                TextColor = StaticColor("WarmGrayColor")
            };
            // A style key that is missing does not throw here, unlike the lookup in StaticColor.
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            return label;
        }

        private static Label CreateEditLabel()
        {
            var label = new Label
            {
                Text = TranslateText("txtEdit"),
                VerticalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            return label;
        }

        /// <summary>
        /// The whole header row takes the tap, not only the "edit" label.
        /// </summary>
        private static StackLayout CreateEditableHeader(string titleKey, EventHandler tapped)
        {
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0)
            };
            // Placed in row 0 of the grid from CreateAddressGrid.
            Grid.SetRow(header, 0);

            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            header.GestureRecognizers.Add(tap);

            header.Children.Add(CreateSubBodyLabel(titleKey));

            var editLabel = CreateEditLabel();
            // The body stack has a right margin of 0, so this 20 lines the label up with the value
            // labels, which also use a right margin of 20.
            editLabel.Margin = new Thickness(0, 0, 20, 0);
            header.Children.Add(editLabel);

            return header;
        }

        /// <summary>
        /// The ID-card and current values use Center, and the working value uses CenterAndExpand.
        /// </summary>
        private static Label CreateAddressValueLabel(string bindingPath, LayoutOptions verticalOptions)
        {
            var label = new Label
            {
                VerticalOptions = verticalOptions,
                Margin = new Thickness(0, 0, 20, 0)
            };
            // Row 1 sits under the title in CreateAddressGrid.
            Grid.SetRow(label, 1);
            // The path resolves against the BindingContext that the page passes down. No converter
            // is used, so the property's value is shown as it is.
            label.SetBinding(Label.TextProperty, bindingPath);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            return label;
        }

        private static SyrorelEntryLineColor CreateAddressEntry()
        {
            var entry = new SyrorelEntryLineColor();
            // The entry is display-only, with no icon and no input, and serves as an underline for
            // the value above.
            entry.SetValue(SyrorelEntryLineColor.IsVisibleIconProperty, false);
            entry.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, false);
            // The -40 top margin pulls the entry up under the address grid so the line sits
            // beneath the value text.
            entry.Margin = new Thickness(0, -40, 0, 0);
            return entry;
        }

        /// <summary>
        /// Each selection gets its own handler, and nothing here links the four selections to one
        /// another.
        /// </summary>
        private static SyrorelRadioSelection CreateRadioSelection(string titleKey, EventHandler selectChanged)
        {
            var selection = new SyrorelRadioSelection();
            selection.TitleText = TranslateText(titleKey);
            selection.Margin = new Thickness(0, 10, 0, 0);
            selection.SelectChanged += selectChanged;
            return selection;
        }
    }
}
