// Replacement for the EDFToolkit library, which no registry serves: one signal's header of an EDF file.
namespace EDFToolkit
{
    /// <summary>
    /// One signal's header; the digital and physical limits scale its samples to physical units.
    /// </summary>
    public class EdfSignal
    {
        public string Label { get; set; }

        public string PhysicalDimension { get; set; }

        public double PhysicalMinimum { get; set; }

        public double PhysicalMaximum { get; set; }

        public double DigitalMinimum { get; set; }

        public double DigitalMaximum { get; set; }

        public int NumberOfSamplesInDataRecord { get; set; }

        /// <summary>
        /// Samples per second: the samples of one data record over the record's duration.
        /// </summary>
        public double SamplingFrequency { get; set; }
    }
}
