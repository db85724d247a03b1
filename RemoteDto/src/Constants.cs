/*
 * Holds fixed integer choices for calendar layout, grouped as column widths, header heights and
 * row heights, with each constant's value equal to the number in its name. Being const, the values
 * are copied into any assembly that compiles against them, so a changed value reaches those
 * assemblies only after they are rebuilt.
 */
namespace RemoteDto
{
    /// <summary>
    /// Values offered by the calendar settings, in pixels.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Nested, so callers write Constants.SettingDefaultValue followed by the name.
        /// </summary>
        public static class SettingDefaultValue
        {
            /// <summary>
            /// Eleven widths, rising by 20 from 80 to 240, then 280 and 360.
            /// </summary>
            public const int COLUMN_WIDTH_80 = 80;
            public const int COLUMN_WIDTH_100 = 100;
            public const int COLUMN_WIDTH_120 = 120;
            public const int COLUMN_WIDTH_140 = 140;
            public const int COLUMN_WIDTH_160 = 160;
            public const int COLUMN_WIDTH_180 = 180;
            public const int COLUMN_WIDTH_200 = 200;
            public const int COLUMN_WIDTH_220 = 220;
            public const int COLUMN_WIDTH_240 = 240;
            public const int COLUMN_WIDTH_280 = 280;
            public const int COLUMN_WIDTH_360 = 360;
            /// <summary>
            /// Header and row heights share the same twelve values: steps of 10 up to 60, then 30
            /// up to 180, then 220, 270 and 320.
            /// </summary>
            public const int HEADER_HEIGHT_20 = 20;
            public const int HEADER_HEIGHT_30 = 30;
            public const int HEADER_HEIGHT_40 = 40;
            public const int HEADER_HEIGHT_50 = 50;
            public const int HEADER_HEIGHT_60 = 60;
            public const int HEADER_HEIGHT_90 = 90;
            public const int HEADER_HEIGHT_120 = 120;
            public const int HEADER_HEIGHT_150 = 150;
            public const int HEADER_HEIGHT_180 = 180;
            public const int HEADER_HEIGHT_220 = 220;
            public const int HEADER_HEIGHT_270 = 270;
            public const int HEADER_HEIGHT_320 = 320;
            public const int ROW_HEIGHT_20 = 20;
            public const int ROW_HEIGHT_30 = 30;
            public const int ROW_HEIGHT_40 = 40;
            public const int ROW_HEIGHT_50 = 50;
            public const int ROW_HEIGHT_60 = 60;
            public const int ROW_HEIGHT_90 = 90;
            public const int ROW_HEIGHT_120 = 120;
            public const int ROW_HEIGHT_150 = 150;
            public const int ROW_HEIGHT_180 = 180;
            public const int ROW_HEIGHT_220 = 220;
            public const int ROW_HEIGHT_270 = 270;
            public const int ROW_HEIGHT_320 = 320;
        }
    }
}
