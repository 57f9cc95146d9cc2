/*
 * Body that sets Status for one notification category on a device.
 */
namespace TorriTra.Models.NotificationSettings
{
    public class UpdateCategoryModel
    {
        public string DeviceCode { get; set; }
        public int NotificationCategoryId { get; set; }
        public bool Status { get; set; }
    }
}
