using System;
using System.Collections.Generic;
using System.IO;
using Zenvedex.ReleaseManager.Client.DTO;

namespace Zenvedex.ReleaseManager.Client
{
    /// <summary>
    /// Fixed values of the Release Manager.
    /// </summary>
    public static class ReleaseManagerConstants
    {
        /// <summary>
        /// The log file, in the Logs folder beside the program.
        /// </summary>
        public static readonly string DefaultLogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "ReleaseManager.log");

        /// <summary>
        /// The profile fields shown in the profile grid; passwords are not shown.
        /// </summary>
        public static readonly List<string> ProfileHeaderStrings = new List<string>
        {
            ReleaseProfileDTO.MemberNames.ProfileName,
            ReleaseProfileDTO.MemberNames.ClientID,
            ReleaseProfileDTO.MemberNames.DataSourceName,
            ReleaseProfileDTO.MemberNames.SQLServerUserName,
            ReleaseProfileDTO.MemberNames.ReleaseServer,
            ReleaseProfileDTO.MemberNames.PackagePath,
            ReleaseProfileDTO.MemberNames.UseProxy,
            ReleaseProfileDTO.MemberNames.ProxyServer,
            ReleaseProfileDTO.MemberNames.ProxyPort
        };
    }
}
