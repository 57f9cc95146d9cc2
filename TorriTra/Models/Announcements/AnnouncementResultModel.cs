/*
 * GetMessages response envelope that holds one page of announcements.
 */
using System.Collections.Generic;

namespace TorriTra.Models.Announcements
{
    public class AnnouncementResultModel : BaseResultModel
    {
        public List<AnnouncementModel> Result { get; set; }
    }
}
