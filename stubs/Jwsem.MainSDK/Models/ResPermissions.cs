// Stand-in for the host SDK (Jwsem.MainSDK.Models): a product's licence (type, dates, detail flags).
using System;

namespace Jwsem.MainSDK.Models
{
    public class ResPermissions
    {
        public EUserType UT { get; set; }
        /// <summary>Current (server) date.</summary>
        public DateTime CDate { get; set; }
        /// <summary>Licence begin date.</summary>
        public DateTime BDate { get; set; }
        /// <summary>Licence end date.</summary>
        public DateTime EDate { get; set; }
        /// <summary>PermissionQH360Edit or PermissionQH360Report.</summary>
        public object Details { get; set; }
    }
}
