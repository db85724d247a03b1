/*
 * Serializable link that ties a FileId to an item given by its id and type.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class FileLinkDto : IdentifiableDto
    {
        public string FileId{get;set;}
        public string ItemId{get;set;}
        public string ItemType {get;set;}
    }
}
