using System;
using System.Text;

namespace Common.Util
{
    public static class StrUtil
    {
        /// <summary>
        /// The amount with two decimals and no currency symbol; callers add the symbol.
        /// </summary>
        public static string ToCurrency(this decimal d)
        {
            return d.ToString("0.00");
        }

        /// <summary>
        /// Breaks the text into lines of at most width characters, at spaces where it can.
        /// </summary>
        public static string WordWrap(string text, int width)
        {
            if (string.IsNullOrEmpty(text) || width <= 0) return text;
            var sb = new StringBuilder();
            var line = new StringBuilder();
            foreach (var word in text.Split(' '))
            {
                var w = word;
                while (w.Length > width)
                {
                    if (line.Length > 0) { sb.AppendLine(line.ToString()); line.Clear(); }
                    sb.AppendLine(w.Substring(0, width));
                    w = w.Substring(width);
                }
                if (line.Length > 0 && line.Length + 1 + w.Length > width)
                {
                    sb.AppendLine(line.ToString());
                    line.Clear();
                }
                if (line.Length > 0) line.Append(' ');
                line.Append(w);
            }
            sb.Append(line);
            return sb.ToString();
        }
    }
}
