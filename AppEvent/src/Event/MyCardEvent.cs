/*
 * Describes one request about a customer's card, named by one of the static strings. The
 * operations cover charging, logs, lookup, enabling, expiry, updates, history and refunds. The
 * many public fields form one shared payload, and each operation reads only the subset it needs.
 * Fault and success map to MyCardEventResult, and getSyncEvents lists no event names.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event {
   [System.Serializable]
   public class MyCardEvent : BaseEvent<MyCardEvent> {
      public static string Charge = "MyCardEvent.Charge";
      public static string GetChargeLog = "MyCardEvent.GetChargeLog";
      public static string GetChargeLogByInvoiceNo = "MyCardEvent.GetChargeLogByInvoiceNo";
      public static string GetByCustId = "MyCardEvent.GetByCustId";
      public static string GetByCardNo = "MyCardEvent.GetByCardNo";
      public static string GetActiveByCustId = "MyCardEvent.GetActiveByCustId";
      public static string Enable = "MyCardEvent.Enable";
      public static string Disable = "MyCardEvent.Disable";
      public static string GetById = "MyCardEvent.GetById";
      public static string ResetExpireDate = "MyCardEvent.ResetExpireDate";
      public static string FindMyCardItems = "MyCardEvent.FindMyCardItems";
      public static string UpdateMyCard = "MyCardEvent.UpdateMyCard";
      public static string GetTransHistory = "MyCardEvent.GetTransHistory";
      public static string GetServiceUsedHistory = "MyCardEvent.GetServiceUsedHistory";
      public static string RefundCard = "MyCardEvent.RefundCard";
      /// <summary>
      /// The full card object, for operations that send a whole card rather than an id.
      /// </summary>
      public MyCardDto MyCard;
      public string InvoiceNo;
      public string CardDefId;
      /// <summary>
      /// Non-nullable, so it reads DateTime.MinValue when nobody sets it.
      /// </summary>
      public DateTime ExpireDate;
      public string CustId;
      public string CardNo;
      public string Id;
      /// <summary>
      /// An int count that defaults to 0, kept apart from ExpireDate, which holds a date.
      /// </summary>
      public int ExpireDays;
      public string clientName;
      public int clientNo;
      public string fileNo;
      public string tel;
      /// <summary>
      /// The paging ints all default to 0, so a sender that sets none of them passes zeros.
      /// </summary>
      public int skip;
      public int pageNo;
      public int pageLength;

      /// <summary>
      /// A decimal amount that starts at 0m until the sender sets it.
      /// </summary>
      public decimal RefundValue;

      public string PaymentType;

      public MyCardEvent() {
      }

      /// <summary>
      /// Takes the operation name, normally one of the static strings, and hands it to the base
      /// constructor.
      /// </summary>
      public MyCardEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new MyCardEventResult(MyCardEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new MyCardEventResult(MyCardEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
