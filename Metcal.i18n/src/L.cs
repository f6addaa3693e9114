using System.Collections.Generic;
using System.Linq;

namespace Metcal.i18n
{
    /// <summary>
    /// The runtime's translation lookup. It shares the language and the translation files of
    /// Zaltevik.i18n.L, so the language the program sets there (InitLang) applies here too.
    /// </summary>
    public class L
    {
        private static readonly L _instance = new L();

        public static L Instance => _instance;

        private static Zaltevik.i18n.L Shared => Zaltevik.i18n.L.Instance;

        public string CurrentLocale => Shared.CurrentLocale;

        public void InitLang(string locale, bool showLanguageTags) => Shared.InitLang(locale, showLanguageTags);

        public string __(string key) => Shared.__(key);

        /// <summary>The text with its {0}.. placeholders filled; a text without them gets the values appended.</summary>
        public string __(string key, params object[] args) => __(key) is string text && text.Contains("{0}") ? string.Format(text, args) : string.Join(" ", new object[] { __(key) }.Concat(args));

        public string this[string key] => Shared.__(key);

        public string EN__(string key) => Shared.EN__(key);

        public string GetKey(string text) => Shared.GetKey(text);

        public Dictionary<string, string> GetLanguages() => Shared.GetLanguages();
    }
}
