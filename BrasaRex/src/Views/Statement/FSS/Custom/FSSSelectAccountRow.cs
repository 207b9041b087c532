/*
 * Two Xamarin.Forms grid rows for picking an item with a radio button: FSSSelectAccountRow shows
 * an account's image, nickname and number, and FSSSelectRow shows a text title. A tap first raises
 * the row's tap event with an FSSSelectEventArgs that a handler can mark cancelled. If the tap is
 * not cancelled, the row changes its Selected bindable property. The Selected callback copies the
 * value to the radio button, which ignores touches itself, and then raises SelectChanged. The
 * account row fills its labels when Account is set, and IsEnabledSelect can hide its radio button
 * and detach its tap handling.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.SelectTransaction.Custom;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.Statement.FSS.Custom
{
    public class FSSSelectAccountRow : Grid
    {
        private Image accountImage;
        private Label accountNameLabel;
        private Label accountNoLabel;
        private SyrorelRadioButton radioButton;
        /// <summary>
        /// Kept as a field so OnIsEnabledSelectChanged can remove and later re-add this same
        /// recognizer.
        /// </summary>
        private TapGestureRecognizer tapGesture;

        /// <summary>
        /// Set before Account is assigned in the constructor, so OnAccountChanged already sees the
        /// right masking choice.
        /// </summary>
        private readonly bool isMaskAccount;
        /// <summary>
        /// Changes run OnAccountChanged, which fills the image and both labels from the new
        /// account.
        /// </summary>
        public static readonly BindableProperty AccountProperty = BindableProperty.Create(
            "Account",
            typeof(AccountEntity),
            typeof(FSSSelectAccountRow),
            null,
            BindingMode.OneWay,
            null,
            OnAccountChanged);

        /// <summary>
        /// Changes run OnSelectedChanged, which moves the radio button and raises SelectChanged.
        /// </summary>
        public static readonly BindableProperty SelectedProperty = BindableProperty.Create(
            "Selected",
            typeof(bool),
            typeof(FSSSelectAccountRow),
            false,
            BindingMode.OneWay,
            null,
            OnSelectedChanged);

        /// <summary>
        /// Defaults to true to match the constructor, which attaches the tap recognizer; false
        /// detaches it and hides the radio button.
        /// </summary>
        public static readonly BindableProperty IsEnabledSelectProperty = BindableProperty.Create(
            "IsEnabledSelect",
            typeof(bool),
            typeof(FSSSelectAccountRow),
            true,
            BindingMode.OneWay,
            null,
            OnIsEnabledSelectChanged);

        /// <summary>
        /// Raised before the selection toggles; a handler can set IsCancelTap to keep the current
        /// state, and SelectedAccount carries this row's Account.
        /// </summary>
        public event EventHandler<FSSSelectEventArgs> OnTapped;

        public event EventHandler SelectChanged;

        public AccountEntity Account
        {
            get => (AccountEntity)GetValue(AccountProperty);
            set => SetValue(AccountProperty, value);
        }

        public bool Selected
        {
            get => (bool)GetValue(SelectedProperty);
            set => SetValue(SelectedProperty, value);
        }

        public bool IsEnabledSelect
        {
            get => (bool)GetValue(IsEnabledSelectProperty);
            set => SetValue(IsEnabledSelectProperty, value);
        }

        /// <summary>
        /// Used when no account is given; the labels stay empty until Account is set.
        /// </summary>
        public FSSSelectAccountRow() : this(null, RadioStyle.Style2, true)
        {
        }

        /// <summary>
        /// With enableDeselect false, a tap can select the row but never clear it;
        /// automationIdSuffix is appended to every child's AutomationId.
        /// </summary>
        public FSSSelectAccountRow(AccountEntity account, RadioStyle radioStyle = RadioStyle.Style2, bool enableDeselect = true, string automationIdSuffix = "", bool isMaskAccount = true)
        {
            this.isMaskAccount = isMaskAccount;

            RowSpacing = 0;
            ColumnSpacing = 0;

            // Two auto-height rows hold the name and the number; the third row, one unit high,
            // holds the divider line.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });

            // Columns are image, stretching text, then radio button.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };

            // Example: Selected true with enableDeselect false gives newstate false, the check
            // fails and the row stays selected; with Selected false, newstate is true and the row
            // becomes selected either way.
            tapGesture.Tapped += (sender, e) =>
            {
                var eArgs = new FSSSelectEventArgs();
                eArgs.SelectedAccount = Account;
                OnTapped?.Invoke(sender, eArgs);

                if (!eArgs.IsCancelTap)
                {
                    bool newstate = !Selected;
                    if (enableDeselect || newstate)
                    {
                        Selected = newstate;
                    }
                }
            };
            GestureRecognizers.Add(tapGesture);

            // Spans both text rows; the negative left and top margins pull the image out past the
            // grid's edge.
            accountImage = new Image
            {
                Margin = new Thickness(-7, -5, 8, 0),
                AutomationId = $"imgAccount{automationIdSuffix}"
            };
            Children.Add(accountImage);
            SetRow(accountImage, 0);
            SetColumn(accountImage, 0);
            SetRowSpan(accountImage, 2);

            accountNameLabel = new Label
            {
                Style = ((Style)Application.Current.Resources["Style-Label-RoboBodyMedium-Black"]),
                AutomationId = $"lblAccountname{automationIdSuffix}"
            };
            Children.Add(accountNameLabel);
            SetRow(accountNameLabel, 0);
            SetColumn(accountNameLabel, 1);

            accountNoLabel = new Label
            {
                Style = ((Style)Application.Current.Resources["Style-Label-SubBodyRobo"]),
                Margin = new Thickness(0, 0, 0, 10),
                AutomationId = $"lblAccountNo{automationIdSuffix}"
            };
            Children.Add(accountNoLabel);
            SetRow(accountNoLabel, 1);
            SetColumn(accountNoLabel, 1);

            // InputTransparent lets taps fall through to the row's recognizer, so every selection
            // change goes through the tap handler and its cancel check.
            radioButton = new SyrorelRadioButton()
            {
                RadioSkin = radioStyle,
                Margin = new Thickness(0, 0, 22, 0),
                VerticalOptions = LayoutOptions.Center,
                TranslationY = -5,
                InputTransparent = true,
                AutomationId = $"rdoAccount{automationIdSuffix}"
            };
            Children.Add(radioButton);
            SetRow(radioButton, 0);
            SetRowSpan(radioButton, 2);
            SetColumn(radioButton, 2);

            // Divider in the one-unit third row, spanning all three columns.
            BoxView bv = new BoxView
            {
                HeightRequest = 1,
                Color = (Color)Application.Current.Resources["WhiteLineColor"]
            };
            Children.Add(bv);
            SetRow(bv, 2);
            SetColumn(bv, 0);
            SetColumnSpan(bv, 3);

            // Assigned last so the callback finds the image and labels already created; a null
            // account equals the default, so nothing is filled.
            Account = account;
        }

        /// <summary>
        /// A null or non-account value leaves the previous image and texts in place; any exception
        /// is swallowed, which can leave only some of the fields updated.
        /// </summary>
        private static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var accountCtrl = bindable as FSSSelectAccountRow;
                if (accountCtrl != null)
                {
                    var val = newvalue as AccountEntity;
                    if (val != null)
                    {
                        accountCtrl.accountImage.Source = AccountUtils.GetSmallAccountImage(val, true, false);
                        accountCtrl.accountNameLabel.Text = AccountUtils.GetDisplayAccountNickName(val);
                        // The number is shown masked when isMaskAccount is true, otherwise as the
                        // raw AccNo.
                        accountCtrl.accountNoLabel.Text = accountCtrl.isMaskAccount ? AccountUtils.GetTypeMaskAccount(val.AccNo, TransactionType.None) : val.AccNo;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The radio button is updated before SelectChanged fires, so handlers see both in step;
        /// the row itself is the sender.
        /// </summary>
        private static void OnSelectedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var accountCtrl = bindable as FSSSelectAccountRow;
                if (accountCtrl != null && newvalue is bool)
                {
                    var val = (bool)newvalue;
                    accountCtrl.radioButton.Checked = val;
                    accountCtrl.SelectChanged?.Invoke(accountCtrl, EventArgs.Empty);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Enabling restores tap handling and the radio button; disabling removes both, so taps no
        /// longer raise OnTapped or change Selected.
        /// </summary>
        private static void OnIsEnabledSelectChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var accountCtrl = bindable as FSSSelectAccountRow;
                if (accountCtrl != null && newvalue is bool)
                {
                    var val = (bool)newvalue;
                    if (val)
                    {
                        // The Contains check keeps the recognizer from being added twice when the
                        // row is enabled again.
                        if (!accountCtrl.GestureRecognizers.Contains(accountCtrl.tapGesture))
                        {
                            accountCtrl.GestureRecognizers.Add(accountCtrl.tapGesture);
                        }
                        accountCtrl.radioButton.IsVisible = true;
                    }
                    else
                    {
                        accountCtrl.GestureRecognizers.Remove(accountCtrl.tapGesture);
                        accountCtrl.radioButton.IsVisible = false;
                    }
                }
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Shared by both row types; handlers set IsCancelTap to stop the selection change.
    /// </summary>
    public class FSSSelectEventArgs : EventArgs
    {
        public bool IsCancelTap { get; set; }

        /// <summary>
        /// Filled only by FSSSelectAccountRow; FSSSelectRow leaves it null.
        /// </summary>
        public object SelectedAccount { get; set; }
    }

    /// <summary>
    /// Title row with a radio button; unlike the account row, a tap only ever selects it and has no
    /// option to disable selection.
    /// </summary>
    public class FSSSelectRow : Grid
    {
        private Label titleLabel;
        private SyrorelRadioButton radioButton;
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            "Title",
            typeof(string),
            typeof(FSSSelectRow),
            null,
            BindingMode.OneWay,
            null,
            OnTitleChanged);

        public static readonly BindableProperty SelectedProperty = BindableProperty.Create(
            "Selected",
            typeof(bool),
            typeof(FSSSelectRow),
            false,
            BindingMode.OneWay,
            null,
            OnSelectedChanged);

        public event EventHandler<FSSSelectEventArgs> Tapped;

        public event EventHandler SelectChanged;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool Selected
        {
            get => (bool)GetValue(SelectedProperty);
            set => SetValue(SelectedProperty, value);

        }

        public FSSSelectRow()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });

            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // A local recognizer, so unlike the account row it stays attached for the row's
            // lifetime.
            TapGestureRecognizer tg = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tg.Tapped += (sender, e) =>
            {
                var eargs = new FSSSelectEventArgs();
                // Raised before selecting; the args carry no account, only the cancel flag.
                Tapped?.Invoke(sender, eargs);
                if (!eargs.IsCancelTap)
                {
                    // Tapping an already selected row sets the same value again, so Xamarin.Forms
                    // runs no change callback and SelectChanged is not raised.
                    Selected = true;
                }
            };
            GestureRecognizers.Add(tg);

            // The vertical margins set the row's height around the text.
            titleLabel = new Label
            {
                Margin = new Thickness(0, 15, 0, 15),
                Style = ((Style)Application.Current.Resources["Style-Label-MainBody"]),
            };
            Children.Add(titleLabel);
            SetRow(titleLabel, 0);
            SetColumn(titleLabel, 0);

            radioButton = new SyrorelRadioButton()
            {
                RadioSkin = RadioStyle.Style2,
                Margin = new Thickness(0, 0, 20, 0),
                VerticalOptions = LayoutOptions.Center,
                InputTransparent = true
            };
            Children.Add(radioButton);
            SetRow(radioButton, 0);
            SetColumn(radioButton, 1);

            BoxView diver = new BoxView
            {
                HeightRequest = 1,
                Color = (Color)Application.Current.Resources["WhiteLineColor"]
            };
            Children.Add(diver);
            SetRow(diver, 1);
            SetColumn(diver, 0);
            SetColumnSpan(diver, 2);
        }

        /// <summary>
        /// A null title leaves the previous text on the label.
        /// </summary>
        private static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var accountCtrl = bindable as FSSSelectRow;
                if (accountCtrl != null)
                {
                    var val = newvalue as string;
                    if (val != null)
                    {
                        accountCtrl.titleLabel.Text = val;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same as the account row: the radio button follows the value, then SelectChanged fires
        /// with the row as sender.
        /// </summary>
        private static void OnSelectedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            try
            {
                var accountCtrl = bindable as FSSSelectRow;
                if (accountCtrl != null && newvalue is bool)
                {
                    var val = (bool)newvalue;
                    accountCtrl.radioButton.Checked = val;
                    accountCtrl.SelectChanged?.Invoke(accountCtrl, EventArgs.Empty);
                }
            }
            catch (Exception) { }
        }
    }
}
