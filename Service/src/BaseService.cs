/*
 * Base type giving services a settable log service property.
 */
#region

#endregion

namespace Service
{
    public class BaseService
    {
        public ILogService logger { get; set; }
    }
}
