/*
 * One online operation entry with a title, link and icon, whose DisplayOrder holds its ordering
 * value.
 */
namespace TorriTra.Models
{
    public class OnlineOperationModel
    {
        public int DisplayOrder { get; set; }
        public string Title { get; set; }
        public object Body { get; set; }
        public string Url { get; set; }
        public string IconUrl { get; set; }
    }
}
