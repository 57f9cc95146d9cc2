/*
 * Declares device calls: a synchronous local code, and asynchronous check, registration and public
 * key fetch.
 */
using System.Threading.Tasks;

namespace TorriTra.Services.MyDevice
{
    public interface IDeviceService
    {
        string GetDeviceCode();
        Task<bool> CheckDevice();
        Task<bool> RegisterDevice(string deviceCodeAndKey);
        Task<string> GetPublicKey();
    }
}
