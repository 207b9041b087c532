/*
 * Loads the user's applications from the connection, keeps those with ApplyType 1 and shows them
 * as tappable rows split into an in-process section and a submitted section. Loading publishes the
 * list to the shared RegisterStatusDetailModel.Current.ApplicationList, and SetData then
 * partitions that shared list by Flag before UpdateMenu rebuilds both grids. Tapping a row stores
 * its entity as ApplicationCurrent and pushes the e-signature status page for that application.
 */
using System;
using BrasaRex.Services;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using System.Threading.Tasks;
using BrasaRex.Views.DigitalLending.ESignature;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinApplicationListPage : ContentPage
    {
        /// <summary>
        /// The three lists are cleared and refilled together by SetData, with AppOnProcessDataList
        /// and AppDataList splitting the same entities that AllDataList holds.
        /// </summary>
        List<DGLApplicationEntity> AllDataList { get; set; } = new List<DGLApplicationEntity>();
        List<DGLApplicationEntity> AppOnProcessDataList { get; set; } = new List<DGLApplicationEntity>();
        List<DGLApplicationEntity> AppDataList { get; set; } = new List<DGLApplicationEntity>();

        public IFinApplicationListPage()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Starts empty so that the finally block still publishes a list, an empty one, if
                // the call or the sort throws.
                List<DGLApplicationEntity> applicationList = new List<DGLApplicationEntity>();

                try
                {
                    DGLApplicationList obj =
                        await PrinoMex.Current.Connection.IFinListUserApplication(null);

                    // Sorts newest UpdatedDate first, with ties broken by CreatedDate and then
                    // ApplyDate, all descending; for example, two entries with equal UpdatedDate
                    // put the later CreatedDate first. A null result or a null Application yields
                    // an empty list.
                    List<DGLApplicationEntity> lst = obj?.Application?.OrderByDescending(o => o.UpdatedDate)
                                                         .ThenByDescending(o => o.CreatedDate)
                                                         .ThenByDescending(o => o.ApplyDate)
                                                         .ToList() ?? new List<DGLApplicationEntity>();

                    // The filter keeps the sorted order, so each section lists rows in the same
                    // date order.
                    foreach (DGLApplicationEntity dgl in (lst ?? new List<DGLApplicationEntity>())
                             .Where(o => o.ApplyType == 1)
                             .ToList())
                    {
                        applicationList.Add(dgl);
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    // Runs even on failure, so SetData reads this load's result and never the list
                    // from an earlier appearance.
                    RegisterStatusDetailModel.Current.ApplicationList = applicationList;
                }

                // Loading is started from OnAppearing without being awaited, so building rows and
                // removing the waiting sign are posted to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // SetData must come before UpdateMenu, because UpdateMenu reads only the
                        // partitioned lists that SetData fills.
                        SetData();

                        UpdateMenu();
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }

                    BindingContext = this;

                    FullWaitingSign.RemoveWaitingSign(this);
                });

            }
            catch (Exception ex)
            {
                // Handles failures outside the inner try, such as showing the waiting sign, by
                // removing the sign before the error dialog appears.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView(
                    pageName: "iFinApplicationStatusFlowMenu",
                    currentFlow: "ApplyIFin");

                // Runs on every appearance, including a return from the status page, so the list
                // is fetched again each time.
                Device.BeginInvokeOnMainThread(async () => await Loading());
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void SetData()
        {
            // Clearing first keeps rows from doubling when the page reappears and SetData runs
            // again.
            AllDataList.Clear();
            AppOnProcessDataList.Clear();
            AppDataList.Clear();

            foreach (DGLApplicationEntity model in RegisterStatusDetailModel.Current.ApplicationList)
            {
                AllDataList.Add(model);

                // The case-insensitive match sends "submitapp" to AppDataList, while any other
                // Flag, including null, goes to the in-process list.
                if ("SubmitApp".Equals(model.Flag, StringComparison.OrdinalIgnoreCase)) AppDataList.Add(model);
                else AppOnProcessDataList.Add(model);
            }
        }

        private void UpdateMenu()
        {
            SubmitAppOnProcessLayout.IsVisible = AppOnProcessDataList.Count > 0;

            // Each section is hidden when its list is empty, and each grid is emptied before its
            // rows are added again.
            SubmitAppOnProcessGrid.Children.Clear();
            AddMenuToGrid(SubmitAppOnProcessGrid, AppOnProcessDataList);

            SubmitAppLayout.IsVisible = AppDataList.Count > 0;
            SubmitAppGrid.Children.Clear();
            AddMenuToGrid(SubmitAppGrid, AppDataList);
        }

        private void AddMenuToGrid(Grid grid, List<DGLApplicationEntity> models)
        {
            // The column stays 0 and only the row advances, so three models land in rows 0, 1 and
            // 2 of a single column.
            int column = 0, row = 0;

            for (int i = 0; i < models.Count; i++)
            {
                var item = new IFinApplicationRowItem(models[i]);
                item.Clicked += MenuButton_Tapped;
                grid.Children.Add(item, column, row);

                row += 1;
            }
        }

        /// <summary>
        /// As an async void event handler, it catches its own exceptions because nothing awaits it.
        /// </summary>
        public async void MenuButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                #region Tag Event

                IFinHelper.TagPostEvent(tagName: "ClickIFinApplicationStatusFlowMenu", tagValue: "Y");

                #endregion

                if (sender is IFinApplicationRowItem)
                {
                    IFinApplicationRowItem item = sender as IFinApplicationRowItem;

                    #region Tag Event

                    // A second, flag-specific tag is posted only when Flag has a value; for
                    // example, Flag "SubmitApp" posts
                    // "ClickIFinApplicationStatusFlowMenu_SubmitApp".
                    if (!Helper.IsNoValue(item.ApplicationEntity.Flag))
                    {
                        IFinHelper.TagPostEvent(
                            tagName: $"ClickIFinApplicationStatusFlowMenu_{item.ApplicationEntity.Flag}",
                            tagValue: "Y");
                    }

                    #endregion
                    
                    // The selected entity is stored in the shared model before the push, and the
                    // status page receives only the DGLAppId.
                    RegisterStatusDetailModel.Current.ApplicationCurrent = item.ApplicationEntity;
                    await NavigationUtils.PushPageWithoutTabBar(
                        this,
                        new ESignatureApplicationStatus(item.ApplicationEntity.DGLAppId));
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
