/*
 * Envelope that wraps SetUserSectorResponse as the Result of a sector update.
 */
namespace TorriTra.Models.MyProfile
{
   public class SetUserSectorResult : BaseResultModel
    {
        public SetUserSectorResponse Result { get; set; }
    }
}
