/*
 * Shows a searchable list of countries built from a CountryTAList, lets the user tick countries up
 * to a limit of five, and returns the ticked ones through MessagingCenter before closing the modal
 * page. veggies is the master list of row view models. Contents is what the list displays: it is
 * either the whole list or a filtered view over the same objects, so ticks survive searching. A
 * SendCountry message from TravelInsuranceProductTravelDetail can pre-tick rows by code. The next
 * button gathers every ticked row, sends the result, and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceSelectCountry : ContentPage
    {
        //Send Message
        const string SendCountry = "____SendCountry____";
        const string RemovePage = "____RemovePage____";

        /// <summary>
        /// Master list of every row. Selection counting and the search filter both read it, never
        /// Contents.
        /// </summary>
        public List<VeggieViewModel> veggies;
        public ObservableCollection<VeggieViewModel> Contents { get; set; }

        public TravelInsuranceSelectCountry(CountryTAList country)
        {
            InitializeComponent();
            InitializeData(country);

            ImgSearch.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_search.png");

            // Set after InitializeData so the bindings read the Contents that is already
            // populated.
            BindingContext = this;
        }

        public void InitializeData(CountryTAList country)
        {
            try
            {
                veggies = new List<VeggieViewModel>();

                foreach (CountryTAEntity item in country.Countrys)
                {
                    // Any entry whose code equals the last entry's code is left out. The last
                    // entry's FlagImgPath is still copied into DefualtImg on every row.
                    if(item.CountryCode != country.Countrys.LastOrDefault().CountryCode)
                    {
                        // CountryName follows the app language. imageTest uses the embedded
                        // default flag when FlagImgPath is null or empty, otherwise a URI image
                        // cached for six hours.
                        veggies.Add(new VeggieViewModel()
                        {
                            CountryCode = item.CountryCode,
                            CountryNameEN = item.CountryNameEN,
                            CountryNameTH = item.CountryNameTH,
                            CountryOrderEN = item.CountryOrderEN,
                            CountryOrderTH = item.CountryOrderTH,
                            CountryName = Helper.IsEngLanguage ? item.CountryNameEN : item.CountryNameTH,
                            FlagImgPath = item.FlagImgPath.GetValueOrDefault("defualt_Country.png"),
                            DefualtImg = country.Countrys.LastOrDefault().FlagImgPath,
                            Continent = item.Continent,
                            imageTest = item.FlagImgPath.IsNullOrEmpty() ? ImageSource.FromResource("BrasaRex.Images.TA.defualt_Country.png") : new UriImageSource
                            {
                                Uri = new Uri(item.FlagImgPath),
                                CachingEnabled = true,
                                CacheValidity = new TimeSpan(6, 0, 0)
                            },
                        });
                    }
                }

                // Pre-ticks rows for each code the detail page sends. The comparison lowercases
                // both sides and trims only the incoming value.
                MessagingCenter.Subscribe<TravelInsuranceProductTravelDetail, object[]>(this, SendCountry, (obj, sandValue) => {

                    if (sandValue != null) {
                        foreach (object data in sandValue)
                        {
                            veggies.Where(c => c.CountryCode.ToLower() == data.ToString().Trim().ToLower()).FirstOrDefault().CheckClick = true;
                        }
                    }

                });

                Contents = new ObservableCollection<VeggieViewModel>(veggies);
                // Raised by hand because Contents is a plain property, and the page itself is the
                // binding context.
                OnPropertyChanged("Contents");

            }
            catch (Exception ex)
            {
                // Any failure while building the rows only shows an alert, so the page can stay
                // open with whatever was built before the error.
                DisplayAlert("Error InitializeData", ex.Message, "OK");
            }
        }

        async void OnSelection(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }

                if ((e.Item as VeggieViewModel) != null)
                {
                    // checkCount is a lazy query, so each Count() below recounts after any toggle
                    // made in between.
                    var checkCount = veggies.Where(c => c.CheckClick);

                    // Trace with six ticked rows, which pre-ticking can produce, and a ticked row
                    // tapped: the row is unticked, leaving five. The next branch does not retick
                    // it, and the alert is shown.
                    if (checkCount.Count() > 5)
                    {
                        ((VeggieViewModel)e.Item).CheckClick = false;
                    }

                    // Toggles when fewer than five rows are ticked, or when the tapped row is
                    // ticked. With five ticked, tapping an unticked row leaves it unticked.
                    if (checkCount.Count() < 5 || ((VeggieViewModel)e.Item).CheckClick)
                    {
                        ((VeggieViewModel)e.Item).CheckClick = !((VeggieViewModel)e.Item).CheckClick;
                    }

                    // Reached with five ticked and an unticked row tapped, so the limit message is
                    // shown. Unticking a row drops the count to four, so no alert appears.
                    if (checkCount.Count() >= 5 && !((VeggieViewModel)e.Item).CheckClick)
                    {
                        await DisplayAlert("", BrasaRex.Resources.TAResources.error_country, BrasaRex.Resources.TAResources.OK);
                    }
                    
                    // Clears the highlight so the same row can be tapped again.
                    listView.SelectedItem = null;

                }
            }
            catch
            {

            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            string keyword = txtSearch.Text;

            // Keywords under three characters become empty. Contains("") matches every name, so
            // "th" shows the full list while "tha" filters it.
            if (keyword.Length < 3)
                keyword = "";

            var r = veggies.Where(c => c.CountryName.ToLower().Contains(keyword.ToLower()));

            // The filtered collection reuses the same view model objects, so CheckClick changes
            // made in it reach veggies.
            Contents = new ObservableCollection<VeggieViewModel>(r);
            OnPropertyChanged("Contents");
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                var checkCount = veggies.Where(c => c.CheckClick);

                // Sized from the ticked count. Rows keep veggies order, not tap order.
                TACountryModel[] result = new TACountryModel[checkCount.Count()];
                int index = 0;
                foreach (var item in checkCount)
                {
                    result[index] = new TACountryModel();
                    result[index].Name = item.CountryName;
                    result[index].NameEng = item.CountryNameEN;
                    result[index].Image = item.FlagImgPath;
                    result[index].Continent = item.Continent;
                    result[index].Code = item.CountryCode;
                    index++;
                }

                SendMessagingCenter(result);
                FullWaitingSign.ShowWaitingSign(this);
                await Navigation.PopModalAsync();

            }
            catch
            {

            }
        }

        void SendMessagingCenter(TACountryModel[] model)
        {
            try
            {
                // Listeners receive the array of ticked countries first, then a RemovePage message
                // carrying "remove".
                MessagingCenter.Send<TravelInsuranceSelectCountry, TACountryModel[]>(this, SendCountry, model);
                MessagingCenter.Send<TravelInsuranceSelectCountry, string>(this, RemovePage, "remove");

            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Row view model whose setters raise PropertyChanged, so the tick state and images update
        /// in place without rebuilding Contents.
        /// </summary>
        public class VeggieViewModel : INotifyPropertyChanged
        {
            private ImageSource _imageTest;
            public ImageSource imageTest 
            {
                get
                {
                    return _imageTest;
                }
                set
                {
                    _imageTest = value;
                    OnPropertyChanged("imageTest");
                }
            }

            private ImageSource _imageDefualt;
            public ImageSource imageDefualt
            {
                get
                {
                    return _imageDefualt;
                }
                set
                {
                    _imageDefualt = value;
                    OnPropertyChanged("imageDefualt");
                }
            }

            /// <summary>
            /// Backing store for CheckClick. Only the CheckClick setter raises the change
            /// notification.
            /// </summary>
            private bool _checkClick { get; set; }

            public string CountryCode { get; set; }
            public string CountryNameTH { get; set; }
            public string CountryName { get; set; }
            public string CountryNameEN { get; set; }
            public string CountryOrderTH { get; set; }
            public string CountryOrderEN { get; set; }
            public string FlagImgPath { get; set; }
            public string DefualtImg { get; set; }
            public bool CheckClick
            {
                get
                {
                    return _checkClick;
                }
                set
                {
                    _checkClick = value;
                    OnPropertyChanged("CheckClick");
                }
            }
            public string Continent { get; set; }


            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // Does nothing when no binding has subscribed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

        }
    }

}
