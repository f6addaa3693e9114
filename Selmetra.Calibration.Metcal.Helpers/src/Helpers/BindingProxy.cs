using System.Windows;

namespace Selmetra.Calibration.Metcal.Helpers
{
    /// <summary>
    /// A Freezable takes part in inheriting the DataContext even when placed in Resources. This
    /// lets elements outside the visual tree bind to Data.
    /// </summary>
    public class BindingProxy : Freezable
    {
        #region FrameworkElement

        protected override Freezable CreateInstanceCore()
        {
            // Freezable requires this override to create clones.
            return new BindingProxy();
        }

        #endregion

        #region Data

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        #endregion
    }
}
