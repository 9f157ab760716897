/*
 * Builds a data set of two channels and five records in memory and writes it as a CSV file at the
 * path given as the first argument, then prints that file's full path. The writer is opened first,
 * the header is written before the data, and the file is closed last.
 */
using System;
using System.IO;
using MelviRix.Data.Core;

namespace MelviRix.Data.CSVFile.Example
{
    /// <summary>
    /// Writes a small recorded data set as a CSV file: dotnet run --project example -- out.csv
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <output.csv>");
                return 1;
            }

            var temperature = new ExampleChannel(0, "TI-101", "Inlet temperature", "degC", 21.5, 21.7, 22.0, 22.4, 22.9);
            // Alarm level 1 is an upper limit, active in the last two records.
            temperature.GetTagInfo().channelInfo.alarmTypes[0] = (short)AlarmType.High;
            temperature.Alarms[3] = 0x01;
            temperature.Alarms[4] = 0x01;
            var pressure = new ExampleChannel(1, "PI-102", "Inlet pressure", "kPa", 101.3, 101.2, 0, 101.4, 101.3);
            // The 0 recorded at data number 2 carries a Burnout status, so the writer puts the
            // status label in place of the value.
            pressure.Statuses[2] = DataStatus.Burnout;

            var start = new DateTime(2026, 12, 1, 9, 0, 0);
            var data = new ExampleDataProvider(start, 5, temperature, pressure);
            // EndTime four seconds after StartTime spans data numbers 0 to 4, the same five
            // records the provider holds.
            var setting = new CSVFileSetting { StartTime = start, EndTime = start.AddSeconds(4) };
            var writer = new CSVWriter(setting)
            {
                FileHeaderOutput = true,
                AlarmDataOutput = true,
                SoftwareName = "Example Logger",
                SoftwareVersion = "1.0"
            };

            writer.Open(args[0]);
            writer.WriteHeader(data);
            writer.AppendData(data);
            writer.Close();

            Console.WriteLine(Path.GetFullPath(args[0]));
            return 0;
        }
    }
}
