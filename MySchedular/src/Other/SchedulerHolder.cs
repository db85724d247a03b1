/*
 * A grid that hosts one user control at a time. It also stores four context menus, for events,
 * appointments, column headers and time slots, for other code to read; the class attaches none of
 * them itself.
 */
using System.Windows.Controls;

namespace MySchedular.Other
{
    public class SchedulerHolder : Grid
    {
        private ContextMenu _evntContextMenu;
        private ContextMenu _apptContextMenu;
        private ContextMenu _columnHeaderContextMenu;
        private ContextMenu _timeSlotContextMenu;



        public void SetContent(UserControl content)
        {
            // Clearing first keeps a single child, because the old view is removed before the new
            // one is added.
            this.Children.Clear();
            this.Children.Add(content);
        }

        /// <summary>
        /// Plain storage only: assigning a menu here does not set the grid's own ContextMenu.
        /// </summary>
        public System.Windows.Controls.ContextMenu EvntContextMenu
        {
            get
            {
                return this._evntContextMenu;
            }
            set
            {
                this._evntContextMenu = value;
            }
        }

        public System.Windows.Controls.ContextMenu ApptContextMenu
        {
            get
            {
                return this._apptContextMenu;
            }
            set
            {
                this._apptContextMenu = value;
            }
        }

        public System.Windows.Controls.ContextMenu ColumnHeaderContextMenu
        {
            get
            {
                return this._columnHeaderContextMenu;
            }
            set
            {
                this._columnHeaderContextMenu = value;
            }
        }

        public System.Windows.Controls.ContextMenu TimeSlotContextMenu
        {
            get
            {
                return this._timeSlotContextMenu;
            }
            set
            {
                this._timeSlotContextMenu = value;
            }
        }
    }
}
