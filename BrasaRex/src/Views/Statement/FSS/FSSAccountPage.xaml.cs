/*
 * Lets the user pick up to five accounts and passes the picks to a review page. The constructor
 * adds one tappable row per account and subscribes to its tap event. Each tap recounts the
 * selected rows and checks the limit, then updates allSelectedAccount and NextButtonEnable, which
 * the page binds to. Next stores the list in FSSModel.Current before pushing FSSReviewPage.
 */
using BrasaRex.Services;
using BrasaRex.Views.Statement.FSS.Custom;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Statement.FSS.Model;
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.Statement.FSS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FSSAccountPage : ContentPage
    {
        private bool nextButtonEnable;
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool NextButtonEnable
        {
            get => nextButtonEnable;
            set
            {
                nextButtonEnable = value;
                OnPropertyChanged(nameof(NextButtonEnable));
            }
        }

        /// <summary>
        /// Cleared and rebuilt on every tap; Next hands this same instance to the page model.
        /// </summary>
        readonly List<DTO.AccountEntity> allSelectedAccount = new List<DTO.AccountEntity>();

        public FSSAccountPage(DTO.AccountList accountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            foreach (DTO.AccountEntity account in accountList.Account)
            {
                FSSSelectAccountRow selectAccountRow = new FSSSelectAccountRow(account, Views.Custom.RadioStyle.Style2);
                selectAccountRow.OnTapped += SelectAccountRow_OnTapped;
                layoutAccountSelectRow.Children.Add(selectAccountRow);
            }

            BindingContext = this;
        }

        // Handle Event ------------------------------------------------------------------------------------------------

        private async void SelectAccountRow_OnTapped(object sender, FSSSelectEventArgs e)
        {
            int selectCount = 0;
            // Rebuilt from the rows' Selected flags, which the code treats as the state before
            // this tap is applied.
            allSelectedAccount.Clear();

            foreach (View child in layoutAccountSelectRow.Children)
            {
                if (child is FSSSelectAccountRow row && row.Selected)
                {
                    selectCount++;
                    allSelectedAccount.Add(row.Account);
                }
            }

            Action action = null;
            // sumSelect is the count the tap would produce; the change itself is deferred into
            // action so it runs only within the limit. With five selected, tapping an unselected
            // row gives 6, so the tap is cancelled and selectCount stays 5.
            int sumSelect = selectCount;
            if (sender is FSSSelectAccountRow tappedSelectAccountRow)
            {
                if (!tappedSelectAccountRow.Selected)
                {
                    sumSelect++;
                    action = () =>
                    {
                        selectCount++;
                        allSelectedAccount.Add(tappedSelectAccountRow.Account);
                    };
                }
                else
                {
                    sumSelect--;
                    action = () =>
                    {
                        selectCount--;
                        allSelectedAccount.Remove(tappedSelectAccountRow.Account);
                    };
                }
            }

            if (sumSelect > 5)
            {
                e.IsCancelTap = true;
                await DisplayAlert("", BrasaRex.Resources.FSSResources.over_account_select_limit, BrasaRex.Resources.FSSResources.ok);
            }
            else
            {
                action?.Invoke();
            }

            // Next stays enabled while any account remains selected, including after a cancelled
            // tap.
            if (selectCount == 0)
            {
                NextButtonEnable = false;
            }
            else
            {
                NextButtonEnable = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            FSSHelper.PopFSSPage(this);
            // Returning true stops the default back handling, since FSSHelper does the pop.
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // The waiting sign covers the push and is removed once it completes.
            FullWaitingSign.ShowWaitingSign(this);

            FSSModel.Current.AccountPageModel = new FSSAccountPageModel()
            {
                AllSelectedAccount = allSelectedAccount
            };

            await NavigationUtils.PushPageWithoutTabBar(this, new FSSReviewPage());
            FullWaitingSign.RemoveWaitingSign(this);
        }        
    }
}
