/*
 * Holds a package's identifier and the release range it upgrades between.
 */
using System;

namespace Zenvedex.ReleaseManager.Packaging
{
    public class PackageInfo
    {
        public String PackageID { get; set; }
        public String FromRelease { get; set; }
        public String ToRelease { get; set; }
    }
}
