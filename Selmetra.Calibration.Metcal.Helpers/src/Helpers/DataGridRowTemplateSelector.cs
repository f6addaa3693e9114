/*
 * Binding converter that turns a row item into a boolean flag, for example to pick a row template.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Selmetra.Calibration.Metcal.Events;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public class DataGridRowTemplateSelector : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isLabelRow = false;

            // The flag is true only for a TestPointData whose IsLabelRow is set; null or any other
            // type gives false.
            if (value != null && value is TestPointData)
            {
                isLabelRow = ((TestPointData)value).IsLabelRow;
            }

            return isLabelRow;
        }

        /// <summary>
        /// There is no reverse mapping, so this returns false whatever the input.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
