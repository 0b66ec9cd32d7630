/*
 * Multi-binding converter that yields true only when the first N bound values are all true, with N
 * given as the converter parameter.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Zaldato.Net.ENDevCfgCtrl.Converter
{
    /// <summary>
    /// Converter for multibinding with boolean values. All booleans must be true.
    /// </summary>
    public class MultiBooleanConverter : IMultiValueConverter 
    { 
        #region IMultiValueConverter Members 
 
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) 
        {
            // The parameter must be a numeric string, e.g. "3"; null or non-numeric text makes
            // int.Parse throw.
            int length = int.Parse((string)parameter);

            // Only the first N entries are checked, so any extra values are ignored; values must
            // hold at least N entries, each a boxed bool.
            for (int i = 0; i < length; i++)
            {
                if (!(bool)values[i])
                {
                    return false;
                }
            }
            return true;              
        } 

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) 
        { 
            // One-way only: binding back to the sources is rejected.
            throw new NotSupportedException(); 
        } 
 
        #endregion 
    } 
}
