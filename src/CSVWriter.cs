/*
 * Writes exported measurement data as a CSV file through a CSVFile. Open creates the file and the
 * shared csvDataList. WriteHeader writes an optional block of label rows followed by four channel
 * header rows. AppendData or AppendOneData then write one row per data number, and Close ends the
 * file. Every row is built in csvDataList, often through csvData and GenerateCsvData, and handed
 * to file.appendData, which writes the row and empties the list, so rows are built strictly one at
 * a time. Each data row starts with date, time and seconds-fraction columns, followed for each
 * channel by a value column and, when AlarmDataOutput is set, an alarm column.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using MelviRix.Data.Core;

namespace MelviRix.Data.CSVFile
{
    /// <summary>
    /// Writer of CSV format file
    /// </summary>
    public class CSVWriter : IDataFileWriter
    {
        /// <summary>
        /// CsvFile
        /// </summary>
        public CSVFile file;

        /// <summary>
        /// csv data list
        /// </summary>
        public ArrayList csvDataList;

        /// <summary>
        /// csv data
        /// </summary>
        private string[] csvData;

        /// <summary>
        /// CSV File writing setting
        /// </summary>
        private CSVFileSetting setting;

        /// <summary>
        /// flag to determine whether write timestamp as one channel or not.
        /// </summary>
        public bool ChWholeTime;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="setting"></param>
        public CSVWriter(CSVFileSetting setting)
        {
            // Only the CSVFile object is created here; no file exists and csvDataList stays null
            // until Open.
            this.file = new CSVFile();
            this.setting = setting;
        }

        #region IDataFileWriter properties

        /// <summary>
        /// whether to output file header
        /// </summary>
        /// <value>true if output</value>
        public bool FileHeaderOutput { get; set; }

        /// <summary>
        /// whether to output alarm data
        /// </summary>
        /// <value>true if ourput alarm</value>
        public bool AlarmDataOutput { get; set; }

        /// <summary>
        /// software version
        /// </summary>
        /// <value>software version supposed to be APP_VERSION</value>
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// software name
        /// </summary>
        /// <value>Software name, supposed to be APP_NAME</value>
        public string SoftwareName { get; set; }

        #endregion

        #region IDataFileWriter Methods

        /// <summary>
        /// Open file
        /// </summary>
        /// <param name="path">file path</param>
        /// <returns>true for success</returns>
        public bool Open(string path)
        {
            // Any file already at path is deleted and recreated by openFile. Failures surface as
            // exceptions from there, so this method has no path that returns false.
            file.openFile(path);
            // A fresh list is made on each open; every header and record method writes through it,
            // so none of them work before Open.
            this.csvDataList = new ArrayList();

            return true;
        }

        /// <summary>
        /// Close file
        /// </summary>
        public void Close()
        {
            // Only the writer is closed; csvDataList is left as it is.
            file.closeFile();
        }

        /// <summary>
        /// Write header (include only settings channels)
        /// </summary>
        /// <param name="data">data provider</param>
        /// <param name="settings">export settings</param>
        /// <returns>true if success</returns>
        public bool WriteHeader(IDataProvider data, List<ExportSetting> settings = null)
        {
            // The header's channel count is every tag when no settings are given, otherwise one
            // per setting entry.
            int ch = settings == null ? data.TagNum : settings.Count;
            long startDataNo = data.GetDataNo(this.setting.StartTime);
            long endDataNo = data.GetDataNo(this.setting.EndTime);
            // Both ends are counted: start number 10 and end number 19 give a count of 10.
            long dataCount = endDataNo - startDataNo + 1;
            // A set dataNum replaces the computed count in the header.
            if(this.setting.dataNum.HasValue)
            {
                dataCount = this.setting.dataNum.Value;
            }

            // The common block is optional, but the channel header rows below are always written.
            if (FileHeaderOutput)
            {
                WriteCommonHeader(data, dataCount, ch);
            }
            // The settings decide the channel columns, so records written with the same settings
            // line up under these headings.
            WriteChHeader(data, settings);
            return true;
        }

        /// <summary>
        /// Write header (include only settings channels)
        /// </summary>
        /// <param name="data">data provider</param>
        /// <param name="dataCount">data count</param>
        /// <param name="settings">export settings</param>
        /// <returns>true if success</returns>
        public bool WriteHeader(IDataProvider data, long dataCount, List<ExportSetting> settings = null)
        {
            // Settings whose Channel is below the threshold count as measurement channels and the
            // rest as math channels. For example, five settings with two at or above it give ch 3
            // and mathCh 2. Without settings all tags count and mathCh is 0.
            int ch = settings == null ? data.TagNum : settings.Count( c => c.Channel < 1073741824);
            int mathCh = settings == null ? 0 : settings.Count() - ch;
            // Unlike the other overload, dataCount comes from the caller and is written as given.
            if (FileHeaderOutput)
            {
                WriteCommonHeader(data, dataCount, ch, mathCh);
            }
            WriteChHeader(data, settings);
            return true;
        }

        /// <summary>
        /// Append data to file
        /// </summary>
        /// <param name="data">data stroage</param>
        /// <returns>true if success</returns>
        public bool AppendData(IDataProvider data)
        {
            long startTime;
            long endTime;
            // The provider returns an inclusive range of data numbers. An end below the start
            // gives a count of zero or less, and then no rows are written.
            data.GetDataRange(out startTime, out endTime);
            var dataCount = endTime - startTime + 1;
            for (var i = 0; i < dataCount; ++i)
            {
                // Null settings make each row include every channel, which matches a header
                // written without settings.
                AppendOneDataRecord(data, startTime + i, null);
            }
            return true;
        }

        public void AppendOneData(IDataProvider data, long dataNo, List<ExportSetting> settings = null)
        {
            // The settings choose this row's columns. The row matches the header only when these
            // settings select the same channels as those given to WriteHeader.
            AppendOneDataRecord(data, dataNo, settings);
        }

        #endregion
        #region WriteHeader

        /// <summary>
        /// Most rows here are a label, an empty cell and a value, all built as strings, so empty
        /// values become bare commas. measCh and mathCh fill the Meas Ch. and Math Ch. rows.
        /// </summary>
        private bool WriteCommonHeader(IDataProvider data, long dataCount, int measCh, int mathCh = 0)
        {
            // software version
            this.csvData = new string[]
				{
				    this.SoftwareName, "", this.SoftwareVersion
				};
                
            // Each GenerateCsvData call refills the shared list, and the appendData after it
            // writes and empties the list. Every such pair has to stay together and in this order.
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Process Type", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Device Type", "", this.SoftwareName};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Serial No.", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"File Message", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Time Correction", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Starting Condition", "", "None"};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Dividing Condition", "", "None"};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            // measCh is added as an int, so it is written unquoted with four leading spaces. The
            // Math Ch. value on the next row is a string and is quoted.
            this.csvDataList.Add("Meas Ch.");
            this.csvDataList.Add("");
            this.csvDataList.Add(measCh);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Math Ch.", "", mathCh.ToString()};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Ctrl Ch.", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Ext Ch.", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            // dataCount is turned into text first, so it is quoted like the other string values.
            this.csvData = new string[] {"Data Count", "", dataCount.ToString()};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Sampling Interval");
            this.csvDataList.Add("");
            // With a custom interval the row gets a truncated whole number and a unit from
            // GetIntervalStrAndUnit, for example 0.5 gives 500 and ms. Otherwise the provider's
            // interval is added as its own type, followed by the unit sec.
            if (this.setting.Interval.HasValue)  //if custom interval setting
            {
                int showInterval;
                string unit;
                GetIntervalStrAndUnit(this.setting.Interval.Value, out showInterval, out unit);
                this.csvDataList.Add(showInterval);
                this.csvDataList.Add(unit);
            }
            else
            {
                this.csvDataList.Add(data.Interval);
                this.csvDataList.Add("sec");
            }
            
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Start Time");
            this.csvDataList.Add("");
            // Date and time are separate string cells. The milliseconds go in as a double fraction
            // of a second, so 250 ms becomes 0.25 and is written as     0.250.
            this.csvDataList.Add(this.setting.StartTime.Year.ToString("0000") + "/" + this.setting.StartTime.Month.ToString("00") + "/" + this.setting.StartTime.Day.ToString("00"));
            this.csvDataList.Add(this.setting.StartTime.Hour.ToString("00") + ":" + this.setting.StartTime.Minute.ToString("00") + ":" + this.setting.StartTime.Second.ToString("00"));
            this.csvDataList.Add(Convert.ToDouble(this.setting.StartTime.Millisecond) / 1000);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Stop Time");
            this.csvDataList.Add("");
            this.csvDataList.Add(this.setting.EndTime.Year.ToString("0000") + "/" + this.setting.EndTime.Month.ToString("00") + "/" + this.setting.EndTime.Day.ToString("00"));
            this.csvDataList.Add(this.setting.EndTime.Hour.ToString("00") + ":" + this.setting.EndTime.Minute.ToString("00") + ":" + this.setting.EndTime.Second.ToString("00"));
            this.csvDataList.Add(Convert.ToDouble(this.setting.EndTime.Millisecond) / 1000);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Trigger Time");
            this.csvDataList.Add("");
            // Trigger Time repeats the start time.
            this.csvDataList.Add(this.setting.StartTime.Year.ToString("0000") + "/" + this.setting.StartTime.Month.ToString("00") + "/" + this.setting.StartTime.Day.ToString("00"));
            this.csvDataList.Add(this.setting.StartTime.Hour.ToString("00") + ":" + this.setting.StartTime.Minute.ToString("00") + ":" + this.setting.StartTime.Second.ToString("00"));
            this.csvDataList.Add(Convert.ToDouble(this.setting.StartTime.Millisecond) / 1000);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            // These rows are filled directly with empty strings, which write the same bare commas
            // as rows built through GenerateCsvData.
            this.csvDataList.Add("Trigger No.");
            this.csvDataList.Add("");
            this.csvDataList.Add("");
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Damage Check");
            this.csvDataList.Add("");
            this.csvDataList.Add("");
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            // A null user name would fail both type checks in appendData and reach ToString on
            // null, so these fields need a value, which may be empty.
            this.csvData = new string[] {"Started By", "", this.setting.StartUser};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Stopped By", "", this.setting.StopUser};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Int. data", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"Calibration Corrected Ch.", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] {"", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);


            // One row for each FileComments entry, numbered from 1. CSV_FILECOMMENT quotes every
            // string, so an empty comment is written as a quoted empty value rather than a bare
            // comma.
            for (int i = 0; i < this.setting.FileComments.Length; i++)
            {
                this.csvData = new string[]
					{
					    string.Format("File Comment {0}", i + 1), "",
					    this.setting.FileComments[i]
					};
                GenerateCsvData(ref this.csvDataList, this.csvData);
                this.file.appendData(ref this.csvDataList, CSVFile.CSV_FILECOMMENT);
            }

            // A final blank row separates this block from the channel header rows.
            this.csvData = new string[] {"", "", ""};
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            return true;
        }

        /// <summary>
        /// Writes the same rows as the overload above, except that Meas Ch. is always data.TagNum
        /// and the Math Ch. value is left empty.
        /// </summary>
        private bool WriteCommonHeader(IDataProvider data, long dataCount)
        {
            // software version
            this.csvData = new string[]
				{
				    this.SoftwareName, "", this.SoftwareVersion
				};

            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Process Type", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Device Type", "", this.SoftwareName };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Serial No.", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "File Message", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Time Correction", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Starting Condition", "", "None" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Dividing Condition", "", "None" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Meas Ch.");
            this.csvDataList.Add("");
            this.csvDataList.Add(data.TagNum);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Math Ch.", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Ctrl Ch.", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Ext Ch.", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Data Count", "", dataCount.ToString() };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Sampling Interval");
            this.csvDataList.Add("");
            if (this.setting.Interval.HasValue)  //if custom interval setting
            {
                int showInterval;
                string unit;
                GetIntervalStrAndUnit(this.setting.Interval.Value, out showInterval, out unit);
                this.csvDataList.Add(showInterval);
                this.csvDataList.Add(unit);
            }
            else
            {
                this.csvDataList.Add(data.Interval);
                this.csvDataList.Add("sec");
            }

            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Start Time");
            this.csvDataList.Add("");
            this.csvDataList.Add(this.setting.StartTime.Year.ToString("0000") + "/" + this.setting.StartTime.Month.ToString("00") + "/" + this.setting.StartTime.Day.ToString("00"));
            this.csvDataList.Add(this.setting.StartTime.Hour.ToString("00") + ":" + this.setting.StartTime.Minute.ToString("00") + ":" + this.setting.StartTime.Second.ToString("00"));
            this.csvDataList.Add(Convert.ToDouble(this.setting.StartTime.Millisecond) / 1000);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Stop Time");
            this.csvDataList.Add("");
            this.csvDataList.Add(this.setting.EndTime.Year.ToString("0000") + "/" + this.setting.EndTime.Month.ToString("00") + "/" + this.setting.EndTime.Day.ToString("00"));
            this.csvDataList.Add(this.setting.EndTime.Hour.ToString("00") + ":" + this.setting.EndTime.Minute.ToString("00") + ":" + this.setting.EndTime.Second.ToString("00"));
            this.csvDataList.Add(Convert.ToDouble(this.setting.EndTime.Millisecond) / 1000);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Trigger Time");
            this.csvDataList.Add("");
            this.csvDataList.Add(this.setting.StartTime.Year.ToString("0000") + "/" + this.setting.StartTime.Month.ToString("00") + "/" + this.setting.StartTime.Day.ToString("00"));
            this.csvDataList.Add(this.setting.StartTime.Hour.ToString("00") + ":" + this.setting.StartTime.Minute.ToString("00") + ":" + this.setting.StartTime.Second.ToString("00"));
            this.csvDataList.Add(Convert.ToDouble(this.setting.StartTime.Millisecond) / 1000);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Trigger No.");
            this.csvDataList.Add("");
            this.csvDataList.Add("");
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvDataList.Add("Damage Check");
            this.csvDataList.Add("");
            this.csvDataList.Add("");
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Started By", "", this.setting.StartUser };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Stopped By", "", this.setting.StopUser };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Int. data", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "Calibration Corrected Ch.", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            this.csvData = new string[] { "", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);


            for (int i = 0; i < this.setting.FileComments.Length; i++)
            {
                this.csvData = new string[]
					{
					    string.Format("File Comment {0}", i + 1), "",
					    this.setting.FileComments[i]
					};
                GenerateCsvData(ref this.csvDataList, this.csvData);
                this.file.appendData(ref this.csvDataList, CSVFile.CSV_FILECOMMENT);
            }

            this.csvData = new string[] { "", "", "" };
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            return true;
        }

        private bool WriteChHeader(IDataProvider data, List<ExportSetting> settings = null)
        {
            // The channel list is built once and shared by all four rows, which keeps their
            // columns aligned.
            IChannel[] channels = MakeExportChList(data, settings).ToArray();
            //tag index
            this.csvData = GetTagHeader(CSVFile.CSV_TAG_INDEX, channels);
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            //tag comment
            this.csvData = GetTagHeader(CSVFile.CSV_TAG_COMMENT, channels);
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            //tag no
            this.csvData = GetTagHeader(CSVFile.CSV_TAG_NO, channels);
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            //channels
            this.csvData = GetChHeader(channels);
            // The unit row comes last, directly above the first data row.
            GenerateCsvData(ref this.csvDataList, this.csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);

            return true;
        }

        #endregion

        #region private

        /// <summary>
        /// Replaces the list's contents with the given strings in order. Unlike the version in
        /// CustomizeCSVWriter, null entries are kept as null.
        /// </summary>
        private void GenerateCsvData(ref ArrayList data, string[] str)
        {
            data.Clear();

            for (int i = 0; i < str.Length; i++)
            {
                data.Add(str[i]);
            }
        }

        /// <summary>
        /// Get Header of Tag (include only selected channel & Math wave)
        /// </summary>
        /// <param name="tagStr">Tag Header</param>
        /// <param name="channels">Data Channel selection</param>
        /// <returns>csvData array</returns>
        private string[] GetTagHeader(string tagStr, IChannel[] channels)
        {
            // Each case fills the tag cells from index 3 on, leaving three leading cells above the
            // time columns. With alarms, every tag is followed by an empty cell above its Alarm
            // column, so two channels give length 7: three leading cells, tag, blank, tag, blank.
            switch (tagStr)
            {
                case CSVFile.CSV_TAG_INDEX:
                    if (this.AlarmDataOutput)
                    {
                        this.csvData = new string[channels.Length * 2 + 3];
                        for (int i = 0; i < channels.Length; i++)
                        {
                            TagInfo info = channels[i].GetTagInfo();
                            this.csvData[i * 2 + 3] = TagInfoUtility.GetTagDisplayTitle(info, LabelMode.TagAndIndex);
                            this.csvData[i * 2 + 4] = "";
                        }
                    }
                    else
                    {
                        // init without alarm
                        this.csvData = new string[channels.Length + 3];
                        for (int i = 0; i < channels.Length; i++)
                        {
                            TagInfo info = channels[i].GetTagInfo();
                            this.csvData[i + 3] = TagInfoUtility.GetTagDisplayTitle(info, LabelMode.TagAndIndex);
                        }
                    }                    
                    // When a channel number converter is set, only the row label changes to
                    // Channel No.; the tag titles built above stay the same.
                    if (TagInfoUtility.ChannelNoConvertor != null){
                        tagStr = "Channel No.";
                    }
                    break;
                case CSVFile.CSV_TAG_COMMENT:
                    if (this.AlarmDataOutput)
                    {
                        this.csvData = new string[channels.Length * 2 + 3];
                        for (int i = 0; i < channels.Length; i++)
                        {
                            TagInfo info = channels[i].GetTagInfo();
                            this.csvData[i * 2 + 3] = info.tagComment;
                            this.csvData[i * 2 + 4] = "";
                        }
                    }
                    else
                    {
                        this.csvData = new string[channels.Length + 3];
                        for (int i = 0; i < channels.Length; i++)
                        {
                            TagInfo info = channels[i].GetTagInfo();
                            this.csvData[i + 3] = info.tagComment;
                        }
                    }
                    break;
                case CSVFile.CSV_TAG_NO:
                    if (this.AlarmDataOutput)
                    {
                        this.csvData = new string[channels.Length * 2 + 3];
                        for (int i = 0; i < channels.Length; i++)
                        {
                            TagInfo info = channels[i].GetTagInfo();
                            this.csvData[i * 2 + 3] = info.tagNo;
                            this.csvData[i * 2 + 4] = "";
                        }
                    }
                    else
                    {
                        this.csvData = new string[channels.Length + 3];
                        for (int i = 0; i < channels.Length; i++)
                        {
                            TagInfo info = channels[i].GetTagInfo();
                            this.csvData[i + 3] = info.tagNo;
                        }
                    }
                    break;
                default:
                    break;
            }

            // The first two cells stay blank and the third holds the row label, placed above the
            // sec column.
            this.csvData[0] = "";
            this.csvData[1] = "";
            this.csvData[2] = tagStr;

            return this.csvData;
        }

        /// <summary>
        /// Get Header of Channel (include only selected channel & Math wave)
        /// </summary>
        /// <param name="channels">Data Channel</param>
        /// <returns>csvData array</returns>
        private string[] GetChHeader(IChannel[] channels)
        {
            // i is the number of leading time columns, and unit cells start after them.
            int i = 3;
            if (this.AlarmDataOutput)
            {
                this.csvData = new string[channels.Length * 2 + i];

                for (int n = 0; n < channels.Length; n++)
                {
                    this.csvData[n * 2 + i] = channels[n].GetUnit();
                    // Alarm heads the column that AppendOneDataRecord fills with each channel's
                    // alarm string.
                    this.csvData[n * 2 + i + 1] = "Alarm";
                }
            }
            else
            {
                this.csvData = new string[channels.Length + i];

                for (int n = 0; n < channels.Length; n++)
                {
                    this.csvData[n + i] = channels[n].GetUnit();                    
                }
            }

            // These labels must match the time layout that the same flag selects in
            // AppendOneDataRecord.
            if (!this.ChWholeTime)
            {
                this.csvData[0] = "Date";
                this.csvData[1] = "Time";
            }
            else
            {
                this.csvData[0] = "";
                this.csvData[1] = "Date Time";                
            }
            // Heads the column that holds the milliseconds as a fraction of a second.
            this.csvData[2] = "sec";        //Millisec

            return this.csvData;
        }

        /// <summary>
        /// Append one data record
        /// </summary>
        /// <param name="data">Data provider</param>
        /// <param name="dataNo">data number</param>
        /// <param name="settings">export settings</param>
        private void AppendOneDataRecord(IDataProvider data, long dataNo, List<ExportSetting> settings = null)
        {
            DateTime cTime;
            Double value = 0;
            DataStatus st = DataStatus.Normal;
            byte alarm = 0;
            int col;
            String alarmStr = "";
            // alarmCheck holds the bit tested for each alarm slot t, one bit per slot.
            byte[] alarmCheck = new byte[4] { 0x01, 0x02, 0x04, 0x08 };
            short[] alarmType = new short[4] { 0, 0, 0, 0 };

            // write time
            data.GetTime(dataNo, out cTime);

            // Without ChWholeTime the date and the time fill two cells. With it, the first cell is
            // empty and the second holds the date and time joined by a space.
            if (!this.ChWholeTime)
            {
                this.csvDataList.Add(cTime.Year.ToString("0000") + "/" + cTime.Month.ToString("00") + "/" + cTime.Day.ToString("00"));
                this.csvDataList.Add(cTime.Hour.ToString("00") + ":" + cTime.Minute.ToString("00") + ":" + cTime.Second.ToString("00"));                
            }
            else
            {
                this.csvDataList.Add("");
                this.csvDataList.Add(cTime.Year.ToString("0000") + "/" + cTime.Month.ToString("00") + "/" + cTime.Day.ToString("00") + " " + cTime.Hour.ToString("00") + ":" + cTime.Minute.ToString("00") + ":" + cTime.Second.ToString("00"));
            }
            // Milliseconds become a double, so 125 ms is written as     0.125 in the sec column.
            this.csvDataList.Add(Convert.ToDouble(cTime.Millisecond) / 1000);
            // write measurement data

            List<IChannel> exportChList = MakeExportChList(data, settings);
            // The channel list is rebuilt for every record, in the same order the header used for
            // the same settings.
            for (int tagCount = 0; tagCount < exportChList.Count; tagCount++)
            {
                IChannel ch = exportChList[tagCount];

                // value, st and alarm are reused for each channel, and GetData sets them for this
                // channel and data number.
                ch.GetData(dataNo, ref value, ref st, ref alarm);

                // value or error
                if (st == DataStatus.Normal)
                {
                    // The channel's decimal position picks the format, so a position of 2 turns
                    // 3.14159 into 3.14. The result is a string, so it is quoted in the row.
                    string formatStr = string.Format("F{0}", ch.GetDeciPos());
                    this.csvDataList.Add(value.ToString(formatStr));
                }
                else
                {
                    // A value with any status other than Normal is replaced by its status label
                    // with a leading space, and this cell is quoted too.
                    string message = " " + DataStatusHelper.GetStatusLabel(st);
                    this.csvDataList.Add(message);

                }

                // alarm output
                alarmType = ch.GetTagInfo().channelInfo.alarmTypes;

                // Each slot that has an alarm type adds 1 or 0 for its bit, and each slot without
                // one adds a dash. Every character goes in front, so slot 0 ends up rightmost:
                // with four set types and alarm 0x05, the string grows as 1, 01, 101, 0101.
                for (int t = 0; t < alarmType.Length; t++)
                {
                    if (alarmType[t] != Convert.ToUInt16(AlarmType.NoAlarm))
                    {
                        col = (alarm & alarmCheck[t]) > 0 ? 1 : 0;
                        alarmStr = col.ToString() + alarmStr;
                    }
                    else
                    {
                        alarmStr = "-" + alarmStr;
                    }
                }

                // The alarm string is always built but only added when AlarmDataOutput is set,
                // which matches the Alarm columns in the header.
                if (this.AlarmDataOutput)
                {
                    this.csvDataList.Add(alarmStr);
                }
                // Reset so the next channel starts from an empty string.
                alarmStr = "";


            }
            // One call writes the whole record as a single line and empties the list.
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);
        }

        /// <summary>
        /// Make formal selected channel list according to export setting
        /// </summary>
        /// <param name="data">data channel</param>
        /// <param name="settings">cvs export setting</param>
        /// <returns>export channel list</returns>
        private List<IChannel> MakeExportChList(IDataProvider data, List<ExportSetting> settings)
        {
            var channels = new List<IChannel>();

            // Without settings, every tag index from 0 to TagNum - 1 is exported in order.
            if (settings == null)
            {//export all channels
                for (int i = 0; i < data.TagNum; i++)
                {
                    channels.Add(data.GetChannel(i));
                }
            }
            else
            {
                for (var i = 0; i < settings.Count; i++)
                {
                    // Each setting is matched by channel number against the provider's tags, and
                    // the index of the first match selects the channel. A setting with no match
                    // adds no column, so the list can be shorter than settings.
                    var tags = data.Tags.Where(tag => tag.channelInfo.no == settings[i].Channel).ToList();
                    if (tags.Count > 0)
                    {
                        channels.Add(data.GetChannel((int)tags[0].index));
                    }

                }
            }

            return channels;
        }

        /// <summary>
        /// Picks a unit by size and truncates the scaled value to an int: 0.5 gives 500 ms, 2.5
        /// gives 2 sec, 90 gives 1 min and 5400 gives 1 hour. Values below 0.001 are shown in
        /// microseconds.
        /// </summary>
        private static void GetIntervalStrAndUnit(double interval,
        out int showInterval, out string unit)
        {
            if (interval < 0.001)
            {
                showInterval = (int)(interval * 1000000);
                unit = "μs";
            }
            else if (interval < 1.0)
            {
                showInterval = (int)(interval * 1000);
                unit = "ms";
            }
            else if (interval < 60.0)
            {
                showInterval = (int)interval;
                unit = "sec";
            }
            else if (interval < 3600.0)
            {
                showInterval = (int)(interval / 60);
                unit = "min";
            }
            else
            {
                showInterval = (int)(interval / 3600);
                unit = "hour";
            }
        }

        #endregion
    }
}
