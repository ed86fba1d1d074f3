using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Zenvedex.Tests
{
    /// <summary>
    /// Starts the release server stand-in (stubs/ReleaseServer) on free ports of this machine for the
    /// tests of a class, and stops it after them.
    /// </summary>
    public sealed class ReleaseServerFixture : IDisposable
    {
        public const string UpgradableClient = "3f2504e0-4f89-41d3-9a0c-0305e82c3301";
        public const string LatestClient = "7c9e6679-7425-40de-944b-e07fc1f90ae7";
        private readonly Process server;

        public ReleaseServerFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Zenvedex.slnx")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            int port = FreePortPair();
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("ReleaseServer.exe {0}", port))
            {
                WorkingDirectory = Path.Combine(root, "stubs", "ReleaseServer", "bin", "Debug", "net48"),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            server = Process.Start(start);
            server.OutputDataReceived += (sender, e) => { };
            server.ErrorDataReceived += (sender, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            Address = string.Format("http://127.0.0.1:{0}/ReleaseService.svc", port);
            // The endpoint answers a plain GET once WCF has opened it.
            for (int i = 0; i < 240 && !Answers(Address); i++)
            {
                Thread.Sleep(250);
            }
        }

        /// <summary>The endpoint address a profile names.</summary>
        public string Address { get; private set; }

        public void Dispose()
        {
            if (!server.HasExited)
            {
                server.Kill();
            }
            server.WaitForExit(5000);
        }

        private static bool Answers(string address)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
            request.Timeout = 2000;
            request.KeepAlive = false;
            try
            {
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException)
            {
                // A request that timed out keeps its connection until it is aborted.
                request.Abort();
                return false;
            }
        }

        /// <summary>A port whose next port is free too (the stand-in serves packages there).</summary>
        private static int FreePortPair()
        {
            while (true)
            {
                TcpListener first = new TcpListener(IPAddress.Loopback, 0);
                first.Start();
                int port = ((IPEndPoint)first.LocalEndpoint).Port;
                try
                {
                    TcpListener second = new TcpListener(IPAddress.Loopback, port + 1);
                    second.Start();
                    second.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
                finally
                {
                    first.Stop();
                }
            }
        }
    }
}
