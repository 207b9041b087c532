/*
 * Event data carrying one KeyValue string, given to the constructor or set later through its
 * property.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    public class NumPadEventArgs : EventArgs
    {
        public NumPadEventArgs()
        {
        }
        public NumPadEventArgs(string keyValue)
        {
            this.KeyValue = keyValue;
        }

        public string KeyValue { get; set; }
    }
}
