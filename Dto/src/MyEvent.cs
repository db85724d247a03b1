/*
 * Models a calendar event that may be all-day or repeat weekly, and renders it as text in two
 * forms. ToString gives one space-separated line ending in a last-update stamp. Display gives
 * line-broken text ending in the details. Both use the same three-way choice for the time span and
 * the same weekday expansion of Recur, and TimeStampStr returns the stamp by itself. The range,
 * recurrence count and exception date fields are carried as data and are not read by these
 * members.
 */
using System;
using System.Text;
using AppResource;

namespace Dto {
    [Serializable]
    public class MyEvent : TrackableDto {

        public string LocationId { get; set; }

        public string Subject { get; set; }

        public string EventDefId { get; set; }

        public string Attendees { get; set; }

        public bool AllAttend { get; set; }

        public bool AllDayEvent { get; set; }

        public DateTime StartFrom { get; set; }

        public DateTime EndAt { get; set; }

        public string Details { get; set; }

        /// <summary>
        /// Counts as weekly when it starts with "WEEKLY". Any digit from 0 to 6 anywhere in it
        /// selects Sunday through Saturday.
        /// </summary>
        public string Recur { get; set; }

        public DateTime? RangeStart { get; set; }

        public DateTime? RangeEnd { get; set; }

        public int RecurCount { get; set; }

        public string ExceptionDate { get; set; }

        public DateTime EventRangeStart { get; set; }

        public DateTime? EventRangeEnd { get; set; }

        /// <summary>
        /// This is the attendee text used in both renderings; Attendees itself is not read here.
        /// </summary>
        public string AttendeesDisplay { get; set; }

        public override string ToString() { 
            StringBuilder sb = new StringBuilder();
            sb.Append(Subject + " ");
            sb.Append(AttendeesDisplay + " ");

            // All-day events show only a fixed label. Weekly events show only start and end times,
            // because those times apply on several dates. Other events show the full date and time
            // for both start and end.
            if ( AllDayEvent ) {
                sb.Append( SchedulerResource.Msg_All_Day_Event +" " );
            } else if ( !string.IsNullOrEmpty(Recur) && Recur.StartsWith("WEEKLY") ) {
                sb.Append(StartFrom.ToShortTimeString() +" ");
                sb.Append(EndAt.ToShortTimeString() +" " );
            } else {
                sb.Append(StartFrom.ToShortDateString() +" "+ StartFrom.ToShortTimeString() +" " );
                sb.Append(EndAt.ToShortDateString() +" "+ EndAt.ToShortTimeString() +" " );
            }

            // Days are added in Sunday-to-Saturday order whatever their order in Recur, each
            // followed by a comma and a space. For example, a weekly Recur containing 1 and 3
            // lists Monday and Wednesday inside the parentheses.
            if ( !string.IsNullOrEmpty(Recur)  && Recur.StartsWith("WEEKLY") ) {
                sb.Append(SchedulerResource.C_Weekly);
                sb.Append( " (");
                if(!string.IsNullOrEmpty(Recur) && Recur.Contains("0"))
                    sb.Append(SchedulerResource.C_Sunday +", ");
                if(!string.IsNullOrEmpty(Recur) && Recur.Contains("1"))
                    sb.Append(SchedulerResource.C_Monday +", ");
                if(!string.IsNullOrEmpty(Recur) && Recur.Contains("2"))
                    sb.Append(SchedulerResource.C_Tuesday+", ");
                if(!string.IsNullOrEmpty(Recur) && Recur.Contains("3"))
                    sb.Append(SchedulerResource.C_Wednesday+", " );
                if(!string.IsNullOrEmpty(Recur) && Recur.Contains("4"))
                    sb.Append(SchedulerResource.C_Thursday + ", ");
                if(!string.IsNullOrEmpty(Recur) && Recur.Contains("5"))
                    sb.Append(SchedulerResource.C_Friday+", ");
                if(!string.IsNullOrEmpty(Recur) && Recur.Contains("6"))
                    sb.Append(SchedulerResource.C_Saturday+", ");
                sb.Append( ") ");
            }

            // A line break is added only when Details is present, which puts the stamp on its own
            // line.
            if (!string.IsNullOrEmpty(Details)) {
                sb.Append( Details + "\r\n" );
            }

            // Uses UpdatedAt when it has a value and falls back to CreatedAt, so an event that was
            // never edited shows its creation time.
            if ( UpdatedAt.HasValue ) {
                sb.Append( SchedulerResource.Msg_Last_Update +": " + UpdatedAt.ToString() );
            }
            else {
                sb.Append(SchedulerResource.Msg_Last_Update + ": " + CreatedAt.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// The same stamp that ends ToString, available for binding on its own.
        /// </summary>
        public string TimeStampStr {
            get {
                if ( UpdatedAt.HasValue ) {
                    return SchedulerResource.Msg_Last_Update +": " + UpdatedAt.ToString();
                }
                else {
                    return SchedulerResource.Msg_Last_Update + ": " + CreatedAt.ToString();
                }
             }
         }

        /// <summary>
        /// Unlike ToString, this uses line breaks and a tilde between start and end, and ends with
        /// Details instead of the timestamp. A null Details appends nothing.
        /// </summary>
        public string Display {
            get {
                StringBuilder sb = new StringBuilder();
                sb.Append( Subject + "\r\n" );
                sb.Append( AttendeesDisplay + "\r\n" );

                if ( AllDayEvent ) {
                    sb.Append( SchedulerResource.Msg_All_Day_Event +"\r\n" );
                } else if ( !string.IsNullOrEmpty(Recur) && Recur.StartsWith("WEEKLY") ) {
                    sb.Append(StartFrom.ToShortTimeString() +" ~ ");
                    sb.Append(EndAt.ToShortTimeString() +"\r\n" );
                } else {
                    sb.Append(StartFrom.ToShortDateString() +" "+ StartFrom.ToShortTimeString()+" ~ " );
                    sb.Append(EndAt.ToShortDateString() +" "+ EndAt.ToShortTimeString() +"\r\n" );
                }

                if ( !String.IsNullOrEmpty(Recur)  && Recur.StartsWith("WEEKLY") ) {
                    sb.Append(SchedulerResource.C_Weekly);
                    sb.Append( " (");
                    if(!string.IsNullOrEmpty(Recur) && Recur.Contains("0"))
                        sb.Append(SchedulerResource.C_Sunday +", ");
                    if(!string.IsNullOrEmpty(Recur) && Recur.Contains("1"))
                        sb.Append(SchedulerResource.C_Monday +", ");
                    if(!string.IsNullOrEmpty(Recur) && Recur.Contains("2"))
                        sb.Append(SchedulerResource.C_Tuesday+", ");
                    if(!string.IsNullOrEmpty(Recur) && Recur.Contains("3"))
                        sb.Append(SchedulerResource.C_Wednesday+", ");
                    if(!string.IsNullOrEmpty(Recur) && Recur.Contains("4"))
                        sb.Append(SchedulerResource.C_Thursday+", ");
                    if(!string.IsNullOrEmpty(Recur) && Recur.Contains("5"))
                        sb.Append(SchedulerResource.C_Friday+", ");
                    if(!string.IsNullOrEmpty(Recur) && Recur.Contains("6"))
                        sb.Append(SchedulerResource.C_Saturday+", ");
                    sb.Append(") \r\n" );
                }
                sb.Append(Details);
                    
                return sb.ToString();
            }
        }
    }
}
