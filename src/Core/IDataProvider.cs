using System;
using System.Collections.Generic;

namespace MelviRix.Data.Core
{
    /// <summary>
    /// A recorded data set: its tags, its channels and the time of each data number.
    /// The library's caller implements it and hands it to the writer.
    /// </summary>
    public interface IDataProvider
    {
        /// <summary>
        /// Number of tags (channels) in the data set
        /// </summary>
        int TagNum { get; }

        /// <summary>
        /// Tag information of every channel
        /// </summary>
        IEnumerable<TagInfo> Tags { get; }

        /// <summary>
        /// Sampling interval in seconds
        /// </summary>
        double Interval { get; }

        /// <summary>
        /// Get the data number recorded at a time
        /// </summary>
        /// <param name="time">time</param>
        /// <returns>data number</returns>
        long GetDataNo(DateTime time);

        /// <summary>
        /// Get the first and last data numbers, both included
        /// </summary>
        /// <param name="startNo">first data number</param>
        /// <param name="endNo">last data number</param>
        void GetDataRange(out long startNo, out long endNo);

        /// <summary>
        /// Get the time of a data number
        /// </summary>
        /// <param name="dataNo">data number</param>
        /// <param name="time">time of the record</param>
        void GetTime(long dataNo, out DateTime time);

        /// <summary>
        /// Get a channel by its position (TagInfo.index)
        /// </summary>
        /// <param name="index">channel position</param>
        /// <returns>channel</returns>
        IChannel GetChannel(int index);
    }
}
