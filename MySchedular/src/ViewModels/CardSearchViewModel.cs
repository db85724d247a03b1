/*
 * Backs a search dialog for cards: DoSearch sends the patient name and card number as a
 * MyCardEvent through an EventDispatcher and turns each returned card into a ComboBoxListItem in
 * Items. Choosing an item and confirming through SelectItem or DoOk clears IsCancelled before
 * closing, while DoClose and Escape leave it true, so the opener reads IsCancelled to learn
 * whether a card was chosen. Return runs the search.
 */
namespace MySchedular.ViewModels
{
    using System;
    using System.Collections.Generic;
	using System.ComponentModel.Composition;
    using System.Windows.Input;
    using Dto;
    using Util;
    using Views;
    using AppEvent.Event;
    using AppEvent.Result;

    [Export(typeof(CardSearchViewModel))]
    public class CardSearchViewModel : ManagedViewModel<CardSearchView>
	{
        private string _displayName = "搜索消费卡";

        /// <summary>
        /// Starts true so that every close path except DoOk reports a cancellation to the code that
        /// opened the dialog.
        /// </summary>
        public bool IsCancelled = true;

        #region Properties

        protected override void RefreshView()
        {

        }

        private ComboBoxListItem _selectedItem;

        public override string DisplayName {
            get { return _displayName; }
            set
            {
                _displayName = value;
            }
        }

        private IList<ComboBoxListItem> _items;
        public IList<ComboBoxListItem> Items
        {
            get { return _items; }
            set{_items = value;
            NotifyOfPropertyChange(() => Items);
            }
        }

        public ComboBoxListItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                // IsItemSelected is computed from this field, so it is re-notified on every
                // assignment.
                NotifyOfPropertyChange(() => IsItemSelected);
            }
        }

        private string _patientName;

        public string PatientName
        {
            get { return _patientName; }
            set{_patientName = value;
            NotifyOfPropertyChange(() => PatientName);
            }
        }

        private string _cardNo;

        public string CardNo
        {
            get { return _cardNo; }
            set
            {
                _cardNo = value;
                NotifyOfPropertyChange(() => CardNo);
            }
        }


        #endregion
        
        #region Main Actions

        public void DoSearch()
        {
            WaitCursor.Show();
            var ev = new MyCardEvent(MyCardEvent.FindMyCardItems);
            ev.clientName = PatientName;
            ev.CardNo = CardNo;
            var eventHandler = new EventDispatcher();
            var ret = (MyCardEventResult)eventHandler.Dispatch(ev);
            var list = new List<ComboBoxListItem>();
            // When the result carries no cardItems the list stays empty, so Items becomes an empty
            // list rather than null; only DoClear sets Items to null.
            if (ret.cardItems != null)
            {
                foreach (var card in ret.cardItems)
                {
                    // Data keeps the whole card object so the opener can get it back from
                    // SelectedItem; Id and Display are copied from the card's Id and Desc.
                    list.Add(new ComboBoxListItem()
                    {
                        Id = card.Id,
                        Display = card.Desc,
                        Data = card,
                    });
                }
            }

            Items = list;
        }

        /// <summary>
        /// Resets both search fields and the results; setting SelectedItem to null makes
        /// IsItemSelected false.
        /// </summary>
        public void DoClear()
        {
            PatientName = "";
            CardNo = "";
            Items = null;
            SelectedItem = null;
        }

        public bool IsItemSelected { get { return _selectedItem != null; } }

        /// <summary>
        /// Guarded form of DoOk: with nothing selected it returns without closing and IsCancelled
        /// stays true.
        /// </summary>
        public void SelectItem()
        {
            if (SelectedItem == null)
            {
                return;
            }

            DoOk();
        }

        public void DoOk()
        {
            IsCancelled = false;
            TryClose();
        }

        public void DoClose()
        {
            TryClose();
        }

        /// <summary>
        /// Escape closes as a cancellation and Return reruns the search with the current field
        /// values.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                DoClose();

            if (e.Key.Equals(Key.Return))
                DoSearch();
        }

        #endregion
    }
}
