/*
 * Response envelope that carries the list of notification groups.
 */
using System.Collections.Generic;

namespace TorriTra.Models.NotificationSettings
{
    public class NotificationGroupModelResult : BaseResultModel
    {
        public List<NotificationGroupModel> Result { get; set; }
    }
}
