using System;
using Xamarin.Forms.Maps;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Links a map Pin to its location record, with an id, type and distance.
    /// </summary>
    public class CustomPin
    {
        /// <summary>
        /// ระยห่างระหว่างเครื่อง และ ที่ตั้ง
        /// </summary>
        public double Distance { get; set; }
        /// <summary>
        /// Location Type
        /// </summary>
        public int LocationType { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Pin
        /// </summary>
        public Pin Pin { get; set; }
        /// <summary>
        /// LocateEntity
        /// </summary>
        public DTO.LocateEntity LocateEntity { get; set; }
    }
}
