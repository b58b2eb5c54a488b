using System.Windows.Media;
using ZaltaNor.Converters;

namespace ZaltaNor.Helpers
{
    public static class ColorHelper
    {
        /// <summary>
        /// A distinct colour for each index 0 to 15, the same as the marking file's labels take.
        /// </summary>
        public static SolidColorBrush GetSolidColorBrushByIndex(int index)
        {
            var fill = MarkupConverter.GetFillByIndex(index);
            return new SolidColorBrush(Color.FromRgb(fill.R, fill.G, fill.B));
        }
    }
}
