/*
 * Shows a two-row insurance product information block. Its texts are picked once, at construction:
 * English when PrinoMex.Current.Language is "en", Thai otherwise. The view binds to itself, so its
 * XAML reads these properties directly.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;

namespace BrasaRex.Views.MarketPlace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AAGIView : ContentView
    {
        /// <summary>
        /// Raises a change notice so bindings update when a caller replaces the margin. The string
        /// properties below raise none, so changing them after load won't refresh the view.
        /// </summary>
        public Thickness SetMargin { get => _setMargin; set { _setMargin = value; OnPropertyChanged("SetMargin"); } }
        public TextAlignment SetLabelAlignment { get => _setLabelAlignment; set { _setLabelAlignment = value; OnPropertyChanged("SetLabelAlignment"); } }
        public String ViewHeader { get; set; } = (PrinoMex.Current.Language == "en") ? "Insurance Product Information" : "ข้อมูลประกันภัย";
        public String Row1Header { get; set; } = (PrinoMex.Current.Language == "en") ? "Product Name" : "ชื่อแบบประกันภัย";
        public String Row1Data { get; set; } = (PrinoMex.Current.Language == "en") ? "Dalviro PA 3 common illnesses plus" : "ทองธารา 3 โรคฮิต พลัส";
        public String Row2Header { get; set; } = (PrinoMex.Current.Language == "en") ?  "No. of Policy" : "จำนวนกรมธรรม์ประกันภัย";
        public String Row2Data { get; set; } = (PrinoMex.Current.Language == "en") ?  "1 Policy" : "1 กรมธรรม์";
        private Thickness _setMargin = new Thickness(30, 10);
        private TextAlignment _setLabelAlignment = TextAlignment.End;
        public AAGIView()
        {
            InitializeComponent();
            // Makes this view the source for its own XAML bindings.
            this.BindingContext = this;
        }
    }
}
