// Stand-in for the database behind a data service (MetConnect.svc, DrateNix.svc): the entity sets
// of a data service context class, kept in memory as JSON rows keyed by their OData key literal.
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ODataStandIn
{
    public sealed class EntityStore
    {
        public static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            DateParseHandling = DateParseHandling.None
        });

        private readonly object _sync = new object();
        private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Dictionary<string, JObject>> _rows = new Dictionary<string, Dictionary<string, JObject>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Takes the entity sets from the DataServiceQuery&lt;T&gt; properties of the context type.</summary>
        public EntityStore(Type contextType)
        {
            foreach (var p in contextType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.PropertyType.IsGenericType || p.PropertyType.GetGenericTypeDefinition() != typeof(DataServiceQuery<>)) continue;
                _types[p.Name] = p.PropertyType.GetGenericArguments()[0];
                _rows[p.Name] = new Dictionary<string, JObject>();
            }
        }

        public IEnumerable<string> SetNames => _types.Keys;
        public bool HasSet(string set) => _types.ContainsKey(set);
        public Type TypeOf(string set) => _types[set];

        public string SetOf(Type type) => _types.FirstOrDefault(t => t.Value == type).Key;

        public static IList<string> KeyNames(Type type) =>
            type.GetCustomAttributes(typeof(DataServiceKeyAttribute), true).Cast<DataServiceKeyAttribute>().SelectMany(a => a.KeyNames).ToList();

        /// <summary>The key literal of a row, as a client puts it in the entity's URI.</summary>
        public string KeyOf(string set, JObject row)
        {
            var type = _types[set];
            var names = KeyNames(type);
            string Literal(string n) => FormatLiteral(row[n] == null || row[n].Type == JTokenType.Null ? null : row[n].ToObject(type.GetProperty(n).PropertyType, Serializer));
            return names.Count == 1 ? Literal(names[0]) : string.Join(",", names.Select(n => n + "=" + Literal(n)));
        }

        public List<JObject> Rows(string set)
        {
            lock (_sync) return _rows[set].Values.Select(r => (JObject)r.DeepClone()).ToList();
        }

        /// <summary>The rows of a set as the typed entities of the model (navigation properties left empty).</summary>
        public List<T> Query<T>(string set) => Rows(set).Select(r => r.ToObject<T>(Serializer)).ToList();

        public JObject Find(string set, string key)
        {
            lock (_sync) return _rows[set].TryGetValue(key, out var row) ? (JObject)row.DeepClone() : null;
        }

        /// <summary>Adds a row; false if a row with its key is there already.</summary>
        public bool Insert(string set, JObject row)
        {
            // As the services do, an empty Guid key gets a new value on insert (the client reads it back).
            var keys = KeyNames(_types[set]);
            if (keys.Count == 1 && (_types[set].GetProperty(keys[0])?.PropertyType == typeof(Guid))
                && (row[keys[0]] == null || Guid.TryParse((string)row[keys[0]], out var k) && k == Guid.Empty))
                row[keys[0]] = Guid.NewGuid().ToString("D");
            row = OwnProperties(set, row);
            var key = KeyOf(set, row);
            lock (_sync)
            {
                if (_rows[set].ContainsKey(key)) return false;
                _rows[set][key] = row;
                return true;
            }
        }

        /// <summary>Adds an entity object of the model (for test data and seeding).</summary>
        public void Add(string set, object entity) => Insert(set, JObject.FromObject(entity, Serializer));

        /// <summary>Merges the given properties into the row; null if there is no such row.</summary>
        public JObject Merge(string set, string key, JObject changes)
        {
            changes = OwnProperties(set, changes);
            lock (_sync)
            {
                if (!_rows[set].TryGetValue(key, out var row)) return null;
                foreach (var p in changes.Properties()) row[p.Name] = p.Value.DeepClone();
                var newKey = KeyOf(set, row);
                if (newKey != key)
                {
                    _rows[set].Remove(key);
                    _rows[set][newKey] = row;
                }
                return (JObject)row.DeepClone();
            }
        }

        public bool Delete(string set, string key)
        {
            lock (_sync) return _rows[set].Remove(key);
        }

        /// <summary>The row with the navigation properties named in $expand filled from the other sets.</summary>
        public JObject Expand(string set, JObject row, IEnumerable<string> expands)
        {
            var type = _types[set];
            foreach (var name in expands)
            {
                var nav = type.GetProperty(name);
                if (nav == null) continue;
                var targetType = nav.PropertyType;
                bool many = targetType != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(targetType);
                if (many) targetType = targetType.GetGenericArguments().FirstOrDefault() ?? targetType.GetElementType();
                var targetSet = targetType == null ? null : SetOf(targetType);
                if (targetSet == null) continue;
                if (!many)
                {
                    // The row's foreign key is named like the key of the target.
                    var fk = KeyNames(targetType).FirstOrDefault();
                    var fkValue = fk == null ? null : row[fk];
                    row[name] = fkValue == null || fkValue.Type == JTokenType.Null
                        ? JValue.CreateNull()
                        : (JToken)Rows(targetSet).FirstOrDefault(r => SameKey(r[fk], fkValue)) ?? JValue.CreateNull();
                }
                else
                {
                    var ownKey = KeyNames(type).FirstOrDefault();
                    var ownValue = row[ownKey];
                    row[name] = new JArray(Rows(targetSet).Where(r => SameKey(r[ownKey], ownValue)));
                }
            }
            return row;
        }

        private static bool SameKey(JToken a, JToken b) =>
            a != null && b != null && a.Type != JTokenType.Null && string.Equals(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);

        /// <summary>Keeps the properties that are not navigation properties of the set's type.</summary>
        private JObject OwnProperties(string set, JObject row)
        {
            var type = _types[set];
            var copy = new JObject();
            foreach (var p in row.Properties())
            {
                var prop = type.GetProperty(p.Name);
                if (prop != null && IsNavigation(prop.PropertyType)) continue;
                var value = p.Value;
                if ((value.Type == JTokenType.String || value.Type == JTokenType.Guid) && prop != null && (prop.PropertyType == typeof(Guid) || prop.PropertyType == typeof(Guid?))
                    && Guid.TryParse(value.ToString(), out var g))
                    value = new JValue(g.ToString("D"));
                copy[p.Name] = value.DeepClone();
            }
            return copy;
        }

        private static bool IsNavigation(Type t)
        {
            if (KeyNames(t).Count > 0) return true;
            if (t == typeof(string) || t == typeof(byte[]) || !typeof(System.Collections.IEnumerable).IsAssignableFrom(t)) return false;
            var element = t.IsGenericType ? t.GetGenericArguments()[0] : t.GetElementType();
            return element != null && KeyNames(element).Count > 0;
        }

        public static string FormatLiteral(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case Guid g: return "guid'" + g.ToString("D") + "'";
                case DateTime dt: return "datetime'" + dt.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "'";
                case bool b: return b ? "true" : "false";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }
    }
}
