/*
 * Event arguments that carry a status number, set either through the second constructor or through
 * the settable property.
 */
using System;

namespace BrasaRex.Views.Custom
{    
    public class StatusBarEventArgs : EventArgs
    {
        public StatusBarEventArgs() : base() { }

        public StatusBarEventArgs(int StatusNumber)
        {
            this.StatusNumber = StatusNumber;
        }

        public int StatusNumber { get; set; }
    }
}
