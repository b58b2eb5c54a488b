// Replacement for the EDFToolkit library, which no registry serves: the signal headers of an EDF file.
namespace EDFToolkit
{
    /// <summary>
    /// The signal headers in the order the signals stand in the file.
    /// </summary>
    public class EdfSignalsHeader
    {
        public EdfSignal[] Signals { get; set; }
    }
}
