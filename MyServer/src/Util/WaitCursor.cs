/*
 * Shows the wait cursor across the whole application until the dispatcher next goes idle. Show
 * sets the mouse override, and a timer queued at ApplicationIdle priority clears it on its first
 * tick, so callers need not reset it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace MyServer.Util
{
    public static class WaitCursor
    {
        static bool IsBusy;

        public static void Show()
        {
            SetBusyState(true);
        }

        private static void SetBusyState(bool busy)
        {
            // Repeated Show calls while already busy do nothing, so only one reset timer is
            // pending at a time.
            if (busy != IsBusy)
            {
                IsBusy = busy;
                Mouse.OverrideCursor = busy ? Cursors.Wait : null;
                if (IsBusy)
                {
                    // The zero interval at ApplicationIdle priority makes the tick run once
                    // higher-priority queued work has finished.
                    new DispatcherTimer(TimeSpan.FromSeconds(0), DispatcherPriority.ApplicationIdle, dispatcherTimer_Tick, Application.Current.Dispatcher);
                }
            }
        }

        static void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            var dispatcherTimer = sender as DispatcherTimer;
            if (dispatcherTimer != null)
            {
                SetBusyState(false);
                dispatcherTimer.Stop();
            }
        }
}
}
