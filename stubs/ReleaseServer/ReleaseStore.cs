// Stand-in for the release server, written from the Release Manager's calls to IReleaseService;
// not the product's server. This file reads the releases it holds: data/releases/<number>/*.sql.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Zenvedex.ReleaseManager.Service
{
    /// <summary>
    /// The releases of the stand-in: each folder of releases/ named by a whole number is a release,
    /// its *.sql files (PostgreSQL, statements separated by lines holding only GO) are its scripts,
    /// applied in ordinal order of their names.
    /// </summary>
    public sealed class ReleaseStore
    {
        private readonly SortedDictionary<int, string> releaseFolders = new SortedDictionary<int, string>();

        public ReleaseStore(string releasesFolder)
        {
            if (!Directory.Exists(releasesFolder))
            {
                throw new DirectoryNotFoundException(string.Format(CultureInfo.InvariantCulture, "The releases folder '{0}' does not exist.", releasesFolder));
            }
            foreach (string folder in Directory.GetDirectories(releasesFolder))
            {
                int release;
                if (int.TryParse(Path.GetFileName(folder), NumberStyles.None, CultureInfo.InvariantCulture, out release) && release > 0)
                {
                    releaseFolders[release] = folder;
                }
            }
        }

        public IEnumerable<int> Releases
        {
            get { return releaseFolders.Keys; }
        }

        /// <summary>The highest release held, 0 when none.</summary>
        public int LatestRelease
        {
            get { return releaseFolders.Count == 0 ? 0 : releaseFolders.Keys.Max(); }
        }

        /// <summary>The highest release held above <paramref name="currentRelease"/>, or currentRelease itself.</summary>
        public int GetApplicableRelease(int currentRelease)
        {
            return Math.Max(currentRelease, LatestRelease);
        }

        /// <summary>The releases held from <paramref name="fromRelease"/> to <paramref name="toRelease"/>, ascending.</summary>
        public List<int> GetReleases(int fromRelease, int toRelease)
        {
            return releaseFolders.Keys.Where(r => r >= fromRelease && r <= toRelease).ToList();
        }

        /// <summary>The scripts of one release, in the order they are applied.</summary>
        public List<string> GetScripts(int release)
        {
            List<string> scripts = Directory.GetFiles(releaseFolders[release], "*.sql").ToList();
            scripts.Sort(StringComparer.Ordinal);
            return scripts;
        }
    }
}
