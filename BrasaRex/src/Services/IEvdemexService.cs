/*
 * Contract with Initialize, a token update, and user identification by an id string. It also logs
 * an Event built from a name, type, status, message and DateTime.
 */
using System;

namespace BrasaRex.Services
{
    /// <summary>
    /// Evdemex Service interface
    /// </summary>
    public interface IEvdemexService
    {
        void Initialize();

        void UpdateToken();

        void UserIdentify(string userID);

        void Event(string eventName, string type, string status, string message, DateTime dateTime);
    }
}
