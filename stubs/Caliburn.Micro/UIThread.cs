// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: the internal
// helper that moves work onto the UI thread (the application's dispatcher), since view models
// raise changes and close themselves from worker threads.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    internal static class UIThread
    {
        // Set when the WPF assemblies cannot be loaded (a test run on Linux): work then runs on the
        // calling thread, so models stay usable there.
        private static bool wpfMissing;

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public static void Run(Action action)
        {
            object dispatcher = OtherThreadDispatcher();
            if (dispatcher == null) action();
            else Invoke(dispatcher, action);
        }

        /// <summary>Runs the action now when on the UI thread, otherwise queues it there without
        /// waiting (so a worker holding a lock cannot deadlock with the UI thread).</summary>
        public static void Post(Action action)
        {
            object dispatcher = OtherThreadDispatcher();
            if (dispatcher == null) action();
            else BeginInvoke(dispatcher, action);
        }

        /// <summary>The application's dispatcher when the caller is on another thread; null when
        /// on the UI thread, with no running application (tests, or after shutdown has begun), or
        /// without WPF.</summary>
        private static object OtherThreadDispatcher()
        {
            if (wpfMissing) return null;
            try
            {
                return FindDispatcher();
            }
            catch (FileNotFoundException)
            {
                wpfMissing = true;
            }
            catch (FileLoadException)
            {
                wpfMissing = true;
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object FindDispatcher()
        {
            Application app = Application.Current;
            Dispatcher d = app == null ? null : app.Dispatcher;
            if (d == null || d.HasShutdownStarted || d.CheckAccess()) return null;
            return d;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Invoke(object dispatcher, Action action)
        {
            ((Dispatcher)dispatcher).Invoke(action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void BeginInvoke(object dispatcher, Action action)
        {
            ((Dispatcher)dispatcher).BeginInvoke(action);
        }
    }
}
