using MelviRix.Data.Core;

namespace MelviRix.Data.CSVFile.Example
{
    /// <summary>
    /// A channel held in memory, as a caller of the library would supply it.
    /// </summary>
    public class ExampleChannel : IChannel
    {
        private TagInfo info;
        private string unit;
        private double[] values;

        /// <summary>
        /// Status of each sample
        /// </summary>
        public DataStatus[] Statuses;

        /// <summary>
        /// Active alarm levels of each sample, one bit a level
        /// </summary>
        public byte[] Alarms;

        public ExampleChannel(uint index, string tagNo, string tagComment, string unit, params double[] values)
        {
            this.info = new TagInfo
            {
                index = index,
                tagNo = tagNo,
                tagComment = tagComment,
                channelInfo = new ChannelInfo { no = (int)index + 1, alarmTypes = new short[4] }
            };
            this.unit = unit;
            this.values = values;
            this.Statuses = new DataStatus[values.Length];
            this.Alarms = new byte[values.Length];
        }

        public TagInfo GetTagInfo()
        {
            return this.info;
        }

        public string GetUnit()
        {
            return this.unit;
        }

        public int GetDeciPos()
        {
            return 1;
        }

        public void GetData(long dataNo, ref double value, ref DataStatus status, ref byte alarm)
        {
            value = this.values[dataNo];
            status = this.Statuses[dataNo];
            alarm = this.Alarms[dataNo];
        }
    }
}
