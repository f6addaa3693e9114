using System.Text;

namespace Metcal.Storage
{
    public static class EncodingHelper
    {
        /// <summary>
        /// The text as it is stored on a server: round-tripped through UTF-8, so characters UTF-8 can't carry
        /// (unpaired surrogates) become U+FFFD. Null stays null.
        /// </summary>
        public static string ToUtf8Enc(this string text) => text == null ? null : Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(text));
    }
}
