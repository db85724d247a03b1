/*
 * Carries a report request. This covers fixed reports over a date range, such as ARReport,
 * CustReferral, CompanyPayout and SaleSum, and a query run with parameters. It also covers adding,
 * listing, reading and deleting stored ReportItem entries. Results come back as ReportEventResult,
 * and getSyncEvents returns an empty array.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class ReportEvent : BaseEvent<ReportEvent>
    {
        public static String ARReport = "ReportEvent.ARReport";
        public static String CustReferral = "ReportEvent.CustReferral";
        public static String CompanyPayout = "ReportEvent.CompanyPayout";
        public static String RunQuery = "ReportEvent.RunQuery";
        public static String AddReport = "ReportEvent.AddReport";
        public static String ListReport = "ReportEvent.ListReport";
        public static String DeleteReportById = "ReportEvent.DeleteReportById";
        public static String GetReportById = "ReportEvent.GetReportById";
        public static String SaleSum = "ReportEvent.SaleSum";

        /// <summary>
        /// These are not nullable, so a date that is never set reads as DateTime.MinValue.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string VenderId { get; set; }

        /// <summary>
        /// Qry is an array of strings, and Params maps names to values of any type. Both stay null
        /// until set, and nothing here checks the types of the values in Params.
        /// </summary>
        public string[] Qry;
        public Dictionary<String, Object> Params;
        public ReportItem Report;
        public string ReportId;

        public ReportEvent()
        {
        }

        public ReportEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new ReportEventResult(ReportEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new ReportEventResult(ReportEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
