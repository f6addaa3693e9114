// Stand-in for the DrateNix.svc OData service (the DrateNix database): its entity sets and the
// "Entity/Function" calls that RaldeNor.Extensions makes, on loopback, over data it keeps in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;
using ODataStandIn;
using RaldeNor;

namespace DrateNixService
{
    /// <summary>
    /// Serves DrateNix.svc at {baseUrl}DrateNix.svc. Besides the entity sets it answers, for each
    /// entity E (set E + "s"), the functions E/List (rows whose fields equal all parameters),
    /// E/Get (the first such row), E/Count, E/Add (adds the "Entity" parameter, or the parameters
    /// as fields) and E/Delete (removes the matching rows, answers their count). GET calls take
    /// their parameters from the query string (OData literals), POST calls from the JSON body.
    /// </summary>
    public class DrateNixServer : StandInServer
    {
        public DrateNixServer(string baseUrl) : base(baseUrl, "DrateNix.svc", new EntityStore(typeof(dratenixEntities)))
        {
        }

        protected override bool ServiceOperation(string name, string method, NameValueCollection query, JObject parameters, out object result)
        {
            result = null;
            var parts = name.Split('/');
            if (parts.Length != 2 || !Store.HasSet(parts[0] + "s"))
                return false;
            string set = parts[0] + "s";

            JObject fields;
            if (method == "GET")
            {
                fields = new JObject();
                foreach (string key in query.AllKeys.Where(k => k != null && !k.StartsWith("$")))
                    fields[key] = JToken.FromObject(ParseLiteral(query[key]) ?? (object)JValue.CreateNull());
            }
            else
            {
                fields = parameters["Entity"] as JObject ?? parameters;
            }

            switch (parts[1])
            {
                case "List":
                    result = Matching(set, fields).ToList();
                    return true;
                case "Get":
                    result = Matching(set, fields).FirstOrDefault();
                    return true;
                case "Count":
                    result = Matching(set, fields).Count();
                    return true;
                case "Add":
                    if (!Store.Insert(set, fields))
                        throw new StandInException("Duplicate", "An entity with the key " + Store.KeyOf(set, fields) + " exists already.");
                    return true;
                case "Delete":
                    var rows = Matching(set, fields).ToList();
                    foreach (var row in rows) Store.Delete(set, Store.KeyOf(set, row));
                    result = rows.Count;
                    return true;
                default:
                    return false;
            }
        }

        private IEnumerable<JObject> Matching(string set, JObject fields) =>
            Store.Rows(set).Where(row => fields.Properties().All(f => SameValue(row[f.Name], f.Value)));

        private static bool SameValue(JToken stored, JToken wanted)
        {
            string a = stored == null || stored.Type == JTokenType.Null ? null : stored.ToString();
            string b = wanted == null || wanted.Type == JTokenType.Null ? null : wanted.ToString();
            if (Guid.TryParse(a, out var ga) && Guid.TryParse(b, out var gb)) return ga == gb;
            return string.Equals(a, b, StringComparison.Ordinal);
        }
    }
}
