/*
 * Holds three built-in color schemes keyed by theme, plus the shared list of format definitions
 * that take their colors from the active scheme. The static constructor builds the Light, Blue and
 * Dark schemes, and each format definition appends itself to METCALFormatDefinitions when created.
 * Setting ActiveTheme stores the theme and then calls Update on every registered definition, which
 * re-reads ActiveColorScheme. Blue is the default theme, and the Light and Blue schemes hold the
 * same values.
 */
using Selmetra.Metcal.Editor.Project.Classification;
using System.Collections.Generic;
using System.Windows.Media;

namespace Selmetra.Metcal.Editor.Project.Helpers
{
    internal static class ThemeHelper
    {
        /// <summary>
        /// Filled only by the static constructor, which adds exactly the keys Light, Blue and Dark.
        /// </summary>
        private static Dictionary<Themes, ColorScheme> ColorSchemes = new Dictionary<Themes, ColorScheme>();
        /// <summary>
        /// Definitions created before ActiveTheme is first set receive the blue scheme.
        /// </summary>
        private static Themes _activeTheme = Themes.Blue;

        /// <summary>
        /// The getter is private, so outside code can set the theme but reads colors only through
        /// ActiveColorScheme. Setting the same theme again still runs UpdateColors.
        /// </summary>
        internal static Themes ActiveTheme
        {
            private get
            {
                return _activeTheme;
            }
            set
            {
                _activeTheme = value;
                UpdateColors();
            }
        }

        /// <summary>
        /// Updates definitions in the order they were added. A definition created after a theme
        /// change gets the new theme from its own constructor instead.
        /// </summary>
        private static void UpdateColors()
        {
            if (METCALFormatDefinitions != null)
            {
                foreach (IChangeableClassificationFormatDefinition formatDef in METCALFormatDefinitions)
                {
                    formatDef.Update();
                }
            }
        }

        /// <summary>
        /// Static initializers, this one and ColorSchemes included, run before the static
        /// constructor body, so the list already exists when the first definition's constructor
        /// appends to it. Nothing here removes entries.
        /// </summary>
        internal static List<IChangeableClassificationFormatDefinition> METCALFormatDefinitions { get; } = new List<IChangeableClassificationFormatDefinition>();

        /// <summary>
        /// Looks the scheme up again on every call, so it returns the new scheme right after
        /// ActiveTheme changes. A theme without an entry throws KeyNotFoundException from the
        /// indexer.
        /// </summary>
        internal static ColorScheme ActiveColorScheme
        {
            get
            {
                return ColorSchemes[ActiveTheme];
            }
        }

        /// <summary>
        /// Runs once, before the first use of any member, so the schemes are in place before any
        /// Update reads ActiveColorScheme.
        /// </summary>
        static ThemeHelper()
        {
            // Used as the Configuration foreground in the light and blue schemes.
            var lightGrey = new Color()
            {
                A = 0xFF,
                R = 0x40,
                G = 0x80,
                B = 0x80
            };

            // Used as the dark Separator background, and through greyBrush as the dark
            // DisabledWindowBackground.
            var grey = new Color()
            {
                A = 0xFF,
                R = 0x3C,
                G = 0x3C,
                B = 0x3C
            };
            var greyBrush = new SolidColorBrush(grey);
            // Only Deprecated and Separator set a Background, so every other entry leaves the
            // definitions' existing backgrounds untouched. Tag and RequiredTag are the only italic
            // entries, and no entry sets Bold.
            var light = new ColorScheme()
            {
                MetCalComment = new TextFormat()
                {
                    Foreground = Colors.Green
                },
                Configuration = new TextFormat()
                {
                    Foreground = lightGrey
                },
                Deprecated = new TextFormat()
                {
                    Foreground = Colors.Yellow,
                    Background = Colors.Black
                },
                DoWhile = new TextFormat()
                {
                    Foreground = Colors.BlueViolet
                },
                Header = new TextFormat()
                {
                    Foreground = Colors.Gray
                },
                HeaderBlue = new TextFormat()
                {
                    Foreground = Colors.Blue
                },
                IfElse = new TextFormat()
                {
                    Foreground = Colors.Fuchsia
                },
                Jump = new TextFormat()
                {
                    Foreground = Colors.Red
                },
                Label = new TextFormat()
                {
                    Foreground = Colors.Orange
                },
                Port = new TextFormat()
                {
                    Foreground = Colors.Maroon
                },
                Separator = new TextFormat()
                {
                    Foreground = Colors.Black,
                    Background = Colors.Silver
                },
                Target = new TextFormat()
                {
                    Foreground = Colors.DarkBlue
                },
                Tag = new TextFormat()
                {
                    Foreground = Colors.Green,
                    Italic = true
                },
                RequiredTag = new TextFormat()
                {
                    Foreground = Colors.Green,
                    Italic = true
                },
                DisabledWindowBackground = Brushes.AliceBlue
            };
            ColorSchemes.Add(Themes.Light, light);
            // Same values as the light scheme, entry by entry; this is the scheme used until
            // ActiveTheme is set.
            var blue = new ColorScheme()
            {
                MetCalComment = new TextFormat()
                {
                    Foreground = Colors.Green
                },
                Configuration = new TextFormat()
                {
                    Foreground = lightGrey
                },
                Deprecated = new TextFormat()
                {
                    Foreground = Colors.Yellow,
                    Background = Colors.Black
                },
                DoWhile = new TextFormat()
                {
                    Foreground = Colors.BlueViolet
                },
                Header = new TextFormat()
                {
                    Foreground = Colors.Gray
                },
                HeaderBlue = new TextFormat()
                {
                    Foreground = Colors.Blue
                },
                IfElse = new TextFormat()
                {
                    Foreground = Colors.Fuchsia
                },
                Jump = new TextFormat()
                {
                    Foreground = Colors.Red
                },
                Label = new TextFormat()
                {
                    Foreground = Colors.Orange
                },
                Port = new TextFormat()
                {
                    Foreground = Colors.Maroon
                },
                Separator = new TextFormat()
                {
                    Foreground = Colors.Black,
                    Background = Colors.Silver
                },
                Target = new TextFormat()
                {
                    Foreground = Colors.DarkBlue
                },
                Tag = new TextFormat()
                {
                    Foreground = Colors.Green,
                    Italic = true
                },
                RequiredTag = new TextFormat()
                {
                    Foreground = Colors.Green,
                    Italic = true
                },
                DisabledWindowBackground = Brushes.AliceBlue
            };
            ColorSchemes.Add(Themes.Blue, blue);
            // Uses brighter foregrounds, switches Deprecated to black on gold and Separator to
            // WhiteSmoke on grey, and uses greyBrush as DisabledWindowBackground.
            var dark = new ColorScheme()
            {
                MetCalComment = new TextFormat()
                {
                    Foreground = Colors.ForestGreen
                },
                Configuration = new TextFormat()
                {                    
                    Foreground = Colors.Turquoise
                },
                Deprecated = new TextFormat()
                {
                    Foreground = Colors.Black,
                    Background = Colors.Gold
                },
                DoWhile = new TextFormat()
                {
                    Foreground = Colors.Plum
                },
                Header = new TextFormat()
                {
                    Foreground = Colors.WhiteSmoke
                },
                HeaderBlue = new TextFormat()
                {
                    Foreground = Colors.RoyalBlue
                },
                IfElse = new TextFormat()
                {
                    Foreground = Colors.MediumOrchid
                },
                Jump = new TextFormat()
                {
                    Foreground = Colors.Tomato
                },
                Label = new TextFormat()
                {
                    Foreground = Colors.SandyBrown
                },
                Port = new TextFormat()
                {
                    Foreground = Colors.Firebrick
                },
                Separator = new TextFormat()
                {
                    Foreground = Colors.WhiteSmoke,
                    Background = grey
                },
                Target = new TextFormat()
                {
                    Foreground = Colors.DodgerBlue
                },
                Tag = new TextFormat()
                {
                    Foreground = Colors.ForestGreen,
                    Italic = true
                },
                RequiredTag = new TextFormat()
                {
                    Foreground = Colors.ForestGreen,
                    Italic = true
                },
                DisabledWindowBackground = greyBrush
            };
            ColorSchemes.Add(Themes.Dark, dark);
        }
    }
}
