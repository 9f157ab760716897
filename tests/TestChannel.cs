using MelviRix.Data.Core;

namespace MelviRix.Data.CSVFile.Tests
{
    /// <summary>
    /// In-memory channel of the tests: one value, status and alarm byte a data number.
    /// </summary>
    public class TestChannel : IChannel
    {
        private TagInfo tagInfo;
        private string unit;
        private int deciPos;
        private double[] values;

        /// <summary>
        /// Status of each sample, Normal unless a test sets one
        /// </summary>
        public DataStatus[] Statuses;

        /// <summary>
        /// Alarm flags of each sample
        /// </summary>
        public byte[] Alarms;

        public TestChannel(TagInfo tagInfo, string unit, int deciPos, double[] values)
        {
            this.tagInfo = tagInfo;
            this.unit = unit;
            this.deciPos = deciPos;
            this.values = values;
            this.Statuses = new DataStatus[values.Length];
            this.Alarms = new byte[values.Length];
        }

        public TagInfo GetTagInfo()
        {
            return this.tagInfo;
        }

        public string GetUnit()
        {
            return this.unit;
        }

        public int GetDeciPos()
        {
            return this.deciPos;
        }

        public void GetData(long dataNo, ref double value, ref DataStatus status, ref byte alarm)
        {
            value = this.values[dataNo];
            status = this.Statuses[dataNo];
            alarm = this.Alarms[dataNo];
        }
    }
}
