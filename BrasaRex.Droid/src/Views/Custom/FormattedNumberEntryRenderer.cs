/*
 * Keeps a FormattedNumberEntry's native text shown with group separators while the user types.
 * AfterTextChanged parses the raw text with DumbParse, writes the number back to the element's
 * Value, reformats the text and moves the cursor to make up for the change in length.
 * ShouldReactToTextChanges on the element acts as a re-entry guard, because writing Control.Text
 * raises AfterTextChanged again.
 */
using Android.Content;
using Android.Text;
using Android.Graphics;
using Android.Widget;
using BrasaRex.Droid.Views.Custom;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Entry = Xamarin.Forms.Entry;

[assembly: ExportRenderer(typeof(FormattedNumberEntry), typeof(FormattedNumberEntryRenderer))]
namespace BrasaRex.Droid.Views.Custom
{
    public class FormattedNumberEntryRenderer : EntryRenderer
    {
        public FormattedNumberEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // The handler is detached from the old element and attached for the new one, so a
            // reused control does not run it twice.
            if (e.OldElement != null)
            {
                this.Control.AfterTextChanged -= Control_AfterTextChanged;
            }
            if (e.NewElement != null)
            {
                this.Control.AfterTextChanged += Control_AfterTextChanged;
            }

            if (this.Control != null)
            {
                // Can do any native init here
                this.Control.SetBackgroundColor(Android.Graphics.Color.White);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Value changes are handled here and not passed to the base renderer. When Value is
            // set from AfterTextChanged, the guard flag is already false, so the text written here
            // is not parsed again.
            if (e.PropertyName.Equals("Value"))
            {
                var element = (FormattedNumberEntry)this.Element;
                // The "#,###" format groups digits using the current culture's separator, for
                // example 1234567 → "1,234,567". A value of 0 formats as empty text.
                var formattedValue = string.Format("{0:#,###}", element.Value);
                this.Control.Text = formattedValue;
            }
            else
            {
                base.OnElementPropertyChanged(sender, e);
            }
        }

        void Control_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            var element = (FormattedNumberEntry)this.Element;

            // While the flag is false, the text change comes from this handler's own writes and is
            // ignored.
            if (!element.ShouldReactToTextChanges) return;

            element.ShouldReactToTextChanges = false;

            var selectionStartIndex = this.Control.SelectionStart;

            var oldText = this.Control.Text;
            var currentLength = element.Length;

            var parsedValue = BrasaRex.Views.Custom.FormattedNumberEntry.DumbParse(oldText, currentLength);

            // Setting Value raises a property change that OnElementPropertyChanged also turns into
            // formatted text, and the next lines then write the same text again.
            element.Value = parsedValue;

            var formattedText = string.Format("{0:#,###}", parsedValue);
            this.Control.Text = formattedText;

            // This adjusts the cursor for characters that formatting added or removed. Example:
            // "12345" with the cursor at 5 becomes "12,345", so the difference is -1 and the
            // cursor moves to 6.
            int lengthDifference = oldText.Length - formattedText.Length;
            // If the shift would move the cursor before position 0, it stays at its old index
            // instead.
            if (selectionStartIndex - lengthDifference < 0)
            {
                this.Control.SetSelection(selectionStartIndex);
            }
            else
            {
                this.Control.SetSelection(selectionStartIndex - lengthDifference);
            }

            // The guard is re-armed only after the text and selection are final, so the next user
            // edit is processed.
            element.ShouldReactToTextChanges = true;
        }
    }
}
