using System;

namespace MelviRix.Data.CSVFile
{
    /// <summary>
    /// export setting for CSV
    /// </summary>
    public class ExportSetting
    {
        /// <summary>
        /// [Required] Grouop Name
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// [Required] Channel number
        /// </summary>
        public int Channel { get; set; }

        /// <summary>
        /// Index, It is assigned in viewing
        /// </summary>
        public int Index{ get; set; }
    }
}
