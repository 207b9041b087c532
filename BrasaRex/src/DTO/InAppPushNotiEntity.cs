/*
 * Carries a title and a message as event arguments, so they can travel with an event.
 */
using System;

namespace BrasaRex.DTO
{
    public class InAppPushNotiEntity : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
