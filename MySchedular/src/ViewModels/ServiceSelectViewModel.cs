/*
 * Runs a dialog that returns either a plain service from Services or a service item on a client's
 * card. The two selections are mutually exclusive: setting one clears the other, and
 * IsItemSelected is true when either is set. In the card path, a card number is typed or picked
 * through SearchCard and ReadCard looks it up by number. The MyCard setter then syncs CardNo,
 * fetches the owning client, fills CardItems only for an enabled card and resets the card
 * selection. IsCancelled stays true unless DoOk runs.
 */
using AppResource;
using AppEvent.Event;
using AppEvent.Result;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using Dto;
using MySchedular.Com;
using System;
using System.Windows.Controls;
using MySchedular.Util;
using Common;

namespace MySchedular.ViewModels
{
    [Export(typeof(ServiceSelectViewModel))]
    public class ServiceSelectViewModel : Screen
    {
        private string _displayName = SchedulerResource.DisplayName_ServiceSelect;
        public bool IsCancelled = true;

        private BindableCollection<ServiceDto> _services;

        public override string DisplayName
        {
            get { return _displayName;}
            set { _displayName = value; }
        }

        public BindableCollection<ServiceDto> Services
        {
            get { return _services; }
            set
            {
                _services = value;
                NotifyOfPropertyChange(() => Services);
                // A new list can change what counts as selected, so IsItemSelected is refreshed
                // here.
                NotifyOfPropertyChange(() => IsItemSelected);
            }
        }

        private ServiceDto _selectedService;
        public ServiceDto SelectedService
        {
            get { return _selectedService; }
            set
            {
                _selectedService = value;
                NotifyOfPropertyChange(() => SelectedService);
                NotifyOfPropertyChange(() => IsItemSelected);
                // Clearing SelectedCardItem runs its setter, which does not loop back, because it
                // clears SelectedService only when the new card item is non-null.
                if (SelectedService != null)
                {
                    SelectedCardItem = null;
                }
            }
        }

        public void DoSelect()
        {
            if (SelectedService == null)
                return;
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

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            { 
                DoClose();
            }
        }

        public bool IsItemSelected
        {
            get
            {
                // True when either a plain service or a card item is chosen.
                return SelectedService != null || SelectedCardItem != null;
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

        private ClientDto _cust;
        /// <summary>
        /// Write-only; its only effect on the view is to refresh CardOwner.
        /// </summary>
        public ClientDto Cust
        {
            set
            {
                _cust = value;
                NotifyOfPropertyChange(() => CardOwner);
            }
        }

        public string CardOwner
        {
            get
            {
                // For example, owner "Ann" with card "Gold" and an expiry date gives "Ann: Gold"
                // plus the expiry label and date. A card without a loaded owner gives ": Gold",
                // and nothing set gives an empty string.
                string ret = "";
                if (_cust != null)
                {
                    ret += _cust.Name;
                }

                if (MyCard != null)
                {
                    ret = ret
                        + ": "
                        + MyCard.CardName;

                    if (MyCard.ExpireDate.HasValue)
                    {
                        ret = ret + " 有效期至: " + MyCard.ExpireDate.Value.ToShortDateString();
                    }
                }

                return ret;
            }
        }

        private MyCardDto _myCard;
        public MyCardDto MyCard
        {
            get { return _myCard; }
            set
            {
                _myCard = value;
                // Keeps CardNo in step with the card; a null card clears it to an empty string.
                CardNo = MyCard == null ? "" : MyCard.CardNo;
                NotifyOfPropertyChange(() => MyCard);

                // Cust is replaced only when the lookup succeeds and returns a client; otherwise
                // the previously set owner stays.
                if (MyCard != null)
                {
                    ReaderEventResult result =
                        (ReaderEventResult)new EventDispatcher().Dispatch(
                                new ReaderEvent(ReaderEvent.FindClientDto) { CustId = MyCard.CustId },
                                null
                            );
                    if (result.Success)
                    {
                        if (result.Client != null)
                        {
                            Cust = result.Client;
                        }
                    }
                }

                // A missing or disabled card leaves no card items. Clearing the selection
                // afterwards stops an item from an earlier card from staying selected.
                CardItems = MyCard == null || !MyCard.IsEnable ? null : MyCard.Services;
                SelectedCardItem = null;
            }
        }

        private System.Collections.Generic.IList<CardServiceItemDto> _cardItems;
        public System.Collections.Generic.IList<CardServiceItemDto> CardItems
        {
            get { return _cardItems; }
            set {
                _cardItems = value;
                NotifyOfPropertyChange(() => CardItems);
            }
        }

        private CardServiceItemDto _selectedCardItem;
        public CardServiceItemDto SelectedCardItem
        {
            get { return _selectedCardItem; }
            set { 
                _selectedCardItem = value; 
                NotifyOfPropertyChange(() => SelectedCardItem); 
                NotifyOfPropertyChange(() => IsItemSelected);
                // Clearing SelectedService runs its setter with null, which does not clear this
                // item again.
                if (_selectedCardItem != null) 
                {
                    SelectedService = null;
                }
            }
        }

        public void DoSelectCardItem()
        {
            if (SelectedCardItem == null)
                return;
            DoOk();
        }

        public void ReadCard()
        {
            WaitCursor.Show();
            // An empty card number returns before any lookup, leaving the current card unchanged.
            if (string.IsNullOrEmpty(_cardNo)) { return; }
            MyCardEventResult result = (MyCardEventResult)new EventDispatcher().Dispatch(
                    new MyCardEvent(MyCardEvent.GetByCardNo) { CardNo = _cardNo },
                    null
                );
            if (result.Success)
            {
                this.MyCard = result.dto;
            }
            else
            {
                // A failed lookup clears the card, which through the MyCard setter also empties
                // CardNo and CardItems.
                this.MyCard = null;
            }
        }

        public void SearchCard()
        {
            WaitCursor.Show();
            CardSearchViewModel dialog = new CardSearchViewModel();

            // The dialog settings are passed as a dynamic object so the search window opens
            // centered on the screen.
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(dialog, null, settings);
            // Acts only when the search dialog was confirmed with a row selected.
            if (!dialog.IsCancelled && dialog.SelectedItem != null)
            {
                // Copies the chosen card number and reuses ReadCard, so a picked card goes through
                // the same load path as a typed one.
                CardNo = (dialog.SelectedItem.Data as MyCardItem).CardNo;
                ReadCard();
            }
        }
    }

}
