/*
 * Result carrying MyCardDto data: one card in dto, a list in cards and MyCardItem records in
 * cardItems; all three are null until a handler fills them.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class MyCardEventResult : EventResult<MyCardEventResult> {
      #region Constructor
      public MyCardEventResult() { }
      public MyCardEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public MyCardDto dto { get; set; }
      public IList<MyCardDto> cards { get; set; }
      public IList<MyCardItem> cardItems { get; set; }
      #endregion Properties
   }
}
