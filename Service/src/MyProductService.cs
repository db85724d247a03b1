/*
 * Serves product lookups, searches and edits on top of two data-access objects: prodDao for
 * products and catDao for categories. Every read fetches the full product list from prodDao,
 * filters it in memory, and maps each match to MyProductDto with TranslateTo. Adding a product
 * reuses searchByBarcode as its duplicate check. The category lookups query PRODUCT_CAT_VIEW
 * through catDao for product IDs, then filter the result of findAllActive or findAll.
 */
using Dao;
using System;
using System.Collections.Generic;
using System.Linq;
using Dto;
using Common.Util;
using AppResource;

namespace Service
{
    public class MyProductService : IMyProductService
    {
        /// <summary>
        /// Product data access behind every read and write in this class.
        /// </summary>
        public IMyProductDao prodDao { get; set; }
        /// <summary>
        /// Category data access, used only by the two ByCat methods to check the category and fetch
        /// product IDs.
        /// </summary>
        public ICatItemDao catDao { get; set; }
        /// <summary>
        /// Returns null rather than throwing when no product has the id.
        /// </summary>
        public MyProductDto findById(string id)
        {
            var prod = prodDao.Get(id);
            return prod == null ? null : prod.TranslateTo<MyProductDto>();
        }

        /// <summary>
        /// Keeps products whose IsActive is true. findAllInactive below is its exact complement, so
        /// together the two cover findAll.
        /// </summary>
        public List<MyProductDto> findAllActive()
        {
            var prods = prodDao.List();
            var result = new List<MyProductDto>();
            foreach (var r in prods)
            {
                if (r.IsActive)
                    result.Add(r.TranslateTo<MyProductDto>());
            }
            return result;

        }
        public List<MyProductDto> findAllInactive()
        {
            var prods = prodDao.List();
            var result = new List<MyProductDto>();
            foreach (var r in prods)
            {
                if (!r.IsActive)
                    result.Add(r.TranslateTo<MyProductDto>());
            }
            return result;

        }
        public List<MyProductDto> findAll()
        {
            var prods = prodDao.List();
            var result = new List<MyProductDto>();
            foreach (var r in prods)
            {
                result.Add(r.TranslateTo<MyProductDto>());
            }
            return result;
        }
        /// <summary>
        /// A null or empty code returns an empty list at once, without reading products. Otherwise
        /// matches are substring hits, and string.Contains is case-sensitive, so "AB" finds "XAB1"
        /// but not "xab1". Products with no Code are skipped.
        /// </summary>
        public List<MyProductDto> searchByCodeInActive(string code)
        {
            var result = new List<MyProductDto>();
            if (string.IsNullOrEmpty(code)) return result;
            var prods = prodDao.List();
            foreach (var r in prods)
            {
                if (r.IsActive && r.Code != null && r.Code.Contains(code))
                    result.Add(r.TranslateTo<MyProductDto>());
            }
            return result;
        }
        /// <summary>
        /// Same rules as searchByCodeInActive, but inactive products are returned too.
        /// </summary>
        public List<MyProductDto> searchByCode(string code)
        {
            var result = new List<MyProductDto>();
            if (string.IsNullOrEmpty(code)) return result;
            var prods = prodDao.List();
            foreach (var r in prods)
            {
                if (r.Code != null && r.Code.Contains(code))
                    result.Add(r.TranslateTo<MyProductDto>());
            }
            return result;
        }

        /// <summary>
        /// Same rules applied to Name: an empty query gives an empty list, and matching is a
        /// case-sensitive substring test over active products only.
        /// </summary>
        public List<MyProductDto> searchByNameInActive(string name)
        {
            var result = new List<MyProductDto>();
            if (string.IsNullOrEmpty(name)) return result;
            var prods = prodDao.List();
            foreach (var r in prods)
            {
                if (r.IsActive && r.Name != null && r.Name.Contains(name))
                    result.Add(r.TranslateTo<MyProductDto>());
            }
            return result;
        }

        public List<MyProductDto> searchByBarcodeInActive(string barcode)
        {
            var result = new List<MyProductDto>();
            if (string.IsNullOrEmpty(barcode)) return result;
            var prods = prodDao.List();
            foreach (var r in prods)
            {
                if (r.IsActive && r.Barcode != null && r.Barcode.Contains(barcode))
                    result.Add(r.TranslateTo<MyProductDto>());
            }
            return result;
        }

        /// <summary>
        /// Also searches inactive products, which makes it the duplicate check used by
        /// addNewProduct.
        /// </summary>
        public List<MyProductDto> searchByBarcode(string barcode)
        {
            var result = new List<MyProductDto>();
            if (string.IsNullOrEmpty(barcode)) return result;
            var prods = prodDao.List();
            foreach (var r in prods)
            {
                if (r.Barcode != null && r.Barcode.Contains(barcode))
                    result.Add(r.TranslateTo<MyProductDto>());
            }
            return result;
        }
        /// <summary>
        /// Requires a Name and rejects a barcode already present on any product, active or not.
        /// Because the match is a substring test, a new barcode "123" is also rejected when a
        /// product holds "01234". A null or empty barcode returns no matches and so is never
        /// rejected.
        /// </summary>
        public void addNewProduct(MyProductDto prod, string op)
        {
            if (string.IsNullOrEmpty(prod.Name)) throw new Exception("Name can't be null");
            var dup = searchByBarcode(prod.Barcode);
            if (dup != null && dup.Count > 0) throw new Exception("Dup barcode");
            // The audit fields are set on the DTO itself, so the caller's object carries them
            // after the call.
            prod.CreatedAt = DateTime.Now;
            prod.CreatedBy = op;
            prodDao.Save(prod.TranslateTo<MyProduct>());
        }
        /// <summary>
        /// Copies the editable fields onto the stored record and saves it, and a product that no
        /// longer exists is silently ignored. Barcode, CreatedAt and CreatedBy are not copied, so
        /// they keep their stored values.
        /// </summary>
        public void updateProduct(MyProductDto prod, string op)
        {
            if (string.IsNullOrEmpty(prod.Name)) throw new Exception("Name can't be null");
            var existing = prodDao.Get(prod.Id);
            if (existing == null) return;
            existing.Code = prod.Code; existing.Cost = prod.Cost; 
            existing.Info = prod.Info; existing.IsActive = prod.IsActive;
            existing.MeasureQuantity = prod.MeasureQuantity;
            existing.MeasureType = prod.MeasureType; existing.MeasureTypeDisplay = prod.MeasureTypeDisplay;
            existing.Name = prod.Name; existing.Price = prod.Price;
            existing.Taxs = prod.Taxs;
            
            existing.UpdatedAt = DateTime.Now; existing.UpdatedBy = op;
            prodDao.Update(existing);
        }
        /// <summary>
        /// Returns without error when the id is unknown.
        /// </summary>
        public void deleteById(string id, string op)
        {
            var prod = prodDao.Get(id);
            if (prod == null) return;
            prodDao.Delete(prod);
        }
        /// <summary>
        /// Throws with the resource message when the category is missing. A root category selects
        /// products with no CATID in the view, and any other category binds catId as a parameter.
        /// </summary>
        public IList<MyProductDto> findActiveProdsByCat(string catId)
        {
            var cat = catDao.Get(catId);
            if (cat == null) throw new Exception(SchedulerResource.Err_CatNotFound);
            var strSql = "Select ID from PRODUCT_CAT_VIEW where ";
            IDictionary<string, object> parameters = null;
            if (cat.IsRootNode())
            {
                strSql += "CATID is NULL";
            }
            else
            {
                strSql = strSql + "CATID = :catId";
                parameters = new Dictionary<string, object> { { "catId", catId } };
            }
            var list = catDao.QuerySingleColumn(strSql, parameters);
            string strSearch = "";
            // Joins the IDs into one comma-terminated string, e.g. IDs 12 and 345 give "12,345,".
            // Each active product is then kept when its Id occurs in that text.
            foreach (var r in list)
            {
                strSearch = strSearch + r.ToString() + ",";
            }
            var prods = findAllActive();
            var result = new List<MyProductDto>();
            foreach (var r in prods)
            {
                if (strSearch.Contains(r.Id))
                    result.Add(r);
            }
            return result;
        }
        /// <summary>
        /// Same lookup as findActiveProdsByCat but filters findAll, so inactive products in the
        /// category are included.
        /// </summary>
        public IList<MyProductDto> findAllProdsByCat(string catId)
        {
            var cat = catDao.Get(catId);
            if (cat == null) throw new Exception(SchedulerResource.Err_CatNotFound);
            var strSql = "Select ID from PRODUCT_CAT_VIEW where ";
            IDictionary<string, object> parameters = null;
            if (cat.IsRootNode())
            {
                strSql += "CATID is NULL";
            }
            else
            {
                strSql = strSql + "CATID = :catId";
                parameters = new Dictionary<string, object> { { "catId", catId } };
            }
            var list = catDao.QuerySingleColumn(strSql, parameters);
            string strSearch = "";
            foreach (var r in list)
            {
                strSearch = strSearch + r.ToString() + ",";
            }
            var prods = findAll();
            var result = new List<MyProductDto>();
            foreach (var r in prods)
            {
                if (strSearch.Contains(r.Id))
                    result.Add(r);
            }
            return result;
        }

    }
}
