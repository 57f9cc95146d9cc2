/*
 * Compact sector reference holding only the Id and SectorCode.
 */
namespace TorriTra.Models.MyProfile
{
   public class SectorMinimizedModel
    {
        public int Id { get; set; }
        public string SectorCode { get; set; }
    }
}
