/*
 * Backs a tab that shows one resource's details: status, contact, fixed weekly work hours, a logo
 * image and a vendor setting. Data arrives as a ResourceInfoComplex, either assigned from outside
 * or reloaded through EventDispatcher in DoRefresh. Setting Complex copies its Dto into Employee
 * and its Vender into Vender. Setting Employee raises change notifications for every derived
 * display property and re-titles the tab. The edit, enable and disable actions each dispatch a
 * ColumnEvent for Complex.Id and then call DoRefresh, so the tab reloads after a successful
 * change.
 */
using RemoteAppEvent.Event;
using System;
using System.Linq;
using MySchedular.Com;
using RemoteAppEvent.Result;
using MySchedular.Util;
using System.Windows;
using System.Globalization;
using System.Data;
using AppResource;
using MySchedular.Views;
using RemoteDto;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Caliburn.Micro;
using System.Windows.Media;

namespace MySchedular.ViewModels {
    [Export(typeof(ResourceInfoTabViewModel))]
    public class ResourceInfoTabViewModel : ManagedViewModel<ResourceInfoTabView>, TabModelIntf {


        /// <summary>
        /// Set by SetTabItem; while it is null, RefreshView has nothing to re-title.
        /// </summary>
        private TabItem tabItem;

        /// <summary>
        /// A ClosableTab shows its text through Title, and any other tab through Header, so the tab
        /// stays in step with DisplayName.
        /// </summary>
        public void SetTabItem(TabItem tab) {
            tabItem = tab;

            if (tabItem!=null) {
                if (tabItem is MySchedular.Other.ClosableTab) {
                    ((MySchedular.Other.ClosableTab)tabItem).Title = DisplayName;
                } else {
                    tabItem.Header = DisplayName;
                }
            }
        }


        protected override void RefreshView() {
            if (tabItem != null) {
                if (tabItem is MySchedular.Other.ClosableTab) {
                    ((MySchedular.Other.ClosableTab)tabItem).Title = DisplayName;
                } else {
                    tabItem.Header = DisplayName;
                }
            }

        } //end refres

        /// <summary>
        /// For example, with an Employee set this reads as the C_Resource text, then " &gt;&gt; ",
        /// then the employee's NameAndNo. With no Employee it is only the C_Resource text.
        /// </summary>
        public override string DisplayName {
            get {
                string display = SchedulerResource.C_Resource;
                if (Employee != null) {
                    display = display + " >> " + Employee.NameAndNo;
                }
                return display;
            }
        }
        

        private ResourceInfoComplex _complex;
        

        public ResourceInfoComplex Complex {
            get { return this._complex; }
            set {
                    this._complex = value;
                    NotifyOfPropertyChange(() => Complex);

                    // A null Complex still raises the notification but leaves Employee and Vender
                    // at their previous values.
                    if (_complex != null) {
                        Employee = Complex.Dto;
                        Vender = Complex.Vender;
                    }
            }
        }

        private ResourceInfoDto _employee;

        public ResourceInfoDto Employee {
            get { return this._employee; }
            set {
                this._employee = value;
                NotifyOfPropertyChange(() => Employee);

                // Every property below is computed from _employee, so each one must be re-notified
                // here or the bound view keeps showing the old employee.
                NotifyOfPropertyChange(() => ItemLogo);
                NotifyOfPropertyChange(() => EmployeeStatus);
                NotifyOfPropertyChange(() => EmployeeContact);
                NotifyOfPropertyChange(() => EmployeeStatusColor);
                NotifyOfPropertyChange(() => VisibleWhenDisabled);
                NotifyOfPropertyChange(() => VisibleWhenEnabled);
                NotifyOfPropertyChange(() => WorHourInfo);

                // Updates the tab title, because DisplayName depends on the employee's NameAndNo.
                RefreshView();
            }
        }

        public string EmployeeContact {
            get {
                if (_employee == null) {
                    return "";
                }

                return _employee.Tel + "  " + _employee.Email;
            }
        }
         

        /// <summary>
        /// Returns an empty string when no employee is loaded, so the label shows nothing rather
        /// than "enabled".
        /// </summary>
        public string EmployeeStatus {
            get {
                if (_employee == null) {
                    return "";
                }

                if (_employee.IsActive == false) {
                    return SchedulerResource.C_Disabled;
                } 

                return SchedulerResource.C_Enabled;
            }
        }

        /// <summary>
        /// A missing employee gets the same GREY as an inactive one. Only an active employee gets
        /// GREEN.
        /// </summary>
        public string EmployeeStatusColor {
            get {
                if (_employee == null) {
                    return Other.GenericListItemModel<ResourceInfoDto,ResourceInfoDto>.GREY;
                }

                if (_employee.IsActive == false) {
                    return Other.GenericListItemModel<ResourceInfoDto, ResourceInfoDto>.GREY;
                }

                return Other.GenericListItemModel<ResourceInfoDto, ResourceInfoDto>.GREEN;

            }
        }


        /// <summary>
        /// This and VisibleWhenEnabled are exact opposites, and a null Employee counts as disabled.
        /// At any time exactly one of the two is Visible.
        /// </summary>
        public Visibility VisibleWhenDisabled
        {
            get
            {
                if (Employee == null || !Employee.IsActive)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        public Visibility VisibleWhenEnabled
        {
            get
            {
                if (Employee == null || !Employee.IsActive)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }

        }


        /// <summary>
        /// Each read sends a new WorkShiftEvent, so every notification raised from the Employee
        /// setter triggers a fresh lookup.
        /// </summary>
        public string WorHourInfo {
            get {
                if (Employee == null) {
                    return "";
                }

                WorkShiftEventResult wrk=
                    (WorkShiftEventResult)new MySchedular.Util.EventDispatcher().Dispatch(
                        new WorkShiftEvent(WorkShiftEvent.FindFixedWorhHour) {
                            ResourceId = Employee.Id
                        }, null);

                if (wrk.WorkHours == null) {
                    return "";
                }

                string explaination = "";

                // Entries are ordered by DayOfWeek, which runs from Sunday to Saturday. Each entry
                // is followed by four spaces, so the text ends with trailing spaces.
                foreach (var d in wrk.WorkHours.OrderBy(x => x.DayOfWeek)) {
                    explaination = explaination + _workHourDesc(d) + "    ";
                }

                return explaination;
            }
        }


        public VenderCfgDto Vender
        {
            get { return this._vender; }
            set {
                this._vender = value;
                NotifyOfPropertyChange(() => Vender);
            }
        }

        private VenderCfgDto _vender;

        /// <summary>
        /// Builds one entry as "[day name]start ~ end". Both times are converted to minutes after
        /// midnight and then formatted by Account.ToMinute.
        /// </summary>
        private string _workHourDesc(TimeSpanInfoDto wh)
        {
            int bMin = wh.StartHour * 60 + wh.StartMinute;
            int aMin = wh.EndHour * 60 + wh.EndMinute;

            string timeDesc = "[" + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(wh.DayOfWeek) + "]"
                    + AppContext.Instance.Account.ToMinute(bMin) + " ~ " + AppContext.Instance.Account.ToMinute(aMin);


            // Marks a shift that crosses midnight. For example, 22:00 to 06:00 gives bMin 1320 and
            // aMin 360; since 360 < 1320, the suffix "+1" and C_Day is added. Equal start and end
            // times get no suffix.
            if (aMin < bMin) {
                timeDesc = timeDesc + " +1" + SchedulerResource.C_Day;
            }

            return timeDesc;
        }

      



        public void DoEdit() {
            WaitCursor.Show();

            if (Complex == null) {
                return;
            }

            if (!CheckAccount()) {
                return;
            }
       

            // Loads a fresh DTO by id instead of editing Complex.Dto, so the dialog works on the
            // current stored data.
            ColumnEventResult cer = (ColumnEventResult)
                new MySchedular.Util.EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.Find) {
                    Id = Complex.Id
                }, null);

            if (cer.Dto == null) {
                PopUpUtil.NotFound();
                return;
            }

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;


            // PrepareData runs before EmployeeResource is assigned, and IsAdding is set to false
            // so the dialog edits this record rather than creating one.
            ResourceEditViewModel vm = new ResourceEditViewModel();
            vm.PrepareData();
            vm.EmployeeResource = cer.Dto;
            vm.IsAdding = false;

            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);

            // ShowDialog is modal, so Saved is read only after the dialog closes. The tab reloads
            // only when the edit was saved.
            if (vm.Saved) {
                DoRefresh();
            }


        }

        public void DoRefresh() {
            DoRefresh(null);
        }
        /// <summary>
        /// When resourceId is null, Complex.Id is used, and it must then be non-null; the guard
        /// below returns early in that case.
        /// </summary>
        private void DoRefresh(string resourceId) {
            WaitCursor.Show();

            if (Complex == null && resourceId == null) {
                return;
            }

            if (!CheckAccount()) {
                return;
            }

            ColumnEventResult cer = (ColumnEventResult)
                new MySchedular.Util.EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.FindComplex) {
                    Id = (resourceId==null)?Complex.Id:resourceId
                }, null);

            // On an error result, Complex keeps its old value and the display is not changed.
            if (HasErrorWithMsg(cer)) {
                return;
            }

            // Assigning Complex cascades through Employee, so the whole view, including the tab
            // title, updates from this one line.
            Complex = cer.Complex;
        } //end method


        /// <summary>
        /// Asks for the resource to be enabled. On failure it shows the returned message and skips
        /// the reload.
        /// </summary>
        public void DoActivate() {
            WaitCursor.Show();

            if (Complex == null) {
                return;
            }

            ColumnEventResult cer = (ColumnEventResult)
                new MySchedular.Util.EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.Enable) {
                    Id = Complex.Id
                }, null);

            if (!cer.Success) {
                PopUpUtil.Error(cer.Msg);
                return;
            }

            // The reload fetches the new active state, which switches status text, colour and the
            // visibility pair.
            DoRefresh();

        }

        /// <summary>
        /// Mirrors DoActivate with the Disable event. It also requires CheckAccount to pass before
        /// dispatching.
        /// </summary>
        public void DeActivate() {
            WaitCursor.Show();

            if (Complex == null) {
                return;
            }

            if (!CheckAccount()) {
                return;
            }

            ColumnEventResult cer = (ColumnEventResult)
                new MySchedular.Util.EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.Disable) {
                    Id = Complex.Id
                }, null);

            if (!cer.Success) {
                PopUpUtil.Error(cer.Msg);
                return;
            }

            DoRefresh();
        }


        /// <summary>
        /// Opens a separate work-hour tab for the current Employee instead of a modal dialog. It
        /// does not refresh this tab afterwards.
        /// </summary>
        public void DoEditWorkHour() {
            WaitCursor.Show();
            if (!CheckAccount()) {
                return;
            }

            ManageWorkHourTabViewModel vm = new ManageWorkHourTabViewModel();
            vm.PrepareDate();

            ManageWorkHourTabView view = new ManageWorkHourTabView();

            // Employee must be set before DoRefresh, which loads the work hours for that employee.
            vm.Employee = Employee;
            vm.DoRefresh();

            AppContext.Instance.appViewModel.AddNewTab(vm, view,true,true,true);

        }

        public ImageSource ItemLogo {
            get {
                if (Employee != null) {
                    // Builds the logo URL from the server address, the employee id and the session
                    // token. The "d" parameter gets a new ShortGuid on every read, so each URI is
                    // different and a fresh image is requested each time.
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri(AppContext.Instance.connProxy.ServerUrl
                    + "/view/img/logo/" + Employee.Id + "?token=" + AppContext.Instance.connProxy.Token + "&d=" + Common.Util.ShortGuid.NewGuid()));
                } else {
                    // Falls back to a packaged placeholder image when no employee is loaded.
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("/MyScheduler;component/Images/anonymous-icon.png", UriKind.RelativeOrAbsolute));
                }

            }
        }

    }
}
