namespace MelviRix.Data.Core
{
    /// <summary>
    /// One channel of a data set: its tag, unit, decimal places and samples.
    /// </summary>
    public interface IChannel
    {
        /// <summary>
        /// Get the tag information of the channel
        /// </summary>
        /// <returns>tag information</returns>
        TagInfo GetTagInfo();

        /// <summary>
        /// Get the unit of the channel
        /// </summary>
        /// <returns>unit</returns>
        string GetUnit();

        /// <summary>
        /// Get the number of decimal places the values are written with
        /// </summary>
        /// <returns>decimal places</returns>
        int GetDeciPos();

        /// <summary>
        /// Get one sample
        /// </summary>
        /// <param name="dataNo">data number</param>
        /// <param name="value">value</param>
        /// <param name="status">data status</param>
        /// <param name="alarm">alarm flags, one bit a level, level 1 lowest</param>
        void GetData(long dataNo, ref double value, ref DataStatus status, ref byte alarm);
    }
}
