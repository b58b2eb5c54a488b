/*
 * Converts a System.Drawing.Icon into a WPF BitmapSource so icons can be bound to image sources. A
 * markup extension hands out one shared converter, which is created on first use under a
 * double-checked lock.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using Icon = System.Drawing.Icon;

namespace ZaltaNor.Converters
{
    public class IconToImageSourceExtension : MarkupExtension
    {
        public IconToImageSourceExtension()
        { }

        /// <summary>
        /// Every use in XAML receives the same converter instance rather than a new object.
        /// </summary>
        public override object ProvideValue( IServiceProvider serviceProvider )
        {
            return IconToImageSourceConverter.Instance;
        }
    }

    public class IconToImageSourceConverter : IValueConverter
    {
        [System.ComponentModel.Browsable( false )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        private static readonly object InstanceSingletonLock = new object();
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        [System.ComponentModel.Browsable( false )]
        private static volatile IconToImageSourceConverter _instance;

        /// <summary>
        /// Any value that is not an Icon, null included, is logged as a trace warning and converts
        /// to null. Int32Rect.Empty copies the whole icon at its own size.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            Icon icon = value as Icon;
            if( icon == null )
            {
                Trace.TraceWarning( "Attempted to convert {0} instead of Icon object in IconToImageSourceConverter", value );
                return null;
            }
            return Imaging.CreateBitmapSourceFromHIcon( icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions() );
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The volatile read lets callers skip the lock once the instance exists. Monitor.Enter
        /// with gotLock makes sure the finally block releases only a lock that was actually taken.
        /// The second check inside the lock stops two racing threads from each creating an
        /// instance.
        /// </summary>
        public static IconToImageSourceConverter Instance
        {
            get
            {
                if( _instance != null )
                    return _instance;

                bool gotLock = false;

                try
                {
                    System.Threading.Monitor.Enter( InstanceSingletonLock, ref gotLock );

                    if( _instance != null )
                        return _instance;

                    _instance = new IconToImageSourceConverter();
                }
                finally
                {
                    if( gotLock )
                        System.Threading.Monitor.Exit( InstanceSingletonLock );
                }

                return _instance;
            }
        }

        /// <summary>
        /// A private constructor makes Instance the only way to obtain the converter.
        /// </summary>
        private IconToImageSourceConverter()
        { }
    }
}
