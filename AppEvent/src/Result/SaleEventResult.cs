/*
 * Holds the reply to a sale request: record items, an export array from Dto.ie, a single record,
 * two record lists and a string-to-string map of billable item ids. Unset members stay null.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;
using Dto.ie;

namespace AppEvent.Result {
   [System.Serializable]
   public class SaleEventResult : EventResult<SaleEventResult> {
      #region Constructor
      public SaleEventResult() { }
      public SaleEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<SaleRecordItem> SaleItems { get; set; }
      /// <summary>
      /// An array rather than an IList, and of the export type, not SaleRecordDto.
      /// </summary>
      public SaleRecordExport[] Records { get; set; }
      public SaleRecordDto SaleRecord { get; set; }
      public IList<SaleRecordDto> SaleRecords { get; set; }
      public IList<SaleRecordDto> Dtos { get; set; }
      public Dictionary<string, string> BillableItemIds { get; set; }
      #endregion Properties
   }
}
