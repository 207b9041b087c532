/*
 * Builds the required-document list for a credit card application and opens the photo pages for
 * each document. OnLoad fetches the document catalogue once, caches it in
 * ResponseDataRequireDocumentList, and merges it into RegisterDetailModel.Current, which keeps one
 * RequestDocumentModel per new DocMapId across loads. It then filters the catalogue for this
 * applicant, fills ReqDocList and rebuilds RequestDocumentMapIdList. OnItemTapped looks up the
 * tapped row's DocMapId in that shared list, so it relies on OnLoad having run first.
 */
using System;
using System.Linq;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Services;
using Newtonsoft.Json;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRequestDocumentPage : ContentPage
    {
        /// <summary>
        /// Row bound to the list view, pairing a display title with its catalogue entry; every row
        /// starts with the same embedded resource image.
        /// </summary>
        public class DataList
        {
            public DGLRequireDocumentEntity Doc { get; set; }
            public string Title { get; set; }
            public ImageSource ImageShowInitial { get; set; } = ImageSource
                .FromResource("BrasaRex.Images.DigitalLending.utility_dropdown_right.png");
        }

        private async void OnLoad(object sender, EventArgs e)
        {
            try
            {
                // The service is called only when no documents are cached, so reloading the page
                // reuses the earlier response. On a service error the dialog is shown and the page
                // is popped.
                if (ResponseDataRequireDocumentList?.Documents == null ||
                    ResponseDataRequireDocumentList.Documents.Count == 0)
                {
                    var responsedata = await PrinoMex.Current.Connection
                        .DigitalLending_ListDGLRequireDoc((int) RegisterDetailModel.Current.ApplyType);
                    if (responsedata.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, responsedata);
                        await NavigationUtils.PopPage(this);
                        return;
                    }

                    ResponseDataRequireDocumentList = responsedata;
                }

                RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList ??=
                    new List<RequestDocumentModel>();

                if (ResponseDataRequireDocumentList?.Documents != null)
                    foreach (var obj in ResponseDataRequireDocumentList.Documents)
                    {
                        // An entry is added only for a DocMapId not yet in the shared list, so
                        // entries from earlier loads, with any images on them, are kept rather
                        // than replaced.
                        if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList.Count <= 0)
                        {
                            RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList.Add(
                                new RequestDocumentModel
                                {
                                    RequireDocument = obj
                                });
                        }
                        else if (
                            !RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList.Exists(o =>
                                o.RequireDocument.DocMapId.Equals(obj.DocMapId)))
                        {
                            RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList.Add(
                                new RequestDocumentModel
                                {
                                    RequireDocument = obj
                                });
                        }
                    }
                
                var workType = RegisterDetailModel.Current.CreditCardRequestDocumentPage.Employee;
                var isBankDay1Flag = GetBankDayOne();
                var isThaiCustomerFlag = RegisterDetailModel.Current.IsThaiCustomerOfZENVARO;
                var includeSupCard = RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard;
                var applicantType = workType ? "Employee" : "Self Employed";
                // Defaults to "ALL". It becomes "INCOME_REFER" only when the KYC customer's
                // EligibleReferIncomeFlag is true and the income type matches the work type. For
                // example, IncomeType "NDP" with Employee false switches it, while "SAL" with
                // Employee false stays "ALL".
                var reqdoctype = "ALL";

                var cust = RegisterDetailModel.Current.CustomerProfile.KycCustomer;
                if (cust != null)
                {
                    var incomeType = Helper.Trim(cust.IncomeType);
                    if (Helper.ObjToBoolean(cust.EligibleReferIncomeFlag) && !Helper.IsNoValue(incomeType))
                    {
                        if ("SAL".Equals(incomeType, StringComparison.OrdinalIgnoreCase) && workType
                            || "NDP".Equals(incomeType, StringComparison.OrdinalIgnoreCase) && !workType)
                            reqdoctype = "INCOME_REFER";
                    }
                }

                DocumentsOfEmployee?.Clear();
                // A document is kept only if all five conditions hold. Documents with
                // ForSupCardFlag true appear only when an additional card is requested; a null
                // flag counts as not supplementary.
                DocumentsOfEmployee = ResponseDataRequireDocumentList?.Documents?.Where(o =>
                    o.ApplicantType.Equals(applicantType, StringComparison.OrdinalIgnoreCase) &&
                    o.GetBankDay1Flag == isBankDay1Flag &&
                    o.IsThaiCustomerFlag == isThaiCustomerFlag &&
                    o.ReqDocType.Equals(reqdoctype, StringComparison.OrdinalIgnoreCase) &&
                    (includeSupCard || o.ForSupCardFlag != true)).ToList();
                ReqDocList?.Clear();
                // Cleared before the loop so the map-id list holds exactly the DocMapIds of the
                // rows shown now. DocMapId.Value assumes every filtered document has an id.
                RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentMapIdList.Clear();
                foreach(var obj in DocumentsOfEmployee)
                {
                    ReqDocList?.Add(new DataList
                    {
                        Title = obj.NameDisplay,
                        Doc = obj
                    });
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentMapIdList.Add(
                        obj.DocMapId.Value);
                }

                // The list gets room for one row more than it has items. For example, 3 rows with
                // RowHeight 50 give a height of 200.
                ReqDocListView.HeightRequest = (ReqDocList.Count + 1) * ReqDocListView.RowHeight;
                UpdateListViewOfRequireDocument();
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown, but the page stays open, unlike the
                // service-error path above.
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void OnItemTapped(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Ignores a selection that is not a DataList row or has no DocMapId.
                if(!(e.SelectedItem is DataList row) || row.Doc?.DocMapId == null)
                    return;
                SetRegisterModel();
                // Finds the shared entry with the same DocMapId; if none exists, the tap does
                // nothing.
                var obj = RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList?
                    .FirstOrDefault(o =>
                        o.RequireDocument != null && o.RequireDocument.DocMapId == row.Doc.DocMapId);

                if (obj != null)
                {
                    SetRegisterModel();
                    // A document that already has images opens the photo list. Otherwise the intro
                    // page opens with a new, empty image model.
                    if (obj.Images != null && obj.Images.Count > 0)
                    {
                        var page = new DigitalLendingOfListPhotoPage(obj);
                        await NavigationUtils.PushPageWithoutTabBar(this, page);
                    }
                    else
                    {
                        var page = new DigitalLendingOfIntroducePhotoPage(
                            obj, new RequestDocumentModelOfImages());
                        await NavigationUtils.PushPageWithoutTabBar(this, page);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
