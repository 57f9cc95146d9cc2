/*
 * Envelope fields (Url, Code, Message) that the result models extend.
 */
namespace TorriTra.Models
{
    public class BaseResultModel
    {
        public string Url { get; set; }
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
