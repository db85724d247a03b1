/*
 * Result carrying MyEvent data: one Item, a list of Items, Evnts as string-keyed dictionaries of
 * objects, and a list of MyEventDef entries; each is null unless set.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class MyEventEventResult : EventResult<MyEventEventResult> {
      #region Constructor
      public MyEventEventResult() { }
      public MyEventEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public MyEvent Item { get; set; }
      public IList<MyEvent> Items { get; set; }
      public IList<Dictionary<string, object>> Evnts { get; set; }
      public IList<MyEventDef> Defs { get; set; }
      #endregion Properties
   }
}
