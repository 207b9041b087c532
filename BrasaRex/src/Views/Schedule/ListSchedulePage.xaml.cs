/*
 * Shows the customer's scheduled reminders as grouped list sections, one for transfers and one for
 * bill payments, and lets the user open or delete an entry. BindData runs off the UI thread
 * through Task.Run, fetches the reminders from the shared connection, and marshals every change to
 * Group and isShowNull back to the main thread. It loads on the first appearance and again when
 * the delete-schedule message arrives. Each shown entity gets a "ScheduleID|ScheduleType" string
 * that MenuItem_Clicked later splits to delete it and pick its confirmation title.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;

using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListSchedulePage : ContentPage
    {
        /// <summary>
        /// Message name that triggers a full reload of the list; the subscription expects the
        /// sender to be published as object.
        /// </summary>
        const string deletefordetailpage = "delete-schedule";

        /// <summary>
        /// Once set, OnAppearing stops reloading, so the list is fetched only on first appearance,
        /// after the message arrives or after a delete.
        /// </summary>
        bool isloading = false;

        public ObservableCollection<SchedulerReminderGroupName> Group { get; set; }
        public SchedulerReminderBusinessList ScheduleList { get; set; }
        /// <summary>
        /// True when nothing is left to show after the fetch and the NoneShow filter. It stays
        /// false with no groups when every remaining item has some other type.
        /// </summary>
        public bool isShowNull { get; set; }

        /// <summary>
        /// Captured when the page is constructed, so later calls use that connection instance.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

       
        public ListSchedulePage()
        {
            Group = new ObservableCollection<SchedulerReminderGroupName>();

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = this;

            // The handler swaps in a new Group instance without raising a change itself;
            // BindData's OnPropertyChanged("Group") is what rebinds the view to it.
            MessagingCenter.Subscribe<object>(this, deletefordetailpage, (sender) =>
            {
                Group = new ObservableCollection<SchedulerReminderGroupName>();
                Task.Run(async () => await BindData());

                isloading = true;
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag is set before the load starts, so a quick second appearance does not start
            // a parallel fetch.
            if (!isloading)
            {
                isloading = true;
                Task.Run(async () => await BindData());
            }
        }

        async Task BindData()
        {
            // Clearing and rebinding happen first, so the old rows disappear and the waiting sign
            // covers the page while the fetch runs.
            Device.BeginInvokeOnMainThread(() => {
                Group.Clear();

                OnPropertyChanged("Group");

                FullWaitingSign.ShowWaitingSign(this);
            });

            ScheduleList = new SchedulerReminderBusinessList();
            ScheduleList.SchedulerReminder = new List<SchedulerReminderBusinessEntity>();

            // Requests the reminders by the current customer ID passed through ToCustMD5; the
            // second argument is left null.
            SchedulerReminderBusinessList result = await connection.ListSchedulerReminderByCustomerID(PrinoMex.Current.Connection.CustomerID.ToCustMD5(), null);

            ScheduleList = result;

            Device.BeginInvokeOnMainThread(() => {
                // A null result, a null list or an empty list all lead to the empty-state branch
                // below.
                if (ScheduleList != null &&
                    ScheduleList.SchedulerReminder != null &&
                    ScheduleList.SchedulerReminder.Count > 0)
                {
                    //set flag IsNull = false
                    isShowNull = false;

                    OnPropertyChanged("isShowNull");

                    // remove não serve no app
                    ScheduleList.SchedulerReminder.RemoveAll(x => x.ScheduleType == (int)SchedulerType.NoneShow);

                    // Checked again because the NoneShow removal can empty a list that was
                    // non-empty. A reminder with a null ScheduleType is not removed, since null
                    // never equals NoneShow.
                    if (ScheduleList != null &&
                        ScheduleList.SchedulerReminder != null &&
                        ScheduleList.SchedulerReminder.Count > 0)
                    {
                        SchedulerReminderBusinessList ListTranfer = new SchedulerReminderBusinessList();
                        ListTranfer.SchedulerReminder = new List<SchedulerReminderBusinessEntity>();

                        // Only TransferFund and BillPayment items are shown. A missing type counts
                        // as TransferFund, as in the selection handler; any other type that is not
                        // NoneShow is dropped without being displayed.
                        ListTranfer.SchedulerReminder = ScheduleList.SchedulerReminder.FindAll(x => x.ScheduleType.GetValueOrDefault((int)SchedulerType.TransferFund) == (int)SchedulerType.TransferFund);


                        SchedulerReminderBusinessList ListBillpayment = new SchedulerReminderBusinessList();
                        ListBillpayment.SchedulerReminder = new List<SchedulerReminderBusinessEntity>();

                        // Unlike the transfer filter, a null ScheduleType never matches here, so
                        // untyped items only ever appear under the transfer heading.
                        ListBillpayment.SchedulerReminder = ScheduleList.SchedulerReminder.FindAll(x => x.ScheduleType == (int)SchedulerType.BillPayment);

                        if (ListTranfer != null &&
                            ListTranfer.SchedulerReminder != null &&
                            ListTranfer.SchedulerReminder.Count > 0)
                        {
                            // A single group object with its heading from resources; entities are
                            // added to it directly, and it becomes one section of the grouped
                            // list.
                            SchedulerReminderGroupName item = new SchedulerReminderGroupName();

                            item.SchedulerGroupName = ScheduleListResource.schedule_msg_Transfer;

                            foreach (SchedulerReminderBusinessEntity childItem in ListTranfer.SchedulerReminder)
                            {
                                if (childItem != null)
                                {
                                    // Example: ScheduleID 42 with a null type gives "42|", because
                                    // a null int? turns into an empty string.
                                    childItem.DataDelete = childItem.ScheduleID.ToString() + "|"
                                                     + childItem.ScheduleType.ToString();

                                    item.Add(childItem);
                                }
                            }

                            // The transfer group is added before the bill group, so transfers are
                            // always the first section when both exist.
                            Group.Add(item);
                        }

                        if (ListBillpayment != null &&
                            ListBillpayment.SchedulerReminder != null &&
                            ListBillpayment.SchedulerReminder.Count > 0)
                        {
                            SchedulerReminderGroupName item = new SchedulerReminderGroupName();

                            item.SchedulerGroupName = ScheduleListResource.schedule_msg_Billpay;

                            foreach (SchedulerReminderBusinessEntity childItem in ListBillpayment.SchedulerReminder)
                            {
                                if (childItem != null)
                                {
                                    childItem.DataDelete = childItem.ScheduleID.ToString() + "|"
                                                     + childItem.ScheduleType.ToString();

                                    item.Add(childItem);
                                }
                            }

                            Group.Add(item);
                        }

                    }
                    else
                    {
                        isShowNull = true;

                        OnPropertyChanged("isShowNull");
                    }
                }
                else
                {
                    isShowNull = true;

                    OnPropertyChanged("isShowNull");
                }

                // Runs on every path through this callback, so the sign shown at the start of the
                // load is always taken down.
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        async void CustomNavigationBar_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    // Group header rows and any other selected objects skip the detail page; only
                    // the selection is cleared.
                    if (e.SelectedItem is SchedulerReminderBusinessEntity)
                    {
                        SchedulerReminderBusinessEntity item = null;

                        if (e.SelectedItem is SchedulerReminderBusinessEntity)
                        {
                            item = e.SelectedItem as SchedulerReminderBusinessEntity;
                        }

                        if (item != null)
                        {
                            // A missing type counts as TransferFund here, so only explicit
                            // BillPayment entries with a biller code trigger the extra lookup.
                            if (item.ScheduleType.GetValueOrDefault((int)SchedulerType.TransferFund) == (int)SchedulerType.BillPayment
                                && !item.BillerCode.IsNullOrEmpty())
                            {
                                FullWaitingSign.ShowWaitingSign(this);

                                // Copies the biller's image path onto the selected entity before
                                // it is handed to the detail page; if the path is empty, the
                                // entity is left unchanged.
                                BillerEntity billPayEntity = await connection.GetBillerByBillerCode(item.BillerCode, "", "");

                                if (billPayEntity != null && !billPayEntity.ImgPath.IsNullOrEmpty())
                                {
                                    item.BillerImgPath = billPayEntity.ImgPath;
                                }

                                FullWaitingSign.RemoveWaitingSign(this);
                            }

                            // The page receives the same entity instance that is bound in the
                            // list.
                            await Navigation.PushAsync(new ScheduleDetailPage(item));
                        }
                    }

                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception)
            { }
        }

        async void MenuItem_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Parses the "ID|Type" form that BindData builds. For "42|" Split yields "42" and
                // "", so the type is empty and the generic title is kept.
                string[] values = ((sender as MenuItem).CommandParameter.ToString()).GetValueOrDefault("").Split('|');

                string ScheduleID = "";
                string ScheduleType = "";
                string ScheduleTypeDisplay = ScheduleListResource.schedule_msg_Display;

                if (values != null && values.Length > 0)
                {
                    if (values.Length > 0)
                    {
                        ScheduleID = values[0];
                    }

                    if (values.Length > 1)
                    {
                        ScheduleType = values[1];
                    }
                }

                // Compares against the numeric text of BillPayment, matching how
                // ScheduleType.ToString() wrote it into the parameter.
                if (ScheduleType.Equals(((int)SchedulerType.BillPayment).ToString()))
                {
                    ScheduleTypeDisplay = ScheduleListResource.schedule_msg_bill_Display;
                }

                bool isSubmit = await DisplayAlert(ScheduleTypeDisplay, ScheduleListResource.schedule_msg_DisplayMsg, ScheduleListResource.schedule_msg_AConfirm, RegisterResources.CANCEL);

                if (isSubmit)
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    // Deletes by the ID text alone; the type only chooses the dialog title.
                    ResultEntity result = await connection.DeleteSchedulerReminder(ScheduleID);

                    if (result.Result)
                    {
                        // Reloading rebuilds Group from the server instead of removing the row
                        // locally.
                        await BindData();
                    }
                    else
                    {
                        // The sign is removed before the error dialog opens. The call below
                        // removes it again, and after a reload it has already been taken down
                        // inside BindData.
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }

                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception ex)
            {
                // Any failure while parsing, confirming or deleting ends here, so the sign is
                // cleared and the error is shown.
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
