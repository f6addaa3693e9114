/*
 * Registers named classification types with the Visual Studio editor through MEF, so that
 * classifiers and format definitions can tag and colour procedure text by name. Each static field
 * only anchors an Export and a Name attribute. The editor builds its classification registry from
 * these attributes, so the Name string is the lookup key and the field name is not. The
 * IChangeableClassificationFormatDefinition interface exposes a single parameterless Update for
 * format definitions that are refreshed after creation.
 */
using System.ComponentModel.Composition;

using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Utilities;

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// A classification format definition that can be refreshed.
    /// </summary>
    internal interface IChangeableClassificationFormatDefinition
    {
        /// <summary>
        /// Updates the format definition.
        /// </summary>
        void Update();
    }

    /// <summary>
    /// Exports the classification types used to colour procedure text.
    /// </summary>
    internal static class OrdinaryClassificationDefinition
    {
        /// <summary>
        /// Unlike the other exports, this name keeps its prefix, so lookups must use
        /// "metcalComment" and not "comment".
        /// </summary>
        [Export(typeof(ClassificationTypeDefinition))]
        [Name("metcalComment")]
        internal static ClassificationTypeDefinition metcalComment;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("configuration")]
        internal static ClassificationTypeDefinition metcalConfiguration;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("deprecated")]
        internal static ClassificationTypeDefinition metcalDeprecated;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("dowhile")]
        internal static ClassificationTypeDefinition metcalDowhile;

        /// <summary>
        /// "head" and "header" are separate names, so each needs its own format definition to be
        /// coloured.
        /// </summary>
        [Export(typeof(ClassificationTypeDefinition))]
        [Name("head")]
        internal static ClassificationTypeDefinition metcalHead;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("header")]
        internal static ClassificationTypeDefinition metcalHeader;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("headerBlue")]
        internal static ClassificationTypeDefinition metcalHeaderBlue;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("ifelse")]
        internal static ClassificationTypeDefinition metcalIfelse;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("jump")]
        internal static ClassificationTypeDefinition metcalJump;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("label")]
        internal static ClassificationTypeDefinition metcalLabel;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("port")]
        internal static ClassificationTypeDefinition metcalPort;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("separator")]
        internal static ClassificationTypeDefinition metcalSeparator;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("target")]
        internal static ClassificationTypeDefinition metcalTarget;

        /// <summary>
        /// Names are matched exactly, so "tag" and "requiredtag" are two independent types, and
        /// neither is a prefix match of the other.
        /// </summary>
        [Export(typeof(ClassificationTypeDefinition))]
        [Name("tag")]
        internal static ClassificationTypeDefinition metcalTag;

        [Export(typeof(ClassificationTypeDefinition))]
        [Name("requiredtag")]
        internal static ClassificationTypeDefinition metcalRequiredTag;
    }
}
