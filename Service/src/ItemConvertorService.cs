/*
 * Keeps convertor rules whole through DtoStore under one collection. When listing, it resolves
 * both ends of each rule by id, asking the product service first and the service lookup only when
 * no product matches. prodService and servService must be set before FindAll is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dto;

namespace Service
{
    /// <summary>
    /// Convertor rules: a product or service (ProdId) that turns into another (Ref).
    /// </summary>
    public class ItemConvertorService
    {
        private const string Rules = "ItemConvertor";

        public IMyProductService prodService { get; set; }
        public IMyServService servService { get; set; }

        public void Save(ItemConvertorDto rule, string op)
        {
            // A known id keeps its first creation stamp; an unknown or empty id (Get returns null)
            // is stamped as new.
            var old = DtoStore.Get<ItemConvertorDto>(Rules, rule.Id);
            rule.CreatedAt = old == null ? DateTime.Now : old.CreatedAt;
            rule.CreatedBy = old == null ? op : old.CreatedBy;
            rule.UpdatedAt = DateTime.Now;
            rule.UpdatedBy = op;
            DtoStore.Save(Rules, rule);
        }

        /// <summary>
        /// Each rule with the product or service it converts from and to, which its display names.
        /// </summary>
        public IList<ItemConvertorDto> FindAll()
        {
            var rules = DtoStore.All<ItemConvertorDto>(Rules).OrderBy(r => r.CreatedAt).ToList();
            foreach (var rule in rules)
            {
                rule.Product = Find(rule.ProdId, prodService.findById);
                // At most one of Product and Service is set for each side; both stay null when
                // neither lookup knows the id.
                rule.Service = rule.Product == null ? Find(rule.ProdId, servService.getServiceById) : null;
                rule.DestProduct = Find(rule.Ref, prodService.findById);
                rule.DestService = rule.DestProduct == null ? Find(rule.Ref, servService.getServiceById) : null;
            }
            return rules;
        }

        private static T Find<T>(string id, Func<string, T> find) where T : class
        {
            // An empty id skips the lookup instead of being passed on.
            return string.IsNullOrEmpty(id) ? null : find(id);
        }

        public void DeleteById(string id)
        {
            DtoStore.Delete<ItemConvertorDto>(Rules, id);
        }
    }
}
