/*
 * Keeps one shared, non-activating window titled DANGER that cancels its own close requests. It
 * places itself near the top-right corner of an owner whose position is given in device pixels.
 * SetOwnerTopRightPixels must run before the window loads, because the Loaded handler is the only
 * place that reads those values.
 */
using System.Windows;

namespace Selmetra.Calibration.Metcal.Dialogs
{
    /// <summary>
    /// Interaction logic for SafetyWindow.xaml
    /// </summary>
    public partial class SafetyWindow : Window
    {
        /// <summary>
        /// Created once at type load and exposed through Singleton, which is why the constructor is
        /// private.
        /// </summary>
        private static readonly SafetyWindow singleton = new SafetyWindow();

        private double ownerTop;

        private double ownerRight;

        private SafetyWindow()
        {
            InitializeComponent();

            this.Title = "DANGER";

            this.ShowActivated = false;

            this.Closing += (src, args) =>
            {
                if (this == src) args.Cancel = true; // someone else cannot close this
            };

            Loaded += (src, args) =>
            {
                PresentationSource source = PresentationSource.FromVisual(this);
                // Device-to-DIP scale factors, for example 0.8 at 120 DPI, so a right edge at 1000
                // px becomes 800.
                double tx = source.CompositionTarget.TransformFromDevice.M11;
                double ty = source.CompositionTarget.TransformFromDevice.M22;

                // This sets the right edge 10 units inside the owner's right edge, giving Left =
                // 800 - width - 10 in the example.
                this.Left = (this.ownerRight * tx) - this.ActualWidth - 10;
                this.Top = (this.ownerTop * ty) + SystemParameters.CaptionHeight + 10;

                // if we appear off the screen on the right or bottom, move us back a little
                double maxX = SystemParameters.FullPrimaryScreenWidth - this.ActualWidth;
                double maxY = SystemParameters.FullPrimaryScreenHeight - this.ActualHeight;
                // Clamped to the primary screen only.
                if (this.Left > maxX) this.Left = maxX;
                if (this.Top > maxY) this.Top = maxY;
            };
        }

        public static SafetyWindow Singleton
        {
            get { return SafetyWindow.singleton; }
        }

        public void SetOwnerTopRightPixels(int top, int right)
        {
            this.ownerTop = top;
            this.ownerRight = right;
        }
    }
}
