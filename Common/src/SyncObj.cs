namespace Common
{
    /// <summary>
    /// An entity whose changes are tracked for synchronisation (a SYNCINFO row per entity).
    /// </summary>
    public interface SyncObj
    {
        string getCheckSum();
        string getObjType();
    }
}
