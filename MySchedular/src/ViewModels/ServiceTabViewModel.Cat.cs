/*
 * Category commands for the service tab: remove, edit, create and lock the selected category, plus
 * the slash-separated path of its ancestors. Each command works on SelectedServiceCat and the tree
 * node in _selectedTreeItem, so a category must be selected first. Changes go to the server
 * through the event dispatcher or through a CatEditViewModel dialog. Afterwards the tree is
 * updated either by editing the node in place or by calling SetSelectedItem, which reloads the
 * category and rebuilds its children.
 */
using System;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using Other;
using Common.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    public partial class ServiceTabViewModel : ManagedViewModel<ServiceTabView>
    {
        public string CatPath
        {
            get
            {
                var path = "";
                if (_selectedServiceCat == null) { return ""; }
                // Walks Parents from the last entry to the first, so Parents [B, A] gives "/A/B";
                // empty Parents gives "". Only labels in Parents are used.
                for (var i = _selectedServiceCat.Parents.Count-1; i >= 0;i--)
                {
                    path += "/" + _selectedServiceCat.Parents[i].Label;
                }
                return path;
            }
        }

        public void DoRemoveCat()
        {
            if (PopUpUtil.YesOrNo(SchedulerResource.Msg_Remove_Cat))
            {
                // The command runs only after the user answers yes; a failed dispatch shows its
                // message and leaves the tree untouched.
                var result = (ProdCatEventResult)new EventDispatcher().Dispatch(new ProdCatEvent(ProdCatEvent.RemoveCatById) { CatId = SelectedServiceCat.Id }, null);
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
                PopUpUtil.Info(SchedulerResource.Msg_Act_Success);
                // Selecting the parent reloads it and rebuilds its children from the server, which
                // drops the removed node. A node without a ParentNode, such as the root from
                // LoadData, is left as it is.
                if (_selectedTreeItem.ParentNode != null)
                    SetSelectedItem(_selectedTreeItem.ParentNode);
            }

        }
       
        public void DoEditCat()
        {
            dynamic windowSettings = new ExpandoObject();
            windowSettings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var viewModel = new CatEditViewModel();
            viewModel.MyCat = SelectedServiceCat;
            viewModel.IsCreating = false;
            // ShowDialog blocks until the dialog closes, so IsSaved is already final when it is
            // read below.
            AppContext.Instance.windowManager.ShowDialog(viewModel, null, windowSettings);
            if (viewModel.IsSaved)
            {
                // The node is updated in place rather than reloaded. Setting SelectedServiceCat
                // also reloads taxes and the category's services through its setter.
                _selectedTreeItem.Header = viewModel.MyCat.Label;
                _selectedTreeItem.Data = viewModel.MyCat;
                SelectedServiceCat = viewModel.MyCat;
            }
        }
        
        public void DoCreateCat()
        {
            dynamic windowSettings = new ExpandoObject();
            windowSettings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var viewModel = new CatEditViewModel();
            var newCat = new CatItemDto();
            // The new category is linked to its parent only through ParentId; the parent label is
            // passed for display in the dialog.
            newCat.ParentId = SelectedServiceCat.Id;
            viewModel.ParentCatName = SelectedServiceCat.Label;
            viewModel.IsCreating = true;
            viewModel.MyCat = newCat;
            AppContext.Instance.windowManager.ShowDialog(viewModel, null, windowSettings);
            if (viewModel.IsSaved)
            {
                TreeItem<CatItemDto> treeItem = new TreeItem<CatItemDto>()
                {
                    ParentNode = _selectedTreeItem,
                    Header = newCat.Label,
                    Data = viewModel.MyCat,
                    ToolTip = SchedulerResource.Msg_DoubleClick_To_Refresh
                };
                // The node is added under the current node without reloading that node's other
                // children.
                _selectedTreeItem.Items.Add(treeItem);
                // Selecting the new node reloads it from the server by Data.Id, so the dialog must
                // have set Id on MyCat.
                SetSelectedItem(treeItem);
            }
        }

        public void DoLockCat()
        {
            // A failed lock shows the message. On success nothing is reloaded, so IsLocked and the
            // flags built on it keep their old values until the category is selected again.
            var result = (ProdCatEventResult)new EventDispatcher().Dispatch(new ProdCatEvent(ProdCatEvent.LockCatById) { CatId = SelectedServiceCat.Id }, null);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
        }
        public void DoUnLockCat()
        {

        }
    }
}
