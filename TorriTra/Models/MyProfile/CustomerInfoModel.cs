/*
 * Profile data for the customer tied to DeviceCode. PushNotificationFrequencyId is nullable, so a
 * missing frequency deserializes as null rather than 0.
 */
namespace TorriTra.Models.MyProfile
{
    public class CustomerInfoModel
    {
        public string DeviceCode { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string CompanyName { get; set; }
        public int? PushNotificationFrequencyId { get; set; }
        public string PushNotificationFrequencyName { get; set; }
        public bool HasCommitteeRole { get; set; }
    }
}
