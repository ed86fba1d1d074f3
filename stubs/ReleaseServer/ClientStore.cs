// Stand-in for the release server, written from the Release Manager's calls to IReleaseService;
// not the product's server. This file keeps its clients and their packages in a plain XML file.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Zenvedex.ReleaseManager.Service
{
    /// <summary>State of a package build; the numbers are the PackageGenerationResult.Status values.</summary>
    public enum PackageState
    {
        Building = 0,
        Ready = 1,
        Failed = 2
    }

    /// <summary>A copy of one Package element of clients.xml.</summary>
    public sealed class PackageRecord
    {
        public Guid PackageId { get; set; }

        public Guid ClientId { get; set; }

        public int FromRelease { get; set; }

        public int ToRelease { get; set; }

        public string FileName { get; set; }

        public PackageState State { get; set; }

        public string Error { get; set; }
    }

    /// <summary>
    /// The clients of the stand-in, read from data/clients.xml: one Client element per client
    /// (ClientID, CurrentRelease; Status, Description and LastUpdateTime as recorded by
    /// UpdateClientCurrentRelease) with a Package element per package built for it. Changes are
    /// written to a working copy of the file in the work folder, never to the data folder.
    /// </summary>
    public sealed class ClientStore
    {
        private readonly object sync = new object();
        private readonly string filePath;
        private readonly XDocument document;

        private ClientStore(string filePath)
        {
            this.filePath = filePath;
            document = XDocument.Load(filePath);
            if (document.Root == null || document.Root.Name != "Clients")
            {
                throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "'{0}' has no Clients element.", filePath));
            }
            foreach (XElement client in document.Root.Elements("Client"))
            {
                // Every client needs a GUID and a release; a bad file stops the server at start.
                Guid.Parse((string)client.Attribute("ClientID"));
                int.Parse((string)client.Attribute("CurrentRelease"), CultureInfo.InvariantCulture);
            }

            // A build that was running when the server stopped will never finish.
            foreach (XElement package in document.Root.Descendants("Package").Where(p => (string)p.Attribute("State") == PackageState.Building.ToString()))
            {
                package.SetAttributeValue("State", PackageState.Failed.ToString());
                package.SetAttributeValue("Error", "The release server stopped while the package was being built.");
            }
        }

        /// <summary>
        /// Opens the working copy <paramref name="workFile"/>, first copying <paramref name="dataFile"/>
        /// to it when it does not exist yet.
        /// </summary>
        public static ClientStore Open(string dataFile, string workFile)
        {
            if (!File.Exists(workFile))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(workFile));
                File.Copy(dataFile, workFile);
            }
            ClientStore store = new ClientStore(workFile);
            store.Save();
            return store;
        }

        public string FilePath
        {
            get { return filePath; }
        }

        public bool Contains(Guid clientId)
        {
            lock (sync)
            {
                return FindClient(clientId) != null;
            }
        }

        /// <summary>The release the client last reported as installed; -1 for an unknown client.</summary>
        public int GetCurrentRelease(Guid clientId)
        {
            lock (sync)
            {
                XElement client = FindClient(clientId);
                return client == null ? -1 : (int)client.Attribute("CurrentRelease");
            }
        }

        /// <summary>Records the release installed at the client; false for an unknown client.</summary>
        public bool SetCurrentRelease(Guid clientId, int currentRelease)
        {
            lock (sync)
            {
                XElement client = FindClient(clientId);
                if (client == null)
                {
                    return false;
                }
                if ((int)client.Attribute("CurrentRelease") != currentRelease)
                {
                    client.SetAttributeValue("CurrentRelease", currentRelease);
                    Save();
                }
                return true;
            }
        }

        /// <summary>Records the outcome of an upgrade reported by the client; false for an unknown client.</summary>
        public bool RecordUpdate(Guid clientId, int currentRelease, string status, string description)
        {
            lock (sync)
            {
                XElement client = FindClient(clientId);
                if (client == null)
                {
                    return false;
                }
                client.SetAttributeValue("CurrentRelease", currentRelease);
                client.SetAttributeValue("Status", status ?? string.Empty);
                client.SetAttributeValue("Description", description ?? string.Empty);
                client.SetAttributeValue("LastUpdateTime", DateTime.Now);
                Save();
                return true;
            }
        }

        /// <summary>Adds a package of the client; it becomes the client's latest package.</summary>
        public void AddPackage(PackageRecord package)
        {
            lock (sync)
            {
                XElement element = new XElement("Package");
                WritePackage(element, package);
                element.SetAttributeValue("Created", DateTime.Now);
                FindClient(package.ClientId).Add(element);
                Save();
            }
        }

        /// <summary>Stores the state (and error) of a package added before.</summary>
        public void UpdatePackage(PackageRecord package)
        {
            lock (sync)
            {
                WritePackage(FindPackage(package.PackageId), package);
                Save();
            }
        }

        /// <summary>The package last added for the client, or null.</summary>
        public PackageRecord GetLatestPackage(Guid clientId)
        {
            lock (sync)
            {
                XElement client = FindClient(clientId);
                return client == null ? null : ReadPackage(client.Elements("Package").LastOrDefault());
            }
        }

        /// <summary>The package with this id, whatever its client, or null.</summary>
        public PackageRecord GetPackage(Guid packageId)
        {
            lock (sync)
            {
                return ReadPackage(FindPackage(packageId));
            }
        }

        /// <summary>The built package stored under this file name, or null.</summary>
        public PackageRecord GetReadyPackage(string fileName)
        {
            lock (sync)
            {
                XElement package = document.Root.Descendants("Package").FirstOrDefault(p => string.Equals((string)p.Attribute("FileName"), fileName, StringComparison.Ordinal));
                PackageRecord record = ReadPackage(package);
                return record != null && record.State == PackageState.Ready ? record : null;
            }
        }

        private XElement FindClient(Guid clientId)
        {
            return document.Root.Elements("Client").FirstOrDefault(c => Guid.Parse((string)c.Attribute("ClientID")) == clientId);
        }

        private XElement FindPackage(Guid packageId)
        {
            return document.Root.Descendants("Package").FirstOrDefault(p => Guid.Parse((string)p.Attribute("PackageID")) == packageId);
        }

        private static void WritePackage(XElement element, PackageRecord package)
        {
            element.SetAttributeValue("PackageID", package.PackageId.ToString("D"));
            element.SetAttributeValue("FromRelease", package.FromRelease);
            element.SetAttributeValue("ToRelease", package.ToRelease);
            element.SetAttributeValue("FileName", package.FileName);
            element.SetAttributeValue("State", package.State.ToString());
            element.SetAttributeValue("Error", string.IsNullOrEmpty(package.Error) ? null : package.Error);
        }

        private static PackageRecord ReadPackage(XElement element)
        {
            if (element == null)
            {
                return null;
            }
            return new PackageRecord
            {
                PackageId = Guid.Parse((string)element.Attribute("PackageID")),
                ClientId = Guid.Parse((string)element.Parent.Attribute("ClientID")),
                FromRelease = (int)element.Attribute("FromRelease"),
                ToRelease = (int)element.Attribute("ToRelease"),
                FileName = (string)element.Attribute("FileName"),
                State = (PackageState)Enum.Parse(typeof(PackageState), (string)element.Attribute("State")),
                Error = (string)element.Attribute("Error")
            };
        }

        private void Save()
        {
            document.Save(filePath);
        }
    }
}
