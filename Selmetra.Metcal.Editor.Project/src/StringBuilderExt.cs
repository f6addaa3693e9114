/*
 * Adds a composite-format overload of AppendLine to StringBuilder.
 */
using System.Text;

namespace Selmetra.Metcal.Editor.Project
{
    public static class StringBuilderExt
    {
        public static void AppendLine(this StringBuilder sb, string format, params object[] args)
        {
            sb.AppendLine(string.Format(format, args));
        }
    }
}
