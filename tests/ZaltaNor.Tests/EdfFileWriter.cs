/*
 * Builds a small EDF file for tests: an ASCII header of fixed-width fields, then one data record
 * per second that holds each signal's samples in turn as 16-bit little-endian integers. Each
 * sample is the signal's function taken at its time in seconds, mapped linearly onto the digital
 * range.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace ZaltaNor.Tests
{
    /// <summary>
    /// Writes an EDF file of one-second data records; every signal spans -100 to 100 uV over the
    /// full 16-bit digital range.
    /// </summary>
    internal static class EdfFileWriter
    {
        public static void Write(string path, int seconds, params (string Label, int Frequency, Func<double, double> Value)[] signals)
        {
            var header = new StringBuilder()
                .Append(Field("0", 8)).Append(Field("", 160)).Append(Field("01.01.26", 8)).Append(Field("00.00.00", 8))
                .Append(Field(256 * (signals.Length + 1), 8)).Append(Field("", 44))
                .Append(Field(seconds, 8)).Append(Field(1, 8)).Append(Field(signals.Length, 4));
            // EDF stores each header field for all signals before the next field begins, so the
            // fields form the outer loop and the signals the inner one.
            foreach (var field in new Func<(string Label, int Frequency, Func<double, double> Value), string>[]
                     {
                         x => Field(x.Label, 16), x => Field("", 80), x => Field("uV", 8), x => Field(-100, 8),
                         x => Field(100, 8), x => Field(short.MinValue, 8), x => Field(short.MaxValue, 8),
                         x => Field("", 80), x => Field(x.Frequency, 8), x => Field("", 32)
                     })
                foreach (var signal in signals)
                    header.Append(field(signal));

            using var writer = new BinaryWriter(File.Create(path));
            writer.Write(Encoding.ASCII.GetBytes(header.ToString()));
            for (var second = 0; second < seconds; second++)
                foreach (var signal in signals)
                    for (var i = 0; i < signal.Frequency; i++)
                    {
                        var physical = signal.Value(second + (double)i / signal.Frequency);
                        // -100 uV maps to -32768 and 100 uV to 32767; for example, 10 uV gives
                        // -32768 + 110·65535/200 ≈ 3276.
                        writer.Write((short)Math.Round(short.MinValue + (physical + 100) * ushort.MaxValue / 200));
                    }
        }

        private static string Field(object value, int width)
        {
            // Invariant culture keeps decimal points as '.', and the spaces fill the value out to
            // the field's width.
            return Convert.ToString(value, CultureInfo.InvariantCulture).PadRight(width);
        }
    }
}
