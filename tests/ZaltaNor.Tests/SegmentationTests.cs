/*
 * Checks the symptom computations on a shared night. The fixture turns a three-line hypnogram into
 * three 30-second marks and cuts each mark into 10-second sub-segments. It then writes an EDF file
 * and reads back its EEG alone as one series. Ten seconds at 100 Hz hold 1000 samples, which is
 * exactly 100 cycles of the 10 Hz wave, so every sub-segment should yield the same statistics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EDFToolkit;
using OxyPlot.Axes;
using ZaltaNor.Converters;
using ZaltaNor.Enumerations;
using ZaltaNor.Helpers;
using ZaltaNor.Models;

namespace ZaltaNor.Tests
{
    /// <summary>
    /// The converter's marking of a 90-second night, split into 10-second sub-segments and
    /// computed on an EDF recording whose EEG is 10 + 50·cos(2π·10 Hz·t) uV.
    /// </summary>
    public class SegmentationTests : IClassFixture<SegmentationTests.Night>
    {
        /// <summary>
        /// xUnit builds this fixture once and shares it with every test in the class.
        /// </summary>
        public class Night
        {
            public readonly Segment[] Segments;
            public readonly EdfDataRecord[] Records;
            public readonly List<float> Series;
            public readonly double SamplingFrequency;

            public Night()
            {
                var folder = Hypnogram2MarkingRunner.NewFolder();
                File.WriteAllLines(Path.Combine(folder, "night.txt"), new[] {"5", "2", "4"});
                Hypnogram2MarkingRunner.Run(folder, "night.txt");
                var marking = XmlHelper.Deserialize<MarkingModel>(Path.Combine(folder, "night.marking.xml"));
                // MinimumX and MaximumX bound each annotation on the time axis, and each mark
                // becomes a segment cut into 10-second pieces.
                Segments = MarkupConverter.MarkingToAnnotations(marking)
                    .Select(x => new Segment(x.MinimumX, x.MaximumX, TimeSpan.FromSeconds(10))
                    {
                        Color = new SegmentColor {R = x.Fill.R, G = x.Fill.G, B = x.Fill.B, A = 128}
                    }).ToArray();

                var edf = Path.Combine(folder, "night.edf");
                // The constant 50 Hz ECG is a second signal, which the reader is asked to leave
                // out.
                EdfFileWriter.Write(edf, 90, ("ECG", 50, t => -70),
                    ("EEG", 100, t => 10 + 50 * Math.Cos(2 * Math.PI * 10 * t)));
                var header = EdfReader.ReadEdfHeader(edf);
                var signalsHeader = EdfReader.ReadEdfSignalHeader(edf, header);
                Records = EdfReader.ReadEdfDataRecords(edf, new[] {"EEG"}, header, signalsHeader);
                Series = EdfHelpers.ToRecordsBySignalLabel(Records)["EEG"];
                SamplingFrequency = signalsHeader.Signals.Single(x => x.Label == "EEG").SamplingFrequency;
            }
        }

        private readonly Night _night;

        public SegmentationTests(Night night)
        {
            _night = night;
        }

        private List<List<Segment>> Compute(ComputationalMethod method, SymptomRange? range = null)
        {
            // Range selects a frequency band; the non-spectral cases pass none.
            return ComputationHelper.ComputeSymptomsForSegments(_night.Segments, _night.Series, range,
                _night.SamplingFrequency, method);
        }

        [Fact]
        public void Only_the_asked_signals_are_read()
        {
            Assert.Equal(90, _night.Records.Length);
            // Only EEG was asked for, so ECG appears in no record.
            Assert.All(_night.Records, record => Assert.Equal(new[] {"1.EEG"}, record.Keys));
            // 90 records of 100 EEG samples each.
            Assert.Equal(9000, _night.Series.Count);
        }

        [Theory]
        [InlineData(ComputationalMethod.MEAN, 10)]
        [InlineData(ComputationalMethod.MIN, -40)]
        [InlineData(ComputationalMethod.MAX, 60)]
        [InlineData(ComputationalMethod.STD, 35.37)]
        [InlineData(ComputationalMethod.KURTOSIS, -1.5)]
        [InlineData(ComputationalMethod.SKEWNESS, 0)]
        [InlineData(ComputationalMethod.FFT, 50d / 41, SymptomRange.Alpha)]
        [InlineData(ComputationalMethod.PSDA, 24.84, SymptomRange.Alpha)]
        [InlineData(ComputationalMethod.PSDR, -0.33, SymptomRange.Alpha)]
        public void Every_subsegment_of_every_mark_gets_its_value(ComputationalMethod method, double expected,
            SymptomRange? range = null)
        {
            var values = Compute(method, range);

            Assert.Equal(3, values.Count);
            Assert.All(values, mark => Assert.Equal(3, mark.Count));
            // The tolerance of 0.02 is absolute, so 35.36 passes against 35.37.
            Assert.All(values.SelectMany(x => x), subsegment => Assert.Equal(expected, subsegment.Value, 0.02));
            // The last sub-segment of each mark carries that mark's color.
            Assert.Equal(_night.Segments.Select(x => x.Color), values.Select(x => x[2].Color));
        }

        [Theory]
        [InlineData(ComputationalMethod.FFT)]
        [InlineData(ComputationalMethod.PSDA)]
        [InlineData(ComputationalMethod.PSDR)]
        public void An_alpha_wave_is_stronger_in_alpha_than_in_beta(ComputationalMethod method)
        {
            var alpha = Compute(method, SymptomRange.Alpha).SelectMany(x => x);
            var beta = Compute(method, SymptomRange.Beta).SelectMany(x => x);

            // Zip pairs the sub-segments by position. The 10 Hz wave lies in the alpha band, so
            // each alpha value must exceed its beta value by more than 1.
            Assert.All(alpha.Zip(beta), pair => Assert.True(pair.First.Value > pair.Second.Value + 1));
        }

        [Fact]
        public void A_span_that_does_not_divide_evenly_ends_with_a_shorter_subsegment()
        {
            var start = DateTimeAxis.ToDouble(DateTime.UtcNow.Date);
            var end = DateTimeAxis.ToDouble(DateTime.UtcNow.Date.AddSeconds(75));

            var subsegments = new Segment(start, end, TimeSpan.FromSeconds(30)).Subsegments;

            // DateTimeAxis values are in days, so multiplying by 86400 gives seconds, and rounding
            // drops floating error. A 75-second span split by 30 seconds starts pieces at 0, 30
            // and 60, and the last piece lasts 15 seconds.
            Assert.Equal(new[] {0d, 30, 60}, subsegments.Select(x => Math.Round((x.StartX - start) * 86400, 6)));
            Assert.Equal(end, subsegments.Last().EndX);
        }

        [Fact]
        public void A_file_that_is_not_a_marking_does_not_deserialize()
        {
            var path = Path.Combine(Hypnogram2MarkingRunner.NewFolder(), "other.xml");
            File.WriteAllText(path, "<other />");

            // ThrowsAny also accepts exceptions derived from InvalidOperationException.
            Assert.ThrowsAny<InvalidOperationException>(() => XmlHelper.Deserialize<MarkingModel>(path));
        }
    }
}
