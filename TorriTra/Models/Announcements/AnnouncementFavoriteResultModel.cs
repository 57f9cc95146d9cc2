/*
 * SetFavoriteMessage response envelope whose Result carries the Success flag.
 */
namespace TorriTra.Models.Announcements
{
   public class AnnouncementFavoriteResultModel:BaseResultModel
    {
        public SuccessResultModel Result { get; set; }
    }
}
