/*
 * Adds WriteLine, which writes any string array as one row through the inherited list and file and
 * replaces null entries with empty strings. Open must run first.
 */
using System.Collections;
using MelviRix.Data.Core;

namespace MelviRix.Data.CSVFile
{
    public class CustomizeCSVWriter: CSVWriter
    {
        public CustomizeCSVWriter(CSVFileSetting setting)
            : base(setting)
        {
         
        }

        public void WriteLine(string[] csvData)
        {
            GenerateCsvData(ref this.csvDataList, csvData);
            this.file.appendData(ref this.csvDataList, CSVFile.CSV_COMMON);
        }

        private void GenerateCsvData(ref ArrayList data, string[] str)
        {
            data.Clear();

            for (int i = 0; i < str.Length; i++)
            {
                data.Add(str[i] == null ? "" : str[i]);
            }
        }
    }
}
