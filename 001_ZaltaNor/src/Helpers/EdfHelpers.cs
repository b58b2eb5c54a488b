using System.Collections.Generic;
using EDFToolkit;

namespace ZaltaNor.Helpers
{
    public static class EdfHelpers
    {
        /// <summary>
        /// Joins each signal's values over all records, in order. The keys "index.label" give the
        /// label after their first dot.
        /// </summary>
        public static Dictionary<string, List<float>> ToRecordsBySignalLabel(EdfDataRecord[] records)
        {
            var result = new Dictionary<string, List<float>>();
            foreach (var record in records)
            {
                foreach (var signal in record)
                {
                    var label = signal.Key.Substring(signal.Key.IndexOf('.') + 1);
                    List<float> values;
                    if (!result.TryGetValue(label, out values))
                        result[label] = values = new List<float>();
                    values.AddRange(signal.Value);
                }
            }

            return result;
        }
    }
}
