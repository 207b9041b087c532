/*
 * Shows a transaction preview in a Xamarin.Forms page and hands its behaviour to an optional
 * callback object. Construction stores the transaction and callback, builds the XAML, then binds
 * the page to itself and lets the callback fill it through OnLoadForm. On each appearance the
 * callback receives the MainContent and TxnHeader elements, and the submit handler forwards to the
 * callback's OnSubmit. With no callback the page only renders its XAML, and exceptions in these
 * steps are caught and dropped.
 */
using BrasaRex.DTO;
using BrasaRex.Views.CreditCard.GetCash;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreviewDetailPage : ContentPage
    {
        private IPreviewDetailPageCallBack callBack;
        private bool _isIndicatorRunning;
        public PreviewDetailPage()
            : this(null)
        { }


        public PreviewDetailPage(TransactionEntity _trans)
           : this(_trans, null)
        { }


        public SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;
        public TransactionEntity TransData;
        /// <summary>
        /// The order matters: fields and IsIndicatorRunning are set before InitializeComponent, and
        /// BindingContext is set afterwards, so bindings pick up these starting values when the
        /// context is assigned.
        /// </summary>
        public PreviewDetailPage(TransactionEntity _trans, IPreviewDetailPageCallBack _callBack)
        {
            BeforeInitialForm(_trans, _callBack);
            InitializeComponent();
            AfterInitialForm();
        }
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                // The page is its own BindingContext, so this notification updates XAML elements
                // bound to the property.
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        bool _isEnableButton = true;
        public bool IsEnableButton
        {
            get
            {
                return _isEnableButton;
            }
            set
            {
                _isEnableButton = value;
                OnPropertyChanged("IsEnableButton");
            }
        }
        /// <summary>
        /// Pops this page off the modal stack; the task yields the page that was removed.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopModalAsync();
        }
        private void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);               
                this.BindingContext = this;
                IsEnableButton = true;
                // Runs after BindingContext is assigned, so any bound properties the callback
                // changes show up at once.
                callBack?.OnLoadForm(this);
            }
            catch (Exception ex)
            {
            }
        }
        private void BeforeInitialForm(TransactionEntity _trans, IPreviewDetailPageCallBack _callBack)
        {
            try
            {
                TransData = _trans;
                callBack = _callBack;
                IsIndicatorRunning = true;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Returns a new empty label with a top margin of 30, styled from application-wide
        /// resources.
        /// </summary>
        public Label SubHeaderLabel()
        {
            Label lbl = new Label
            {
                Margin = new Thickness(0, 30, 0, 0),                
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                Text = ""
            };
            return lbl;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Runs on every appearance, not only the first, so the callback can refresh the
                // content each time.
                callBack?.OnAppearing(this, MainContent, TxnHeader);
            }
            catch (Exception ex)
            {
            }
        }
        protected void Submit_Clicked(object sender, EventArgs e)
        {
            try
            {
               // Without a callback, tapping submit has no effect.
               callBack?.OnSubmit(this);
            }
            catch (Exception ex)
            {
            }
        }

        protected void FromAccountImage_Clicked(object sender, EventArgs e)
        {
        }
        protected void ToAccountImage_Clicked(object sender, EventArgs e)
        {
        }
    }

}
