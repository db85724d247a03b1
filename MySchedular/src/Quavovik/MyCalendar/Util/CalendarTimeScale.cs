namespace Quavovik.MyCalendar.Util
{
    /// <summary>
    /// The length of one timeslot row of the calendar. Each member's value is its length in
    /// minutes, so a view of 8 hours at FifteenMinutes has 480 / 15 = 32 rows.
    /// </summary>
    public enum CalendarTimeScale
    {
        FiveMinutes = 5,
        TenMinutes = 10,
        FifteenMinutes = 15,
        ThirtyMinutes = 30,
        SixtyMinutes = 60,
        TwoHours = 120,
        FourHours = 240,
        SixHours = 360,
        TwelveHours = 720,
        TwentyFourHours = 1440
    }
}
