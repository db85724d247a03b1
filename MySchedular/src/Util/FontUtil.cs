namespace MySchedular.Util
{
    /// <summary>
    /// The fonts the PDF reports are written in.
    /// </summary>
    public static class FontUtil
    {
        /// <summary>
        /// For Chinese text: BabelStone Han, the font file the local edition registers at start
        /// (AppUtil.AppFontFileForBabelStoneHan).
        /// </summary>
        public static string getFontNameCn()
        {
            return "BabelStone Han";
        }

        public static string getFontNameEn()
        {
            return "Arial";
        }
    }
}
