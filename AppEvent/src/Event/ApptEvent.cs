/*
 * Defines two serializable events. ApptEvent carries appointment requests, such as merge, conflict
 * check, searches, check-in, close, cancel, reopen and medical-record lookups. ColumnEvent carries
 * requests on ResourceInfoDto items and their availability and order. Each class pairs its names
 * with public fields that stay at their defaults until set, and builds its own result type through
 * the EventResult<T> Fault and Result members. Their getSyncEvents overrides report five names and
 * three names.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Common;
using Dto;


namespace AppEvent.Event
{
    [Serializable]
    public class ApptEvent : BaseEvent<ApptEvent>
    {
        public static String Merge = "ApptEvent.Merge";
        public static String CheckConflict = "ApptEvent.CheckConflict";
        public static String FindItems = "ApptEvent.FindItems";
        public static String FindItemsCount = "ApptEvent.FindItemsCount";
        public static String FindItemsLight = "ApptEvent.FindItemsLight";
        public static String FindAppts = "ApptEvent.FindAppts";
        public static String FindHistoryItemsByCustId = "ApptEvent.FindHistoryItemsByCustId";
        public static String MergeMedicalRecord = "ApptEvent.MergeMedicalRecord";
        public static String GetMedicalRecordById = "ApptEvent.GetMedicalRecordById";
        public static String GetMedicalRecordByApptId = "ApptEvent.GetMedicalRecordByApptId";

        public static String FindItem = "ApptEvent.FindItem";
        public static String FindDto = "ApptEvent.FindDto";
        public static String FindIds = "ApptEvent.FindIds";
        public static String FindItemsInProcess = "ApptEvent.FindItemsInProcess";
        public static String CheckIn = "ApptEvent.CheckIn";
        public static String Close = "ApptEvent.Close";
        public static String Cancel = "ApptEvent.Cancel";
        public static String Exist = "ApptEvent.Exist";
        public static String Reopen = "ApptEvent.Repopen";
        public static String GetStatus = "ApptEvent.GetStatus";
        public static String FindByInvoice = "ApptEvent.FindByInvoice";

        /// <summary>
        /// Holds several appointments at once, separate from the single Appt field below.
        /// </summary>
        public IList<ApptDto> appts;


        /// <summary>
        /// IgnoreConflict starts false and ShowCancel starts true; a sender must set ShowCancel to
        /// false explicitly to change it.
        /// </summary>
        public bool IgnoreConflict;
        public bool ShowCancel = true;
        public string ProcId;
        public string PrescId;
        public string ServiceId;
        public string CustName;
        public string CustTelEmail;
        public bool IncludeSecResource;
        /// <summary>
        /// start and length are plain ints that default to 0, independent of the criteria field.
        /// </summary>
        public int start;
        public int length;
        public PageCriteria criteria;
        public MedicalRecordDto MedicalRecord;
        public string MedicalRecordId;
        public ApptDto Appt;
        public string Id;
        /// <summary>
        /// Nullable, so a sender can leave a date bound or the status unset as null, which no real
        /// value equals.
        /// </summary>
        public DateTime? StartDate;
        public DateTime? EndDate;
        public ApptStatus? Status;
        public string ColumnId;
        public string CustId;


        /// <summary>
        /// False by default, like IncludeSecResource and IgnoreConflict.
        /// </summary>
        public bool LoadEvents;
        public string LocationId;
        public string InvoiceId;


        public ApptEvent()
        {
        }

        public ApptEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new ApptEventResult(EventResult<ApptEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new ApptEventResult(EventResult<ApptEventResult>.Result);
        }

        /// <summary>
        /// Reads the five static names at call time into a new array; the other names of this class
        /// are not reported.
        /// </summary>
        public override string[] getSyncEvents()
        {
            return new[] {CheckIn, Cancel, Reopen, Close, Merge};
        }
    }

    /// <summary>
    /// Request event for resource items, carrying ResourceInfoDto, TimeSpanInfoDto lists, id
    /// strings and DateTime bounds.
    /// </summary>
    [Serializable]
    public class ColumnEvent : BaseEvent<ColumnEvent>
    {
        public static String FindAvailForAppt = "ColumnEvent.FindAvailForAppt";
        public static String FindAvail = "ColumnEvent.FindAvail";
        public static String FindUsingAppt = "ColumnEvent.FindUsingAppt";
        public static String FindUsingApptByVenderAndDate = "ColumnEvent.FindUsingApptByVenderAndDate";
        public static String Merge = "ColumnEvent.Merge";
        public static String FindTitles = "ColumnEvent.FindTitles";
        public static String FindAllByVenderId = "ColumnEvent.FindAllByVenderId";
        public static String MoveUp = "ColumnEvent.MoveUp";
        public static String MoveDown = "ColumnEvent.MoveDown";
        public static String FindItems = "ColumnEvent.FindItems";
        public static String GetAllResources = "ColumnEvent.GetAllResources";
        public static String FindItemsByIds = "ColumnEvent.FindItemsByIds";
        public static String Find = "ColumnEvent.Find";
        public static String Delete = "ColumnEvent.Delete";
        /// <summary>
        /// These are non-nullable DateTime fields, so an unset one holds DateTime.MinValue rather
        /// than null, unlike ApptEvent's dates.
        /// </summary>
        public DateTime ApptStart;
        public DateTime ApptEnd;
        public DateTime StartDate;
        public DateTime EndDate;

        public string VenderId;
        /// <summary>
        /// ItemIds is a single string, while Id names one item.
        /// </summary>
        public string ItemIds;
        public string Id;
        public int MaxResources = -1;
        public string SecId;
        public ResourceInfoDto Item;

        public ColumnEvent()
        {
        }


        public ColumnEvent(string eventName) : base(eventName)
        {
        }

        /// <summary>
        /// Null until assigned; there is no initializer.
        /// </summary>
        public List<TimeSpanInfoDto> TimeSpans { get; set; }

        public override IEventResult FaultResult()
        {
            return new ColumnEventResult(EventResult<ColumnEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new ColumnEventResult(EventResult<ColumnEventResult>.Result);
        }

        public override string[] getSyncEvents()
        {
            // Reports Merge, MoveUp and MoveDown; the find, delete and resource-listing names are
            // left out.
            return new[] {Merge, MoveUp, MoveDown};
        }
    }
}
