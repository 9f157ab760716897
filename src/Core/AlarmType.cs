namespace MelviRix.Data.Core
{
    /// <summary>
    /// Type of an alarm level
    /// </summary>
    public enum AlarmType
    {
        /// <summary>
        /// The level is not used
        /// </summary>
        NoAlarm,

        /// <summary>
        /// Upper limit alarm
        /// </summary>
        High,

        /// <summary>
        /// Lower limit alarm
        /// </summary>
        Low
    }
}
