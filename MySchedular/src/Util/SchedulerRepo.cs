using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Common;
using Quavovik.MyCalendar.Common;

namespace MySchedular.Util
{
    /// <summary>
    /// What one scheduler view shows. It keeps every column and item loaded for the view, and
    /// shows in Columns those whose Title is DisplayTitle (all when it is empty) and in Appts the
    /// items of a shown column whose status is accepted; events are always accepted. The seven
    /// statuses the scheduler filters by (NEW, CHECK_IN, CLOSED, BILLED, PAID, HAS_BALANCE,
    /// CANCELLED) each stand for the statuses of their kind. Changes made from another thread run
    /// on the thread that made the repository, the one the calendar is bound on.
    /// </summary>
    public class SchedulerRepo
    {
        private readonly Dispatcher dispatcher;
        private readonly List<Column> allColumns = new List<Column>();
        private readonly List<Appointment> allItems = new List<Appointment>();
        private readonly HashSet<ApptStatus> acceptedStatus = new HashSet<ApptStatus>();

        public SchedulerRepo()
        {
            dispatcher = Dispatcher.CurrentDispatcher;
            Columns = new ObservableCollection<Column>();
            Appts = new Appointments();
            AcceptedAll();
        }

        public ObservableCollection<Column> Columns { get; private set; }

        public Appointments Appts { get; private set; }

        /// <summary>
        /// The Title of the columns shown; null or empty shows all. It takes effect at RefreshAll.
        /// </summary>
        public string DisplayTitle { get; set; }

        /// <summary>
        /// Raised by RefreshAll when it shows a column that was hidden, whose items were therefore
        /// not loaded.
        /// </summary>
        internal event EventHandler ColumnsShown;

        public void AddAcceptedStatus(ApptStatus status)
        {
            acceptedStatus.Add(status);
        }

        public void RemoveAcceptedStatus(ApptStatus status)
        {
            acceptedStatus.Remove(status);
        }

        public void AcceptedAll()
        {
            acceptedStatus.UnionWith(new[] { ApptStatus.NEW, ApptStatus.CHECK_IN, ApptStatus.CLOSED, ApptStatus.BILLED, ApptStatus.PAID, ApptStatus.HAS_BALANCE, ApptStatus.CANCELLED });
        }

        /// <summary>
        /// Shows again the loaded items that pass the status filter.
        /// </summary>
        public void RefreshItems()
        {
            Run(() =>
            {
                Appts.Clear();
                foreach (Appointment appt in allItems.Where(Accepts))
                {
                    Appts.Add(appt);
                }
            });
        }

        /// <summary>
        /// Shows again the loaded columns with the DisplayTitle, then their items.
        /// </summary>
        public void RefreshAll()
        {
            Run(() =>
            {
                HashSet<string> shown = new HashSet<string>(Columns.Select(c => c.Id));
                ShowColumns();
                RefreshItems();
                if (Columns.Any(c => !shown.Contains(c.Id)) && ColumnsShown != null)
                {
                    ColumnsShown(this, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// Adds the item under the column columnId, in place of the same item already there (the
        /// same Id and StartTime: a recurring event has one item per day).
        /// </summary>
        public void AddItem(string columnId, Appointment appt)
        {
            Run(() =>
            {
                appt.ColumnId = columnId;
                Predicate<Appointment> same = a => a.Id == appt.Id && a.ColumnId == columnId && a.StartTime == appt.StartTime;
                allItems.RemoveAll(same);
                Remove(same);
                allItems.Add(appt);
                if (Accepts(appt))
                {
                    Appts.Add(appt);
                }
            });
        }

        /// <summary>
        /// The loaded columns, shown from the lowest DisplayOrder; DisplayTitle applies to them.
        /// </summary>
        internal void SetColumns(IEnumerable<Column> columns)
        {
            Run(() =>
            {
                allColumns.Clear();
                allColumns.AddRange(columns.OrderBy(c => c.DisplayOrder));
                ShowColumns();
                RefreshItems();
            });
        }

        /// <summary>
        /// Drops every item of this Id, in all columns.
        /// </summary>
        internal void RemoveItems(string id)
        {
            Run(() =>
            {
                allItems.RemoveAll(a => a.Id == id);
                Remove(a => a.Id == id);
            });
        }

        internal void ClearItems()
        {
            Run(() =>
            {
                allItems.Clear();
                Appts.Clear();
            });
        }

        private void ShowColumns()
        {
            Columns.Clear();
            foreach (Column column in allColumns.Where(c => String.IsNullOrEmpty(DisplayTitle) || DisplayTitle.Equals(c.Title)))
            {
                Columns.Add(column);
            }
        }

        private void Remove(Predicate<Appointment> match)
        {
            foreach (Appointment appt in Appts.Where(a => match(a)).ToList())
            {
                Appts.Remove(appt);
            }
        }

        private bool Accepts(Appointment appt)
        {
            if (!Columns.Any(c => c.Id == appt.ColumnId))
            {
                return false;
            }
            if ("EVENT".Equals(appt.ItemType))
            {
                return true;
            }
            ApptStatus? kind = StatusKind(appt.Status);
            return kind == null || acceptedStatus.Contains(kind.Value);
        }

        /// <summary>
        /// Which of the seven filter statuses a status counts as; null for one of no kind
        /// (unknown), which is always shown.
        /// </summary>
        private static ApptStatus? StatusKind(ApptStatus status)
        {
            switch (status)
            {
                case ApptStatus.NEW:
                case ApptStatus.New:
                case ApptStatus.BOOKED:
                case ApptStatus.Reserved:
                case ApptStatus.Scheduled:
                case ApptStatus.Rescheduled:
                case ApptStatus.Requested:
                case ApptStatus.RequestedByCust:
                case ApptStatus.Confirmed:
                case ApptStatus.ConfirmedByCust:
                case ApptStatus.Pending:
                case ApptStatus.Wait:
                    return ApptStatus.NEW;
                case ApptStatus.CHECK_IN:
                case ApptStatus.Checkin:
                case ApptStatus.CHECKED:
                case ApptStatus.Checked:
                case ApptStatus.Arrived:
                    return ApptStatus.CHECK_IN;
                case ApptStatus.CLOSED:
                case ApptStatus.Closed:
                case ApptStatus.CheckOut:
                case ApptStatus.DoneHandling:
                case ApptStatus.FINISHED:
                case ApptStatus.Finished:
                case ApptStatus.FinishedPartial:
                case ApptStatus.COMPLETED:
                case ApptStatus.Completed:
                case ApptStatus.Complete:
                    return ApptStatus.CLOSED;
                case ApptStatus.BILLED:
                case ApptStatus.Billed:
                case ApptStatus.INVOICED:
                case ApptStatus.PENDING_PAYMENT:
                    return ApptStatus.BILLED;
                case ApptStatus.PAID:
                case ApptStatus.Paid:
                case ApptStatus.FULLY_PAID:
                case ApptStatus.OVERPAID:
                case ApptStatus.OVER_PAID:
                case ApptStatus.ChargeOver:
                    return ApptStatus.PAID;
                case ApptStatus.HAS_BALANCE:
                case ApptStatus.ChargeNotAll:
                case ApptStatus.PARTIALLY_PAID:
                case ApptStatus.Partial:
                case ApptStatus.PAYING:
                    return ApptStatus.HAS_BALANCE;
                case ApptStatus.CANCELLED:
                case ApptStatus.Cancelled:
                case ApptStatus.Cancel:
                case ApptStatus.CancelledByCust:
                case ApptStatus.InCancel:
                case ApptStatus.NoShow:
                    return ApptStatus.CANCELLED;
                default:
                    return null;
            }
        }

        private void Run(Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
