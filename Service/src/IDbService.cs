/*
 * Declares database update checks and runs, keyed by version strings.
 */
using Dao;
using Dao.Generic;
using Dto;

namespace Service
{
    public interface IDbService
    {
        bool hasUpdate(string dbVersion);

        string runUpdate(string fromVersion);

        void updateAll();

    }
}
