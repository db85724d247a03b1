/*
 * Serializable history entry for an action on an entity: the act type, creation time, MsgLevel log
 * type, and the entity's id, type and body as strings.
 */
using Common;
using System;

namespace RemoteDto
{
    [Serializable]
    public class EntityHistoryDto : IdentifiableDto
    {
        public string ActType{get;set;}
        public DateTime CreatedAt {get;set;}
        public MsgLevel LogType {get;set;}
        public string EntityId {get;set;}
        public string EntityType {get;set;}
        public string EntityBody {get;set;}
    }
}
