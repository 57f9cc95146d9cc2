/*
 * Device registration body with the device code, Token, Os, AppVersion and a ReRegister flag.
 */
namespace TorriTra.Models
{
    public class RegisterModel
    {
        public string DeviceCode { get; set; }

        public bool ReRegister { get; set; }
        public string Token { get; set; }
        public string Os { get; set; }
        public string AppVersion { get; set; }
    }
}
