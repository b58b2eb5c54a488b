/*
 * Formats a slider position given in seconds as an "hh:mm:ss" string. A markup extension exposes
 * one shared converter, created lazily under a double-checked lock.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Markup;

namespace ZaltaNor.Converters
{
    public class SliderValueExtension : MarkupExtension
    {
        public SliderValueExtension()
        { }

        public override object ProvideValue( IServiceProvider serviceProvider )
        {
            return SliderValueConverter.Instance;
        }
    }

    public class SliderValueConverter : IValueConverter
    {
        [System.ComponentModel.Browsable( false )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        private static readonly object InstanceSingletonLock = new object();
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        [System.ComponentModel.Browsable( false )]
        private static volatile SliderValueConverter _instance;

        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // System.Convert.ToInt32 rounds a fractional double to the nearest integer, with
            // halves going to the even one, so 2.5 becomes 2.
            int second = System.Convert.ToInt32(value);

            // Splits total seconds by integer division: 3725 becomes 1 hour, 62 % 60 = 2 minutes,
            // and 5 seconds, giving "01:02:05". Hours also wrap at 60, so 216000 seconds shows as
            // "00:00:00".
            return string.Format("{0:00}:{1:00}:{2:00}", second / 60 / 60 % 60, second / 60 % 60, second % 60);
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same double-checked locking as the icon converter: fast path without the lock, a
        /// re-check under the lock, and release only if the lock was acquired.
        /// </summary>
        public static SliderValueConverter Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                bool gotLock = false;

                try
                {
                    System.Threading.Monitor.Enter(InstanceSingletonLock, ref gotLock);

                    if (_instance != null)
                        return _instance;

                    _instance = new SliderValueConverter();
                }
                finally
                {
                    if (gotLock)
                        System.Threading.Monitor.Exit(InstanceSingletonLock);
                }

                return _instance;
            }
        }

        /// <summary>
        /// Private, so the markup extension and Instance are the only sources of the converter.
        /// </summary>
        private SliderValueConverter()
        { }
    }
}
