// Stand-in for the update server, which is not available here. It serves one folder on this
// machine:
//  - POST (HttpDownloader): the request body is SecurityKey's BSB package naming the subscriber,
//    the file and the offset to start at; the file is <folder>/<request folder>/<subscriber hash>/
//    <file> as OnlineUpdatePublisher publishes it (MasterKey.GetUserHash; names compared
//    case-insensitively, as the updater upper-cases them). 200 with Content-Length from offset 0,
//    206 with Content-Range from a later offset, 404 for a missing file. Activation requests are
//    always refused (403 with the two-byte answer "10"), and so are licences: any subscriber that
//    is not a trial or has no folder (403, "11").
//  - GET/HEAD (DotUpdater): the file at the request path, with its Last-Modified date.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using ZalvaRa.PelrinorKeys;

namespace UpdateServer
{
    public class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;

        public Server(string folder, string prefix)
        {
            _folder = Path.GetFullPath(folder);
            _listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            Server server = new Server(args[0], args.Length > 1 ? args[1] : "http://127.0.0.1:8080/");
            server.Start();
            Console.WriteLine("Serving " + server._folder);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Run()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    if (context.Request.HttpMethod == "POST")
                    {
                        Package(context);
                    }
                    else
                    {
                        string path = Find(_folder, context.Request.Url.AbsolutePath);
                        if (path == null || !File.Exists(path))
                        {
                            context.Response.StatusCode = 404;
                        }
                        else
                        {
                            context.Response.Headers[HttpResponseHeader.LastModified] = File.GetLastWriteTimeUtc(path).ToString("R");
                            Send(context.Response, path, 0, context.Request.HttpMethod == "HEAD");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private void Package(HttpListenerContext context)
        {
            // The BSB package (SecurityKey.CreateBSBPackage): subscriber id, subscription type,
            // activation code (5 ints), session (16 bytes), offset, file name (UTF-8), CRC20.
            MemoryStream body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            byte[] data = body.ToArray();
            byte[] signed = new byte[Math.Max(data.Length - 20, 0)];
            Array.Copy(data, signed, signed.Length);
            if (data.Length < 72 || !SecurityKey.CheckCRC20(signed, Copy(data, signed.Length, 20)))
            {
                context.Response.StatusCode = 400;
                return;
            }
            int subscriberId = BitConverter.ToInt32(data, 0);
            int type = BitConverter.ToInt32(data, 4);
            long offset = BitConverter.ToInt64(data, 44);
            string fileName = Encoding.UTF8.GetString(data, 52, signed.Length - 52);
            if (Array.Exists(Copy(data, 8, 20), delegate (byte b) { return b != 0; }))
            {
                Refuse(context.Response, "10");
                return;
            }
            // Only trial subscriptions (types 1, 2, 3 and 100, as SubscriberArtifact.IsTrial gives
            // them) are served: their folder name is made without the key device, and no licence
            // is ever confirmed here.
            string subscriberFolder = null;
            if (subscriberId > 0 && (type == 1 || type == 2 || type == 3 || type == 100))
            {
                string requestFolder = context.Request.Url.AbsolutePath;
                requestFolder = requestFolder.Substring(0, requestFolder.LastIndexOf('/') + 1);
                using (MasterKey key = new MasterKey(true))
                {
                    subscriberFolder = Find(_folder, requestFolder + key.GetUserHash(subscriberId, type));
                }
            }
            if (subscriberFolder == null)
            {
                Refuse(context.Response, "11");
                return;
            }
            string path = Find(subscriberFolder, fileName);
            if (path == null || !File.Exists(path) || offset < 0 || (offset > 0 && offset >= new FileInfo(path).Length))
            {
                context.Response.StatusCode = 404;
                return;
            }
            if (offset > 0)
            {
                long length = new FileInfo(path).Length;
                context.Response.StatusCode = 206;
                context.Response.Headers["Content-Range"] = "bytes " + offset + "-" + (length - 1) + "/" + length;
            }
            Send(context.Response, path, offset, false);
        }

        private static void Refuse(HttpListenerResponse response, string answer)
        {
            response.StatusCode = 403;
            response.ContentLength64 = 2;
            response.OutputStream.Write(Encoding.ASCII.GetBytes(answer), 0, 2);
        }

        private static byte[] Copy(byte[] data, int start, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(data, start, result, 0, length);
            return result;
        }

        private static void Send(HttpListenerResponse response, string path, long offset, bool headOnly)
        {
            using (FileStream file = File.OpenRead(path))
            {
                file.Position = offset;
                response.ContentLength64 = file.Length - offset;
                if (!headOnly)
                {
                    file.CopyTo(response.OutputStream);
                }
            }
        }

        /// <summary>
        /// The file or folder at a relative path under a folder, each name compared
        /// case-insensitively; null when there is none or the path leaves the folder.
        /// </summary>
        private static string Find(string folder, string relative)
        {
            string path = folder;
            foreach (string name in (relative ?? string.Empty).Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (name == "." || name == ".." || !Directory.Exists(path))
                {
                    return null;
                }
                path = Array.Find(Directory.GetFileSystemEntries(path),
                    delegate (string entry) { return string.Equals(Path.GetFileName(entry), Uri.UnescapeDataString(name), StringComparison.OrdinalIgnoreCase); });
                if (path == null)
                {
                    return null;
                }
            }
            return path;
        }
    }
}
