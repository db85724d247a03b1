/*
 * Extends MyCommentDto with a SubmitByName string for the submitter's name.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class MyCommentItem : MyCommentDto
    {
        public string SubmitByName {get;set;}
    }
}
