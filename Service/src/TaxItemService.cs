/*
 * Lists, deletes and upserts tax items through the injected DAO, translating between TaxItem
 * entities and TaxItemDto objects.
 */
using Common.Util;
using System;
using System.Collections.Generic;
using Dto;
using Dao;
using NHibernate;
using NHibernate.Criterion;

namespace Service
{
    public class TaxItemService : BaseService, ITaxItemService
    {
        #region ITaxItem implementation

        //TaxItem
        public ITaxItemDao taxItemDao
        {
            get;
            set;
        }

        public IList<TaxItemDto> getAllTaxItems()
        {
            IList<TaxItemDto> items = new List<TaxItemDto>();
            // If the DAO returns null, the caller gets an empty list.
            IList<TaxItem> itemDaos = taxItemDao.List();

            if (itemDaos != null)
            {
                foreach (TaxItem item in itemDaos)
                {
                    items.Add(item.TranslateTo<TaxItemDto>());
                }
            }

            return items;
        }

        public void deleteById(String id)
        {
            // An unknown id is ignored, so nothing happens.
            TaxItem item = taxItemDao.Get(id);

            if (item != null)
                taxItemDao.Delete(item);
        }

        public void addOrUpdateTaxItem(TaxItemDto dto)
        {
            // Looks up dto.Id to choose between updating the existing entity in place and saving a
            // new one translated from the DTO.
            TaxItem item = taxItemDao.Get(dto.Id);

            if (item != null)
            {
                item.PopulateWith(dto);
                taxItemDao.Update(item);
            }
            else
            {
                taxItemDao.Save(dto.TranslateTo<TaxItem>());
            }
        }
        #endregion 
    }
}
