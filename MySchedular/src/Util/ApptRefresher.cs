/*
 * Takes an appointment named in a server message, loads its data, and adds it to the scheduler
 * repository only if it belongs to this view. Both Refresh overloads fetch data through
 * EventDispatcher and log and return early on failure, then call filterAppt. filterAppt accepts an
 * appointment only if one of Repo's columns is among its resources, its vendor equals venderId,
 * and its times overlap the window fixed at construction. An accepted appointment is added once
 * under its primary resource and once more for each secondary resource, with ColumnId changed and
 * a marker prefixed to Desc. Listeners on ItemLoadedEventHandler are raised on a new thread with
 * the value 1.
 */
using System;
using System.Threading;
using System.Windows;
using AppEvent;
using AppEvent.Event;

using Common.Util;
using Dto;

namespace MySchedular.Util{

    /// <summary>
    /// 根据服务器通讯消息更新当前Scheduler中的Item，
    /// 主要作用是区分消息是否发送给自己的，以此决定是否要更新界面。
    /// </summary>
    class ApptRefresher
    {
		/// <summary>
		/// These fields are assigned only in the constructor, so the columns source, the time
		/// window and the vendor filter stay the same for the life of the instance.
		/// </summary>
		SchedulerRepo Repo;
		DateTime cStart;
		DateTime cEnd;
		string venderId;
        /// <summary>
        /// Raised with the argument 1 from a newly started thread, so handlers run off the caller's
        /// thread.
        /// </summary>
        public event EventHandler<int> ItemLoadedEventHandler;

		public ApptRefresher(SchedulerRepo repo, DateTime cStart, DateTime cEnd, string venderId){
			this.Repo = repo;
			this.cStart = cStart;
			this.cEnd = cEnd;
			this.venderId = venderId;
		}

		/// <summary>
		/// Reads the full appointment by id with a GetApptComplex event. The result must succeed
		/// and carry both Appt and Client, or the method logs and returns without raising the
		/// event.
		/// </summary>
		public void Refresh(string apptId){

			var evt = new ReaderEvent (ReaderEvent.GetApptComplex){ Id = apptId};
			var ret = new EventDispatcher ().Dispatch (evt) as AppEvent.Result.ReaderEventResult;
			if (!ret.Success){
				AppUtil.Log (LogLevel.Error, "读取Appt不成功："+ret+" "+ret.Msg, "ApptRefresher - "+apptId);
				return;
			}

			if (ret.ApptComplexItem == null || ret.ApptComplexItem.Appt == null || ret.ApptComplexItem.Client == null) {
				AppUtil.Log (LogLevel.Error, "读取Appt不成功：null", "ApptRefresher-"+apptId);
				return;
			}

			AppUtil.Log (LogLevel.Error, "refresh item: "+ret.ApptComplexItem.Appt.Id+","+ret.ApptComplexItem.Client.NameAndNo, "ApptRefresher-"+apptId);

            // In this overload the event is raised before filtering, so it fires for every
            // appointment that was read successfully, whether or not it is added.
            new Thread (()=> {
                this.ItemLoadedEventHandler(this,1);
            }).Start ();

            if (filterAppt(ret.ApptComplexItem)){
                Repo.AddItem(ret.ApptComplexItem.Appt.ResourceId, ObjUtil.DtoToAppt(ret.ApptComplexItem));
                AppUtil.Log(LogLevel.Error, "AddItem PriResource: appt[" + ret.ApptComplexItem.Appt.Id + "] Resource[" + ret.ApptComplexItem.Appt.ResourceId
                    + "," + ret.ApptComplexItem.PriResource.NameAndNo + "]", "ApptRefresher-" + apptId);

                // SecResource may be null. For each entry, a fresh DtoToAppt result gets that
                // resource's Id as ColumnId, so the appointment also shows in that resource's
                // column.
                if (ret.ApptComplexItem.SecResource != null){
                    foreach (var r in ret.ApptComplexItem.SecResource){
                        var appt = ObjUtil.DtoToAppt(ret.ApptComplexItem);
                        appt.ColumnId = r.Id;
                        appt.Desc = "[辅助]" + appt.Desc;
                        Repo.AddItem(appt.ColumnId, appt);
                        AppUtil.Log(LogLevel.Error, "AddItem SecResource :" + appt.Desc, "ApptRefresher-" + apptId);
                    }
                }
            }
		}
		/// <summary>
		/// Starts from an ApptItem the caller already has and fetches only its invoice info, with
		/// UseHttpGet set to false. The info is stored on appt before filtering. On failure the
		/// method logs a warning and returns without adding anything or raising the event.
		/// </summary>
		public void Refresh( ApptItem appt){

			AppUtil.Log (LogLevel.Error, "refresh item: "+appt.Id+","+appt.ClientStr, "ApptRefresher-"+appt.Id);

			var evt = new InvoiceInfoEvent (InvoiceInfoEvent.GetInfo){ApptId = appt.Id, UseHttpGet=false};
			var ret = new EventDispatcher ().Dispatch (evt) as AppEvent.Result.InvoiceInfoEventResult;
			if (!ret.Success) {
				AppUtil.Log (LogLevel.Warn, "读取预约账单信息失败: "+ret.Msg, "ApptRefresher-"+appt.Id);
				return;
			}
			appt.InvoiceInfo = ret.InvoiceInfo;

			if (filterAppt (appt)) {
				Repo.AddItem (appt.ResourceId, ObjUtil.DtoToAppt(appt));
				AppUtil.Log (LogLevel.Error, "AddItem PriResource: appt["+appt.Id+"] Resource["+appt.ResourceId+"]", "ApptRefresher-"+appt.Id);

				// SecResourceId is a comma-separated list of ids; for "a,b" two extra items are
				// added, with ColumnId "a" and "b".
				if (appt.SecResourceId != null) {
					foreach(var r in appt.SecResourceId.Split(',')){
						var ti = ObjUtil.DtoToAppt(appt);
						ti.ColumnId = r;
						ti.Desc = "[辅助]"+ti.Desc;
						Repo.AddItem(ti.ColumnId, ti);
						AppUtil.Log (LogLevel.Error, "AddItem SecResource :"+ti.Desc, "ApptRefresher-"+appt.Id);
					}
				}
			}



            // Unlike the string overload, the event fires only after the invoice info has loaded
            // and any accepted items have been added.
            new Thread (()=> {
                this.ItemLoadedEventHandler(this,1);
            }).Start ();
		}
		/// <summary>
		/// The vendor test does not depend on the column, so a vendor mismatch fails every
		/// iteration and the item is rejected whatever its resources are.
		/// </summary>
		public bool filterAppt(ApptComplex item){
			bool bIn = false;
			foreach (var col in Repo.Columns) {
				if (item.containResource (col.Id) && this.venderId.Equals(item.Appt.VenderId)) {
					bIn = true;
					break;
				}
			}
			if (!bIn){
				AppUtil.Log (LogLevel.Error, "Filter failed, column check false."+item.Desc(), "ApptRefresher-"+item.Appt.Id);
				return false;
			}

            // The overlap test treats the ends as exclusive. With a window of 08:00–18:00, an
            // appointment ending exactly at 08:00 or starting exactly at 18:00 is rejected, while
            // one from 07:00 to 08:30 passes.
            if (item.Appt.EndTime <= this.cStart || item.Appt.StartTime >= this.cEnd) {
                AppUtil.Log(LogLevel.Error, "过滤失败，此预约不在显示区。当前显示区(" + this.cStart.ToString() + " ~ " + this.cEnd.ToString()
                    + ") 预约日期: " + item.Appt.StartTime.ToString() + " ~ " + item.Appt.EndTime.ToString(), "ApptRefresher-" + item.Appt.Id);
                return false;
            }
			AppUtil.Log(LogLevel.Error, "Filter OK", "ApptRefresher-"+item.Appt.Id);
			return true;
		}
		/// <summary>
		/// Runs the same two checks as the ApptComplex overload, reading the vendor and times
		/// directly from the ApptItem.
		/// </summary>
		public bool filterAppt(ApptItem item){
			bool bIn = false;
			foreach (var col in Repo.Columns) {
				if (item.containResource (col.Id)&& this.venderId.Equals(item.VenderId)) {
					bIn = true;
					break;
				}
			}
			if (!bIn){
				AppUtil.Log (LogLevel.Error, "Filter failed, column check false."+item.Desc(), "ApptRefresher-"+item.Id);
				return false;
			}

			if (item.EndTime <= this.cStart || item.StartTime >= this.cEnd) {
				AppUtil.Log (LogLevel.Error, "Filter failed, time is out of scheduler view area."+item.Desc(), "ApptRefresher-"+item.Id);
				return false;
			}
			AppUtil.Log(LogLevel.Error, "Filter OK", "ApptRefresher-"+item.Id);
			return true;
		}
    }
}
