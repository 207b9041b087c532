/*
 * Parses delimited strings into picker options carrying a Thai label, an English label and a
 * value, and picks the label to show from the current language. FromRefSelectionList splits a list
 * on ';' and hands each segment to FromTupleString, which splits on '|' and keeps only entries of
 * a recognised shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrasaRex.Views.Custom
{
    public class PickerChoice
    {
        public string LabelEN { get; set; }
        public string LabelTH { get; set; }
        public string Value { get; set; }
        public string Label
        {
            get
            {
                // Any language other than "th", including null, falls back to the English label.
                if (SAL.PrinoMex.Current.Language == "th")
                {
                    return LabelTH;
                }
                return LabelEN;

            }
        }
        public static PickerChoice FromTupleString(string str)
        {
            if (str == null || str.Length == 0)
            {
                return null;
            }
            string[] arr = str.Split('|');
            // One part means label and value are the same text, so "Yes" gives Yes for the Thai
            // label, the English label and the value.
            if (arr.Length == 1)
            {
                return new PickerChoice
                {
                    LabelTH = arr[0],
                    LabelEN = arr[0],
                    Value = arr[0]
                };
            }
            else if (arr.Length >= 3)
            {
                // The order is Thai, English, value, and parts past the third are ignored:
                // "th|en|1|x" gives value "1".
                return new PickerChoice
                {
                    LabelTH = arr[0],
                    LabelEN = arr[1],
                    Value = arr[2]
                };
            }
            // Exactly two parts is not a recognised form and yields null.
            return null;
        }
        public static PickerChoice[] FromRefSelectionList(string str)
        {
            if (str == null || str.Length == 0)
            {
                return new PickerChoice[] { };
            }
            string[] arr = str.Split(';');
            List<PickerChoice> pickerChoices = new List<PickerChoice>();
            foreach (var item in arr)
            {
                var p = PickerChoice.FromTupleString(item);
                // Segments that fail to parse, such as the empty one after a trailing ';' or a
                // two-part entry, are dropped, so "A;b|B|2;" yields two choices.
                if (p != null)
                {
                    pickerChoices.Add(p);
                }
            }
            return pickerChoices.ToArray();
        }
    }
}
