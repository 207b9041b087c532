using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture {
    public partial class DebentureRiskAssessmentResult : global::Xamarin.Forms.ContentPage {
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(DebentureRiskAssessmentResult));
            MainScrollView = this.FindByName<global::Xamarin.Forms.ScrollView>("MainScrollView");
            btnOldRisk = this.FindByName<global::Xamarin.Forms.Button>("btnOldRisk");
        }
    }
}
