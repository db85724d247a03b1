/*
 * Declares appointment operations: lookup by id as a DTO, an item or invoice info, an existence
 * check, searches over an optional date range with resource, customer, status and other filters,
 * creation and update, and the status changes cancel, close, check-in and reopen, each taking an
 * op string.
 */
using System;
using Dao;
using Dao.Generic;
using Dto;
using Common;

namespace Service
{
    public interface IApptService
    {
        ApptDto getApptById(string id);

        ApptItem getApptItemById(string id);
        ApptToInvoiceDto getApptInvoiceInfo(string id);

        bool apptExist(string id);

        ApptItem[] findApptsInProcessing(DateTime? startDate, DateTime? endDate, string resourceId, string customerId);

        ApptItem[] findAppts(DateTime? startDate, DateTime? endDate, string resourceId);

        /// <summary>
        /// The widest search overload; the secondary-resource flag defaults to false, and the
        /// service, customer-name and phone-or-email filters default to null.
        /// </summary>
        ApptItem[] findAppts(DateTime? startDate, DateTime? endDate, string resourceId, string customerId, ApptStatus? status, bool includeSecResoruce=false,
        string serviceId = null, string custName=null,string custPhoneEmail= null);


        void createAppt(ApptItem data, string op);
        void updateAppt(ApptItem data, string op);

        void CancelAppt(string apptId, string op);
        /// <summary>
        /// Unlike the other status changes, closing returns a string.
        /// </summary>
        string CloseAppt(string apptId, string op);

        void CheckInAppt(string apptId, string op);

        void ReopenAppt(string apptId, string op);

        ApptItem[] findApptsByInvoice(string InvoiceId);
        int getApptCount();

        decimal getApptValue();

    }
}
