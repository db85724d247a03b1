/*
 * Result carrying two dictionaries from string keys to decimal amounts and a list of
 * KVIntReportItem entries; reading a missing key through a dictionary's indexer throws rather than
 * giving zero.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class ReportEventResult : EventResult<ReportEventResult> {
      #region Constructor
      public ReportEventResult() { }
      public ReportEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public Dictionary<string, decimal> ARReportAItems { get; set; }
      public Dictionary<string, decimal> PaySums { get; set; }
      public IList<KVIntReportItem> CustReferralItems { get; set; }
      #endregion Properties
   }
}
