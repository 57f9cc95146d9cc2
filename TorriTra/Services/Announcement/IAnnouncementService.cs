/*
 * Declares asynchronous announcement operations: fetching lists, optionally limited to favorites,
 * filtered by notification category ids or searched by name, and marking a message as favorite or
 * read by its id.
 */
using System.Collections.Generic;
using TorriTra.Models;
using System.Threading.Tasks;

namespace TorriTra.Services.Announcement
{
    public interface IAnnouncementService
    {
        Task<List<AnnouncementModel>> GetAnnouncements(bool isFavoritesOnly, bool isFilter = false, List<int> NotificationCategoryIds = null, bool? isSpesific = null);
        Task<bool> SetFavorite(int messageId, bool isFavorite);
        Task<List<AnnouncementModel>> GetAnnouncements(bool isFavoritesOnly, string searchName, bool isSearching = false);
        Task<List<AnnouncementModel>> GetEducationAnnouncements(string searchName, bool isSearching = false);
        Task<bool> SetAnnouncementRead(int messageId);
    }
}
