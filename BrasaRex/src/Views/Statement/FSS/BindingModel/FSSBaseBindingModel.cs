/*
 * Base for binding models: subclasses call OnPropertyChanged with a property name to raise
 * PropertyChanged, telling bound views to refresh.
 */
using System.ComponentModel;

namespace BrasaRex.Views.Statement.FSS.BindingModel
{
    public abstract class FSSBaseBindingModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
