/*
 * Lists appointments as billing rows, optionally limited by start date: closed ones, invoiced
 * ones, closed ones without an invoice, or one appointment by id. Each public method appends WHERE
 * conditions to the shared baseQry text and builds a parameter dictionary whose keys must match
 * the placeholders it added. It runs the query through apptDao.QueryList and hands the raw rows to
 * QryToBillingItems, which reads columns by position in the order baseQry selects them.
 */
using System;
using System.Collections.Generic;
using Common;
using Dao;
using Dto;
using Dao.Generic;
using AppResource;

namespace Service
{
    public class BillingService : IBillingService 
    {
        /// <summary>
        /// Used by every query here and never checked for null, so it must be set before any method
        /// is called.
        /// </summary>
        public IApptDao apptDao { get; set; }

        /// <summary>
        /// Only closed appointments, billed or not. Dates are inclusive whole days: 2024-03-01
        /// to 2024-03-05 becomes StartTime &gt;= 03-01 00:00 and &lt; 03-06 00:00.
        /// </summary>
        public IList<BillingItem> getAllBilllingItem(DateTime? startDate,DateTime? endDate)
        {
            // Conditions are appended only for the bounds supplied, so a null startDate or endDate
            // leaves that side of the range open. Each placeholder added here needs its matching
            // key added below.
            string qry = baseQry +
                        "where a.Status = :para1 ";
            if (startDate.HasValue)
            {
                qry +="and a.StartTime >= :startDate ";
            }
            if (endDate.HasValue)
            {
                qry += "and a.StartTime < :endDate ";
            }

            // Status is compared against the enum's name as text.
            var paras = new Dictionary<string, object> { { "para1", ApptStatus.CLOSED.ToString() } };
            if (startDate.HasValue)
            {
                paras.Add("startDate", startDate.Value.Date);
            }
            if (endDate.HasValue)
            {
                paras.Add("endDate", endDate.Value.Date.AddDays(1));
            }
            IList<object[]> result = apptDao.QueryList(qry, paras);
            return QryToBillingItems(result);
        }

        /// <summary>
        /// Invoiced appointments of any status: a row qualifies when an invoice is reached through
        /// a sale record and an invoice line. Date bounds work as in getAllBilllingItem, and no
        /// :para1 parameter is added because this query has none.
        /// </summary>
        public IList<BillingItem> getBilledItem(DateTime? startDate, DateTime? endDate)
        {
            string qry = baseQry +
                        "where i.Id is not null ";
            if (startDate.HasValue)
            {
                qry += "and a.StartTime >= :startDate ";
            }
            if (endDate.HasValue)
            {
                qry += "and a.StartTime < :endDate ";
            }

            var paras = new Dictionary<string, object>();
            if (startDate.HasValue)
            {
                paras.Add("startDate", startDate.Value.Date);
            }
            if (endDate.HasValue)
            {
                paras.Add("endDate", endDate.Value.Date.AddDays(1));
            }
            IList<object[]> result = apptDao.QueryList(qry, paras);
            return QryToBillingItems(result);
        }

        /// <summary>
        /// Closed appointments with no invoice reached through their sale record.
        /// </summary>
        public IList<BillingItem> getUnBilledItem(DateTime? startDate, DateTime? endDate)
        {
            // Because the invoice joins are left joins, i.Id is null both for a closed appointment
            // with no sale record and for one whose sale record has no invoice line.
            string qry = baseQry +
                        "where a.Status = :para1 and i.Id is null ";
            if (startDate.HasValue)
            {
                qry += "and a.StartTime >= :startDate ";
            }
            if (endDate.HasValue)
            {
                qry += "and a.StartTime < :endDate ";
            }

            var paras = new Dictionary<string, object> { { "para1", ApptStatus.CLOSED.ToString() } };
            if (startDate.HasValue)
            {
                paras.Add("startDate", startDate.Value.Date);
            }
            if (endDate.HasValue)
            {
                paras.Add("endDate", endDate.Value.Date.AddDays(1));
            }
            IList<object[]> result = apptDao.QueryList(qry, paras);
            return QryToBillingItems(result);
        }

        /// <summary>
        /// Returns null both when no appointment has the id and when the joins yield several rows
        /// for it. For example, an appointment whose sale record is on two invoice lines gives two
        /// rows and so null.
        /// </summary>
        public BillingItem getBillingItemByApptId(string apptId)
        {
            string qry = baseQry + "where a.Id = :apptId";
            Dictionary<string,object> paras = new Dictionary<string,object>();
            paras.Add("apptId",apptId);
            IList<object[]> list =  apptDao.QueryList(qry,paras);
            IList<BillingItem> items = QryToBillingItems(list);
            if (items.Count == 1)
            {
                return items[0];
            }
            return null;
        }

        /// <summary>
        /// Indexes follow the select list in baseQry, from 0 for ApptNo to 17 for InvoicePaid, so
        /// adding or reordering a selected column means changing them.
        /// </summary>
        private IList<BillingItem> QryToBillingItems(IList<object[]> qry)
        {
            IList<BillingItem> items = new List<BillingItem>();
            foreach (object[] objs in qry)
            {
                BillingItem item = new BillingItem();
                item.ApptNo = Convert.ToInt16(objs[0]);
                item.Service = objs[1] as string;
                // StartTime and EndTime are unboxed directly, so these columns must come back as
                // DateTime values.
                item.StartTime = (DateTime)objs[2];
                item.EndTime = (DateTime)objs[3];
                item.Fee = Convert.ToDecimal(objs[4]);
                item.Status = objs[5] as string;
                // Names are shown last name first: last 'L' and first 'F' give 'L, F'. The client
                // also gets the patient number, as 'L, F (42)'.
                item.Resource = (objs[7] as string) + ", " + objs[6];
                item.Client = (objs[9] as string) + ", " + objs[8] + " (" + objs[10] + ")";
                // Convert.ToInt16 and Convert.ToDecimal return 0 for null, so a row without an
                // invoice yields InvoiceNo 0 and zero totals when those columns come back as null.
                item.InvoiceNo = Convert.ToInt16(objs[11]);
                item.InvoiceId = objs[12] as string;
                item.ClientId = objs[13] as string;
                item.Id = objs[14] as string;
                item.SaleRecordId = objs[15] as string;
                item.InvoiceTotal = Convert.ToDecimal(objs[16]);
                item.InvoicePaid = Convert.ToDecimal(objs[17]);
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Every join is a left join from Appt, so appointments lacking a client, resource, sale
        /// record or invoice still appear. An appointment with several sale records or invoice
        /// lines appears once per combination.
        /// </summary>
        private string baseQry = "select "
                                + "a.ApptNo, "
                                + "a.ServiceName, "
                                + "a.StartTime, "
                                + "a.EndTime,"
                                + "a.Fee, "
                                + "a.Status, "
                                + "r.FirstName as ResourceFirstName, "
                                + "r.LastName as ResourceLastName, "
                                + "c.FirstName as ClientFirstName,"
                                + "c.LastName as ClientLastName,"
                                + "c.PatientNo, "
                                + "i.InvoiceNo, "
                                + "i.Id as InvoiceId, "
                                + "c.Id as ClientId, "
                                + "a.Id as ApptId, "
                                + "sr.id as SaleRecordId, "
                                + "it.Total as InvoiceTotal, "
                                + "ip.Paid as InvoicePaid "
                                + "from Appt a "
                                + "left join salerecord sr on sr.orderid = a.id "
                                + "left join Client c on a.ClientId = c.Id "
                                + "left join ResourceInfo r on r.Id = a.ResourceId "
                                + "left join InvoiceLine il on il.RefId = sr.Id "
                                + "left join Invoice i on i.Id = il.InvoiceId "
                                + "left join Invoice_Total it on it.Id = i.Id "
                                + "left join Invoice_Paid ip on ip.Id = i.Id ";

    }
}
