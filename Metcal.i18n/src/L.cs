using System.Collections.Generic;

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

        public string this[string key] => Shared.__(key);

        public string EN__(string key) => Shared.EN__(key);

        public string GetKey(string text) => Shared.GetKey(text);

        public Dictionary<string, string> GetLanguages() => Shared.GetLanguages();
    }
}
