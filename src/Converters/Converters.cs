using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Synolin.Models;
using Xamarin.Forms;

namespace Synolin.Converters
{
    /// <summary>
    /// True for a number above zero.
    /// </summary>
    public class NumToBoolConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && System.Convert.ToDouble(value) > 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class InvertBoolConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    public class BizListToStrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.Join(", ", (value as IEnumerable<BusinessCategory> ?? new BusinessCategory[0]).Select(x => x.BusinessTypeName));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class PaymentTypeListToStrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.Join(", ", (value as IEnumerable<PaymentType> ?? new PaymentType[0]).Select(x => x.TypeName));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class FeatureListToStrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.Join(", ", (value as IEnumerable<Feature> ?? new Feature[0]).Select(x => x.FeatureName));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
