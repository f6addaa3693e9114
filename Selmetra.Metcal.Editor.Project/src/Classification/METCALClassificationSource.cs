/*
 * Maps each METCAL token type to an editor classification type and offers static tests that sort
 * raw lines into comment, tag and separator lines. The constructor resolves every classification
 * name once through the registry service and stores the results in a dictionary keyed by token
 * type. Several tag token types share one classification, so the map is many-to-one.
 */
using Microsoft.VisualStudio.Text.Classification;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Used to get classification types from names
    /// </summary>
    internal class METCALClassificationSource
    {
        /// <summary>
        /// Set only in the constructor; tagStart, tagEnd and tagName map to requiredtag, and the
        /// other tag kinds map to tag.
        /// </summary>
        public IDictionary<METCALTokenType, IClassificationType> ClassificationTypes { get; private set; }

        public METCALClassificationSource(IClassificationTypeRegistryService typeService)
        {
            // Each name here must equal the ClassificationType name of a format definition for
            // that token's styling to apply; comment maps to metcalComment, not comment.
            ClassificationTypes = new Dictionary<METCALTokenType, IClassificationType>()
            {
                {METCALTokenType.comment, typeService.GetClassificationType("metcalComment")},
                {METCALTokenType.configuration, typeService.GetClassificationType("configuration")},
                {METCALTokenType.deprecated, typeService.GetClassificationType("deprecated")},
                {METCALTokenType.dowhile, typeService.GetClassificationType("dowhile")},
                {METCALTokenType.header, typeService.GetClassificationType("header")},
                {METCALTokenType.headerBlue, typeService.GetClassificationType("headerBlue")},
                {METCALTokenType.port, typeService.GetClassificationType("port")},
                {METCALTokenType.ifelse, typeService.GetClassificationType("ifelse")},
                {METCALTokenType.jump, typeService.GetClassificationType("jump")},
                {METCALTokenType.label, typeService.GetClassificationType("label")},
                {METCALTokenType.separator, typeService.GetClassificationType("separator")},
                {METCALTokenType.target, typeService.GetClassificationType("target")},
                {METCALTokenType.tagDescription, typeService.GetClassificationType("tag")},
                {METCALTokenType.tagEnd, typeService.GetClassificationType("requiredtag")},
                {METCALTokenType.tagExecutionTimeInMinutes, typeService.GetClassificationType("tag")},
                {METCALTokenType.tagHasOperatorPrompts, typeService.GetClassificationType("tag")},
                {METCALTokenType.tagIsRequired, typeService.GetClassificationType("tag")},
                {METCALTokenType.tagName, typeService.GetClassificationType("requiredtag")},
                {METCALTokenType.tagNotes, typeService.GetClassificationType("tag")},
                {METCALTokenType.tagParent, typeService.GetClassificationType("tag")},
                {METCALTokenType.tagPrerequisites, typeService.GetClassificationType("tag")},
                {METCALTokenType.tagStart, typeService.GetClassificationType("requiredtag")}
            };
        }

        /// <summary>
        /// A trimmed line starting with # is a comment unless the whole line also contains tag. in
        /// any case and an equals sign. For example, "# Tag.Name = X" returns false here and true
        /// from IsTagLine, so on lines starting with # the two methods are exact opposites. A null
        /// line throws NullReferenceException from Trim.
        /// </summary>
        public static bool IsCommentLine(string line)
        {
            if (line.Trim().StartsWith("#"))
            {
                if (line.ToLower().Contains("tag.") && line.Contains("="))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same three conditions as the exception in IsCommentLine, so both methods agree
        /// on which # lines are tags.
        /// </summary>
        public static bool IsTagLine(string line)
        {
            if (line.Trim().StartsWith("#") && line.ToLower().Contains("tag.") && line.Contains("="))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches after trimming when the line starts with = or with step in any case. For
        /// example, "  Step 3" returns true, and so does any longer word that begins with step.
        /// </summary>
        public static bool IsSeparatorLine(string line)
        {
            var trimmedLine = line.Trim();
            if (trimmedLine.StartsWith("=") || trimmedLine.ToLower().StartsWith("step"))
            {
                return true;
            }
            return false;
        }
    }
}
