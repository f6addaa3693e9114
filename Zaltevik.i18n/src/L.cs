using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Zaltevik.i18n
{
    /// <summary>
    /// Translation lookup. Strings come from plain files "i18n/&lt;LANG&gt;.txt" beside the assembly,
    /// one "KEY=Text" per line ('#' starts a comment, "\n" in a text is a line break, the key
    /// LANGUAGE_NAME names the language). A key missing in the current language falls back to
    /// English, and a key missing there too is returned as it is.
    /// </summary>
    public class L
    {
        public const string DefaultLocale = "EN";
        private const string LanguageNameKey = "LANGUAGE_NAME";

        private static readonly Lazy<L> _instance = new Lazy<L>(() => new L());

        private readonly object _sync = new object();
        private readonly Dictionary<string, Dictionary<string, string>> _tables =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public static L Instance => _instance.Value;

        /// <summary>Folder that holds the translation files; found beside the assembly unless set.</summary>
        public static string TranslationDirectory { get; set; }

        /// <summary>Language chosen by InitLang; null until then.</summary>
        public string CurrentLocale { get; private set; }

        /// <summary>When set, each translated text is prefixed with its key, e.g. "[OK] OK".</summary>
        public bool ShowLanguageTags { get; private set; }

        /// <summary>Chooses the language (e.g. "EN", "DE") and whether texts show their keys.</summary>
        public void InitLang(string locale, bool showLanguageTags)
        {
            lock (_sync)
            {
                CurrentLocale = string.IsNullOrWhiteSpace(locale) ? DefaultLocale : locale.Trim().ToUpperInvariant();
                ShowLanguageTags = showLanguageTags;
                GetTable(CurrentLocale);
            }
        }

        /// <summary>The text for the key in the current language.</summary>
        public string __(string key)
        {
            if (string.IsNullOrEmpty(key)) return key;
            var text = Lookup(CurrentLocale ?? DefaultLocale, key) ?? Lookup(DefaultLocale, key);
            if (text == null) return key;
            return ShowLanguageTags ? "[" + key + "] " + text : text;
        }

        public string this[string key] => __(key);

        /// <summary>The English text for the key, whatever the current language.</summary>
        public string EN__(string key)
        {
            if (string.IsNullOrEmpty(key)) return key;
            return Lookup(DefaultLocale, key) ?? key;
        }

        /// <summary>The key whose text (current language, then English) is the given text; the text itself when none.</summary>
        public string GetKey(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            foreach (var locale in new[] { CurrentLocale ?? DefaultLocale, DefaultLocale }.Distinct())
            {
                var table = GetTable(locale);
                var pair = table.FirstOrDefault(p => p.Key != LanguageNameKey && string.Equals(p.Value, text, StringComparison.OrdinalIgnoreCase));
                if (pair.Key != null) return pair.Key;
            }
            return text;
        }

        /// <summary>The languages that have a translation file: code -> language name.</summary>
        public Dictionary<string, string> GetLanguages()
        {
            var languages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var dir = FindDirectory();
            if (dir == null) return languages;
            foreach (var file in Directory.GetFiles(dir, "*.txt").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                var code = Path.GetFileNameWithoutExtension(file).ToUpperInvariant();
                GetTable(code).TryGetValue(LanguageNameKey, out var name);
                languages[code] = name ?? code;
            }
            return languages;
        }

        private string Lookup(string locale, string key)
        {
            return GetTable(locale).TryGetValue(key, out var text) ? text : null;
        }

        private Dictionary<string, string> GetTable(string locale)
        {
            lock (_sync)
            {
                if (!_tables.TryGetValue(locale, out var table))
                {
                    table = Load(locale);
                    _tables[locale] = table;
                }
                return table;
            }
        }

        private static Dictionary<string, string> Load(string locale)
        {
            var table = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var dir = FindDirectory();
            var path = dir == null ? null : Path.Combine(dir, locale + ".txt");
            if (path == null || !File.Exists(path)) return table;

            foreach (var raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                var split = line.IndexOf('=');
                if (split <= 0) continue;
                table[line.Substring(0, split).Trim()] = line.Substring(split + 1).Replace("\\n", "\n");
            }
            return table;
        }

        private static string FindDirectory()
        {
            if (!string.IsNullOrEmpty(TranslationDirectory)) return TranslationDirectory;
            var candidates = new List<string>();
            var assembly = typeof(L).Assembly;
            try { candidates.Add(Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath)); } catch (Exception) { }
            candidates.Add(Path.GetDirectoryName(assembly.Location));
            candidates.Add(AppDomain.CurrentDomain.BaseDirectory);
            return candidates.Where(c => !string.IsNullOrEmpty(c))
                .Select(c => Path.Combine(c, "i18n"))
                .FirstOrDefault(Directory.Exists);
        }
    }
}
