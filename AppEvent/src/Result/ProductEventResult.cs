/*
 * Result carrying MyProductDto data, as a list in Products or a single Product; the named
 * constructor forwards its event name to the EventResult base.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class ProductEventResult : EventResult<ProductEventResult> {
      #region Constructor
      public ProductEventResult() { }
      public ProductEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<MyProductDto> Products { get; set; }
      public MyProductDto Product { get; set; }
      #endregion Properties
   }
}
