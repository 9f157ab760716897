using System;

namespace MelviRix.Data.Core
{
    /// <summary>
    /// Display texts of tags
    /// </summary>
    public static class TagInfoUtility
    {
        /// <summary>
        /// Turns a channel number into its display text; null unless a caller sets one
        /// </summary>
        public static Func<int, string> ChannelNoConvertor { get; set; }

        /// <summary>
        /// Get the title of a tag, as "0:TI-101", or "CH001:TI-101" with a converter
        /// </summary>
        /// <param name="info">tag information</param>
        /// <param name="mode">label mode</param>
        /// <returns>title</returns>
        public static string GetTagDisplayTitle(TagInfo info, LabelMode mode)
        {
            string head = ChannelNoConvertor == null ? info.index.ToString() : ChannelNoConvertor(info.channelInfo.no);
            return head + ":" + info.tagNo;
        }
    }
}
