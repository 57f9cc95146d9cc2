/*
 * Sector update outcome, with a Success flag and untyped Errors.
 */
using System.Collections.Generic;

namespace TorriTra.Models.MyProfile
{
    public class SetUserSectorResponse
    {
        public bool Success { get; set; }
        public List<object> Errors { get; set; }
    }
}
