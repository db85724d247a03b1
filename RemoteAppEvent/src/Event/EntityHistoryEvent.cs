/*
 * Request event with a single action, FindByEntityId, and a single input, EntityId. It builds
 * EntityHistoryEventResult objects, with the fault one marked only by its _name, and its empty
 * sync list makes isAsync true.
 */
using Common;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class EntityHistoryEvent : BaseEvent<EntityHistoryEvent>
    {
        /// <summary>
        /// The only name defined here; the parameterless constructor leaves the event named
        /// BaseEvent.UNKNOWN instead.
        /// </summary>
        public static String FindByEntityId = "EntityHistoryEvent.FindByEntityId";

        public string EntityId { get; set; }
        public EntityHistoryEvent() : base() { }
        public EntityHistoryEvent(string eventName) : base(eventName) { }

        public override IEventResult FaultResult()
        {
            return new RemoteAppEvent.Result.EntityHistoryEventResult() { _name = EventResult<RemoteAppEvent.Result.EntityHistoryEventResult>.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new RemoteAppEvent.Result.EntityHistoryEventResult();
        }

        public override String[] getSyncEvents()
        {
            return new String[] { };
        }
    }
}
