using Xamarin.Forms;

namespace BrasaRex.Views.KSE
{
    /// <summary>
    /// Entry of the KSE registration form (RegistrationDetailPage): an Entry whose placeholder is
    /// set through EntryPlaceholder. (Written for this build from that page's XAML; the project had
    /// no source for this control.)
    /// </summary>
    public class KSEEntry : Entry
    {
        public static readonly BindableProperty EntryPlaceholderProperty = BindableProperty.Create(
            nameof(EntryPlaceholder), typeof(string), typeof(KSEEntry), "",
            propertyChanged: (bindable, oldValue, newValue) => ((KSEEntry)bindable).Placeholder = (string)newValue);

        public string EntryPlaceholder
        {
            get { return (string)GetValue(EntryPlaceholderProperty); }
            set { SetValue(EntryPlaceholderProperty, value); }
        }
    }
}
