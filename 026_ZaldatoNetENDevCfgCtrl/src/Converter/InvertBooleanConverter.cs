/*
 * Two-way WPF converter that negates a boolean binding value; null passes through unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Zaldato.Net.ENDevCfgCtrl.Converter
{
    /// <summary>
    /// Changes the boolean value.
    /// </summary>
    public class InvertBooleanConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) 
            {
                return null;
            }
            // The unboxing cast means any non-null value that is not a bool throws
            // InvalidCastException.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) 
            {
                return null;
            }
            // Negating again on the way back restores the source value, so true becomes false and
            // returns as true.
            return !(bool)value;
        }
        #endregion
    }
}
