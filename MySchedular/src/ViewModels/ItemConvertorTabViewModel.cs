/*
 * Backs a tab that lists item conversion rules and lets the user add, modify or remove them. Data
 * is loaded by dispatching an ItemConvertorEvent through EventDispatcher, and each change goes
 * through DoRefresh, which replaces Items wholesale and then picks SelectedItem again by Id.
 * Prepare has to run first: it fills the display options, and selecting the first option triggers
 * the initial load. Add and modify open ItemConvertorEditViewModel in a modal dialog and refresh
 * only when it reports isSaved.
 */
namespace MySchedular.ViewModels
{
    using System.ComponentModel.Composition;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Windows;

    using Caliburn.Micro;

    using Dto;
    using Com;
    using Util;
    using Common;

    using AppEvent.Event;
    using AppEvent.Result;
    using AppResource;

    /// <summary>
    /// Exported under its concrete type, so MEF imports must ask for ItemConvertorTabViewModel
    /// itself.
    /// </summary>
    [Export( typeof( ItemConvertorTabViewModel ) )]
    public class ItemConvertorTabViewModel : PropertyChangedBase
    {
        private IList<ComboBoxListItem> _displayOpts;
        private ComboBoxListItem _selectedDisplayOpt;

        private IList<ItemConvertorDto> _items;
        private ItemConvertorDto _selectedItem;

        public IList<ComboBoxListItem> DisplayOpts
        {
            get { return _displayOpts; }
            set
            {
                _displayOpts = value;
                NotifyOfPropertyChange( () => DisplayOpts );
            }
        }

        public ComboBoxListItem SelectedDisplayOpt
        {
            get { return _selectedDisplayOpt; }
            set
            {
                _selectedDisplayOpt = value;
                NotifyOfPropertyChange( () => SelectedDisplayOpt );

                // Keeps the current selection across the reload by Id, because DoRefresh swaps in
                // new objects. If "R1" was selected and still exists, its new instance is
                // selected; otherwise the selection becomes null.
                string oldId = ( SelectedItem == null ) ? null : SelectedItem.Id;
                DoRefresh( oldId );
            }
        }

        public void Prepare()
        {
            List<ComboBoxListItem> displayOpts = new List<ComboBoxListItem>();

            var opt1 = new ComboBoxListItem()
            {
                Id = "All",
                Display = AppResource.SchedulerResource.C_All
            };
            displayOpts.Add( opt1 );

            var opt2 = new ComboBoxListItem()
            {
                Id = InStoreType.DEFAULT.ToString(),
                Display = AppResource.SchedulerResource.Msg_InStoreItem
            };
            displayOpts.Add( opt2 );

            DisplayOpts = displayOpts;
            // Assigning through the property runs its setter, so this line performs the first
            // DoRefresh.
            SelectedDisplayOpt = DisplayOpts[ 0 ];
        }

        public IList<ItemConvertorDto> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange( () => Items );
            }
        }

        public ItemConvertorDto SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange( () => SelectedItem );
            }
        }

        public void DoAdd()
        {
            WaitCursor.Show();

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            ItemConvertorEditViewModel vm = new ItemConvertorEditViewModel();
            vm.PrepareData();
            vm.isCreating = false;
            // The dialog starts from an empty dto. vm.Item.Id is read after a save, so the edit
            // view model is expected to leave the saved Id on Item.
            vm.Item = new ItemConvertorDto();

            // Blocks until the dialog closes, so isSaved is final when it is checked below.
            AppContext.Instance.windowManager.ShowDialog( vm, null, settings );

            if ( vm.isSaved )
            {
                DoRefresh( vm.Item.Id );
            }
        }

        public void DoRemove()
        {
            if (SelectedItem == null)
            {
                return;
            }

            WaitCursor.Show();

            // Asks for confirmation that the rule should be deleted, warning that this cannot be
            // undone. Only an explicit true continues.
            var result = PopUpUtil.YesOrNo("删除此转换规则(注意操作不可恢复)?");
            if (result == true)
            {
                var dispatcher = new EventDispatcher();
                var payload = new ItemConvertorEvent(ItemConvertorEvent.DeleteById) { Id = SelectedItem.Id };
                // The cast throws InvalidCastException if the dispatcher returns any other result
                // type.
                ItemConvertorEventResult evtResult = (ItemConvertorEventResult)dispatcher.Dispatch(payload, null);
                if (evtResult.Success)
                {
                    // The deleted rule no longer exists, so no Id is passed and the selection
                    // clears.
                    DoRefresh(null);
                }
                else
                {
                    PopUpUtil.Error(evtResult.Msg);
                }
            }
        }

        public void DoModify()
        {
            if (SelectedItem == null)
            {
                return;
            }

            WaitCursor.Show();

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            ItemConvertorEditViewModel vm = new ItemConvertorEditViewModel();
            vm.PrepareData();
            vm.isCreating = false;
            // After a save, the reload reselects this rule by the Id the dialog leaves on vm.Item.
            vm.Item = SelectedItem;

            AppContext.Instance.windowManager.ShowDialog( vm, null, settings );

            if ( vm.isSaved )
            {
                DoRefresh( vm.Item.Id );
            }
        }

        /// <summary>
        /// Reloads every rule with FindAll, then selects the first item whose Id matches id with
        /// string.Equals. A null or empty id, no match, or an empty or null list all leave
        /// SelectedItem null.
        /// </summary>
        public void DoRefresh( string id )
        {
            WaitCursor.Show();

            EventDispatcher dispatcher = new EventDispatcher();
            var payload = new ItemConvertorEvent( ItemConvertorEvent.FindAll );
            ItemConvertorEventResult result = (ItemConvertorEventResult)dispatcher.Dispatch( payload, null );
            Items = result.Dtos;

            if ( Items == null || Items.Count == 0 )
            {
                SelectedItem = null;
                return;
            }

            if ( !string.IsNullOrEmpty( id ) )
            {
                foreach ( var i in Items )
                {
                    if ( i.Id.Equals( id ) )
                    {
                        SelectedItem = i;
                        return;
                    }
                }
            }

            SelectedItem = null;
            return;
        }
    }
}
