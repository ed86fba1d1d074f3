// Stand-in for the release server, written from the Release Manager's calls to IReleaseService;
// not the product's server. This file serves the built packages over HTTP (PackagePath URLs).
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Zenvedex.ReleaseManager.Service
{
    /// <summary>
    /// Answers GET http://Host:DownloadPort/packages/&lt;file name&gt; with the zip of a package
    /// that was built successfully, 404 for anything else.
    /// </summary>
    public sealed class PackageDownloadServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ClientStore clients;
        private readonly PackageBuilder builder;
        private Thread thread;

        public PackageDownloadServer(string prefix, ClientStore clients, PackageBuilder builder)
        {
            this.clients = clients;
            this.builder = builder;
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Listen) { IsBackground = true, Name = "PackageDownloadServer" };
            thread.Start();
        }

        public void Dispose()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string fileName = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring(context.Request.Url.AbsolutePath.LastIndexOf('/') + 1));
                PackageRecord package = clients.GetReadyPackage(fileName);
                string path = package == null ? null : builder.GetPackagePath(package);
                if (context.Request.HttpMethod != "GET" && context.Request.HttpMethod != "HEAD")
                {
                    response.StatusCode = (int)HttpStatusCode.MethodNotAllowed;
                }
                else if (path == null || !File.Exists(path))
                {
                    response.StatusCode = (int)HttpStatusCode.NotFound;
                }
                else
                {
                    using (FileStream file = File.OpenRead(path))
                    {
                        response.ContentType = "application/zip";
                        response.ContentLength64 = file.Length;
                        response.AddHeader("Content-Disposition", "attachment; filename=\"" + package.FileName + "\"");
                        if (context.Request.HttpMethod == "GET")
                        {
                            file.CopyTo(response.OutputStream);
                        }
                    }
                }
                Program.Log("Download {0}: {1}", context.Request.Url.AbsolutePath, response.StatusCode);
            }
            catch (Exception ex)
            {
                Program.Log("Download {0} failed: {1}", context.Request.Url.AbsolutePath, ex.Message);
                try
                {
                    response.StatusCode = (int)HttpStatusCode.InternalServerError;
                }
                catch (InvalidOperationException)
                {
                    // The headers were already sent.
                }
            }
            finally
            {
                response.Close();
            }
        }
    }
}
