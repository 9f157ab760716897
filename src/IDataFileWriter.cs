using System.Collections.Generic;
using MelviRix.Data.Core;

namespace MelviRix.Data.CSVFile
{
    /// <summary>
    /// The contract a data file writer keeps: Open, then WriteHeader, then AppendData, then Close.
    /// </summary>
    public interface IDataFileWriter
    {
        /// <summary>
        /// whether to output file header
        /// </summary>
        /// <value>true if output</value>
        bool FileHeaderOutput { get; set; }

        /// <summary>
        /// whether to output alarm data
        /// </summary>
        /// <value>true if ourput alarm</value>
        bool AlarmDataOutput { get; set; }

        /// <summary>
        /// software version
        /// </summary>
        /// <value>software version of EMR-7</value>
        string SoftwareVersion { get; set; }

        /// <summary>
        /// software name
        /// </summary>
        /// <value>Software name, supposed to be APP_NAME</value>
        string SoftwareName { get; set; }

        /// <summary>
        /// open file
        /// </summary>
        /// <param name="path">file path</param>
        /// <returns>true for success</returns>
        bool Open(string path);

        /// <summary>
        /// close fiile
        /// </summary>
        void Close();

        /// <summary>
        /// Write header
        /// </summary>
        /// <param name="data">Data Stroage</param>
        /// <returns>true for success</returns>
        bool WriteHeader(IDataProvider data, List<ExportSetting> settings = null);

        /// <summary>
        /// Append data
        /// </summary>
        /// <param name="data">Data Stroage</param>
        /// <returns>true for success</returns>
        bool AppendData(IDataProvider data);
    }
}
