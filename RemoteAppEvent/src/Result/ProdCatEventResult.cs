/*
 * Response for product-category events, holding one CatItemDto, a list of them and a category id
 * string.
 */
using System;
using System.Collections.Generic;
using RemoteAppEvent.Event;
using RemoteDto;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class ProdCatEventResult : EventResult<ProdCatEventResult>
    {
        public CatItemDto ProdCat { get; set; }
        public List<CatItemDto> ProdCats { get; set; }
        public string CatId { get; set; }
    }
}
