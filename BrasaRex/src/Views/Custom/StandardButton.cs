/*
 * Builds a tappable button out of a Grid. A colored BoxView fills the cell, and over it a centered
 * inner grid holds two stacked images in one column and a label in the other. Most bindable
 * properties reach these children through bindings whose source is the button itself. Two
 * PropertyChanged handlers set ImagePath and FontFamily by hand, dim the content when the button
 * is disabled, and keep IsEnabled in step with the bound command. A tap plays a short fade and
 * then executes the command with a null parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class StandardButton : Grid
    {
        #region Bindable Properties
        /// <summary>
        /// Every property defaults to TwoWay binding, so a binding set on any of them without an
        /// explicit mode can push changes back to its source. The defaults are a red button, 40 by
        /// 40 images, and size 14 black text.
        /// </summary>
        public static readonly BindableProperty ButtonColorProperty = BindableProperty.Create(nameof(ButtonColor), typeof(Color), typeof(StandardButton), Color.Red, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty ImagePathProperty = BindableProperty.Create(nameof(ImagePath), typeof(string), typeof(StandardButton), null, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty ImageWidthProperty = BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(StandardButton), 40d, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty ImageHeightProperty = BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(StandardButton), 40d, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(StandardButton), null, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(StandardButton), 14d, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(StandardButton), null, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(StandardButton), null, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(StandardButton), Color.Black, defaultBindingMode: BindingMode.TwoWay);
        #endregion
        #region Bindable Properties Section

        /// <summary>
        /// Hides the inherited BackgroundColor only when it is read through a StandardButton
        /// reference, and such reads always return this gray. The visible fill comes from
        /// ButtonColor through the BoxView.
        /// </summary>
        public Color BackgroundColor => Color.FromHex("#C5C5C5");
        public Color ButtonColor
        {
            get => (Color)GetValue(ButtonColorProperty);
            set => SetValue(ButtonColorProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Lets XAML give FontSize as a named size as well as a number.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public double ImageHeight
        {
            get => (double)GetValue(ImageHeightProperty);
            set => SetValue(ImageHeightProperty, value);
        }

        public double ImageWidth
        {
            get => (double)GetValue(ImageWidthProperty);
            set => SetValue(ImageWidthProperty, value);
        }

        public string ImagePath
        {
            get => (string)GetValue(ImagePathProperty);
            set => SetValue(ImagePathProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }
        #endregion

        /// <summary>
        /// Stays true while a tap's fade and command run, so taps arriving in that window are
        /// ignored.
        /// </summary>
        private bool _isProcessed;
        /// <summary>
        /// Holds the command whose CanExecuteChanged is currently hooked, so the handler can be
        /// removed from that same instance when Command is replaced.
        /// </summary>
        private ICommand _subscribedCommand;

        private void OnCommandCanExecuteChanged(object sender, EventArgs e)
        {
            // Reads CanExecute from the current Command rather than from sender. A null Command
            // makes the comparison false, which disables the button.
            IsEnabled = Command?.CanExecute(null) == true;
        }

        public StandardButton()
        {
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });

            BoxView backgroundBox = new BoxView { BindingContext = this };
            // BackgroundColorProperty here is the inherited VisualElement property, so the box's
            // fill follows ButtonColor.
            backgroundBox.SetBinding(BackgroundColorProperty, new Binding(nameof(ButtonColor)));
            Children.Add(backgroundBox, 0, 0);

            // CenterAndExpand centers the images and text as one block within the full-width cell.
            var mainLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                RowSpacing = 0
            };

            mainLayout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Auto
            });

            mainLayout.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });

            // This image shows the fixed embedded resource set below, whatever ImagePath holds.
            // Both images share column 0 and the same size bindings.
            Image cardImage = new Image { BindingContext = this };
            cardImage.SetBinding(WidthRequestProperty, new Binding(nameof(ImageWidth)));
            cardImage.SetBinding(HeightRequestProperty, new Binding(nameof(ImageHeight)));
            cardImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.shop.png");

            mainLayout.Children.Add(cardImage, 0, 0);

            // Added after cardImage in the same cell, so it is drawn on top of it and displays the
            // picture chosen by ImagePath.
            Image image = new Image { BindingContext = this };
            image.SetBinding(WidthRequestProperty, new Binding(nameof(ImageWidth)));
            image.SetBinding(HeightRequestProperty, new Binding(nameof(ImageHeight)));

            mainLayout.Children.Add(image, 0, 0);

            Label label = new Label
            {
                BindingContext = this,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text)));

            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize)));

            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor)));

            mainLayout.Children.Add(label, 1, 0);


            // Image source and label font family are not bound; they are copied here whenever the
            // matching property changes.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == ImagePathProperty.PropertyName)
                {
                    // A null, empty or whitespace path leaves the previous source in place.
                    if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(ImagePath))
                    {
                        // The prefix test ignores case, so paths starting with http or https in
                        // any casing load from a Uri, and any other string is treated as an
                        // embedded resource name. new Uri throws on a malformed address.
                        if (ImagePath.StartsWith("Http", StringComparison.OrdinalIgnoreCase))
                        {
                            image.Source = ImageSource.FromUri(new Uri(ImagePath));
                        }
                        else
                        {
                            image.Source = ImageSource.FromResource(ImagePath);
                        }
                    }
                }
                else if (e.PropertyName == FontFamilyProperty.PropertyName)
                {
                    label.FontFamily = FontFamily;
                }
            };

            Children.Add(mainLayout, 0, 0);

            var clickEvent = new TapGestureRecognizer();
            clickEvent.Tapped += async (sender, e) =>
            {
                // For example, a second tap arriving 100 ms into the fade finds the flag set and
                // does nothing.
                if (!_isProcessed)
                {
                    _isProcessed = true;

                    // Dims to half opacity and back over 150 ms each way, so the command runs
                    // about 300 ms after the tap.
                    await mainLayout.FadeTo(0.5, 150);
                    await mainLayout.FadeTo(1, 150);
                    // The parameter is always null. The flag is cleared only after Execute
                    // returns.
                    Command?.Execute(null);
                    _isProcessed = false;
                }
            };
            mainLayout.GestureRecognizers.Add(clickEvent);

            // Keeps the enabled look and the command subscription current as IsEnabled and Command
            // change.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == IsEnabledProperty.PropertyName)
                {
                    // Only the ImagePath image and the label dim to 0.6. The background box keeps
                    // its color.
                    image.Opacity = IsEnabled ? 1 : 0.6;
                    label.Opacity = IsEnabled ? 1 : 0.6;
                }
                else if (e.PropertyName == CommandProperty.PropertyName)
                {
                    // Unhooking the previous command first means a replaced command can no longer
                    // toggle this button's IsEnabled.
                    if (_subscribedCommand != null)
                        _subscribedCommand.CanExecuteChanged -= OnCommandCanExecuteChanged;
                    _subscribedCommand = Command;
                    if (_subscribedCommand != null)
                        _subscribedCommand.CanExecuteChanged += OnCommandCanExecuteChanged;

                    // CanExecute returns a bool, so this test passes exactly when Command is not
                    // null; clearing Command leaves IsEnabled as it was. CanExecute is read again
                    // whenever Command raises CanExecuteChanged.
                    if (Command?.CanExecute(null) != null)
                    {
                        IsEnabled = Command?.CanExecute(null) == true;
                    }
                }
            };
        }

    }
}
