/*
 * Setting data access keyed by string, adding a lookup by key and direct reads and writes of a
 * key's value.
 */
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IAppSettingDao : IGenericDao<AppSetting, string>
    {
        AppSetting Find(string Key);
        void UpdateValue(string key, string value);
        string GetValue(string key);

        
    }


}
