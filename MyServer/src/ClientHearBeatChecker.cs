/*
 * Runs an endless loop that queues a heartbeat check on the application's UI dispatcher at
 * background priority every two seconds. The view model to call is set through MainThread, and
 * while it is null the loop only sleeps. The loop ends only when its thread is interrupted.
 */
using System;
using System.Threading;
using System.Windows;

namespace MyServer
{
    public class ClientHearBeatChecker 
    {
        private AppViewModel t;

        public AppViewModel MainThread
        {
            get
            {
                return t;
            }
            set
            {
                t = value;
            }
        }

        
        /// <summary>
        /// Runs until its thread is interrupted, so it has to run on a separate thread.
        /// </summary>
        public void check() 
        {
            try
            {
                while(true)
                {
                    if(MainThread != null)

                        Application.Current.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Background,
                                new Action(() => {

                            MainThread.CheckClientHeartBeat();
                      }));
                    // The sleep is the loop's only blocking call, so an interrupt is raised here
                    // as ThreadInterruptedException.
                    Thread.Sleep(2000);
                }
            }
            catch (ThreadInterruptedException)
            {
                // AppViewModel.DoStop ends the checking.
            }
        }
    }
}
