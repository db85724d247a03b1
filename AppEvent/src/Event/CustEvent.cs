/*
 * Carries a customer request: one of the name strings below selects the operation, and the public
 * fields hold its inputs, from lookup keys such as FileNo, Tel, IDCard or WeOpenId to whole
 * ClientDto and ClientCaseFileDto payloads. FaultResult and SuccessResult pair the event with a
 * CustEventResult. getSyncEvents singles out six write operations: customer create, update and
 * delete, and case-file create, update and merge.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Common;
using Dto;


namespace AppEvent.Event
{
    [Serializable]
    public class CustEvent : BaseEvent<CustEvent>
    {
        /// <summary>
        /// Each name is the class name, a dot and the member name, so names from the event classes
        /// here stay distinct. The fields are static, so one set of strings is shared by all
        /// instances.
        /// </summary>
        public static String GetNewDto = "CustEvent.GetNewDto";
        public static String Find = "CustEvent.Find";
        public static string CheckCustInfo = "CustEvent.CheckCustInfo";
        public static String FindCusts = "CustEvent.FindCusts";
        public static String FindAll = "CustEvent.FindAll";
        public static String FindAllForExport = "CustEvent.FindAllForExport";
        public static String Update = "CustEvent.Update";
        public static String Delete = "CustEvent.Delete";
        public static String Create = "CustEvent.Create";
        public static String Count = "CustEvent.Count";
        public static String FindByWeOpenId = "CustEvent.FindByWeOpenId";
        public static String FindLabels = "CustEvent.FindLabels";
        public static String FindSources = "CustEvent.FindSources";
        public static String FindById = "CustEvent.FindById";
        public static String FindTranItemsByCustId = "CustEvent.FindTranItemsByCustId";
        public static String FindByProcId = "CustEvent.FindByProcId";
        public static String FindByProcEstiId = "CustEvent.FindByProcEstiId";
        public static String FindByApptId = "CustEvent.FindByApptId";
        public static String FindCaseFileByCustId = "CustEvent.FindCaseFileByCustId";
        public static String CreateCaseFile = "CustEvent.CreateCaseFile";
        public static String UpdateCaseFile = "CustEvent.UpdateCaseFile";
        public static String MergeCaseFile = "CustEvent.MergeCaseFile";
        public static String GetCustConsumes = "CustEvent.GetCustConsumes";

        /// <summary>
        /// Nothing in this class reads these inputs, and each stays null until a caller sets it.
        /// </summary>
        public string FileNo;
        public string PatientNo;
        public string Tel;
        public string Cellphone;
        public string IDCard;
        public PageCriteria criteria;
        public string WeOpenId;
        public string CustId;
        public string CustName;
        public ClientDto Cust;
        public string VenderId;
        public string ProcId;
        public string EstiId;
        public string ApptId;
        public ClientCaseFileDto CustCaseFile;

        public IList<DyProperty> DyPropertys { get; set; }
        /// <summary>
        /// These are not nullable, so a date that is never set reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime dateStart { get; set; }
        public DateTime dateEnd { get; set; }

        /// <summary>
        /// Field initializers run under both constructors, so an event built either way carries -1
        /// and ACTIVE until a caller changes them.
        /// </summary>
        public int MaxCustomers = -1;
        public ClientStatus CustStatus = ClientStatus.ACTIVE;

        public CustEvent()
        {
        }

        /// <summary>
        /// Hands the operation name, such as Find or Update above, to the base class.
        /// </summary>
        public CustEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            // Builds a new result object on each call, constructed with the Fault name from
            // CustEventResult.
            return new CustEventResult(CustEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new CustEventResult(CustEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            // The array is built afresh on each call from the current static values. Read
            // operations such as Find, Count or FindAll are not listed.
            return new[] {Update, Delete, Create, CreateCaseFile, UpdateCaseFile, MergeCaseFile};
        }
    }
}
