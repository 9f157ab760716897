namespace MelviRix.Data.Core
{
    /// <summary>
    /// Status of one sample
    /// </summary>
    public enum DataStatus
    {
        /// <summary>
        /// The value is valid
        /// </summary>
        Normal,

        /// <summary>
        /// Above the measuring range
        /// </summary>
        PlusOver,

        /// <summary>
        /// Below the measuring range
        /// </summary>
        MinusOver,

        /// <summary>
        /// The sensor is broken off
        /// </summary>
        Burnout
    }
}
