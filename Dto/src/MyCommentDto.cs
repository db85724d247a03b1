/*
 * A comment on an item by an owner, with an optional ReplyTo reference.
 */
using System;

namespace Dto {
    [Serializable]
    public class MyCommentDto : TrackableDto {
        public string ItemId { get; set; }

        public string  Owner { get; set; }

        public string Msg { get; set; }

        public string ReplyTo { get; set; }
    }
}
