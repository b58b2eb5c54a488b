using System.Collections.Generic;
using ZaltaNor.Enumerations;

namespace ZaltaNor.Models
{
    /// <summary>
    /// One symptom to compute on one signal, and after computation its values: for each marked
    /// span, its sub-segments with their Value.
    /// </summary>
    public class Symptom
    {
        public string Signal { get; set; }

        public ComputationalMethod ComputationalMethod { get; set; }

        /// <summary>
        /// Only spectral methods have a frequency band; the others leave it null.
        /// </summary>
        public SymptomRange? SymptomRange { get; set; }

        public string PhysicalDimension { get; set; }

        public double SamplingFrequency { get; set; }

        public List<List<Segment>> ValuesBySegments { get; set; }
    }
}
