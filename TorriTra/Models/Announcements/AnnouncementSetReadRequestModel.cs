/*
 * Body sent to MessageReadNotification to mark MessageId as read.
 */
namespace TorriTra.Models.Announcements
{
   public class AnnouncementSetReadRequestModel
    {
        public string DeviceCode { get; set; }
        public int MessageId { get; set; }
    }
}
