/*
 * Exposes display and login settings as separate get and set calls over one LocalCfg object that
 * LocalCfgDao reads from and writes to an XML file. Each call reloads the object through Get, so
 * nothing is cached between calls. Getters fall back to a fresh LocalCfg when nothing is stored,
 * while the boolean setters change and save only an object that already exists. Several options
 * are stored as Hide flags and surfaced as Show values, so their getter and setter both negate the
 * stored flag. Login names are kept as one comma-separated string with the latest name first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LocalService
{
    public class LocalAppMainService
    {
        /// <summary>
        /// Shared by every method; it holds no data itself, so each call goes back to the file.
        /// </summary>
        LocalCfgDao localCfgDao = new LocalCfgDao();
        public LocalAppMainService()
        {
        }
        /// <summary>
        /// The stored settings, or the defaults while no settings file exists.
        /// </summary>
        private LocalCfg StoredOrDefault()
        {
            return this.localCfgDao.Get() ?? new LocalCfg();
        }
        /// <summary>
        /// Returns the default value when no settings file exists; every getter here shares
        /// this.
        /// </summary>
        public bool getShowCancelled()
        {
            return StoredOrDefault().ShowCancelled;
        }
        /// <summary>
        /// Changes the flag only when a settings file already exists; with none, the value is
        /// dropped and nothing is written, so the getter keeps returning the default. AddUserName
        /// or updateLocalCfg can create the file.
        /// </summary>
        public void setShowCancelledLocal(bool value)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                local.ShowCancelled = value;
                this.localCfgDao.Update(local);
            }
        }
        public bool getShowNew()
        {
            // Stored inverted: HideNew false, which is also the default, reads as true here.
            return !StoredOrDefault().HideNew;
        }
        public void setShowNew(bool value)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                // Negated so that setShowNew(false) stores HideNew = true and getShowNew then
                // returns false.
                local.HideNew = !value;
                this.localCfgDao.Update(local);
            }
        }
        public bool getShowCheckin()
        {
            return !StoredOrDefault().HideCheckedIn;
        }
        public void setShowCheckin(bool value)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                local.HideCheckedIn = !value;
                this.localCfgDao.Update(local);
            }
        }
        public bool getShowClosed()
        {
            return !StoredOrDefault().HideClosed;
        }
        public void setShowClosed(bool p)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                local.HideClosed = !p;
                this.localCfgDao.Update(local);
            }
        }
        public bool getShowBilled()
        {
            return !StoredOrDefault().HideBilled;
        }
        public void setShowBilled(bool p)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                local.HideBilled = !p;
                this.localCfgDao.Update(local);
            }
        }
        public bool getShowPaid()
        {
            return !StoredOrDefault().HidePaid;
        }
        /// <summary>
        /// Not inverted, so with no file this reads false, while the Hide-backed getters read true.
        /// </summary>
        public bool getShowOffDuty()
        {
            return StoredOrDefault().ShowOffDuty;
        }
        public void setShowOffDuty(bool p)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                local.ShowOffDuty = p;
                this.localCfgDao.Update(local);
            }
        }
        public bool getShowAllColumns()
        {
            return StoredOrDefault().ShowAllColumns;
        }
        public void setShowAllColumns(bool p)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                local.ShowAllColumns = p;
                this.localCfgDao.Update(local);
            }
        }
        /// <summary>
        /// Pairs with getShowPaid, with the same inversion and the same skip when no file exists.
        /// </summary>
        public void setShowPaid(bool p)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                local.HidePaid = !p;
                this.localCfgDao.Update(local);
            }
        }
        public bool getShowHasBalance()
        {
            return !StoredOrDefault().HideHasBalance;
        }
        public void setShowHasBalance(bool p)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                local.HideHasBalance = !p;
                this.localCfgDao.Update(local);
            }
        }
        public bool getHideTipsAtStartup()
        {
            return StoredOrDefault().HideTipsAtStartup;
        }
        public void setHideTipsAtStartup(bool value)
        {
            LocalCfg local = this.localCfgDao.Get();
            if (local != null)
            {
                local.HideTipsAtStartup = value;
                this.localCfgDao.Update(local);
            }
        }

        /// <summary>
        /// Returns null rather than a default object when no file exists, unlike the getters above,
        /// so callers must check for null.
        /// </summary>
        public LocalCfg getLocalCfg()
        {
            return this.localCfgDao.Get();
        }
        /// <summary>
        /// Writes the whole object over the file, so it can create the file, and any field left
        /// unset on cfg is saved as its default.
        /// </summary>
        public void updateLocalCfg(LocalCfg cfg)
        {
            this.localCfgDao.Update(cfg);
        }

        /// <summary>
        /// Records a login name in the comma-joined LoginNames list. Empty names and names
        /// containing a comma are ignored, since a comma would split one name into two entries when
        /// read back.
        /// </summary>
        public void AddUserName(string userName,bool rememberMe)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return;
            }
            if (userName.Contains(","))
            {
                return;
            }
            var local = this.localCfgDao.Get();
            // Unlike the setters, a missing file is replaced by a fresh object here, so this call
            // creates the file.
            if (local == null)
            {
                local = new LocalCfg();
            }
            List<string> userNames = new List<string>();
            if (!string.IsNullOrEmpty(local.LoginNames))
            {
                userNames = local.LoginNames.Split(',').ToList();
            }
            bool isExisted = false;
            // Removing inside the foreach works only because the loop breaks right after; going on
            // would make the enumerator throw. Only the first match is removed.
            foreach (var name in userNames)
            {
                if (name == userName)
                {
                    userNames.Remove(name);
                    isExisted = true;
                    break;
                }
            }
            // An existing name always moves to the front, even when rememberMe is false, while a
            // new name is added only when remembered. Example: "a,b,c" with ("b", false) gives
            // "b,a,c"; with ("d", false) it stays "a,b,c" but is still written back.
            if (rememberMe||isExisted)
            {
                userNames.Insert(0, userName);
            }

            local.LoginNames = string.Join(",", userNames.ToArray());
            this.localCfgDao.Update(local);
        }
        /// <summary>
        /// Returns an empty list when there is no file or no names are stored.
        /// </summary>
        public List<string> GetUserNames()
        {
            List<string> names = new List<string>();
            var local = this.localCfgDao.Get();
            if (local != null&&local.LoginNames!=null)
            {
                foreach (var name in local.LoginNames.Split(','))
                {
                    // Drops empty pieces: an empty LoginNames splits into one empty string, and
                    // ",," yields empties, which would otherwise show as blank names.
                    if (name!=null&&name.Length>0)
                    {
                        names.Add(name);
                    }
                }
            }
            return names;
        }


    }
}
