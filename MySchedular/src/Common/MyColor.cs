/*
 * Stores a colour as four bytes, defaulting to opaque white. It converts between a WPF Color,
 * comma-separated "R,G,B,A" text that FromStr reads and ToStr writes in the same order, and a hex
 * string.
 */
using System;
using System.Windows.Media;

namespace Common
{
    [Serializable]
    public class MyColor
    {
        public byte R = 255;
        public byte G = 255;
        public byte B = 255;
        public byte A = 255;

        public MyColor()
        {
        }

        /// <summary>
        /// Fills the fields from "R,G,B,A" text and returns this for chaining. Null or empty text
        /// leaves the fields unchanged. A parse error is swallowed after the earlier parts are set,
        /// so "9,9,9" sets R, G and B but keeps A at 255.
        /// </summary>
        public MyColor FromStr(string str)
        {
            try
            {
                if (str == null || str.Equals(""))
                {
                    return this;
                }

                var arrStr = str.Split(',');
                R = byte.Parse(arrStr[0]);
                G = byte.Parse(arrStr[1]);
                B = byte.Parse(arrStr[2]);
                A = byte.Parse(arrStr[3]);
            }
            catch
            {
            }
            return this;
        }

        public MyColor(Color color)
        {
            R = color.R;
            G = color.G;
            B = color.B;
            A = color.A;
        }

        public Color ToColor()
        {
            // FromArgb takes alpha first, not in the order the fields are stored.
            return Color.FromArgb(A, R, G, B);

        }
        public string ToStr()
        {
            return R.ToString() + "," + G.ToString() + "," + B.ToString() + "," + A.ToString();

        }

        /// <summary>
        /// Writes the colour as "#AARRGGBB", the form WPF colours and the stored colour settings
        /// take, so opaque red gives "#FFFF0000".
        /// </summary>
        public string ToHtmlStr()
        {
            return "#" + A.ToString("X2") + R.ToString("X2") + G.ToString("X2") + B.ToString("X2");
        }
    }


}
