/*
 * Value converters for XAML bindings; only InvertBoolConvertor converts back, and the others throw
 * NotSupportedException.
 */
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
        /// <summary>
        /// Only a boxed true gives false, and null or a non-bool gives true. ConvertBack does the
        /// same, so two-way bindings round-trip.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    /// <summary>
    /// A list as its items' names, joined with commas.
    /// </summary>
    public abstract class ListToStrConverter<T> : IValueConverter
    {
        protected abstract string Name(T item);

        /// <summary>
        /// A value that is not an IEnumerable&lt;T&gt; gives an empty string. Categories named Food
        /// and Cafe give "Food, Cafe", and a null name leaves an empty slot between commas.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.Join(", ", (value as IEnumerable<T> ?? Enumerable.Empty<T>()).Select(Name));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class BizListToStrConverter : ListToStrConverter<BusinessCategory>
    {
        protected override string Name(BusinessCategory item) => item.BusinessTypeName;
    }

    public class PaymentTypeListToStrConverter : ListToStrConverter<PaymentType>
    {
        protected override string Name(PaymentType item) => item.TypeName;
    }

    public class FeatureListToStrConverter : ListToStrConverter<Feature>
    {
        protected override string Name(Feature item) => item.FeatureName;
    }
}
