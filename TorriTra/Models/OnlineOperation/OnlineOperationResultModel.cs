/*
 * Response envelope holding OnlineOperationModel items in a public Result field.
 */
using System.Collections.Generic;
using TorriTra.Models;

namespace TorriTra.Models.OnlineOperation
{

    public class OnlineOperationResultModel : BaseResultModel
    {
        public List<OnlineOperationModel> Result;
    }

}
