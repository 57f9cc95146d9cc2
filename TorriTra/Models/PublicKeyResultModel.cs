/*
 * Response envelope whose Result is a single string.
 */
namespace TorriTra.Models
{
    public class PublicKeyResultModel : BaseResultModel
    {
        public string Result { get; set; }
    }
}
