/*
 * Holds a set of messages; TotalUnreadMessage is set separately and is not counted from each
 * message's IsRead.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class NotificationMessageList : TotalRecords
    {
        public List<NotificationMessageEntity> MessageList { get; set; }
        public int TotalUnreadMessage { set; get; }
    }
}
