/*
 * Response envelope whose Result holds a SuccessResultModel.
 */
using TorriTra.Models;

namespace TorriTra.Models.NotificationSettings
{
    public class NotificationSuccesResultModel : BaseResultModel
    {
        public SuccessResultModel Result { get; set; }
    }
}
