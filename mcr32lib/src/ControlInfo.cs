using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selmetra.Calibration.Metcal
{
    #region InfoStatement

    /// <summary>
    /// A Textblock that can be added to the info stackpanel on the GUI
    /// </summary>
    public class InfoStatement : TextBlock, I_InfoItem
    {
        #region constants

        /// <summary>The font size heading1.</summary>
        private const double FONT_SIZE_HEADING1 = 14.0;

        /// <summary>The font size heading2.</summary>
        private const double FONT_SIZE_HEADING2 = 14.0;

        /// <summary>The font size heading3.</summary>
        private const double FONT_SIZE_HEADING3 = 10.0;

        /// <summary>The font size normal.</summary>
        private const double FONT_SIZE_NORMAL = 9.0;

        /// <summary>The font size instrument line.</summary>
        private const double FONT_SIZE_INSTRUMENT_LINE = 14.0;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoStatement"/> class.
        /// </summary>
        public InfoStatement()
        {
            // With no heading given, the statement is styled as Heading1.
            setFieldsViaHeading(StatementHeading.Heading1);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="InfoStatement"/> class.
        /// </summary>
        /// <param name="heading">The heading.</param>
        public InfoStatement(StatementHeading heading)
        {
            setFieldsViaHeading(heading);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoStatement"/> class.
        /// </summary>
        /// <param name="brush">The brush.</param>
        /// <param name="fontSize">Size of the font.</param>
        public InfoStatement(Brush brush, double fontSize)
        {
            // Explicit colour and size bypass the heading styles, so font weight and decorations
            // keep their defaults.
            this.Foreground = brush;
            this.FontSize = fontSize;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return this.Text;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Sets the fields via heading.
        /// </summary>
        /// <param name="heading">The heading.</param>
        private void setFieldsViaHeading( StatementHeading heading )
        {
            // Heading1 and Heading2 currently look identical (black, 14); only Heading3, Normal
            // and InstrumentLine differ.
            switch( heading )
            {
                case StatementHeading.Heading1:
                {
                    this.Foreground = Brushes.Black;
                    this.FontSize = FONT_SIZE_HEADING1;
                    break;
                }

                case StatementHeading.Heading2:
                {
                    this.Foreground = Brushes.Black;
                    this.FontSize = FONT_SIZE_HEADING2;
                    break;
                }

                case StatementHeading.Heading3:
                {
                    this.Foreground = Brushes.DarkGreen;
                    this.FontSize = FONT_SIZE_HEADING3;
                    break;
                }
                case StatementHeading.Normal:
                {
                    this.Foreground = Brushes.Black;
                    this.FontSize = FONT_SIZE_NORMAL;
                    break;
                }
                case StatementHeading.InstrumentLine:
                {
                    // Only instrument lines are bold and underlined; no other case resets weight
                    // or decoration, so these settings are meant to be applied once, at
                    // construction.
                    FontWeight = System.Windows.FontWeights.Bold;
                    TextDecorations = System.Windows.TextDecorations.Underline;
                    this.Foreground = Brushes.Black;
                    this.FontSize = FONT_SIZE_INSTRUMENT_LINE;
                    break;
                }
                // Unknown headings fall back to the Normal style.
                default:
                {
                    Foreground = Brushes.Black;
                    FontSize = FONT_SIZE_NORMAL;
                    break;
                }

            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <value>The size.</value>
        public double Size
        {
            get
            {
                return FontSize;
            }
        }

        /// <summary>
        /// Gets the color brush.
        /// </summary>
        /// <value>The color brush.</value>
        public Brush ColorBrush
        {
            get
            {
                return Foreground;
            }
        }

        #endregion


    }

    #endregion

    #region InfoSeparatorStatement

    /// <summary>
    /// A Separator that can be added to the info stackpanel on the GUI
    /// </summary>
    /// <remarks>Current space the info "heading" character of a "+" occupies is specified as a height of 14.  Here we add an 
    /// additional space of 4 (14+4=18 to total a 20 height space)</remarks>
    public class InfoSeparatorStatement : Separator , I_InfoItem
    {
        #region constants

        /// <summary>The spacing height.</summary>
        private const int SPACING_HEIGHT = 4;

        /// <summary>The line thickness.</summary>
        private const double LINE_THICKNESS = 0.8;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoSeparatorStatement"/> class.
        /// </summary>
        public InfoSeparatorStatement()
        {
            //define colors here
            var lightGrayBrush = new SolidColorBrush();
            // Fully opaque light grey for the separator line.
            lightGrayBrush.Color = Color.FromArgb(255, 222, 222, 222);

            this.BorderBrush = lightGrayBrush;
            this.BorderThickness = new System.Windows.Thickness( LINE_THICKNESS );
            // Four units above and below the line give the extra spacing described in the class
            // remarks.
            this.Margin = new System.Windows.Thickness( 0, SPACING_HEIGHT, 0, SPACING_HEIGHT );
        }

        #endregion


    }

    #endregion

    #region InfoItemsCollection

    /// <summary>
    /// A collection of info items displayed in the info stackpanel on the GUI: Statements and Separators
    /// </summary>
    public class InfoItemsCollection : System.Collections.ObjectModel.ObservableCollection<I_InfoItem>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoItemsCollection"/> class.
        /// </summary>
        public InfoItemsCollection()
        { }

        #endregion


    }

    #endregion

    #region SustainedItemsObservableCollection

    /// <summary>
    /// A collection of items displayed in the status/progress box on the info panel of the GUI
    /// </summary>
    public class SustainedItemsObservableCollection : System.Collections.ObjectModel.ObservableCollection<ISustainedDisplayItem>
    {
        #region static

        /// <summary>The next position.</summary>
        private static int _nextPosition = 1;

        #endregion

        #region public methods

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public new void Add(ISustainedDisplayItem item)
        {
            // Null items are ignored without error, and they do not use up a position number.
            if (item != null)
            {
                // Positions come from one static counter shared by every collection, so they keep
                // rising across collections and are never reused; the first item ever added gets
                // 1.
                item.Position = _nextPosition;
                // Interlocked makes the increment atomic, but reading into Position and
                // incrementing are two separate steps, so concurrent adds may still receive the
                // same number.
                System.Threading.Interlocked.Increment(ref _nextPosition);
                base.Add(item);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SustainedItemsObservableCollection"/> class.
        /// </summary>
        public SustainedItemsObservableCollection()
        { }

        #endregion

    }

    #endregion

    #region HeadStatement

    /// <summary>
    /// A heasd statement that will always be displayed at the top-left corner of the info/progress/status stack panel
    /// </summary>
    public sealed class HeadStatement : TextBlock, ISustainedDisplayItem
    {
        #region constants

        /// <summary>The font size heading.</summary>
        private const double FONT_SIZE_HEAD = 14.0;

        #endregion

        #region fields

        /// <summary>The singleton</summary>
        private static readonly HeadStatement _singleton = new HeadStatement();

        #endregion

        #region constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="HeadStatement"/> class from being created.
        /// </summary>
        private HeadStatement()
        {
            // The three sustained statements are single instances shared by everyone; a WPF
            // element can have only one visual parent, so each can be shown in just one place at a
            // time.
            this.Foreground = new SolidColorBrush( Color.FromArgb( 255, 77, 77, 77 ) );
            this.FontSize = FONT_SIZE_HEAD;
            // Left padding of 20 and top padding of 10 set the head apart from the panel edge;
            // Head2Statement uses a top padding of 2 so it sits close beneath.
            this.Padding = new System.Windows.Thickness( 20, 10, 0, 0 );
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>A reference to the single HeadStatement</returns>
        public static HeadStatement GetInstance()
        {
            return _singleton;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <value>The size.</value>
        public double Size
        {
            get
            {
                return FontSize;
            }
        }

        /// <summary>
        /// Gets the color brush.
        /// </summary>
        /// <value>The color brush.</value>
        public Brush ColorBrush
        {
            get
            {
                return Foreground;
            }
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public int Position
        { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        string ISustainedDisplayItem.Text
        {
            // Explicit implementation lets the interface set the text while TextBlock.Text remains
            // the stored value.
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        #endregion
    }

    #endregion

    #region Head2Statement

    /// <summary>
    /// A secondary head statement that will always be displayed at the top of the info/progress/status stack panel
    /// </summary>
    public sealed class Head2Statement : TextBlock, ISustainedDisplayItem
    {
        #region constants

        /// <summary>The font size head 2.</summary>
        private const double FONT_SIZE_HEAD_2 = 14.0;

        #endregion

        #region fields

        /// <summary>The singleton</summary>
        private static readonly Head2Statement _singleton = new Head2Statement();

        #endregion

        #region constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="Head2Statement"/> class from being created.
        /// </summary>
        private Head2Statement()
        {
            this.Foreground = new SolidColorBrush( Color.FromArgb( 255, 77, 77, 77 ) );
            this.FontSize = FONT_SIZE_HEAD_2;
            this.Padding = new System.Windows.Thickness( 20, 2, 0, 0 );
        }

        #endregion 

        #region public methods

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>A reference to the single Head2Statement</returns>
        public static Head2Statement GetInstance()
        {
            return _singleton;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <value>The size.</value>
        public double Size
        {
            get
            {
                return FontSize;
            }
        }

        /// <summary>
        /// Gets the color brush.
        /// </summary>
        /// <value>The color brush.</value>
        public Brush ColorBrush
        {
            get
            {
                return Foreground;
            }
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public int Position
        { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        string ISustainedDisplayItem.Text
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        #endregion
    }

    #endregion

    #region StatusStatement

    /// <summary>
    /// A status statement that will always be displayed at the bottom of the info/progress/status stack panel
    /// </summary>
    public sealed class StatusStatement : TextBlock, ISustainedDisplayItem
    {
        #region constants

        /// <summary>The font size of status.</summary>
        private const double FONT_SIZE_OF_STATUS = 14.0;

        #endregion

        #region fields

        /// <summary>The singleton</summary>
        private static readonly StatusStatement _singleton = new StatusStatement();

        #endregion

        #region constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="StatusStatement"/> class from being created.
        /// </summary>
        private StatusStatement()
        {
            this.Foreground = new SolidColorBrush( Color.FromArgb( 255, 77, 77, 77 ) );
            this.FontSize = FONT_SIZE_OF_STATUS;
            // A bottom padding of 10 gives the status line space below it, as the last item in the
            // panel.
            this.Padding = new System.Windows.Thickness( 20, 2, 0, 10 );
        }
        #endregion

        #region public methods

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>A reference to the single StatusStatement</returns>
        public static StatusStatement GetInstance()
        {
            return _singleton;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <value>The size.</value>
        public double Size
        {
            get
            {
                return FontSize;
            }
        }

        /// <summary>
        /// Gets the color brush.
        /// </summary>
        /// <value>The color brush.</value>
        public Brush ColorBrush
        {
            get
            {
                return Foreground;
            }
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public int Position
        { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        string ISustainedDisplayItem.Text
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        #endregion


    }

    #endregion


}
