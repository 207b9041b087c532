/*
 * Lets an account-selection view hand the user's choice back to the transfer page, with one
 * callback class for the source account and one for the destination. Both accept every account
 * and, before forwarding, may rewrite an AccountEntity's AccNo from Ref_CR038. The choice then
 * reaches the page's handler on the main thread. Four pairs of helpers set the opacity of
 * ToAccountSelectionView and hide it.
 */
using BrasaRex.Controls;
using BrasaRex.Controls.TypePicker;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MainTabbedPages.Home;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// Chuyển khoản
    /// </summary>
    public partial class TransferPage : ContentPage
    {
        /// <summary>
        /// Sends source-account choices to OnFromAccountSelected.
        /// </summary>
        private class FromAccountSelectionViewCallback : IAccountSelectionViewCallback
        {
            /// <summary>
            /// The owning page, returned by GetPage and given every selection.
            /// </summary>
            private TransferPage transferPage;

            public FromAccountSelectionViewCallback(TransferPage transferPage)
            {
                this.transferPage = transferPage;
            }

            public bool IsAccountSelectable(object account)
            {
                return true;
            }

            /// <summary>
            /// The selected object is changed in place. If Ref_CR038 holds R, AccNo becomes R and
            /// Ref_CR038 becomes null, so picking the same object again keeps R. Objects that are
            /// not AccountEntity are passed on unchanged.
            /// </summary>
            public void OnAccountSelected(object account)
            {
                if (account is AccountEntity acc)
                {
                    if (!acc.Ref_CR038.IsNullOrEmpty())
                    {
                        acc.AccNo = acc.Ref_CR038;
                        acc.Ref_CR038 = null;
                    }
                }
                // The work is queued, so this method returns before the page handler runs or
                // finishes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await transferPage.OnFromAccountSelected(account);
                });
            }

            public Xamarin.Forms.Page GetPage()
            {
                return transferPage;
            }

        }

        /// <summary>
        /// Same as the source callback, but sends choices to OnToAccountSelected.
        /// </summary>
        private class ToAccountSelectionViewCallback : IAccountSelectionViewCallback
        {
            private TransferPage transferPage;

            public ToAccountSelectionViewCallback(TransferPage transferPage)
            {
                this.transferPage = transferPage;
            }

            public bool IsAccountSelectable(object account)
            {
                return true;
            }

            public void OnAccountSelected(object account)
            {
                if (account is AccountEntity acc)
                {
                    if (!acc.Ref_CR038.IsNullOrEmpty())
                    {
                        acc.AccNo = acc.Ref_CR038;
                        acc.Ref_CR038 = null;
                    }
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await transferPage.OnToAccountSelected(account);
                });
            }

            public Xamarin.Forms.Page GetPage()
            {
                return transferPage;
            }

        }

        /// <summary>
        /// Each Fade/Hide pair matches the step and finished callback signatures of Xamarin.Forms
        /// animations. The hide helpers ignore both arguments.
        /// </summary>
        void FadeToAccountSelectionView1(double d) => ToAccountSelectionView.Opacity = d;
        void HideToAccountSelectionView1(double arg1, bool arg2) => ToAccountSelectionView.IsVisible = false;
        void FadeToAccountSelectionView2(double d) => ToAccountSelectionView.Opacity = d;
        void HideToAccountSelectionView2(double arg1, bool arg2) => ToAccountSelectionView.IsVisible = false;
        void FadeToAccountSelectionView3(double d) => ToAccountSelectionView.Opacity = d;
        void HideToAccountSelectionView3(double arg1, bool arg2) => ToAccountSelectionView.IsVisible = false;
        void FadeToAccountSelectionView4(double d) => ToAccountSelectionView.Opacity = d;
        void HideToAccountSelectionView4(double arg1, bool arg2) => ToAccountSelectionView.IsVisible = false;
    }
}
