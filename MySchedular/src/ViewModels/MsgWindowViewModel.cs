/*
 * Loads every message for the logged-in account through the event dispatcher and exposes two
 * filtered views of it: system messages with no destination, and messages addressed to the login
 * id. Prepare must run first, because both filters and DeleteMsg iterate the _messages list it
 * fills. Choosing a channel switches the tab index. A successful delete removes the message
 * locally and raises change notifications for both filtered lists again.
 */
using MySchedular.Views;
namespace MySchedular.ViewModels {
    using Caliburn.Micro;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using System.Collections.Generic;
    using Dto;
    using MySchedular.Com;
    using MySchedular.Util;

    using AppResource;
    using AppEvent.Event;
    using AppEvent.Result;
    using AppEvent;

    [Export(typeof (MsgWindowViewModel))]
    public class MsgWindowViewModel : ManagedViewModel<MsgWindowView> {
        protected override void RefreshView() {}

        public List<ComboBoxListItem> _channels;
        /// <summary>
        /// The title always follows the current login name, and assignments are discarded.
        /// </summary>
        public override string DisplayName { get { return LoginName(); } set {} }
        public List<ComboBoxListItem> Channels {
            get { return this._channels; }
            set {
                this._channels = value;
                NotifyOfPropertyChange(() => Channels);
            }
        }

        private ComboBoxListItem _selectedChannel;
        public ComboBoxListItem SelectedChannel {
            get { return this._selectedChannel; }
            set {
                this._selectedChannel = value;
                NotifyOfPropertyChange(() => SelectedChannel);
                // The channel with id "Mine" selects tab 1; every other channel, including the
                // single "System" channel that Prepare creates, selects tab 0.
                if (_selectedChannel.Id.Equals("Mine")) {
                    this.TabIndex = 1;
                } else {
                    this.TabIndex = 0;
                }
            }
        }

        int _tabIndex;
        public int TabIndex {
            get { return _tabIndex; } 
            set {
                _tabIndex = value;
                NotifyOfPropertyChange(() => TabIndex);
            }
        }

        List<AppMessage> _messages;

        public void Prepare() {
            WaitCursor.Show();

            List<ComboBoxListItem> Channels = new List<ComboBoxListItem>();
            Channels.Add(new ComboBoxListItem { Id = "System", Display= "System" });
            this.Channels = Channels;
            // Selecting the first channel here sets TabIndex to 0 through the setter.
            this.SelectedChannel = Channels[0];

            IEventDispatcher runner =  (new EventDispatcher());
            MsgEventResult msgResult = (MsgEventResult)runner.Dispatch(new MsgEvent(MsgEvent.LoadAllByAccountId) { AccountId = this.LoginId() }, null);
            // On a failed load, _messages keeps its previous value and no notification is raised.
            if (msgResult.Success) {
                _messages = msgResult.Msgs;
                NotifyOfPropertyChange(() => SysMessages);
                NotifyOfPropertyChange(()=> AccountMessages);
            }
        }

        /// <summary>
        /// Rebuilt on every read, so it reflects the current _messages; a message whose DestId is
        /// null or "" counts as a system message.
        /// </summary>
        public List<AppMessage> SysMessages {
            get {
                List<AppMessage> msgs = new List<AppMessage>();
                foreach (AppMessage appMsg in _messages) {
                    if (string.IsNullOrEmpty(appMsg.DestId)) {
                        msgs.Add(appMsg);
                    }
                }
                return msgs;
            }
        }

        public List<AppMessage> AccountMessages {
            get {
                List<AppMessage> msgs = new List<AppMessage>();
                foreach (AppMessage appMsg in _messages) {
                    // Calling Equals on the login id means a null DestId simply fails the match.
                    if (this.LoginId().Equals(appMsg.DestId)) {
                        msgs.Add(appMsg);
                    }
                }
                return msgs;
            }
        }

        public void PreviewKeyUp(KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Escape)) {
                TryClose();
            }
        }

        public void DeleteMsg(string msgId) {
            IEventDispatcher runner =  (new EventDispatcher());
            MsgEventResult msgResult = (MsgEventResult)runner.Dispatch(new MsgEvent(MsgEvent.DeleteMsgById) { MsgId = msgId }, null);
            if (msgResult.Success) {
                // Only the first message with the matching id is removed. The break also ends the
                // loop before the modified list would be enumerated again, which List rejects.
                foreach (AppMessage appMsg in _messages) {
                    if (appMsg.Id.Equals(msgId)) {
                        _messages.Remove(appMsg);
                        break;
                    }
                }
                NotifyOfPropertyChange(() => SysMessages);
                NotifyOfPropertyChange(()=> AccountMessages);
            }
        }
    }
}
