using System;

namespace MelviRix.Data.CSVFile
{
    /// <summary>
    /// Store CSV File setting
    /// </summary>
    public class CSVFileSetting
    {
        /// <summary>
        /// [Required] The start time of exported data.
        /// </summary>
        public DateTime StartTime;

        /// <summary>
        /// [Required] The end time of exported data.
        /// </summary>
        public DateTime EndTime;

        /// <summary>
        /// Start user name
        /// </summary>
        public String StartUser;

        /// <summary>
        /// Stop user name
        /// </summary>
        public String StopUser;

        /// <summary>
        /// File comments
        /// </summary>
        public String[] FileComments;

        /// <summary>
        /// specified export interval
        /// </summary>
        public double? Interval;

        /// <summary>
        /// specified export data number
        /// </summary>
        public int? dataNum;

        /// <summary>
        /// fix 8 comments
        /// </summary>
        private const int fileCommentNum = 8;

        /// <summary>
        /// constructor
        /// </summary>
        public CSVFileSetting()
        {
            // MinValue stands for an unset time; a header built from it shows 0001/01/01 00:00:00.
            this.StartTime = DateTime.MinValue;
            this.EndTime = DateTime.MinValue;
            // Empty user names come out as empty fields in the header, never as null.
            this.StartUser = "";
            this.StopUser = "";
            // Always eight comments, each starting empty, so the header always has File Comment 1
            // to 8 unless the array is replaced.
            this.FileComments = new string[fileCommentNum];
            for (int i = 0; i < fileCommentNum; ++i)
            {
                this.FileComments[i] = "";
            }
        }
    }
}
