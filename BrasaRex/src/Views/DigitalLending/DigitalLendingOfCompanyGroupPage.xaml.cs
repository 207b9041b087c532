/*
 * A Xamarin.Forms page that shows a grouped list of lending products handed in by the caller and
 * binds its XAML to itself. The constructor stores the groups and sets the title and back button
 * text from the apply type held in RegisterDetailModel.Current. OnAppearing then runs Loading on a
 * background task, which puts the groups into the list view on the main thread. A tap stores the
 * row's apply type in RegisterDetailModel.Current. For credit cards it first checks that the
 * company can be applied to, and opens an error page if not. Otherwise it wraps the row in a
 * one-group collection and opens the product page with it.
 */
using BrasaRex.Clients;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCompanyGroupPage : ContentPage
    {
        /// <summary>
        /// Replaced by the constructor argument, and only given to listView as its ItemsSource
        /// inside Loading.
        /// </summary>
        public ObservableCollection<DataModel> Product { get; set; } = new ObservableCollection<DataModel>();

        private string _textTitle;
        /// <summary>
        /// Raises PropertyChanged so the bound title updates when SetTitle assigns it.
        /// </summary>
        public string TextTitle
        {
            get
            {
                return _textTitle;
            }
            set
            {
                _textTitle = value;
                OnPropertyChanged(nameof(TextTitle));
            }
        }

        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// One group of the list view: the group is itself the collection of its rows, and
        /// GroupHeader is its heading.
        /// </summary>
        public class DataModel : ObservableCollection<DataDetailModel>
        {
            public string GroupHeader { get; set; }
        }

        /// <summary>
        /// One selectable row; ApplyType defaults to Loan, and Companny is only read when ApplyType
        /// is CreditCard.
        /// </summary>
        public class DataDetailModel
        {
            public string Title { get; set; }
            public ImageSource Image { get; set; }
            public WebViewSource WebViewSourceImage { get; set; }

            public DigitalLendingType ApplyType { get; set; } = DigitalLendingType.Loan;
            public DGLProductCompanyEntity Companny { get; set; }
        }

        public DigitalLendingOfCompanyGroupPage(ObservableCollection<DataModel> dataList)
        {
            try
            {
                Product = dataList;
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // Must follow InitializeComponent, because SetTitle writes to BackButton, which
                // the XAML creates.
                SetTitle();
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs off the UI thread through Task.Run, so changes to bound properties and listView are
        /// sent to the main thread.
        /// </summary>
        async Task Loading()
        {
            try
            {


                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    this.listView.ItemsSource = Product;
                    BindingContext = this;
                    IsIndicatorRunning = false;
                });

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        void SetTitle()
        {
            // Any type other than CreditCard, including unlisted values, gets the loan title and
            // back text.
            switch (RegisterDetailModel.Current.ApplyType)
            {
                case DigitalLendingType.Loan:
                    TextTitle = DigitalLendingResources.digital_lending_for_loan_product;
                    BackButton.Text = DigitalLendingResources.back2lang;
                    break;
                case DigitalLendingType.CreditCard:
                    TextTitle = DigitalLendingResources.digital_lending_for_creditcard_product;
                    BackButton.Text = DigitalLendingCreditCardResources.back;
                    break;
                default:
                    TextTitle = DigitalLendingResources.digital_lending_for_loan_product;
                    BackButton.Text = DigitalLendingResources.back2lang;
                    break;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Not awaited; Loading catches its own exceptions, so this catch only sees
                // failures of base.OnAppearing or of starting the task.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }


        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                DataDetailModel _vm = e.SelectedItem as DataDetailModel;

                // Setting listView.SelectedItem to null further down raises this event again with
                // a null item, which ends here.
                if (_vm == null)
                {
                    return;
                }

                // Written to the shared RegisterDetailModel.Current, the same value SetTitle
                // reads, so it outlasts this page.
                RegisterDetailModel.Current.ApplyType = _vm.ApplyType;

                FullWaitingSign.ShowWaitingSign(this);

                bool isValid = true;
                if (DigitalLendingType.CreditCard == RegisterDetailModel.Current.ApplyType)
                {
                    // The conditions are checked left to right and stop at the first that fails,
                    // so Count is only read once Products and Product are non-null. For example,
                    // two products that both have IsCanApply set to false lead to the duplicate
                    // error page.
                    if (!_vm.Companny.IsCanApply || _vm.Companny.Products == null || _vm.Companny.Products.Product == null || _vm.Companny.Products.Product.Count <= 0 || _vm.Companny.Products.Product.FirstOrDefault(o => o.IsCanApply) == null)
                    {
                        isValid = false;
                        await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardDuplicate, "", ""));
                    }
                }

                if (isValid)
                {
                    // Gives the product page the same grouped shape as this page: a single group
                    // headed by the row's title.
                    DataModel model = new DataModel()
                    {
                        GroupHeader = _vm.Title
                    };
                    model.Add(_vm);
                    ObservableCollection<DataModel> data = new ObservableCollection<DataModel>();
                    data.Add(model);
                    await Navigation.PushAsync(new DigitalLendingOfProductPage(data));
                }

                // Clears the highlight so the same row can be tapped again.
                listView.SelectedItem = null;

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // There is no finally block here, so the error path removes the waiting sign
                // itself.
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
