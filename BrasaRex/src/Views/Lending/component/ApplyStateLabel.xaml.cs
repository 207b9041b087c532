/*
 * Builds a Grid-based control from its compiled XAML in the constructor and exposes five bindable
 * properties: a header string, a DateTime, a status string, an APPLY_STATUS value and a
 * connection-line flag. Each property is registered through a static BindableProperty field and
 * read or written through a wrapper property that calls GetValue and SetValue, so its value can
 * come from a data binding or from direct assignment. Every property has its own static change
 * callback, which casts the sender to this control and assigns the new value to the matching
 * wrapper.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Lending.component
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyStateLabel : Grid
    {
        /// <summary>
        /// Registered under the name "HeaderText" with a null string default; the name passed here
        /// matches the wrapper property declared below.
        /// </summary>
        public static readonly BindableProperty HeaderTextProperty =
             BindableProperty.Create("HeaderText", typeof(string), typeof(ApplyStateLabel), 
                 default(string), propertyChanged: OnHeaderTextChanged);
        
        public static readonly BindableProperty DateTimeProperty =
             BindableProperty.Create("DateTime", typeof(DateTime), typeof(ApplyStateLabel), 
                 null, propertyChanged: OnDateTimeChanged);
        
        public static readonly BindableProperty StatusTextProperty =
             BindableProperty.Create("StatusText", typeof(string), typeof(ApplyStateLabel),
                 default(string), propertyChanged: OnStatusTextChanged);

        /// <summary>
        /// Starts at APPLY_STATUS.IDLE until a binding or a setter supplies another value.
        /// </summary>
        public static readonly BindableProperty StatusProperty =
             BindableProperty.Create("Status", typeof(APPLY_STATUS), typeof(ApplyStateLabel),
                 APPLY_STATUS.IDLE, propertyChanged: OnStatusChanged);
        
        /// <summary>
        /// Defaults to false, so a new control reports no connection line unless one is set.
        /// </summary>
        public static readonly BindableProperty IsHasConnectionLineProperty =
             BindableProperty.Create("IsHasConnectionLine", typeof(bool), typeof(ApplyStateLabel),
                 false, propertyChanged: OnIsHasConnectionLineChanged);

        public string HeaderText
        {
            // GetValue returns object, so the getter casts it back to string, which is the type
            // this property was registered with.
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public DateTime DateTime
        {
            get => (DateTime)GetValue(DateTimeProperty);
            set => SetValue(DateTimeProperty, value);
        }

        public string StatusText
        {
            get => (string)GetValue(StatusTextProperty);
            set => SetValue(StatusTextProperty, value);
        }
        public APPLY_STATUS Status
        {
            get => (APPLY_STATUS)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        public bool IsHasConnectionLine
        {
            get => (bool)GetValue(IsHasConnectionLineProperty);
            set => SetValue(IsHasConnectionLineProperty, value);
        }

        /// <summary>
        /// Called after the stored value has changed; bindable is the control whose property
        /// changed, and oldvalue is not used here.
        /// </summary>
        private static void OnHeaderTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // The as-cast yields null for any other kind of BindableObject, and the callback then
            // does nothing.
            var input = bindable as ApplyStateLabel;
            if (input != null)
            {
                input.HeaderText = (string)newvalue;
            }
        }
        
        private static void OnDateTimeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var input = bindable as ApplyStateLabel;
            if (input != null)
            {
                // Unboxes newvalue to the DateTime type that this property was registered with.
                input.DateTime = (DateTime)newvalue;
            }
        }
        
        private static void OnStatusTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var input = bindable as ApplyStateLabel;
            if (input != null)
            {
                input.StatusText = (string)newvalue;
            }
        }
        
        private static void OnStatusChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var input = bindable as ApplyStateLabel;
            if (input != null)
            {
                input.Status = (APPLY_STATUS)newvalue;
            }
        }
        
        private static void OnIsHasConnectionLineChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var input = bindable as ApplyStateLabel;
            if (input != null)
            {
                input.IsHasConnectionLine = (bool)newvalue;
            }
        }
        
        public ApplyStateLabel()
        {
            // Creates the child views declared in the matching XAML; XamlCompilation makes that
            // markup compile at build time.
            InitializeComponent();
        }
    }
}
