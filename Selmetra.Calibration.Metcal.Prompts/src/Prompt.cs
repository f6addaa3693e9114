/*
 * Groups a list of mixed IField objects into a pre- or post-prompt and moves it to and from JSON,
 * recording each field's concrete class in a $type entry. Deserialize renames type names under
 * Metcal.Prompts into this namespace and rejects any $type that is not a type of this namespace in
 * this assembly. Only after that check does it rebuild the object. GetVariableValues and
 * ReadPromptData build on Deserialize to pull field values out of stored JSON. Failures come back
 * as false or null instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.IO;
using System.ComponentModel;

namespace Selmetra.Calibration.Metcal.Prompts
{
    /// <summary>
    /// Serialized by member name; the Description text is not written to JSON.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PromptType
    {
        [Description("Pre-Prompt")]
        PrePrompt,
        [Description("Post-Prompt")]
        PostPrompt
    }

    public class Prompt
    {
        public List<IField> Fields { get; set; } = new List<IField>();

        public Prompt()
        {
        }

        public PromptType PromptType { get; set; }
        
        public string PromptFileSpec { get; set; }  // Resurrect after loading a prompt; helps us know where to save it back to.

        public string ToJson()
        {
            // Auto writes $type wherever the runtime type differs from the declared one, so each
            // IField in Fields records its concrete class and can be rebuilt.
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            return JsonConvert.SerializeObject(this, typeof(Prompt), settings);
        }

        public bool Validate()
        {
            // Every field needs a non-blank Label, and a mandatory field must also report
            // HasValue. An empty Fields list passes.
            var good = this.Fields.All(x => !string.IsNullOrWhiteSpace(x.Label) && (!x.IsMandatory || (x.IsMandatory && x.HasValue()) ));
            return good;
        }

        public bool Serialize()
        {
            try
            {
                // PromptFileSpec is public, so it is written into the JSON too. A null path or any
                // IO error returns false.
                System.IO.File.WriteAllText(PromptFileSpec, this.ToJson());
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static Prompt Deserialize(string prompt)
        {
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            try
            {
                // Renames quoted type names that start with Metcal.Prompts, and assembly names
                // that follow a space and end in a quote, to Selmetra.Calibration.Metcal.Prompts.
                // A null input throws here and ends as null.
                var json = prompt.ToString().Replace(@"""Metcal.Prompts", @"""Selmetra.Calibration.Metcal.Prompts").Replace(@" Metcal.Prompts""", @" Selmetra.Calibration.Metcal.Prompts""");
                // Runs before deserializing, so no $type outside this namespace is instantiated.
                if (!HasOnlyPromptTypes(json))
                    return null;
                var retval = JsonConvert.DeserializeObject<Prompt>(json
                                                                                    , settings);
                return retval;
            }
            catch
            {
                return null;
            }
        }

        private static bool HasOnlyPromptTypes(string json)
        {
            // Malformed JSON throws here, and Deserialize turns that into null. A root that is not
            // an object or array holds no $type entries, so it passes this check.
            var root = JToken.Parse(json) as JContainer;
            if (root == null)
                return true;
            var prefix = typeof(Prompt).Namespace + ".";
            // Checks every $type property at any depth, not only those on Fields.
            foreach (var property in root.DescendantsAndSelf().OfType<JProperty>().Where(p => p.Name == "$type"))
            {
                var typeName = property.Value.Type == JTokenType.String ? (string)property.Value : null;
                // A non-string value, or any '[' as used in generic or array type names, rejects
                // the whole document.
                if (typeName == null || typeName.IndexOf('[') >= 0)
                    return false;
                var comma = typeName.IndexOf(',');
                // Keeps the part before the assembly name.
                // "Selmetra.Calibration.Metcal.Prompts.TextField,
                // Selmetra.Calibration.Metcal.Prompts" gives the TextField name, which passes;
                // "System.String, mscorlib" fails the prefix test.
                var name = (comma >= 0 ? typeName.Substring(0, comma) : typeName).Trim();
                // The name must both start with this namespace, compared case-sensitively, and
                // resolve to a type in this assembly.
                if (!name.StartsWith(prefix, StringComparison.Ordinal) || typeof(Prompt).Assembly.GetType(name) == null)
                    return false;
            }
            return true;
        }

        public static Dictionary<string, string> GetVariableValues(string promptJSON)
        {
            var retval = new Dictionary<string, string>();
            try
            {
                // Null or empty input returns an empty dictionary. JSON that Deserialize rejects
                // makes the Fields access throw, so the method returns null.
                if (!string.IsNullOrEmpty(promptJSON))
                {
                    string val = string.Empty;
                    foreach (var field in Prompt.Deserialize(promptJSON).Fields)
                    {
                        // Fields without a Variable are skipped.
                        if (!string.IsNullOrEmpty(field.Variable))
                        {
                            val = field.GetValueAsString();
                            // Null values are skipped. A repeated Variable makes Add throw, so the
                            // whole result becomes null.
                            if (val != null)
                                retval.Add(field.Variable, val);
                        }
                    }
                }
            }
            catch
            {
                return null;
            }
            return retval;
        }

        public static List<KeyValuePair<string, string>> ReadPromptData(string promptJSON)
        {
            var retval = new List<KeyValuePair<string, string>>();
            try
            {
                // Unlike GetVariableValues, this lists every field by Label, null values included,
                // and keeps repeated labels as separate pairs.
                if (!string.IsNullOrEmpty(promptJSON))
                {
                    string val = string.Empty;
                    // JSON that Deserialize rejects throws here and the method returns null.
                    foreach (var field in Prompt.Deserialize(promptJSON).Fields)
                    {
                        val = field.GetValueAsString();
                        retval.Add(new KeyValuePair<string, string>(field.Label, val));
                    }
                }
            }
            catch
            {
                return null;
            }
            return retval;
        }

    }
}
