/*
 * Loads ATM and branch locations into the local table behind the locate page. When the table is
 * empty it downloads everything; otherwise it syncs changes from per-feed watermarks stored on
 * PrinoMex.Current. Both feeds are requested in parallel through the shared connection, and each
 * feed's newest UpdatedDate is written back as its next starting point. On a full download, a
 * failed feed shows an alert on the main thread and ends the load. After the data is stored,
 * distances are recomputed and flags mark the map data as ready.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using System.Threading.Tasks;
using System.Net.Http;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Popup;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.RangeSlider.Forms;
namespace BrasaRex.Views.Locate
{
    public partial class LocateUsPage : ContentPage
    {
        #region locatePage
        /// <summary>
        /// Because the method is async void, callers cannot await it and learn that it finished
        /// only through IsGetAllData and IsMapDataLoaded, which are set at its end.
        /// </summary>
        async void FirstLoadDataAsync()
        {
            database.CreateTable<BrasaRex.DTO.LocateEntity>();
            // Start date for the full download. The same value resets both watermarks and stands
            // in for rows that have no UpdatedDate.
            DateTime date = new DateTime(2012, 01, 01);
            // A requested reset empties the table and rewinds both watermarks, so the emptiness
            // check below takes the full-download path.
            if (PrinoMex.Current.IsClearLocationDB == true)
            {
                database.DeleteAll<BrasaRex.DTO.LocateEntity>();
                PrinoMex.Current.IsClearLocationDB = false;
                PrinoMex.Current.LastUpdateATM = new DateTime(2012, 1, 1);
                PrinoMex.Current.LastUpdateBranch = new DateTime(2012, 1, 1);
            }
            // A table with no first row selects the full download, and any stored row selects the
            // incremental sync.
            var canGetData = database.Table<BrasaRex.DTO.LocateEntity>()?.FirstOrDefault();
            if (canGetData == null)
            {
                LocateList responseATM = null;
                LocateList responseBranch = null;
                var getLocatesATM = PrinoMex.Current.Connection.ListLocateATM(date);
                var getLocatesBranch = PrinoMex.Current.Connection.ListLocateBranch(date);
                // Both requests run at the same time, and reading Result below does not block
                // because WhenAll has already completed both tasks.
                await Task.WhenAll(getLocatesATM, getLocatesBranch);
                responseATM = getLocatesATM.Result;
                responseBranch = getLocatesBranch.Result;
                if (!responseATM.IsError())
                {
                    if (responseATM.Location != null && responseATM.Location.Count > 0)
                    {
                        // On a first download there is nothing stored to delete, so only INSERT
                        // rows that have both coordinates are kept.
                        responseATM.Location.RemoveAll(item => ((item.XLongtitude == null) || (item.YLatitude == null) || (item.ActionType != "INSERT")));
                    }
                    // The count is checked again because the filter may have removed every row.
                    if (responseATM.Location != null && responseATM.Location.Count > 0)
                    {
                        database.InsertAll(responseATM.Location, true);
                        // The newest UpdatedDate becomes the ATM watermark. Rows without one count
                        // as the baseline, so if no row has one the watermark stays at the
                        // baseline.
                        PrinoMex.Current.LastUpdateATM = responseATM.Location.Max(x => x.UpdatedDate ?? new DateTime(2012, 1, 1));
                    }
                }
                else
                {
                    // The alert is posted to the main thread. The return then skips the branch
                    // feed and leaves both completion flags unset.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", responseATM.ErrorMessage, StringResources.error_button_ok);
                        IsIndicatorRunning = false;
                    });
                    return;
                }
                // This feed is reached only after the ATM feed succeeded, so the ATM rows are
                // already stored even if this feed fails.
                if (!responseBranch.IsError())
                {
                    if (responseBranch.Location != null && responseBranch.Location.Count > 0)
                    {
                        responseBranch.Location.RemoveAll(item => ((item.XLongtitude == null) || (item.YLatitude == null) || (item.ActionType != "INSERT")));
                    }
                    if (responseBranch.Location != null && responseBranch.Location.Count > 0)
                    {
                        database.InsertAll(responseBranch.Location, true);
                        PrinoMex.Current.LastUpdateBranch = responseBranch.Location.Max(x => x.UpdatedDate ?? new DateTime(2012, 1, 1));
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", responseBranch.ErrorMessage, StringResources.error_button_ok);
                        IsIndicatorRunning = false;
                    });
                    return;
                }
            }
            else
            {
                LocateList responseATM = null;
                LocateList responseBranch = null;
                // This flag stays cleared during the incremental sync and is set again after it.
                this.IsGetAllData = false;
                DateTime dateATM = PrinoMex.Current.LastUpdateATM;
                DateTime dateBr = PrinoMex.Current.LastUpdateBranch;
                // Despite the variable names, getLocatesBranch holds the ATM request and its
                // result goes to responseATM, so each response is still paired with its own
                // watermark.
                var getLocatesBranch = PrinoMex.Current.Connection.ListLocateATM(dateATM);
                var getLocatesATM = PrinoMex.Current.Connection.ListLocateBranch(dateBr);
                await Task.WhenAll(getLocatesBranch, getLocatesATM);
                responseATM = getLocatesBranch.Result;
                responseBranch = getLocatesATM.Result;
                // Changes are applied when at least one feed succeeded with rows. The inner blocks
                // test only each feed's row count.
                if ((!responseATM.IsError() && responseATM.Location.Count > 0) || (!responseBranch.IsError() && responseBranch.Location.Count > 0))
                {
                    if (responseATM.Location.Count > 0)
                    {
                        // DELETE rows remove stored records and INSERT rows are added. Rows with
                        // any other action type are ignored but still count toward the watermark.
                        var listATMDel = responseATM.Location.FindAll(item => item.ActionType == "DELETE");
                        var listATMInsert = responseATM.Location.FindAll(item => item.ActionType == "INSERT");
                        if (listATMDel != null && listATMDel.Count > 0)
                        {
                            foreach (var locate in listATMDel)
                            {
                                // ATM deletes match the BranchCode only on LocationType 2, so a
                                // branch row with the same code is left in place.
                                database.Table<LocateEntity>().Delete(x => x.BranchCode == locate.BranchCode && x.LocationType == 2);
                            }
                        }
                        if (listATMInsert != null && listATMInsert.Count > 0)
                        {
                            database.InsertAll(listATMInsert, true);
                        }
                        // The watermark advances over every returned row, including deletes.
                        PrinoMex.Current.LastUpdateATM = responseATM.Location.Max(x => x.UpdatedDate ?? new DateTime(2012, 1, 1));
                    }
                    if (responseBranch.Location.Count > 0)
                    {
                        var listBranchDel = responseBranch.Location.FindAll(item => item.ActionType == "DELETE");
                        var listBranchInsert = responseBranch.Location.FindAll(item => item.ActionType == "INSERT");
                        if (listBranchDel != null && listBranchDel.Count > 0)
                        {
                            foreach (var locate in listBranchDel)
                            {
                                // Branch deletes remove rows of LocationType 1 or 3 with the code
                                // and leave ATM rows with that code.
                                database.Table<LocateEntity>().Delete(x => x.BranchCode == locate.BranchCode && (x.LocationType == 1 || x.LocationType == 3));
                            }
                        }
                        if (listBranchInsert != null && listBranchInsert.Count > 0)
                        {
                            database.InsertAll(listBranchInsert, true);
                        }
                        PrinoMex.Current.LastUpdateBranch = responseBranch.Location.Max(x => x.UpdatedDate ?? new DateTime(2012, 1, 1));
                    }
                }
            }
            this.IsGetAllData = true;
            try
            {
                // Distances are recomputed on the updated table. Any exception is swallowed, so
                // the map flag below is still set.
                this.UpdateDistance();
            }
            catch (Exception ex)
            {

            }               
            // This flag is set last, after the table and distances are ready.
            this.IsMapDataLoaded = true;
        }
        #endregion
    }

}
