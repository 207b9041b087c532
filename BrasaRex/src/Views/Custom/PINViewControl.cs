/*
 * Lays out a PIN entry screen as a four-row grid: an optional header in row 0, the supplied
 * content (optionally followed by PIN circles) in row 1, an empty auto-sized row 2, and a number
 * pad in row 3. The number pad and the circles bind to MaxLength and KeyDigit on the
 * BindingContext, which the control copies to them. When the pad's KeyDigit reaches MaxLength in
 * length, InputFinished is raised, and its handler can ask for the digits to be cleared.
 */
using BrasaRex.Resources;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{    
    public class PINViewControl : Grid
    {
        #region Bindable property - HeaderContent
        public static readonly BindableProperty HeaderContentProperty = BindableProperty.Create("HeaderContent", typeof(View), typeof(PINViewControl), default(View));
        public View HeaderContent
        {
            get { return (View)GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }
        #endregion

        #region Bindable property - Content
        public static readonly BindableProperty ContentProperty = BindableProperty.Create("Content", typeof(View), typeof(PINViewControl), default(View));
        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        #endregion
        #region Bindable property - AddPinControl
        /// <summary>
        /// The condition always evaluates to true, so AddPinControl defaults to true.
        /// </summary>
        public static readonly BindableProperty AddPinControlProperty = BindableProperty.Create("AddPinControl", typeof(bool), typeof(PINViewControl), default(bool) == false ? true : false);
        public bool AddPinControl
        {
            get { return (bool)GetValue(AddPinControlProperty); }
            set { SetValue(AddPinControlProperty, value); }
        }
        #endregion
        #region Bindable property - MaxLength
        /// <summary>
        /// The condition evaluates to 6, which becomes the default MaxLength.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(PINViewControl), default(int) == 0 ? 6 : 0);
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        #endregion

        #region Bindable property - TopContentHeight
        /// <summary>
        /// Sets the height of row 1. The constructor already gives that row 5*, and the
        /// PropertyChanged handler copies each later change into RowDefinitions[1].
        /// BottomContentHeight does the same for row 3.
        /// </summary>
        public static readonly BindableProperty TopContentHeightProperty =
         BindableProperty.Create("TopContentHeight", typeof(GridLength), typeof(PINViewControl), new GridLength(5, GridUnitType.Star));
        public GridLength TopContentHeight
        {
            get { return (GridLength)GetValue(TopContentHeightProperty); }
            set { SetValue(TopContentHeightProperty, value); }
        }
        #endregion
        #region Bindable property - BottomContentHeight
        public static readonly BindableProperty BottomContentHeightProperty =
         BindableProperty.Create("BottomContentHeight", typeof(GridLength), typeof(PINViewControl), new GridLength(5, GridUnitType.Star));
        public GridLength BottomContentHeight
        {
            get { return (GridLength)GetValue(BottomContentHeightProperty); }
            set { SetValue(BottomContentHeightProperty, value); }
        }
        #endregion
        View _header;
        View _content;
        PINNumPadControl _pinNumPadCtrl;
        public PINViewControl()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            // Row indexes 0, 1 and 3 are used below by Children.Add and by the height handler, so
            // adding or reordering rows shifts what they point at.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });

            _pinNumPadCtrl = new PINNumPadControl();
            // These binding paths resolve against the pad's BindingContext, which is copied from
            // this control's BindingContext, not against this control's own MaxLength property.
            _pinNumPadCtrl.SetBinding(PINNumPadControl.MaxLengthProperty, new Binding("MaxLength"));
            _pinNumPadCtrl.SetBinding(PINNumPadControl.KeyDigitProperty, new Binding("KeyDigit"));
            _pinNumPadCtrl.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == PINNumPadControl.KeyDigitProperty.PropertyName)
                {
                    // With MaxLength 6, the sixth digit makes KeyDigit six characters long and
                    // InputFinished fires once. A handler sets IsClearPIN to true to reset
                    // KeyDigit to empty. That reset changes KeyDigit again, but while MaxLength is
                    // above zero, length 0 does not match, so the event is not raised a second
                    // time.
                    if (_pinNumPadCtrl.KeyDigit != null && _pinNumPadCtrl.KeyDigit.Length == _pinNumPadCtrl.MaxLength)
                    {
                        var args = new PinEventArgs();
                        InputFinished?.Invoke(this, args);
                        if (args.IsClearPIN)
                            _pinNumPadCtrl.KeyDigit = "";
                    }
                }
            };
            this.Children.Add(_pinNumPadCtrl, 0, 3);
            BindingContextChanged += (sender, e) =>
            {
                // Keeps the pad and the content wrapper on the same view model. The wrapper is
                // updated only if Content was set before this change.
                _pinNumPadCtrl.BindingContext = BindingContext;
                if (_content != null)
                    _content.BindingContext = BindingContext;
            };
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == TopContentHeightProperty.PropertyName)
                {
                    RowDefinitions[1].Height = TopContentHeight;
                }
                else if (e.PropertyName == BottomContentHeightProperty.PropertyName)
                {
                    RowDefinitions[3].Height = BottomContentHeight;
                }
            };
        }
        public event EventHandler InputFinished;

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Each non-null HeaderContent is added to row 0. Nothing here removes an earlier
            // header, so setting it twice leaves both in that row.
            if (propertyName == HeaderContentProperty.PropertyName)
            {
                if (HeaderContent != null)
                {
                    _header = HeaderContent;
                    Children.Add(_header, 0, 0);
                }
            }
            else if (propertyName == ContentProperty.PropertyName)
            {
                if (Content != null)
                {
                    // AddPinControl is read at the moment Content is assigned, so it must already
                    // hold its final value. The content goes first and the circles sit below it,
                    // both bound to MaxLength and KeyDigit like the pad.
                    var grid = new StackLayout() { VerticalOptions = LayoutOptions.FillAndExpand };
                    if (this.AddPinControl)
                    {
                        grid.VerticalOptions = LayoutOptions.CenterAndExpand;
                        var pinCircleControl = new PINCircleControl() { HorizontalOptions = LayoutOptions.CenterAndExpand };
                        pinCircleControl.SetBinding(PINCircleControl.MaxLengthProperty, new Binding("MaxLength"));
                        pinCircleControl.SetBinding(PINCircleControl.KeyDigitProperty, new Binding("KeyDigit"));
                        grid.Children.Add(this.Content);
                        grid.Children.Add(pinCircleControl);
                    }
                    else
                    {
                        grid.Children.Add(this.Content);
                    }
                    // As with the header, a new wrapper is added to row 1 each time Content is
                    // set, and the previous one is not removed.
                    _content = grid;
                    this.Children.Add(grid, 0, 1);
                }
            }
        }
    }



}
