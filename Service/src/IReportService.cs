/*
 * Declares report data sources: aging sums and payment sums keyed by string over a date range, and
 * referral figures as KVIntReportItem entries.
 */
using Dto;
using System;
using System.Collections.Generic;

namespace Service
{
    public interface IReportService
    {
        //summary aging report
        Dictionary <string, decimal> getDataForARSumReport(DateTime startDate, DateTime endDate);

        Dictionary<string, decimal> getPaySumsForARSumReport(DateTime startDate, DateTime endDate);

        //client referral report
        IList <KVIntReportItem> getDataForCustReferral(DateTime dateTime1, DateTime dateTime2);
    }
}
