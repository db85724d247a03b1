using Common.Util;
using Dto;
using RemoteDto;

namespace MySchedular.Util
{
    /// <summary>
    /// Turns an entry of an entity's history into the line the screens list.
    /// </summary>
    public static class EntityHistoryParser
    {
        /// <summary>
        /// "time  action  body", the time in the account's zone (as stored when it has none).
        /// </summary>
        public static string Parse(EntityHistoryDto history, Dto.AccountDto account)
        {
            var time = account == null || string.IsNullOrEmpty(account.TimeZone) ? history.CreatedAt : DateUtil.FromUtc(history.CreatedAt, account.TimeZone);
            return time.ToString("g") + "  " + history.ActType + "  " + history.EntityBody;
        }
    }
}
