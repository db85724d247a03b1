using System.Collections.Generic;
using System.Linq;
using Common.Util;
using Dto;

namespace Service
{
    /// <summary>
    /// Customers' member cards. This version has no operation that issues a card, so the cards
    /// are read from the store, empty until something writes one.
    /// </summary>
    public class MyCardService
    {
        private const string Cards = "MyCard";

        public IClientService clientService { get; set; }

        public IList<MyCardDto> FindByCustId(string custId)
        {
            return DtoStore.All<MyCardDto>(Cards).Where(c => c.CustId == custId).ToList();
        }

        public MyCardDto FindById(string id)
        {
            return DtoStore.Get<MyCardDto>(Cards, id);
        }

        public MyCardDto FindByCardNo(string cardNo)
        {
            return DtoStore.All<MyCardDto>(Cards).FirstOrDefault(c => c.CardNo == cardNo);
        }

        /// <summary>
        /// Cards whose number holds cardNo and whose holder's name holds clientName (an empty
        /// filter takes all), with the holder's name, phone and file number.
        /// </summary>
        public IList<MyCardItem> FindItems(string clientName, string cardNo)
        {
            var items = new List<MyCardItem>();
            foreach (var card in DtoStore.All<MyCardDto>(Cards).Where(c => string.IsNullOrEmpty(cardNo) || (c.CardNo ?? "").Contains(cardNo)))
            {
                var item = card.TranslateTo<MyCardItem>();
                ClientDto client = clientService.FindPatientById(card.CustId);
                if (client != null)
                {
                    item.CustName = client.Name;
                    item.CellPhone = client.CellPhone;
                    item.FileNo = client.FileNo;
                }
                if (string.IsNullOrEmpty(clientName) || (item.CustName ?? "").Contains(clientName))
                {
                    items.Add(item);
                }
            }
            return items;
        }
    }
}
