/*
 * Answers HTTP GET, POST and DELETE requests for the local server. GET looks for the path under
 * the docstore directory first and then falls back to the server's document root, where "/" maps
 * to index.html and paths with no extension get ".html". The response type comes from the file
 * extension. POST writes the request body to a docstore file and DELETE removes one, and both
 * answer 400 for paths that do not resolve inside the docstore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using WebSocketSharp.Net;
using WebSocketSharp.Server;

namespace WebAppBridge.Connection
{
    internal class HttpRequestHandler : IHttpRequestHandler
    {
        /// <summary>
        /// Keys are extensions without the dot and match in any letter case, so "PNG" maps the same
        /// as "png".
        /// </summary>
        private static readonly IDictionary<string, string> mimeTypeMap = 
            new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase) {
                { "html", "text/html" },
                { "json", "application/json" },
                { "css", "text/css" },
                { "js",  "application/javascript" },
                { "jpg", "image/jpeg" },
                { "ico", "image/vnd.microsoft.icon" },
                { "svg", "image/svg+xml" },
                { "bin", "application/octet-stream" },
                { "webm", "video/webm" },
                { "png", "image/png" }
            };

        private string docstoreDirectory;

        internal HttpRequestHandler(string docstoreDirectory = "")
        {
            this.docstoreDirectory = docstoreDirectory;
        }

        /// <summary>
        /// Resolves a request path against the docstore directory and succeeds only when the result
        /// stays under it. With docstore "/data", the request "/a/b.json" resolves to
        /// "/data/a/b.json" and passes, while "/../etc/x" resolves to "/etc/x" and fails. Returns
        /// false with an empty path when no docstore is set or the path cannot be resolved.
        /// </summary>
        private bool TryGetDocstorePath(string requestPath, out string filePath)
        {
            filePath = "";
            if (string.IsNullOrEmpty(docstoreDirectory))
            {
                return false;
            }
            try
            {
                string basePath = Path.GetFullPath(docstoreDirectory + Path.DirectorySeparatorChar);
                // The trailing separator keeps a sibling such as "/data2" from passing the prefix
                // test for "/data".
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                string fullPath = Path.GetFullPath(docstoreDirectory + requestPath);
                if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
                {
                    return false;
                }
                filePath = fullPath;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string StripQueryString(string path)
        {
            if (path.Contains("?"))
            {
                // Drops everything from the first '?', so "/page?x=1" becomes "/page".
                path = path.Substring(0, path.IndexOf("?"));
            }
            return path;
        }

        public void Get(object sender, HttpRequestEventArgs e)
        {
            HttpListenerRequest request = e.Request;
            HttpListenerResponse response = e.Response;

            var path = request.RawUrl;

            byte[]? content = null;

            if (TryGetDocstorePath(StripQueryString(path), out var docstorePath) && File.Exists(docstorePath))
            {
                // file exists in the docstore directory
                path = docstorePath;
                content = File.ReadAllBytes(path);
            } else
            {
                // file does not exist then fallback on existing "webroot" convention
                path = GetNormalizedPath(StripQueryString(path));
                // TryReadFile reads relative to the server's document root; a missing file ends
                // the request with 404 and no body.
                if (!e.TryReadFile(path, out content))
                {
                    response.StatusCode = (int)HttpStatusCode.NotFound;
                    return;
                }
            }

            response.ContentType = GetMimeType(path);
            response.ContentEncoding = Encoding.UTF8;
            response.ContentLength64 = content.Length;

            response.Close(content, true);
        }

        public void Post(object sender, HttpRequestEventArgs e)
        {
            HttpListenerRequest request = e.Request;

            if (!TryGetDocstorePath(StripQueryString(request.RawUrl), out var filePath))
            {
                e.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                return;
            }

            // File.Create overwrites an existing file, and the file's folder must already exist.
            using (var outputStream = File.Create(filePath))
            {
                request.InputStream.CopyTo(outputStream);
            }
        }

        public void Delete(object sender, HttpRequestEventArgs e)
        {
            HttpListenerRequest request = e.Request;
            if (!TryGetDocstorePath(StripQueryString(request.RawUrl), out var filePath))
            {
                e.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                return;
            }

            // Deleting a file that is not there still answers with the default status.
            if (File.Exists(filePath)) {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Maps "/" to "index.html", adds ".html" to a path with no dot (so "/about" becomes
        /// "/about.html"), and leaves "/app.js" as is.
        /// </summary>
        internal static string GetNormalizedPath(string path)
        {
            if (path == "/")
            {
                return "index.html";
            } else if (string.IsNullOrEmpty(GetFileExtension(path))) {
                return path + ".html";
            } else
            {
                return path;
            }
        }

        internal static string GetFileExtension(string path)
        {
            int lastIndex = path.LastIndexOf(".");
            if (lastIndex == -1)
            {
                return "";
            }
            return path.Substring(lastIndex);
        }

        /// <summary>
        /// Uses the text after the last dot, so "app.min.js" gives "js". A path with no matching
        /// extension gets application/octet-stream.
        /// </summary>
        internal static string GetMimeType(string path)
        {
            string[] pathParts = path.Split('.');
            string fileExtension = pathParts.Last();
            if (mimeTypeMap.TryGetValue(fileExtension, out var mimeType))
            {
                return mimeType;
            }
            return "application/octet-stream"; // Default MIME type for unknown extensions
        }
    }
}
