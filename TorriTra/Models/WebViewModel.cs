/*
 * Holds a Url and Title pair.
 */
namespace TorriTra.Models
{
    public class WebViewModel
    {
        public string Url { get; set; }
        public string Title { get; set; }
    }
}
