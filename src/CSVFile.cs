/*
 * Writes a CSV file one row per call. openFile recreates the file, writes the bom bytes and keeps
 * a StreamWriter that appends after them. appendData turns an ArrayList of cells into one
 * comma-separated line, writes and flushes it, then clears the list for reuse. closeFile closes
 * the writer. openFile must run before any appendData or closeFile.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

using System.IO;

namespace MelviRix.Data.CSVFile
{
    public class CSVFile
    {
        /// <summary>
        /// Null until openFile runs; appendData and closeFile both depend on it.
        /// </summary>
        StreamWriter streamWriter;

        public const int CSV_COMMON = 0;
        public const int CSV_FILECOMMENT = 1;

        public const string CSV_TAG_INDEX = "Tag Index";
        public const string CSV_TAG_COMMENT = "Tag Comment";
        public const string CSV_TAG_NO = "Tag No.";
        public const string CSV_UNIT = "Unit";

        public CSVFile()
        {

        }

        public void appendData(ref ArrayList data, int type)
        {
            string line = "";

            for (int i = 0; i < data.Count; i++)
            {
                switch (type)
                {
                    case CSV_COMMON:
                        if (data[i] is string)
                        {
                            // An empty string becomes a bare comma with no quotes, so three empty
                            // strings end up as two commas once the trailing one is dropped.
                            if(data[i].ToString() == "")
                                line += ",";
                            else
                                line += "\"" + data[i].ToString().Replace("\"", "\"\"") + "\"" + ",";
                        }
                        else if (data[i] is double)
                        {
                            // Doubles get four leading spaces and three decimals, so 0.5 is
                            // written as "    0.500" in any culture.
                            line += "    " + Convert.ToDouble(data[i]).ToString("0.000", CultureInfo.InvariantCulture) + ",";
                        }
                        else
                        {
                            
                            // Other types, such as int, get the same four leading spaces but keep
                            // their default ToString text.
                            line += "    " + data[i].ToString() + ",";
                        }
                        break;
                    case CSV_FILECOMMENT:
                        if (data[i] is string)
                        {
                            // Unlike the common format, strings are always quoted here, so an
                            // empty string is written as a pair of quotes.
                            line += "\"" + data[i].ToString().Replace("\"", "\"\"") + "\"" + ",";
                        }
                        else
                        {
                            line += data[i].ToString() + ",";
                        }
                        break;
                    default:
                        break;
                }
            }
            
            // Drops the trailing comma; an empty list or an unknown type leaves line empty, and
            // Remove(-1) throws.
            streamWriter.WriteLine(line.Remove(line.Length - 1));
            streamWriter.Flush();
            // Clearing here is what lets callers refill the same list for every row.
            data.Clear();
        }

        public void openFile(String path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            FileInfo fi = new FileInfo(path);
            FileStream fs = fi.Create();

            // The bom bytes go into a fresh file first, and File.AppendText then opens a writer
            // that adds text after them.
            Byte[] bom = { 0xEF, 0xBB, 0xBF };
            fs.Write(bom, 0, bom.Length);
            fs.Close();

            streamWriter = File.AppendText(path);
        }

        public void closeFile()
        {
            streamWriter.Close();
        }
    }
}
