// Replacement for the EDFToolkit library, which no registry serves: one data record of an EDF file.
using System.Collections.Generic;

namespace EDFToolkit
{
    /// <summary>
    /// One data record: for each read signal, keyed "index.label", its samples in physical units.
    /// </summary>
    public class EdfDataRecord : SortedList<string, List<float>>
    {
    }
}
