/*
 * Response envelope for a customer update.
 */
using System.Collections.Generic;

namespace TorriTra.Models.MyProfile
{


    public class CustomerUpdateResultModel : BaseResultModel
    {
        List<object> Result { get; set; }
    }

}
