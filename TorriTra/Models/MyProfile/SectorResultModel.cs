/*
 * Response envelope that carries the list of SectorModel entries.
 */
using System.Collections.Generic;

namespace TorriTra.Models.MyProfile
{
    public class SectorResultModel : BaseResultModel
    {
        public List<SectorModel> Result { get; set; }
    }
}
