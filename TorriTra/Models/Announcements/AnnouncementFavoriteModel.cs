/*
 * Body for SetFavoriteMessage, where Status holds the requested new favorite state.
 */
namespace TorriTra.Models.Announcements
{
    public class AnnouncementFavoriteModel
    {
        public string DeviceCode { get; set; }
        public int MessageId { get; set; }
        public bool? Status { get; set; }
    }
}
