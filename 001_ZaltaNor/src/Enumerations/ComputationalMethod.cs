/*
 * Lists the signal measures a computation can choose: plain statistics (minimum, maximum, mean,
 * standard deviation, skewness, kurtosis) and spectral ones (FFT, absolute and relative power
 * spectral density). Each member has a short code at StringValue index 0 and a full name at index
 * 1.
 */
using ZaltaNor.Attributes;


namespace ZaltaNor.Enumerations
{
    public enum ComputationalMethod
    {
        #region Enum Members

        [StringValue("FFT", 0), StringValue("Fast Fourier Transform", 1)]
        FFT, 
        
        [StringValue("KURT", 0), StringValue("Kurtosis", 1)]
        KURTOSIS,

        [StringValue("MAX", 0), StringValue("Maximum", 1)]
        MAX,
        
        [StringValue("MEAN", 0), StringValue("Mean", 1)]
        MEAN,

        [StringValue("MIN", 0), StringValue("Minimum", 1)]
        MIN,

        /// <summary>
        /// The two PSD codes differ only in their last letter, A or R.
        /// </summary>
        [StringValue("PSDA", 0), StringValue("Power Spectral Density - Absolute", 1)]
        PSDA,

        [StringValue("PSDR", 0), StringValue("Power Spectral Density - Relative", 1)]
        PSDR,

        [StringValue("SKEW", 0), StringValue("Skewness", 1)]
        SKEWNESS,
        
        [StringValue("STD", 0), StringValue("Standard Deviation", 1)]
        STD

        #endregion
    }
}
