/*
 * Maps service records between the MyService entity and ServiceDto through serviceDao, and filters
 * them by category through catDao. List methods translate each entity and sort by Name; the active
 * variant keeps only IsActive rows. The by-category methods ask the SERVICE_CAT_VIEW view for the
 * ids in a category, join them into one comma string, then keep the listed services whose Id
 * occurs in it. Writes go straight to the DAO: update loads and populates the existing entity, and
 * update and delete do nothing for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Util;
using Dto;
using Dao;
using Dao.Generic;
using H = Common.StrHelper;

namespace Service
{
    public class MyServService : IMyServService
    {
        public IMyServiceDao serviceDao { get; set; }
        public ICatItemDao catDao { get; set; }

       public ServiceDto getServiceById(string id)
       {
      
           // A null or empty id returns null without touching the DAO, and an unknown id also
           // returns null.
           if (String.IsNullOrEmpty(id))
               return null;
           MyService p = serviceDao.Get(id);
           if (p == null)
               return null;
           return p.TranslateTo<ServiceDto>();
       }

       public IList<ServiceDto> findAllServices()
       {
           IList<MyService> data = serviceDao.List();
           List<ServiceDto> list = new List<ServiceDto>();
           foreach (MyService d in data)
           {
               list.Add(d.TranslateTo<ServiceDto>());
           }
           // Sorting runs on the translated DTOs, so it uses ServiceDto.Name.
           IList<ServiceDto> data2 = list.OrderBy(x => x.Name).ToList();
           return data2;
        }

        public IList<ServiceDto> findActiveServices()
        {
           IList<MyService> data = serviceDao.List();
           List<ServiceDto> list = new List<ServiceDto>();
           foreach (MyService d in data)
           {
               if(d.IsActive)
                    list.Add(d.TranslateTo<ServiceDto>());
           }
            IList<ServiceDto> data2 = list.OrderBy(x => x.Name).ToList();
            return data2;
        }

        public IList<ServiceDto> findActiveServicesByCat(string catId)
        {
            CatItem c = catDao.Get(catId);
            // An unknown catId throws instead of returning an empty list.
            if (c == null)
                throw new Exception(AppResource.SchedulerResource.Err_CatNotFound);

            string q = "Select ID from SERVICE_CAT_VIEW where ";
            IDictionary<string, object> args = null;
            // The root category matches services whose CATID is NULL; any other category binds
            // catId as a named parameter, so args stays null for the root query.
            if (c.IsRootNode())
                q += "CATID is NULL";
            else
            {
                q += "CATID = :catId";
                args = new Dictionary<string, object>();
                args.Add("catId", catId);
            }
            var data = catDao.QuerySingleColumn(q, args);
            string el = "";
            foreach (var d in data)
            {
                el += d.ToString() + ",";
            }
            IList<ServiceDto> data1 = findActiveServices();
            List<ServiceDto> list = new List<ServiceDto>();
            foreach (ServiceDto d in data1)
            {
                // Membership is a Contains test on the comma string, so the result keeps the
                // by-Name order of findActiveServices rather than the query order.
                if (el.Contains(d.Id))
                    list.Add(d);
            }
            return list;
        }

        /// <summary>
        /// Same category filter as findActiveServicesByCat, but over all services, inactive ones
        /// included.
        /// </summary>
        public IList<ServiceDto> findAllServicesByCat(string catId)
        {
            CatItem c = catDao.Get(catId);
            if (c == null)
                throw new Exception(AppResource.SchedulerResource.Err_CatNotFound);

            string q = "Select ID from SERVICE_CAT_VIEW where ";
            IDictionary<string, object> args = null;
            if (c.IsRootNode())
                q += "CATID is NULL";
            else
            {
                q += "CATID = :catId";
                args = new Dictionary<string, object>();
                args.Add("catId", catId);
            }
            var data = catDao.QuerySingleColumn(q, args);
            string el = "";
            foreach (var d in data)
            {
                el += d.ToString() + ",";
            }
            IList<ServiceDto> data1 = findAllServices();
            List<ServiceDto> list = new List<ServiceDto>();
            foreach (ServiceDto d in data1)
            {
                if (el.Contains(d.Id))
                    list.Add(d);
            }
            return list;
        }

        public void deleteServiceById(string id)
        {
            MyService p = serviceDao.Get(id);
            if (p != null)
                serviceDao.Delete(p);
        }

        public void createService(ServiceDto data)
        {
            // No existence check: each call saves a new entity from the DTO.
            MyService p = data.TranslateTo<MyService>();
            serviceDao.Save(p);
        }

     
        public void updateService(ServiceDto data)
        {
            // Returns nothing, so a caller can't tell whether an unknown id was skipped.
            MyService p = serviceDao.Get(data.Id);
            if (p != null)
            {
                p.PopulateWith(data);
                serviceDao.Update(p);
            }
        }


        public bool serviceExist(string Id)
        {
            MyService p = serviceDao.Get(Id);
            return p != null;
        }

        public void createSampleService()
        {
            // Builds one active sample with Duration 80 and Fee 120 and saves it through
            // createService.
            ServiceDto data = new ServiceDto();
            data.Name = "Sample Service, last 80 minutes";
            data.IsActive = true;
            data.Description = "this is a sample service.";
            data.Duration = 80;
            data.Fee = 120;
            this.createService(data);
        }

    }
}
