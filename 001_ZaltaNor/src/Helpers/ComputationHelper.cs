using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;
using MathNet.Numerics.Statistics;
using OxyPlot.Axes;
using ZaltaNor.Enumerations;
using ZaltaNor.Models;

namespace ZaltaNor.Helpers
{
    /// <summary>
    /// Computes a symptom's value on every sub-segment of the marked spans.
    /// </summary>
    public static class ComputationHelper
    {
        private const double SecondsPerDay = 24 * 60 * 60;

        /// <summary>
        /// The limits in Hz of each band, as the SymptomRange labels give them.
        /// </summary>
        private static readonly Dictionary<SymptomRange, double[]> Bands = new Dictionary<SymptomRange, double[]>
        {
            {SymptomRange.Alpha, new[] {8d, 12d}},
            {SymptomRange.Beta, new[] {12d, 30d}},
            {SymptomRange.Gamma, new[] {30d, 50d}},
            {SymptomRange.Delta, new[] {0.5, 4d}},
            {SymptomRange.Theta, new[] {4d, 7d}},
            {SymptomRange.SleepSpindles, new[] {12d, 14d}}
        };

        /// <summary>
        /// For each span, its sub-segments with their Value, each carrying the span's Color. X values
        /// are DateTimeAxis values whose origin, today's midnight, is the recording's first sample.
        /// </summary>
        public static List<List<Segment>> ComputeSymptomsForSegments(Segment[] segments, List<float> series,
            SymptomRange? range, double samplingFrequency, ComputationalMethod method)
        {
            var origin = DateTimeAxis.ToDouble(DateTime.UtcNow.Date);
            var result = new List<List<Segment>>();
            foreach (var segment in segments)
            {
                var values = new List<Segment>();
                foreach (var subsegment in segment.Subsegments)
                {
                    var start = ToSampleIndex(subsegment.StartX, origin, samplingFrequency, series.Count);
                    var end = ToSampleIndex(subsegment.EndX, origin, samplingFrequency, series.Count);
                    var samples = series.GetRange(start, end - start).Select(x => (double)x).ToArray();
                    values.Add(new Segment(subsegment.StartX, subsegment.EndX)
                    {
                        Value = Compute(samples, range, samplingFrequency, method),
                        Color = segment.Color
                    });
                }
                result.Add(values);
            }

            return result;
        }

        /// <summary>
        /// Marks past the end of the recording get no samples.
        /// </summary>
        private static int ToSampleIndex(double x, double origin, double samplingFrequency, int count)
        {
            var index = (int)Math.Round((x - origin) * SecondsPerDay * samplingFrequency);
            return Math.Max(0, Math.Min(count, index));
        }

        private static double Compute(double[] samples, SymptomRange? range, double samplingFrequency,
            ComputationalMethod method)
        {
            if (samples.Length == 0)
                return double.NaN;

            switch (method)
            {
                case ComputationalMethod.MEAN:
                    return samples.Mean();
                case ComputationalMethod.MIN:
                    return samples.Minimum();
                case ComputationalMethod.MAX:
                    return samples.Maximum();
                case ComputationalMethod.STD:
                    return samples.StandardDeviation();
                case ComputationalMethod.KURTOSIS:
                    return samples.Kurtosis();
                case ComputationalMethod.SKEWNESS:
                    return samples.Skewness();
                default:
                    return ComputeSpectral(samples, Bands[range.Value], samplingFrequency, method);
            }
        }

        /// <summary>
        /// FFT: the mean one-sided amplitude in the band; PSDA: 10·log10 of the mean one-sided power
        /// spectral density in the band; PSDR: 10·log10 of the band's share of the total power.
        /// </summary>
        private static double ComputeSpectral(double[] samples, double[] band, double samplingFrequency,
            ComputationalMethod method)
        {
            var n = samples.Length;
            var spectrum = samples.Select(x => new Complex(x, 0)).ToArray();
            Fourier.Forward(spectrum, FourierOptions.Matlab);

            var bandAmplitudes = new List<double>();
            var bandDensities = new List<double>();
            var totalDensity = 0d;
            // Every bin between DC and Nyquist also stands for its negative-frequency mirror.
            for (var k = 0; k <= n / 2; k++)
            {
                var factor = k == 0 || 2 * k == n ? 1 : 2;
                var magnitude = spectrum[k].Magnitude;
                var density = factor * magnitude * magnitude / (samplingFrequency * n);
                totalDensity += density;

                var frequency = k * samplingFrequency / n;
                if (frequency < band[0] || frequency > band[1])
                    continue;
                bandAmplitudes.Add(factor * magnitude / n);
                bandDensities.Add(density);
            }

            switch (method)
            {
                case ComputationalMethod.FFT:
                    return bandAmplitudes.Mean();
                case ComputationalMethod.PSDA:
                    return 10 * Math.Log10(bandDensities.Mean());
                default:
                    return 10 * Math.Log10(bandDensities.Sum() / totalDensity);
            }
        }
    }
}
