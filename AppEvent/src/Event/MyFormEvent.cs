/*
 * Describes one form request: the static strings name form and data-entry operations. The fields
 * carry a form tag, form object, form and entry ids, an item id, raw form bytes and a data entry.
 * The overrides return MyFormEventResult for fault or success, and getSyncEvents lists no event
 * names.
 */
using AppEvent.Result;
using Common.Form;
using Dto.Form;
using Dto.FormEntry;

namespace AppEvent.Event {
   [System.Serializable]
   public class MyFormEvent : BaseEvent<MyFormEvent> {
      public static string GetByTag = "MyFormEvent.GetByTag";
      public static string CreateNewForm = "MyFormEvent.CreateNewForm";
      public static string GetById = "MyFormEvent.GetById";
      public static string DeleteFormById = "MyFormEvent.DeleteFormById";
      public static string GetEntryById = "MyFormEvent.GetEntryById";
      public static string GetEntryByItemId = "MyFormEvent.GetEntryByItemId";
      public static string RemoveEntryById = "MyFormEvent.RemoveEntryById";
      public static string GetAllForms = "MyFormEvent.GetAllForms";
      public static string ImportForm = "MyFormEvent.ImportForm";
      public static string MergeDataEntry = "MyFormEvent.MergeDataEntry";
      /// <summary>
      /// Comes from Common.Form and is the input for GetByTag.
      /// </summary>
      public FormTag FormTag;
      public MyFormDto MyForm;
      public string FormId;
      public string entryId;
      public string ItemId;
      /// <summary>
      /// Raw bytes that stay null until the sender sets them.
      /// </summary>
      public byte[] FormData;
      /// <summary>
      /// A data-entry object from Dto.FormEntry, as opposed to MyForm, which holds the form itself.
      /// </summary>
      public DataEntryDto DataEntry;
      public MyFormEvent() {
      }

      /// <summary>
      /// Sends the operation name to the base constructor; the payload is filled in afterward.
      /// </summary>
      public MyFormEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new MyFormEventResult(MyFormEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new MyFormEventResult(MyFormEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
