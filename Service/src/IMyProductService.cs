/*
 * Declares product reads and writes on MyProductDto: lookup by id, listings, and searches by code,
 * name or barcode, several split into active-only and unrestricted forms; every write also takes
 * an op string.
 */
using Dto;
using System.Collections.Generic;

namespace Service
{
    public interface IMyProductService
    {
         MyProductDto findById(string id);
        List <MyProductDto> findAllActive();
        List<MyProductDto> findAllInactive();
        List<MyProductDto> findAll();
       
        List<MyProductDto> searchByCodeInActive(string code);

        List<MyProductDto> searchByCode(string code);
       
        List<MyProductDto> searchByNameInActive(string name);
       
        List<MyProductDto> searchByBarcodeInActive(string barcode);
       
        List<MyProductDto> searchByBarcode(string barcode);
        void addNewProduct(MyProductDto prod, string op);

        void updateProduct(MyProductDto prod, string op);
        void deleteById(string id, string op);

        /// <summary>
        /// Returns IList, unlike the List results above, so callers cannot count on List-only
        /// members.
        /// </summary>
        IList<MyProductDto> findActiveProdsByCat(string catId);

        IList<MyProductDto> findAllProdsByCat(string catId);


    }
}
