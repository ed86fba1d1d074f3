// Stand-in for the release server, written from the Release Manager's calls to IReleaseService;
// not the product's server. This file builds a client's package with Zenvedex.ReleaseManager.Packaging's PackageManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Zenvedex.ReleaseManager.Packaging;

namespace Zenvedex.ReleaseManager.Service
{
    /// <summary>
    /// Builds packages in the background: a zip encrypted with the package password, holding each
    /// script of the releases FromRelease..ToRelease as "&lt;release&gt;/&lt;script&gt;" and
    /// PackageInfo.xml with the package id and the range "from-to".
    /// </summary>
    public sealed class PackageBuilder
    {
        private readonly ServerSettings settings;
        private readonly ReleaseStore releases;
        private readonly ClientStore clients;

        public PackageBuilder(ServerSettings settings, ReleaseStore releases, ClientStore clients)
        {
            this.settings = settings;
            this.releases = releases;
            this.clients = clients;
        }

        /// <summary>The folder the zips are written to.</summary>
        public string PackagesFolder
        {
            get { return Path.Combine(settings.WorkFolder, "packages"); }
        }

        /// <summary>
        /// Where the zip of a package is. PackageManager joins folder and file name with a backslash: with
        /// MONO_IOMAP=all that is the file in PackagesFolder, without it a file named
        /// "packages\&lt;file&gt;" in the work folder; a package built in the other mode is found too.
        /// </summary>
        public string GetPackagePath(PackageRecord package)
        {
            string path = PackagesFolder + "\\" + package.FileName;
            return File.Exists(path) ? path : Path.Combine(PackagesFolder, package.FileName);
        }

        /// <summary>Records a new package of the client for the range and starts building it.</summary>
        public PackageRecord Start(Guid clientId, int fromRelease, int toRelease)
        {
            Guid packageId = Guid.NewGuid();
            PackageRecord package = new PackageRecord
            {
                PackageId = packageId,
                ClientId = clientId,
                FromRelease = fromRelease,
                ToRelease = toRelease,
                FileName = string.Format(CultureInfo.InvariantCulture, "Package_{0}-{1}_{2:D}.zip", fromRelease, toRelease, packageId),
                State = PackageState.Building
            };
            clients.AddPackage(package);
            ThreadPool.QueueUserWorkItem(state => Build(package));
            return package;
        }

        private void Build(PackageRecord package)
        {
            List<string> stagedFolders = new List<string>();
            try
            {
                List<string> files = StageScripts(package, stagedFolders);
                XElement packageInfo = new XElement("Package",
                    new XElement("PackageID", package.PackageId.ToString("D")),
                    new XElement("FromToRelease", string.Format(CultureInfo.InvariantCulture, "{0}-{1}", package.FromRelease, package.ToRelease)));
                byte[] metaData = Encoding.UTF8.GetBytes(packageInfo.ToString(SaveOptions.DisableFormatting));

                bool built = PackageManager.Instance.CompressPackageFiles(PackagesFolder, package.PackageId, package.FileName, files, metaData, settings.PackagePassword);
                if (built && File.Exists(GetPackagePath(package)))
                {
                    package.State = PackageState.Ready;
                }
                else
                {
                    package.State = PackageState.Failed;
                    package.Error = "The package could not be built; see the release server's log.";
                }
            }
            catch (Exception ex)
            {
                package.State = PackageState.Failed;
                package.Error = ex.Message;
            }
            finally
            {
                RemoveStagedScripts(package, stagedFolders);
            }
            try
            {
                clients.UpdatePackage(package);
            }
            catch (Exception ex)
            {
                Program.Log("The state of package {0} could not be recorded: {1}", package.PackageId, ex.Message);
            }
            Program.Log("Package {0} ({1}-{2}) for client {3}: {4}{5}", package.PackageId, package.FromRelease, package.ToRelease, package.ClientId, package.State, string.IsNullOrEmpty(package.Error) ? string.Empty : " - " + package.Error);
        }

        /// <summary>
        /// Copies the scripts into a staging folder of the package and returns the paths to give
        /// to PackageManager.CompressPackageFiles. That method names each entry
        /// "&lt;text between the last two backslashes&gt;/&lt;Path.GetFileName&gt;" and opens the
        /// path as given, so each path has the form "&lt;stage&gt;\&lt;release&gt;\/&lt;script&gt;":
        /// the entry is "&lt;release&gt;/&lt;script&gt;" with or without MONO_IOMAP, and the copy is
        /// written and read through the same string, so it is found in both cases (with
        /// MONO_IOMAP=all the folder is &lt;stage&gt;/&lt;release&gt;/, without it a folder named
        /// "&lt;id&gt;\&lt;release&gt;\").
        /// </summary>
        private List<string> StageScripts(PackageRecord package, List<string> stagedFolders)
        {
            string stage = GetStagePath(package);
            List<string> files = new List<string>();
            foreach (int release in releases.GetReleases(package.FromRelease, package.ToRelease))
            {
                string releaseFolder = stage + "\\" + release.ToString(CultureInfo.InvariantCulture) + "\\";
                Directory.CreateDirectory(releaseFolder);
                stagedFolders.Add(releaseFolder);
                foreach (string script in releases.GetScripts(release))
                {
                    string stagedScript = releaseFolder + "/" + Path.GetFileName(script);
                    File.Copy(script, stagedScript, true);
                    files.Add(stagedScript);
                }
            }
            return files;
        }

        private void RemoveStagedScripts(PackageRecord package, List<string> stagedFolders)
        {
            try
            {
                foreach (string folder in stagedFolders)
                {
                    Directory.Delete(folder, true);
                }
                if (Directory.Exists(GetStagePath(package)))
                {
                    Directory.Delete(GetStagePath(package), true);
                }
            }
            catch (IOException ex)
            {
                Program.Log("The staged scripts of package {0} could not be removed: {1}", package.PackageId, ex.Message);
            }
        }

        private string GetStagePath(PackageRecord package)
        {
            return Path.Combine(PackagesFolder, package.PackageId.ToString("D"));
        }
    }
}
