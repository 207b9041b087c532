/*
 * Map that holds a list of CustomPin entries and an InitialPin number, and exposes PinClicked and
 * CameraChanged events. PinClick and CameraChange raise those events and do nothing when no
 * handler is attached.
 */
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BrasaRex.Views.Custom
{    
    public class CustomMap : Map
    {
        public CustomMap()
        {
        }
        public List<CustomPin> CustomPins { get; set; }
        public int InitialPin { get; set; }

        /// <summary>
        /// Handlers receive only the LocateEntity passed to PinClick, with no sender.
        /// </summary>
        public delegate void PinClickedEventHandler(LocateEntity e);
        //Define a pinClicked event
        public event PinClickedEventHandler PinClicked;

        public event EventHandler<System.EventArgs> CameraChanged;

        //Call the event passing the object and args
        public void PinClick(LocateEntity e)
        {
            PinClicked?.Invoke(e);
        }

        public void CameraChange()
        {
            CameraChanged?.Invoke(this, new System.EventArgs());
        }
    }
}
