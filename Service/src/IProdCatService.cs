/*
 * Declares the category tree operations: getting the two root categories, one category, its
 * children or hierarchy, plus locking, adding, renaming, moving and removing categories and
 * attaching products to them.
 */
using Dto;
using System;
using System.Collections.Generic;

namespace Service
{
    public interface IProdCatService
    {
        CatItemDto getServiceRootCat();
        CatItemDto getRegularProdRootCat();

        IList<CatItemDto> getHierarchyByCatId(string id);

        CatItemDto getCatById(string id);

        void lockCatById(string id, string op);
        void unlockCatById(string id, string op);
        bool isCatLocked(string id);


        string AddNewCat(string name, string code, string parentId, string op);

        void updateCat(String catId, String name, String code, string op);

        void RemoveCat(string id);

        void MoveCat(String catId, String destCatId, string op);


        /// <summary>
        /// prodIds is a single string, as in moveProdsToCat, while removeProdFromCat takes one
        /// prodId.
        /// </summary>
        void addProdToCat(String prodIds, string catId);

        void removeProdFromCat(string prodId, string catId);

        void moveProdsToCat(String prodIds, String sourceCatId, String destCatId);

        IList<CatItemDto> getAllCats();

        IList<CatItemDto> getChildCats(string catId);
    }
}
