/*
 * Provides the source-account step of the transfer page: the page's step states and a callback
 * that an account selection view uses. The view asks the callback whether accounts may be chosen,
 * reports the chosen account, and gets the hosting page through it.
 */
using BrasaRex.Controller;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Plugin.Permissions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    public partial class SwiftTransferPage : ContentPage
    {
        public enum SwiftTransferPageState
        {
            SelectFromAccount,
            Preview
        }
    
        private class FromAccountSelectionViewCallback : IAccountSelectionViewCallback
        {
            private SwiftTransferPage SwiftTransferPage;

            public FromAccountSelectionViewCallback(SwiftTransferPage SwiftTransferPage)
            {
                this.SwiftTransferPage = SwiftTransferPage;
            }

            /// <summary>
            /// Every account is offered; no filtering is done here.
            /// </summary>
            public bool IsAccountSelectable(Object account)
            {
                return true;
            }

            public void OnAccountSelected(Object account)
            {
                AccountEntity accountEntity = account as AccountEntity;
                // A non-empty Ref_CR038 replaces AccNo and is then cleared, so a repeat call on
                // the same object leaves AccNo unchanged.
                if (accountEntity != null && !accountEntity.Ref_CR038.IsNullOrEmpty())
                {
                    accountEntity.AccNo = accountEntity.Ref_CR038;
                    accountEntity.Ref_CR038 = null;
                }

                // The page handler always runs on the main thread and receives the same object,
                // changed above when it is an AccountEntity.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await SwiftTransferPage.OnFromAccountSelected(account);
                });
            }

            public Page GetPage()
            {
                return SwiftTransferPage;
            }
        }
    }
}
