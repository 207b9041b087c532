/*
 * Shows PIN entry progress as a row of MaxLength dot images, with the number of lit dots following
 * the length of KeyDigit. OnPropertyChanged routes changes: MaxLength rebuilds the dots, KeyDigit
 * sets each dot's IsEnabled through UpdatePIN, and the two image properties swap sources on dots
 * in the matching state. Each dot's own PropertyChanged handler reacts to an IsEnabled flip with a
 * pulse animation and a source change. IsEnabled therefore serves as the lit/unlit state shared by
 * all these steps.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class PINCircleControl : Grid
    {
        //Default Values
        static ImageSource icon_Inactive = ImageSource.FromResource($"BrasaRex.Images.Common.utility_PINInactive.png");
        static ImageSource icon_Active = ImageSource.FromResource($"BrasaRex.Images.Common.utility_PINActive.png");
        public static readonly BindableProperty ActiveImageProperty =
            BindableProperty.Create("ActiveImage", typeof(ImageSource), typeof(PINCircleControl), icon_Active);
        public ImageSource ActiveImage
        {
            get { return (ImageSource)GetValue(ActiveImageProperty); }
            set { SetValue(ActiveImageProperty, value); }
        }

        public static readonly BindableProperty InActiveImageProperty =
            BindableProperty.Create("InActiveImage", typeof(ImageSource), typeof(PINCircleControl), icon_Inactive);
        public ImageSource InActiveImage
        {
            get { return (ImageSource)GetValue(InActiveImageProperty); }
            set { SetValue(InActiveImageProperty, value); }
        }


        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create("MaxLength", typeof(int), typeof(PINCircleControl), 6);

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public static readonly BindableProperty KeyDigitProperty =
            BindableProperty.Create("KeyDigit", typeof(string), typeof(PINCircleControl), string.Empty, BindingMode.TwoWay, null, null);

        public string KeyDigit
        {
            get => (string)GetValue(KeyDigitProperty);
            set => SetValue(KeyDigitProperty, value);
        }

        public PINCircleControl()
        {
            // The spacing adds to the 20-unit columns, so each dot starts 42 units after the
            // previous one.
            ColumnSpacing = 22;
            CreateCircleImage();
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if(propertyName == MaxLengthProperty.PropertyName)
            {
                // Rebuilding resets every dot to unlit; the dots light again only when KeyDigit
                // next changes.
                CreateCircleImage();
            }
            else if(propertyName == KeyDigitProperty.PropertyName)
            {
                if (KeyDigit == null)
                    return;

                // A KeyDigit longer than MaxLength is ignored, and the dots keep their previous
                // state.
                if (KeyDigit.Length <= MaxLength)
                {
                    UpdatePIN();
                }
            }
            else if (propertyName == ActiveImageProperty.PropertyName)
            {
                // Stored into the static field and applied to every lit dot.
                icon_Active = this.ActiveImage;
                foreach (var child in Children)
                    if (child is Image img && img.IsEnabled)
                        img.Source = this.ActiveImage;
            }
            else if(propertyName == InActiveImageProperty.PropertyName)
            {
                // Mirrors the active case, but for unlit dots.
                icon_Inactive = this.InActiveImage;
                foreach (var child in Children)
                    if (child is Image img && !img.IsEnabled)
                        img.Source = this.InActiveImage;
            }
        }


        void CreateCircleImage()
        {
            // Both children and columns are cleared, so a smaller MaxLength leaves no stale dots
            // or columns behind.
            Children.Clear();
            ColumnDefinitions.Clear();
            for (var i = 0; i < MaxLength; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(20) });
                // IsEnabled acts as the lit flag here rather than controlling input; new dots
                // start unlit.
                var circleImage = new Image
                {
                    Source = InActiveImage,
                    IsEnabled = false
                };

                // Each dot gets its own handler that captures that dot, so the animation always
                // targets the dot whose IsEnabled changed.
                circleImage.PropertyChanged += async (sender, e) => {
                    //Thêm hiêu ứng cho image thành phần 
                    //Con image thay đổi trạng thái là kết quả của Binding KeyDigit nhập vào
                    if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                    {
                        //Change state to Active
                        if (circleImage.IsEnabled)
                        {
                            //Nếu sourse ban đầu là null thì image phải thay đổi sourse không cần hiệu ứng
                            if (circleImage.Source != null)
                            {
                                // Grows to 1.5 over 100 ms. The shrink back to 1 is only started
                                // inside the continuation and is not awaited, so the source swap
                                // below happens right after the grow finishes.
                                await circleImage.ScaleTo(1.5, 100, Easing.Linear).ContinueWith((result) =>
                                {
                                    circleImage.ScaleTo(1, 100, Easing.Linear);

                                });
                            }
                            circleImage.Source = ActiveImage;
                        }
                        //Change state to Inactive
                        else
                        {
                            // Unlike activation, this pulse runs even when Source is null.
                            await circleImage.ScaleTo(1.5, 100, Easing.Linear).ContinueWith((result) =>
                            {
                                circleImage.ScaleTo(1, 100, Easing.Linear);

                            });
                            circleImage.Source = InActiveImage;
                        }
                    }
                };
                Children.Add(circleImage, i, 0);
            }

        }

        /// <summary>
        /// Children[i] is the dot in column i because CreateCircleImage adds them in column order
        /// and adds nothing else. Example: MaxLength 6 and KeyDigit "123" light dots 0 to 2 and
        /// unlight dots 3 to 5.
        /// </summary>
        void UpdatePIN()
        {
            for (var i = 0; i < MaxLength; i++)
            {
                if (KeyDigit.Length >= (i + 1))
                    this.Children[i].IsEnabled = true;
                else
                    this.Children[i].IsEnabled = false;
            }
        }
    }
}
