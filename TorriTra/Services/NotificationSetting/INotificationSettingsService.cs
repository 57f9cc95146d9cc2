/*
 * Declares reading and updating notification preferences at two levels, groups and categories.
 * Each level can be updated one at a time through UpdateCategoryModel or all at once by a status
 * flag, and each update returns success as a bool.
 */
using System.Collections.Generic;
using TorriTra.Models.NotificationSettings;
using System.Threading.Tasks;

namespace TorriTra.Services.NotificationSetting
{
    public interface INotificationSettingsService
    {
        Task<List<NotificationGroupModel>> GetNotificationGroups();
        Task<List<NotificationGroupModel>> GetNotificationCategories();
        Task<bool> UpdateNotificationCategory(UpdateCategoryModel model);
        Task<bool> UpdateNotificationGroup(UpdateCategoryModel model);
        Task<bool> UpdateAllNotificationCategories(bool status);
        Task<bool> UpdateAllNotificationGroups(bool status);
    }
}
