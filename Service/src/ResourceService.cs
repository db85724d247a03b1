/*
 * Manages resources, their weekly working hours and their display order through resourceDao, whDao
 * and settingDao. Every resource DTO read is enriched with its working hours and the vendor id
 * from the settings, and each working hour is stamped with the single store's id and name. Picker
 * names come from a raw SQL query shaped as last name, first name and number. DisplayOrder is kept
 * as a dense 0-based sequence: moves swap neighbours in a sorted list and rewrite every row. Slot
 * checks combine an appointment overlap query with each resource's own working-hour test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dto;
using Dao;
using Dao.Generic;
using Common.Util;
using AppResource;
using H = Common.StrHelper;
using Common;

namespace Service
{
    public class ResourceService : IResourceService
    {
        public IAppSettingDao settingDao { get; set; }
        public IResourceDao resourceDao { get; set; }
        public IWorkingHourDao whDao { get; set; }

        /// <summary>
        /// Null name parts become empty strings, so lastname Lee with a null firstname gives "Lee,
        /// ". QryToItems reads the columns by position, so their order must stay id, name,
        /// ResourceNo.
        /// </summary>
        private string baseQry = "select ri.id, coalesce(ri.lastname,'')||', '||coalesce(ri.firstname,'') as Name, ri.ResourceNo from resourceinfo ri order by name asc ";

        /// <summary>
        /// Appends the ResourceNo in parentheses and strips only a leading comma: ", Ann" with
        /// number 3 becomes " Ann(3)", keeping the space, and a null name gives "(3)".
        /// </summary>
        private IList<ResourceItem> QryToItems(IList<object[]> qry)
        {
            IList<ResourceItem> ret = new List<ResourceItem>();
            ResourceItem i;
            string n;
            foreach (object[] r in qry)
            {
                i = new ResourceItem();
                i.Id = r[0] as string;
                n = r[1] as string;
                if (!String.IsNullOrEmpty(n))
                {
                    if (n.Length > 0 && n[0] == ',')
                    {
                        try
                        {
                            n = n.Substring(1);
                        }
                        catch { } //ignore
                    }
                }
                i.Name = n + "(" + r[2] + ")";
                
                ret.Add(i);
            }
            return ret;
        }

        public IList<ResourceItem> getResources()
        {
            string qry = baseQry;
            return QryToItems(resourceDao.QueryList(qry));
        }


        public IList<TimeSpanInfoDto> getAllWorkingHours()
        {
            IList<TimeSpanInfo> data = whDao.List();
            IList<TimeSpanInfoDto> result = new List<TimeSpanInfoDto>();
            foreach (var t in data)
            {
                result.Add(t.TranslateTo<TimeSpanInfoDto>());
            }
            return result;
        }

        /// <summary>
        /// This version keeps one store, so every hour is at that store's location.
        /// </summary>
        public IList<TimeSpanInfoDto> getWorkingHoursByResource(string resourceId)
        {
            IList<TimeSpanInfo> data = whDao.List(resourceId);
            IList<TimeSpanInfoDto> result = new List<TimeSpanInfoDto>();
            // Both settings are read once per call and copied onto every hour.
            string storeId = settingDao.GetValue(SettingKey.VendorId.ToString());
            string storeName = settingDao.GetValue(SettingKey.Vendor_Name.ToString());
            foreach (var t in data)
            {
                TimeSpanInfoDto d = t.TranslateTo<TimeSpanInfoDto>();
                d.LocationId = storeId;
                d.LocationName = storeName;
                result.Add(d);
            }
            return result;
        }

        public void deleteWorkingHours(string resourceId)
        {
            whDao.DeleteByResource(resourceId);
        }

        public void addWorkingHour(TimeSpanInfoDto data)
        {
            // Saves a new entity from the DTO without looking for an existing entry on the same
            // day.
            TimeSpanInfo ws = new TimeSpanInfo();
            ws.PopulateWith(data);
            whDao.Save(ws);
        }

        public IList<ResourceInfoDto> getAllResources()
        {
            List<ResourceInfoDto> list = new List<ResourceInfoDto>();
            var r1 = resourceDao.List();
            foreach (var r in r1)
            {
                ResourceInfoDto d = r.TranslateTo<ResourceInfoDto>();
                // Each resource costs one whDao query plus three settings reads: two inside
                // getWorkingHoursByResource and one for VenderId.
                d.WorkingHours = getWorkingHoursByResource(d.Id);
                d.VenderId = settingDao.GetValue(SettingKey.VendorId.ToString());
                list.Add(d);
            }
            list = list.OrderBy(x => x.DisplayOrder).ToList();
            IList<ResourceInfoDto> retList = list;
            return retList;
        }

        public IList<ResourceInfoDto> getActiveResources()
        {
            List<ResourceInfoDto> list = new List<ResourceInfoDto>();
            // Same enrichment and DisplayOrder sort as getAllResources, but over the DAO's active
            // list only.
            var r1 = resourceDao.ListActive();
            foreach (var r in r1)
            {
                ResourceInfoDto d = r.TranslateTo<ResourceInfoDto>();
                d.WorkingHours = getWorkingHoursByResource(d.Id);
                d.VenderId = settingDao.GetValue(SettingKey.VendorId.ToString());
                list.Add(d);
            }
            list = list.OrderBy(x => x.DisplayOrder).ToList();
            IList<ResourceInfoDto> retList = list;
            return retList;
        }

        public ResourceInfoDto findResourceById(string id)
        {
            ResourceInfo r = resourceDao.Get(id);
            if (r == null)
                return null;
            ResourceInfoDto d = r.TranslateTo<ResourceInfoDto>();
            d.WorkingHours = getWorkingHoursByResource(d.Id);
            d.VenderId = settingDao.GetValue(SettingKey.VendorId.ToString());
            return d;
        }

        public bool updateResource(ResourceInfoDto data)
        {
            ResourceInfo r = resourceDao.Get(data.Id);
            // An unknown id returns false without writing; otherwise the DTO is copied onto the
            // loaded entity before the update.
            if (r == null)
                return false;
            r.PopulateWith(data);
            resourceDao.Update(r);
            return true;
        }

        public bool createResource(ResourceInfoDto data)
        {
            // The current count becomes the new DisplayOrder, so with three resources ordered 0,
            // 1, 2 the new one gets 3 and lands last. ResourceNo is the DAO's last number plus
            // one, an empty RateType becomes HOURLY, and every path that returns yields true.
            var ls = resourceDao.List();
            ResourceInfo r = new ResourceInfo();
            r.PopulateWith(data);
            if (String.IsNullOrEmpty(r.RateType))
                r.RateType = ResourceRateType.HOURLY.ToString();
            r.DisplayOrder = ls.Count;
            r.ResourceNo = resourceDao.getLastNo() + 1;
            resourceDao.Save(r);
            return true;
        }

        /// <summary>
        /// Saves one working-hour entry for each day Monday to Friday, all with the time arguments
        /// 9, 0, 17, 0; Saturday and Sunday get none.
        /// </summary>
        public void InitialByResource(string resourceId)
        {


            //initialize working hours
            whDao.Save(new TimeSpanInfoDto(resourceId, DayOfWeek.Monday, 9, 0, 17, 0).TranslateTo<TimeSpanInfo>());
            whDao.Save(new TimeSpanInfoDto(resourceId, DayOfWeek.Tuesday, 9, 0, 17, 0).TranslateTo<TimeSpanInfo>());
            whDao.Save(new TimeSpanInfoDto(resourceId, DayOfWeek.Wednesday, 9, 0, 17, 0).TranslateTo<TimeSpanInfo>());
            whDao.Save(new TimeSpanInfoDto(resourceId, DayOfWeek.Thursday, 9, 0, 17, 0).TranslateTo<TimeSpanInfo>());
            whDao.Save(new TimeSpanInfoDto(resourceId, DayOfWeek.Friday, 9, 0, 17, 0).TranslateTo<TimeSpanInfo>());
        }

        public void CreateSampleResource()
        {
            ResourceInfoDto d = new ResourceInfoDto();
            d.FirstName = "";
            d.LastName = "Sample Resource";
            d.RateType = ResourceRateType.FIXED.ToString();
            d.Title = "No Title";
            d.Extra = "Permit: 1234567890";
            d.Email = "email@domain.com";
            d.DisplayOrder = 0;
            d.IsActive = true;
            if (createResource(d))
            {
                InitialByResource(d.Id);
            }
        }

        /// <summary>
        /// Sorts by DisplayOrder, swaps the resource with the one before it, then rewrites every
        /// row as 0, 1, 2 and on. With A0, B1, C2, moving C up gives A0, C1, B2; gaps close too, so
        /// orders 0, 5, 9 become 0, 1, 2. Every resource is updated, even unchanged ones.
        /// </summary>
        public void MoveUpResource(string id)
        {
            IList<ResourceInfo> list = resourceDao.List();
            list = list.OrderBy(x => x.DisplayOrder).ToList();
            int pos = -1;
            int cur = 0;
            foreach (var l in list)
            {
                if (l.Id.Equals(id))
                {
                    pos = cur;
                    break;
                }
                cur++;

            }
            if (pos <= 0)
                return;//'where it is, or not found.
            ResourceInfo t1 = list[pos - 1];
            list[pos - 1] = list[pos];
            list[pos] = t1;
            int order = 0;
            foreach (ResourceInfo r in list)
            {
                r.DisplayOrder = order;
                resourceDao.Update(r);
                order++;
            }
        }

        /// <summary>
        /// Mirrors MoveUpResource: swaps with the following resource and renumbers all rows, and an
        /// unknown id or the last position returns without writing.
        /// </summary>
        public void MoveDownResource(string id)
        {
            IList<ResourceInfo> list = resourceDao.List();
            list = list.OrderBy(x => x.DisplayOrder).ToList();
            int pos = -1;
            int cur = 0;
            foreach (var l in list)
            {
                if (l.Id.Equals(id))
                {
                    pos = cur;
                    break;
                }
                cur++;
            }
            if (pos < 0 || (pos + 1) >= list.Count)
                return;//'where it is, or not found.
            ResourceInfo t1 = list[pos + 1];
            list[pos + 1] = list[pos];
            list[pos] = t1;
            int order = 0;
            foreach (ResourceInfo r in list)
            {
                r.DisplayOrder = order;
                resourceDao.Update(r);
                order++;
            }
        }

        /// <summary>
        /// Flags every active resource for a proposed slot. An appointment counts when it is not
        /// CANCELLED and overlaps by strict comparison, for its primary and its secondary resource
        /// alike: against 10:00 to 11:00, a slot from 11:00 to 12:00 doesn't conflict, while 10:30
        /// to 11:30 does.
        /// </summary>
        public IList<ResourceInfoDto> getActiveResources(DateTime apptStart, DateTime apptEnd)
        {
            string q = "select r.id from appt a left join resourceinfo r on r.id = a.resourceid or r.id = a.secresourceid ";
            q += "where a.EndTime > :apptStart and a.StartTime < :apptEnd and a.Status <> 'CANCELLED' group by r.id";
            var dict = new Dictionary<string, object>();
            dict.Add("apptStart", apptStart);
            dict.Add("apptEnd", apptEnd);
            var data = resourceDao.QuerySingleColumn(q, dict);
            // Ids are joined with leading commas and tested with Contains, so ApptConflict is only
            // ever set to true here and otherwise keeps the DTO's default.
            string usedResourceIds = "";
            if (data != null)
            {
                foreach (var d in data)
                    usedResourceIds += ("," + d);
            }

            IList<ResourceInfoDto> data1 = this.getActiveResources();
            foreach (ResourceInfoDto d in data1)
            {
                if (usedResourceIds.Contains(d.Id))
                    d.ApptConflict = true;
                // The working-hour flag is the negation of the DTO's own CheckAvail and is set on
                // every resource, apart from ApptConflict.
                d.WorkingHourConflict = !(d.CheckAvail(apptStart, apptEnd));
            }
            return data1;

        }



        public IList<string> getTitles()
        {
            // Group by yields each distinct title once, in descending order, and null or empty
            // titles are dropped.
            string q = "select r.Title from resourceinfo r group by r.Title order by r.Title desc";
            IList<string> titles = new List<string>();
            var data = resourceDao.QuerySingleColumn(q);
            if (data != null)
            {
                foreach (var d in data)
                {
                    if (!String.IsNullOrEmpty(d as string))
                        titles.Add(d as string);
                }
            }
            return titles;
        }
    }
}
