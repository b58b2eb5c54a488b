using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot.Axes;
using ZaltaNor.Models;

namespace ZaltaNor.Converters
{
    public static class MarkupConverter
    {
        /// <summary>
        /// Sixteen distinct colours, as RGB; the markup labels take them by index.
        /// </summary>
        private static readonly byte[][] Palette =
        {
            new byte[] {31, 119, 180}, new byte[] {255, 127, 14}, new byte[] {44, 160, 44},
            new byte[] {214, 39, 40}, new byte[] {148, 103, 189}, new byte[] {140, 86, 75},
            new byte[] {227, 119, 194}, new byte[] {127, 127, 127}, new byte[] {188, 189, 34},
            new byte[] {23, 190, 207}, new byte[] {0, 0, 128}, new byte[] {128, 0, 0},
            new byte[] {0, 128, 128}, new byte[] {128, 128, 0}, new byte[] {255, 215, 0},
            new byte[] {0, 0, 0}
        };

        /// <summary>
        /// One annotation per mark, its ToolTip the mark's name; every distinct name has its own
        /// Fill. The recording starts at today's midnight, as on the application's time axes.
        /// </summary>
        public static List<Annotation> MarkingToAnnotations(MarkingModel markingModel)
        {
            var date = DateTime.UtcNow.Date;
            var names = markingModel.Marks.Select(x => x.Name).Distinct().ToList();
            return markingModel.Marks.Select(mark =>
            {
                var start = date + TimeSpan.Parse(mark.Start);
                return new Annotation
                {
                    MinimumX = DateTimeAxis.ToDouble(start),
                    MaximumX = DateTimeAxis.ToDouble(start + TimeSpan.Parse(mark.Duration)),
                    Fill = GetFillByIndex(names.IndexOf(mark.Name)),
                    ToolTip = mark.Name
                };
            }).ToList();
        }

        /// <summary>
        /// The palette's colour at the index, opaque; past sixteen the colours repeat.
        /// </summary>
        public static AnnotationFill GetFillByIndex(int index)
        {
            var rgb = Palette[index % Palette.Length];
            return new AnnotationFill {A = 255, R = rgb[0], G = rgb[1], B = rgb[2]};
        }
    }
}
