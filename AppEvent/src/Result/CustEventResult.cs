/*
 * Holds the reply to a customer request: a single client or lists of clients and items, a count,
 * case-file data, dynamic fields and entries, and raw object rows. It derives from
 * EventResult<CustEventResult>, and a handler fills only the members its operation produces,
 * leaving the rest null or 0.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class CustEventResult : EventResult<CustEventResult> {

      #region Constructor
      /// <summary>
      /// These public fields sit inside the Constructor region, but they are data members like the
      /// properties below.
      /// </summary>
      public ClientDto Client;
      public IList<ClientDto> Clients;
      public IList<ClientItem> ClientItems;
      public string ClientCaseFileId;
      /// <summary>
      /// An int that defaults to 0 when a handler does not set it.
      /// </summary>
      public int Count;
      public CustEventResult() { }
      public CustEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
      #region Properties

      public IList<string> Refers { get; set; }
      public IList<string> Labels { get; set; }
      public IList<string> Sources { get; set; }
      public IList<DyFieldDto> DyFields { get; set; }
      /// <summary>
      /// A two-level lookup: an outer string key maps to an inner dictionary from string to
      /// DyEntryDto.
      /// </summary>
      public Dictionary<string, Dictionary<string, DyEntryDto>> Entries {get;set;}
      public List<TranItem> TranItems { get; set; }
      public ClientCaseFileDto CaseFile { get; set;}
      /// <summary>
      /// Untyped rows in which each element is an object array, so readers must know the column
      /// order the filling handler used.
      /// </summary>
      public IList<object[]> ClientObjects { get; set; }
      public IList<object[]> ConsumeObjects { get; set; }
      public IList<DyProperty> DyPropertys { get; set; }
      public string Data { get; set; }
      #endregion Properties
   }
}
