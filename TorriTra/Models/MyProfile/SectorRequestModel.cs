/*
 * Body that sets Status for sector SectorId on one device.
 */
namespace TorriTra.Models.MyProfile
{
   public class SectorRequestModel
    {
        public string DeviceCode { get; set; }
        public int SectorId { get; set; }
        public bool Status { get; set; }
        }
}
