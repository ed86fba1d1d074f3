// Stand-in for the release server, written from the Release Manager's calls to IReleaseService;
// not the product's server. This file starts it: ReleaseServer.exe [port].
using System;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Zenvedex.ReleaseManager.Client.ReleaseService;

namespace Zenvedex.ReleaseManager.Service
{
    /// <summary>
    /// Hosts IReleaseService with basicHttpBinding on http://Host:Port/ReleaseService.svc and the
    /// package downloads on http://Host:DownloadPort/packages/ until it is stopped (Ctrl+C or a
    /// signal).
    /// </summary>
    public static class Program
    {
        private static readonly object logSync = new object();

        public static int Main(string[] args)
        {
            ServerSettings settings;
            ReleaseStore releases;
            ClientStore clients;
            try
            {
                settings = ServerSettings.Load(args);
                releases = new ReleaseStore(Path.Combine(settings.DataFolder, "releases"));
                clients = ClientStore.Open(Path.Combine(settings.DataFolder, "clients.xml"), Path.Combine(settings.WorkFolder, "clients.xml"));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Usage: ReleaseServer.exe [port]");
                Console.Error.WriteLine(ex.Message);
                return 2;
            }

            PackageBuilder builder = new PackageBuilder(settings, releases, clients);
            ReleaseService service = new ReleaseService(settings, releases, clients, builder);
            ServiceHost host = new ServiceHost(service, new Uri(settings.ServiceAddress));
            host.AddServiceEndpoint(typeof(IReleaseService), new BasicHttpBinding(), string.Empty);

            using (PackageDownloadServer downloads = new PackageDownloadServer(settings.DownloadAddress, clients, builder))
            {
                try
                {
                    host.Open();
                    downloads.Start();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("The release server could not start: " + ex.Message);
                    host.Abort();
                    return 1;
                }

                Log("Release server stand-in listening on {0}", settings.ServiceAddress);
                Log("Packages are downloaded from {0}", settings.DownloadAddress);
                Log("Clients: {0}; releases: {1}", clients.FilePath, string.Join(", ", releases.Releases));

                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.WaitOne();

                Log("Stopping");
                host.Close();
            }
            return 0;
        }

        /// <summary>Writes a time-stamped line to the console.</summary>
        public static void Log(string format, params object[] args)
        {
            lock (logSync)
            {
                Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, string.Format(CultureInfo.InvariantCulture, format, args));
            }
        }
    }
}
