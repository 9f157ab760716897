/*
 * Serves an in-memory data set for the tests. Records are numbered 0 to count minus 1 and spaced
 * by a given interval in seconds from a start time, and GetDataNo and GetTime convert between
 * numbers and times. Channels are indexed by list position, so they must be passed in
 * TagInfo.index order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Data.Core;

namespace MelviRix.Data.CSVFile.Tests
{
    /// <summary>
    /// In-memory data set of the tests: records numbered from 0, one each interval from a start time.
    /// </summary>
    public class TestDataProvider : IDataProvider
    {
        private List<TestChannel> channels;
        private DateTime start;
        private long count;

        public TestDataProvider(DateTime start, double interval, long count, params TestChannel[] channels)
        {
            this.start = start;
            this.Interval = interval;
            this.count = count;
            this.channels = channels.ToList();
        }

        public int TagNum
        {
            get { return this.channels.Count; }
        }

        public IEnumerable<TagInfo> Tags
        {
            get { return this.channels.Select(c => c.GetTagInfo()); }
        }

        public double Interval { get; private set; }

        public long GetDataNo(DateTime time)
        {
            // Divides the seconds since start by the interval and truncates toward zero: with an
            // interval of 0.5, 1.2 s after start gives 2.4 and so data number 2.
            return (long)((time - this.start).TotalSeconds / this.Interval);
        }

        public void GetDataRange(out long startNo, out long endNo)
        {
            startNo = 0;
            // With count 0 the range is 0 to -1, which holds no record.
            endNo = this.count - 1;
        }

        public void GetTime(long dataNo, out DateTime time)
        {
            // Inverse of GetDataNo for whole data numbers: data number 3 at an interval of 0.5 is
            // 1.5 s after start.
            time = this.start.AddSeconds(dataNo * this.Interval);
        }

        public IChannel GetChannel(int index)
        {
            return this.channels[index];
        }
    }
}
