// Base of the loopback stand-ins for the data services (MetConnect.svc, DrateNix.svc): an HTTP
// listener that serves the entity sets of an EntityStore in the JSON form that the
// Microsoft.Data.Services.Client stand-in speaks, plus the service operations, plain REST
// routes and computed views that a derived stand-in adds.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ODataStandIn
{
    public abstract class StandInServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _servicePath;
        private Thread _loop;

        /// <param name="baseUrl">The address to listen on, e.g. http://127.0.0.1:8085/ (a setting).</param>
        /// <param name="servicePath">The data service's path under the base, e.g. MetConnect.svc.</param>
        protected StandInServer(string baseUrl, string servicePath, EntityStore store)
        {
            BaseUrl = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
            _servicePath = servicePath.Trim('/');
            Store = store;
            _listener.Prefixes.Add(BaseUrl);
        }

        public string BaseUrl { get; }
        public EntityStore Store { get; }
        public string ServiceUrl => BaseUrl + _servicePath;

        /// <summary>A free TCP port on the loopback address.</summary>
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Start()
        {
            _listener.Start();
            _loop = new Thread(Loop) { IsBackground = true, Name = GetType().Name };
            _loop.Start();
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                var path = System.Text.RegularExpressions.Regex.Replace(Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath), "/{2,}", "/").Trim('/');
                var basePath = new Uri(BaseUrl).AbsolutePath.Trim('/');
                if (basePath.Length > 0 && path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)) path = path.Substring(basePath.Length).Trim('/');

                if (path.Equals(_servicePath, StringComparison.OrdinalIgnoreCase))
                {
                    WriteJson(ctx, 200, new JObject { ["value"] = new JArray(Store.SetNames.Select(n => new JObject { ["name"] = n, ["url"] = n })) });
                }
                else if (path.StartsWith(_servicePath + "/", StringComparison.OrdinalIgnoreCase))
                {
                    ServeDataService(ctx, path.Substring(_servicePath.Length + 1), body);
                }
                else if (!HandleRoute(ctx, path, ctx.Request.HttpMethod, ctx.Request.QueryString, body))
                {
                    WriteError(ctx, 404, "NotFound", "Resource not found for the segment '" + path + "'.");
                }
            }
            catch (StandInException ex)
            {
                try { WriteError(ctx, ex.Status, ex.Code, ex.Message); } catch (Exception) { }
            }
            catch (Exception ex)
            {
                try { WriteError(ctx, 500, "InternalError", ex.Message); } catch (Exception) { }
            }
        }

        private void ServeDataService(HttpListenerContext ctx, string resource, string body)
        {
            var method = ctx.Request.HttpMethod.ToUpperInvariant();
            string set = resource, key = null;
            int paren = resource.IndexOf('(');
            // Only an address of the form Set(key) is split into a set and a key. OData also
            // addresses through navigation properties, as in Set(key)/Nav. Such a path does not
            // end in a closing parenthesis, so here it is taken whole as a set name and ends in a
            // service operation or a 404.
            if (paren > 0 && resource.EndsWith(")"))
            {
                set = resource.Substring(0, paren);
                key = resource.Substring(paren + 1, resource.Length - paren - 2);
            }

            if (!Store.HasSet(set))
            {
                JObject parameters = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                if (ServiceOperation(resource, method, ctx.Request.QueryString, parameters, out object result))
                    WriteJson(ctx, 200, new JObject { ["value"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, EntityStore.Serializer) });
                else
                    WriteError(ctx, 404, "NotFound", "Resource not found for the segment '" + resource + "'.");
                return;
            }

            // Only $expand is read from the query string, and only as a flat list of names. An
            // OData service also applies $filter, $orderby, $top, $skip and $select on the server.
            // Here a read of the whole set returns every row, unfiltered and unordered.
            var expands = (ctx.Request.QueryString["$expand"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim()).ToList();
            switch (method)
            {
                case "GET" when key == null:
                    WriteJson(ctx, 200, new JObject { ["value"] = new JArray(SetRows(set).Select(r => Store.Expand(set, r, expands))) });
                    return;
                case "GET":
                {
                    var row = Store.Find(set, key);
                    if (row == null) WriteError(ctx, 404, "NotFound", "Resource not found for the segment '" + resource + "'.");
                    else WriteJson(ctx, 200, Store.Expand(set, row, expands));
                    return;
                }
                case "POST":
                {
                    var row = JObject.Parse(body);
                    OnInserting(set, row);
                    if (!Store.Insert(set, row)) WriteError(ctx, 409, "Conflict", "An entity with the key " + Store.KeyOf(set, row) + " exists already in " + set + ".");
                    else WriteJson(ctx, 201, Store.Find(set, Store.KeyOf(set, row)));
                    return;
                }
                // PUT is handled like MERGE and PATCH: only the properties in the body are merged
                // into the stored row. In OData, a PUT replaces the whole entity and resets the
                // properties the body leaves out.
                case "PUT":
                case "PATCH":
                case "MERGE":
                {
                    var row = key == null ? null : Store.Merge(set, key, JObject.Parse(body));
                    if (row == null) WriteError(ctx, 404, "NotFound", "Resource not found for the segment '" + resource + "'.");
                    else WriteJson(ctx, 200, row);
                    return;
                }
                case "DELETE":
                    if (key == null || !Store.Delete(set, key)) WriteError(ctx, 404, "NotFound", "Resource not found for the segment '" + resource + "'.");
                    else { ctx.Response.StatusCode = 204; ctx.Response.Close(); }
                    return;
                default:
                    WriteError(ctx, 405, "MethodNotAllowed", method + " is not allowed on " + set + ".");
                    return;
            }
        }

        /// <summary>The rows a read of the whole set answers with: those stored, or what a stand-in computes for a view.</summary>
        protected virtual List<JObject> SetRows(string set) => Store.Rows(set);

        /// <summary>Lets a stand-in fill what its service sets on an inserted entity (defaults, audit columns).</summary>
        protected virtual void OnInserting(string set, JObject row)
        {
        }

        /// <summary>A service operation of the data service ({service}/{name}); false if there is none of that name.</summary>
        protected virtual bool ServiceOperation(string name, string method, NameValueCollection query, JObject parameters, out object result)
        {
            result = null;
            return false;
        }

        /// <summary>A route outside the data service (e.g. api/...); false if there is none.</summary>
        protected virtual bool HandleRoute(HttpListenerContext ctx, string path, string method, NameValueCollection query, string body) => false;

        /// <summary>An OData URI literal ('text', guid'...', 12) as a value.</summary>
        public static object ParseLiteral(string literal)
        {
            if (literal == null || literal == "null") return null;
            if (literal.StartsWith("guid'", StringComparison.OrdinalIgnoreCase)) return Guid.Parse(literal.Substring(5).TrimEnd('\''));
            if (literal.StartsWith("'") && literal.EndsWith("'") && literal.Length >= 2) return literal.Substring(1, literal.Length - 2).Replace("''", "'");
            if (literal == "true" || literal == "false") return literal == "true";
            if (long.TryParse(literal, out var l)) return l;
            return literal;
        }

        protected static void WriteJson(HttpListenerContext ctx, int status, JToken value)
        {
            Write(ctx, status, "application/json; charset=utf-8", value.ToString(Formatting.None));
        }

        protected static void Write(HttpListenerContext ctx, int status, string contentType, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>Answers with an OData error document.</summary>
        public static void WriteError(HttpListenerContext ctx, int status, string code, string message)
        {
            Write(ctx, status, "application/xml; charset=utf-8", ErrorDocument(code, message));
        }

        public static string ErrorDocument(string code, string message) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>" +
            "<m:error xmlns:m=\"http://schemas.microsoft.com/ado/2007/08/dataservices/metadata\">" +
            "<m:code>" + SecurityElement.Escape(code) + "</m:code>" +
            "<m:message xml:lang=\"en-US\">" + SecurityElement.Escape(message) + "</m:message></m:error>";
    }

    /// <summary>An error a stand-in answers with its OData error document (code and message).</summary>
    public class StandInException : Exception
    {
        public StandInException(string code, string message, int status = 400) : base(message)
        {
            Code = code;
            Status = status;
        }

        public string Code { get; }
        public int Status { get; }
    }
}
