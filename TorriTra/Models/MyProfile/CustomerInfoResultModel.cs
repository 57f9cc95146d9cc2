/*
 * Profile response envelope. Its CustomerInfo is a public field, which Json.NET maps alongside the
 * Success and Errors properties.
 */
using System.Collections.Generic;

namespace TorriTra.Models.MyProfile
{
    public class CustomerInfoResultModel: BaseResultModel
    {
        public CustomerResultModel Result { get; set; }
    }

    public class CustomerResultModel
    {
        public CustomerInfoModel CustomerInfo;
        public bool Success { get; set; }
        public List<string> Errors { get; set; }
    }
}
