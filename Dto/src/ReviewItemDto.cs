/*
 * A review request for an item. It records who sent it, whether it is still waiting and whether
 * the reviewer approved it, and provides timestamp strings for display.
 */
using System;
using Common;

namespace Dto {
    [Serializable]
    public class ReviewItemDto
        : TrackableDto {

        public string ItemId { get; set; }

        public string Title { get; set; }

        public bool IsWaiting { get; set; }

        public string SentBy { get; set; }

        public string SentById { get; set; }

        public bool IsApproved { get; set; }

        public string ReviewerId { get; set; }

        public string ReviewedBy { get; set; }

        public string ReviewComment { get; set; }

        /// <summary>
        /// Formats as year-month-day with 24-hour time, so a time of 2:05:09 PM appears as
        /// 14:05:09. A null timestamp gives an empty string.
        /// </summary>
        public String CreatedAtStr {
            get {
                if(CreatedAt.HasValue) {
                    return string.Format("{0:yyyy-MM-dd HH:mm:ss}", CreatedAt);
                }
                return "";
            }
        }

        /// <summary>
        /// Applies the same format to UpdatedAt.
        /// </summary>
        public String UpdatedAtStr {
            get {
                if(UpdatedAt.HasValue) {
                    return string.Format("{0:yyyy-MM-dd HH:mm:ss}", UpdatedAt);
                }
                return "";
            }
        }
    }
}
