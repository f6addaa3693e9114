// Stand-in for MPFProj's TokenProcessor (ProjectNode.FileTemplateProcessor): replaces tokens such as
// $author$ while a new item is copied from its template.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.VisualStudio.Project
{
    public class TokenProcessor
    {
        private readonly List<KeyValuePair<string, string>> replacements = new List<KeyValuePair<string, string>>();

        public void Reset() => replacements.Clear();

        public void AddReplace(string token, string replacement) => replacements.Add(new KeyValuePair<string, string>(token, replacement ?? string.Empty));

        /// <summary>Copies the template to the destination with every token replaced.</summary>
        public void UntokenFile(string source, string destination)
        {
            var text = File.ReadAllText(source);
            foreach (var pair in replacements)
            {
                text = text.Replace(pair.Key, pair.Value);
            }

            File.WriteAllText(destination, text);
        }
    }
}
