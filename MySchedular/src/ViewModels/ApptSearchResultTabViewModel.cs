/*
 * Shows appointment search results as a tab and lets the user act on the selected row. Items and
 * SelectedItem are bound properties that raise change notifications. Every action method returns
 * quietly when nothing is selected, and otherwise hands the selected Appointment to ModelParent,
 * the SchedulerTabViewModel that does the actual work. Whoever creates this tab must assign
 * ModelParent before any action runs with a selection.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Windows;
using Dto;
using AppResource;
using MySchedular.Views;
using Quavovik.MyCalendar.Common;

namespace MySchedular.ViewModels
{
    [Export(typeof(ApptSearchResultTabViewModel))]
    public class ApptSearchResultTabViewModel : ManagedViewModel<ApptSearchResultTabView>
    {
        /// <summary>
        /// Set from outside; this class never assigns it.
        /// </summary>
        public SchedulerTabViewModel ModelParent { get; set; }

        public override string DisplayName
        {
            // Getter only: the title comes from the resource each time and is not stored.
            get { return SchedulerResource.Title_Search_Result; }
        }

        protected override void RefreshView()
        {
        }

        private IList<Appointment> _items;

        public IList<Appointment> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        private Appointment _selectedItem;

        public Appointment SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        /// <summary>
        /// A missing selection makes this action, like each one below, return without touching
        /// ModelParent.
        /// </summary>
        public void DoEdit()
        {
            if (SelectedItem == null)
            {
                return;
            }
            ModelParent.OpenAppt(SelectedItem);
        }

        public void OpenInvoice()
        {
            if (SelectedItem == null)
            {
                return;
            }

            ModelParent.OpenInvoice(SelectedItem);
        }

        public void PrintPdfInvoice()
        {
            if (SelectedItem == null)
            {
                return;
            }

            ModelParent.PrintPdfInvoice(SelectedItem);
        }

        public void PrintAppt()
        {
            if (SelectedItem == null)
            {
                return;
            }

            // PrintAppt forwards to the parent's PrintPdfAppt.
            ModelParent.PrintPdfAppt(SelectedItem);
        }

        public void ShowBasicInfo()
        {
            if (SelectedItem == null)
            {
                return;
            }

            ModelParent.OpenPatientBasicInfo(SelectedItem);
        }

        public void ShowAllAppts()
        {
            if (SelectedItem == null)
            {
                return;
            }

            ModelParent.OpenPatientAppts(SelectedItem);
        }

        public void ShowInStoreItems()
        {
            if (SelectedItem == null)
            {
                return;
            }
            ModelParent.OpenPatientInStoreItems(SelectedItem);
        }

        public void ShowHistory()
        {
            if (SelectedItem == null)
            {
                return;
            }
            ModelParent.OpenPatientHistory(SelectedItem);
        }

        public void ShowEDoc()
        {
            if (SelectedItem == null)
            {
                return;
            }

            ModelParent.OpenPatientEDoc(SelectedItem);
        }

        /// <summary>
        /// Collapsed when no user is logged in, so CurrentUser.Vender is not read in that case.
        /// Otherwise it is visible only when the vendor's IsCoop is false.
        /// </summary>
        public Visibility NotVisibleForCoop
        {
            get
            {
                if (!IsUserLogin())
                {
                    return Visibility.Collapsed;
                }
                return !CurrentUser.Vender.IsCoop ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
