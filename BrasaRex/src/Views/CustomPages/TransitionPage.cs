/*
 * Records a target page in toView and hands the move to an ITransitionPage callback when one is
 * set. Without a callback, the one-argument PresentView pushes the page onto the navigation stack,
 * while the button overload only records the target.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.CustomPages {
    public class TransitionPage : ContentPage {
        public ITransitionPage callback { get; set; }

        public Xamarin.Forms.Page toView {
            get; private set;
        }

        public TransitionPage() {
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public void PresentView(Page view) {
            toView = view;
            if(callback != null) {
                callback.MoveToView(view);
            }
            else {
                Navigation.PushAsync(view);
            }
        }

        public void PresentView(Page view, Button button) {
            toView = view;
            if(callback != null) {
                callback.TransitionWithButton(view, button);
            }
        }
    }
}
