/*
 * Declares one asynchronous fetch of online operation menu items as a list.
 */
using System.Collections.Generic;
using TorriTra.Models;
using System.Threading.Tasks;

namespace TorriTra.Services.OnlineOperation
{
    public interface IOnlineOperationService
    {
        Task<List<OnlineOperationModel>> GetOnlineOperationMenuItems();
    }
}
