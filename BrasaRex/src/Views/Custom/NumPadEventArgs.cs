/*
 * Carries the key value of a numeric pad press as event data; KeyValue stays null when the
 * parameterless constructor is used.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class NumPadEventArgs : EventArgs
    {
        public NumPadEventArgs() : base()
        {

        }

        public NumPadEventArgs(string keyValue)
        {
            this.KeyValue = keyValue;
        }

        public string KeyValue { get; set; }
    }
}
