/*
 * Declares reads and writes for a client's pre-purchased items: the full listing returns view
 * items, while the consumable listing and the single lookup return PrePurchasedItemDto.
 */
using Dto;
using System.Collections.Generic;

namespace Service
{
    public interface IPrePurchasedItemService
    {
        PrePurchasedItemDto getItemById(string id);

        IList<PrePurchasedItemViewItem> findAllItemsByClientId(string clientId);

        IList<PrePurchasedItemDto> findConsumableItemsByClientId(string clientId);

        void deleteItemById(string id);

        void addBatchItems(IList<PrePurchasedItemDto> items, string op);

        void updateItem(PrePurchasedItemDto item, string op);
    }
}
