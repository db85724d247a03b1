/*
 * Base for records with a string Id and owner; every new instance gets a fresh ShortGuid Id, which
 * a later assignment replaces and NewId can renew.
 */
using Common.Util;
using System;

namespace RemoteDto
{
    [Serializable]
    public class IdentifiableDto
    {
        #region required
        public String Id { get; set; }
        public String OwnerId { set; get; }
        #endregion
        #region non-json
        public void NewId()
        {
            Id = ShortGuid.NewGuid().ToString();
        }
        #endregion

        public IdentifiableDto()
        {
            NewId();
        }
    }
}
