/*
 * Result that declares nothing beyond its constructors, so it returns only the EventResult base
 * data.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class SampleClientEventResult : EventResult<SampleClientEventResult> {
      #region Constructor
      public SampleClientEventResult() { }
      public SampleClientEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
