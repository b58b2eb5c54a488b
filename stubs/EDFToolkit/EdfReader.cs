// Replacement for the EDFToolkit library, which no registry serves: reads EDF files (a 256-byte ASCII
// header, 256 bytes of signal headers per signal, then data records of 16-bit little-endian samples).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace EDFToolkit
{
    public static class EdfReader
    {
        private const int HeaderSize = 256;

        public static EdfHeader ReadEdfHeader(string path)
        {
            var text = ReadAscii(path, 0, HeaderSize);
            return new EdfHeader
            {
                NumberOfDataRecords = int.Parse(text.Substring(236, 8).Trim(), CultureInfo.InvariantCulture),
                DurationOfDataRecordInSeconds = (int)ParseNumber(text.Substring(244, 8)),
                NumberOfSignals = int.Parse(text.Substring(252, 4).Trim(), CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Each signal header field stands for all signals in turn before the next field starts.
        /// </summary>
        public static EdfSignalsHeader ReadEdfSignalHeader(string path, EdfHeader header)
        {
            var count = header.NumberOfSignals;
            var text = ReadAscii(path, HeaderSize, count * HeaderSize);
            var position = 0;
            Func<int, string[]> readField = width =>
            {
                var start = position;
                position += width * count;
                return Enumerable.Range(0, count).Select(i => text.Substring(start + i * width, width).Trim()).ToArray();
            };

            var labels = readField(16);
            readField(80); // transducer type
            var physicalDimensions = readField(8);
            var physicalMinimums = readField(8);
            var physicalMaximums = readField(8);
            var digitalMinimums = readField(8);
            var digitalMaximums = readField(8);
            readField(80); // prefiltering
            var numbersOfSamples = readField(8);

            var signals = new EdfSignal[count];
            for (var i = 0; i < count; i++)
            {
                var numberOfSamples = (int)ParseNumber(numbersOfSamples[i]);
                signals[i] = new EdfSignal
                {
                    Label = labels[i],
                    PhysicalDimension = physicalDimensions[i],
                    PhysicalMinimum = ParseNumber(physicalMinimums[i]),
                    PhysicalMaximum = ParseNumber(physicalMaximums[i]),
                    DigitalMinimum = ParseNumber(digitalMinimums[i]),
                    DigitalMaximum = ParseNumber(digitalMaximums[i]),
                    NumberOfSamplesInDataRecord = numberOfSamples,
                    SamplingFrequency = (double)numberOfSamples / header.DurationOfDataRecordInSeconds
                };
            }

            return new EdfSignalsHeader { Signals = signals };
        }

        /// <summary>
        /// Reads every data record, keeping only the signals whose label is asked for.
        /// </summary>
        public static EdfDataRecord[] ReadEdfDataRecords(string path, string[] labels, EdfHeader header,
            EdfSignalsHeader signalsHeader)
        {
            var signals = signalsHeader.Signals;
            var offsets = new int[signals.Length];
            for (var i = 1; i < signals.Length; i++)
                offsets[i] = offsets[i - 1] + signals[i - 1].NumberOfSamplesInDataRecord * 2;
            var recordSize = signals.Sum(x => x.NumberOfSamplesInDataRecord * 2);
            var required = Enumerable.Range(0, signals.Length).Where(i => labels.Contains(signals[i].Label)).ToArray();

            var records = new EdfDataRecord[header.NumberOfDataRecords];
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.BaseStream.Seek(HeaderSize * (signals.Length + 1), SeekOrigin.Begin);
                for (var r = 0; r < records.Length; r++)
                {
                    var bytes = reader.ReadBytes(recordSize);
                    records[r] = new EdfDataRecord();
                    foreach (var i in required)
                    {
                        var signal = signals[i];
                        var scale = (signal.PhysicalMaximum - signal.PhysicalMinimum) /
                                    (signal.DigitalMaximum - signal.DigitalMinimum);
                        var values = new List<float>(signal.NumberOfSamplesInDataRecord);
                        for (var s = 0; s < signal.NumberOfSamplesInDataRecord; s++)
                        {
                            var digital = BitConverter.ToInt16(bytes, offsets[i] + s * 2);
                            values.Add((float)(signal.PhysicalMinimum + (digital - signal.DigitalMinimum) * scale));
                        }
                        records[r].Add(i + "." + signal.Label, values);
                    }
                }
            }

            return records;
        }

        private static string ReadAscii(string path, int offset, int length)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.BaseStream.Seek(offset, SeekOrigin.Begin);
                return Encoding.ASCII.GetString(reader.ReadBytes(length));
            }
        }

        private static double ParseNumber(string text)
        {
            return double.Parse(text.Trim(), CultureInfo.InvariantCulture);
        }
    }
}
