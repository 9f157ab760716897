/*
 * Serves an in-memory data set to the writer through IDataProvider. Records are numbered 0 to
 * count minus 1, one a second from the start time, and GetDataNo and GetTime convert between
 * numbers and times in whole seconds. Channels are looked up by array position, so they must be
 * passed in the order of their TagInfo.index values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Data.Core;

namespace MelviRix.Data.CSVFile.Example
{
    /// <summary>
    /// A data set held in memory: a given number of records, one a second from a start time.
    /// </summary>
    public class ExampleDataProvider : IDataProvider
    {
        private DateTime start;
        private ExampleChannel[] channels;
        private long count;

        public ExampleDataProvider(DateTime start, long count, params ExampleChannel[] channels)
        {
            this.start = start;
            this.count = count;
            this.channels = channels;
        }

        public int TagNum
        {
            get { return this.channels.Length; }
        }

        public IEnumerable<TagInfo> Tags
        {
            get { return this.channels.Select(c => c.GetTagInfo()); }
        }

        public double Interval
        {
            get { return 1.0; }
        }

        public long GetDataNo(DateTime time)
        {
            // Gives whole seconds since the start, truncated toward zero: 2.9 s after start gives
            // 2, and 0.5 s before it gives 0.
            return (long)(time - this.start).TotalSeconds;
        }

        public void GetDataRange(out long startNo, out long endNo)
        {
            startNo = 0;
            // With count 0 the range is 0 to -1, which holds no record.
            endNo = this.count - 1;
        }

        public void GetTime(long dataNo, out DateTime time)
        {
            time = this.start.AddSeconds(dataNo);
        }

        public IChannel GetChannel(int index)
        {
            return this.channels[index];
        }
    }
}
