/*
 * Names EEG frequency bands, each labelled at StringValue index 0 with its symbol and limits in
 * Hz.
 */
using ZaltaNor.Attributes;


namespace ZaltaNor.Enumerations
{
    public enum SymptomRange
    {
        #region Enum Members

        [StringValue("α (8 - 12 Hz)", 0)]
        Alpha,
        
        [StringValue("β (12 - 30 Hz)", 0)]
        Beta,

        [StringValue("γ (30 - 50 Hz)", 0)]
        Gamma,

        /// <summary>
        /// The comma is a decimal sign here: 0,5 means 0.5 Hz.
        /// </summary>
        [StringValue("δ (0,5 - 4,0 Hz)", 0)]
        Delta,

        [StringValue("θ (4 - 7 Hz)", 0)]
        Theta,

        [StringValue("spán. vřetena (12 - 14 Hz)", 0)]
        SleepSpindles

        #endregion
    }
}
