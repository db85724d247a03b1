/*
 * Manages a tab that lists vender configurations and offers add, copy, edit and remove actions.
 * Each action checks whether CurrentUser.Vender is a coop and whether the user has VENDER_ADD. It
 * then reaches the backend by dispatching a VenderCfgEvent through a new EventDispatcher. The add,
 * copy and edit actions open a modal VenderEditViewModel and reload through DoRefresh only if the
 * dialog reports IsSaved. DoRefresh replaces Cfgs and restores the previous selection by Id.
 * Setting SelectedCfg also re-notifies IsItemSelected and CanRemove so the bound controls update.
 */
using AppEvent;
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using Common;
using Dto;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    [Export(typeof(VenderTabViewModel))]
    public class VenderTabViewModel : ManagedViewModel<VenderTabView>
    {
        private IList<VenderCfgDto> _cfgs;
        private VenderCfgDto _selectedCfg;

        public IList<VenderCfgDto> Cfgs
        {
            get => _cfgs;
            set
            {
                _cfgs = value;
                NotifyOfPropertyChange(() => Cfgs);
            }
        }
        public VenderCfgDto SelectedCfg
        {
            get => _selectedCfg;
            set
            {
                _selectedCfg = value;
                NotifyOfPropertyChange(() => SelectedCfg);
                NotifyOfPropertyChange(() => IsItemSelected);
                NotifyOfPropertyChange(() => CanRemove);
            }
        }

        /// <summary>
        /// Coop users can never remove. Anyone else needs a selected entry that is not the master
        /// one. The permission check happens later, in DoRemove.
        /// </summary>
        public bool CanRemove
        {
            get
            {
                if (CurrentUser.Vender.IsCoop)
                {
                    return false;
                }
                else if (_selectedCfg != null && !_selectedCfg.IsMaster)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True exactly when SelectedCfg is non-null.
        /// </summary>
        public bool IsItemSelected
        {
            get
            {
                bool isDone = false;
                if (_selectedCfg != null)
                    isDone = true;
                return isDone;
            }
        }

        /// <summary>
        /// Coop users can never add; everyone else needs VENDER_ADD.
        /// </summary>
        public bool CanAdd
        {
            get
            {
                if (CurrentUser.Vender.IsCoop)
                {
                    return false;
                }
                else
                {
                    return HasPermission(Permission.VENDER_ADD);
                }
            }
        }

        /// <summary>
        /// Empty, so a call to RefreshView leaves Cfgs unchanged; the list is loaded only by
        /// DoRefresh.
        /// </summary>
        protected override void RefreshView()
        {
        }

        /// <summary>
        /// Editing also requires VENDER_ADD, and it needs a selection because SelectedCfg.Id is
        /// read without a null check.
        /// </summary>
        public void DoEdit()
        {
            if (!HasPermission(Permission.VENDER_ADD))
            {
                PopUpUtil.AccessDeny(Permission.VENDER_ADD);
                return;
            }
            WaitCursor.Show();
            // Fetches the entry again by Id instead of passing the list item, so the dialog gets
            // the backend's current data.
            VenderCfgEventResult res = (VenderCfgEventResult)new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.GetItemById) { ItemId = SelectedCfg.Id });
            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                return;
            }
            dynamic openSetting = new System.Dynamic.ExpandoObject();
            openSetting.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            VenderEditViewModel editVM = new VenderEditViewModel();
            editVM.LoadData();
            editVM.isCreating = false;
            editVM.Cfg = res.Item;
            // ShowDialog is modal, so IsSaved is read only after the dialog has closed.
            AppContext.Instance.windowManager.ShowDialog(editVM, null, openSetting);
            if (editVM.IsSaved)
            {
                DoRefresh();
            }
        }
        /// <summary>
        /// Opens the edit dialog in create mode with a new DTO built from the fetched entry, rather
        /// than editing the entry itself.
        /// </summary>
        public void DoCopy()
        {
            if (!HasPermission(Permission.VENDER_ADD))
            {
                PopUpUtil.AccessDeny(Permission.VENDER_ADD);
                return;
            }
            WaitCursor.Show();
            VenderCfgEventResult res = (VenderCfgEventResult)new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.GetItemById) { ItemId = SelectedCfg.Id });
            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                return;
            }
            dynamic openSetting = new System.Dynamic.ExpandoObject();
            openSetting.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            VenderEditViewModel editVM = new VenderEditViewModel();
            editVM.isCreating = true;
            // The fields are copied one by one and Id is not copied. IsMaster is forced to false
            // so the copy is never the master, while IsCoop keeps the source's value.
            VenderCfgDto cfg = new VenderCfgDto();
            cfg.Adr1 = res.Item.Adr1;
            cfg.Adr2 = res.Item.Adr2;
            cfg.Contact = res.Item.Contact;
            cfg.InvoiceBorderSize = res.Item.InvoiceBorderSize;
            cfg.InvoiceContentFontSize = res.Item.InvoiceContentFontSize;
            cfg.InvoiceFooter = res.Item.InvoiceFooter;
            cfg.InvoiceHeaderFontSize = res.Item.InvoiceHeaderFontSize;
            cfg.InvoiceWaterMark = res.Item.InvoiceWaterMark;
            cfg.InvoiceWaterMarkFontSize = res.Item.InvoiceWaterMarkFontSize;
            cfg.LogoId = res.Item.LogoId;
            cfg.Name = res.Item.Name;
            cfg.Other = res.Item.Other;
            cfg.IsMaster = false;
            cfg.IsCoop = res.Item.IsCoop;
            editVM.Cfg = cfg;
            AppContext.Instance.windowManager.ShowDialog(editVM, null, openSetting);
            if (editVM.IsSaved)
            {
                DoRefresh();
            }
        }

        /// <summary>
        /// Coop users return silently, and users without VENDER_ADD get an access-denied popup.
        /// Deletion happens only after the user confirms the yes/no prompt about permanent data
        /// loss.
        /// </summary>
        public void DoRemove()
        {
            if (CurrentUser.Vender.IsCoop)
            {
                return;
            }
            if (!HasPermission(Permission.VENDER_ADD))
            {
                PopUpUtil.AccessDeny(Permission.VENDER_ADD);
                return;
            }
            if (PopUpUtil.YesOrNo("此分店相关数据会被永久删除，要继续吗？"))
            {
                IEventResult result = new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.DeleteById) { ItemId = SelectedCfg.Id });
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
                // Clearing the selection first makes DoRefresh fall back to index 0 instead of
                // searching for the deleted Id.
                SelectedCfg = null;
                DoRefresh();
            }
        }

        /// <summary>
        /// Creates a non-coop entry with a default name. DoAddCoop differs only in its default name
        /// and IsCoop = true.
        /// </summary>
        public void DoAddVender()
        {
            if (CurrentUser.Vender.IsCoop)
            {
                return;
            }
            if (!HasPermission(Permission.VENDER_ADD))
            {
                PopUpUtil.AccessDeny(Permission.VENDER_ADD);
                return;
            }
            WaitCursor.Show();
            dynamic openSetting = new System.Dynamic.ExpandoObject();
            openSetting.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            VenderEditViewModel editVM = new VenderEditViewModel();
            editVM.LoadData();
            editVM.isCreating = true;
            editVM.Cfg = new VenderCfgDto() { Name = "新建分店", IsCoop = false };
            AppContext.Instance.windowManager.ShowDialog(editVM, null, openSetting);
            if (editVM.IsSaved)
            {
                DoRefresh();
            }
        }

        public void DoAddCoop()
        {
            if (CurrentUser.Vender.IsCoop)
            {
                return;
            }
            if (!HasPermission(Permission.VENDER_ADD))
            {
                PopUpUtil.AccessDeny(Permission.VENDER_ADD);
                return;
            }
            WaitCursor.Show();
            dynamic openSetting = new System.Dynamic.ExpandoObject();
            openSetting.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            VenderEditViewModel editVM = new VenderEditViewModel();
            editVM.LoadData();
            editVM.isCreating = true;
            editVM.Cfg = new VenderCfgDto() { Name = "新建合作单位", IsCoop = true };
            AppContext.Instance.windowManager.ShowDialog(editVM, null, openSetting);
            if (editVM.IsSaved)
            {
                DoRefresh();
            }
        }

        /// <summary>
        /// Coop users and users without VENDER_VIEW get only their own vender entry, fetched by
        /// CurrentUser.Vender.Id. Everyone else gets every entry from GetAll. If a fetch fails, the
        /// method shows the error and returns before Cfgs changes.
        /// </summary>
        public void DoRefresh()
        {
            WaitCursor.Show();
            List<VenderCfgDto> venders = new List<VenderCfgDto>();

            if (CurrentUser.Vender.IsCoop || !HasPermission(Permission.VENDER_VIEW))
            {
                VenderCfgEventResult one = (VenderCfgEventResult)new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.GetItemById) { ItemId = CurrentUser.Vender.Id });
                if (!one.Success)
                {
                    PopUpUtil.Error(one.Msg);
                    return;
                }
                venders.Add(one.Item);
            }
            else if (HasPermission(Permission.VENDER_VIEW))
            {
                VenderCfgEventResult res = (VenderCfgEventResult)new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.GetAll));
                if (!res.Success)
                {
                    PopUpUtil.Error(res.Msg);
                    return;
                }
                foreach (VenderCfgDto item in res.Items)
                {
                    venders.Add(item);
                }
            }
            // Assigns a new list object, so bindings see a replaced collection rather than
            // individual item changes.
            Cfgs = venders;
            // Index 0 is the fallback when nothing was selected or the old Id is no longer
            // present. For example, if the previously selected Id is now the third item, i becomes
            // 2.
            int i = 0;
            if (SelectedCfg != null)
            {
                foreach (VenderCfgDto c in Cfgs)
                {
                    if (c.Id.Equals(SelectedCfg.Id))
                    {
                        i = Cfgs.IndexOf(c);
                        break;
                    }
                }
            }
            // Goes through the setter so IsItemSelected and CanRemove are re-notified. An empty
            // list makes Cfgs[0] throw ArgumentOutOfRangeException.
            SelectedCfg = Cfgs[i];
        }
    }
}
