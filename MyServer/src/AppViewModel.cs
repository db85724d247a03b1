/*
 * Runs the server's main screen: it loads or defaults the listen settings, starts a
 * NetObjectServer and keeps one MyUserDto per connection in a list guarded by removeClientLock.
 * Each received object goes through server_OnReceived, which makes sure the connection has logged
 * in, relays entity-change messages to other verified clients, and passes every other event to
 * EventController, then sends the result back on the sender's stream. Event handling and
 * DoBackupToDir take the same processEventLock, so a backup and event processing run one after the
 * other. A ClientHearBeatChecker on a background thread and a DataBackupRunner both receive this
 * instance as MainThread. Log lines pass through write into a size-bounded queue that ConsoleLog
 * shows newest first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using Dto;
using Common;
using NetSockets;
using System.Net;
using System.Net.Sockets;
using MyServer.ViewModels;
using MyServer.Util;
using MyServer.Com;
using AppContext = MyServer.Com.AppContext;
using Common.Util;
using Service;
using AppEvent.Event;
using AppEventHandler.Base;
using MyServer.Serv;
using System.Dynamic;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using AppResource;
using System.Net.NetworkInformation;
using System.Windows;


namespace MyServer
{
    public class AppViewModel : Screen
    {
        /// <summary>
        /// Row picked in the client grid; it is one of the copies handed out by MyClients, not a
        /// live entry.
        /// </summary>
        private MyUserDto _selectedClient;
        /// <summary>
        /// Created lazily by Log with capacity LogSize, and rebuilt by DoStart so a changed LogSize
        /// takes effect.
        /// </summary>
        private FixedSizedQueue<string> _logQueue;
        /// <summary>
        /// Recreated with EventQueueSize capacity each time DoStart runs.
        /// </summary>
        private FixedSizedQueue<BaseEvent> _eventQueue;
        /// <summary>
        /// Title comes from the license; the DisplayName override returns this field.
        /// </summary>
        private string _displayName = LicenseManager.Instance.ProductTitle;


        private readonly AppMainService appService = new AppMainService();
        

        private readonly ServerCfgService serverCfgService = new ServerCfgService();
        


        /// <summary>
        /// Together with _isServerRunning this drives which of the Start and Stop buttons is
        /// enabled.
        /// </summary>
        private bool _isServerSettingEditing = false;
        private bool _isServerRunning = false;
        private string _serverMsg = SchedulerResource.C_OffLilne;

        /// <summary>
        /// Read only inside DoStart, so a change applies from the next start.
        /// </summary>
        public int EventQueueSize = 50;

        /// <summary>
        /// Null until DoStart runs; DoStop, CheckClientHeartBeat and the event handlers dereference
        /// it.
        /// </summary>
        private NetObjectServer server = null;
        /// <summary>
        /// Serializes processing of client events and data backups.
        /// </summary>
        private object processEventLock = new object();

        

        Thread checkerThread = null;

        /// <summary>
        /// Null until the first DoStart; each start replaces it with an empty collection.
        /// </summary>
        private BindableCollection<MyUserDto> _clients = null;
        /// <summary>
        /// Guards lookups, additions and removals in _clients, which run on server event threads.
        /// </summary>
        private object removeClientLock = new object();

        
        /// <summary>
        /// This constructor only hooks activation; the importing constructor below also loads the
        /// configuration.
        /// </summary>
        public AppViewModel()
        {
            Activated += new EventHandler<ActivationEventArgs>(OnLoad);
        }


        /// <summary>
        /// When closing, clients are disconnected before the listener stops. The backup runner is
        /// aborted on any deactivation, whether or not the screen closes.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                if (server != null)
                {
                    server.DisconnectAll();
                    server.Stop();
                }
            }

            if (AppContext.Instance.bkRunner != null)
                AppContext.Instance.bkRunner.Abort();
                

            base.OnDeactivate(close);
        }

        /// <summary>
        /// Each activation creates and starts a new DataBackupRunner and replaces the reference in
        /// AppContext, handing it this view model.
        /// </summary>
        void OnLoad(object sender, ActivationEventArgs e)
        {

            
            AppContext.Instance.bkRunner = new DataBackupRunner();
            AppContext.Instance.bkRunner.MainThread = this;
            AppContext.Instance.bkRunner.Start();
        }

        protected override void OnViewLoaded(object view)
        {
            
        }

        [ImportingConstructor]
        public AppViewModel(IWindowManager windowManager)
        {
            AppContext.Instance.windowManager = windowManager;



            AppContext.Instance.serverCfg = serverCfgService.Get();
            if (AppContext.Instance.serverCfg == null)
                AppContext.Instance.serverCfg = new ServerCfg { ServerIp = "127.0.0.1", ServerPort = 12345, LogSize = 1000 };
            ServerIp = AppContext.Instance.serverCfg.ServerIp;
            Port = AppContext.Instance.serverCfg.ServerPort;

            LicenseManager.Instance.CurrentProd = MyProduct.SchedulerServer;
            Activated += new EventHandler<ActivationEventArgs>(OnLoad);
        }

        //change title bar name 
        public override string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
            }
        }


        /// <summary>
        /// Returns a snapshot of copies, so the bound grid never holds the entries that
        /// VerifyClient changes. Before the first start the list is empty.
        /// </summary>
        public IList<MyUserDto> MyClients
        {
            get
            {
                List<MyUserDto> list = new List<MyUserDto>();
                if (_clients != null)
                {
                    foreach (MyUserDto d in _clients)
                    {
                        list.Add(new MyUserDto
                        {
                            Id = d.Id,
                            Ip = d.Ip,
                            UserName = d.UserName,
                            IsVerified = d.IsVerified,
                            LastLogin = d.LastLogin
                        });
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Takes the list of client ids from the server and disconnects every client whose stream
        /// reports IsActive false, then drops it from _clients.
        /// </summary>
        public void CheckClientHeartBeat()
        {

            write("Check client heartbeat");
            NetObjectServer netServer = server;
            Guid[] clients = server.Clients;
            for (int i = 0; i < clients.Length; i++)
            {
                Guid g = clients[i];

                if (!netServer.ClientStreams[g].IsActive)
                {
                    netServer.DisconnectClient(g);
                    RemoveClient(g);
                }
                
            }
        }

        /// <summary>
        /// Ids are stored as Guid strings (see AddClient), so the match uses id.ToString(). An id
        /// not found in the list, or a list that is still null, gives false, so unknown connections
        /// count as unverified.
        /// </summary>
        private bool isClientVerified(Guid id)
        {
            lock (removeClientLock)
            {
                if (_clients != null)
                {
                    foreach (MyUserDto d in _clients)
                    {
                        if (d.Id.Equals(id.ToString()))
                        {
                            write("Check verification for [" + d.UserName + "], result is " + d.IsVerified);
                            return d.IsVerified;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Marks the entry logged in, stores the user name and stamps LastLogin. If the id is
        /// missing nothing changes, but the notification is still raised.
        /// </summary>
        private void VerifyClient(Guid id, String userName)
        {
            lock (removeClientLock)
            {
                if (_clients != null)
                {
                    foreach (MyUserDto d in _clients)
                    {
                        if (d.Id.Equals(id.ToString()))
                        {
                            d.IsVerified = true;
                            d.UserName = userName;
                            d.LastLogin = DateTime.Now;
                            write(userName + " login is verified");

                            break;
                        }
                    }
                }
            }
            NotifyOfPropertyChange(() => MyClients);
        }
        /// <summary>
        /// The client's IP is read from the remote endpoint of its stream, and new entries always
        /// start unverified. _clients must already exist, which DoStart ensures.
        /// </summary>
        private void AddClient(Guid id)
        {
            MyUserDto dto = new MyUserDto();
            dto.Id = id.ToString();
            dto.Ip = ((IPEndPoint)server.ClientStreams[id].EndPoint).Address.ToString();
            dto.IsVerified = false;
            lock (removeClientLock)
            {
                _clients.Add(dto);
            }
            NotifyOfPropertyChange(() => MyClients);
        }
        /// <summary>
        /// It does not raise MyClients; callers that need the grid refreshed do that themselves.
        /// </summary>
        private void RemoveClient(Guid id)
        {
            lock (removeClientLock)
            {
                    if (_clients != null)
                    {
                        foreach (MyUserDto d in _clients)
                        {
                            if (d.Id.Equals(id.ToString()))
                            {
                                // The break right after Remove is required, because going on with
                                // the foreach after changing the collection would throw.
                                _clients.Remove(d);
                                break;
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Closes the socket first, then drops the list entry and refreshes the grid.
        /// </summary>
        private void DisconnectClient(Guid id)
        {
            server.DisconnectClient(id);
            RemoveClient(id);            
            NotifyOfPropertyChange(() => MyClients);
        }


        public MyUserDto SelectedMyClient
        {
            get { return _selectedClient; }
            set
            {

                _selectedClient = value;
                NotifyOfPropertyChange(() => SelectedMyClient);
            }
        }

        public IList<string> ServerIps
        {
            get
            {
                List<string> res = new List<string>();
                res.Add("0.0.0.0");

                foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    IPInterfaceProperties ipProps = netInterface.GetIPProperties();
                    foreach (UnicastIPAddressInformation addr in ipProps.UnicastAddresses)
                    {
                        if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                            res.Add(addr.Address.ToString());
                    }
                }

                return res;
            }
        }

        /// <summary>
        /// Writes straight into the shared config; it is saved only when DoStart calls Update.
        /// </summary>
        public String ServerIp
        {
            get { return AppContext.Instance.serverCfg.ServerIp; }
            set
            {

                AppContext.Instance.serverCfg.ServerIp = value;
                NotifyOfPropertyChange(() => ServerIp);
            }
        }

        /// <summary>
        /// The value lives in serverCfg as ServerPort; the getter and setter cast between int and
        /// Int32.
        /// </summary>
        public int Port
        {
            get { return (int)AppContext.Instance.serverCfg.ServerPort; }
            set
            {
                AppContext.Instance.serverCfg.ServerPort = (Int32)value;
                NotifyOfPropertyChange(() => Port);
            }
        }

        /// <summary>
        /// Changing this does not resize a running log queue; DoStart rebuilds the queue with the
        /// new size.
        /// </summary>
        public int LogSize
        {
            get { return (int)AppContext.Instance.serverCfg.LogSize; }
            set
            {
                
                AppContext.Instance.serverCfg.LogSize = (Int32)value;
                NotifyOfPropertyChange(() => LogSize);
            }
        }

        public String ServerMsg
        {
            get { return _serverMsg; }
            set
            {
                _serverMsg = value;
                NotifyOfPropertyChange(() => ServerMsg);
            }
        }

        /// <summary>
        /// The setter also notifies both button-state properties, because they are derived from
        /// this flag.
        /// </summary>
        public bool IsServerSettingEditing
        {
            get { return _isServerSettingEditing; }
            set
            {
                _isServerSettingEditing = value;
                NotifyOfPropertyChange(() => IsServerSettingEditing);
                NotifyOfPropertyChange(() => ShouldStartBtnEnabled);
                NotifyOfPropertyChange(() => ShouldStopBtnEnabled);
            }
        }

        /// <summary>
        /// The setter also notifies both button-state properties, because they are derived from
        /// this flag.
        /// </summary>
        public bool IsServerRunning
        {
            get { return _isServerRunning; }
            set
            {
                _isServerRunning = value;
                NotifyOfPropertyChange(() => IsServerRunning);
                NotifyOfPropertyChange(() => ShouldStartBtnEnabled);
                NotifyOfPropertyChange(() => ShouldStopBtnEnabled);
            }
        }

        /// <summary>
        /// While settings are being edited both buttons are off. Otherwise exactly one is on: Start
        /// when stopped, Stop when running.
        /// </summary>
        public bool ShouldStartBtnEnabled
        {
            get { return !_isServerSettingEditing && !_isServerRunning; }
        }

        public bool ShouldStopBtnEnabled
        {
            get { return !_isServerSettingEditing && _isServerRunning; }
        }

        /// <summary>
        /// Order matters: the settings are saved first, then the log queue, event queue and client
        /// list are reset, handlers are attached before Start so no early event is missed, and the
        /// heartbeat thread starts only after the listener is up.
        /// </summary>
        public void DoStart()
        {
            WaitCursor.Show();

            try
            {
                serverCfgService.Update(AppContext.Instance.serverCfg);

                //update log queue size
                if (_logQueue != null)
                {
                    // Existing lines are copied out and re-enqueued oldest first into a queue of
                    // the new LogSize, so they keep their order.
                    List<string> queueList = new List<string>();
                    foreach (string s in _logQueue)
                    {
                        queueList.Add(s);
                    }
                    _logQueue = new FixedSizedQueue<string>(AppContext.Instance.serverCfg.LogSize);
                    foreach (string s in queueList)
                    {
                        _logQueue.Enqueue(s);
                    }
                }
                write(SchedulerResource.Msg_Log_Update_Server_Setting + " ... ");
                _eventQueue = new FixedSizedQueue<BaseEvent>(EventQueueSize);

                // A fresh collection drops every entry left from an earlier session.
                _clients = new BindableCollection<MyUserDto>();


                server = new NetObjectServer();
                server.EchoMode = NetEchoMode.None;
                server.OnClientAccepted += new NetClientAcceptedEventHandler(server_OnClientAccepted);
                server.OnClientConnected += new NetClientConnectedEventHandler(server_OnClientConnected);
                server.OnClientDisconnected += new NetClientDisconnectedEventHandler(server_OnClientDisconnected);
                server.OnClientRejected += new NetClientRejectedEventHandler(server_OnClientRejected);
                server.OnReceived += new NetClientReceivedEventHandler<NetObject>(server_OnReceived);
                server.OnStarted += new NetStartedEventHandler(server_OnStarted);
                server.OnStopped += new NetStoppedEventHandler(server_OnStopped);
                // A malformed ServerIp makes IPAddress.Parse throw a FormatException, which the
                // general catch below reports.
                server.Start(IPAddress.Parse(ServerIp), Port,AppContext.Instance.MaxClients);                
                // Marked as a background thread so it does not keep the process alive after the
                // window closes.
                checkerThread = new Thread(new ClientHearBeatChecker { MainThread = this }.check) { IsBackground = true };
                checkerThread.Start();
                IsServerRunning = true;
                ServerMsg = SchedulerResource.C_OnLine;

            }
            catch (SocketException e)
            {
                // Socket failures, such as a port already in use, show their error code in the
                // status text.
                ServerMsg = "Error: (" + e.ErrorCode + ")" + e.Message;
                IsServerRunning = false;
                try
                {
                    // The server is stopped only if it came online before the failure, and any
                    // error from Stop is only logged.
                    if (server != null && server.IsOnline) server.Stop();
                }
                catch (Exception e2)
                {
                    write(e2.Message);
                }
            }
            catch (Exception e)
            {
                // Any other failure, such as a malformed address, is reported here, and the button
                // state returns to stopped.
                ServerMsg = "Error: " + e.Message;
                IsServerRunning = false;
                try
                {
                    if (server != null && server.IsOnline) server.Stop();
                }
                catch (Exception e2)
                {
                    write(e2.Message);
                }
            }
        }

        /// <summary>
        /// Only reachable through the Stop button, which is enabled only while running, so server
        /// is set.
        /// </summary>
        public void DoStop()
        {
            server.Stop();

            if (_clients != null)
            {
                _clients.Clear();
            }
            IsServerRunning = false;
            ServerMsg = SchedulerResource.C_OffLilne;
            if (checkerThread != null)
            {
                // Interrupt only takes effect when the checker thread is blocked in a sleep, wait
                // or join.
                checkerThread.Interrupt();
                write("Client heartbeat checker stoped");
            }
            NotifyOfPropertyChange(() => MyClients);
        }

        public void PreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {

        }



        /// <summary>
        /// Shows a prompt when no backup has been recorded, otherwise the last backup time in the
        /// full date/time pattern ("F").
        /// </summary>
        public string LastBackupMsg
        {
            get { return AppContext.Instance.serverCfg.LastBackupAt == null ? SchedulerResource.Msg_App_DataBacup :
                SchedulerResource.C_LastBackup + String.Format("{0:F}", AppContext.Instance.serverCfg.LastBackupAt); }
            
        }

        /// <summary>
        /// Runs entirely under processEventLock, so no client event is processed while the data
        /// folder is being zipped. The whole AppDataPath is zipped into a temp file named with a
        /// 14-digit yyyyMMddHHmmss stamp, an underscore, the product version and ".bk_". That file
        /// is then copied into bkPath. When silent is true, failures and success are only logged,
        /// with no popups.
        /// </summary>
        public void DoBackupToDir(String bkPath, bool silent = false)
        {
            lock (processEventLock)
            {
                WaitCursor.Show();
                // An unwritable folder is only logged, even when silent is false.
                if (!FileUtil.CheckDirectoryWritable(bkPath))
                {
                    write(String.Format(SchedulerResource.Err_Msg_AutoBkPathErr, bkPath));
                    return;
                }
                 

                DateTime now = DateTime.Now;                

                String tempFileName = String.Format("{0:yyyyMMddHHmmss}", now) + "_" + LicenseManager.Instance.ProductVer + ".bk_";
                String target = AppUtil.AppDataPath;
                // Path.Combine with one argument returns it unchanged; the separator comes from
                // the explicit "\\".
                string sourceTemp = System.IO.Path.Combine(System.IO.Path.GetTempPath() + "\\" + tempFileName);
                string destZip = System.IO.Path.Combine(bkPath + "\\" + tempFileName);
                
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    zip.AlternateEncoding = System.Text.Encoding.UTF8;
                    zip.AddDirectory(target);
                    zip.Comment = SchedulerResource.Msg_App_ZipCreatedAt + " " + System.DateTime.Now.ToString("G");
                    zip.TempFileFolder = System.IO.Path.GetTempPath();
                    // A threshold of -1 turns off DotNetZip's parallel deflate for this archive.
                    zip.ParallelDeflateThreshold = -1;
                    try
                    {
                        // If saving fails the method returns before the copy, so LastBackupAt is
                        // not updated.
                        zip.Save(sourceTemp);
                    }
                    catch (Exception e)
                    {
                        write(SchedulerResource.ErrMsg_App_DestDir + ":" + e.ToString());
                        if (!silent) PopUpUtil.Error(SchedulerResource.ErrMsg_App_DestDir + ":" + e.ToString());
                        return;
                    }
                }

                try
                {
                    // Overwrite is true, so a second backup in the same second replaces the first.
                    System.IO.File.Copy(sourceTemp, destZip, true);
                }
                catch (Exception e)
                {
                    write(SchedulerResource.ErrMsg_App_DestDir + ":" + bkPath);
                    if (!silent) PopUpUtil.Error(SchedulerResource.ErrMsg_App_DestDir + ":" + bkPath);
                    return;
                }

                write(SchedulerResource.Msg_App_DataBackupSavedTo + " " + destZip);

                if (!silent) PopUpUtil.Info(SchedulerResource.Msg_App_DataBackupSavedTo + " " + destZip);

                //record lastback time
                AppContext.Instance.serverCfg.LastBackupAt = System.DateTime.Now;
                // The backup time is saved before LastBackupMsg is raised, so the label and the
                // stored config show the same time.
                serverCfgService.Update(AppContext.Instance.serverCfg);
                NotifyOfPropertyChange(() => LastBackupMsg);
            }
        }

        /// <summary>
        /// Uses the configured BkPath if there is one; otherwise it asks for a folder and does
        /// nothing on Cancel. The folder is checked here with a popup on failure, then
        /// DoBackupToDir runs with popups on and checks it again.
        /// </summary>
        public void DoBackup()
        {
            String bkPath = null;
            if (!String.IsNullOrEmpty(AppContext.Instance.serverCfg.BkPath))
                bkPath = AppContext.Instance.serverCfg.BkPath;
            if (String.IsNullOrEmpty(bkPath))
            {
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                dialog.Description = SchedulerResource.Msg_App_SaveBackupTo;
                System.Windows.Forms.DialogResult dr = dialog.ShowDialog();
                if (dr == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
                else
                {
                    bkPath = dialog.SelectedPath;
                }
            }
            
            if (!FileUtil.CheckDirectoryWritable(bkPath))
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Dir_NotAccessable + ": " + bkPath);
                return;
            }

            
            DoBackupToDir(bkPath);
            
        }

        void server_OnStopped(object sender, NetStoppedEventArgs e)
        {
            write(SchedulerResource.Msg_Log_Server_Stop);
        }

        void server_OnStarted(object sender, NetStartedEventArgs e)
        {
            write(SchedulerResource.Msg_Log_Server_Start + ServerIp + ":" + Port.ToString());
        }

        /// <summary>
        /// A rejected connection is disconnected and any list entry for it is removed.
        /// </summary>
        void server_OnClientRejected(object sender, NetClientRejectedEventArgs e)
        {
            write(SchedulerResource.Msg_Log_Reject_Client + " [" + e.Guid + "]");
            server.DisconnectClient(e.Guid);

            RemoveClient(e.Guid);
            NotifyOfPropertyChange(() => MyClients);
        }

        /// <summary>
        /// Removes the departed client and refreshes the grid.
        /// </summary>
        void server_OnClientDisconnected(object sender, NetClientDisconnectedEventArgs e)
        {
            write(SchedulerResource.Msg_Log_Client_Disconn + "[" + e.Guid.ToString() + "]");
            RemoveClient(e.Guid);
            NotifyOfPropertyChange(() => MyClients);
        }

        /// <summary>
        /// Only the connected event adds a list entry; the accepted event below is only logged.
        /// </summary>
        void server_OnClientConnected(object sender, NetClientConnectedEventArgs e)
        {
            write("OnConnect " + e.Guid.ToString());

            AddClient(e.Guid);
            NotifyOfPropertyChange(() => MyClients);
        }

        void server_OnClientAccepted(object sender, NetClientAcceptedEventArgs e)
        {
            write(SchedulerResource.Msg_Log_Accept_Client + "[" + e.Guid + "]");
        }

        /// <summary>
        /// The payload must implement IGenericEvent, and past the login gate also BaseEvent, since
        /// both casts are used without checks.
        /// </summary>
        void server_OnReceived(object sender, NetClientReceivedEventArgs<NetObject> e)
        {
            // The start time is used for the duration shown in the final log line.
            DateTime processStart = DateTime.Now;

            write(SchedulerResource.Msg_Log_Receive_Event + " " + (e.Data.Object as IGenericEvent).getName() +
                "[" + e.Guid.ToString() + "]");
            
            // Everything below runs under the lock, so events from all clients are processed one
            // at a time.
            lock (processEventLock)
            {
                // Server-side limits overwrite whatever the client put into these events.
                if (e.Data.Object is CustEvent)
                    (e.Data.Object as CustEvent).MaxCustomers = AppContext.Instance.MaxCustomers;
                if (e.Data.Object is ColumnEvent)
                    (e.Data.Object as ColumnEvent).MaxResources = AppContext.Instance.MaxResources;

                EventResult result = null;
                bool isLoginEvent = e.Data.Object is AccessEvent &&
                    (e.Data.Object as AccessEvent).getName().Equals(AccessEvent.Login);
                // For an unverified connection sending anything but Login: if the event carries a
                // UserName, its credentials are tried as a login first. On success the client is
                // verified and the original event goes on to be processed. On failure the login
                // result is sent, the client is disconnected and the event is dropped.
                if (!isClientVerified(e.Guid) && !isLoginEvent)
                {
                    if ((e.Data.Object as BaseEvent).UserName != null)
                    {
                        AccessEvent aEv = new AccessEvent(AccessEvent.Login);
                        aEv.UserName = (e.Data.Object as BaseEvent).UserName;
                        aEv.Pass = (e.Data.Object as BaseEvent).Pass;
                        aEv.ProdVer = (e.Data.Object as BaseEvent).ProdVer;
                        result = new EventController().processEvent(aEv);
                        
                        if (result.Success && result.getData().Equals(true))
                        {
                            VerifyClient(e.Guid, (e.Data.Object as BaseEvent).UserName);
                            write(SchedulerResource.Msg_Log_Login_Success + "[" +
                            (e.Data.Object as BaseEvent).UserName + "][" + e.Guid + "]");
                        }
                        else
                        {
                            NetObject nObj1 = new NetObject()
                            {
                                Name = "Result",
                                Object = result

                            };
                            server.ClientStreams[e.Guid].Send(nObj1);
                            write(SchedulerResource.Msg_Log_Event_Result + " " + nObj1.Name);

                            server.DisconnectClient(e.Guid);
                            RemoveClient(e.Guid);                            
                            write(SchedulerResource.Msg_Log_Login_Faliure + "[" +
                            (e.Data.Object as BaseEvent).UserName + "][" + e.Guid + "]");

                            return;
                        }
                    }
                    else
                    {
                        // With no credentials the connection stays open but gets a fault result
                        // saying "Please login.", and the event is not processed.
                        result = ((e.Data.Object as BaseEvent)).FaultResult();
                        result.Msg = "Please login.";
                        NetObject nObj1 = new NetObject()
                        {
                            Name = "Result",
                            Object = result

                        };
                        server.ClientStreams[e.Guid].Send(nObj1);
                        write(SchedulerResource.Msg_Log_Event_Result + " " + nObj1.Name);
                        return;
                    }
                    
                }
                
                //handle message event
                if (e.Data.Object is MsgEvent)
                {
                    // Only ApptEntityChange and EvntEntityChange messages addressed to
                    // ALL_CONNECTION or OTHER_CONNECTION are relayed here. They never reach
                    // EventController, and the sender gets no Result. Any other MsgEvent falls
                    // through to normal processing.
                    MsgEvent mev = e.Data.Object as MsgEvent;
                    write("Process MsgEvent:" + mev.getName() + " " + mev.DestStr);
                    if (mev.getName().Equals(MsgEvent.ApptEntityChange) ||
                        mev.getName().Equals(MsgEvent.EvntEntityChange))
                    {
                        if (mev.Dest.Equals(MsgDest.ALL_CONNECTION) || mev.Dest.Equals(MsgDest.OTHER_CONNECTION))
                        {
                            var clients = server.ClientStreams.Keys;
                            foreach (Guid g in clients)
                            {
                                // OTHER_CONNECTION skips the sender, and unverified connections
                                // never receive relayed messages.
                                if (g.Equals(e.Guid) && mev.Dest.Equals(MsgDest.OTHER_CONNECTION)) continue;
                                if (!isClientVerified(g)) continue;
                                server.ClientStreams[g].Send(new NetObject()
                                {
                                    Name = "Msg",
                                    Object = mev
                                });
                            }
                            write("Process MsgEvent finish:" + mev.getName() + " " + mev.DestStr);
                            return;
                        }
                    }
                }

                //handle other event 
                result = new EventController().processEvent(e.Data.Object as IGenericEvent);
                

                //check login
                if (e.Data.Object is AccessEvent && (e.Data.Object as AccessEvent).getName().Equals(AccessEvent.Login))
                {
                    // An explicit Login is verified from its own result. A failed login gets the
                    // result, is disconnected and gets no second reply.
                    if (result.Success && result.getData().Equals(true))
                    {
                        VerifyClient(e.Guid, (e.Data.Object as AccessEvent).UserName);
                        write(SchedulerResource.Msg_Log_Login_Success + "[" +
                        (e.Data.Object as AccessEvent).UserName + "][" + e.Guid + "]");
                    }
                    else
                    {
                        NetObject nObj1 = new NetObject()
                        {
                            Name = "Result",
                            Object = result

                        };
                        server.ClientStreams[e.Guid].Send(nObj1);
                        write(SchedulerResource.Msg_Log_Event_Result + " " + nObj1.Name);

                        server.DisconnectClient(e.Guid);
                        RemoveClient(e.Guid);

                        write(SchedulerResource.Msg_Log_Login_Faliure + "[" +
                        (e.Data.Object as AccessEvent).UserName + "][" + e.Guid + "]");

                        return;
                    }
                }

                    // Each processed event, including a successful login, gets exactly one
                    // "Result" reply on the sender's stream.
                    NetObject nObj = new NetObject()
                    {
                        Name = "Result",
                        Object = result

                    };
                    server.ClientStreams[e.Guid].Send(nObj);

                    DateTime processEnd = DateTime.Now;
                    // The elapsed time in milliseconds covers the time spent waiting for the lock
                    // as well as the processing.
                    write(SchedulerResource.Msg_Log_Event_Result + " " + nObj.Name + " [" + (processEnd - processStart).TotalMilliseconds + "]");
                }
        }


        /// <summary>
        /// The timestamp is taken when write is called, and the queue update runs on a thread-pool
        /// task, so callers on server threads do not wait for the UI notification.
        /// </summary>
        public void write(String s)
        {
            Task.Factory.StartNew(() => Log("[" + DateTime.Now + "] " + s));
        }

        /// <summary>
        /// The queue is created on first use with the current LogSize, so lines written before
        /// DoStart are kept.
        /// </summary>
        public void Log(String log)
        {
            if (_logQueue == null)
            {
                _logQueue = new FixedSizedQueue<String>(AppContext.Instance.serverCfg.LogSize);

            }

            _logQueue.Enqueue(log);

            NotifyOfPropertyChange(() => ConsoleLog);
        }

        /// <summary>
        /// Rebuilt on every read and shown newest first, each line ending in CRLF. Lines A, B, C
        /// enqueued in that order give "C\r\nB\r\nA\r\n". With no queue it returns an empty string.
        /// </summary>
        public String ConsoleLog
        {

            get
            {
                String txt = "";
                List<String> _logsList = new List<String>();

                if (_logQueue != null)
                {
                    foreach (string s in _logQueue)
                    {
                        _logsList.Add(s);
                    }

                    for (int i = _logsList.Count - 1; i >= 0; i--)
                    {
                        txt += _logsList[i] + "\r\n";
                    }
                }



                return txt;
            }


        }

        

        /// <summary>
        /// Opens a centered settings dialog with a basic tab and an "other" tab. The second tab
        /// reads the config again from ServerCfgService, so it shows saved values, not unsaved
        /// edits held in AppContext.
        /// </summary>
        public void DoSetting()
        {

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            AppCfgViewModel appCfgVM = new AppCfgViewModel();

            BindableCollection<PropertyChangedBase> tabModels = new BindableCollection<PropertyChangedBase>();

            BasicInfoTabViewModel bas = new BasicInfoTabViewModel();
            tabModels.Add(bas);
            OtherTabViewModel oth = new OtherTabViewModel();
            oth.LoadData();
            oth.Cfg = serverCfgService.Get();
            tabModels.Add(oth);
            appCfgVM.CfgTabModels = tabModels;
            appCfgVM.SelectAppCfg();
            AppContext.Instance.windowManager.ShowDialog(appCfgVM, null, settings);

        }

        /// <summary>
        /// Product names are copied into a bindable collection for the About dialog, which opens
        /// centered on screen.
        /// </summary>
        public void ShowAbout()
        {
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            AboutViewModel abtVM = new AboutViewModel();
            BindableCollection<String> proc = new BindableCollection<String>();
            foreach (String p in LicenseManager.Instance.Products)
                proc.Add(p);
            
            abtVM.Products = proc;

            AppContext.Instance.windowManager.ShowDialog(abtVM, null, settings);

            
        }

    }
}
