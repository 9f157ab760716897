/*
 * Each test builds a CSVWriter and writes into a temporary file through Open, header and data
 * calls, and Close. It then reads the lines back and checks them against the exact text expected.
 * xunit creates a new class instance for each test, so every test gets its own folder, a provider
 * over three records one second apart, and fresh channels whose statuses, alarms and tag comments
 * it may change. Dispose removes the folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MelviRix.Data.Core;
using Xunit;

namespace MelviRix.Data.CSVFile.Tests
{
    /// <summary>
    /// Writes files through CSVWriter as a caller does and reads them back. The tests stay in this
    /// one class, so xunit runs them one at a time and the static TagInfoUtility.ChannelNoConvertor
    /// set by one of them is never seen by another.
    /// </summary>
    public class CSVWriterTests : IDisposable
    {
        private static readonly DateTime Start = new DateTime(2026, 1, 1, 0, 0, 0);

        private string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        private string path;

        /// <summary>
        /// Channel at index 0 with channel number 1 and two decimal places, so 3.14159 is expected
        /// as "3.14".
        /// </summary>
        private TestChannel temperature = MakeChannel(0, 1, "TI-101", "degC", 2, 3.14159, 1, 2);

        /// <summary>
        /// Channel at index 1 with channel number 2 and one decimal place, so 10 is expected as
        /// "10.0".
        /// </summary>
        private TestChannel pressure = MakeChannel(1, 2, "PI-102", "kPa", 1, 10, 20, 30);

        private TestDataProvider data;

        public CSVWriterTests()
        {
            Directory.CreateDirectory(this.folder);
            this.path = Path.Combine(this.folder, "out.csv");
            this.data = new TestDataProvider(Start, 1.0, 3, this.temperature, this.pressure);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        private static TestChannel MakeChannel(uint index, int no, string tagNo, string unit, int deciPos, params double[] values)
        {
            var info = new TagInfo
            {
                index = index,
                tagNo = tagNo,
                tagComment = tagNo + " comment",
                channelInfo = new ChannelInfo { no = no, alarmTypes = new short[4] }
            };
            return new TestChannel(info, unit, deciPos, values);
        }

        private static CSVWriter MakeWriter(CSVFileSetting setting, bool fileHeader)
        {
            return new CSVWriter(setting)
            {
                FileHeaderOutput = fileHeader,
                SoftwareName = "Logger",
                SoftwareVersion = "1.0"
            };
        }

        /// <summary>
        /// Opens the file, lets the test write to it, closes it and returns its lines.
        /// </summary>
        private string[] Write(CSVWriter writer, Action<CSVWriter> write)
        {
            writer.Open(this.path);
            write(writer);
            writer.Close();
            return File.ReadAllLines(this.path);
        }

        [Fact]
        public void AppendData_WritesEveryChannelOfEveryRecord()
        {
            var setting = new CSVFileSetting { StartTime = Start, EndTime = Start.AddSeconds(2) };
            // The quotes in this comment must come out doubled inside the quoted field.
            this.pressure.GetTagInfo().tagComment = "PI-102 \"gauge\"";
            string[] lines = this.Write(MakeWriter(setting, true), w =>
            {
                w.WriteHeader(this.data);
                w.AppendData(this.data);
            });

            byte[] bytes = File.ReadAllBytes(this.path);
            // The file must begin with this three-byte marker exactly once, so the fourth byte may
            // not start it again.
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, bytes.Take(3));
            Assert.NotEqual(0xEF, bytes[3]);
            Assert.Equal("\"Logger\",,\"1.0\"", lines[0]);
            // Channel counts are written padded and unquoted, while Data Count is a quoted string.
            Assert.Contains("\"Meas Ch.\",,    2", lines);
            Assert.Contains("\"Data Count\",,\"3\"", lines);
            // The last seven lines are the three tag rows, the unit row and one row for each
            // record 0 to 2.
            Assert.Equal(
                new[]
                {
                    ",,\"Tag Index\",\"0:TI-101\",\"1:PI-102\"",
                    ",,\"Tag Comment\",\"TI-101 comment\",\"PI-102 \"\"gauge\"\"\"",
                    ",,\"Tag No.\",\"TI-101\",\"PI-102\"",
                    "\"Date\",\"Time\",\"sec\",\"degC\",\"kPa\"",
                    "\"2026/01/01\",\"00:00:00\",    0.000,\"3.14\",\"10.0\"",
                    "\"2026/01/01\",\"00:00:01\",    0.000,\"1.00\",\"20.0\"",
                    "\"2026/01/01\",\"00:00:02\",    0.000,\"2.00\",\"30.0\""
                },
                lines.Skip(lines.Length - 7));
        }

        [Fact]
        public void ChosenChannels_FollowSettingsOrderAndSkipUnknownChannels()
        {
            // dataNum is set to 7 while the provider holds three records, and the header is
            // expected to show 7.
            var setting = new CSVFileSetting { StartTime = Start, EndTime = Start.AddSeconds(2), dataNum = 7 };
            // Settings pick channels by channel number: 2 is pressure, 1 is temperature, and 99
            // matches no channel.
            var settings = new List<ExportSetting>
            {
                new ExportSetting { Channel = 2 },
                new ExportSetting { Channel = 99 },
                new ExportSetting { Channel = 1 }
            };
            string[] lines = this.Write(MakeWriter(setting, true), w =>
            {
                w.WriteHeader(this.data, settings);
                w.AppendOneData(this.data, 1, settings);
            });

            // Meas Ch. is expected to be 3, the length of the settings list, even though the
            // unknown channel gets no column.
            Assert.Contains("\"Meas Ch.\",,    3", lines);
            Assert.Contains("\"Data Count\",,\"7\"", lines);
            Assert.Equal(",,\"Tag Index\",\"1:PI-102\",\"0:TI-101\"", lines[lines.Length - 5]);
            // Record 1 in settings order: pressure 20 with one decimal place, then temperature 1
            // with two.
            Assert.Equal("\"2026/01/01\",\"00:00:01\",    0.000,\"20.0\",\"1.00\"", lines[lines.Length - 1]);
        }

        [Fact]
        public void WriteHeaderWithCount_CountsHighChannelsAsMath()
        {
            var settings = new List<ExportSetting>
            {
                new ExportSetting { Channel = 1 },
                new ExportSetting { Channel = 1073741824 }
            };
            CultureInfo culture = CultureInfo.CurrentCulture;
            // This culture uses a comma as its decimal separator, so the expected "1.000" shows
            // that numbers are formatted independently of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            string[] lines;
            try
            {
                // The explicit count 10 is expected as Data Count in place of the provider's three
                // records.
                lines = this.Write(MakeWriter(new CSVFileSetting(), true), w => w.WriteHeader(this.data, 10, settings));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Assert.Contains("\"Sampling Interval\",,    1.000,\"sec\"", lines);
            Assert.Contains("\"Meas Ch.\",,    1", lines);
            // Of the two settings, channel 1 is expected under Meas Ch. and the other under Math
            // Ch.
            Assert.Contains("\"Math Ch.\",,\"1\"", lines);
            Assert.Contains("\"Data Count\",,\"10\"", lines);
        }

        [Fact]
        public void AlarmOutput_AddsAlarmColumnsAndStatusLabels()
        {
            this.temperature.GetTagInfo().channelInfo.alarmTypes = new short[] { (short)AlarmType.High, (short)AlarmType.Low, (short)AlarmType.High, (short)AlarmType.NoAlarm };
            // 0x05 sets bits 0 and 2, so levels 1 and 3 are active. Read from level 4 down to
            // level 1, the expected alarm text is "-101": '-' for the unused level, '1' for an
            // active one and '0' for an inactive one. Pressure, whose levels are all NoAlarm,
            // gives "----".
            this.temperature.Alarms[0] = 0x05;
            // Burnout is expected as the label " Burnout", with a leading space, in place of the
            // value.
            this.pressure.Statuses[0] = DataStatus.Burnout;
            CSVWriter writer = MakeWriter(new CSVFileSetting(), false);
            writer.AlarmDataOutput = true;
            string[] lines = this.Write(writer, w =>
            {
                w.WriteHeader(this.data);
                w.AppendOneData(this.data, 0);
            });

            Assert.Equal("\"Date\",\"Time\",\"sec\",\"degC\",\"Alarm\",\"kPa\",\"Alarm\"", lines[3]);
            Assert.Equal("\"2026/01/01\",\"00:00:00\",    0.000,\"3.14\",\"-101\",\" Burnout\",\"----\"", lines[4]);
        }

        [Fact]
        public void WithoutFileHeader_OnlyChannelRowsPrecedeData()
        {
            string[] lines = this.Write(MakeWriter(new CSVFileSetting(), false), w =>
            {
                w.WriteHeader(this.data);
                w.AppendOneData(this.data, 0);
            });

            Assert.Equal(5, lines.Length);
            Assert.Equal(",,\"Tag Index\",\"0:TI-101\",\"1:PI-102\"", lines[0]);
        }

        [Fact]
        public void ChWholeTime_WritesOneDateTimeColumn()
        {
            CSVWriter writer = MakeWriter(new CSVFileSetting(), false);
            writer.ChWholeTime = true;
            string[] lines = this.Write(writer, w =>
            {
                w.WriteHeader(this.data);
                w.AppendOneData(this.data, 2);
            });

            // The leading empty field keeps the sec and value columns in the same places as in the
            // Date, Time layout.
            Assert.Equal(",\"Date Time\",\"sec\",\"degC\",\"kPa\"", lines[3]);
            Assert.Equal(",\"2026/01/01 00:00:02\",    0.000,\"2.00\",\"30.0\"", lines[4]);
        }

        [Fact]
        public void CommonHeader_ShowsIntervalInItsUnitAndQuotesComments()
        {
            // Interval in seconds against expected text: 0.0005 s is 500 μs and 0.25 s is 250 ms.
            // 90 s and 5400 s show as 1 min and 1 hour, the whole number of the unit.
            var expected = new Dictionary<double, string>
            {
                { 0.0005, "    500,\"μs\"" },
                { 0.25, "    250,\"ms\"" },
                { 90, "    1,\"min\"" },
                { 5400, "    1,\"hour\"" }
            };
            foreach (var pair in expected)
            {
                var setting = new CSVFileSetting { Interval = pair.Key };
                setting.FileComments[0] = "first \"run\"";
                string[] lines = this.Write(MakeWriter(setting, true), w => w.WriteHeader(this.data));

                Assert.Contains("\"Sampling Interval\",," + pair.Value, lines);
                Assert.Contains("\"File Comment 1\",\"\",\"first \"\"run\"\"\"", lines);
                Assert.Contains("\"File Comment 2\",\"\",\"\"", lines);
            }
        }

        [Fact]
        public void ChannelNoConvertor_HeadsChannelNoRow()
        {
            // The converter turns channel number 1 into "CH001", and with it set the first row is
            // labelled "Channel No." instead of "Tag Index".
            TagInfoUtility.ChannelNoConvertor = no => string.Format("CH{0:000}", no);
            try
            {
                string[] lines = this.Write(MakeWriter(new CSVFileSetting(), false), w => w.WriteHeader(this.data));

                Assert.Equal(",,\"Channel No.\",\"CH001:TI-101\",\"CH002:PI-102\"", lines[0]);
            }
            finally
            {
                // The converter is static, so it is cleared even when an assertion fails, which
                // leaves later tests with index headings.
                TagInfoUtility.ChannelNoConvertor = null;
            }
        }

        [Fact]
        public void CustomizeWriter_WriteLineQuotesStringsAndEmptiesNulls()
        {
            // No header is written, so the single call leaves exactly one line: the strings quoted
            // and the null as an empty field.
            string[] lines = this.Write(new CustomizeCSVWriter(new CSVFileSetting()), w => ((CustomizeCSVWriter)w).WriteLine(new[] { "a", null, "b" }));

            Assert.Equal(new[] { "\"a\",,\"b\"" }, lines);
        }
    }
}
