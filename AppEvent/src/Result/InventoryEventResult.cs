/*
 * Result carrying one InventoryTransactionDto or a list of transaction items, plus provider and
 * warehouse names as string lists; all four start null.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class InventoryEventResult : EventResult<InventoryEventResult> {
      #region Constructor
      public InventoryEventResult() { }
      public InventoryEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public InventoryTransactionDto Dto { get; set; }
      public IList<InventoryTransactionListItem> items { get; set; }
      public IList<string> Providers { get; set; }
      public IList<string> Warehouses { get; set; }
      #endregion Properties
   }
}
