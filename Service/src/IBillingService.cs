using System;
using System.Collections.Generic;
using Dao;
using Dao.Generic;
using Dto;
using Common;

namespace Service
{

    /// <summary>
    /// Billing views over appointments, limited by an optional date range.
    /// </summary>
    public interface IBillingService
    {
        /// <summary>
        /// get all billing items
        /// </summary>
        /// <returns>IList<BillingItem></returns>
        IList<BillingItem> getAllBilllingItem(DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// get billed item only
        /// </summary>
        /// <returns>IList<BillingItem></returns>
        IList<BillingItem> getBilledItem(DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// get unbilled  items only
        /// </summary>
        /// <returns>IList<BillingItem></returns>
        IList<BillingItem> getUnBilledItem(DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// The billing line for one appointment.
        /// </summary>
        BillingItem getBillingItemByApptId(string apptId);

    }
}
