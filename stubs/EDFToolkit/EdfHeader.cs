// Replacement for the EDFToolkit library, which no registry serves: the main header of an EDF file.
namespace EDFToolkit
{
    /// <summary>
    /// The fields of the 256-byte ASCII header that the application and the reader use.
    /// </summary>
    public class EdfHeader
    {
        public int NumberOfDataRecords { get; set; }

        public int DurationOfDataRecordInSeconds { get; set; }

        public int NumberOfSignals { get; set; }
    }
}
