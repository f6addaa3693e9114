/*
 * Models one named section of a procedure, bounded by a starting and an ending label, with its
 * nested sections, prerequisite sections and run-state flags. A Tag is filled either from an XML
 * element by Deserialize or from "Tag.X = value" comment lines by ProcessTags. SerializeToXmlChunk
 * writes the element names Deserialize reads, recursing into nested tags, though Deserialize does
 * not read nested Tag children back. IsValid throws on the first missing or conflicting field.
 * SetLabelsFound keeps labels up to this tag's end label and hands the rest back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace Zaltevik.ProcedureSplitter
{
    public class Tag
    {
        #region Members
        /// <summary>
        /// Holds prerequisite names only; the matching Tag objects live in prerequisiteTags. Not
        /// readonly because Init and ProcessTags replace the list instead of clearing it.
        /// </summary>
        private List<string> prerequisites = new List<string>();
        /// <summary>
        /// Keyed by each child's Name, so Dictionary.Add throws on a duplicate name or a null Name.
        /// </summary>
        private readonly Dictionary<string, Tag> nestedTags = new Dictionary<string, Tag>();
        private readonly Dictionary<string, Tag> prerequisiteTags = new Dictionary<string, Tag>();
        /// <summary>
        /// Each pair is an int key with label text, appended in order by SetLabelsFound.
        /// </summary>
        private readonly List<KeyValuePair<int, string>> labelsFound = new List<KeyValuePair<int, string>>();
        #endregion

        #region Constructors
        public Tag()
        {
        }

        /// <summary>
        /// The chained parameterless constructor does nothing beyond the field initializers, so any
        /// value the element lacks stays at its default.
        /// </summary>
        public Tag(XElement node) : this()
        {
            Deserialize(node);
        }

        /// <summary>
        /// The int key of the first comment pair becomes StartingTagCommentLineInSource.
        /// </summary>
        internal Tag(string procedureName, IEnumerable<KeyValuePair<int, string>> procedureComments)
        {
            ProcessTags(procedureName, procedureComments);
        }
        #endregion

        #region Properties
        public string StartingLabel { get; private set; }

        /// <summary>
        /// Unlike StartingLabel, this has a public setter, so callers can change the end after
        /// loading.
        /// </summary>
        public string EndingLabel { get; set; }

        public string Name { get; set; }

        public string Parent { get; private set; }

        public string ProcedureName { get; private set; }

        public string Description { get; private set; }

        public string Notes { get; private set; }

        public int? ExecutionTimeInMinutes { get; private set; }

        public bool IsRequired { get; private set; }

        public bool HasOperatorPrompts { get; private set; }

        public bool HasPrerequisites => prerequisites != null && prerequisites.Any();

        public bool HasNestedTags => nestedTags.Any();

        /// <summary>
        /// HasRun is a plain bool, so this is true when any nested tag has not run.
        /// </summary>
        public bool HasNestedTagsNotRunBefore => nestedTags.Where(x => x.Value.HasRun != true).Any();

        /// <summary>
        /// A Parent made only of whitespace counts as no parent, which also makes IsNested false.
        /// </summary>
        public bool HasParent => Parent != null && Parent.Trim().Length > 0;

        public bool IsNested => HasParent;

        public List<string> Prerequisites => prerequisites;
        #endregion

        #region programmatic props

        public bool IsSelected { get; set; }

        public bool HasRun { get; set; }

        public bool PartialCalInfoApplied { get; set; }

        /// <summary>
        /// Three-state value: null until partial calibration info is applied, then the real HasRun.
        /// </summary>
        public bool? HasRunDisplayValue
        {
            get
            {
                if (PartialCalInfoApplied)
                {
                    return HasRun;
                }

                return null;
            }
        }

        public bool IsIncomplete => !IsComplete;

        /// <summary>
        /// A tag that has run is complete only if every Tag in PrerequisiteTags has also run; a tag
        /// that has not run is complete only when it is not required. Example: HasRun true with
        /// prerequisite B not run gives false. The guard checks the name list, but the loop walks
        /// the dictionary, so names without linked Tag objects count as satisfied.
        /// </summary>
        private bool IsComplete
        {
            get
            {
                if (HasRun)
                {
                    if (HasPrerequisites)
                    {
                        foreach (var prerequisite in PrerequisiteTags)
                        {
                            if (prerequisite.Value.HasRun == false)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }

                if (IsRequired)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region Collections
        /// <summary>
        /// These tags represent sections of the procedures that can be run individually.
        /// </summary>
        public Dictionary<string, Tag> NestedTags => nestedTags;

        /// <summary>
        /// These tags represent sections of the procedure that must be run before this section can be run.
        /// </summary>
        public Dictionary<string, Tag> PrerequisiteTags => prerequisiteTags;

        internal List<KeyValuePair<int, string>> LabelsFound => labelsFound;

        internal int StartingTagCommentLineInSource { get; set; }

        /// <summary>
        /// The parameter shadows the field, hence this.labelsFound below. Labels are kept up to and
        /// including the first whose TagMap.GetLabel result equals EndingLabel, and the rest are
        /// returned. Example: labels A, B, C with the end at B and a parent set keeps A and B and
        /// returns C. Without a parent, found never turns true, so every label is kept and an empty
        /// list is returned.
        /// </summary>
        internal List<KeyValuePair<int, string>> SetLabelsFound(List<KeyValuePair<int, string>> labelsFound)
        {
            var remainingLabelsFound = labelsFound;
            var labelsToPassUp = new List<KeyValuePair<int, string>>();
            var found = false;
            foreach (var l in remainingLabelsFound)
            {
                if (found)
                {
                    labelsToPassUp.Add(l);
                }
                else
                {
                    #region  Only include labels until we find the self tagged label.
                    this.labelsFound.Add(l);
                    #endregion

                    #region See if this label matches the EndingLabel and we've actually got a parent
                    var calculatedLabel = TagMap.GetLabel(l.Value);

                    // An exact, case-sensitive string match.
                    if (calculatedLabel == EndingLabel)
                    {
                        found = HasParent;
                    }
                    #endregion
                }
            }

            return labelsToPassUp;
        }
        
        /// <summary>
        /// A null parent leaves Parent as it was, not cleared.
        /// </summary>
        internal void SetParent(Tag parent)
        {
            if (parent == null)
            {
                return;
            }
            Parent = parent.Name;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Never returns false: ValidateTag throws ApplicationException instead.
        /// </summary>
        public bool IsValid()
        {
            return ValidateTag();
        }

        /// <summary>
        /// The child's Name must be set first because it is the key.
        /// </summary>
        public void AddNestedTag(Tag t)
        {
            nestedTags.Add(t.Name, t);
        }

        public void AddPrerequisiteTag(Tag t)
        {
            prerequisiteTags.Add(t.Name, t);
        }

        /// <summary>
        /// Indentation is four spaces per level plus four. At level 0 the element starts with 4
        /// spaces and its children with 8; a nested tag is written at level 1, so it starts with 8.
        /// </summary>
        public string SerializeToXmlChunk(int nestingLevel)
        {
            var baseIndent = new string(' ', nestingLevel * 4);
            var sb = new StringBuilder();

            // SecurityElement.Escape returns null for null input, which concatenates as empty, so
            // a missing Parent becomes parent="".
            sb.AppendLine(baseIndent + "    <Tag name=\"" + SecurityElement.Escape(Name) + "\" parent=\"" + SecurityElement.Escape(Parent) + "\">");

            // Description and Notes are skipped only when null; an empty string is still written
            // as an empty element.
            if (Description != null)
            {
                sb.AppendLine(baseIndent + "        <Description>" + SecurityElement.Escape(Description) + "</Description>");
            }

            sb.AppendLine(baseIndent + "        <Procedure start=\"" + SecurityElement.Escape(StartingLabel) + "\" end=\"" + SecurityElement.Escape(EndingLabel) + "\">" + SecurityElement.Escape(ProcedureName) + "</Procedure>");

            // Omitted when null, so Deserialize leaves the value untouched on reload.
            if (ExecutionTimeInMinutes != null)
            {
                sb.AppendLine($"{baseIndent}        <ExecutionTimeInMinutes>{ExecutionTimeInMinutes}</ExecutionTimeInMinutes>");
            }

            if (HasPrerequisites)
            {
                sb.AppendLine(baseIndent + "        <Prerequisites>");
                for (var i = 0; i < Prerequisites.Count; i++)
                {
                    sb.AppendLine(baseIndent + "            <Prerequisite>" + SecurityElement.Escape(Prerequisites[i]) + "</Prerequisite>");
                }
                sb.AppendLine(baseIndent + "        </Prerequisites>");
            }

            if (Notes != null)
            {
                sb.AppendLine(baseIndent + "        <Notes>" + SecurityElement.Escape(Notes) + "</Notes>");
            }

            // Bools render as True or False, which bool.TryParse in Deserialize reads back.
            sb.AppendLine($"{baseIndent}        <HasOperatorPrompts>{HasOperatorPrompts}</HasOperatorPrompts>");

            sb.AppendLine($"{baseIndent}        <IsRequired>{IsRequired}</IsRequired>");

            sb.AppendLine($"{baseIndent}        <IsSelected>{IsSelected}</IsSelected>");

            sb.AppendLine($"{baseIndent}        <HasRun>{HasRun}</HasRun>");

            sb.AppendLine($"{baseIndent}        <PartialCalInfoApplied>{PartialCalInfoApplied}</PartialCalInfoApplied>");

            if (HasNestedTags)
            {
                foreach (var tag in NestedTags)
                {
                    // The child chunk has no trailing newline, so AppendLine supplies one.
                    sb.AppendLine(tag.Value.SerializeToXmlChunk(nestingLevel + 1));
                }
            }

            // There is no newline after the closing tag; the caller adds one, as the recursion
            // above does.
            sb.Append(baseIndent + "    </Tag>");

            return sb.ToString();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Only the first element of each name is read. A missing element leaves the current value
        /// alone, except Prerequisites, which is always cleared. Nested Tag elements are not read
        /// here.
        /// </summary>
        private void Deserialize(XElement element)
        {
            if (element.HasAttributes)
            {
                if(element.Attribute("name") != null)
                {
                    Name = element.Attribute("name").Value;
                }
                if(element.Attribute("parent") != null)
                {
                    Parent = element.Attribute("parent").Value;
                }
            }
            if (element.Elements("Description").Any())
            {
                Description = element.Elements("Description").First().Value;
            }

            if (element.Elements("Procedure").Any())
            {
                var p = element.Elements("Procedure").First();
                // Both start and end are read together, and only when the element has attributes
                // at all.
                if (p.HasAttributes)
                {
                    StartingLabel = p.Attribute("start").Value;
                    EndingLabel = p.Attribute("end").Value;
                }
                ProcedureName = p.Value;
            }

            if (element.Elements("ExecutionTimeInMinutes").Any())
            {
                // A non-numeric value quietly becomes null, while the comment path in
                // GetExecutionTimeInMinutes throws.
                ExecutionTimeInMinutes = int.TryParse(element.Elements("ExecutionTimeInMinutes").First().Value, out var i) ? i : (int?)null;
            }

            Prerequisites.Clear();
            if (element.Elements("Prerequisites").Any())
            {
                foreach (var p in element.Elements("Prerequisites").First().Elements("Prerequisite"))
                {
                    // Blank entries are dropped; kept values are stored untrimmed.
                    if (p.Value.Trim().Length > 0)
                    {
                        Prerequisites.Add(p.Value);
                    }
                }
            }

            if (element.Elements("Notes").Any())
            {
                Notes = element.Elements("Notes").First().Value;
            }

            if (element.Elements("HasOperatorPrompts").Any())
            {
                // Each flag accepts true or false in any case, or an integer where nonzero means
                // true ("2" gives true, "0" false). Any other text leaves the flag unchanged.
                if (bool.TryParse(element.Elements("HasOperatorPrompts").First().Value, out var b))
                {
                    HasOperatorPrompts = b;
                }
                else if (int.TryParse(element.Elements("HasOperatorPrompts").First().Value, out var i))
                {
                    HasOperatorPrompts = i != 0;
                }
            }

            if (element.Elements("IsRequired").Any())
            {
                if (bool.TryParse(element.Elements("IsRequired").First().Value, out var b))
                {
                    IsRequired = b;
                }
                else if (int.TryParse(element.Elements("IsRequired").First().Value, out var i))
                {
                    IsRequired = i != 0;
                }
            }

            if (element.Elements("IsSelected").Any())
            {
                if (bool.TryParse(element.Elements("IsSelected").First().Value, out var b))
                {
                    IsSelected = b;
                }
                else if (int.TryParse(element.Elements("IsSelected").First().Value, out var i))
                {
                    IsSelected = i != 0;
                }
            }

            if (element.Elements("HasRun").Any())
            {
                if (bool.TryParse(element.Elements("HasRun").First().Value, out var b))
                {
                    HasRun = b;
                }
                else if (int.TryParse(element.Elements("HasRun").First().Value, out var i))
                {
                    HasRun = i != 0;
                }
            }

            if (element.Elements("PartialCalInfoApplied").Any())
            {
                if (bool.TryParse(element.Elements("PartialCalInfoApplied").First().Value, out var b))
                {
                    PartialCalInfoApplied = b;
                }
                else if (int.TryParse(element.Elements("PartialCalInfoApplied").First().Value, out var i))
                {
                    PartialCalInfoApplied = i != 0;
                }
            }
        }

        /// <summary>
        /// Defaults applied before comment lines are read: a tag is required unless a line says
        /// otherwise, and the execution time starts at 0, not null.
        /// </summary>
        private void Init()
        {
            Name = string.Empty;
            StartingLabel = string.Empty;
            EndingLabel = string.Empty;
            Parent = string.Empty;
            prerequisites = new List<string>();
            Description = string.Empty;
            ExecutionTimeInMinutes = 0;
            Notes = string.Empty;
            HasOperatorPrompts = false;
            IsRequired = true;
        }

        private void ProcessTags(string procedureName, IEnumerable<KeyValuePair<int, string>> tagLines)
        {
            ProcedureName = procedureName;
            // With no comment lines, Init is skipped, so only ProcedureName is set and the other
            // properties stay null or false.
            if (tagLines.Any())
            {
                Init();
                StartingTagCommentLineInSource = tagLines.First().Key;
                foreach (var l in tagLines)
                {
                    // Keys are matched case-insensitively as substrings, and the first match wins
                    // because of the continue statements. The value is taken from the original
                    // line, so its case is kept. A repeated key overwrites the earlier value.
                    var line = l.Value.ToLower();
                    if (line.Contains("tag.name"))
                    {
                        Name = GetStringValue(l.Value);
                        continue;
                    }

                    if (line.Contains("tag.start"))
                    {
                        StartingLabel = GetStringValue(l.Value);
                        continue;
                    }

                    if (line.Contains("tag.end"))
                    {
                        EndingLabel = GetStringValue(l.Value);
                        continue;
                    }

                    if (line.Contains("tag.prerequisites"))
                    {
                        prerequisites = GetStringList(l.Value);
                        continue;
                    }

                    if (line.Contains("tag.description"))
                    {
                        Description = GetStringValue(l.Value);
                        continue;
                    }

                    if (line.Contains("tag.executiontimeinminutes"))
                    {
                        ExecutionTimeInMinutes = GetExecutionTimeInMinutes(l.Value);
                        continue;
                    }

                    if (line.Contains("tag.notes"))
                    {
                        Notes = GetStringValue(l.Value);
                        continue;
                    }

                    if (line.Contains("tag.hasoperatorprompts"))
                    {
                        HasOperatorPrompts = GetBoolValue(l.Value, "Tag.HasOperatorPrompts");
                        continue;
                    }

                    if (line.Contains("tag.isrequired"))
                    {
                        // This is the last check, so no continue is needed.
                        IsRequired = GetBoolValue(l.Value, "Tag.IsRequired");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text between the first and second '=', trimmed. Example: "# Tag.Name = A=B"
        /// gives "A". Without '=', it returns an empty string.
        /// </summary>
        internal static string GetStringValue(string commentedStatement)
        {
            if (commentedStatement.Contains("="))
            {
                return commentedStatement.Split('=')[1].Trim();
            }

            return string.Empty;
        }

        /// <summary>
        /// Splits on ';', drops blank pieces and keeps the rest untrimmed. Example: "A; B;" gives
        /// "A" and " B".
        /// </summary>
        private List<string> GetStringList(string commentedStatement)
        {
            var prereqs = new List<string>();
            var stringValue = GetStringValue(commentedStatement);
            
            if (stringValue.Contains(";"))
            {
                foreach (var p in stringValue.Split(';'))
                {
                    if (p.Trim().Length > 0)
                    {
                        prereqs.Add(p);
                    }
                }
            }
            else if(stringValue.Trim().Length > 0)
            {
                prereqs.Add(stringValue);
            }

            return prereqs;
        }

        /// <summary>
        /// An empty value gives null, overriding Init's 0. Text that is not an integer throws
        /// ApplicationException.
        /// </summary>
        private int? GetExecutionTimeInMinutes(string commentedStatement)
        {
            var stringValue = GetStringValue(commentedStatement);
            if (stringValue.Trim().Length == 0)
            {
                return null;
            }

            if (!int.TryParse(stringValue, out var intValue))
            { 
                throw new ApplicationException("Tag.ExecutionTimeInMinutes is not a valid number: " + stringValue + ".");
            }

            return intValue;
        }

        /// <summary>
        /// An empty value gives false, even for IsRequired, whose default from Init is true.
        /// targetTag is used only in the error message.
        /// </summary>
        private bool GetBoolValue(string commentedStatement, string targetTag)
        {
            var stringValue = GetStringValue(commentedStatement);
            if (stringValue.Trim().Length == 0)
            {
                return false;
            }

            if (bool.TryParse(stringValue, out var b))
            {
                return b;
            }

            if (int.TryParse(stringValue, out var intValue))
            {
                return intValue != 0;
            }

            // Values such as "yes" reach this point because neither bool.TryParse nor int.TryParse
            // accepts them.
            throw new ApplicationException(
                targetTag + " does not have a valid boolean value: " + stringValue + ".");
        }

        /// <summary>
        /// Checks run in order and throw at the first failure, so a tag missing both its name and
        /// labels reports only the name.
        /// </summary>
        private bool ValidateTag()
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                throw new ApplicationException("Tag.Name is missing or blank.\r\nSyntax: # Tag.Name = <value>.");
            }

            if (string.IsNullOrWhiteSpace(StartingLabel))
            {
                throw new ApplicationException("Tag.Start is missing or blank for: " + Name + ".\r\nSyntax: # Tag.Start = <value>.");
            }

            if (string.IsNullOrWhiteSpace(EndingLabel))
            {
                throw new ApplicationException("Tag.End is missing or blank for: " + Name + ".\r\nSyntax: # Tag.End = <value>.");
            }

            // Compared trimmed and case-insensitively, so "Loop" and " loop " are rejected as the
            // same label.
            if (StartingLabel.ToLower().Trim() == EndingLabel.ToLower().Trim())
            {
                throw new ApplicationException("Tag.Start and Tag.End cannot reference the same label. Tag: " + Name + ".");
            }

            if (string.IsNullOrWhiteSpace(ProcedureName))
            {
                throw new ApplicationException("Procedure name is missing in tag: " + Name + ".");
            }
            
            return true;
        }
        #endregion
    }
}
