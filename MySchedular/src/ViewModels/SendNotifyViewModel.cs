/*
 * Dialog for sending a notice about one appointment by email to its client or its resource.
 * Setting DestClient or DestResource also raises change notifications for the text and guard
 * properties computed from it, so the view refreshes them together. The Can properties follow
 * Caliburn.Micro's guard naming, so each send action is enabled only when its target has an email
 * address. Each send dispatches a notify event with Appt's Id and the target's Id, then shows the
 * result message.
 */
using AppEvent.Event;
using AppResource;
using Caliburn.Micro;
using Dto;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace MySchedular.ViewModels {
    [Export(typeof(SendNotifyViewModel))]
    public class SendNotifyViewModel : Screen {
        private string _displayName = SchedulerResource.DisplayName_ChangePassword;

        public override string DisplayName {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private ClientDto destClient;
        public ClientDto DestClient {
            get { return destClient; }
            set {
                destClient = value;
                // The derived properties have no setters of their own, so their notifications are
                // raised here; without them, the view would keep showing the previous target.
                NotifyOfPropertyChange(() => DestClient);
                NotifyOfPropertyChange(() => CustEmailStr);
                NotifyOfPropertyChange(() => DestClientInfo);
                NotifyOfPropertyChange(() => CanNotifyCustByEmail);
            }
        }

        public string DestClientInfo {
            get {
                // With no client, the text is the unknown label; otherwise it is the notify label,
                // a line break and NameAndNo.
                return (DestClient == null) ? SchedulerResource.C_UNKNOWN : SchedulerResource.C_Notify + ": \r\n" + destClient.NameAndNo;
            }
        }

        public string CustEmailStr {
            get {
                // A null client and an empty address both give the not-found message.
                string str = (destClient != null && !string.IsNullOrEmpty(destClient.Email)) ? SchedulerResource.Msg_EmailTo + ": " + destClient.Email : SchedulerResource.Msg_EmailNotFound;
                return str;
            }
        }

        public bool CanNotifyCustByEmail {
            get {
                return (destClient != null && !string.IsNullOrEmpty(destClient.Email));
            }
        }

        private ResourceInfoDto destResource;
        public ResourceInfoDto DestResource {
            get { return destResource; }
            set {
                destResource = value;
                NotifyOfPropertyChange(() => DestResource);
                NotifyOfPropertyChange(() => ResourceEmailStr);
                NotifyOfPropertyChange(() => DestResourceInfo);
                NotifyOfPropertyChange(() => CanNotifyResourceByEmail);
            }
        }

        public string DestResourceInfo {
            get {
                return (DestResource == null) ? SchedulerResource.C_UNKNOWN : SchedulerResource.C_Notify + ": \r\n" + DestResource.Display;
            }
        }

        public string ResourceEmailStr {
            get {
                // Unlike the client text, the address here goes on its own line after the label.
                return (destResource != null && !string.IsNullOrEmpty(destResource.Email)) ? SchedulerResource.Msg_EmailTo + ":\r\n " + destResource.Email : SchedulerResource.Msg_EmailNotFound;
            }
        }

        public bool CanNotifyResourceByEmail {
            get {
                return (destResource != null && !string.IsNullOrEmpty(destResource.Email));
            }
        }

        public void NotifyCustByEmail() {
            // The event type is ApptNew on the email channel, and DestId picks the recipient. The
            // guard only ensures a client with an email, so Appt must already be set.
            EventResult result = MySchedular.Util.EventDispatcher.Instance.Dispatch(new NotifyEvent(NotifyEvent.ApptNew) { ApptId = Appt.Id, NotifyType = Common.NotifyType.Email, DestId = DestClient.Id },null);

            if (result.Success) MySchedular.Util.PopUpUtil.Info(result.Msg); else MySchedular.Util.PopUpUtil.Error(result.Msg);
        }

        public void NotifyResourceByEmail() {
            // Same request as for the client, addressed to the resource's Id.
            EventResult result = MySchedular.Util.EventDispatcher.Instance.Dispatch(new NotifyEvent(NotifyEvent.ApptNew) { ApptId = Appt.Id, NotifyType = Common.NotifyType.Email, DestId = DestResource.Id },null); 
            if (result.Success) MySchedular.Util.PopUpUtil.Info(result.Msg); else MySchedular.Util.PopUpUtil.Error(result.Msg);
        }
        
        //close after press esc
        public void PreviewKeyUp(KeyEventArgs e) {
            if (e.Key.Equals(Key.Escape)) {
                base.TryClose();
            }
        }

        /// <summary>
        /// Read by both send actions; no change notification is raised when it is set.
        /// </summary>
        private ApptItem _appt;
        public ApptItem Appt {
            get => this._appt;
            set => this._appt = value;
        }
    }
}
