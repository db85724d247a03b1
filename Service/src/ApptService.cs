/*
 * Reads and changes appointments. Queries share baseQry, which joins client, primary and secondary
 * resource info, and invoice data; QryToItems maps each row by column position into an ApptItem.
 * Status moves BOOKED → CHECKED → CLOSED, BOOKED or CHECKED → CANCELLED, and CANCELLED → BOOKED
 * through reopen, and each step throws on any other starting status. Closing an appointment also
 * creates its sale record through saleService, with commission and taxes, before marking it
 * CLOSED. All collaborators are settable properties and must be set before use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dao;
using Dao.Generic;
using Dto;
using Common;
using Common.Util;
using AppResource;

namespace Service
{
    public class ApptService : BaseService, IApptService
    {

        public IApptDao apptDao
        {
            get;
            set;
        }

        public ITaxItemDao taxItemDao
        {
            get;
            set;
        }

        public IAppSettingDao settingDao
        {
            get;
            set;
        }

        public IMyServService servService
        {
            get;
            set;
        }

        public ISaleRecordService saleService
        {
            get;
            set;
        }

        public IResourceService resourceService
        {
            get;
            set;
        }

        public ApptDto getApptById(string id)
        {
            Appt a = apptDao.Get(id);
            if (a == null) return null;
            // Returns the entity as a DTO, or null when the id is unknown.
            ApptDto o = a.TranslateTo<ApptDto>();
            return o;
        }

        public ApptItem getApptItemById(string id)
        {
            if (String.IsNullOrEmpty(id)) return null;
            // Reuses the joined query so the item carries client, resource and invoice fields. An
            // empty id returns null without querying.
            String qry = baseQry 
                + " where a.Id = :id";
            IDictionary<String, Object> param = new Dictionary<String, Object>();
            param.Add("id", id);
            ApptItem[] its = this.QryToItems(apptDao.QueryList(qry, param));
            return its.Length > 0 ? its[0] : null;
        }

        /// <summary>
        /// The appointment's invoice figures from its row (a null InvoiceId while it has none);
        /// null when there is no such appointment.
        /// </summary>
        public ApptToInvoiceDto getApptInvoiceInfo(string id)
        {
            ApptItem item = getApptItemById(id);
            if (item == null) return null;
            return new ApptToInvoiceDto
            {
                ApptId = item.Id,
                InvoiceId = item.InvoiceId,
                InvoiceNo = item.InvoiceNo,
                InvoiceTotal = item.InvoiceTotal,
                InvoicePaid = item.Paid
            };
        }

        public bool apptExist(string id)
        {
            // An empty id answers false without touching the DAO.
            if (String.IsNullOrEmpty(id)) return false;
            return apptDao.Get(id) != null;
        }

        private ApptItem[] QryToItems(IList<Object[]> qry)
        {
            // Sized to the row count, so each row fills one slot in query order.
            ApptItem[] items = new ApptItem[qry.Count];
            int count = 0;
            // This version keeps one store and APPT no store column: an appointment is the store's.
            string venderId = settingDao.GetValue(SettingKey.VendorId.ToString());
            foreach (Object[] p in qry) {
                ApptItem it = new ApptItem();
                it.Id = p[0] as String;
                // Read once per call, so every returned item gets the same vendor id.
                it.VenderId = venderId;
                it.ApptNo = (int)p[1];
                it.ResourceId = p[2] as String;
                it.ClientId = p[3] as String;
                // Built from last name, first name and patient number. For example, "Smith", "Ann"
                // and 12 give "Smith, Ann (12)"; null parts become empty text.
                it.ClientStr = (p[5] as String) + ", " + p[4] + " (" + p[6] +")";
                it.ServiceName = p[7] as String;
                // Convert turns null into 0, so a row with no invoice still maps, with zero
                // invoice number, total and paid.
                it.Fee = Convert.ToDecimal(p[8]);
                // Start and end times are cast directly and must not be null.
                it.StartTime = (DateTime)p[9];
                it.EndTime = (DateTime)p[10];
                // The status column holds the enum name as text.
                it.Status = EnumUtil.StrToEnum<ApptStatus>((String)p[11]);
                it.Remark = p[12] as String;
                it.InvoiceId = p[13] as String;
                it.InvoiceNo = Convert.ToInt32(p[14]);
                it.InvoiceTotal = Convert.ToDecimal(p[15]);
                it.Paid = Convert.ToDecimal(p[16]);
                it.ServiceId = p[17] as string;
                // Null stays null, so an unclosed appointment has no CloseAt.
                it.CloseAt = p[18] == null ? (DateTime?)null : (DateTime?) p[18];
                // Gives "Last, First" when the resource has a last name, otherwise the first name
                // alone. For example, "Lee" and "Wong" give "Wong, Lee".
                it.ProvidedBy = p[20] == null ? p[19] as string : (p[20] as string ) + ", " + p[19];
                it.ClientContactStr = SchedulerResource.C_Contact + ": ";
                // Only non-null contact columns are collected, in home, work, cell, email order,
                // then combined by EnumUtil.ListToStr after the contact label.
                List<string> ss = new List<string>();
                if (p[21] != null) ss.Add(p[21] as string); //Home
                if (p[22] != null) ss.Add(p[22] as string); //Work
                if (p[23] != null) ss.Add(p[23] as string); //Cell
                if (p[24] != null) ss.Add(p[24] as string); //Email
                it.ClientContactStr += EnumUtil.ListToStr(ss);
                it.SecResourceId = p[25] as string;
                // Same naming rule as ProvidedBy, applied to the secondary resource.
                it.AssitBy = p[27] == null ? p[26] as string : (p[27] as string ) + ", " + p[26];
                it.CustNote = p[28] as string;
                it.CustFileNo = p[29] as string;
                items[count] = it;
                count++;
            }
            return items;
        }

        public ApptItem[] findApptsInProcessing(DateTime? startDate, DateTime? endDate, string resourceId, String customerId)
        {
            // Restricted to CHECKED appointments, with primary resource matching only.
            return this.findAppts(startDate, endDate, resourceId, customerId, ApptStatus.CHECKED);
        }

        public ApptItem[] findAppts(DateTime? startDate, DateTime? endDate, string resourceId)
        {
            // Any status; the resource filter matches the primary resource only.
            return this.findAppts(startDate, endDate, resourceId, null, null, false);
        }

        /// <summary>
        /// Each filter adds a clause only when its argument is given, and the matching parameter is
        /// added later under the same condition. The two blocks must stay in step, or a clause
        /// would reference a missing parameter.
        /// </summary>
        public ApptItem[] findAppts(DateTime? startDate, DateTime? endDate, string resourceId, String customerId, ApptStatus? status, bool includeSecResoruce = false, String serviceId = null, String custName = null, string custPhoneEmail = null)
        {
            String qry = baseQry 
                + " where 1=1 ";
            if (startDate != null && endDate != null)
            {
                // With both bounds, any appointment overlapping the range is kept. One that ends
                // exactly at startDate or starts exactly at endDate is left out.
                qry += "and not (a.EndTime <= :startDate or a.StartTime >= :endDate) ";
            }
            else {
                // With a single bound, only StartTime is tested.
                if (startDate != null)
                {
                    qry += "and a.StartTime >= :startDate ";
                }
                if (endDate != null)
                {
                    qry += "and a.StartTime < :endDate ";
                }
            }

            if (!String.IsNullOrEmpty(resourceId))
            {
                // The same :resourceId parameter serves both columns, so the resource may be
                // primary or secondary.
                if (includeSecResoruce)
                    qry += "and (a.ResourceId = :resourceId or a.SecResourceId = :resourceId) ";
                else
                    qry += "and a.ResourceId = :resourceId ";
            }

            if (!String.IsNullOrEmpty(serviceId))
            {
                qry += "and a.ServiceId = :serviceId ";
            }

            if (!String.IsNullOrEmpty(customerId))
            {
                qry += "and a.ClientId = :customerId ";
            }

            if (status != null)
            {
                qry += "and a.Status = :status ";
            }

            if (!string.IsNullOrEmpty(custName))
            {
                // First and last names are joined with no space and upper-cased. For example, "ann
                // smith" becomes "%ANNSMITH%", which matches Ann Smith but not a search for "smith
                // ann".
                qry += "and UPPER(c.firstname||c.lastname) like :custName ";
            }

            if (!string.IsNullOrEmpty(custPhoneEmail))
            {
                // Substring match against any of the four contact columns. The search text is
                // upper-cased but not trimmed.
                qry += "and (UPPER(c.HomePhone) like :custPhoneEmail or UPPER(c.WorkPhone) like :custPhoneEmail or UPPER(c.CellPhone) like :custPhoneEmail or UPPER(c.Email) like :custPhoneEmail) ";
            }

            // Newest bookings come first.
            qry += "order by a.CreatedAt desc";

            IDictionary<String, Object> param = new Dictionary<String, Object>();
            if (startDate != null)
            {
                // The time of day is dropped, so the range starts at midnight.
                param.Add("startDate", ((DateTime)startDate).Date);
            }
            if (endDate != null)
            {
                // Moved to the next midnight so the whole end day is included. For example, an end
                // of Wednesday 09:00 becomes Thursday 00:00.
                param.Add("endDate", ((DateTime)endDate).Date.AddDays(1));
            }
            if (!String.IsNullOrEmpty(resourceId))
            {
                param.Add("resourceId", resourceId);
            }
            if (!String.IsNullOrEmpty(serviceId))
            {
                param.Add("serviceId", serviceId);
            }
            if (!String.IsNullOrEmpty(customerId))
            {
                param.Add("customerId", customerId);
            }
            if (status != null)
            {
                // Compared as the enum name, the same text form stored in the column.
                param.Add("status", status.ToString());
            }
            if (!string.IsNullOrEmpty(custPhoneEmail))
            {
                param.Add("custPhoneEmail", "%" + custPhoneEmail.ToUpper() + "%");
            }
            if (!string.IsNullOrEmpty(custName))
            {
                param.Add("custName", "%" + custName.Trim().Replace(" ", "").ToUpper() + "%");
            }
            return this.QryToItems(apptDao.QueryList(qry, param));
        }

        /// <summary>
        /// Works in two steps: first the order ids of sale records whose invoice lines belong to
        /// the invoice, then the appointments with those ids. No ids returns an empty array without
        /// a second query.
        /// </summary>
        public ApptItem[] findApptsByInvoice(string InvoiceId)
        {
            string sql = "select sr.orderid from salerecord sr left join invoiceline il on il.refid = sr.id where il.invoiceid = :invoiceId";
            IDictionary<String, Object> param = new Dictionary<String, Object>();
            param.Add("invoiceId", InvoiceId);
            System.Collections.Generic.IList<object> list = apptDao.QuerySingleColumn(sql, param);
            if (list == null || list.Count == 0) return new ApptItem[0];
            sql = this.baseQry + "where a.Id in (";
            IDictionary<String, Object> idParam = new Dictionary<String, Object>();
            int c = 0;
            foreach (object o in list) {
                // Builds one numbered parameter per id. Three ids give "in (:id0,:id1,:id2)".
                if (c > 0) sql += ",";
                sql += ":id" + c;
                idParam.Add("id" + c, o);
                c++;
            }
            sql += ")";
            return this.QryToItems(apptDao.QueryList(sql, idParam));
        }

        public void createAppt(ApptItem data, String op)
        {
            Appt a = new Appt();
            a.PopulateWith(data);
            a.CreatedAt = DateTime.Now;
            a.CreatedBy = op;
            a.UpdatedAt = null;
            a.UpdatedBy = null;
            // The number is the highest existing number plus one.
            a.ApptNo = apptDao.getLastNo()+1; // get no (max+1) 
            apptDao.Save(a);
            logger.Log(SchedulerResource.Log_Appt_Create, op, LogType.INFO, a.Id);
        }

        public void updateAppt(ApptItem data, String op)
        {
            Appt a = apptDao.Get(data.Id);
            if (a != null) {
                // A CLOSED or CANCELLED appointment keeps its client, times, fee, resources and
                // service. Only the remark and the audit fields change.
                if (!a.Status.Equals(ApptStatus.CLOSED) && !a.Status.Equals(ApptStatus.CANCELLED)) {
                    a.ClientId = data.ClientId;
                    a.EndTime = data.EndTime;
                    a.Fee = data.Fee;
                    a.ResourceId = data.ResourceId;
                    a.SecResourceId = data.SecResourceId;
                    a.ServiceId = data.ServiceId;
                    a.ServiceName = data.ServiceName;
                    a.StartTime = data.StartTime;
                }
                a.UpdatedAt = DateTime.Now;
                a.UpdatedBy = op;
                a.Remark = data.Remark;
                apptDao.Update(a);
            }
        }

        public void CancelAppt(string apptId, string op)
        {
            Appt a = apptDao.Get(apptId);
            if (a != null) {
                // Only BOOKED or CHECKED appointments can be cancelled; the message includes the
                // id and current status.
                if (!a.Status.Equals(ApptStatus.BOOKED) && !a.Status.Equals(ApptStatus.CHECKED))
                   throw new Exception(SchedulerResource.ErrMsg_Appt_CancelAppt + " [ ID=" + apptId + ", " + SchedulerResource.C_Status + "=" + a.Status.ToString() + "]"); 

                a.Status = ApptStatus.CANCELLED;
                a.UpdatedAt = DateTime.Now;
                a.UpdatedBy = op;         
                apptDao.Update(a);
                logger.Info(SchedulerResource.Log_Appt_Cancel, a.Id, op);
            }
        }

        [UnitOfWork]
        public string CloseAppt(string apptId, string op)
        {
            // Stays null when the appointment id is unknown.
            String ret = null;
            Appt a = apptDao.Get(apptId);
            if (a != null) {
                if(!a.Status.Equals(ApptStatus.CHECKED))
                   throw new Exception(SchedulerResource.ErrMsg_Appt_CloseAppt + " [ ID=" + apptId + ", " + SchedulerResource.C_Status + "=" + a.Status.ToString() + "]"); 

                //Check Saler record
                SaleRecordDto sd = saleService.getSaleItemByOrderItemId(apptId);
                if (sd != null)
                    throw new Exception("Sale record already exist for this appt [" + sd.Id + "]");
                //Find Cost
                ServiceDto svc = servService.getServiceById(a.ServiceId);
                if (svc == null)
                    throw new Exception("Service not foun for this appt [" + a.ApptNo + "]");
                //Find ResInfo
                ResourceInfoDto rif = resourceService.findResourceById(a.ResourceId);

                SaleRecordDto sr = new SaleRecordDto();
                sr.CreatedAt = DateTime.Now;
                sr.CreatedBy = op;
                sr.OrderId = apptId;
                sr.ClientId = a.ClientId;
                sr.UnitPrice = a.Fee;
                sr.UnitCost = 0;
                sr.Qty = 1;
                sr.ProductName = a.ServiceName;
                // The resource description is read here, so the resource lookup must return a
                // value.
                sr.ProductInfo = a.StartTime.ToString() + " ~ " + a.EndTime.ToString() + " " + rif.Desc;
                sr.ProductId = a.ServiceId;
                sr.SoldBy = a.ResourceId;
                // The duration is passed in minutes. For example, 09:00 to 10:30 gives 90.
                sr.Commission = saleService.CalculateCommission(a.ResourceId, a.Fee, (a.EndTime - a.StartTime).TotalMinutes);
                IList<TaxItem> taxItems = taxItemDao.List();
                foreach (TaxItem item in taxItems)
                {
                    // Adds only the taxes attached to the appointment's service, each by name and
                    // value.
                    if (svc.HasTax(item.Id))
                        sr.AddTax(item.Name, item.TaxValue);
                }
                IList<SaleRecordDto> srs = new List<SaleRecordDto>();
                srs.Add(sr);
                saleService.createSaleRecord(srs, op);

                // Returns the sale record id as set on sr after createSaleRecord.
                ret = sr.Id;

                // The status changes only after the sale record is created, so an exception raised
                // earlier leaves the appointment CHECKED.
                a.Status = ApptStatus.CLOSED;
                a.UpdatedAt = DateTime.Now;
                a.UpdatedBy = op;  
                a.CloseAt = DateTime.Now;                
                apptDao.Update(a);

                logger.Info(SchedulerResource.Log_Appt_Close, a.Id, op);
            }
            return ret;
        }

        public void CheckInAppt(string apptId, string op)
        {
            Appt a = apptDao.Get(apptId);
            if (a != null)
            {
                // Check-in is allowed only from BOOKED.
                if (!a.Status.Equals(ApptStatus.BOOKED))
                 throw new Exception(SchedulerResource.ErrMsg_Appt_CheckInAppt + " [ ID=" + apptId + ", " + SchedulerResource.C_Status + "=" + a.Status.ToString() + "]"); 

                a.Status = ApptStatus.CHECKED;
                a.UpdatedAt = DateTime.Now;
                a.UpdatedBy = op;
                apptDao.Update(a);
                logger.Info(SchedulerResource.Log_Appt_Checkin, a.Id, op);
            }           
        }

        public void ReopenAppt(string apptId, string op)
        {
            Appt a = apptDao.Get(apptId);
            if (a != null)
            {
                // Only a CANCELLED appointment returns to BOOKED.
                if (!a.Status.Equals(ApptStatus.CANCELLED))
                    throw new Exception("Can't reopen, status:" + a.Status.ToString());
                a.Status = ApptStatus.BOOKED;
                a.UpdatedAt = DateTime.Now;
                a.UpdatedBy = op;
                apptDao.Update(a);
                logger.Info(SchedulerResource.Log_Appt_Reopen, a.Id, op);
            }           
        }

        public int getApptCount() {
            String qry = "select count(id) from appt";
            IList<Object> queryList = apptDao.QuerySingleColumn(qry, null);
            // Counts every appointment row, whatever its status.
            return Convert.ToInt32(queryList[0].ToString());
        }

        public decimal getApptValue()
        {
            String qry = "select sum(fee) from appt where Status <> 'CANCELLED'";
            IList<Object> queryList = apptDao.QuerySingleColumn(qry, null);
            // SUM yields null when no row qualifies, which is reported as 0.
            if (queryList[0] == null) return 0;
            return Convert.ToDecimal(queryList[0].ToString());
        }

        /// <summary>
        /// Column positions here are the indexes read in QryToItems. Appt_Invoice is joined on the
        /// appointment id, so invoice columns are null when there is no invoice. The trailing space
        /// lets callers append a where clause.
        /// </summary>
        private string baseQry = "select a.Id, a.apptno, a.Resourceid, c.Id as ClientId, c.firstname, c.lastname,  c.patientno, a.servicename, a.fee, a.starttime, a.endtime, a.status, a.remark, ai.invoiceid, ai.invoiceno, ai.total, ai.paid, a.serviceId, a.closeAt, ri.FirstName as rFirstName, ri.LastName as rLastName, c.HomePhone, c.WorkPhone, c.CellPhone, c.Email, a.SecResourceId, sri.FirstName as srFirstName, sri.LastName as srLastName, c.Notes, c.FileNo "
                    + "  from Appt a left join Client c on c.Id = a.clientid left join ResourceInfo ri on ri.Id = a.ResourceId left join ResourceInfo sri on sri.Id = a.SecResourceId left join Appt_Invoice ai on ai.id = a.id ";
    }
}
