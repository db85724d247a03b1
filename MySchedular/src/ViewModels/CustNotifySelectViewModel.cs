/*
 * View model for a dialog that shows one appointment's customer and appointment details, lists
 * that appointment's earlier email and SMS notifications, and sends a new notification by email or
 * SMS. Assigning Appt refreshes the two detail strings and loads the entity history through
 * EventDispatcher, keeping only notification entries as text in NotifyItems. A send method checks
 * the client's contact data, dispatches a NotifyEvent, reports the outcome, clears IsCancelled and
 * closes. Any other way of closing leaves IsCancelled true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Common.Util;
using AppResource;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
	[Export(typeof(CustNotifySelectViewModel))]
	public class CustNotifySelectViewModel : ManagedViewModel<CustNotifySelectView>
	{
		public ApptComplex Appt
		{
			get {
				return _appt;
			}
			set {
				_appt = value;
				NotifyOfPropertyChange(() => ApptInfo);
				NotifyOfPropertyChange(() => CustInfo);
				List<string> items = new List<string>();
				// History is fetched synchronously on every assignment; a null appointment still
				// dispatches the query with a null EntityId.
				var result = (EntityHistoryEventResult) new EventDispatcher().Dispatch(new EntityHistoryEvent(EntityHistoryEvent.FindByEntityId) { EntityId = _appt?.Id });
				if (null != result.Items)
				{
					foreach (EntityHistoryDto history in result.Items)
					{
						// Only the two notification action types are kept; every other history
						// entry is dropped.
						if ("EMAIL_NOTIFY" == history.ActType
								|| "SMS_NOTIFY" == history.ActType)
						{
							items.Add(EntityHistoryParser.Parse(history, CurrentUser));
						}
					}
				}
				// Assigning through the property raises the change notice; with no history the
				// view gets an empty list, not null.
				NotifyItems = items;
			}
		}
		
		public override string DisplayName
		{
			get {
				return _displayName;
			}
			set {
				_displayName = value;
			}
		}
		
		public string CustInfo
		{
			get {
				
				if (null == Appt || null == Appt.Client)
				{
					return "";
				}
				
				// Client name and number go on the first line, contact text on the second.
				return "" + Appt.Client.NameAndNo + "\r\n" + Appt.Client.ContactStr;
			}
		}
		
		public string ApptInfo
		{
			get {
				
				if (null == Appt)
				{
					return "";
				}
				
				// Five lines: labelled appointment number, service, start time converted from UTC
				// to the user's time zone, display status and vendor name.
				return "" + SchedulerResource.C_ApptNo + ":" + Appt.Appt.ApptNo + "\r\n"
					+Appt.Appt.ServiceName+"\r\n"
					+ DateUtil.FromUtc(Appt.Appt.StartTime, CurrentUser.TimeZone) + "\r\n"
					+Appt.StatusForDisplay+"\r\n"
					+ CurrentVender.Name;
			}
		}
		
		public List<string> NotifyItems
		{
			get {
				return _notifyItems;
			}
			set {
				_notifyItems = value;
				NotifyOfPropertyChange(() => NotifyItems);
			}
		}
		
		public void sendApptNotifyEmail()
		{
			
			WaitCursor.Show();
			if (null == Appt)
			{
				return;
			}
			// A missing client or a blank email shows an error, and no event is dispatched.
			if (null == Appt.Client || string.IsNullOrWhiteSpace((string) Appt.Client.Email))
			{
				PopUpUtil.Error(SchedulerResource.Msg_EmailNotFound);
				return;
			}
			
			// MsgType is left unset here, while the SMS method sets it to "SMS" on the same event.
			var result = (NotifyEventResult) new EventDispatcher().Dispatch(new NotifyEvent(NotifyEvent.SendApptNotifyToCust) { ApptId = Appt.Id });
			if (HasErrorWithMsg(result))
			{
				return;
			}
			
			PopUpUtil.Info(string.Format(SchedulerResource.Msg_Sent_Appt_Notify_To, Appt.Client.Email));
			// IsCancelled is cleared only after a successful send, so the caller can tell a sent
			// notice from a dismissed dialog.
			IsCancelled = false;
			base.TryClose();
		}
		
		public void sendApptNotifySms()
		{
			
			WaitCursor.Show();
			if (null == Appt)
			{
				return;
			}
			if (null == Appt.Client || string.IsNullOrWhiteSpace(Appt.Client.CellPhone))
			{
				PopUpUtil.Error(SchedulerResource.Msg_Cell_Phone_Number_Not_Found);
				return;
			}
			
			var result = (NotifyEventResult) new EventDispatcher().Dispatch(new NotifyEvent(NotifyEvent.SendApptNotifyToCust) { ApptId = Appt.Id, MsgType = "SMS" });
			if (HasErrorWithMsg(result))
			{
				return;
			}
			
			PopUpUtil.Info(string.Format(SchedulerResource.Msg_Sent_Appt_Notify_To, Appt.Client.CellPhone));
			IsCancelled = false;
			base.TryClose();
		}
		
		public void DoClose()
		{
			WaitCursor.Show();
			base.TryClose();
		}
		
		/// <summary>
		/// Escape closes the dialog the same way as the close action, leaving IsCancelled true.
		/// </summary>
		public void PreviewKeyUp(KeyEventArgs e)
		{
			if (e.Key.Equals(System.Windows.Input.Key.Escape))
			{
				DoClose();
			}
		}
		
		protected override void RefreshView()
		{
		}
		
		
		private ApptComplex _appt;
		private string _displayName = SchedulerResource.C_Notification;
		private List<string> _notifyItems;
		
		/// <summary>
		/// Starts true, so any close other than a successful send counts as cancelled.
		/// </summary>
		public bool IsCancelled = true;
	}
}
