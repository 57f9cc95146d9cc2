/*
 * Declares asynchronous sharing of text or a URI, each with shareText.
 */
using System.Threading.Tasks;

namespace TorriTra.Services.MyShare
{
    public interface IShareService
    {
        Task ShareText(string text, string shareText);
        Task ShareUri(string uri, string shareText);
    }
}
