/*
 * Passed with InputFinished; a handler sets IsClearPIN to reset the entered digits.
 */
using System;

namespace BrasaRex.Views.Custom
{    
    public class PinEventArgs : EventArgs
    {
        public bool IsClearPIN { get; set; }
    }
}
