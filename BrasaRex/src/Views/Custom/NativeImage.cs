/*
 * Image subclass that adds a bindable FileName string, stored through FileNameProperty with a null
 * default and no change handler.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class NativeImage : Image
    {
        public static readonly BindableProperty FileNameProperty = BindableProperty.Create(propertyName: "FileName", returnType: typeof(string), declaringType: typeof(NativeImage));

        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }
    }
}
