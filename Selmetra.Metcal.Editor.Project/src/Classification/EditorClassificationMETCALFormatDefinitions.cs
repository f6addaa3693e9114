/*
 * Defines eleven editor formats, one per classification name, that color METCAL token classes from
 * the active ThemeHelper color scheme. MEF creates each definition through its Export, and its
 * constructor adds the instance to the shared ThemeHelper.METCALFormatDefinitions list before
 * calling Update, so it starts with the current scheme's colors. Setting ThemeHelper.ActiveTheme
 * later walks that list and calls Update on every instance again. The Order attributes form three
 * tiers: the comment format alone above High, four formats between Default and High, and six
 * between Low and Default.
 */
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Utilities;
using System.ComponentModel.Composition;
using Selmetra.Metcal.Editor.Project.Helpers;

#region Comment

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// The strings in ClassificationType and Name must stay equal to the name
    /// METCALClassificationSource passes to GetClassificationType, here metcalComment, for comment
    /// tokens to reach this format. Order After Priority.High ranks it above every other format in
    /// this file, and UserVisible(false) keeps it off the Fonts and Colors options page.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "metcalComment")]
    [Name("metcalComment")]
    [UserVisible(false)]
    [Order(After = Priority.High)]
    internal sealed class CommentFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        /// <summary>
        /// Touching ThemeHelper here runs its static constructor first, so the schemes exist before
        /// Update reads them. Adding to the shared list before Update lets a later theme change
        /// reach this instance too.
        /// </summary>
        public CommentFormat()
        {
            DisplayName = "metcalComment";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }

        /// <summary>
        /// Called once from the constructor and again by ThemeHelper.UpdateColors each time
        /// ActiveTheme is set; it copies the MetCalComment entry of the active scheme onto this
        /// definition.
        /// </summary>
        public void Update()
        {
            // A null scheme color falls back to the value already held. None of the three schemes
            // sets a comment background, so BackgroundColor keeps its existing value through every
            // theme change.
            ForegroundColor = ThemeHelper.ActiveColorScheme.MetCalComment.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.MetCalComment.Background ?? BackgroundColor;
            // Italic and bold have no fallback: the scheme's value replaces the previous one on
            // every call.
            IsItalic = ThemeHelper.ActiveColorScheme.MetCalComment.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.MetCalComment.Bold;
        }
    }
}

#endregion Comment

#region Configuration

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Middle tier, after Default and before High, together with header, headerBlue and separator.
    /// Its foreground is the lightGrey color built in ThemeHelper for the light and blue schemes,
    /// and Turquoise for dark.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "configuration")]
    [Name("configuration")]
    [UserVisible(false)]
    [Order(After = Priority.Default, Before = Priority.High)]
    internal sealed class ConfigurationFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public ConfigurationFormat()
        {
            DisplayName = "configuration";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }

        public void Update()
        {
            // Each Update follows the same pattern as the comment format, reading only its own
            // entry of the scheme.
            ForegroundColor = ThemeHelper.ActiveColorScheme.Configuration.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.Configuration.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.Configuration.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.Configuration.Bold;
        }
    }
}

#endregion Configuration

#region Deprecated

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Low tier, after Low and before Default, together with dowhile, ifelse, jump, label and port,
    /// so the four middle-tier formats outrank it where spans overlap.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "deprecated")]
    [Name("deprecated")]
    [UserVisible(false)]
    [Order(After = Priority.Low, Before = Priority.Default)]
    internal sealed class DeprecatedFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public DeprecatedFormat()
        {
            DisplayName = "deprecated";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }

        public void Update()
        {
            // Deprecated is one of the two entries that set a background in all three schemes, so
            // here both colors are replaced on each theme change: yellow on black in light and
            // blue, black on gold in dark.
            ForegroundColor = ThemeHelper.ActiveColorScheme.Deprecated.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.Deprecated.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.Deprecated.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.Deprecated.Bold;
        }
    }
}

#endregion Deprecated

#region DoWhile

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// The classification string is lowercase dowhile while the scheme property is DoWhile; only
    /// the string has to match the lookup in METCALClassificationSource.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "dowhile")]
    [Name("dowhile")]
    [UserVisible(false)]
    [Order(After = Priority.Low, Before = Priority.Default)]
    internal sealed class DowhileFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public DowhileFormat()
        {
            DisplayName = "dowhile";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }

        public void Update()
        {
            // BlueViolet in light and blue, Plum in dark; the background is left as it was because
            // no scheme sets one for this entry.
            ForegroundColor = ThemeHelper.ActiveColorScheme.DoWhile.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.DoWhile.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.DoWhile.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.DoWhile.Bold;
        }
    }
}

#endregion DoWhile

#region Header

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Middle tier; header and headerBlue are separate classifications with separate scheme
    /// entries, so they can be restyled independently.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "header")]
    [Name("header")]
    [UserVisible(false)]
    [Order(After = Priority.Default, Before = Priority.High)]
    internal sealed class HeaderFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public HeaderFormat()
        {
            DisplayName = "header";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }

        public void Update()
        {
            // Gray in light and blue, WhiteSmoke in dark.
            ForegroundColor = ThemeHelper.ActiveColorScheme.Header.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.Header.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.Header.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.Header.Bold;
        }
    }
}

#endregion Header

#region HeaderBlue

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Middle tier, the same as header.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "headerBlue")]
    [Name("headerBlue")]
    [UserVisible(false)]
    [Order(After = Priority.Default, Before = Priority.High)]
    internal sealed class HeaderBlueFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public HeaderBlueFormat()
        {
            DisplayName = "headerBlue";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }

        public void Update()
        {
            // Blue in light and blue, RoyalBlue in dark.
            ForegroundColor = ThemeHelper.ActiveColorScheme.HeaderBlue.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.HeaderBlue.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.HeaderBlue.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.HeaderBlue.Bold;
        }
    }
}

#endregion HeaderBlue

#region IfElse

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Low tier, between Low and Default.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "ifelse")]
    [Name("ifelse")]
    [UserVisible(false)]
    [Order(After = Priority.Low, Before = Priority.Default)]
    internal sealed class IfelseFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public IfelseFormat()
        {
            DisplayName = "ifelse";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }
        /// <summary>
        /// For example, with ActiveTheme set to Dark this sets the foreground to MediumOrchid and,
        /// since the scheme gives no background, keeps BackgroundColor unchanged.
        /// </summary>
        public void Update()
        {
            ForegroundColor = ThemeHelper.ActiveColorScheme.IfElse.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.IfElse.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.IfElse.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.IfElse.Bold;
        }
    }
}

#endregion IfElse

#region Jump

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Low tier, between Low and Default.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "jump")]
    [Name("jump")]
    [UserVisible(false)]
    [Order(After = Priority.Low, Before = Priority.Default)]
    internal sealed class JumpFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public JumpFormat()
        {
            DisplayName = "jump";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }
        public void Update()
        {
            // Red in light and blue, Tomato in dark.
            ForegroundColor = ThemeHelper.ActiveColorScheme.Jump.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.Jump.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.Jump.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.Jump.Bold;
        }
    }
}

#endregion Jump

#region Label

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Low tier, between Low and Default.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "label")]
    [Name("label")]
    [UserVisible(false)]
    [Order(After = Priority.Low, Before = Priority.Default)]
    internal sealed class LabelFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public LabelFormat()
        {
            DisplayName = "label";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }
        public void Update()
        {
            // Orange in light and blue, SandyBrown in dark.
            ForegroundColor = ThemeHelper.ActiveColorScheme.Label.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.Label.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.Label.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.Label.Bold;
        }
    }
}

#endregion Label

#region Port

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Low tier, between Low and Default, so middle-tier formats such as separator outrank it.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "port")]
    [Name("port")]
    [UserVisible(false)]
    [Order(After = Priority.Low, Before = Priority.Default)]
    internal sealed class PortFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public PortFormat()
        {
            DisplayName = "port";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }
        public void Update()
        {
            // Maroon in light and blue, Firebrick in dark.
            ForegroundColor = ThemeHelper.ActiveColorScheme.Port.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.Port.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.Port.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.Port.Bold;
        }
    }
}

#endregion Port

#region Separator

namespace Selmetra.Metcal.Editor.Project.Classification
{
    /// <summary>
    /// Middle tier, between Default and High.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "separator")]
    [Name("separator")]
    [UserVisible(false)]
    [Order(After = Priority.Default, Before = Priority.High)]
    internal sealed class SeparatorFormat : ClassificationFormatDefinition, IChangeableClassificationFormatDefinition
    {
        public SeparatorFormat()
        {
            DisplayName = "separator";
            ThemeHelper.METCALFormatDefinitions.Add(this);
            Update();
        }
        public void Update()
        {
            // Separator is the other entry with a background in every scheme, so both colors
            // change on each theme switch: black on silver in light and blue, WhiteSmoke on the
            // grey color from ThemeHelper in dark.
            ForegroundColor = ThemeHelper.ActiveColorScheme.Separator.Foreground ?? ForegroundColor;
            BackgroundColor = ThemeHelper.ActiveColorScheme.Separator.Background ?? BackgroundColor;
            IsItalic = ThemeHelper.ActiveColorScheme.Separator.Italic;
            IsBold = ThemeHelper.ActiveColorScheme.Separator.Bold;
        }
    }
}
#endregion Separator
