/*
 * Schedules automatic backups from the server configuration, either once a day at a fixed hour and
 * minute or at a repeating interval in minutes. When backups are enabled, Start creates a
 * System.Threading.Timer and sets its first due time. TimerProc runs on each tick: it hands the
 * backup to MainThread on the UI thread and, in FIXED mode, schedules the next day's run itself.
 * Status messages also go through MainThread, so it must be set before Start is called.
 */
using System;
using System.Threading;
using System.Windows;
using MyServer.Com;
using AppContext = MyServer.Com.AppContext;

namespace MyServer
{
    public class DataBackupRunner
    {
        private Timer timer=null;
        /// <summary>
        /// A period of -1 ms means no repeat, so a timer changed with this value fires only once.
        /// FIXED mode relies on TimerProc to reschedule it.
        /// </summary>
        TimeSpan disablePeriodic = new TimeSpan(0, 0, 0, 0, -1);
        private AppViewModel o;

        public AppViewModel MainThread
        {
            get { return o; }
            set { o = value; }
        }
        /// <summary>
        /// The field still holds the disposed timer, so a tick already running gets
        /// ObjectDisposedException from Change, and the FIXED branch catches it.
        /// </summary>
        public void Abort() {
            if(timer!=null) timer.Dispose();
        }
        public void Start()
        {
            // Disposes any earlier timer, so repeated Start calls leave only one schedule.
            if (timer != null) timer.Dispose();
            if (AppContext.Instance.serverCfg.AutoBkEnabled)
            {
                // The one-argument constructor gives the timer an infinite due time and passes the
                // timer itself as state, so it stays idle until a Change call below. If no branch
                // reaches Change, for example with a bad or non-positive interval, it never fires.
                timer = new Timer(TimerProc);
            }
            else {
                System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(() => { MainThread.write(AppResource.SchedulerResource.Msg_AutoBkDisabled); })
                    );
                return;
            }

            // 获取定时执行开始数据
            if ("FIXED".Equals(AppContext.Instance.serverCfg.AutoBkMethod))
            {
                var hour = Convert.ToInt16(AppContext.Instance.serverCfg.AutoBkHour);
                var min = Convert.ToInt16(AppContext.Instance.serverCfg.AutoBkMinue);
                var dueInMins = hour * 60 + min;
                var dueTime = TimeSpan.MaxValue;

                // Example: hour 2 and minute 30 give 150 minutes, so the target is 02:30. At 01:00
                // the wait is 1h30; at 03:00 the target rolls to tomorrow, 23h30 away; an exact
                // match waits one minute.
                var ttts = DateTime.Now.Date.AddMinutes(dueInMins);
                var ttte = DateTime.Now;
                if (ttts > ttte) dueTime = DateTime.Now.Date.AddMinutes(dueInMins) - DateTime.Now;
                if(ttts==ttte)  dueTime = TimeSpan.FromMinutes(1);
                if (ttts < ttte) dueTime = ttts.AddDays(1) - ttte;

                timer.Change(dueTime, disablePeriodic);
                System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(() => { MainThread.write(String.Format(AppResource.SchedulerResource.Msg_NextBk, "FIXED",  (DateTime.Now + dueTime))); })
                    );
            }
            else
            {
                // Stays -1 if the interval can't be converted, and the check below then skips
                // scheduling.
                int dueInMins = -1;
                var dueTime = 1000L;
                try
                {
                    dueInMins = Convert.ToInt16(AppContext.Instance.serverCfg.AutoBkInterval);
                }
                catch
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(() => { MainThread.write(AppResource.SchedulerResource.Err_Msg_AutoBkConfigErr); })
                    );
                }
                if (dueInMins > 0)
                {
                    // With no recorded backup, or once the interval has already passed, the first
                    // run comes after 5 s. Otherwise it runs when the interval ends plus 5 s: with
                    // an interval of 60 and a last backup 40 minutes ago, that is 1,205,000 ms.
                    if (AppContext.Instance.serverCfg.LastBackupAt == null || AppContext.Instance.serverCfg.LastBackupAt + TimeSpan.FromMinutes(dueInMins) <= DateTime.Now)
                    {
                        dueTime = 5 * 1000;
                    }
                    else
                    { dueTime = (long)(AppContext.Instance.serverCfg.LastBackupAt.Value + TimeSpan.FromMinutes(dueInMins)-DateTime.Now).TotalMilliseconds+5000; }


                    // After the first run, the timer repeats every dueInMins minutes, so TimerProc
                    // needs no rescheduling in this mode.
                    timer.Change(dueTime , dueInMins * 60 * 1000);
                    System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(() => { MainThread.write(String.Format(AppResource.SchedulerResource.Msg_NextBk, "INTERVAL", (DateTime.Now + TimeSpan.FromMilliseconds(dueTime)))); })
                        );
                }

            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. Its state argument is the timer created in Start.
        /// </summary>
        private void TimerProc(object state)
        {
            
                // Invoke blocks until the backup finishes on the UI thread, so rescheduling starts
                // only after the backup ends.
                System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(() => { MainThread.DoBackupToDir(AppContext.Instance.serverCfg.BkPath, true); })
                    );
               // 下次执行时间，如果是固定时间
               if ("FIXED".Equals(AppContext.Instance.serverCfg.AutoBkMethod))
               {
                   var t = (Timer)state;
                   var hour = Convert.ToInt16(AppContext.Instance.serverCfg.AutoBkHour);
                   var min = Convert.ToInt16(AppContext.Instance.serverCfg.AutoBkMinue);
                   var dueInMins = hour * 60 + min;
                   var dueTime = TimeSpan.MaxValue;

                   var ttts = DateTime.Now.Date.AddMinutes(dueInMins);
                   var ttte = DateTime.Now;
                   if (ttts > ttte) dueTime = DateTime.Now.Date.AddMinutes(dueInMins) - DateTime.Now;
                   if (ttts == ttte) dueTime = TimeSpan.FromMinutes(1);
                   if (ttts < ttte) dueTime = ttts.AddDays(1) - ttte;
                   
                   // Abort or a new Start may have disposed this timer while the backup ran. In
                   // that case the next run and its message are skipped.
                   try
                   {
                       t.Change(dueTime, disablePeriodic);
                   }
                   catch (ObjectDisposedException)
                   {
                       return;
                   }
                   System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(() => { MainThread.write(String.Format(AppResource.SchedulerResource.Msg_NextBk, "FIXED", (DateTime.Now + dueTime))); })
                    );
               }
           
        }
    }
}
