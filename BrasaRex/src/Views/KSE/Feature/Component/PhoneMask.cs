/*
 * Formats an Entry's text by a mask where each 'X' takes a digit and every other mask character is
 * a fixed separator. Setting Mask records the separators by index, attaching hooks TextChanged and
 * detaching unhooks it. Each change event makes at most one correction and returns. Writing
 * entry.Text raises TextChanged again, so trimming, dropping bad characters and inserting
 * separators repeat across events until the text settles.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class PhoneMask : Behavior<Entry>
    {
        private string _mask = "";
        private IDictionary<int, char> _positions;

        public string Mask
        {
            get => _mask;
            set
            {
                _mask = value;
                SetPositions();
            }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// An empty or null mask clears the map, which makes the text handler return without
        /// changing anything.
        /// </summary>
        private void SetPositions()
        {
            if (string.IsNullOrEmpty(Mask))
            {
                _positions = null;
                return;
            }
            var positions = new Dictionary<int, char>();
            for (int i = 0; i < Mask.Length; i++)
            {
                if (Mask[i] != 'X')
                    positions.Add(i, Mask[i]);
            }
            _positions = positions;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            string text = entry.Text;

            if (string.IsNullOrWhiteSpace(text) || _positions == null)
                return;

            // Over-long input loses only its last character on each pass.
            if (text.Length > _mask.Length)
            {
                entry.Text = text.Remove(text.Length - 1);
                return;
            }

            for (int i = 0; i < text.Length; i++)
            {
                // A separator survives only where the mask has the same separator; any other
                // non-digit is dropped from the entry.
                if (!IsValidChar(text[i], Mask[i]))
                {
                    entry.Text = text.Remove(i, 1);
                    return;
                }
            }

            // With mask "(XX) XXXX-XXXX", typing "11" passes the checks. Position 0 inserts "(" to
            // give "(11", and position 3 is skipped because the text is still shorter than four
            // characters.
            foreach (var position in _positions)
            {
                if (text.Length >= position.Key + 1)
                {
                    var value = position.Value.ToString();
                    if (text.Substring(position.Key, 1) != value)
                        text = text.Insert(position.Key, value);
                }
            }
   
            // Comparing first avoids writing an unchanged value, which would raise TextChanged
            // once more.
            if (entry.Text != text)
                entry.Text = text;
        }

        /// <summary>
        /// True for a digit at any index, or for the exact separator the mask has at that index.
        /// </summary>
        private bool IsValidChar(char c, char d)
        {
            if (c == d && d != 'X') return true;
            return c >= '0' && c <= '9';
        }
    }
}
