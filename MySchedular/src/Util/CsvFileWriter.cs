using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MySchedular.Util
{
    /// <summary>
    /// Writes rows of text to a CSV file, one line per row, creating or overwriting the file. The
    /// file is UTF-8 with a byte order mark, so spreadsheet programs read non-Latin text right.
    /// </summary>
    public class CsvFileWriter : StreamWriter
    {
        public CsvFileWriter(string path)
            : base(path, false, Encoding.UTF8)
        {
        }

        /// <summary>
        /// Values are joined with commas. A value holding a comma, a quote or a line break is
        /// quoted, with its quotes doubled: a "b",c is written as "a ""b"",c". A null value is
        /// written empty.
        /// </summary>
        public void WriteRow(IList<string> row)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < row.Count; i++)
            {
                if (i > 0) builder.Append(',');
                string value = row[i] ?? "";
                if (value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                {
                    builder.Append('"').Append(value.Replace("\"", "\"\"")).Append('"');
                }
                else
                {
                    builder.Append(value);
                }
            }
            WriteLine(builder.ToString());
        }
    }
}
