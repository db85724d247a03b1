using System;
using System.Windows.Controls;

namespace MySchedular.Other
{
    /// <summary>
    /// A tab headed by a CloseableHeader: its Title, and a button that takes the tab out of its
    /// TabControl.
    /// </summary>
    public class ClosableTab : TabItem
    {
        /// <summary>
        /// Raised once the tab has been taken out of its TabControl.
        /// </summary>
        public event EventHandler TabClosed;

        private readonly CloseableHeader header = new CloseableHeader();

        public ClosableTab()
        {
            header.button_close.Click += (s, e) => Close();
            Header = header;
        }

        public string Title
        {
            get { return header.label_TabTitle.Content as string; }
            set { header.label_TabTitle.Content = value; }
        }

        public void Close()
        {
            TabControl tabs = Parent as TabControl;
            if (tabs != null)
            {
                tabs.Items.Remove(this);
            }
            EventHandler handler = TabClosed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
