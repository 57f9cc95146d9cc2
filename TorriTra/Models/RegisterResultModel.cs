/*
 * Registration response envelope, plus SuccessResultModel, the Success/Errors pair that favorite
 * and notification results also use.
 */
namespace TorriTra.Models
{
    public class RegisterResultModel : BaseResultModel
    {
        public SuccessResultModel Result { get; set; }
    }

    public class SuccessResultModel
    {
        public bool Success { get; set; }

        public object Errors { get; set; }
    }
}
