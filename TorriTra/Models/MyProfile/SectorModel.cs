/*
 * Sector entry from the sector list, with its creation time parsed as DateTime.
 */
using System;

namespace TorriTra.Models.MyProfile
{
    public class SectorModel
    {
        public int Id { get; set; }
        public string SectorCode { get; set; }
        public string Description { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
