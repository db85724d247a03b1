/*
 * Backs a tab that lists inventory transactions, filters them by receive or return, and opens an
 * edit dialog to create or modify one. Every change goes through DoRefresh, which reloads the
 * whole list with a FindAllTransaction event, applies the filter in SelectedDisplayOpt and
 * reselects a record by Id. Prepare must run first: it fills the filter options and, by setting
 * the selection, triggers the first load. Void and merge-in are sent as inventory events keyed by
 * the selected record's Id, each after a yes/no confirmation.
 */
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using Result = AppEvent.Result;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

namespace MySchedular.ViewModels
{
    [Export(typeof(JinTuiHuoTabViewModel))]
    public class JinTuiHuoTabViewModel : PropertyChangedBase
    {
        #region public variables

        #region display opts
        /// <summary>
        /// Filter choices whose Id values "All", "Receive" and "Return" are the exact strings
        /// DoRefresh compares against; any other Id lets no record through.
        /// </summary>
        private IList<ComboBoxListItem> _displayOpts;
        public IList<ComboBoxListItem> DisplayOpts
        {
            get
            {
                return _displayOpts;
            }
            set
            {
                _displayOpts = value;
                NotifyOfPropertyChange(() => DisplayOpts);
            }
        }

        private ComboBoxListItem _selectedDisplayOpt;
        public ComboBoxListItem SelectedDisplayOpt
        {
            get
            {
                return _selectedDisplayOpt;
            }
            set
            {
                // Changing the filter reloads the list at once, passing the current record's Id so
                // it stays selected if it still passes the new filter; with nothing selected the
                // id is null and the selection ends empty.
                _selectedDisplayOpt = value;
                NotifyOfPropertyChange(() => SelectedDisplayOpt);
                //reload
                var id = SelectedItem == null ? null : SelectedItem.Id;
                DoRefresh(id);
            }
        }

        /// <summary>
        /// Call once before the tab is used; the list stays unloaded until SelectedDisplayOpt is
        /// set here.
        /// </summary>
        public void Prepare()
        {
            var opts = new List<ComboBoxListItem>()
            {
                new ComboBoxListItem {Id="All", Display = "所有"},
                new ComboBoxListItem {Id="Receive", Display = "进货单"},
                new ComboBoxListItem {Id="Return", Display = "退货单"},
            };
            DisplayOpts = opts;
            // Assigning through the property rather than the field is what runs the first
            // DoRefresh.
            SelectedDisplayOpt = DisplayOpts[0];
        }
        #endregion

        #region list
        private IList<InventoryTransactionListItem> _items;
        public IList<InventoryTransactionListItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        private InventoryTransactionListItem _selectedItem;
        public InventoryTransactionListItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                // CanDoAction depends only on SelectedItem, so each selection change also
                // announces it.
                NotifyOfPropertyChange(() => CanDoAction);
            }
        }
        #endregion

        #endregion



        #region public action handling

        /// <summary>
        /// Opens the edit dialog for a new receive record, stamped with the current principal's
        /// name as creator and updater and the current time as OriDate. After ShowDialog returns,
        /// the list reloads and selects the Id then on win.JinTuiHuo, but only if the dialog set
        /// isSaved.
        /// </summary>
        public void DoReceive()
        {
            WaitCursor.Show();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            JinTuiHuoEditViewModel win = new JinTuiHuoEditViewModel();
            win.PrepareData();
            win.isCreating = true;
            win.JinTuiHuo = new InventoryTransactionDto
            {
                IsReceive = true,
                CreatedBy = System.Threading.Thread.CurrentPrincipal.Identity.Name,
                OriDate = System.DateTime.Now,
                UpdatedBy = System.Threading.Thread.CurrentPrincipal.Identity.Name,
            };
            AppContext.Instance.windowManager.ShowDialog(win, null, settings);

            if (win.isSaved)
            {
                DoRefresh(win.JinTuiHuo.Id);
            }
        }

        public void DoReturn()
        {
            WaitCursor.Show();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            JinTuiHuoEditViewModel win = new JinTuiHuoEditViewModel();
            win.PrepareData();
            win.isCreating = true;
            // Same as DoReceive except IsReceive is false, marking a return record.
            win.JinTuiHuo = new InventoryTransactionDto
            {
                IsReceive = false,
                CreatedBy = System.Threading.Thread.CurrentPrincipal.Identity.Name,
                OriDate = System.DateTime.Now,
                UpdatedBy = System.Threading.Thread.CurrentPrincipal.Identity.Name,
            };
            AppContext.Instance.windowManager.ShowDialog(win, null, settings);

            if (win.isSaved)
            {
                DoRefresh(win.JinTuiHuo.Id);
            }
        }

        /// <summary>
        /// Does nothing without a selection. Loads the full record again by Id instead of using the
        /// list item, stamps UpdatedBy with the current user, and opens the dialog in edit mode.
        /// </summary>
        public void DoModify()
        {
            if (SelectedItem == null)
            {
                return;
            }
            WaitCursor.Show();
            var evtResult = (InventoryEventResult)new EventDispatcher().Dispatch(new InventoryEvent(InventoryEvent.FindTransactionById)
            {
                itemId = SelectedItem.Id
            }, null);
            // On a failed lookup the message is shown and no dialog opens.
            if (!evtResult.Success)
            {
                PopUpUtil.Error(evtResult.Msg);
                return;
            }

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            JinTuiHuoEditViewModel win = new JinTuiHuoEditViewModel();
            win.PrepareData();
            win.isCreating = false;
            evtResult.Dto.UpdatedBy = System.Threading.Thread.CurrentPrincipal.Identity.Name;
            win.JinTuiHuo = evtResult.Dto;
            AppContext.Instance.windowManager.ShowDialog(win, null, settings);

            if (win.isSaved)
            {
                DoRefresh(win.JinTuiHuo.Id);
            }
        }

        public void DoVoid()
        {
            // This guard checks only IsMerged; CanDoAction also checks IsVoid.
            if (SelectedItem == null || SelectedItem.IsMerged)
            {
                return;
            }
            WaitCursor.Show();
            // The void event is sent only if YesOrNo returns true.
            if (PopUpUtil.YesOrNo("作废此单(注意操作不可恢复)?"))
            {
                var evtResult = (InventoryEventResult)new EventDispatcher().Dispatch(new InventoryEvent(InventoryEvent.VoidTransaction)
                {
                    itemId = SelectedItem.Id
                }, null);
                if (!evtResult.Success)
                {
                    PopUpUtil.Error(evtResult.Msg);
                    return;
                }

                // SelectedItem still holds the object from before the reload, so its Id reselects
                // the same record in the fresh list.
                DoRefresh(SelectedItem.Id);
            }
        }

        /// <summary>
        /// Sends a MergeInTransaction event for the selected, unmerged record after confirmation;
        /// on failure the message is shown and the list is not reloaded.
        /// </summary>
        public void DoMergeIn()
        {
            WaitCursor.Show();
            if (SelectedItem == null || SelectedItem.IsMerged)
            {
                return;
            }

            //变更库存
            if (PopUpUtil.YesOrNo("登帐此单，相关商品库存量和成本将被修改，继续?"))
            {
                var evtResult = (InventoryEventResult)new EventDispatcher().Dispatch(new InventoryEvent(InventoryEvent.MergeInTransaction)
                {
                    itemId = SelectedItem.Id,
                }, null);
                if (!evtResult.Success)
                {
                    PopUpUtil.Error(evtResult.Msg);
                    return;
                }

                DoRefresh(SelectedItem.Id);
            }
        }
        #endregion

        #region public actions
        /// <summary>
        /// Rebuilds Items from every transaction the FindAllTransaction event returns, then selects
        /// the record whose Id equals id, or clears the selection when id is null, empty or not
        /// found.
        /// </summary>
        public void DoRefresh(string id)
        {
            WaitCursor.Show();

            var evtResult = (InventoryEventResult)new EventDispatcher().Dispatch(new InventoryEvent(InventoryEvent.FindAllTransaction), null);
            List<InventoryTransactionListItem> left = new List<InventoryTransactionListItem>();
            if(evtResult.items != null)
            {
                foreach(var e in evtResult.items)
                {
                    // Example: with filter "Receive", a record with IsReceive true is kept and one
                    // with IsReceive false is dropped; with no filter selected every record is
                    // kept.
                    if(SelectedDisplayOpt != null)
                    {
                        if (SelectedDisplayOpt.Id.Equals("All"))
                        {
                            left.Add(e);
                        }
                        else if(SelectedDisplayOpt.Id.Equals("Receive") && e.IsReceive)
                        {
                            left.Add(e);
                        }
                        else if(SelectedDisplayOpt.Id.Equals("Return") && !e.IsReceive)
                        {
                            left.Add(e);
                        }
                    }
                    else
                    {
                        left.Add(e);
                    }
                }
            }
            Items = left;
            // An empty result clears the selection, which also makes CanDoAction false.
            if (Items == null || Items.Count == 0)
            {
                SelectedItem = null;
                return;
            }
            // Ids are compared by exact string equality, and the first match wins.
            if (!string.IsNullOrEmpty(id))
            {
                foreach (var c in Items)
                {
                    if (c.Id.Equals(id))
                    {
                        SelectedItem = c;
                        return;
                    }
                }
            }
            SelectedItem = null;
        }

        /// <summary>
        /// Recomputed on each read: true only for a selected record that is neither merged nor
        /// voided.
        /// </summary>
        public bool CanDoAction
        {
            get
            {
                return SelectedItem != null && !SelectedItem.IsMerged && !SelectedItem.IsVoid;
            }
        }
        #endregion
    }
}
