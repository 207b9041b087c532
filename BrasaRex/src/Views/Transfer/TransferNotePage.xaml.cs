/*
 * Modal page for editing a single-line note: each edit strips line breaks, trims the text to a
 * maximum length and toggles a placeholder label, and saving broadcasts the note through
 * MessagingCenter before closing the modal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrasaRex.Views.Schedules;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferNotePage : ContentPage
    {
        public string Note { get; set; }

        int NoteMaxLength;
        public TransferNotePage(string note):this(note,null) { }

        int defaultMexLength = 50;
        /// <summary>
        /// A null maxlength falls back to defaultMexLength, so the one-argument constructor limits
        /// notes to 50 characters.
        /// </summary>
        public TransferNotePage(string note,int? maxlength)
        {
            Note = note;
            NoteMaxLength = maxlength??defaultMexLength;
            InitializeComponent();
            PlaceholderLabel.IsVisible = (note == null || note.Length == 0);
        }

        public void NoteEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            var builder = new StringBuilder();
            String EvalString = e.NewTextValue;
            for (int i = 0; i < EvalString.Length; i++)
            {
                var c = EvalString[i];
                // Characters 10 and 13 (line feed, carriage return) are skipped, so "a\r\nb"
                // becomes "ab".
                if (c != 10 && c != 13)
                    builder.Append(c);
            }

            String NewNote = builder.ToString();

            // Note is replaced only when its length differs from the filtered text.
            if (Note == null || Note.Length != NewNote.Length)
            {
                Note = NewNote;
                OnPropertyChanged(nameof(Note));
            }


            // With the limit 50, a 53-character note keeps its first 50 characters.
            if (Note.Length > NoteMaxLength)
            {
                Note = Note.Remove(NoteMaxLength);
                OnPropertyChanged(nameof(Note));
            }
            PlaceholderLabel.IsVisible = Note == null || Note.Length == 0;
        }

        public void SaveButton_Clicked(object sender, EventArgs e)
        {
            if (!Note.IsNullOrEmpty())
            {
                // Zero-width spaces (U+200B) are removed before the note is sent.
                Note = Note.Replace("\u200b", "");
            }
            MessagingCenter.Send(this, "Note", Note);
            Navigation.PopModalAsync();
        }
    }
}
