// Stand-in for the release server, written from the Release Manager's calls to IReleaseService;
// not the product's server. This file reads its settings (App.config appSettings, port argument).
using System;
using System.Configuration;
using System.Globalization;
using System.IO;

namespace Zenvedex.ReleaseManager.Service
{
    /// <summary>
    /// The settings of the stand-in: appSettings of ReleaseServer.exe.config, the port overridden
    /// by the first command-line argument.
    /// </summary>
    public sealed class ServerSettings
    {
        public const int DefaultPort = 8731;

        public string Host { get; private set; }

        public int Port { get; private set; }

        public int DownloadPort { get; private set; }

        /// <summary>Folder holding clients.xml and releases/&lt;number&gt;/*.sql; only read.</summary>
        public string DataFolder { get; private set; }

        /// <summary>Folder of the working copy of clients.xml and of the built packages.</summary>
        public string WorkFolder { get; private set; }

        public string SupportEmail { get; private set; }

        public string PackagePassword { get; private set; }

        public int UpgradeDurationMinutes { get; private set; }

        public int RetryDurationSeconds { get; private set; }

        /// <summary>The address a Release Manager profile uses as its release server.</summary>
        public string ServiceAddress
        {
            get { return string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/ReleaseService.svc", Host, Port); }
        }

        /// <summary>Prefix under which the built packages are downloaded.</summary>
        public string DownloadAddress
        {
            get { return string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/packages/", Host, DownloadPort); }
        }

        /// <summary>
        /// Reads the settings; throws ArgumentException with a readable message for a bad value.
        /// </summary>
        public static ServerSettings Load(string[] args)
        {
            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            ServerSettings settings = new ServerSettings();
            settings.Host = Read("Host", "127.0.0.1");
            settings.Port = ReadPort("Port", Read("Port", DefaultPort.ToString(CultureInfo.InvariantCulture)));
            if (args.Length > 0)
            {
                settings.Port = ReadPort("the port argument", args[0]);
            }
            string downloadPort = Read("DownloadPort", string.Empty);
            settings.DownloadPort = downloadPort.Length == 0 ? settings.Port + 1 : ReadPort("DownloadPort", downloadPort);
            if (settings.DownloadPort == settings.Port || settings.DownloadPort > 65535)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "DownloadPort {0} cannot be used beside port {1}.", settings.DownloadPort, settings.Port));
            }
            settings.DataFolder = Path.GetFullPath(Path.Combine(baseFolder, Read("DataFolder", "data")));
            settings.WorkFolder = Path.GetFullPath(Path.Combine(baseFolder, Read("WorkFolder", "work")));
            settings.SupportEmail = Read("SupportEmail", string.Empty);
            settings.PackagePassword = Read("PackagePassword", string.Empty);
            if (settings.PackagePassword.Length == 0)
            {
                throw new ArgumentException("The PackagePassword setting cannot be empty.");
            }
            settings.UpgradeDurationMinutes = ReadNumber("UpgradeDurationMinutes", Read("UpgradeDurationMinutes", "30"));
            settings.RetryDurationSeconds = ReadNumber("RetryDurationSeconds", Read("RetryDurationSeconds", "5"));
            return settings;
        }

        private static string Read(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return value == null ? defaultValue : value.Trim();
        }

        private static int ReadPort(string name, string text)
        {
            int port = ReadNumber(name, text);
            if (port < 1 || port > 65535)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} must be a port number from 1 to 65535, not '{1}'.", name, text));
            }
            return port;
        }

        private static int ReadNumber(string name, string text)
        {
            int number;
            if (!int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} must be a whole number, not '{1}'.", name, text));
            }
            return number;
        }
    }
}
