namespace MelviRix.Data.Core
{
    /// <summary>
    /// Tag information of one channel
    /// </summary>
    public class TagInfo
    {
        /// <summary>
        /// Position of the channel, as IDataProvider.GetChannel takes it
        /// </summary>
        public uint index;

        /// <summary>
        /// Tag number
        /// </summary>
        public string tagNo;

        /// <summary>
        /// Tag comment
        /// </summary>
        public string tagComment;

        /// <summary>
        /// Channel information
        /// </summary>
        public ChannelInfo channelInfo;
    }
}
