/*
 * Shows one bank account as a selectable grid row. An account-type icon spans three text rows
 * holding the name, the account number and the branch, with a radio button on the right and a
 * separator underneath. A tap anywhere on the row raises OnTapped, while a change in the radio's
 * checked state raises OnTappedRadio with the row as sender. OnTapThis and OnOtherTap let the
 * owning list check one row and uncheck the rest, and AccountNo identifies the row.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Views.Register;
using BrasaRex.Resources;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ZXing;

using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

using BrasaRex.Views.MutualFund;
using BrasaRex.Views.MFAO.NewSuit;
using BrasaRex.Views.FixedIncomeFund;
using Application = Xamarin.Forms.Application;

namespace BrasaRex.Views.MFAO
{
    public class SelectAccountRow : Grid, INotifyPropertyChanged
    {
        public string AccountNo { get; }

        public event EventHandler OnTapped;
        public event EventHandler OnTappedRadio;
        /// <summary>
        /// Each row gets its own radio from this initializer, aligned right and centred in its
        /// cell.
        /// </summary>
        public SyrorelRadioButton syrorelRadioButton { get; set; } = new SyrorelRadioButton()
        {
            HorizontalOptions = new LayoutOptions(LayoutAlignment.End, false),
            VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false)
        };

        public SelectAccountRow(string AccountNo, string AccName, string BranchName, AccountType type, int numAutomationID)
        {
            // Subscribed before Checked is set, but OnTappedRadio has no subscribers yet during
            // construction, so no caller is notified here.
            syrorelRadioButton.CheckChanged += radiotap;
            syrorelRadioButton.Checked = false;
            // numAutomationID numbers the rows; 2 gives "rdo_account2_mutualfund".
            syrorelRadioButton.AutomationId = "rdo_account" + numAutomationID.ToString() + "_mutualfund";

            RowSpacing = 0;
            // Three auto rows for name, number and branch, then a 10-unit gap and a 1-unit
            // separator row.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });



            // Columns are the icon, the text, 40 units for the radio, and an auto column that only
            // the separator's span reaches.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var separator = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 0, -50, 0),
                Color = (Color)Application.Current.Resources["WhiteLineColor"]
            };


            var Acimg = new Image
            {
                WidthRequest = 44
            };

            var Aclbl = new CustomLabel()
            {
                IsEllipsize = false
            };

            var Aclbl_1 = new Label()
            {
                Text = BranchName,
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false),
            };

            // Only Current and Saving set the icon and the name; any other AccountType leaves the
            // icon without a source and the name label empty.
            if (type == AccountType.Current)
            {
                Acimg.Source = ImageSource.FromResource("BrasaRex.Images.Account.acc_big_current.png");
                Aclbl.Text = AccName;
            }
            if (type == AccountType.Saving)
            {
                Acimg.Source = ImageSource.FromResource("BrasaRex.Images.Account.acc_big_savings.png");
                Aclbl.Text = AccName;
            }

            Acimg.HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false);
            Acimg.VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false);
            Acimg.AutomationId = "img_account" + numAutomationID.ToString() + "_mutualfund";

            this.AddChild(Acimg, 0, 0, 3, 1);

            Aclbl.HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false);
            Aclbl.VerticalOptions = new LayoutOptions(LayoutAlignment.End, false);
            Aclbl.Margin = new Thickness(20, 0, 0, 0);
            Aclbl.Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"];
            Aclbl.AutomationId = "lbl_accountname" + numAutomationID.ToString() + "_mutualfund";


            var Aclbl_2 = new Label();
            // Uses the constructor argument; the AccountNo property is set only at the end of the
            // constructor.
            Aclbl_2.Text = AccountNo;
            Aclbl_2.HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false);
            Aclbl_2.VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false);
            Aclbl_2.Margin = new Thickness(20, 0, 0, 0);
            Aclbl_2.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
            Aclbl_2.AutomationId = "lbl_accountno" + numAutomationID.ToString() + "_mutualfund";


            // The radio sits in column 2 and spans all four rows; AddChild takes the row before
            // the column.
            this.AddChild(syrorelRadioButton, 0, 2, 4, 1);
            // Name, number and branch stack in rows 0–2 of column 1.
            this.AddChild(Aclbl, 0, 1, 1);
            this.AddChild(Aclbl_2, 1, 1, 1);
            this.AddChild(Aclbl_1, 2, 1, 1);

            // The separator takes row 4 across all four columns.
            this.AddChild(separator, 4, 0, 1, 4);

            this.HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false);
            this.VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false);

            TapGestureRecognizer tgr = new TapGestureRecognizer { NumberOfTapsRequired = 1 };

            tgr.Tapped += Tgr_Tapped;
            this.GestureRecognizers.Add(tgr);



            this.AccountNo = AccountNo;
        }

        /// <summary>
        /// Forwards the gesture recognizer as sender, not the row, unlike radiotap.
        /// </summary>
        private void Tgr_Tapped(object sender, EventArgs e)
        {
            this.OnTapped?.Invoke(sender, e);
        }

        private void radiotap(object sender, EventArgs e)
        {
            // Sends the row itself, so a handler can read its AccountNo.
            this.OnTappedRadio?.Invoke(this, e);
        }

        /// <summary>
        /// Called by the owner to mark this row as the selected one; OnOtherTap clears it.
        /// </summary>
        public void OnTapThis()
        {
            syrorelRadioButton.Checked = true;
        }
        public void OnOtherTap()
        {
            syrorelRadioButton.Checked = false;
        }
    }
}
