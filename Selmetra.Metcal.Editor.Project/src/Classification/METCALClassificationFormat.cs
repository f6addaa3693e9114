using Selmetra.Metcal.Editor.Project.Helpers;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Utilities;
using System.ComponentModel.Composition;

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Defines an editor format for the "target" classification type, styled from the
    /// active color scheme.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "target")]
    [Name("target")]
    [UserVisible(false)]
    [Order(After = Priority.Low, Before = Priority.Default)]
    internal sealed class TargetFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TargetFormat"/> class.
        /// </summary>
        public TargetFormat()
        {
            // The constructor registers this instance before styling it, so the shared list holds
            // every format even if the first Update reads a scheme that changes later.
            DisplayName = "target"; //human readable version of the name

            //Register the FormatDefintion
            ThemeHelper.METCALFormatDefinitions.Add(this);

            //Update it
            Update();
        }

        /// <summary>
        /// Called once from the constructor and again on each definition kept in
        /// ThemeHelper.METCALFormatDefinitions, so a theme switch can restyle it without recreating
        /// the format.
        /// </summary>
        public void Update()
        {
            // A null scheme color keeps whatever the format already holds, so a missing color
            // never clears one set earlier; italic and bold are always overwritten.
            ForegroundColor = ThemeHelper.ActiveColorScheme.Target.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.Target.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.Target.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.Target.Bold;
        }
    }

    /// <summary>
    /// Defines an editor format for the "tag" classification type, styled from the
    /// active color scheme.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "tag")]
    [Name("tag")]
    [UserVisible(false)]
    [Order(After = Priority.Default, Before = Priority.High)]
    internal sealed class TagFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TagFormat"/> class.
        /// </summary>
        public TagFormat()
        {
            DisplayName = "tag"; //human readable version of the name
            //Register the FormatDefintion
            ThemeHelper.METCALFormatDefinitions.Add(this);

            //Update it
            Update();
        }

        /// <summary>
        /// Same rule as the target format: null colors keep the current value, style flags are
        /// always replaced from the tag entry.
        /// </summary>
        public void Update()
        {
            ForegroundColor = ThemeHelper.ActiveColorScheme.Tag.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.Tag.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.Tag.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.Tag.Bold;
        }
    }

    /// <summary>
    /// Defines an editor format for the "requiredtag" classification type, styled from the
    /// active color scheme.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "requiredtag")]
    [Name("requiredtag")]
    [UserVisible(false)]
    [Order(After = Priority.Default, Before = Priority.High)]
    internal sealed class RequiredTagFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequiredTagFormat"/> class.
        /// </summary>
        public RequiredTagFormat()
        {
            DisplayName = "requiredtag"; //human readable version of the name
            //Register the FormatDefintion
            ThemeHelper.METCALFormatDefinitions.Add(this);

            //Update it
            Update();
        }

        /// <summary>
        /// Same rule as the other formats, read from the RequiredTag entry of the active scheme.
        /// </summary>
        public void Update()
        {
            ForegroundColor = ThemeHelper.ActiveColorScheme.RequiredTag.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.RequiredTag.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.RequiredTag.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.RequiredTag.Bold;
        }
    }
}
