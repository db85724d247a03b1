/*
 * A tracked comment on an item, with its owner, message text and the id it replies to.
 */
using Common;
using System;

namespace RemoteDto
{
    [Serializable]
    public class MyCommentDto : TrackableDto
    {
        #region required
        public String ItemId { set; get; }
        public String Owner { set; get; }
        public String Msg { set; get; }
        public String ReplyTo { set; get; }
        #endregion
    }
}
