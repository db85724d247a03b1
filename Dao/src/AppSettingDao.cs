/*
 * Stores application settings as key/value rows. Find loads one row by key, and GetValue reads
 * through Find. UpdateValue edits the row it finds or saves a new one.
 */
using Dao;
using Dao.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace Dao
{
    /// <summary>
    /// Dao for application settings.
    /// </summary>
    public class AppSettingDao : HibernateDao<AppSetting, string>, IAppSettingDao
    {
        public AppSetting Find(string Key)
        {
            ICriteria crit = this.CurrentSession.CreateCriteria(typeof(AppSetting));
            // The Key property must match exactly. UniqueResult gives null when no row matches and
            // throws when two rows share the key.
            crit.Add(Restrictions.Eq("Key",Key));
            return	(AppSetting)crit.UniqueResult();
        }
        public void UpdateValue(string key, string value)
        {
            AppSetting	obj	=	this.Find(key);
            if ( obj	!=	null )
            {
                obj.Value		=	value;
                this.Update(obj);
            }
            else
            {
                obj			=	new AppSetting();
                obj.Key		=	key;
                obj.Value	=	value;
                this.Save(obj);
            }
        }
        public string	GetValue(string key)
        {
            AppSetting	obj	=	this.Find(key);
            if ( obj	==	null )	return	null;
            return	obj.Value;
        }
    }
	//class
}
