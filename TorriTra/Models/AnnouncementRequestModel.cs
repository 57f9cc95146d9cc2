/*
 * JSON request body for GetMessages. A null flag leaves that filter unset, and PageIndex with
 * PageSize select one page.
 */
using System.Collections.Generic;

namespace TorriTra.Models
{
    public class AnnouncementRequestModel
    {
        public string DeviceCode { get; set; }
        public string SearchName { get; set; }
        public List<int> NotificationCategoryIds { get; set; }
        public List<int> NotificationGroupIds { get; set; }
        public bool? EventGroupMessage { get; set; }
        public bool? IsSpecificOption { get; set; }
        public bool? FavoritesOnly { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }
}
