/*
 * Attaches to an Entry and reformats its text against a mask string as the user types. Setting
 * Mask rebuilds a map from index to literal character. Each text change clears the entry unless
 * every character is a digit or a mask literal. Otherwise it calls the supplied callback, trims
 * text that is longer than the mask, and inserts any missing literals. Every write to entry.Text
 * inside the handler raises TextChanged again, so the handler runs repeatedly until the text stops
 * changing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class MaskedBehavior : Behavior<Entry>
    {
        public delegate void OnEntryTextChanged(object sender, TextChangedEventArgs args);

        public OnEntryTextChanged onEntryTextChanged;
        public int modeFilter;

        private string _mask = "";
        public string Mask
        {
            get { return _mask; }
            set
            {
                _mask = value;
                // The map is rebuilt on every assignment, so a new mask takes effect on the next
                // keystroke.
                SetPositions();
            }
        }
        /// <summary>
        /// Maps a mask index to its literal character, where every mask character other than 'X' is
        /// a literal; for example, "XXX-XXXX" gives {3: '-'}. It is null when Mask is null or
        /// empty, and then every text change clears the entry.
        /// </summary>
        IDictionary<int, char> _positions;

        public MaskedBehavior(OnEntryTextChanged onEntryTextChanged, int modeFilter)
        {
            this.onEntryTextChanged = onEntryTextChanged;
            this.modeFilter = modeFilter;
        }

        protected override void OnAttachedTo(Entry entry)
        {
            // The handler must be removed again in OnDetachingFrom, or the entry keeps a reference
            // to this behavior and calls it after detaching.
            entry.TextChanged += OnEntryTextChange;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChange;
            base.OnDetachingFrom(entry);
        }

        private void SetPositions()
        {
            if (string.IsNullOrEmpty(Mask))
            {
                _positions = null;
                return;
            }
            IDictionary<int, char> positions = new Dictionary<int, char>();
            for (int i = 0; i < Mask.Length; i++)
            {
                var letter = Mask[i];
                if (letter == 'X') continue;
                positions.Add(i, letter);
            }
            _positions = positions;
        }

        private bool CheckFilterData(int modeFilter, string text)
        {
            bool canFilter = true;
            try
            {
                string listCode = "";
                switch (modeFilter)
                {
                    case 1: //Number
                        listCode = "0123456789";
                        foreach (char item in text.ToCharArray())
                        {
                            if (!listCode.Contains(item.ToString()))
                            {
                                canFilter = false;
                            }
                        }
                        break;
                    case 2: //String
                        listCode = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        foreach (char item in text.ToCharArray())
                        {
                            if (!listCode.Contains(item.ToString()))
                            {
                                canFilter = false;
                            }
                        }
                        break;
                    case 3: //FullChar
                        listCode = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ๑๒๓๔๕๖๗๘๙กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎ -_";
                        foreach (char item in text.ToCharArray())
                        {
                            if (!listCode.Contains(item.ToString()))
                            {
                                canFilter = false;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                canFilter = false;
            }
            return canFilter;
        }

        private void OnEntryTextChange(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            var unmaskedText = entry.Text;

            // Any character in the new text that is neither a digit nor a mask literal clears
            // the whole entry.
            if (string.IsNullOrWhiteSpace(unmaskedText) || _positions == null || !args.NewTextValue.ToCharArray().All(c => Char.IsDigit(c) || _positions.Values.Contains(c)))
            {
                // Writing an empty string raises TextChanged again, and that pass stops at the
                // IsNullOrWhiteSpace test.
                entry.Text = "";
                return;
            }

            // The callback runs only for text that passed the check, before trimming and
            // inserting, and it runs again on each re-entry caused by the writes below. Invoke
            // throws if no callback was passed to the constructor.
            onEntryTextChanged.Invoke(sender, args);
            // Only the last character is removed on each pass; the Text write re-enters the
            // handler until the length fits the mask, for example from 9 characters down to 8 for
            // "XXX-XXXX".
            if (unmaskedText.Length > _mask.Length)
            {
                entry.Text = unmaskedText.Remove(unmaskedText.Length - 1);
                return;
            }

            // A literal is inserted wherever the text has reached its index but holds a different
            // character there. With "XXX-XXXX" and the text "0812", index 3 holds '2', so the text
            // becomes "081-2".
            foreach (var position in _positions)
            {
                if (unmaskedText.Length >= position.Key + 1)
                {
                    var value = position.Value.ToString();
                    if (unmaskedText.Substring(position.Key, 1) != value)
                        unmaskedText = unmaskedText.Insert(position.Key, value);
                }
            }
            // Writing back only when something changed stops the re-entrant TextChanged from
            // looping forever.
            if (entry.Text != unmaskedText)
                entry.Text = unmaskedText;
        }


    }
}
