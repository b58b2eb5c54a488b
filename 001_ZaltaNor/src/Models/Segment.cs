using System;
using System.Collections.Generic;

namespace ZaltaNor.Models
{
    /// <summary>
    /// One marked span from StartX to EndX (DateTimeAxis values, in days), split into sub-segments
    /// of the given duration. The last sub-segment may be shorter and always ends at EndX.
    /// </summary>
    public class Segment
    {
        /// <summary>
        /// A span within this fraction of a sub-segment over whole sub-segments is rounding, not a
        /// further sub-segment.
        /// </summary>
        private const double Tolerance = 1e-6;

        public double StartX { get; set; }

        public double EndX { get; set; }

        public double Value { get; set; }

        public SegmentColor Color { get; set; }

        public List<Segment> Subsegments { get; private set; }

        public Segment(double startX, double endX, TimeSpan durationOfSubsegments)
        {
            StartX = startX;
            EndX = endX;
            Subsegments = new List<Segment>();

            var step = durationOfSubsegments.TotalDays;
            var count = (int)Math.Ceiling((endX - startX) / step - Tolerance);
            for (var i = 0; i < count; i++)
            {
                var end = i == count - 1 ? endX : startX + (i + 1) * step;
                Subsegments.Add(new Segment(startX + i * step, end));
            }
        }

        /// <summary>
        /// A single span with no sub-segments of its own.
        /// </summary>
        public Segment(double startX, double endX)
        {
            StartX = startX;
            EndX = endX;
        }
    }
}
