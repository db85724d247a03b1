/*
 * Carries requests on DyFieldDto definitions for a ModelName. These load or replace the whole
 * list, merge, find or remove one field by FieldId, and get entries by instance id. The factories
 * wrap EventResult<DyFieldEventResult>'s Fault or Result member in a new DyFieldEventResult.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Dto;


namespace AppEvent.Event
{
    [Serializable]
    public class DyFieldEvent : BaseEvent<DyFieldEvent>
    {
        public string ModelName;
        /// <summary>
        /// DyFields carries the whole list for UpdateAllFields, while dyField carries one entry for
        /// MergeField.
        /// </summary>
        public IList<DyFieldDto> DyFields;
        public DyFieldDto dyField;
        public string FieldId;
        public string InstName;
        public string InstId;

        public DyFieldEvent()
        {
        }

        public DyFieldEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new DyFieldEventResult(EventResult<DyFieldEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new DyFieldEventResult(EventResult<DyFieldEventResult>.Result);
        }


        public static String LoadAllFields = "DyFieldEvent.LoadAllFields";

        public static String UpdateAllFields = "DyFieldEvent.UpdateAllFields";

        public static String MergeField = "DyFieldEvent.MergeField";

        public static String FindById = "DyFieldEvent.FindById";

        public static String RemoveById = "DyFieldEvent.RemoveById";


        public static String GetEntriesByInstanceId = "DyFieldEvent.GetEntriesByInstanceId";

        /// <summary>
        /// Reports MergeField, RemoveById and UpdateAllFields; the load, find and entries-lookup
        /// names are left out.
        /// </summary>
        public override string[] getSyncEvents()
        {
            return new[] {MergeField, RemoveById, UpdateAllFields};
        }
    }
}
