/*
 * Declares asynchronous profile operations: listing all sectors and the user's sectors, adding or
 * removing a user sector by id, and reading or updating customer info and notification frequency.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using TorriTra.Models.MyProfile;

namespace TorriTra.Services.MyProfile
{
    public interface IProfileService
    {
        Task<List<SectorModel>> GetSectors();
        Task<bool> SetUserSector(int sectorid);
        Task<CustomerResultModel> UpdateProfileInfo(CustomerInfoModel customer);
        Task<List<SectorModel>> GetUserSectors();
        Task<bool> RemoveUserSector(int sectorid);
        Task<CustomerInfoModel> GetProfileInfo();
        Task<CustomerResultModel> UpdateNotificationFrequency(int frequencyId);
    }
}
