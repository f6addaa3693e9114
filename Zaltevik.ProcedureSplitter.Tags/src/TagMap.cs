using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace Zaltevik.ProcedureSplitter
{
    /// <summary>
    /// The sections (tags) of a split procedure, keyed by tag name in the order they were found.
    /// Nested tags are in the map too and also sit in their parent's NestedTags. A map is built
    /// from the "# Tag.X = value" comments of a procedure (LoadProcedureLines) or read back from
    /// the procedure map file written by SerializeToXmlFile (LoadXml).
    /// </summary>
    public class TagMap : Dictionary<string, Tag>
    {
        public string Name { get; private set; }

        /// <summary>
        /// Source line index of the tag comment block being processed; after an error it points at
        /// the block that caused it.
        /// </summary>
        public int StartingTagCommentLineInSource { get; private set; }

        /// <summary>
        /// A label statement is a procedure line whose function column (after an optional step
        /// number) is LABEL, for example "  1.001  LABEL        WARMUP_START".
        /// </summary>
        public static bool IsLabelStatement(string line)
        {
            var fields = SplitFields(line);
            if (fields.Length > 1 && IsStepNumber(fields[0]))
            {
                fields = fields.Skip(1).ToArray();
            }

            return fields.Length > 1 && fields[0].Equals("LABEL", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The label name of a label statement, or an empty string for any other line.
        /// </summary>
        public static string GetLabel(string line)
        {
            if (!IsLabelStatement(line))
            {
                return string.Empty;
            }

            var fields = SplitFields(line);
            return IsStepNumber(fields[0]) ? fields[2] : fields[1];
        }

        /// <summary>
        /// Builds the map from procedure source lines. Every tag comment block makes one tag,
        /// nested in the tag whose end label has not been reached yet. Invalid tags, duplicate
        /// names, unknown prerequisites and missing labels throw ApplicationException.
        /// </summary>
        public void LoadProcedureLines(string name, string procedureName, string[] lines)
        {
            Clear();
            Name = name;
            var open = new Stack();
            var pending = new Dictionary<Tag, List<KeyValuePair<int, string>>>();

            for (int i = 0; i < lines.Length; i++)
            {
                if (IsTagComment(lines[i]))
                {
                    // A block is the run of tag comment lines; a second Tag.Name starts a new one.
                    var block = new List<KeyValuePair<int, string>>();
                    do
                    {
                        block.Add(new KeyValuePair<int, string>(i, lines[i]));
                        i++;
                    }
                    while (i < lines.Length && IsTagComment(lines[i]) && !lines[i].ToLower().Contains("tag.name"));
                    i--;

                    StartingTagCommentLineInSource = block[0].Key;
                    var tag = new Tag(procedureName, block);
                    tag.IsValid();
                    if (ContainsKey(tag.Name))
                    {
                        throw new ApplicationException("Tag.Name is used twice: " + tag.Name + ".");
                    }

                    var parent = open.Peek();
                    if (parent != null)
                    {
                        tag.SetParent(parent);
                        parent.AddNestedTag(tag);
                    }

                    Add(tag.Name, tag);
                    open.Push(tag);
                    pending[tag] = new List<KeyValuePair<int, string>>();
                    continue;
                }

                if (!IsLabelStatement(lines[i]))
                {
                    continue;
                }

                // An open tag spans every label up to its end label, those of nested tags included.
                foreach (var tag in open)
                {
                    pending[tag].Add(new KeyValuePair<int, string>(i, lines[i]));
                }

                while (open.Peek() != null && GetLabel(lines[i]) == open.Peek().EndingLabel)
                {
                    Close(open, pending);
                }
            }

            if (open.Peek() != null)
            {
                StartingTagCommentLineInSource = open.Peek().StartingTagCommentLineInSource;
                throw new ApplicationException("Tag.End label " + open.Peek().EndingLabel + " not found for: " + open.Peek().Name + ".");
            }

            LinkPrerequisites();
        }

        /// <summary>
        /// Reads a map written by SerializeToXmlFile, including each tag's selection and run state.
        /// </summary>
        public void LoadXml(string xml)
        {
            Clear();
            var root = XDocument.Parse(xml).Root;
            Name = root.Attribute("name")?.Value;
            foreach (var element in root.Elements("Tags").Elements("Tag"))
            {
                AddFromXml(element, null);
            }

            LinkPrerequisites();
        }

        /// <summary>
        /// Writes the map as XML; returns false when the file cannot be written.
        /// </summary>
        public bool SerializeToXmlFile(string fileName)
        {
            try
            {
                File.WriteAllText(fileName, SerializeToXml(), Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal string SerializeToXml()
        {
            var sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.AppendLine("<TagMap name=\"" + SecurityElement.Escape(Name) + "\">");
            sb.AppendLine("    <Tags>");
            foreach (var tag in Values.Where(t => !t.HasParent))
            {
                sb.AppendLine(tag.SerializeToXmlChunk(1));
            }
            sb.AppendLine("    </Tags>");
            sb.AppendLine("</TagMap>");
            return sb.ToString();
        }

        private void AddFromXml(XElement element, Tag parent)
        {
            var tag = new Tag(element);
            parent?.AddNestedTag(tag);
            Add(tag.Name, tag);
            foreach (var nested in element.Elements("Tag"))
            {
                AddFromXml(nested, tag);
            }
        }

        private void Close(Stack open, Dictionary<Tag, List<KeyValuePair<int, string>>> pending)
        {
            var tag = open.Peek();
            tag.SetLabelsFound(pending[tag]);
            if (!tag.LabelsFound.Any(l => GetLabel(l.Value) == tag.StartingLabel))
            {
                StartingTagCommentLineInSource = tag.StartingTagCommentLineInSource;
                throw new ApplicationException("Tag.Start label " + tag.StartingLabel + " not found for: " + tag.Name + ".");
            }

            open.Pop();
        }

        private void LinkPrerequisites()
        {
            foreach (var tag in Values)
            {
                foreach (var prerequisite in tag.Prerequisites)
                {
                    if (!TryGetValue(prerequisite, out var prerequisiteTag))
                    {
                        StartingTagCommentLineInSource = tag.StartingTagCommentLineInSource;
                        throw new ApplicationException("Tag.Prerequisites names an unknown tag: " + prerequisite + " (in " + tag.Name + ").");
                    }

                    tag.AddPrerequisiteTag(prerequisiteTag);
                }
            }
        }

        private static bool IsTagComment(string line)
        {
            var trimmed = line.TrimStart();
            return trimmed.StartsWith("#") && trimmed.ToLower().Contains("tag.");
        }

        private static bool IsStepNumber(string field)
        {
            return field.Length > 0 && field.All(c => char.IsDigit(c) || c == '.');
        }

        private static string[] SplitFields(string line)
        {
            if (line == null || line.TrimStart().StartsWith("#"))
            {
                return new string[0];
            }

            return line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
