// Stands in for Microsoft.Data.Services.Client (WCF Data Services 5.x client): the context that
// queries a data service, tracks the entities it returned or was given, and saves their changes.
// Wire format (the stand-in services of stubs/ answer it): JSON. GET {root}/{Set}[?options] gives
// {"value":[entity,...]}; POST {root}/{Set} adds, PUT {root}/{Set}(key) merges the sent properties,
// DELETE {root}/{Set}(key) removes; a service operation answers {"value": result}; an error answer
// carries the OData XML error document, which becomes the message of a DataServiceClientException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Services.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Data.Services.Client
{
    /// <summary>
    /// Tracks every entity it has read, attached or been given, in a descriptor map keyed by object
    /// reference, plus an index of set-and-key identities, so that a second read of the same row
    /// returns the same object as the merge option allows. Queries and service operations go
    /// through Send and then Materialize. SaveChanges replays the change order with one HTTP
    /// request per entity, and applies the foreign keys recorded by SetLink again just before each
    /// source is sent. In this stub every request is a separate JSON call, unlike the library: its
    /// default format is Atom, and with SaveChangesOptions.Batch it sends a single $batch request.
    /// </summary>
    public class DataServiceContext
    {
        private readonly Dictionary<object, EntityDescriptor> _tracked = new Dictionary<object, EntityDescriptor>(new ReferenceComparer());
        private readonly Dictionary<string, object> _identities = new Dictionary<string, object>();
        private readonly List<EntityDescriptor> _changeOrder = new List<EntityDescriptor>();
        // Links whose foreign key is set again when their source is sent: a target added in the same save has its key only then.
        private readonly List<(object Source, Action Apply)> _links = new List<(object Source, Action Apply)>();
        private readonly object _sync = new object();
        private Dictionary<Type, string> _setNames;

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            DateParseHandling = DateParseHandling.None,
            NullValueHandling = NullValueHandling.Include
        });

        public DataServiceContext(Uri serviceRoot)
        {
            BaseUri = serviceRoot ?? throw new ArgumentNullException(nameof(serviceRoot));
        }

        public Uri BaseUri { get; set; }
        public ICredentials Credentials { get; set; }
        /// <summary>Request time-out in seconds (0: the default of the platform).</summary>
        public int Timeout { get; set; }
        public MergeOption MergeOption { get; set; } = MergeOption.AppendOnly;
        public bool IgnoreResourceNotFoundException { get; set; }
        public DataServiceResponsePreference AddAndUpdateResponsePreference { get; set; }
        public SaveChangesOptions SaveChangesDefaultOptions { get; set; } = SaveChangesOptions.None;

        public event EventHandler<SendingRequest2EventArgs> SendingRequest2;

        /// <summary>Raised for each entity a query has read, after its properties are set.</summary>
        public event EventHandler<ReadingWritingEntityEventArgs> ReadingEntity;

        /// <summary>Raised for each entity SaveChanges sends (added or modified), before it is sent.</summary>
        public event EventHandler<ReadingWritingEntityEventArgs> WritingEntity;

        public ReadOnlyCollection<EntityDescriptor> Entities
        {
            get { lock (_sync) return new ReadOnlyCollection<EntityDescriptor>(_tracked.Values.ToList()); }
        }

        #region Queries

        public DataServiceQuery<T> CreateQuery<T>(string entitySetName) => new DataServiceQuery<T>(this, entitySetName);

        public IEnumerable<TElement> Execute<TElement>(Uri requestUri) => Execute<TElement>(requestUri, "GET", false);

        public QueryOperationResponse<T> Execute<T>(DataServiceQueryContinuation<T> continuation)
        {
            var (items, next) = Fetch<T>(continuation.NextLinkUri, null);
            return new QueryOperationResponse<T>(items, 200, next);
        }

        /// <summary>
        /// The singleResult argument is ignored in this stub. Whether one item or a list comes back
        /// depends only on the shape of the JSON answer and on TElement, unlike the library, which
        /// uses the flag to read a single-valued result.
        /// </summary>
        public IEnumerable<TElement> Execute<TElement>(Uri requestUri, string httpMethod, bool singleResult, params OperationParameter[] operationParameters)
        {
            var (uri, body) = WithParameters(requestUri, operationParameters);
            var (status, text) = Send(httpMethod, uri, body, null, true);
            var items = Materialize<TElement>(text, null, out Uri next);
            return new QueryOperationResponse<TElement>(items, status, next);
        }

        public OperationResponse Execute(Uri requestUri, string httpMethod, params OperationParameter[] operationParameters)
        {
            var (uri, body) = WithParameters(requestUri, operationParameters);
            var (status, _) = Send(httpMethod, uri, body, null, true);
            return new OperationResponse(null, status);
        }

        public IAsyncResult BeginExecute<TElement>(Uri requestUri, AsyncCallback callback, object state) =>
            AsyncHelper.Begin(() => Execute<TElement>(requestUri), callback, state);

        public IAsyncResult BeginExecute<TElement>(Uri requestUri, AsyncCallback callback, object state, string httpMethod, bool singleResult, params OperationParameter[] operationParameters) =>
            AsyncHelper.Begin(() => Execute<TElement>(requestUri, httpMethod, singleResult, operationParameters), callback, state);

        public IAsyncResult BeginExecute(Uri requestUri, AsyncCallback callback, object state, string httpMethod, params OperationParameter[] operationParameters) =>
            AsyncHelper.Begin(() => Execute(requestUri, httpMethod, operationParameters), callback, state);

        public IEnumerable<TElement> EndExecute<TElement>(IAsyncResult asyncResult) => AsyncHelper.End<IEnumerable<TElement>>(asyncResult);

        public OperationResponse EndExecute(IAsyncResult asyncResult) => AsyncHelper.End<OperationResponse>(asyncResult);

        /// <summary>
        /// Set while a composed query reads its sets: each entity read stays out of the context, and the
        /// map keeps how to merge it, so that only the entities of the query's result are merged.
        /// </summary>
        [ThreadStatic] private static Dictionary<object, Func<object>> _unmerged;

        internal (List<T>, Uri) FetchSet<T>(string setName, IEnumerable<KeyValuePair<string, string>> options, IEnumerable<string> expands,
            Dictionary<object, Func<object>> unmerged = null)
        {
            _unmerged = unmerged;
            try { return Fetch<T>(BuildUri(setName, options, expands), setName); }
            finally { _unmerged = null; }
        }

        private (List<T>, Uri) Fetch<T>(Uri uri, string setName)
        {
            var (status, text) = Send("GET", uri, null, null, true);
            if (status == 404)
                return (new List<T>(), null);
            var items = Materialize<T>(text, setName, out Uri next);
            return (items, next);
        }

        internal Uri BuildUri(string relative, IEnumerable<KeyValuePair<string, string>> options, IEnumerable<string> expands)
        {
            var sb = new StringBuilder(BaseUri.AbsoluteUri.TrimEnd('/'));
            if (!string.IsNullOrEmpty(relative)) sb.Append('/').Append(relative);
            var parts = (options ?? Enumerable.Empty<KeyValuePair<string, string>>())
                .Select(o => Uri.EscapeDataString(o.Key) + "=" + Uri.EscapeDataString(o.Value)).ToList();
            var expandList = (expands ?? Enumerable.Empty<string>()).Distinct().ToList();
            if (expandList.Count > 0) parts.Add("$expand=" + Uri.EscapeDataString(string.Join(",", expandList)));
            if (parts.Count > 0) sb.Append('?').Append(string.Join("&", parts));
            return new Uri(sb.ToString());
        }

        private (Uri, string) WithParameters(Uri requestUri, OperationParameter[] parameters)
        {
            parameters = parameters ?? new OperationParameter[0];
            var uriParams = parameters.OfType<UriOperationParameter>().ToList();
            var bodyParams = parameters.OfType<BodyOperationParameter>().ToList();
            var uri = requestUri;
            if (uriParams.Count > 0)
            {
                var query = string.Join("&", uriParams.Select(p => Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(FormatLiteral(p.Value))));
                uri = new Uri(requestUri.AbsoluteUri + (string.IsNullOrEmpty(requestUri.Query) ? "?" : "&") + query);
            }
            string body = null;
            if (bodyParams.Count > 0)
            {
                var jo = new JObject();
                foreach (var p in bodyParams)
                    jo[p.Name] = p.Value == null ? JValue.CreateNull()
                        : IsEntityType(p.Value.GetType()) ? ToJson(p.Value) : JToken.FromObject(p.Value, Serializer);
                body = jo.ToString(Formatting.None);
            }
            return (uri, body);
        }

        #endregion

        #region Tracking and saving

        /// <summary>
        /// This stub does not check entitySetName, so a null or empty name is stored and only fails
        /// later when the URI is built, unlike the library, which rejects a null or empty set name
        /// here.
        /// </summary>
        public void AddObject(string entitySetName, object entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            lock (_sync)
            {
                if (_tracked.ContainsKey(entity))
                    throw new InvalidOperationException("The context is already tracking the entity.");
                var d = new EntityDescriptor(entity, entitySetName) { State = EntityStates.Added };
                _tracked[entity] = d;
                _changeOrder.Add(d);
            }
        }

        public void AttachTo(string entitySetName, object entity)
        {
            lock (_sync)
            {
                if (_tracked.ContainsKey(entity))
                    throw new InvalidOperationException("The context is already tracking the entity.");
                var d = new EntityDescriptor(entity, entitySetName) { State = EntityStates.Unchanged };
                d.EditLink = EditLink(entitySetName, entity);
                _tracked[entity] = d;
                _identities[IdentityKey(entitySetName, entity)] = entity;
            }
        }

        public void UpdateObject(object entity)
        {
            lock (_sync)
            {
                if (entity == null || !_tracked.TryGetValue(entity, out var d))
                    throw new InvalidOperationException("The context is not currently tracking the entity.");
                if (d.State == EntityStates.Unchanged)
                {
                    d.State = EntityStates.Modified;
                    _changeOrder.Add(d);
                }
            }
        }

        public void DeleteObject(object entity)
        {
            lock (_sync)
            {
                if (entity == null || !_tracked.TryGetValue(entity, out var d))
                    throw new InvalidOperationException("The context is not currently tracking the entity.");
                if (d.State == EntityStates.Added)
                {
                    Forget(d);
                    return;
                }
                if (d.State == EntityStates.Unchanged) _changeOrder.Add(d);
                d.State = EntityStates.Deleted;
            }
        }

        public bool Detach(object entity)
        {
            lock (_sync)
            {
                if (entity == null || !_tracked.TryGetValue(entity, out var d)) return false;
                Forget(d);
                return true;
            }
        }

        public EntityDescriptor GetEntityDescriptor(object entity)
        {
            lock (_sync) return entity != null && _tracked.TryGetValue(entity, out var d) ? d : null;
        }

        /// <summary>
        /// Links source to target through the navigation property: the source's foreign key (the
        /// property named like the target's key) takes the target's key, which the service stores;
        /// it is taken again when the source is sent, after a target added before it was stored.
        /// </summary>
        public void SetLink(object source, string sourceProperty, object target)
        {
            lock (_sync)
            {
                if (source == null || !_tracked.TryGetValue(source, out var d))
                    throw new InvalidOperationException("The context is not currently tracking the entity.");
                var nav = source.GetType().GetProperty(sourceProperty);
                if (nav == null)
                    throw new InvalidOperationException($"The type '{source.GetType().Name}' has no property '{sourceProperty}'.");
                // In this stub the navigation property itself is assigned and a foreign key is
                // written into the source. The library leaves the source object's properties alone
                // and instead records a link descriptor, which is saved as a request of its own.
                if (target != null && nav.CanWrite && nav.PropertyType.IsInstanceOfType(target)) nav.SetValue(source, target);

                var targetType = target?.GetType() ?? nav.PropertyType;
                var fkName = KeyNames(targetType).FirstOrDefault();
                var fk = fkName == null ? null : source.GetType().GetProperty(fkName);
                if (fk == null || fk == KeyProperties(source.GetType()).FirstOrDefault())
                    fk = source.GetType().GetProperty("n" + sourceProperty + "UID");
                if (fk != null && fk.CanWrite)
                {
                    Action apply = () =>
                    {
                        object keyValue = target == null ? null : targetType.GetProperty(fkName).GetValue(target);
                        if (keyValue != null || !fk.PropertyType.IsValueType || Nullable.GetUnderlyingType(fk.PropertyType) != null)
                            fk.SetValue(source, keyValue);
                    };
                    apply();
                    _links.Add((source, apply));
                }
                // In this stub linking marks the source entity Modified, so SaveChanges sends the
                // whole source with its new foreign key. In the library, the entity's state stays
                // as it was and only the link descriptor is pending.
                if (d.State == EntityStates.Unchanged)
                {
                    d.State = EntityStates.Modified;
                    _changeOrder.Add(d);
                }
            }
        }

        public DataServiceResponse SaveChanges() => SaveChanges(SaveChangesDefaultOptions);

        /// <summary>
        /// Of the options, only ContinueOnError changes how this stub saves. Batch only flags the
        /// returned response, and other flags such as ReplaceOnUpdate have no effect, whereas the
        /// library sends a single $batch request for Batch.
        /// </summary>
        public DataServiceResponse SaveChanges(SaveChangesOptions options)
        {
            List<EntityDescriptor> pending;
            lock (_sync)
            {
                pending = _changeOrder.Where(d => d.State != EntityStates.Unchanged && d.State != EntityStates.Detached).Distinct().ToList();
                _changeOrder.Clear();
            }

            var responses = new List<OperationResponse>();
            Exception firstError = null;
            foreach (var d in pending)
            {
                try
                {
                    responses.Add(SaveOne(d));
                }
                catch (DataServiceClientException ex)
                {
                    var failed = new ChangeOperationResponse(null, ex.StatusCode, d) { Error = ex };
                    responses.Add(failed);
                    lock (_sync) _changeOrder.Add(d);
                    if (firstError == null) firstError = ex;
                    if ((options & SaveChangesOptions.ContinueOnError) == 0)
                    {
                        lock (_sync) _changeOrder.AddRange(pending.SkipWhile(p => p != d).Skip(1));
                        break;
                    }
                }
            }

            var response = new DataServiceResponse(responses, (options & SaveChangesOptions.Batch) != 0);
            if (firstError != null)
                throw new DataServiceRequestException("An error occurred while processing this request.", firstError, response);
            return response;
        }

        public IAsyncResult BeginSaveChanges(AsyncCallback callback, object state) =>
            AsyncHelper.Begin(() => SaveChanges(), callback, state);

        public IAsyncResult BeginSaveChanges(SaveChangesOptions options, AsyncCallback callback, object state) =>
            AsyncHelper.Begin(() => SaveChanges(options), callback, state);

        public DataServiceResponse EndSaveChanges(IAsyncResult asyncResult) => AsyncHelper.End<DataServiceResponse>(asyncResult);

        private OperationResponse SaveOne(EntityDescriptor d)
        {
            var entity = d.Entity;
            lock (_sync)
            {
                if (d.State != EntityStates.Deleted)
                    foreach (var link in _links.Where(l => ReferenceEquals(l.Source, entity)))
                        link.Apply();
                _links.RemoveAll(l => ReferenceEquals(l.Source, entity));
            }
            if (d.State == EntityStates.Added || d.State == EntityStates.Modified)
                WritingEntity?.Invoke(this, new ReadingWritingEntityEventArgs(entity, BaseUri));
            switch (d.State)
            {
                case EntityStates.Added:
                {
                    var (status, text) = Send("POST", BuildUri(d.EntitySetName, null, null), ToJson(entity).ToString(Formatting.None), d, false);
                    // The service answers an insert with the entity as stored (keys it made included).
                    if (AddAndUpdateResponsePreference != DataServiceResponsePreference.NoContent && !string.IsNullOrWhiteSpace(text))
                        Populate(entity, (JObject)JToken.Parse(text));
                    lock (_sync)
                    {
                        d.State = EntityStates.Unchanged;
                        d.EditLink = EditLink(d.EntitySetName, entity);
                        _identities[IdentityKey(d.EntitySetName, entity)] = entity;
                    }
                    return new ChangeOperationResponse(null, status, d);
                }
                case EntityStates.Modified:
                {
                    // In this stub a modified entity is always sent as PUT with every
                    // non-navigation property. The library by default sends a merge-style update
                    // and uses PUT only when ReplaceOnUpdate is given.
                    var (status, text) = Send("PUT", EditLink(d.EntitySetName, entity), ToJson(entity).ToString(Formatting.None), d, false);
                    if (AddAndUpdateResponsePreference == DataServiceResponsePreference.IncludeContent && !string.IsNullOrWhiteSpace(text))
                        Populate(entity, (JObject)JToken.Parse(text));
                    lock (_sync) d.State = EntityStates.Unchanged;
                    return new ChangeOperationResponse(null, status, d);
                }
                case EntityStates.Deleted:
                {
                    var (status, _) = Send("DELETE", EditLink(d.EntitySetName, entity), null, d, false);
                    lock (_sync) Forget(d);
                    return new ChangeOperationResponse(null, status, d);
                }
                default:
                    return new ChangeOperationResponse(null, 204, d);
            }
        }

        private void Forget(EntityDescriptor d)
        {
            _tracked.Remove(d.Entity);
            _changeOrder.RemoveAll(x => x == d);
            _links.RemoveAll(l => ReferenceEquals(l.Source, d.Entity));
            var key = IdentityKey(d.EntitySetName, d.Entity);
            if (_identities.TryGetValue(key, out var e) && ReferenceEquals(e, d.Entity)) _identities.Remove(key);
            d.State = EntityStates.Detached;
        }

        #endregion

        #region Transport

        /// <summary>Sends one request; an error answer throws <see cref="DataServiceClientException"/> with the body as message.</summary>
        private (int, string) Send(string method, Uri uri, string jsonBody, Descriptor descriptor, bool isQuery)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Accept = "application/json";
            if (Credentials != null) request.Credentials = Credentials;
            if (Timeout > 0) request.Timeout = Timeout * 1000;
            if (jsonBody != null) request.ContentType = "application/json; charset=utf-8";
            SendingRequest2?.Invoke(this, new SendingRequest2EventArgs(new HttpWebRequestMessage(request), descriptor, false));
            if (jsonBody != null)
            {
                var bytes = Encoding.UTF8.GetBytes(jsonBody);
                request.ContentLength = bytes.Length;
                using (var s = request.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
            }
            else if (method != "GET" && method != "DELETE")
            {
                request.ContentLength = 0;
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse errorResponse)
            {
                string errorBody;
                using (errorResponse)
                using (var reader = new StreamReader(errorResponse.GetResponseStream(), Encoding.UTF8))
                    errorBody = reader.ReadToEnd();
                int code = (int)errorResponse.StatusCode;
                if (code == 404 && isQuery && IgnoreResourceNotFoundException)
                    return (404, null);
                var clientException = new DataServiceClientException(errorBody, code);
                if (isQuery)
                    throw new DataServiceQueryException("An error occurred while processing this request.", clientException, null);
                throw clientException;
            }

            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return ((int)response.StatusCode, reader.ReadToEnd());
        }

        #endregion

        #region Materializing and serializing

        private List<T> Materialize<T>(string text, string setName, out Uri nextLink)
        {
            nextLink = null;
            var result = new List<T>();
            if (string.IsNullOrWhiteSpace(text)) return result;
            JToken root;
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                root = JToken.ReadFrom(reader);
            JToken value = root;
            if (root is JObject o && o.TryGetValue("value", out var v))
            {
                value = v;
                if (o.TryGetValue("odata.nextLink", out var next) && next.Type == JTokenType.String)
                    nextLink = new Uri(BaseUri, (string)next);
            }

            bool wantsCollection = typeof(T) != typeof(string) && typeof(IEnumerable).IsAssignableFrom(typeof(T)) && !typeof(T).IsArray
                                   || typeof(T) == typeof(byte[]) && false;
            if (value is JArray array && !wantsCollection)
            {
                foreach (var item in array) result.Add((T)ConvertToken(item, typeof(T), setName));
            }
            else if (value.Type != JTokenType.Null)
            {
                result.Add((T)ConvertToken(value, typeof(T), setName));
            }
            return result;
        }

        private object ConvertToken(JToken token, Type type, string setName)
        {
            if (token.Type == JTokenType.Null) return null;
            if (token is JObject jo && IsEntityType(type)) return MaterializeEntity(jo, type, setName);
            return token.ToObject(type, Serializer);
        }

        private object MaterializeEntity(JObject jo, Type type, string setName)
        {
            // Entities read from a function ("Entity/Function") belong to the set of their type.
            if (setName == null || setName.Contains("/") || SetNameOf(type) != null && !IsSetName(setName))
                setName = SetNameOf(type);
            if (_unmerged != null)
            {
                var read = Activator.CreateInstance(type);
                Populate(read, jo);
                _unmerged[read] = () => MaterializeEntity(jo, type, setName);
                return read;
            }
            if (MergeOption == MergeOption.NoTracking || setName == null)
            {
                var fresh = Activator.CreateInstance(type);
                Populate(fresh, jo);
                ReadingEntity?.Invoke(this, new ReadingWritingEntityEventArgs(fresh, BaseUri));
                return fresh;
            }

            string identity = IdentityKey(setName, jo, type);
            lock (_sync)
            {
                if (_identities.TryGetValue(identity, out var existing) && _tracked.TryGetValue(existing, out var d))
                {
                    bool overwrite = MergeOption == MergeOption.OverwriteChanges
                                     || MergeOption == MergeOption.PreserveChanges && d.State == EntityStates.Unchanged;
                    if (overwrite)
                    {
                        Populate(existing, jo);
                        if (MergeOption == MergeOption.OverwriteChanges && d.State == EntityStates.Modified)
                        {
                            d.State = EntityStates.Unchanged;
                            _changeOrder.Remove(d);
                        }
                    }
                    else
                    {
                        PopulateNavigation(existing, jo);
                    }
                    ReadingEntity?.Invoke(this, new ReadingWritingEntityEventArgs(existing, BaseUri));
                    return existing;
                }
            }

            var entity = Activator.CreateInstance(type);
            Populate(entity, jo);
            lock (_sync)
            {
                var descriptor = new EntityDescriptor(entity, setName) { State = EntityStates.Unchanged };
                descriptor.EditLink = EditLink(setName, entity);
                _tracked[entity] = descriptor;
                _identities[identity] = entity;
            }
            ReadingEntity?.Invoke(this, new ReadingWritingEntityEventArgs(entity, BaseUri));
            return entity;
        }

        private void Populate(object entity, JObject jo)
        {
            foreach (var prop in jo.Properties())
            {
                var p = entity.GetType().GetProperty(prop.Name, BindingFlags.Public | BindingFlags.Instance);
                if (p == null || !p.CanWrite) continue;
                if (IsNavigationProperty(p))
                {
                    SetNavigation(entity, p, prop.Value);
                    continue;
                }
                p.SetValue(entity, prop.Value.Type == JTokenType.Null ? null : prop.Value.ToObject(p.PropertyType, Serializer));
            }
        }

        private void PopulateNavigation(object entity, JObject jo)
        {
            foreach (var prop in jo.Properties())
            {
                var p = entity.GetType().GetProperty(prop.Name, BindingFlags.Public | BindingFlags.Instance);
                if (p != null && p.CanWrite && IsNavigationProperty(p)) SetNavigation(entity, p, prop.Value);
            }
        }

        private void SetNavigation(object entity, PropertyInfo p, JToken value)
        {
            if (value.Type == JTokenType.Null)
            {
                if (IsEntityType(p.PropertyType)) p.SetValue(entity, null);
                return;
            }
            if (IsEntityType(p.PropertyType))
            {
                p.SetValue(entity, ConvertToken(value, p.PropertyType, null));
                return;
            }
            var elementType = EntityElementType(p.PropertyType);
            var collection = p.GetValue(entity) as IList;
            if (collection == null)
            {
                var listType = p.PropertyType.IsInterface ? typeof(List<>).MakeGenericType(elementType) : p.PropertyType;
                collection = (IList)Activator.CreateInstance(listType);
                p.SetValue(entity, collection);
            }
            collection.Clear();
            foreach (var item in (JArray)value) collection.Add(ConvertToken(item, elementType, null));
        }

        /// <summary>The entity's own (non-navigation) properties as JSON.</summary>
        internal static JObject ToJson(object value)
        {
            if (value is JObject j) return j;
            var jo = new JObject();
            foreach (var p in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanRead || p.GetIndexParameters().Length > 0 || IsNavigationProperty(p)) continue;
                var v = p.GetValue(value);
                jo[p.Name] = v == null ? JValue.CreateNull() : JToken.FromObject(v, Serializer);
            }
            return jo;
        }

        #endregion

        #region Model helpers

        internal static bool IsEntityType(Type type) =>
            type != null && type.GetCustomAttributes(typeof(DataServiceKeyAttribute), true).Length > 0;

        internal static Type EntityElementType(Type type)
        {
            if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type)) return null;
            var element = DataServiceQueryProvider.GetElementType(type);
            return IsEntityType(element) ? element : null;
        }

        internal static bool IsNavigationProperty(PropertyInfo p) =>
            IsEntityType(p.PropertyType) || EntityElementType(p.PropertyType) != null;

        internal static IEnumerable<string> KeyNames(Type type) =>
            type.GetCustomAttributes(typeof(DataServiceKeyAttribute), true).Cast<DataServiceKeyAttribute>().SelectMany(a => a.KeyNames);

        private static IEnumerable<PropertyInfo> KeyProperties(Type type) => KeyNames(type).Select(type.GetProperty).Where(p => p != null);

        private string SetNameOf(Type type)
        {
            lock (_sync)
            {
                if (_setNames == null)
                {
                    _setNames = new Dictionary<Type, string>();
                    foreach (var p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (!p.PropertyType.IsGenericType || p.PropertyType.GetGenericTypeDefinition() != typeof(DataServiceQuery<>)) continue;
                        var element = p.PropertyType.GetGenericArguments()[0];
                        if (!_setNames.ContainsKey(element)) _setNames[element] = p.Name;
                    }
                }
                return _setNames.TryGetValue(type, out var name) ? name : null;
            }
        }

        private bool IsSetName(string name)
        {
            SetNameOf(typeof(object));
            lock (_sync) return _setNames.ContainsValue(name);
        }

        internal static string KeyLiteral(Type type, Func<string, object> valueOf)
        {
            var names = KeyNames(type).ToList();
            if (names.Count == 1) return FormatLiteral(valueOf(names[0]));
            return string.Join(",", names.Select(n => n + "=" + FormatLiteral(valueOf(n))));
        }

        private Uri EditLink(string setName, object entity) =>
            BuildUri(setName + "(" + KeyLiteral(entity.GetType(), n => entity.GetType().GetProperty(n)?.GetValue(entity)) + ")", null, null);

        private static string IdentityKey(string setName, object entity) =>
            setName + "(" + KeyLiteral(entity.GetType(), n => entity.GetType().GetProperty(n)?.GetValue(entity)) + ")";

        private static string IdentityKey(string setName, JObject jo, Type type) =>
            setName + "(" + KeyLiteral(type, n =>
            {
                var p = type.GetProperty(n);
                var t = jo[n];
                return t == null || t.Type == JTokenType.Null || p == null ? null : t.ToObject(p.PropertyType, Serializer);
            }) + ")";

        /// <summary>An OData URI literal: 'text', guid'...', datetime'...', true, 12.5 ...</summary>
        internal static string FormatLiteral(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case Guid g: return "guid'" + g.ToString("D") + "'";
                case DateTime dt: return "datetime'" + dt.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "'";
                case DateTimeOffset dto: return "datetimeoffset'" + dto.ToString("o", CultureInfo.InvariantCulture) + "'";
                case bool b: return b ? "true" : "false";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        internal static string FormatOptionValue(object value)
        {
            switch (value)
            {
                case string s: return s;
                case bool b: return b ? "true" : "false";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        internal sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }

        #endregion
    }
}
