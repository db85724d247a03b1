/*
 * Result carrying CatItemDto data: one ProdCat, a list in ProdCats, and a CatId string; all three
 * start null and read as null when unset.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class ProdCatEventResult : EventResult<ProdCatEventResult> {
      #region Constructor
      public ProdCatEventResult() { }
      public ProdCatEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public CatItemDto ProdCat { get; set; }
      public IList<CatItemDto> ProdCats { get; set; }
      public string CatId { get; set; }
      #endregion Properties
   }
}
