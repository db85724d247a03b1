using Newtonsoft.Json;

namespace RemoteDto
{
    /// <summary>
    /// Copies a data object of this protocol into its counterpart of the local one (Dto) or back,
    /// member by member under the same names, for the screens that hand one to the other.
    /// </summary>
    public static class DtoConvert
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            // A computed member that cannot be read on a half-filled object is left out.
            Error = (s, e) => e.ErrorContext.Handled = true
        };

        public static T Copy<T>(object from) where T : class
        {
            return from == null ? null : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(from, settings), settings);
        }
    }
}
