using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selmetra.Calibration.Metcal.Helpers;
using Point = System.Windows.Point;
using Image = System.Windows.Controls.Image;
using L = Metcal.i18n.L;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    public partial class PicWindow : Window, IDisposable
    {
        public static readonly int Yes = 0;
        public static readonly int No = 1;
        public static readonly int Terminate = 2;
        public static readonly int Error = -1;

        private Stream stream = null;

        /// <summary>
        /// Starts as Terminate, so a window closed without a button click reports Terminate.
        /// </summary>
        private int returnValue = Terminate;

        private List<TextOverlay> overlays = new List<TextOverlay>();

        private TextFont font = null;

        private PicWindow()
        {
            InitializeComponent();

            Title = L.Instance.__("M_DIB_TITLE");
            btnYes.Content = L.Instance.__("MCMB_Yes");
            btnNo.Content = L.Instance.__("MCMB_No");
            btnTerminate.Content = L.Instance.__("MCMB_Terminate");

            // Set up the picture window so that its owner is the
            // main window of the application.  This will result in
            // the dialog being moved by Windows to the other monitor
            // on a 2-monitor system (as well as the help system
            // knowing which monitor to display on), and guarantee
            // that the dialog never moves behind its parent.
            if (WindowHelper.MainWindow != null)
            {
                Owner = WindowHelper.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            // Limit the max width and max height to the actual monitor's display width/height.
            MaxWidth = SystemParameters.WorkArea.Width;
            // Keeps the window within the work area once SizeToContent lets it grow to the
            // picture's pixel size.
            MaxHeight = SystemParameters.WorkArea.Height;

            // Add an event handler: signal that this button was pressed if
            // someone is interested.
            btnYes.Click += (source, args) =>
            {
                returnValue = Yes;
                Close();
            };

            // Add an event handler: signal that this button was pressed if
            // someone is interested.
            btnNo.Click += (source, args) =>
            {
                returnValue = No;
                Close();
            };

            // Add an event handler: signal that this button was pressed if
            // someone is interested.
            btnTerminate.Click += (source, args) =>
            {
                returnValue = Terminate;
                Close();
            };

            // Add an event handler: make sure we are brought to the
            // front and cannot be moved behind our parent when we
            // are activated & remove the close button/control box.
            Activated += (source, args) =>
            {
                WindowHelper.BringToTop(this);
                WindowHelper.DisableCloseButton(this);
                WindowHelper.RemoveControlBox(this);
            };

            // Add an event handler: bring the yes button to the
            // front when the window is fully rendered.
            ContentRendered += (source, args) =>
            {
                btnYes.Focus();
                // Auto-sizing is turned on only after the first render, when the image limits set
                // in ViewPicture are in place.
                SizeToContent = SizeToContent.WidthAndHeight;
            };

            this.Loaded += (source, args) =>
            {
                // Loaded always resets the font to Consolas at size 10, replacing any font the
                // caller set before showing the window.
                SetFont("Consolas", "", 10);

                int n = overlays.Count;
                List<TextBlockAdorner> adorners = new List<TextBlockAdorner>(n);
                foreach (TextOverlay textO in overlays)
                {
                    Style s = new Style(typeof(TextBlock));
                    if (font.Family != null) s.Setters.Add(new Setter(TextBlock.FontFamilyProperty, new FontFamily(font.Family)));
                    if (font.Size.HasValue) s.Setters.Add(new Setter(TextBlock.FontSizeProperty, (double)font.Size));

                    TextBlock t = new TextBlock();

                    t.Text = textO.Text;
                    s.Setters.Add(new Setter(TextBlock.ForegroundProperty, textO.ColorForeground));
                    s.Setters.Add(new Setter(TextBlock.BackgroundProperty, textO.ColorBackground));

                    t.Style = s;

                    // Overlays are adorners on the image, so they draw above the picture; this
                    // needs the image to be in a loaded visual tree.
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(image);
                    TextBlockAdorner adorner = new TextBlockAdorner(image, t);
                    adorner.Location = LocationToPixels(textO.Location, image.RenderSize);
                    layer.Add(adorner);
                    adorners.Add(adorner);
                };

                // Add an event handler: signal that the window size changed
                SizeChanged += (source2, args2) =>
                {
                    for (int i = 0; i < n; i++)
                    {
                        adorners[i].Location = LocationToPixels(overlays[i].Location, image.RenderSize);
                    }
                };
            };
        }

        /// <summary>
        /// Maps an 80-column by 24-row text grid onto the image. For example, on a 400x240 image,
        /// column 40 and row 12 give the pixel point (200, 120).
        /// </summary>
        private static Point LocationToPixels(Point location, Size imageSize)
        {
            double px = imageSize.Width / 80.0 * location.X;
            double py = imageSize.Height / 24.0 * location.Y;

            return new Point(px, py);
        }

        public int ViewPicture()
        {
            try
            {
                System.Drawing.Image img = null;
                // File streams are wrapped in a DotNetZip CRC stream before decoding; other
                // streams are decoded directly.
                if (stream.GetType().Equals(typeof(FileStream)))
                {
                    img = System.Drawing.Image.FromStream(new Ionic.Crc.CrcCalculatorStream(stream));
                }
                else
                {
                    img = System.Drawing.Image.FromStream(stream);
                }

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    BitmapImage bitmap = new BitmapImage();

                    bitmap.BeginInit();
                    bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    // Re-encoding to BMP in memory turns a System.Drawing image into a WPF
                    // BitmapImage; the seek back to 0 is needed before WPF reads the stream.
                    img.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    bitmap.StreamSource = memoryStream;
                    bitmap.EndInit();

                    image.Source = bitmap;
                    // Caps the displayed image at its native pixel size, so Uniform stretch can
                    // shrink it but never enlarge it.
                    image.MaxWidth = bitmap.PixelWidth;
                    image.MaxHeight = bitmap.PixelHeight;

                    // ShowDialog runs inside the using block, so the memory stream is still open
                    // while the window renders from it.
                    ShowDialog();
                }
            }
            catch
            {
                // Any decode or display failure returns Error (-1) instead of throwing to the
                // caller.
                returnValue = Error;
            }

            return returnValue;
        }

        public static PicWindow PicE(Stream stream)
        {
            return new PicWindow { stream = stream };
        }

        public static PicWindow Pic(Stream stream)
        {
            PicWindow pw = new PicWindow { stream = stream };
            pw.btnYes.Content = L.Instance.__("MCMB_Advance");
            // Removes the No button, the middle child, leaving Advance, which returns Yes, and
            // Terminate.
            pw.buttons.Children.RemoveAt(1);
            return pw;
        }

        public void SetFont(string family, string style, double? size)
        {
            font = new TextFont(family, style, size);
        }

        public void SetText(string text, Point location)
        {
            overlays.Add(new TextOverlay(text, location, SystemColors.WindowTextBrush, SystemColors.WindowBrush));
        }

        /// <summary>
        /// Row and column are swapped into a Point's (X = column, Y = row), the form
        /// LocationToPixels expects.
        /// </summary>
        public void SetText(string str, double row, double col)
        {
            SetText(str, new Point(col, row));
        }

        /// <summary>
        /// Disposes only the stream handed to Pic or PicE; the window itself is not closed.
        /// </summary>
        public void Dispose()
        {
            if (stream != null)
            {
                stream.Dispose();
            }
        }

        private void StopBeeper(bool forceStop)
        {
            Beeper.Instance.Stop(forceStop);
        }

        private void Window_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            StopBeeper(false);
        }
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Beeper.Instance.Beep();
        }
    }

    internal class TextFont
    {
        public readonly string Family;
        public readonly string Style;
        public readonly double? Size;

        public TextFont(string family, string style, double? size)
        {
            Family = family;
            Style = style;
            Size = size;
        }
    }

    internal class TextOverlay
    {
        public readonly string Text;
        public readonly Point Location;
        public readonly Brush ColorForeground;
        public readonly Brush ColorBackground;

        public TextOverlay(string text, Point location, Brush colorForeground, Brush colorBackground)
        {
            Text = text;
            Location = location;
            ColorForeground = colorForeground;
            ColorBackground = colorBackground;
        }
    }
}
