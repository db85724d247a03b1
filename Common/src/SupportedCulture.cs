namespace Common
{
    /// <summary>
    /// Culture names the program runs in; English is the default.
    /// </summary>
    public static class SupportedCulture
    {
        public const string ChineseCHS = "zh-CN";
        public const string EnglishUS = "en-US";

        public static string currentCulture = EnglishUS;
    }
}
