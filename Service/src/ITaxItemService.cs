/*
 * Declares listing, removal and combined add-or-update of tax items as TaxItemDto.
 */
using Dto;
using System.Collections.Generic;

namespace Service
{
    public interface ITaxItemService
    {
        IList<TaxItemDto> getAllTaxItems();

        void deleteById(string id);

        void addOrUpdateTaxItem(TaxItemDto dto);
    }
}
