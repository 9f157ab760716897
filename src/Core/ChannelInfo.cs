namespace MelviRix.Data.Core
{
    /// <summary>
    /// Channel information of one tag
    /// </summary>
    public class ChannelInfo
    {
        /// <summary>
        /// Channel number
        /// </summary>
        public int no;

        /// <summary>
        /// One AlarmType value for each of the four alarm levels
        /// </summary>
        public short[] alarmTypes;
    }
}
